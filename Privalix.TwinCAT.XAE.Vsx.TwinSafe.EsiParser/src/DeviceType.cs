/*
 * Wraps a parsed device type entry, exposing its product code and revision number straight from
 * the wrapped object and keeping a link to the owning device.
 */
using System;
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	[DebuggerDisplay("{GetType().Name} (ProductCode, X8={ProductCode, X8})")]
	public class DeviceType
	{
		#region Properties

		public Base.DeviceType BaseDeviceType { get; protected set; }

		public Device Parent { get; protected set; }

		public UInt32 ProductCode { get { return this.BaseDeviceType.ProductCode; } }
		public UInt32 RevisionNo { get { return this.BaseDeviceType.RevisionNo; } }

		#endregion

		#region Construction
		public DeviceType(Device device, Base.DeviceType baseDeviceType)
		{
			this.Parent = device;
			this.BaseDeviceType = baseDeviceType;
		}
		#endregion
	}
}
