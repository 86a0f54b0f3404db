// Stand-in for the ADS client library's result codes and device states (AdsErrorCode, AdsState,
// StateInfo). Only the members the callers in 003, 005 and 013 use, plus the codes the device
// stand-in answers with; values follow the published ADS return-code table.
namespace TwinCAT.Ads
{
    public enum AdsErrorCode
    {
        NoError = 0,
        InternalError = 0x0001,
        TargetPortNotFound = 0x0006,
        TargetMachineNotFound = 0x0007,
        DeviceError = 0x0700,
        DeviceServiceNotSupported = 0x0701,
        DeviceInvalidGroup = 0x0702,
        DeviceInvalidOffset = 0x0703,
        DeviceInvalidAccess = 0x0704,
        DeviceInvalidSize = 0x0705,
        DeviceInvalidData = 0x0706,
        DeviceNotReady = 0x0707,
        DeviceBusy = 0x0708,
        DeviceNotFound = 0x070C,
        DeviceInvalidState = 0x0712,
        DeviceAborted = 0x071F,
        DeviceAccessDenied = 0x0723,
        ClientError = 0x0740,
        ClientInvalidParameter = 0x0741,
        ClientSyncTimeOut = 0x0745,
        ClientPortNotOpen = 0x0748,
    }

    public enum AdsState : short
    {
        Invalid = 0,
        Idle = 1,
        Reset = 2,
        Init = 3,
        Start = 4,
        Run = 5,
        Stop = 6,
        SaveConfig = 7,
        LoadConfig = 8,
        Config = 15,
        Reconfig = 16,
    }

    /// <summary>ADS state and device state as ReadState returns them.</summary>
    public struct StateInfo
    {
        public StateInfo(AdsState adsState, short deviceState)
        {
            AdsState = adsState;
            DeviceState = deviceState;
        }

        public AdsState AdsState { get; set; }
        public short DeviceState { get; set; }

        public override string ToString()
        {
            return AdsState + " (" + DeviceState + ")";
        }
    }
}
