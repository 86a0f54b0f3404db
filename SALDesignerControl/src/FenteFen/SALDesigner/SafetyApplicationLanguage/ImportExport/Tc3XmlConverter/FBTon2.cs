/*
 * Describes function block type 4402. It adds an Enable input to the TonIn and TonOut pair, and
 * two settings, StartsWithRemainingTime and TonTime, both kept in inherited members.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBTon2 : FunctionBlock
	{
		public const uint FbType = 4402;

		/// <summary>
		/// These IDs share their PORTID_TON names with the type 44 block but have different values,
		/// so the constants of the two classes are not interchangeable.
		/// </summary>
		public const uint PORTID_TON_TONIN = 17305906;
		public const uint PORTID_TON_ENABLE = 17371442;

		public const uint PORTID_TON_TONOUT = 33624370;

		public bool StartsWithRemainingTimeSpecified => StartsWithRemainingTimeSpecifiedInternal;
		public bool StartsWithRemainingTime
		{
			get => StartsWithRemainingTimeInternal;
			internal set => StartsWithRemainingTimeInternal = value;
		}

		/// <summary>
		/// Input order is TonIn, then Enable; the static arrays are shared by all instances.
		/// </summary>
		private static uint[] mInPortIds = new uint[] { PORTID_TON_TONIN, PORTID_TON_ENABLE };

		private static uint[] mOutPortIds = new uint[] { PORTID_TON_TONOUT };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;



		public bool TonTimeSpecified => TonTimeSpecifiedInternal;
		public float TonTime
		{
			get => TonTimeInternal;
			internal set => TonTimeInternal = value;
		}

		public bool TonInSpecified => TonIn != null;
		public bool EnableSpecified => Enable != null;
		public bool TonOutSpecified => TonOut != null;


		public InPort TonIn => FBPort(PORTID_TON_TONIN) as InPort;
		public InPort Enable => FBPort(PORTID_TON_ENABLE) as InPort;
		public OutPort TonOut => FBPort(PORTID_TON_TONOUT) as OutPort;

		public FBTon2(Network parent) : base(parent)
		{
		}
	}
}
