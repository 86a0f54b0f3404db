/*
 * The kinds of change an alias device directory can report for an alias: added, renamed, changed,
 * removed, reloaded, or AliasConnectionNoUpdated.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using TCatSysManagerLib;



namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum AliasDeviceDirectoryChangedType
    {
        AliasAdded,
        AliasRenamed,
        AliasChanged,
        AliasRemoved,
        AliasReloaded,
        AliasConnectionNoUpdated,
    }
}
