using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Interface for Strategies for FbPortUsageResolvers. An FbPortUsageResolver resolves FbPorts from IFbPorts - and vice versa. 
    /// </summary> 
    public interface IFbPortUsageResolver
    {
        /// <summary>
        /// Resolve and Open both turn a specifier into a port, and the ToString overloads turn
        /// either form back into text.
        /// </summary>
        FunctionBlockPort Resolve(IFbPortSpecifier fbPortSpecifier);
        FunctionBlockPort Open(IFbPortSpecifier fbPortSpecifier);
        string ToString(FunctionBlockPort port);
        string ToString(IFbPortSpecifier fbPortSpecifier);
    }
}
