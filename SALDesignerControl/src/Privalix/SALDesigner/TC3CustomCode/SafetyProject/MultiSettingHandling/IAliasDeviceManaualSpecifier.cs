/*
 * Specifies an alias device side only by its input or output direction.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface IAliasDeviceManaualSpecifier
    {
        IoDirection Direction { get; }
    }
}
