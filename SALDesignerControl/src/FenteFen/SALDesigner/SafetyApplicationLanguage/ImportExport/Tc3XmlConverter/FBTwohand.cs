/*
 * Describes function block type 38, with four inputs, error and output ports, and a DiscTime
 * setting. It also derives two further times from the ports themselves: DiscTime1 from the first
 * input and DiscTime2 from the third.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBTwohand : FunctionBlock
	{
		public const uint FbType = 38;

		public const uint PORTID_TWOHAND_TWOHAND1	 = 17301542;
		public const uint PORTID_TWOHAND_TWOHAND2	 = 17367078;
		public const uint PORTID_TWOHAND_TWOHAND3	 = 17432614;
		public const uint PORTID_TWOHAND_TWOHAND4	 = 17498150;

		public const uint PORTID_TWOHAND_ERROR	 	 = 33554470;
		public const uint PORTID_TWOHAND_TWOHANDOUT	 = 33620006;

		private static uint[] mInPortIds =	new uint[] { PORTID_TWOHAND_TWOHAND1, PORTID_TWOHAND_TWOHAND2, PORTID_TWOHAND_TWOHAND3, PORTID_TWOHAND_TWOHAND4 };
		
		
		
		private static uint[] mOutPortIds =	new uint[] { PORTID_TWOHAND_ERROR, PORTID_TWOHAND_TWOHANDOUT };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;

		public bool DiscTimeSpecified => DiscTimeSpecifiedInternal;
		public int DiscTime
		{
			get => DiscTimeInternal;
			internal set => DiscTimeInternal = value;

		}
		
		
		public bool Twohand1Specified => (Twohand1 != null);
		public bool Twohand2Specified => (Twohand2 != null);
		public bool Twohand3Specified => (Twohand3 != null);
		public bool Twohand4Specified => (Twohand4 != null);

		public bool ErrorSpecified => (Error != null);
		public bool TwohandOutSpecified => (TwohandOut != null);

		public InPort Twohand1 => FBPort (PORTID_TWOHAND_TWOHAND1) as InPort;
		public InPort Twohand2 => FBPort (PORTID_TWOHAND_TWOHAND2) as InPort;
		public InPort Twohand3 => FBPort (PORTID_TWOHAND_TWOHAND3) as InPort;
		public InPort Twohand4 => FBPort (PORTID_TWOHAND_TWOHAND4) as InPort;

		public OutPort Error => FBPort (PORTID_TWOHAND_ERROR) as OutPort;
		public OutPort TwohandOut => FBPort (PORTID_TWOHAND_TWOHANDOUT) as OutPort;

		/// <summary>
		/// The &amp;&amp; short-circuits, so DiscTimeSpecified is read only on a non-null port, and
		/// an absent input gives false instead of a null dereference.
		/// </summary>
		public bool DiscTime1Specified => (Twohand1Specified && Twohand1.DiscTimeSpecified);
		public bool DiscTime2Specified => (Twohand3Specified && Twohand3.DiscTimeSpecified);

		/// <summary>
		/// Falls back to 0 whenever the flag is false. With Twohand1 present and its DiscTime set
		/// to 500, DiscTime1 is 500; with Twohand1 missing it is 0, the same as an explicit 0. Each
		/// read repeats the FBPort lookup several times.
		/// </summary>
		public int DiscTime1 { get { return DiscTime1Specified ? Twohand1.DiscTime : 0; } }
		public int DiscTime2 { get { return DiscTime2Specified ? Twohand3.DiscTime : 0; } }

		public FBTwohand(Network parent) : base(parent)
		{
		}
	}
}
