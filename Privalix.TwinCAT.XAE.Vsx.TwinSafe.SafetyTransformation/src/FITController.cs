/*
 * Holds two static, settable strings shared process-wide, with no logic of their own.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public static class FITController
    {
        public static string FaultInjectionTestId { get; set; }
        public static string FaultInjectionPrefix { get; set; }
    }
}
