/*
 * Describes function block type 44, with a single TonIn input, a single TonOut output and a float
 * TonTime kept in inherited storage with an internal setter.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBTon : FunctionBlock
	{
		public const uint FbType = 44;

		public const uint PORTID_TON_TONIN         = 17301548;

		public const uint PORTID_TON_TONOUT        = 33620012;


		private static uint[] mInPortIds =	new uint[] { PORTID_TON_TONIN };

		private static uint[] mOutPortIds =	new uint[] { PORTID_TON_TONOUT };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;



		public bool TonTimeSpecified => TonTimeSpecifiedInternal;
		public float TonTime {
			get => TonTimeInternal;
			internal set => TonTimeInternal = value;
		}

		/// <summary>
		/// True only when FBPort returns a port of the matching kind; the as casts below turn any
		/// other result into null.
		/// </summary>
		public bool TonInSpecified => TonIn != null;
		public bool TonOutSpecified => TonOut != null;

		
		public InPort TonIn => FBPort(PORTID_TON_TONIN) as InPort;
		public OutPort TonOut => FBPort(PORTID_TON_TONOUT) as OutPort;

		public FBTon(Network parent) : base(parent)
		{
		}
	}
}
