/*
 * Result of importing from the IO tree; Ok is 0, and each failure has its own nonzero code.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum ImportFromIoTreeResult
    {
        Ok = 0,
        GetSafeAddressFailed = 32,
        CreateMappingFailed = 64,
    }
}
