/*
 * Exposes an alias device I/O through the usage-target specifier interfaces, reading each value
 * from the wrapped I/O on every access.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
	public class AliasDeviceIOSpecifierWrapper : IAliasDeviceIoSpecifier, IUsageTargetSpecifier
	{
		public IAliasDeviceIO AliasDeviceIO { get; private set; }

		public AliasDeviceIOSpecifierWrapper(IAliasDeviceIO io)
		{
			if (io == null)
				throw new System.ArgumentNullException("io");

			this.AliasDeviceIO = io;
		}

		public int SdsId
		{
			get
			{
				// A missing alias device gives SdsId 0 instead of throwing.
				if (this.AliasDeviceIO.AliasDevice == null)
					return 0;

				return this.AliasDeviceIO.AliasDevice.SdsId;
			}
		}

		public int ChannelId
		{
			// Bit offset 0 gives channel 1.
			get { return this.AliasDeviceIO.BitOffsData + 1; }
		}

		public int FunctionId
		{
			get { return this.AliasDeviceIO.FunctionId; }
		}

		public bool TargetAssignsValueToVariable
		{
			// Only input I/O assigns a value to the variable; any other direction returns false.
			get { return this.AliasDeviceIO.Direction == IoDirection.In; }
		}
	}
}
