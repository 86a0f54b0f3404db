namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Sub types of the alias devices whose data is an array of elements (NumberOfElementsDim1 to
    /// Dim3): the generic PROFIsafe and FSoE master devices. Among the standard alias devices the
    /// process image sizes, these are the array sub types.
    /// </summary>
    public static class SafetyAliasDeviceSubType
    {
        public const int GenericProfisafe = (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Array;
        public const int GenericFSOEMaster = (int)StandardAliasDevice.StandardAliasDeviceSubType.Out_Array;
    }
}
