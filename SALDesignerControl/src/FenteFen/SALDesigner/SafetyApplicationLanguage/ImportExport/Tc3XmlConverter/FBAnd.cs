/*
 * Describes an AND function block with eight inputs and one output for the Tc3 XML converter. The
 * type code and the two static ID lists reach the base FunctionBlock through expression-bodied
 * overrides. Each named getter fetches its port by ID through FBPort and casts it to InPort or
 * OutPort.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// SALLib.sali FB_AND
    /// </summary>
    public class FBAnd : FunctionBlock
    {
        #region const

        /// <summary>
        /// This value is the low byte of every PORTID below. Inputs have 0x01 in the top byte and
        /// 0x08 to 0x0F in the next byte; the output has 0x02 and then 0x01. For example, And3 is
        /// 0x010A0022.
        /// </summary>
        public const uint FbType = 0x22; // 34

        // 0x01080022 SALLib.sali And1 0
        public const uint PORTID_AND_ANDIN1 = 0x01080022;

        // 0x01090022 SALLib.sali And2 0
        public const uint PORTID_AND_ANDIN2 = 0x01090022;

        // 0x010A0022 SALLib.sali And3 0
        public const uint PORTID_AND_ANDIN3 = 0x010A0022;

        // 0x010B0022 SALLib.sali And4 0
        public const uint PORTID_AND_ANDIN4 = 0x010B0022;

        // 0x010C0022 SALLib.sali And5 0
        public const uint PORTID_AND_ANDIN5 = 0x010C0022;

        // 0x010D0022 SALLib.sali And6 0
        public const uint PORTID_AND_ANDIN6 = 0x010D0022;

        // 0x010E0022 SALLib.sali And7 0
        public const uint PORTID_AND_ANDIN7 = 0x010E0022;

        // 0x010F0022 SALLib.sali And8 0
        public const uint PORTID_AND_ANDIN8 = 0x010F0022;

        // 0x02010022 SALLib.sali Out 0
        public const uint PORTID_AND_ANDOUT = 0x02010022;

        #endregion // const

        #region standard

        public FBAnd(Network parent) : base(parent)
        {
        }

        #endregion // standard

        #region private static data

        /// <summary>
        /// The inputs are listed And1 to And8 in order, in one static array shared by all FBAnd
        /// instances. The output list holds only AndOut.
        /// </summary>
        private static uint[] mInPortIds = new uint[]
        {
            PORTID_AND_ANDIN1,
            PORTID_AND_ANDIN2,
            PORTID_AND_ANDIN3,
            PORTID_AND_ANDIN4,
            PORTID_AND_ANDIN5,
            PORTID_AND_ANDIN6,
            PORTID_AND_ANDIN7,
            PORTID_AND_ANDIN8
        };

        private static uint[] mOutPortIds = new uint[] { PORTID_AND_ANDOUT };

        #endregion // private static data

        #region dependent properties

        protected override uint DefaultType => FbType;

        protected override IEnumerable<uint> InPortIds => mInPortIds;

        protected override IEnumerable<uint> OutPortIds => mOutPortIds;

        #endregion // dependent properties

        #region public getters

        /// <summary>
        /// Each flag is true only when the port lookup returns an object of the expected port type.
        /// A missing port, or one of the other kind, makes the as cast give null, so the flag is
        /// false.
        /// </summary>
        public bool AndIn1Specified => this.AndIn1 != null;
        public bool AndIn2Specified => this.AndIn2 != null;
        public bool AndIn3Specified => this.AndIn3 != null;
        public bool AndIn4Specified => this.AndIn4 != null;
        public bool AndIn5Specified => this.AndIn5 != null;
        public bool AndIn6Specified => this.AndIn6 != null;
        public bool AndIn7Specified => this.AndIn7 != null;
        public bool AndIn8Specified => this.AndIn8 != null;
        public bool AndOutSpecified => this.AndOut != null;

        public InPort AndIn1 => this.FBPort(PORTID_AND_ANDIN1) as InPort;
        public InPort AndIn2 => this.FBPort(PORTID_AND_ANDIN2) as InPort;
        public InPort AndIn3 => this.FBPort(PORTID_AND_ANDIN3) as InPort;
        public InPort AndIn4 => this.FBPort(PORTID_AND_ANDIN4) as InPort;
        public InPort AndIn5 => this.FBPort(PORTID_AND_ANDIN5) as InPort;
        public InPort AndIn6 => this.FBPort(PORTID_AND_ANDIN6) as InPort;
        public InPort AndIn7 => this.FBPort(PORTID_AND_ANDIN7) as InPort;
        public InPort AndIn8 => this.FBPort(PORTID_AND_ANDIN8) as InPort;

        /// <summary>
        /// This is the block's only output. The block has no Error port, so there is no
        /// ErrorSpecified flag.
        /// </summary>
        public OutPort AndOut => this.FBPort(PORTID_AND_ANDOUT) as OutPort;

        #endregion // public getters
    }
}
