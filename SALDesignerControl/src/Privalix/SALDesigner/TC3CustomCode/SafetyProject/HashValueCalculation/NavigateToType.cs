namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Tells which kind of object NavigateToObject holds, so the caller knows how to open it; None
    /// means there is no target.
    /// </summary>
    public enum NavigateToType
    {
        None,
        TargetSystem,
        GVL,
        GVLVariable,
        SafetyApplication,
        SafetyApplicationVariable,
        GroupPort,
        Network,
        Comment,
        FunctionBlock,
        FunctionBlockPort,
        AliasDeviceLinking,
        AliasDeviceConnection,
        AliasDeviceSafetyParameter,
        AliasDeviceProcessImage,
        AliasDeviceSafetyParameterLocal,
        AliasDeviceProcessImageLocal,
        ExportedTSGDefinition,
        AliasDeviceGenerateToolTab,
        // The name the hash value list uses for a local alias device's safety parameters (same value).
        LocalPlcAliasSafetyParameter = AliasDeviceSafetyParameterLocal,
    }
}
