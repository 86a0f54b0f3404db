/*
 * Specifies a target system by its SubType string.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface ITargetSystemSpecifier
    {
        string SubType { get; }
    }
}
