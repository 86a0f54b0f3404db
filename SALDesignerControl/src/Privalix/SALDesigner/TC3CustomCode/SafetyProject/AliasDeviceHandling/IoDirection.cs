/*
 * Direction of an alias device IO, with In as 0 and Out as 1.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum IoDirection
    {
        In = 0,
        Out = 1,
    }
}
