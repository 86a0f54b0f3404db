/*
 * Describes function block type 75. It has Input and Enable inputs, InputOK and ActViolationCnt
 * outputs, and three counter settings kept in inherited members: IncValue, DecValue and
 * CounterLimit.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBViolationCNT : FunctionBlock
	{
		public const uint FbType = 75;

		public const uint PORTID_VIOLATIONCNT_INPUT              = 16777291;
		public const uint PORTID_VIOLATIONCNT_ENABLE             = 16842827;

		public const uint PORTID_VIOLATIONCNT_INPUTOK            = 33620043;
		public const uint PORTID_VIOLATIONCNT_ACTVIOLATIONCNT    = 34603083;


		private static uint[] mInPortIds =		new uint[] { PORTID_VIOLATIONCNT_INPUT, PORTID_VIOLATIONCNT_ENABLE};
		private static uint[] mOutPortIds =		new uint[] { PORTID_VIOLATIONCNT_INPUTOK, PORTID_VIOLATIONCNT_ACTVIOLATIONCNT };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;

		public bool IncValueSpecified => IncValueSpecifiedInternal;
		/// <summary>
		/// IncValue and DecValue are ushort, so each is limited to 0 through 65535, while
		/// CounterLimit is a uint.
		/// </summary>
		public ushort IncValue
		{
			get => IncValueInternal;
			internal set => IncValueInternal = value;
		}

		public bool DecValueSpecified => DecValueSpecifiedInternal;
		public ushort DecValue
		{
			get => DecValueInternal;
			internal set => DecValueInternal = value;
		}

		public bool CounterLimitSpecified => CounterLimitSpecifiedInternal;
		public uint CounterLimit
		{
			// The getter converts the inherited value with an explicit uint cast before returning
			// it, while the setter stores the uint argument as is.
			get => (uint)CounterLimitInternal;
			internal set => CounterLimitInternal = value;
		}

		/// <summary>
		/// Each flag reruns the port lookup and is true only for a non-null port of the expected
		/// kind.
		/// </summary>
		public bool InputSpecified => (Input != null);
		public bool EnableSpecified => (Enable != null);
		
		public bool InputOKSpecified => (InputOK != null);
		public bool ActViolationCntSpecified => (ActViolationCnt != null);
		
		public InPort Input				    => FBPort(PORTID_VIOLATIONCNT_INPUT) as InPort;
		public InPort Enable				=> FBPort(PORTID_VIOLATIONCNT_ENABLE) as InPort;
		
		public OutPort InputOK			    => FBPort(PORTID_VIOLATIONCNT_INPUTOK) as OutPort;
		public OutPort ActViolationCnt		=> FBPort(PORTID_VIOLATIONCNT_ACTVIOLATIONCNT) as OutPort;

		public FBViolationCNT(Network parent) : base(parent)
		{
		}
	}
}
