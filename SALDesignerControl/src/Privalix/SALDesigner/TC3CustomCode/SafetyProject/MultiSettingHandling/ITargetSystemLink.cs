/*
 * A link that refers to a target system by numeric object id.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface ITargetSystemLink : ILink
    {
        uint ObjectId { get; }
    }
}
