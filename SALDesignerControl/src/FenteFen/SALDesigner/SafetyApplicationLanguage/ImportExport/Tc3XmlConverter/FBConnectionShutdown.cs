/*
 * Describes a connection shutdown function block for the Tc3 XML converter, with two deactivation
 * inputs, Error and Deactivated outputs, and a ConnId setting. Besides the usual ID-based port
 * getters and type code overrides, it derives DiscTime1 from the Deactivate1 input port. That
 * value therefore exists only while that port does.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// SALLib.sali FB_CONNECTIONSHUTDOWN
    /// </summary>
    public class FBConnectionShutdown : FunctionBlock
    {
        #region const

        /// <summary>
        /// This value is the low byte of each PORTID below. 0x0108002D and 0x0109002D are the
        /// inputs, and the IDs starting with 0x02 are the outputs.
        /// </summary>
        public const uint FbType = 0x2D; // 45

        // 0x0108002D SALLib.sali Deactivate1 0
        public const uint PORTID_CONNECTIONSHUTDOWN_DEACTIVATE1 = 0x0108002D;

        // 0x0109002D SALLib.sali Deactivate2 0
        public const uint PORTID_CONNECTIONSHUTDOWN_DEACTIVATE2 = 0x0109002D;

        // 0x0200002D SALLib.sali Error 0
        public const uint PORTID_CONNECTIONSHUTDOWN_ERROR = 0x0200002D;

        // 0x0201002D SALLib.sali Deactivated 0
        public const uint PORTID_CONNECTIONSHUTDOWN_DEACTIVATED = 0x0201002D;

        #endregion // const
        public FBConnectionShutdown(Network parent) : base(parent)
        {
        }

        #region private static data

        /// <summary>
        /// The arrays are static, so every instance shares them, and they are yielded in this
        /// order.
        /// </summary>
        private static uint[] mInPortIds = new uint[]
        {
            PORTID_CONNECTIONSHUTDOWN_DEACTIVATE1,
            PORTID_CONNECTIONSHUTDOWN_DEACTIVATE2
        };

        private static uint[] mOutPortIds = new uint[]
        {
            PORTID_CONNECTIONSHUTDOWN_ERROR,
            PORTID_CONNECTIONSHUTDOWN_DEACTIVATED,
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
        /// The flag is read from inherited state, independent of ConnId's value. ConnId is a signed
        /// int that only code inside this assembly can assign.
        /// </summary>
        public bool ConnIdSpecified { get { return this.ConnIdSpecifiedInternal; } }

        public int ConnId
        {
            get { return this.ConnIdInternal; }
            internal set { this.ConnIdInternal = value; }
        }

        /// <summary>
        /// The flag is true only when FBPort returns an InPort for the Deactivate1 ID.
        /// DiscTime1Specified below builds on it.
        /// </summary>
        public bool Deactivate1Specified { get { return this.Deactivate1 != null; } }

        public bool Deactivate2Specified { get { return this.Deactivate2 != null; } }

        public bool ErrorSpecified { get { return this.Error != null; } }

        public bool DeactivatedSpecified { get { return this.Deactivated != null; } }

        public InPort Deactivate1 { get { return this.FBPort(PORTID_CONNECTIONSHUTDOWN_DEACTIVATE1) as InPort; } }

        public InPort Deactivate2 { get { return this.FBPort(PORTID_CONNECTIONSHUTDOWN_DEACTIVATE2) as InPort; } }

        public OutPort Error { get { return this.FBPort(PORTID_CONNECTIONSHUTDOWN_ERROR) as OutPort; } }

        public OutPort Deactivated
        {
            get { return this.FBPort(PORTID_CONNECTIONSHUTDOWN_DEACTIVATED) as OutPort; }
        }

        /// <summary>
        /// Tc3 XML specific
        /// </summary>
        public bool DiscTime1Specified { get { return this.Deactivate1Specified && this.Deactivate1.DiscTimeSpecified; } }

        /// <summary>
        /// Tc3 XML specific
        /// </summary>
        public int DiscTime1
        {
            get
            {
                // The && in DiscTime1Specified stops before reading Deactivate1.DiscTimeSpecified
                // when the port is missing, so this getter never touches a null port. An absent
                // port and an unset time both give 0, so a real 0 can be told apart only through
                // DiscTime1Specified.
                if (!this.DiscTime1Specified)
                {
                    return 0;
                }
                return this.Deactivate1.DiscTime;
            }
        }
        #endregion // public getters
    }
}
