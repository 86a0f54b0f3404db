namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum CheckAutoLinkTargetResult
    {
        Valid = 0,
        InvalidTarget = 1,
        InvalidLinkingMode = 2,
        InvalidObjectId = 3,
        UnsetObjectId = 4,
        // The names the legacy alias device's auto link check uses (same values).
        Ok = Valid,
        NoAutoLinkTarget = InvalidTarget,
        /// <summary>
        /// Error codes sit at int.MinValue and up, so every error is negative and every check
        /// outcome is zero or above.
        /// </summary>
        Error_SysManNotAvailable = int.MinValue,
        Error_Exception = int.MinValue + 1,
        Error_NotImplemented = int.MinValue + 2,
        Error_NotCheckable = int.MinValue + 3,

    }
}
