namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    ///   Possible types of a change to a file.
    /// </summary>
    public enum MultiSettingHandlerChangedType
    {
        /// <summary>A MultiSetting has been added.</summary>
        MultiSettingAdded,
        /// <summary>A MultiSetting has been changed.</summary>
        MultiSettingChanged,
        /// <summary>A MultiSetting has been removed.</summary>
        MultiSettingRemoved,
        /// <summary>All MultiSettings have been reloaded.</summary>
        MultiSettingReloaded
    }
}
