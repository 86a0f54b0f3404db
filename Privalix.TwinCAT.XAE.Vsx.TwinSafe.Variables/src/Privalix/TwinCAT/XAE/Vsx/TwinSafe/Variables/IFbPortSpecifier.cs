namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;

    /// <summary>
    /// Common usage target specifier in order to address FB ports
    /// </summary>
    public interface IFbPortSpecifier : IUsageTargetSpecifier
    {
        /// <summary>
        /// identifier of the addressed FB port
        /// </summary>
        Guid FbPortId { get; }
    }
}
