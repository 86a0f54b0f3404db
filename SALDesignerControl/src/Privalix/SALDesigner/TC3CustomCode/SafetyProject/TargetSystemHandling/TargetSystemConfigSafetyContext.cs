namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Values a device read can answer instead of its data.
    /// </summary>
    public enum TargetSystemConfigSafetyContext
    {
        /// <summary>
        /// No valid fail-safe data (a CRC) was read: the same value as <see cref="TargetSystemConfig.CRC_UNAVAILABLE"/>.
        /// </summary>
        FailSafeDataNotValid = TargetSystemConfig.CRC_UNAVAILABLE,
    }
}
