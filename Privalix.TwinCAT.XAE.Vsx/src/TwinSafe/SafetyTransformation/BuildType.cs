namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// The numeric values are fixed, so persisted or exchanged values stay stable.
    /// </summary>
    public enum BuildType 
    {
        ///<summary>
        /// Does not compile IO file mapping
        /// Default
        /// </summary>
        NonSafeBuild = 0,

        /// <summary>
        /// Compiles IO file mapping
        /// </summary>
        SafeBuild = 1
    }
}
