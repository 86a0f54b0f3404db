/*
 * Gives a function block of type 0x29 two in-ports, Reset and Set, and one out-port. All three are
 * resolved through the base FunctionBlock's FBPort by constant id, and each Specified flag
 * reflects whether that lookup found a port.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBRs : FunctionBlock
    {
        public const uint FbType = 0x29;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_RS_RESET = 0x1080029;
        public const uint PORTID_RS_SET = 0x1090029;

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_RS_RSOUT = 0x2000029;

        public FBRs(Network parent) : base(parent) { }
        protected override uint DefaultType { get => FbType; }

        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }
        private static uint[] mInPortIds = new uint[] { PORTID_RS_RESET, PORTID_RS_SET };
        private static uint[] mOutPortIds = new uint[] { PORTID_RS_RSOUT };

        // ---------------------In Ports-------------------------
        public bool ResetSpecified { get => Reset != null; }
        public bool SetSpecified { get => Set != null; }
        public bool RsOutSpecified { get => RsOut != null; }

        // ---------------------Properties-------------------------
        public InPort Reset { get => FBPort(PORTID_RS_RESET) as InPort; }
        public InPort Set { get => FBPort(PORTID_RS_SET) as InPort; }
        public OutPort RsOut { get => FBPort(PORTID_RS_RSOUT) as OutPort; }
    }
}
