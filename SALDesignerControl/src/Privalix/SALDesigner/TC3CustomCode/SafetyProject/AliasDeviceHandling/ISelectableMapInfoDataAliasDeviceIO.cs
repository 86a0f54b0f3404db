/*
 * An alias device IO whose info-data mapping can be switched on or off.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    internal interface ISelectableMapInfoDataAliasDeviceIO : IAliasDeviceIO
    {
        bool MapInfoData { get; set; }
    }
}
