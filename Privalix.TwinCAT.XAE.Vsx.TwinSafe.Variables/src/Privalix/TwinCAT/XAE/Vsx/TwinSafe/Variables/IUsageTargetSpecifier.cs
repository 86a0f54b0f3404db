namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// Usage target specifier is used to target different kind of variable usages
    /// </summary>
    public interface IUsageTargetSpecifier
    {
        /// <summary>
        /// Gets a value indicating whether or not the target assignes value to the variable
        /// </summary>
        bool TargetAssignsValueToVariable { get; }
    }
}
