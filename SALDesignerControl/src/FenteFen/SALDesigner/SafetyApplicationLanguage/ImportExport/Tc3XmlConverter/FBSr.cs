/*
 * Describes function block type 42, with Set and Reset inputs, a single SrOut output and no
 * configuration values of its own.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBSr : FunctionBlock
	{
		public const uint FbType = 42;

		public const uint PORTID_SR_SET   = 17367082;
		public const uint PORTID_SR_RESET = 17301546;

		public const uint PORTID_SR_SROUT = 33554474;

		/// <summary>
		/// Set is listed before Reset even though its ID is the larger of the two; the output list
		/// holds only SrOut.
		/// </summary>
		private static uint[] mInPortIds = new uint[] { PORTID_SR_SET, PORTID_SR_RESET };
		private static uint[] mOutPorts = new uint[] { PORTID_SR_SROUT };

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPorts;

		public bool SetSpecified => (Set != null);
		public bool ResetSpecified => (Reset != null);
		public bool SrOutSpecified => (SrOut != null);

		public InPort Set   => FBPort (PORTID_SR_SET) as InPort;
		public InPort Reset => FBPort (PORTID_SR_RESET) as InPort;

		public OutPort SrOut => FBPort (PORTID_SR_SROUT) as OutPort;

		public FBSr(Network parent) : base(parent)
		{
		}
	}
}
