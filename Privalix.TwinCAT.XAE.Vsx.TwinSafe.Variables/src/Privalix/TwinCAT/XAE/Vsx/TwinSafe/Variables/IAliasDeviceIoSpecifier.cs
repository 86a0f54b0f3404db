namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// Common usage target specifier in order to address alias device IO pins
    /// </summary>
    public interface IAliasDeviceIoSpecifier : IUsageTargetSpecifier
    {
        /// <summary>
        /// The SdsId of the alias device
        /// </summary>
        int SdsId { get; }

        /// <summary>
        /// The channel used by the alias device function
        /// </summary>
        int ChannelId { get; }

        /// <summary>
        /// The alias device function's identifier
        /// </summary>
        int FunctionId { get; }
    }
}
