using TwinCAT.XAE.Automation;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A safety project node that has a system manager tree item but no place in the safety
    /// project's own node interfaces (the dependent file node).
    /// </summary>
    internal interface ITcTreeItemSafety : ITcHierarchyNode
    {
    }
}
