/*
 * Vendor ids known for alias device prototypes; 0 means not needed or unknown.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum VendorIdConstants : uint
    {
        UnneededOrUnknown = 0,
        PrivalixEsi = 0x02,
        QuadaviaEsi = 346,
        ZenvarelEsi = 1643
    }
}
