/*
 * Gives a function block of type 0x23 eight in-ports, one out-port and no parameters. The base
 * FunctionBlock takes the type and the two id lists from the overrides. Each port property finds
 * its port through FBPort by constant id, and its Specified flag is true only when that lookup
 * returns a port of the expected kind.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBOr : FunctionBlock
    {
        public const uint FbType = 0x23;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_OR_ORIN1 = 0x1080023;
        public const uint PORTID_OR_ORIN2 = 0x1090023;
        public const uint PORTID_OR_ORIN3 = 0x10a0023;
        public const uint PORTID_OR_ORIN4 = 0x10b0023;
        public const uint PORTID_OR_ORIN5 = 0x10c0023;
        public const uint PORTID_OR_ORIN6 = 0x10d0023;
        public const uint PORTID_OR_ORIN7 = 0x10e0023;
        public const uint PORTID_OR_ORIN8 = 0x10f0023;

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_OR_OROUT = 0x2010023;

        public FBOr(Network parent) : base(parent) { }
        protected override uint DefaultType { get => FbType; }

        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }
        /// <summary>
        /// One static array per class, shared by every instance, listing OrIn1 to OrIn8 in order.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_OR_ORIN1, PORTID_OR_ORIN2, PORTID_OR_ORIN3, PORTID_OR_ORIN4, PORTID_OR_ORIN5, PORTID_OR_ORIN6, PORTID_OR_ORIN7, PORTID_OR_ORIN8 };
        private static uint[] mOutPortIds = new uint[] { PORTID_OR_OROUT };

        // ---------------------In Ports-------------------------
        public bool OrIn1Specified { get => OrIn1 != null; }
        public bool OrIn2Specified { get => OrIn2 != null; }
        public bool OrIn3Specified { get => OrIn3 != null; }
        public bool OrIn4Specified { get => OrIn4 != null; }
        public bool OrIn5Specified { get => OrIn5 != null; }
        public bool OrIn6Specified { get => OrIn6 != null; }
        public bool OrIn7Specified { get => OrIn7 != null; }
        public bool OrIn8Specified { get => OrIn8 != null; }
        /// <summary>
        /// Tests the out-port OrOut, not an input, even though it sits under the in-port heading.
        /// </summary>
        public bool OrOutSpecified { get => OrOut != null; }

        // ---------------------Properties-------------------------
        public InPort OrIn1 { get => FBPort(PORTID_OR_ORIN1) as InPort; }
        public InPort OrIn2 { get => FBPort(PORTID_OR_ORIN2) as InPort; }
        public InPort OrIn3 { get => FBPort(PORTID_OR_ORIN3) as InPort; }
        public InPort OrIn4 { get => FBPort(PORTID_OR_ORIN4) as InPort; }
        public InPort OrIn5 { get => FBPort(PORTID_OR_ORIN5) as InPort; }
        public InPort OrIn6 { get => FBPort(PORTID_OR_ORIN6) as InPort; }
        public InPort OrIn7 { get => FBPort(PORTID_OR_ORIN7) as InPort; }
        public InPort OrIn8 { get => FBPort(PORTID_OR_ORIN8) as InPort; }
        public OutPort OrOut { get => FBPort(PORTID_OR_OROUT) as OutPort; }
    }
}
