/*
 * Describes a compare function block for the Tc3 XML converter, with five inputs, three outputs
 * and three numeric settings. The overrides supply FunctionBlock with the type code and the fixed
 * port ID lists. Port getters find their ports by ID through FBPort, and each port flag is a null
 * test on its getter. Each setting, together with its Specified flag, passes through to inherited
 * Internal storage.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// SALConfigApp.sali FB_COMPARE
    /// </summary>
    class FBCompare : FunctionBlock
    {
        #region const

        /// <summary>
        /// This value is the low byte of each PORTID below. The inputs 0x01100040 to 0x01140040
        /// step the second byte from 0x10 to 0x14, and the outputs start with 0x02.
        /// </summary>
        public const uint FbType = 0x40; // 64

        // 0x01100040 SALConfigApp.sali in1 0
        public const uint PORTID_COMPARE_COMPIN1 = 0x01100040;

        // 0x01110040 SALConfigApp.sali in2 0
        public const uint PORTID_COMPARE_COMPIN2 = 0x01110040;

        // 0x01120040 SALConfigApp.sali in3 0
        public const uint PORTID_COMPARE_COMPIN3 = 0x01120040;

        // 0x01130040 SALConfigApp.sali in4 0
        public const uint PORTID_COMPARE_COMPIN4 = 0x01130040;

        // 0x01140040 SALConfigApp.sali in5 0
        public const uint PORTID_COMPARE_COMPIN5 = 0x01140040;

        // 0x02000040 SALConfigApp.sali Error 0
        public const uint PORTID_COMPARE_ERROR = 0x02000040;

        // 0x02010040 SALConfigApp.sali IsValid 0
        public const uint PORTID_COMPARE_ISVALID = 0x02010040;

        // 0x02100040 SALConfigApp.sali Out 0
        public const uint PORTID_COMPARE_COMPOUT = 0x02100040;

        #endregion // const

        #region private static data

        /// <summary>
        /// The inputs are listed In1 to In5 in ascending order. The array is static, so all
        /// FBCompare instances share one array.
        /// </summary>
        private static uint[] mInPortIds = new uint[]
        {
            PORTID_COMPARE_COMPIN1,
            PORTID_COMPARE_COMPIN2,
            PORTID_COMPARE_COMPIN3,
            PORTID_COMPARE_COMPIN4,
            PORTID_COMPARE_COMPIN5
        };

        private static uint[] mOutPortIds = new uint[]
        {
            PORTID_COMPARE_ERROR,
            PORTID_COMPARE_ISVALID,
            PORTID_COMPARE_COMPOUT
        };

        #endregion // private static data

        #region dependent properties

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

        #endregion // dependent properties

        #region public getters

        /// <summary>
        /// A flag is false both when no port exists for the ID and when the object found is not of
        /// the expected InPort or OutPort type, because the getters use as casts.
        /// </summary>
        public bool CompIn1Specified { get { return this.CompIn1 != null; } }
        public bool CompIn2Specified { get { return this.CompIn2 != null; } }
        public bool CompIn3Specified { get { return this.CompIn3 != null; } }
        public bool CompIn4Specified { get { return this.CompIn4 != null; } }
        public bool CompIn5Specified { get { return this.CompIn5 != null; } }
        public bool ErrorSpecified { get { return this.Error != null; } }
        public bool IsValidSpecified { get { return this.IsValid != null; } }
        public bool CompOutSpecified { get { return this.CompOut != null; } }

        public InPort CompIn1 { get { return this.FBPort(PORTID_COMPARE_COMPIN1) as InPort; } }
        public InPort CompIn2 { get { return this.FBPort(PORTID_COMPARE_COMPIN2) as InPort; } }
        public InPort CompIn3 { get { return this.FBPort(PORTID_COMPARE_COMPIN3) as InPort; } }
        public InPort CompIn4 { get { return this.FBPort(PORTID_COMPARE_COMPIN4) as InPort; } }
        public InPort CompIn5 { get { return this.FBPort(PORTID_COMPARE_COMPIN5) as InPort; } }

        public OutPort Error { get { return this.FBPort(PORTID_COMPARE_ERROR) as OutPort; } }
        public OutPort IsValid { get { return this.FBPort(PORTID_COMPARE_ISVALID) as OutPort; } }
        public OutPort CompOut { get { return this.FBPort(PORTID_COMPARE_COMPOUT) as OutPort; } }

        /// <summary>
        /// The flag is taken from inherited state rather than from CompareMode, so a mode of 0 does
        /// not by itself mean unset.
        /// </summary>
        public bool CompareModeSpecified { get { return this.CompareModeSpecifiedInternal; } }

        /// <summary>
        /// This is a signed int, while the two settings below are uint. The setter is internal, so
        /// only code in this assembly assigns it.
        /// </summary>
        public int CompareMode
        {
            get { return this.CompareModeInternal; }
            internal set { this.CompareModeInternal = value; }
        }

        public bool AllowedDeviationSpecified { get { return this.AllowedDeviationSpecifiedInternal; } }

        /// <summary>
        /// Being a uint, a deviation runs from 0 to 4294967295 and cannot be negative.
        /// </summary>
        public uint AllowedDeviation
        {
            get { return this.AllowedDeviationInternal; }
            internal set { this.AllowedDeviationInternal = value; }
        }

        public bool ToleranceTimeSpecified { get { return this.ToleranceTimeSpecifiedInternal; } }

        /// <summary>
        /// This is also a uint; ToleranceTimeSpecified reads its own inherited flag in the same
        /// way.
        /// </summary>
        public uint ToleranceTime
        {
            get { return this.ToleranceTimeInternal; }
            internal set { this.ToleranceTimeInternal = value; }
        }
        #endregion // public getters

        #region standard

        /// <summary>
        /// The constructor adds no state; the ports and settings live in inherited members.
        /// </summary>
        public FBCompare(Network parent)
            : base(parent)
        {
        }
        #endregion // standard
    }
}
