/*
 * How IO info data is mapped: none, complete, byte-wise or bit-wise.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum MapIoInfoDataMode : uint
    {
        None = 0,
        Complete = 1,
        ByteWise = 2,
        BitWise = 4
    }
}
