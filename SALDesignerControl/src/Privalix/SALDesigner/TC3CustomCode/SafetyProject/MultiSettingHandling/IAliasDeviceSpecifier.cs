/*
 * Specifies an alias device by its integer SdsId.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface IAliasDeviceSpecifier
    {
        int SdsId { get; }
    }
}
