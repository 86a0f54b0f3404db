namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;

    /// <summary>
    /// Common usage target specifier in order to address group ports
    /// </summary>
    public interface IGroupPortSpecifier : IUsageTargetSpecifier
    {
        /// <summary>
        /// Identifier of the addressed group ports
        /// </summary>
        Guid GroupPortId { get; }
    }
}
