namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// An usage of a variable by a group port, addressed by its specifier
    /// </summary>
    public interface IGroupPortUsage : IVariableUsage, IGroupPortSpecifier
    {
    }
}
