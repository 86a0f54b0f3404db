namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// An usage of a variable by a FB port, addressed by its specifier
    /// </summary>
    public interface IFbPortUsage : IVariableUsage, IFbPortSpecifier
    {
    }
}
