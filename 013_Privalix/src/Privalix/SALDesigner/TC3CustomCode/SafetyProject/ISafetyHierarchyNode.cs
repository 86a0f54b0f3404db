using System.Runtime.InteropServices;
using TCatSysManagerLib;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    [ComVisible(true)]
    public interface ISafetyHierarchyNode
    {
        ISafetyProjectNode ISafetyProjectNode { get; }
    }
}
