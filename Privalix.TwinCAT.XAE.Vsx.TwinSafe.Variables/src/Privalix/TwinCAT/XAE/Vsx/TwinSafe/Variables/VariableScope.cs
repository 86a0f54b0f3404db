namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    /// <summary>
    /// Scope to define where the variable is accessible
    /// </summary>
    public enum VariableScope
    {
        /// <summary>
        /// Accessible within one project
        /// </summary>
        Local = 0,

        /// <summary>
        /// Accessible across projects
        /// </summary>
        Global = 1,
    }
}
