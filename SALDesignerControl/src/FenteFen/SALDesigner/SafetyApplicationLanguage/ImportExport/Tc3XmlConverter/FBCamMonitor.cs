/*
 * Describes a cam monitor function block for the Tc3 XML converter, with fifteen inputs, seven
 * outputs and a set of numeric settings. The overrides give FunctionBlock its type code and the
 * fixed in-port and out-port ID lists. The port getters resolve ports by ID through FBPort, and
 * each port's Specified flag is a null test on its getter. The numeric settings form a separate
 * layer: each value and its Specified flag pass straight through to inherited Internal storage.
 * The limit values are kept apart from the limit ports that share their names, and neither sets
 * the other here.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// SALLib.sali FB_CAMMONITOR
    /// </summary>
    class FBCamMonitor : FunctionBlock
    {
        #region const

        /// <summary>
        /// This value is the low byte of every PORTID below. The top byte is 0x01 for the fifteen
        /// inputs and 0x02 for the seven outputs; for example, Position is 0x01100048 and
        /// OverrunStop is 0x02110048.
        /// </summary>
        public const uint FbType = 0x48; // 72

        // 0x01000048 SALLib.sali Automatic 0
        public const uint PORTID_CAMMONITOR_AUTOMATIC = 0x01000048;

        // 0x01010048 SALLib.sali BackwardsMove 0
        public const uint PORTID_CAMMONITOR_BACKWARDSMOVE = 0x01010048;

        // 0x01020048 SALLib.sali Reset 0
        public const uint PORTID_CAMMONITOR_RESET = 0x01020048;

        // 0x01030048 SALLib.sali PressStarted 0
        public const uint PORTID_CAMMONITOR_PRESSSTARTED = 0x01030048;

        // 0x01040048 SALLib.sali OverrunCam 0
        public const uint PORTID_CAMMONITOR_OVERRUNCAM = 0x01040048;

        // 0x01050048 SALLib.sali UpwardCam 0
        public const uint PORTID_CAMMONITOR_UPWARDCAM = 0x01050048;

        // 0x01060048 SALLib.sali SettingMode 0
        public const uint PORTID_CAMMONITOR_SETTINGMODE = 0x01060048;

        // 0x01100048 SALLib.sali Position 0
        public const uint PORTID_CAMMONITOR_POSITION = 0x01100048;

        // 0x01110048 SALLib.sali Tdc1LowerLimit 0
        public const uint PORTID_CAMMONITOR_TDC1LOWERLIMIT = 0x01110048;

        // 0x01120048 SALLib.sali Tdc1UpperLimit 0
        public const uint PORTID_CAMMONITOR_TDC1UPPERLIMIT = 0x01120048;

        // 0x01130048 SALLib.sali Tdc2LowerLimit 0
        public const uint PORTID_CAMMONITOR_TDC2LOWERLIMIT = 0x01130048;

        // 0x01140048 SALLib.sali Tdc2UpperLimit 0
        public const uint PORTID_CAMMONITOR_TDC2UPPERLIMIT = 0x01140048;

        // 0x01150048 SALLib.sali BdcLowerLimit 0
        public const uint PORTID_CAMMONITOR_BDCLOWERLIMIT = 0x01150048;

        // 0x01160048 SALLib.sali BdcUpperLimit 0
        public const uint PORTID_CAMMONITOR_BDCUPPERLIMIT = 0x01160048;

        // 0x01170048 SALLib.sali OverrunMax 0
        public const uint PORTID_CAMMONITOR_OVERRUNMAX = 0x01170048;

        // 0x02000048 SALLib.sali Error 0
        public const uint PORTID_CAMMONITOR_ERROR = 0x02000048;

        // 0x02010048 SALLib.sali CamMonOk 0
        public const uint PORTID_CAMMONITOR_CAMMONOK = 0x02010048;

        // 0x02020048 SALLib.sali UpwardsMove 0
        public const uint PORTID_CAMMONITOR_UPWARDSMOVE = 0x02020048;

        // 0x02030048 SALLib.sali Tdc 0
        public const uint PORTID_CAMMONITOR_TDC = 0x02030048;

        // 0x02040048 SALLib.sali Bdc 0
        public const uint PORTID_CAMMONITOR_BDC = 0x02040048;

        // 0x02100048 SALLib.sali OverrunTdc 0
        public const uint PORTID_CAMMONITOR_OVERRUNTDC = 0x02100048;

        // 0x02110048 SALLib.sali OverrunStop 0
        public const uint PORTID_CAMMONITOR_OVERRUNSTOP = 0x02110048;

        #endregion // const

        #region private static data

        /// <summary>
        /// The order here differs from the order of the constants: PressStarted and SettingMode
        /// come last, after OverrunMax, and InPortIds yields them in this order. The array is
        /// static and shared by every instance.
        /// </summary>
        private static uint[] mInPortIds = new uint[]
        {
            PORTID_CAMMONITOR_AUTOMATIC,
            PORTID_CAMMONITOR_BACKWARDSMOVE,
            PORTID_CAMMONITOR_RESET,
            PORTID_CAMMONITOR_OVERRUNCAM,
            PORTID_CAMMONITOR_UPWARDCAM,
            PORTID_CAMMONITOR_POSITION,
            PORTID_CAMMONITOR_TDC1LOWERLIMIT,
            PORTID_CAMMONITOR_TDC1UPPERLIMIT,
            PORTID_CAMMONITOR_TDC2LOWERLIMIT,
            PORTID_CAMMONITOR_TDC2UPPERLIMIT,
            PORTID_CAMMONITOR_BDCLOWERLIMIT,
            PORTID_CAMMONITOR_BDCUPPERLIMIT,
            PORTID_CAMMONITOR_OVERRUNMAX,
            PORTID_CAMMONITOR_PRESSSTARTED,
            PORTID_CAMMONITOR_SETTINGMODE
        };

        /// <summary>
        /// The output IDs are in ascending numeric order, from Error at 0x02000048 to OverrunStop
        /// at 0x02110048.
        /// </summary>
        private static uint[] mOutPortIds = new uint[]
        {
            PORTID_CAMMONITOR_ERROR,
            PORTID_CAMMONITOR_CAMMONOK,
            PORTID_CAMMONITOR_UPWARDSMOVE,
            PORTID_CAMMONITOR_TDC,
            PORTID_CAMMONITOR_BDC,
            PORTID_CAMMONITOR_OVERRUNTDC,
            PORTID_CAMMONITOR_OVERRUNSTOP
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
        /// Each flag is true only when its getter returns a port. The getter's as cast yields null
        /// when FBPort finds nothing of the right port type under that ID.
        /// </summary>
        public bool CamMonitorAutomaticSpecified { get { return this.CamMonitorAutomatic != null; } }
        public bool CamMonitorBackwardsMoveSpecified { get { return this.CamMonitorBackwardsMove != null; } }
        public bool CamMonitorResetSpecified { get { return this.CamMonitorReset != null; } }
        public bool CamMonitorOverrunCamSpecified { get { return this.CamMonitorOverrunCam != null; } }
        public bool CamMonitorUpwardCamSpecified { get { return this.CamMonitorUpwardCam != null; } }
        public bool CamMonitorPositionSpecified { get { return this.CamMonitorPosition != null; } }
        public bool CamMonitorTdc1LowerLimitSpecified { get { return this.CamMonitorTdc1LowerLimit != null; } }
        public bool CamMonitorTdc1UpperLimitSpecified { get { return this.CamMonitorTdc1UpperLimit != null; } }
        public bool CamMonitorTdc2LowerLimitSpecified { get { return this.CamMonitorTdc2LowerLimit != null; } }
        public bool CamMonitorTdc2UpperLimitSpecified { get { return this.CamMonitorTdc2UpperLimit != null; } }
        public bool CamMonitorBdcLowerLimitSpecified { get { return this.CamMonitorBdcLowerLimit != null; } }
        public bool CamMonitorBdcUpperLimitSpecified { get { return this.CamMonitorBdcUpperLimit != null; } }
        public bool CamMonitorOverrunmaxSpecified { get { return this.CamMonitorOverrunmax != null; } }
        public bool CamMonitorSettingModeSpecified { get { return this.CamMonitorSettingMode != null; } }
        public bool CamMonitorPressStartedSpecified { get { return this.CamMonitorPressStarted != null; } }
        public bool CamMonitorErrorSpecified { get { return this.CamMonitorError != null; } }
        public bool CamMonitorCamMonOkSpecified { get { return this.CamMonitorCamMonOk != null; } }
        public bool CamMonitorUpwardsMoveSpecified { get { return this.CamMonitorUpwardsMove != null; } }
        /// <summary>
        /// CamMonitorOuSpecified tests the CamMonitorTdc output port, and CamMonitorUuSpecified on
        /// the next line tests CamMonitorBdc.
        /// </summary>
        public bool CamMonitorOuSpecified { get { return this.CamMonitorTdc != null; } }
        public bool CamMonitorUuSpecified { get { return this.CamMonitorBdc != null; } }
        public bool CamMonitorOverrunTdcSpecified { get { return this.CamMonitorOverrunTdc != null; } }
        public bool CamMonitorOverrunStopSpecified { get { return this.CamMonitorOverrunStop != null; } }

        /// <summary>
        /// These inputs have IDs whose second byte runs from 0x00 to 0x06. Position and the limit
        /// inputs further down use 0x10 to 0x17.
        /// </summary>
        public InPort CamMonitorAutomatic { get { return this.FBPort(PORTID_CAMMONITOR_AUTOMATIC) as InPort; } }
        public InPort CamMonitorBackwardsMove { get { return this.FBPort(PORTID_CAMMONITOR_BACKWARDSMOVE) as InPort; } }
        public InPort CamMonitorReset { get { return this.FBPort(PORTID_CAMMONITOR_RESET) as InPort; } }
        public InPort CamMonitorOverrunCam { get { return this.FBPort(PORTID_CAMMONITOR_OVERRUNCAM) as InPort; } }
        public InPort CamMonitorUpwardCam { get { return this.FBPort(PORTID_CAMMONITOR_UPWARDCAM) as InPort; } }

        /// <summary>
        /// Position is the first input in the 0x10 range. It is reachable only as a port, because
        /// the class has no Position setting property.
        /// </summary>
        public InPort CamMonitorPosition { get { return this.FBPort(PORTID_CAMMONITOR_POSITION) as InPort; } }

        /// <summary>
        /// This port getter is separate from the Tdc1LowerLimit value property further down.
        /// CamMonitorTdc1LowerLimitSpecified depends only on the port, while
        /// Tdc1LowerLimitSpecified depends only on inherited state.
        /// </summary>
        public InPort CamMonitorTdc1LowerLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_TDC1LOWERLIMIT) as InPort; }
        }

        public InPort CamMonitorTdc1UpperLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_TDC1UPPERLIMIT) as InPort; }
        }

        public InPort CamMonitorTdc2LowerLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_TDC2LOWERLIMIT) as InPort; }
        }

        public InPort CamMonitorTdc2UpperLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_TDC2UPPERLIMIT) as InPort; }
        }

        public InPort CamMonitorBdcLowerLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_BDCLOWERLIMIT) as InPort; }
        }

        public InPort CamMonitorBdcUpperLimit
        {
            get { return this.FBPort(PORTID_CAMMONITOR_BDCUPPERLIMIT) as InPort; }
        }

        /// <summary>
        /// This port is spelled Overrunmax, while the value setting further down is OverrunMax.
        /// They are separate members, and one does not feed the other here.
        /// </summary>
        public InPort CamMonitorOverrunmax { get { return this.FBPort(PORTID_CAMMONITOR_OVERRUNMAX) as InPort; } }
        public InPort CamMonitorPressStarted { get { return this.FBPort(PORTID_CAMMONITOR_PRESSSTARTED) as InPort; } }

        public InPort CamMonitorSettingMode { get { return this.FBPort(PORTID_CAMMONITOR_SETTINGMODE) as InPort; } }

        /// <summary>
        /// The output getters use the same lookup, so a port stored under an output ID that is not
        /// of type OutPort reads as null.
        /// </summary>
        public OutPort CamMonitorError { get { return this.FBPort(PORTID_CAMMONITOR_ERROR) as OutPort; } }
        public OutPort CamMonitorCamMonOk { get { return this.FBPort(PORTID_CAMMONITOR_CAMMONOK) as OutPort; } }
        public OutPort CamMonitorUpwardsMove { get { return this.FBPort(PORTID_CAMMONITOR_UPWARDSMOVE) as OutPort; } }
        public OutPort CamMonitorTdc { get { return this.FBPort(PORTID_CAMMONITOR_TDC) as OutPort; } }
        public OutPort CamMonitorBdc { get { return this.FBPort(PORTID_CAMMONITOR_BDC) as OutPort; } }

        public OutPort CamMonitorOverrunTdc
        {
            get { return this.FBPort(PORTID_CAMMONITOR_OVERRUNTDC) as OutPort; }
        }

        public OutPort CamMonitorOverrunStop
        {
            get { return this.FBPort(PORTID_CAMMONITOR_OVERRUNSTOP) as OutPort; }
        }

        /// <summary>
        /// The flag reads inherited state directly and is not worked out from StopDetectionTime, so
        /// a time of 0 says nothing by itself about whether the time was specified.
        /// </summary>
        public bool StopDetectionTimeSpecified { get { return this.StopDetectionTimeSpecifiedInternal; } }

        /// <summary>
        /// Being a ushort, the value ranges from 0 to 65535; for example, 70000 cannot be stored.
        /// The setter is internal, so only code in this assembly can change it.
        /// </summary>
        public ushort StopDetectionTime
        {
            get { return this.StopDetectionTimeInternal; }
            internal set { this.StopDetectionTimeInternal = value; }
        }

        /// <summary>
        /// The flag and the ushort value follow the same pattern as StopDetectionTime, with both
        /// kept in inherited Internal members.
        /// </summary>
        public bool AllowedPositionJitterSpecified { get { return this.AllowedPositionJitterSpecifiedInternal; } }

        /// <summary>
        /// This is a ushort setting ranging from 0 to 65535, with the same internal setter as the
        /// time settings.
        /// </summary>
        public ushort AllowedPositionJitter
        {
            get { return this.AllowedPositionJitterInternal; }
            internal set { this.AllowedPositionJitterInternal = value; }
        }

        /// <summary>
        /// PressStartDelayTime and MoveDetectionTime below follow the same ushort pattern, each
        /// with its own inherited flag.
        /// </summary>
        public bool PressStartDelayTimeSpecified { get { return this.PressStartDelayTimeSpecifiedInternal; } }

        public ushort PressStartDelayTime
        {
            get { return this.PressStartDelayTimeInternal; }
            internal set { this.PressStartDelayTimeInternal = value; }
        }

        /// <summary>
        /// The flag paired with MoveDetectionTime below is exposed under the name
        /// MoveDectionTimeSpecified. It returns MoveDetectionTimeSpecifiedInternal.
        /// </summary>
        public bool MoveDectionTimeSpecified { get { return this.MoveDetectionTimeSpecifiedInternal; } }

        public ushort MoveDetectionTime
        {
            get { return this.MoveDetectionTimeInternal; }
            internal set { this.MoveDetectionTimeInternal = value; }
        }

        public bool MinPositionChangeSpecified { get { return this.MinPositionChangeSpecifiedInternal; } }

        /// <summary>
        /// This is a uint rather than a ushort like the time settings, so it spans 0 to 4294967295
        /// and cannot be negative.
        /// </summary>
        public uint MinPositionChange
        {
            get { return this.MinPositionChangeInternal; }
            internal set { this.MinPositionChangeInternal = value; }
        }

        public bool ExcentricModeSpecified { get { return this.ExcentricModeSpecifiedInternal; } }

        /// <summary>
        /// This is a plain bool with a separate Specified flag, so false alone does not show
        /// whether the setting was given.
        /// </summary>
        public bool ExcentricMode
        {
            get { return this.ExcentricModeInternal; }
            internal set { this.ExcentricModeInternal = value; }
        }

        public bool MaxPositionSpecified { get { return this.MaxPositionSpecifiedInternal; } }

        /// <summary>
        /// Like MinPositionChange, this is a uint, so no negative maximum can be stored.
        /// </summary>
        public uint MaxPosition
        {
            get { return this.MaxPositionInternal; }
            internal set { this.MaxPositionInternal = value; }
        }

        public bool Tdc1LowerLimitSpecified { get { return this.Tdc1LowerLimitSpecifiedInternal; } }

        /// <summary>
        /// The limits use long, so unlike the uint position settings they can hold negative values,
        /// for example -100.
        /// </summary>
        public long Tdc1LowerLimit
        {
            get { return this.Tdc1LowerLimitInternal; }
            internal set { this.Tdc1LowerLimitInternal = value; }
        }

        public bool Tdc1UpperLimitSpecified { get { return this.Tdc1UpperLimitSpecifiedInternal; } }

        public long Tdc1UpperLimit
        {
            get { return this.Tdc1UpperLimitInternal; }
            internal set { this.Tdc1UpperLimitInternal = value; }
        }

        /// <summary>
        /// The Tdc2 limits mirror the Tdc1 pair: long values with their own inherited flags,
        /// independent of the Tdc2 limit ports.
        /// </summary>
        public bool Tdc2LowerLimitSpecified { get { return this.Tdc2LowerLimitSpecifiedInternal; } }

        public long Tdc2LowerLimit
        {
            get { return this.Tdc2LowerLimitInternal; }
            internal set { this.Tdc2LowerLimitInternal = value; }
        }

        public bool Tdc2UpperLimitSpecified { get { return this.Tdc2UpperLimitSpecifiedInternal; } }

        public long Tdc2UpperLimit
        {
            get { return this.Tdc2UpperLimitInternal; }
            internal set { this.Tdc2UpperLimitInternal = value; }
        }

        public bool BdcLowerLimitSpecified { get { return this.BdcLowerLimitSpecifiedInternal; } }

        public long BdcLowerLimit
        {
            get { return this.BdcLowerLimitInternal; }
            internal set { this.BdcLowerLimitInternal = value; }
        }

        /// <summary>
        /// The value paired with this flag is exposed as BduUpperLimit. That property reads and
        /// writes BdcUpperLimitInternal, the storage that goes with this flag.
        /// </summary>
        public bool BdcUpperLimitSpecified { get { return this.BdcUpperLimitSpecifiedInternal; } }

        public long BduUpperLimit
        {
            get { return this.BdcUpperLimitInternal; }
            internal set { this.BdcUpperLimitInternal = value; }
        }

        public bool OverrunMaxSpecified { get { return this.OverrunMaxSpecifiedInternal; } }

        /// <summary>
        /// This is a long like the limits, while the matching port, CamMonitorOverrunmax, is a
        /// separate InPort.
        /// </summary>
        public long OverrunMax
        {
            get { return this.OverrunMaxInternal; }
            internal set { this.OverrunMaxInternal = value; }
        }

        #endregion // public getters

        #region standard

        /// <summary>
        /// The constructor adds no state of its own; everything this class exposes is held by
        /// inherited members.
        /// </summary>
        public FBCamMonitor(Network parent)
            : base(parent)
        {
        }

        #endregion // standard
    }
}
