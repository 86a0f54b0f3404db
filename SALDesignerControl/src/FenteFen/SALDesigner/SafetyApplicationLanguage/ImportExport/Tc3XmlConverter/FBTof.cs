/*
 * Describes function block type 43, with one input, one output and a float TofTime held in
 * inherited members; its setter is internal, so only this assembly assigns it.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBTof : FunctionBlock
	{
		public const uint FbType = 43;

		public const uint PORTID_TOF_TOFIN         = 17301547;

		public const uint PORTID_TOF_TOFOUT        = 33620011;


		private static uint[] mInPortIds =	new uint[] { PORTID_TOF_TOFIN };

		private static uint[] mOutPortIds =	new uint[] { PORTID_TOF_TOFOUT };

		/// <summary>
		/// Returns the constant 43 through an expression body; the result is the same as the
		/// block-bodied form used by the other blocks.
		/// </summary>
		protected override uint DefaultType => FbType;

		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;



		public bool TofTimeSpecified => TofTimeSpecifiedInternal;
		public float TofTime { 
			get => TofTimeInternal;
			internal set => TofTimeInternal = value;

		}

		public bool TofInSpecified => (TofIn != null);
		public bool TofOutSpecified => (TofOut != null);

		public InPort TofIn => FBPort (PORTID_TOF_TOFIN) as InPort;
		public OutPort TofOut => FBPort (PORTID_TOF_TOFOUT) as OutPort;

		public FBTof(Network parent) : base(parent)
		{
		}
	}
}
