namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// An usage of a variable by a alias device IO pin, addressed by its specifier
    /// </summary>
    public interface IAliasDeviceIoUsage : IVariableUsage, IAliasDeviceIoSpecifier
    {
    }
}
