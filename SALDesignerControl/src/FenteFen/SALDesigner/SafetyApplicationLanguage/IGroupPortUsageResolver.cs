using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Interface for Strategies for GroupPortUsageResolvers. An GroupPortUsageResolver resolves GroupPorts from IGroupPorts - and vice versa. 
    /// </summary> 
    public interface IGroupPortUsageResolver
    {
        /// <summary>
        /// Same pattern as the function block port resolver, applied to group alias ports:
        /// specifier to port and either form back to text.
        /// </summary>
        TwinSAFEGroupAliasPort Resolve(IGroupPortSpecifier groupPortSpecifier);
        TwinSAFEGroupAliasPort Open(IGroupPortSpecifier groupPortSpecifier);
        string ToString(TwinSAFEGroupAliasPort port);
        string ToString(IGroupPortSpecifier groupPortSpecifier);
    }
}
