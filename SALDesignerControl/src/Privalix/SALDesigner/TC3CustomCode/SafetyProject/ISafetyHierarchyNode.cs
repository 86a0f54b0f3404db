/*
 * Exposes to COM a TwinCAT automation hierarchy node that also returns an ISafetyProjectNode.
 */
using System.Runtime.InteropServices;
using TCatSysManagerLib;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    [ComVisible(true)]
    public interface ISafetyHierarchyNode : global::TwinCAT.XAE.Automation.ITcHierarchyNode
    {
        ISafetyProjectNode ISafetyProjectNode { get; }
    }
}
