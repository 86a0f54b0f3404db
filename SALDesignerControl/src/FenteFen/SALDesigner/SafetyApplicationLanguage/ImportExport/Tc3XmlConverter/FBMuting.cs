using System.Collections.Generic;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Muting function block xml element representation.
    /// </summary>
    public class FBMuting : FunctionBlock
    {
        #region Constants (14)

        /// <summary>
        /// The function block type
        /// </summary>
        public const uint FbType = 0x00000028;

        /// <summary>
        /// Enable port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_ENABLE = 0x01000028;

        /// <summary>
        /// EDM1 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_EDM1 = 0x01010028;

        /// <summary>
        /// EDM2 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_EDM2 = 0x01020028;

        /// <summary>
        /// Muting1 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTING1 = 0x01080028;

        /// <summary>
        /// Muting2 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTING2 = 0x01090028;

        /// <summary>
        /// OSSDIn1 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_OSSDIN1 = 0x010A0028;

        /// <summary>
        /// OSSDIn2 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_OSSDIN2 = 0x010B0028;

        /// <summary>
        /// Muting3 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTING3 = 0x010C0028;

        /// <summary>
        /// Muting4 port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTING4 = 0x010D0028;

        /// <summary>
        /// Error port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_ERROR = 0x02000028;

        /// <summary>
        /// MutingActive port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTINGACTIVE = 0x02010028;

        /// <summary>
        /// MuteOut port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTEOUT = 0x02020028;

        /// <summary>
        /// MuteOutDel port id of this function block.
        /// </summary>
        public const uint PORTID_MUTING_MUTEOUTDEL = 0x02030028;

        #endregion Constants

        #region Constructors (1)

        /// <summary>
        /// Creates a new instance of <see cref="FBMuting"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public FBMuting(Network parent)
            : base(parent)
        {
        }

        #endregion Constructors

        #region Overrides (15)

        /// <summary>Gets the default type of the function block.        This is the type that was used in previous versions.</summary>        
        protected override uint DefaultType
        {
            // The type code 0x28 matches the low byte of every FBMuting port id.
            get { return FbType; }
        }

        protected override IEnumerable<uint> InPortIds
        {
            get
            {
                return mInPortIds;
            }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get
            {
                return mOutPortIds;
            }
        }

        #endregion

        #region Special properties (7)

        /// <summary>
        /// Gets a value indicating whether this instance is output delay time specified.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is output delay time specified; otherwise, <c>false</c>.
        /// </value>
        public bool OutputDelayTimeSpecified
        {
            get { return OutputDelayTimeSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the output delay time.
        /// </summary>
        /// <value>The output delay time.</value>
        public int OutputDelayTime
        {
            // Reads and writes the shared internal settings of the base class; the Specified
            // property tells whether a value was given.
            get { return OutputDelayTimeInternal; }
            internal set { OutputDelayTimeInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is sequential inputs active specified.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is sequential inputs active specified; otherwise, <c>false</c>.
        /// </value>
        public bool SequentialInputsActiveSpecified
        {
            get { return SequentialInputsActiveSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the sequential inputs active.
        /// </summary>
        /// <value>The sequential inputs active.</value>
        public bool SequentialInputsActive
        {
            get { return SequentialInputsActiveInternal; }
            internal set { SequentialInputsActiveInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is backwards mode specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is backwards mode specified; otherwise, <c>false</c>.
        /// </value>
        public bool BackwardsModeSpecified
        {
            get { return BackwardsModeSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [backwards mode].
        /// </summary>
        /// <value><c>true</c> if [backwards mode]; otherwise, <c>false</c>.</value>
        public bool BackwardsMode
        {
            get { return BackwardsModeInternal; }
            internal set { BackwardsModeInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is OSSD check optional specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is OSSD check optional specified; otherwise, <c>false</c>.
        /// </value>
        public bool OSSDCheckOptionalSpecified
        {
            get { return OSSDCheckOptionalSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [OSSD check optional].
        /// </summary>
        /// <value><c>true</c> if [OSSD check optional]; otherwise, <c>false</c>.</value>
        public bool OSSDCheckOptional
        {
            get { return OSSDCheckOptionalInternal; }
            internal set { OSSDCheckOptionalInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is filter time specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is filter time specified; otherwise, <c>false</c>.
        /// </value>
        public bool FilterTimeSpecified
        {
            get { return FilterTimeSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the filter time.
        /// </summary>
        /// <value>The filter time.</value>
        public int FilterTime
        {
            get { return FilterTimeInternal; }
            internal set { FilterTimeInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is max muting time specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is max muting time specified; otherwise, <c>false</c>.
        /// </value>
        public bool MaxMutingTimeSpecified
        {
            get { return MaxMutingTimeSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the max muting time.
        /// </summary>
        /// <value>The max muting time.</value>
        public int MaxMutingTime
        {
            get { return MaxMutingTimeInternal; }
            internal set { MaxMutingTimeInternal = value; }
        }

        #endregion

        #region Port Access

        /// <summary>
        /// Gets a value indicating whether this <see cref="FBMuting"/> instance is enable specified.
        /// </summary>
        /// <value>
        ///	<c>true</c> if enable specified; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSpecified
        {
            // Each Specified flag is only a null check on the port lookup, so it runs the lookup
            // again each time.
            get { return Enable != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is edm1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is edm1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Edm1Specified
        {
            get { return Edm1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is edm2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is edm2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Edm2Specified
        {
            get { return Edm2 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muting1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muting1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Muting1Specified
        {
            get { return Muting1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muting2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muting2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Muting2Specified
        {
            get { return Muting2 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ossd in1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is ossd in1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool OSSDIn1Specified
        {
            get { return OSSDIn1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ossd in2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is ossd in2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool OSSDIn2Specified
        {
            get { return OSSDIn2 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muting3 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muting3 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Muting3Specified
        {
            get { return Muting3 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muting4 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muting4 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Muting4Specified
        {
            get { return Muting4 != null; }
        }

        #region In Ports (9)

        /// <summary>
        /// Gets the enable port.
        /// </summary>
        /// <value>The enable.</value>
        public InPort Enable
        {
            // Null when FBPort finds no port with this id, or finds one that is not an InPort.
            get { return FBPort(PORTID_MUTING_ENABLE) as InPort; }
        }

        /// <summary>
        /// Gets the edm1 port.
        /// </summary>
        /// <value>The edm1 port.</value>
        public InPort Edm1
        {
            get { return FBPort(PORTID_MUTING_EDM1) as InPort; }
        }

        /// <summary>
        /// Gets the edm2 port.
        /// </summary>
        /// <value>The edm2 port.</value>
        public InPort Edm2
        {
            get { return FBPort(PORTID_MUTING_EDM2) as InPort; }
        }

        /// <summary>
        /// Gets the muting1 port.
        /// </summary>
        /// <value>The muting1.</value>
        public InPort Muting1
        {
            get { return FBPort(PORTID_MUTING_MUTING1) as InPort; }
        }

        /// <summary>
        /// Gets the muting2 port.
        /// </summary>
        /// <value>The muting2.</value>
        public InPort Muting2
        {
            get { return FBPort(PORTID_MUTING_MUTING2) as InPort; }
        }

        /// <summary>
        /// Gets the ossd in1 port.
        /// </summary>
        /// <value>The ossd in1 port.</value>
        public InPort OSSDIn1
        {
            get { return FBPort(PORTID_MUTING_OSSDIN1) as InPort; }
        }

        /// <summary>
        /// Gets the ossd in2 port.
        /// </summary>
        /// <value>The ossd in2 port.</value>
        public InPort OSSDIn2
        {
            get { return FBPort(PORTID_MUTING_OSSDIN2) as InPort; }
        }

        /// <summary>
        /// Gets the muting3 port.
        /// </summary>
        /// <value>The muting3.</value>
        public InPort Muting3
        {
            get { return FBPort(PORTID_MUTING_MUTING3) as InPort; }
        }

        /// <summary>
        /// Gets the muting4 port.
        /// </summary>
        /// <value>The muting4.</value>
        public InPort Muting4
        {
            get { return FBPort(PORTID_MUTING_MUTING4) as InPort; }
        }

        #endregion

        #region OutPorts

        /// <summary>
        /// Gets a value indicating whether this instance is error specified.
        /// </summary>
        /// <value><c>true</c> if this instance is error specified; otherwise, <c>false</c>.
        /// </value>
        public bool ErrorSpecified
        {
            get { return Error != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mutingActive specified.
        /// </summary>
        /// <value><c>true</c> if this instance is mutingActive specified; otherwise, <c>false</c>.
        /// </value>
        public bool MutingActiveSpecified
        {
            get { return MutingActive != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muteOut specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muteOut specified; otherwise, <c>false</c>.
        /// </value>
        public bool MuteOutSpecified
        {
            get { return MuteOut != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is muteOutDel specified.
        /// </summary>
        /// <value><c>true</c> if this instance is muteOutDel specified; otherwise, <c>false</c>.
        /// </value>
        public bool MuteOutDelSpecified
        {
            get { return MuteOutDel != null; }
        }

        /// <summary>
        /// Gets the error port.
        /// </summary>
        /// <value>The error port.</value>
        public OutPort Error
        {
            get { return FBPort(PORTID_MUTING_ERROR) as OutPort; }
        }

        /// <summary>
        /// Gets the mutingActive port.
        /// </summary>
        /// <value>The mutingActive port.</value>
        public OutPort MutingActive
        {
            get { return FBPort(PORTID_MUTING_MUTINGACTIVE) as OutPort; }
        }

        /// <summary>
        /// Gets the muteOut port.
        /// </summary>
        /// <value>The muteOutport.</value>
        public OutPort MuteOut
        {
            get { return FBPort(PORTID_MUTING_MUTEOUT) as OutPort; }
        }

        /// <summary>
        /// Gets the muteOutDel port.
        /// </summary>
        /// <value>The muteOutDel port.</value>
        public OutPort MuteOutDel
        {
            get { return FBPort(PORTID_MUTING_MUTEOUTDEL) as OutPort; }
        }

        #endregion

        #endregion

        #region Muting1/OSSDIn1 Convenience

        /// <summary>
        /// Gets a value indicating whether this instance is discrepancy time1 specified.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is discrepancy time1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool DiscTime1Specified
        {
            // Muting1 is checked first, so DiscTimeSpecified is never read on a null port.
            get { return Muting1Specified && Muting1.DiscTimeSpecified; }
        }

        /// <summary>
        /// Discrepancy time 2 is read from OSSDIn1.
        /// </summary>
        public bool DiscTime2Specified
        {
            get { return OSSDIn1Specified && OSSDIn1.DiscTimeSpecified; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is discrepancy time3 specified.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is discrepancy time3 specified; otherwise, <c>false</c>.
        /// </value>
        public bool DiscTime3Specified
        {
            // Discrepancy time 3 is read from Muting3.
            get { return Muting3Specified && Muting3.DiscTimeSpecified; }
        }

        /// <summary>
        /// Gets the discrepancy time1.
        /// </summary>
        /// <value>The discrepancy time1.</value>
        public int DiscTime1
        {
            get
            {
                if (!DiscTime1Specified)
                {
                    // Zero when the port or its time is missing; DiscTime1Specified tells a
                    // missing time apart from a real 0.
                    return 0;
                }
                return Muting1.DiscTime;
            }
        }

        /// <summary>
        /// Gets the discrepancy time2.
        /// </summary>
        /// <value>The discrepancy time2.</value>
        public int DiscTime2
        {
            get
            {
                if (!DiscTime2Specified)
                {
                    return 0;
                }
                return OSSDIn1.DiscTime;
            }
        }

        /// <summary>
        /// Gets the discrepancy time3.
        /// </summary>
        /// <value>The discrepancy time3.</value>
        public int DiscTime3
        {
            get
            {
                if (!DiscTime3Specified)
                {
                    return 0;
                }
                return Muting3.DiscTime;
            }
        }

        #endregion

        #region member variables (2)

        /// <summary>
        /// The order here is the port id order, Enable, EDM1, EDM2, Muting1, Muting2, OSSDIn1,
        /// OSSDIn2, Muting3, Muting4, so OSSDIn1 and OSSDIn2 fall between Muting2 and Muting3.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { FBMuting.PORTID_MUTING_ENABLE,
                                                       FBMuting.PORTID_MUTING_EDM1,
                                                       FBMuting.PORTID_MUTING_EDM2,
                                                       FBMuting.PORTID_MUTING_MUTING1,
                                                       FBMuting.PORTID_MUTING_MUTING2,
                                                       FBMuting.PORTID_MUTING_OSSDIN1,
                                                       FBMuting.PORTID_MUTING_OSSDIN2,
                                                       FBMuting.PORTID_MUTING_MUTING3,
                                                       FBMuting.PORTID_MUTING_MUTING4};

        /// <summary>
        /// Holds four outputs, one more than FBMon; MutingActive uses id byte 0x01.
        /// </summary>
        private static uint[] mOutPortIds = new uint[] { FBMuting.PORTID_MUTING_ERROR,
                                                       FBMuting.PORTID_MUTING_MUTINGACTIVE,
                                                       FBMuting.PORTID_MUTING_MUTEOUT,
                                                       FBMuting.PORTID_MUTING_MUTEOUTDEL};

        #endregion
    }
}
