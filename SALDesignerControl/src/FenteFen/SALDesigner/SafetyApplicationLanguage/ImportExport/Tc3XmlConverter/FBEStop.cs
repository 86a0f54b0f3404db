/*
 * Describes the EStop function block on top of FunctionBlock, with eleven input ports (Restart,
 * two Edm inputs and eight EStopIn inputs) and three outputs. Overrides give the base class the
 * type code and the port ID lists, each port is resolved on demand by ID through the base FBPort
 * lookup, and two settings forward to base-class storage. The DiscTime properties store nothing
 * themselves; they read the discrepancy time from every other EStopIn port.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBEStop : FunctionBlock
    {
        public const uint FbType = 0x00000020u;

        /// <summary>
        /// Input IDs carry top byte 0x01 and output IDs top byte 0x02, and all have low 16 bits
        /// equal to FbType. EStopIn1 to EStopIn8 use second bytes 0x08 to 0x0f.
        /// </summary>
        public const uint PORTID_ESTOP_RESTART = 0x01000020;
        public const uint PORTID_ESTOP_EDM1 = 0x01010020;
        public const uint PORTID_ESTOP_EDM2 = 0x01020020;
        public const uint PORTID_ESTOP_ESTOPIN1 = 0x01080020;
        public const uint PORTID_ESTOP_ESTOPIN2 = 0x01090020;
        public const uint PORTID_ESTOP_ESTOPIN3 = 0x010a0020;
        public const uint PORTID_ESTOP_ESTOPIN4 = 0x010b0020;
        public const uint PORTID_ESTOP_ESTOPIN5 = 0x010c0020;
        public const uint PORTID_ESTOP_ESTOPIN6 = 0x010d0020;
        public const uint PORTID_ESTOP_ESTOPIN7 = 0x010e0020;
        public const uint PORTID_ESTOP_ESTOPIN8 = 0x010f0020;
        public const uint PORTID_ESTOP_ERROR = 0x02000020;
        public const uint PORTID_ESTOP_ESTOPOUT = 0x02010020;
        public const uint PORTID_ESTOP_ESTOPOUTDEL = 0x02020020;

        public FBEStop(Network parent)
            : base(parent)
        {
        }

        protected override uint DefaultType
        {
            get { return FbType; }
        }

        protected override IEnumerable<uint> InPortIds
        {
            get { return mInPortIds; }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get { return mOutPortIds; }
        }

        /// <summary>
        /// Both settings live in base-class members. Their Specified flags are separate base-class
        /// state and are not derived from the values. The setters are internal to this assembly.
        /// </summary>
        public bool SafeInputsAfterDiscrepancyTimeErrorSpecified
        {
            get { return SafeInputsAfterDiscrepancyTimeErrorSpecifiedInternal; }
        }

        public bool SafeInputsAfterDiscrepancyTimeError
        {
            get { return SafeInputsAfterDiscrepancyTimeErrorInternal; }
            internal set { SafeInputsAfterDiscrepancyTimeErrorInternal = value; }
        }

        public bool OutputDelayTimeSpecified => OutputDelayTimeSpecifiedInternal;

        public int OutputDelayTime
        {
            get { return OutputDelayTimeInternal; }
            internal set { OutputDelayTimeInternal = value; }
        }

        /// <summary>
        /// Each flag re-reads its port property and is true only when FBPort returns a non-null
        /// object of the expected port type.
        /// </summary>
        public bool RestartSpecified => Restart != null;
        public bool Edm1Specified => Edm1 != null;
        public bool Edm2Specified => Edm2 != null;
        public bool EStopIn1Specified => EStopIn1 != null;
        public bool EStopIn2Specified => EStopIn2 != null;
        public bool EStopIn3Specified => EStopIn3 != null;
        public bool EStopIn4Specified => EStopIn4 != null;
        public bool EStopIn5Specified => EStopIn5 != null;
        public bool EStopIn6Specified => EStopIn6 != null;
        public bool EStopIn7Specified => EStopIn7 != null;
        public bool EStopIn8Specified => EStopIn8 != null;
        public bool ErrorSpecified => Error != null;
        public bool EStopOutSpecified => EStopOut != null;
        public bool EStopOutDelSpecified => EStopOutDel != null;

        public InPort Restart => FBPort(PORTID_ESTOP_RESTART) as InPort;
        public InPort Edm1 => FBPort(PORTID_ESTOP_EDM1) as InPort;
        public InPort Edm2 => FBPort(PORTID_ESTOP_EDM2) as InPort;
        public InPort EStopIn1 => FBPort(PORTID_ESTOP_ESTOPIN1) as InPort;
        public InPort EStopIn2 => FBPort(PORTID_ESTOP_ESTOPIN2) as InPort;
        public InPort EStopIn3 => FBPort(PORTID_ESTOP_ESTOPIN3) as InPort;
        public InPort EStopIn4 => FBPort(PORTID_ESTOP_ESTOPIN4) as InPort;
        public InPort EStopIn5 => FBPort(PORTID_ESTOP_ESTOPIN5) as InPort;
        public InPort EStopIn6 => FBPort(PORTID_ESTOP_ESTOPIN6) as InPort;
        public InPort EStopIn7 => FBPort(PORTID_ESTOP_ESTOPIN7) as InPort;
        public InPort EStopIn8 => FBPort(PORTID_ESTOP_ESTOPIN8) as InPort;
        public OutPort Error => FBPort(PORTID_ESTOP_ERROR) as OutPort;
        public OutPort EStopOut => FBPort(PORTID_ESTOP_ESTOPOUT) as OutPort;
        public OutPort EStopOutDel => FBPort(PORTID_ESTOP_ESTOPOUTDEL) as OutPort;

        /// <summary>
        /// DiscTimeN reads from input 2N-1, so DiscTime1 to DiscTime4 use EStopIn1, EStopIn3,
        /// EStopIn5 and EStopIn7; the even-numbered inputs are not consulted. The &amp;&amp; stops
        /// before DiscTimeSpecified is touched when the port is absent, which avoids dereferencing
        /// null.
        /// </summary>
        public bool DiscTime1Specified => EStopIn1Specified && EStopIn1.DiscTimeSpecified;
        public bool DiscTime2Specified => EStopIn3Specified && EStopIn3.DiscTimeSpecified;
        public bool DiscTime3Specified => EStopIn5Specified && EStopIn5.DiscTimeSpecified;
        public bool DiscTime4Specified => EStopIn7Specified && EStopIn7.DiscTimeSpecified;

        /// <summary>
        /// These fall back to 0 when the flag is false, so 0 stands both for an unset time and for
        /// a time of zero. For example, with EStopIn5 present and its DiscTimeSpecified true,
        /// DiscTime3 returns EStopIn5.DiscTime; with EStopIn5 absent, it returns 0. One access can
        /// make up to three FBPort calls.
        /// </summary>
        public int DiscTime1 => DiscTime1Specified ? EStopIn1.DiscTime : 0;
        public int DiscTime2 => DiscTime2Specified ? EStopIn3.DiscTime : 0;
        public int DiscTime3 => DiscTime3Specified ? EStopIn5.DiscTime : 0;
        public int DiscTime4 => DiscTime4Specified ? EStopIn7.DiscTime : 0;

        /// <summary>
        /// The array is static and shared by all instances. The order Restart, Edm1, Edm2, then
        /// EStopIn1 to EStopIn8 is the order InPortIds yields.
        /// </summary>
        private static uint[] mInPortIds = new uint[] {
            PORTID_ESTOP_RESTART, PORTID_ESTOP_EDM1, PORTID_ESTOP_EDM2,
            PORTID_ESTOP_ESTOPIN1, PORTID_ESTOP_ESTOPIN2, PORTID_ESTOP_ESTOPIN3, PORTID_ESTOP_ESTOPIN4, 
            PORTID_ESTOP_ESTOPIN5, PORTID_ESTOP_ESTOPIN6, PORTID_ESTOP_ESTOPIN7, PORTID_ESTOP_ESTOPIN8
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_ESTOP_ERROR, PORTID_ESTOP_ESTOPOUT, PORTID_ESTOP_ESTOPOUTDEL
        };
    }
}
