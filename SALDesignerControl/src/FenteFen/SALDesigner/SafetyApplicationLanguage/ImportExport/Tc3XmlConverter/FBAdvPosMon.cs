/*
 * Models a FunctionBlock with Restart and Enable inputs, four status outputs and a Feedback
 * setting. The type code and the port lists reach the base class through the overrides, and the
 * port getters resolve their ports by ID with FBPort. Feedback reads and writes a value kept in
 * inherited FeedbackInternal storage.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBAdvPosMon : FunctionBlock
    {
        #region const

        /// <summary>
        /// This value is the low byte of every PORTID below. A top byte of 0x01 marks the two
        /// inputs and 0x02 marks the four outputs.
        /// </summary>
        public const uint FbType = 0x50; // 80

        public const uint PORTID_ADVPOSMON_RESTART = 0x01000050;
        public const uint PORTID_ADVPOSMON_ENABLE = 0x01080050;
        public const uint PORTID_ADVPOSMON_ERROR = 0x02000050;
        public const uint PORTID_ADVPOSMON_ACTIVE = 0x02010050;
        public const uint PORTID_ADVPOSMON_WAIT = 0x02020050;
        public const uint PORTID_ADVPOSMON_OVERRANGE = 0x02030050;


        #endregion // const

        public FBAdvPosMon(Network parent)
            : base(parent)
        {
        }

        #region private static data

        /// <summary>
        /// The arrays are static and shared by all instances. InPortIds and OutPortIds yield them
        /// in the order written here.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_ADVPOSMON_RESTART, PORTID_ADVPOSMON_ENABLE };
        private static uint[] mOutPortIds = new uint[]
        {
            PORTID_ADVPOSMON_ERROR,
            PORTID_ADVPOSMON_ACTIVE,
            PORTID_ADVPOSMON_WAIT,
            PORTID_ADVPOSMON_OVERRANGE,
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
        /// The flag is read from inherited state and is not derived from Feedback's value here, so
        /// a Feedback of 0 does not by itself mean unset.
        /// </summary>
        public bool FeedbackSpecified
        {
            get
            {
                return this.FeedbackSpecifiedInternal;
            }
        }

        public ushort Feedback
        {
            get
            {
                return this.FeedbackInternal;
            }

            // Only code in the same assembly can assign this value. Being a ushort, it ranges from
            // 0 to 65535.
            internal set
            {
                this.FeedbackInternal = value;
            }
        }

        /// <summary>
        /// Each flag is true only when FBPort finds a port of the matching type under its ID.
        /// OverrangeSpecified tests the OverRange getter.
        /// </summary>
        public bool RestartSpecified { get { return this.Restart != null; } }
        public bool EnableSpecified { get { return this.Enable != null; } }
        public bool ErrorSpecified { get { return this.Error != null; } }
        public bool ActiveSpecified { get { return this.Active != null; } }
        public bool WaitSpecified { get { return this.Wait != null; } }
        public bool OverrangeSpecified { get { return this.OverRange != null; } }

        public InPort Restart { get { return this.FBPort(PORTID_ADVPOSMON_RESTART) as InPort; } }
        public InPort Enable { get { return this.FBPort(PORTID_ADVPOSMON_ENABLE) as InPort; } }

        public OutPort Error { get { return this.FBPort(PORTID_ADVPOSMON_ERROR) as OutPort; } }
        public OutPort Active { get { return this.FBPort(PORTID_ADVPOSMON_ACTIVE) as OutPort; } }
        public OutPort Wait { get { return this.FBPort(PORTID_ADVPOSMON_WAIT) as OutPort; } }
        public OutPort OverRange { get { return this.FBPort(PORTID_ADVPOSMON_OVERRANGE) as OutPort; } }

        #endregion // public getters
    }
}
