using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Mon function block xml element representation.
    /// </summary>
    public class FBMon : FunctionBlock
    {
        #region Constants (14)

        /// <summary>
        /// The function block type
        /// </summary>
        public const uint FbType = 0x00000021;

        /// <summary>
        /// Restart port id of this function block.
        /// </summary>
        public const uint PORTID_MON_RESTART = 0x01000021;

        /// <summary>
        /// EDM1 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_EDM1 = 0x01010021;

        /// <summary>
        /// EDM2 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_EDM2 = 0x01020021;

        /// <summary>
        /// MonIn1 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONIN1 = 0x01080021;

        /// <summary>
        /// MonIn2 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONIN2 = 0x01090021;

        /// <summary>
        /// MonIn3 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONIN3 = 0x010A0021;

        /// <summary>
        /// MonIn4 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONIN4 = 0x010B0021;

        /// <summary>
        /// Secure1 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_SECURE1 = 0x010C0021;

        /// <summary>
        /// Secure2 port id of this function block.
        /// </summary>
        public const uint PORTID_MON_SECURE2 = 0x010D0021;

        /// <summary>
        /// Error port id of this function block.
        /// </summary>
        public const uint PORTID_MON_ERROR = 0x02000021;

        /// <summary>
        /// MonOut port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONOUT = 0x02010021;

        /// <summary>
        /// MonOutDel port id of this function block.
        /// </summary>
        public const uint PORTID_MON_MONOUTDEL = 0x02020021;

        #endregion Constants

        #region Constructors (1)

        /// <summary>
        /// Ports are looked up by id through FBPort; the id lists below set which ids count as
        /// inputs and outputs.
        /// </summary>
        public FBMon(Network parent)
            : base(parent)
        {
        }

        #endregion

        #region Overrides (14)

        /// <summary>Gets the default type of the function block.        This is the type that was used in previous versions.</summary>        
        protected override uint DefaultType
        {
            // The type code 0x21 is also the low byte of every port id in this block.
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

        #region Special properties (5)

        /// <summary>
        /// Gets a value indicating whether this instance is manual function test active specified.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is manual function test active specified; otherwise, <c>false</c>.
        /// </value>
        public bool ManualFunctionTestActiveSpecified
        {
            get { return ManualFunctionTestActiveSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the manual function test active.
        /// </summary>
        /// <value>The manual function test active.</value>
        public bool ManualFunctionTestActive
        {
            get { return ManualFunctionTestActiveInternal; }
            internal set { ManualFunctionTestActiveInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is safe inputs after discrepancy time error specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is safe inputs after discrepancy time error specified; otherwise, <c>false</c>.
        /// </value>
        public bool SafeInputsAfterDiscrepancyTimeErrorSpecified
        {
            get { return SafeInputsAfterDiscrepancyTimeErrorSpecifiedInternal; }
        }

        /// <summary>
        /// Gets or sets the safe inputs after discrepancy time error.
        /// </summary>
        /// <value>The safe inputs after discrepancy time error.</value>
        public bool SafeInputsAfterDiscrepancyTimeError
        {
            get { return SafeInputsAfterDiscrepancyTimeErrorInternal; }
            internal set { SafeInputsAfterDiscrepancyTimeErrorInternal = value; }
        }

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
            get { return OutputDelayTimeInternal; }
            internal set { OutputDelayTimeInternal = value; }
        }

        #endregion

        #region Port Access (10)

        /// <summary>
        /// Gets a value indicating whether this <see cref="FBMon"/> instance is restart specified.
        /// </summary>
        /// <value>
        ///	<c>true</c> if restart specified; otherwise, <c>false</c>.
        /// </value>
        public bool RestartSpecified
        {
            // Restart is null when FBPort finds no port for that id or finds one that is not an
            // InPort.
            get { return Restart != null; }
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
        /// Gets a value indicating whether this instance is mon in1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is mon in1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonIn1Specified
        {
            get { return MonIn1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mon in2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is mon in2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonIn2Specified
        {
            get { return MonIn2 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mon in3 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is mon in3 specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonIn3Specified
        {
            get { return MonIn3 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mon in4 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is mon in4 specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonIn4Specified
        {
            get { return MonIn4 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is secure1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is secure1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Secure1Specified
        {
            get { return Secure1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is secure2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is secure2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Secure2Specified
        {
            get { return Secure2 != null; }
        }

        #endregion

        #region Port access (16)

        #region InPorts (9)

        /// <summary>
        /// Gets the restart port.
        /// </summary>
        /// <value>The restart.</value>
        public InPort Restart
        {
            get { return FBPort(PORTID_MON_RESTART) as InPort; }
        }

        /// <summary>
        /// Gets the edm1 port.
        /// </summary>
        /// <value>The edm1 port.</value>
        public InPort Edm1
        {
            get { return FBPort(PORTID_MON_EDM1) as InPort; }
        }

        /// <summary>
        /// Gets the edm2 port.
        /// </summary>
        /// <value>The edm2 port.</value>
        public InPort Edm2
        {
            get { return FBPort(PORTID_MON_EDM2) as InPort; }
        }

        /// <summary>
        /// Gets the MonIn1 port.
        /// </summary>
        /// <value>The MonIn1.</value>
        public InPort MonIn1
        {
            get { return FBPort(PORTID_MON_MONIN1) as InPort; }
        }

        /// <summary>
        /// Gets the MonIn2 port.
        /// </summary>
        /// <value>The MonIn2.</value>
        public InPort MonIn2
        {
            get { return FBPort(PORTID_MON_MONIN2) as InPort; }
        }

        /// <summary>
        /// Gets the MonIn3 port.
        /// </summary>
        /// <value>The MonIn3.</value>
        public InPort MonIn3
        {
            get { return FBPort(PORTID_MON_MONIN3) as InPort; }
        }

        /// <summary>
        /// Gets the MonIn4 port.
        /// </summary>
        /// <value>The MonIn4.</value>
        public InPort MonIn4
        {
            get { return FBPort(PORTID_MON_MONIN4) as InPort; }
        }

        /// <summary>
        /// Gets the secure1 port.
        /// </summary>
        /// <value>The secure1.</value>
        public InPort Secure1
        {
            get { return FBPort(PORTID_MON_SECURE1) as InPort; }
        }

        /// <summary>
        /// Gets the secure2 port.
        /// </summary>
        /// <value>The secure2.</value>
        public InPort Secure2
        {
            get { return FBPort(PORTID_MON_SECURE2) as InPort; }
        }

        #endregion

        #region OutPorts (3)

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
        /// Gets a value indicating whether this instance is MonOut specified.
        /// </summary>
        /// <value><c>true</c> if this instance is MonOut specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonOutSpecified
        {
            get { return MonOut != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is MonOutDel specified.
        ///  </summary>
        /// <value><c>true</c> if this instance is MonOutDel specified; otherwise, <c>false</c>.
        /// </value>
        public bool MonOutDelSpecified
        {
            get { return MonOutDel != null; }
        }

        /// <summary>
        /// Gets the error port.
        /// </summary>
        /// <value>The error port.</value>
        public OutPort Error
        {
            get { return FBPort(PORTID_MON_ERROR) as OutPort; }
        }

        /// <summary>
        /// Gets the MonOut port.
        /// </summary>
        /// <value>The MonOut port.</value>
        public OutPort MonOut
        {
            get { return FBPort(PORTID_MON_MONOUT) as OutPort; }
        }

        /// <summary>
        /// Gets the MonOutDel port.
        /// </summary>
        /// <value>The MonOutDel port.</value>
        public OutPort MonOutDel
        {
            get { return FBPort(PORTID_MON_MONOUTDEL) as OutPort; }
        }

        #endregion

        #endregion

        #region MonIn1/Secure1 Convenience (4)

        /// <summary>
        /// Gets a value indicating whether this instance is discrepancy time1 specified.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is discrepancy time1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool DiscTime1Specified
        {
            // The check on MonIn1Specified comes first, so DiscTimeSpecified is never read on a
            // null port.
            get { return MonIn1Specified && MonIn1.DiscTimeSpecified; }
        }

        /// <summary>
        /// Discrepancy time 2 is read from MonIn3, not MonIn2.
        /// </summary>
        public bool DiscTime2Specified
        {
            get { return MonIn3Specified && MonIn3.DiscTimeSpecified; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is discrepancy time3 specified.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is discrepancy time3 specified; otherwise, <c>false</c>.
        /// </value>
        public bool DiscTime3Specified
        {
            // Discrepancy time 3 is read from Secure1.
            get { return Secure1Specified && Secure1.DiscTimeSpecified; }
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
                    // Zero when the port or its discrepancy time is missing; use
                    // DiscTime1Specified to tell this apart from a real 0.
                    return 0;
                }
                return MonIn1.DiscTime;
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
                return MonIn3.DiscTime;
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
                return Secure1.DiscTime;
            }
        }

        #endregion

        #region member variables (2)

        /// <summary>
        /// Holds the nine input ids, Restart through Secure2; a port whose id is not listed here or
        /// in the output list is not part of this block.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { FBMon.PORTID_MON_RESTART,
                                                       FBMon.PORTID_MON_EDM1,
                                                       FBMon.PORTID_MON_EDM2,
                                                       FBMon.PORTID_MON_MONIN1,
                                                       FBMon.PORTID_MON_MONIN2,
                                                       FBMon.PORTID_MON_MONIN3,
                                                       FBMon.PORTID_MON_MONIN4,
                                                       FBMon.PORTID_MON_SECURE1,
                                                       FBMon.PORTID_MON_SECURE2};

        /// <summary>
        /// Holds the output ids, Error, MonOut and MonOutDel; each starts with 0x02 where the
        /// inputs start with 0x01.
        /// </summary>
        private static uint[] mOutPortIds = new uint[] { FBMon.PORTID_MON_ERROR,
                                                       FBMon.PORTID_MON_MONOUT,
                                                       FBMon.PORTID_MON_MONOUTDEL};

        #endregion
    }
}
