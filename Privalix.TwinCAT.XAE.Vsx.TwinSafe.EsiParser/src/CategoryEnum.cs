namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public enum CategoryEnum : int
    {
        /// <summary>
        /// None is 0, so an unset field reads as None rather than m.
        /// </summary>
        None,
        /// <summary>
        /// Mandatory
        /// </summary>
        m,
        /// <summary>
        /// Optional
        /// </summary>
        o,
        /// <summary>
        /// Conditional
        /// </summary>
        c,
    }
}
