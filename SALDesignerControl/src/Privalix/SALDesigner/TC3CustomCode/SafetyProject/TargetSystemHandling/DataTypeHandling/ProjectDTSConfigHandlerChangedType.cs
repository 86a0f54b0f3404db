namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    /// <summary>
    /// The type of the Project DTS-Config change.
    /// </summary>
    public enum ProjectDTSConfigHandlerChangedType
    {
        /// <summary>
        /// A new Project DTS-Config was added.
        /// </summary>
        ProjectDTSConfigAdded,

        /// <summary>
        /// A Project DTS-Config was renamed.
        /// </summary>
        ProjectDTSConfigRenamed,

        /// <summary>
        /// The content of a Project DTS-Config was changed.
        /// </summary>
        ProjectDTSConfigChanged,
        
        /// <summary>
        /// The content of a Project DTS-Config or a other PC’s DTS-Config was removed.
        /// </summary>
        ProjectDTSConfigRemoved,
        
        /// <summary>
        /// The content of a Project DTS-Config was reloaded.
        /// </summary>
        ProjectDTSConfigReloaded,
    }
}
