namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
    /// <summary>
    /// The type of the Project LUTS-Config change.
    /// </summary>
    public enum ProjectLUTSConfigHandlerChangedType
    {
        /// <summary>
        /// A new Project LUTS-Config was added.
        /// </summary>
        ProjectLUTSConfigAdded,

        /// <summary>
        /// A Project LUTS-Config was renamed.
        /// </summary>
        ProjectLUTSConfigRenamed,

        /// <summary>
        /// The content of a Project LUTS-Config was changed.
        /// </summary>
        ProjectLUTSConfigChanged,

        /// <summary>
        /// The content of a Project LUTS-Config or a other PC’s LUTS-Config was removed.
        /// </summary>
        ProjectLUTSConfigRemoved,

        /// <summary>
        /// The content of a Project LUTS-Config was reloaded.
        /// </summary>
        ProjectLUTSConfigReloaded,
    }
}
