namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Sub types of a standard alias device whose size is its element size times its dimensions,
    /// as the software PLC's process image compares them with the device type's sub type: the
    /// array sub types.
    /// </summary>
    public static class MfcComponentDeviceType_SubType
    {
        public const int MEMORY = (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Array;
        public const int DUT = (int)StandardAliasDevice.StandardAliasDeviceSubType.Out_Array;
    }
}
