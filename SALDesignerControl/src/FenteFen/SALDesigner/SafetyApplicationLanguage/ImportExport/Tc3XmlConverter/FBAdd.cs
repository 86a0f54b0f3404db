/*
 * Describes an add function block for the Tc3 XML converter as a FunctionBlock with two analog
 * inputs and the Error and AnalogOut outputs. The overrides hand the base class this block's type
 * code and its fixed in-port and out-port ID lists. Each port getter looks up its port by ID
 * through the inherited FBPort.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// SALConfigApp.sali FB_ADD
    /// </summary>
    class FBAdd : FunctionBlock
    {
        #region const

        /// <summary>
        /// Every port ID below repeats this value in its lowest byte. Its top byte is 0x01 for
        /// inputs and 0x02 for outputs, e.g. 0x01100041 is an input ending in 0x41.
        /// </summary>
        public const uint FbType = 0x41;

        // 0x01100041 SALConfigApp.sali AnalogIn1 0
        public const uint PORTID_ADD_ANALOGIN1 = 0x01100041;

        // 0x01110041 SALConfigApp.sali AnalogIn2 0
        public const uint PORTID_ADD_ANALOGIN2 = 0x01110041;

        // 0x02000041 SALConfigApp.sali Error 0
        public const uint PORTID_ADD_ERROR = 0x02000041;

        // 0x02100041 SALConfigApp.sali AnalogOut 0
        public const uint PORTID_ADD_ANALOGOUT = 0x02100041;

        #endregion // const

        #region private static data

        /// <summary>
        /// These arrays are static, so every instance of the class shares them. InPortIds and
        /// OutPortIds return the arrays themselves, in their declared order.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_ADD_ANALOGIN1, PORTID_ADD_ANALOGIN2 };
        private static uint[] mOutPortIds = new uint[] { PORTID_ADD_ERROR, PORTID_ADD_ANALOGOUT };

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
        /// Each flag is true only when FBPort yields an object of the matching port type. The as
        /// cast in the getter turns a missing or differently typed port into null, which makes the
        /// flag false.
        /// </summary>
        public bool AnalogIn1Specified { get { return this.AnalogIn1 != null; } }
        public bool AnalogIn2Specified { get { return this.AnalogIn2 != null; } }
        public bool ErrorSpecified { get { return this.Error != null; } }
        public bool AnalogOutSpecified { get { return this.AnalogOut != null; } }

        public InPort AnalogIn1 { get { return this.FBPort(PORTID_ADD_ANALOGIN1) as InPort; } }
        public InPort AnalogIn2 { get { return this.FBPort(PORTID_ADD_ANALOGIN2) as InPort; } }

        public OutPort Error { get { return this.FBPort(PORTID_ADD_ERROR) as OutPort; } }
        public OutPort AnalogOut { get { return this.FBPort(PORTID_ADD_ANALOGOUT) as OutPort; } }


        #endregion // public getters

        #region standard

        public FBAdd(Network parent)
            : base(parent)
        {
        }

        #endregion // standard
    }
}
