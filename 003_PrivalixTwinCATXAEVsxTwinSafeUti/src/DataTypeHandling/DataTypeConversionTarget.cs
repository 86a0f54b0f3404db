namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a valid target; members after the first are numbered in
    /// order and must not be reordered.
    /// </summary>
    public enum DataTypeConversionTarget
    {
        ConnectionInputs = 1,
        ConnectionOutputs,
        StandardInputs,
        StandardOutputs,
        StandardInputsCConform,
        StandardOutputsCConform,
        FBInfoData,
        InfoData,
        OldConfigInfoData,
        LocalIoInfoData,
        LocalIoInfoDataOldConfig,
        LocalInputInfoData,
        LocalOutputInfoData,
        GroupInfoData,
        SafeInputMessage,
        SafeInputMessageComplete,
        SafeCodedInputMessage,
        SafeOutputMessage,
        SafeOutputMessageComplete,
        SafeCodedOutputMessage,
        CMappingsTask,
        ConnectionInX,
        ConnectionOutX,
        FSoE,
        HardwareInputT,
        HardwareOutputT,
        IN_FSOE,
        IN_STD,
        InSafeIOs,
        InSafeIOsCConform,
        InfoDataWithOldConfiguration,
        LocalInIoInfoData,
        LocalIoInfoDataWithOldConfiguration,
        LocalOutIoInfoData,
        OUT_FSOE,
        OUT_STD,
        OutSafeIOs,
        OutSafeIOsCConform,
        Plc,
        SafeInput,
        SafeOutput,
        TcXaeShellAliasDeviceConfigurationUserInputReleaseIn,
        TcXaeShellAliasDeviceConfigurationUserInputReleaseOut,
        FromEtherCATTwinSAFEParameterNotification,
        ToEtherCATTwinSAFEParameterRequest,
        UpdateTcVarInput,
        UpdateTcVarOutput
    }
}
