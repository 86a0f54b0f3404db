/*
 * Kinds of change a group configuration handler reports: a configuration added, renamed, changed,
 * removed or reloaded.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig
{
    public enum GroupConfigHandlerChangedType
    {
        GroupConfigAdded,
        GroupConfigRenamed,
        GroupConfigChanged,
        GroupConfigRemoved,
        GroupConfigReloaded,
    }
}
