/*
 * A link that refers to an alias device by numeric object id.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface IAliasDeviceAutomaticLink : ILink
    {
        uint ObjectId { get; }
    }
}
