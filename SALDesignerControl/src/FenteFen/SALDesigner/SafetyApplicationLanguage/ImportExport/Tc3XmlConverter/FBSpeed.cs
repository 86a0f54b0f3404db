/*
 * Describes the internal function block of type 73. It has one position input, error and speed
 * outputs, and two configuration values, Overflow and TimeInterval, which are kept in inherited
 * members with internal setters.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	internal class FBSpeed : FunctionBlock
	{
		public const uint FbType = 73;

		public const uint PORTID_SPEED_POSITION		= 17825865;

		public const uint PORTID_SPEED_ERROR		= 33554505;
		public const uint PORTID_SPEED_SPEED		= 34603081;

		private static uint[] mInPortIds =	new uint[] { PORTID_SPEED_POSITION};

		private static uint[] mOutPortIds =	new uint[] { PORTID_SPEED_ERROR, PORTID_SPEED_SPEED };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;

		/// <summary>
		/// True only when the lookup returns a port of the expected InPort or OutPort kind; the
		/// check reruns FBPort on every call.
		/// </summary>
		public bool PositionSpecified => (Position != null);
		public bool ErrorSpecified => (Error != null);
		public bool SpeedSpecified => (Speed != null);

		public InPort  Position	=> FBPort (PORTID_SPEED_POSITION) as InPort;
		public OutPort Error	=> FBPort (PORTID_SPEED_ERROR) as OutPort;
		public OutPort Speed	=> FBPort (PORTID_SPEED_SPEED) as OutPort;

		public bool OverflowSpecified => OverflowSpecifiedInternal;
		public bool Overflow
		{
			get => OverflowInternal;
			internal set => OverflowInternal = value;

		}	
		
		public bool TimeIntervalSpecified => TimeIntervalSpecifiedInternal;
		/// <summary>
		/// TimeInterval is a ushort, so it is limited to 0 through 65535.
		/// </summary>
		public ushort TimeInterval
		{
			get => TimeIntervalInternal;
			internal set => TimeIntervalInternal = value;

		}

		public FBSpeed(Network parent) : base(parent)
		{
		}
	}
}
