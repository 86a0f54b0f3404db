namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe
{
    /// <summary>
    /// Object ids of function block ports the safe motion project generator looks ports up by.
    /// </summary>
    public static class OolExtendConst
    {
        public enum ESafety_Object_IDs
        {
            /// <summary>
            /// The limit block's analog input (AnalogIn), which takes the monitored velocity.
            /// </summary>
            SMS_INPUT = 16,
        }
    }
}
