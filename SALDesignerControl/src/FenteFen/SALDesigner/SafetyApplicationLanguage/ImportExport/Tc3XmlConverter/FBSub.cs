/*
 * Describes the internal function block of type 66, with two analog inputs plus error and analog
 * outputs; it carries no configuration values, only port IDs and lookups by ID.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	internal class FBSub : FunctionBlock
	{
		public const uint FbType = 66;

		public const uint PORTID_SUB_ANALOGIN1		= 17825858;
		public const uint PORTID_SUB_ANALOGIN2		= 17891394;

		public const uint PORTID_SUB_ERROR 			= 33554498;
		public const uint PORTID_SUB_ANALOGOUT 		= 34603074;


		/// <summary>
		/// AnalogIn1 is listed before AnalogIn2, and Error before AnalogOut. The overrides below
		/// return these same static arrays on every call, so all instances share them.
		/// </summary>
		private static uint[] mInPortIds =	new uint[] { PORTID_SUB_ANALOGIN1, PORTID_SUB_ANALOGIN2 };
		
		private static uint[] mOutPortIds =	new uint[] { PORTID_SUB_ERROR, PORTID_SUB_ANALOGOUT };


		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;

		public bool AnalogIn1Specified => (AnalogIn1 != null);
		public bool AnalogIn2Specified => (AnalogIn2 != null);

		public bool ErrorSpecified => (Error != null);
		public bool AnalogOutSpecified => (AnalogOut != null);


		public InPort AnalogIn1 => FBPort (PORTID_SUB_ANALOGIN1) as InPort;
		public InPort AnalogIn2 => FBPort (PORTID_SUB_ANALOGIN2) as InPort;

		public OutPort Error => FBPort (PORTID_SUB_ERROR) as OutPort;
		public OutPort AnalogOut => FBPort (PORTID_SUB_ANALOGOUT) as OutPort;

		public FBSub(Network parent) : base(parent)
		{
		}
	}
}
