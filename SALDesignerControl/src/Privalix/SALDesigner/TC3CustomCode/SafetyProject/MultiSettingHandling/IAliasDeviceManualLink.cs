/*
 * A link that refers to an alias device by a path string.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface IAliasDeviceManualLink : ILink
    {
        string Path { get; }
    }
}
