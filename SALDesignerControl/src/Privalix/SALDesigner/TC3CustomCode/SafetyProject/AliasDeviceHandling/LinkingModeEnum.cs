/*
 * Names six linking modes, stored as uint values 0 to 5.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum LinkingModeEnum : uint
    {
        /// <summary>
        /// Automatic is the enum's default value.
        /// </summary>
        Automatic = 0,
        Manual = 1,
        Local = 2,
        Hybrid = 3,
        External = 4,
        Global = 5,
    }
}
