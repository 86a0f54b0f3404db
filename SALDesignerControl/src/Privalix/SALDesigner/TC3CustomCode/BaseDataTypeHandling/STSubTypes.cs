using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.BaseDataTypeHandling
{
    /// <summary>
    /// Sub types of a standard alias device whose size is its element size times its non-zero
    /// dimensions, as the Safety C process image compares them with the device type's sub type:
    /// the array sub types.
    /// </summary>
    public enum STSubTypes
    {
        Time = (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Array,
        Enumeration = (int)StandardAliasDevice.StandardAliasDeviceSubType.Out_Array,
    }
}
