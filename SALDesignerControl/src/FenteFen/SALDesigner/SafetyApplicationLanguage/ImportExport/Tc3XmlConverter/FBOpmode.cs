/*
 * Gives a function block of type 0x25 a fixed set of nine in-ports, nine out-ports and one integer
 * parameter. The base FunctionBlock reads the DefaultType, InPortIds and OutPortIds overrides.
 * Each typed port property looks up its port through FBPort by a constant id. Each Specified flag
 * is true only when that lookup yields a port of the expected kind. The DiscTime parameter and its
 * flag are stored in base-class members, so the only state this class keeps itself is the two
 * static id arrays that every instance shares.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBOpmode : FunctionBlock
    {
        /// <summary>
        /// DefaultType returns this value. The low 16 bits of every port id below repeat it: for
        /// example, 0x1080025 and 0x2080025 both end in 0025.
        /// </summary>
        public const uint FbType = 0x25;

        /// <summary>
        /// Every in-port id starts with hex digit 1 and every out-port id with 2. In the next two
        /// digits Restart takes 0x00, while OpIn1 to OpIn8 run from 0x08 to 0x0f, so the ids do not
        /// form one contiguous sequence.
        /// </summary>
        public const uint PORTID_OPMODE_RESTART = 0x1000025;
        public const uint PORTID_OPMODE_OPIN1 = 0x1080025;
        public const uint PORTID_OPMODE_OPIN2 = 0x1090025;
        public const uint PORTID_OPMODE_OPIN3 = 0x10a0025;
        public const uint PORTID_OPMODE_OPIN4 = 0x10b0025;
        public const uint PORTID_OPMODE_OPIN5 = 0x10c0025;
        public const uint PORTID_OPMODE_OPIN6 = 0x10d0025;
        public const uint PORTID_OPMODE_OPIN7 = 0x10e0025;
        public const uint PORTID_OPMODE_OPIN8 = 0x10f0025;

        public const uint PORTID_OPMODE_ERROR = 0x2000025;
        public const uint PORTID_OPMODE_OPOUT1 = 0x2080025;
        public const uint PORTID_OPMODE_OPOUT2 = 0x2090025;
        public const uint PORTID_OPMODE_OPOUT3 = 0x20a0025;
        public const uint PORTID_OPMODE_OPOUT4 = 0x20b0025;
        public const uint PORTID_OPMODE_OPOUT5 = 0x20c0025;
        public const uint PORTID_OPMODE_OPOUT6 = 0x20d0025;
        public const uint PORTID_OPMODE_OPOUT7 = 0x20e0025;
        public const uint PORTID_OPMODE_OPOUT8 = 0x20f0025;

        public FBOpmode(Network parent) : base(parent) { }

        protected override uint DefaultType { get => FbType; }
        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }

        /// <summary>
        /// Static and shared by every FBOpmode instance. The order is Restart first, then OpIn1 to
        /// OpIn8, and the out array below mirrors it with Error first.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_OPMODE_RESTART, PORTID_OPMODE_OPIN1, PORTID_OPMODE_OPIN2, PORTID_OPMODE_OPIN3, PORTID_OPMODE_OPIN4, PORTID_OPMODE_OPIN5, PORTID_OPMODE_OPIN6, PORTID_OPMODE_OPIN7, PORTID_OPMODE_OPIN8 };
        private static uint[] mOutPortIds = new uint[] { PORTID_OPMODE_ERROR, PORTID_OPMODE_OPOUT1, PORTID_OPMODE_OPOUT2, PORTID_OPMODE_OPOUT3, PORTID_OPMODE_OPOUT4, PORTID_OPMODE_OPOUT5, PORTID_OPMODE_OPOUT6, PORTID_OPMODE_OPOUT7, PORTID_OPMODE_OPOUT8 };

        // ---------------------Parameter-------------------------
        public bool DiscTimeSpecified { get => DiscTimeSpecifiedInternal; }
        /// <summary>
        /// Both the value and its Specified flag are backed by base-class members. The setter is
        /// internal, so only code in this assembly can assign it.
        /// </summary>
        public int DiscTime { get => DiscTimeInternal; internal set => DiscTimeInternal = value; }

        // ---------------------In Ports-------------------------
        public bool RestartSpecified { get => Restart != null; }
        public bool OpIn1Specified { get => OpIn1 != null; }
        public bool OpIn2Specified { get => OpIn2 != null; }
        public bool OpIn3Specified { get => OpIn3 != null; }
        public bool OpIn4Specified { get => OpIn4 != null; }
        public bool OpIn5Specified { get => OpIn5 != null; }
        public bool OpIn6Specified { get => OpIn6 != null; }
        public bool OpIn7Specified { get => OpIn7 != null; }
        public bool OpIn8Specified { get => OpIn8 != null; }

        // ---------------------Out Ports-------------------------
        public bool ErrorSpecified { get => Error != null; }
        public bool OpOut1Specified { get => OpOut1 != null; }
        public bool OpOut2Specified { get => OpOut2 != null; }
        public bool OpOut3Specified { get => OpOut3 != null; }
        public bool OpOut4Specified { get => OpOut4 != null; }
        public bool OpOut5Specified { get => OpOut5 != null; }
        public bool OpOut6Specified { get => OpOut6 != null; }
        public bool OpOut7Specified { get => OpOut7 != null; }
        public bool OpOut8Specified { get => OpOut8 != null; }

        // ---------------------Properties-------------------------
        public InPort Restart { get => FBPort(PORTID_OPMODE_RESTART) as InPort; }
        public InPort OpIn1 { get => FBPort(PORTID_OPMODE_OPIN1) as InPort; }
        public InPort OpIn2 { get => FBPort(PORTID_OPMODE_OPIN2) as InPort; }
        public InPort OpIn3 { get => FBPort(PORTID_OPMODE_OPIN3) as InPort; }
        public InPort OpIn4 { get => FBPort(PORTID_OPMODE_OPIN4) as InPort; }
        public InPort OpIn5 { get => FBPort(PORTID_OPMODE_OPIN5) as InPort; }
        public InPort OpIn6 { get => FBPort(PORTID_OPMODE_OPIN6) as InPort; }
        public InPort OpIn7 { get => FBPort(PORTID_OPMODE_OPIN7) as InPort; }
        public InPort OpIn8 { get => FBPort(PORTID_OPMODE_OPIN8) as InPort; }
        public OutPort Error { get => FBPort(PORTID_OPMODE_ERROR) as OutPort; }
        public OutPort OpOut1 { get => FBPort(PORTID_OPMODE_OPOUT1) as OutPort; }
        public OutPort OpOut2 { get => FBPort(PORTID_OPMODE_OPOUT2) as OutPort; }
        public OutPort OpOut3 { get => FBPort(PORTID_OPMODE_OPOUT3) as OutPort; }
        public OutPort OpOut4 { get => FBPort(PORTID_OPMODE_OPOUT4) as OutPort; }
        public OutPort OpOut5 { get => FBPort(PORTID_OPMODE_OPOUT5) as OutPort; }
        public OutPort OpOut6 { get => FBPort(PORTID_OPMODE_OPOUT6) as OutPort; }
        public OutPort OpOut7 { get => FBPort(PORTID_OPMODE_OPOUT7) as OutPort; }
        public OutPort OpOut8 { get => FBPort(PORTID_OPMODE_OPOUT8) as OutPort; }
    }
}
