// Stand-in for the automation host's tree-item adapter factory base: a project system derives
// from it and maps each tree item type to its adapter class in OnCreate. It is here, beside the
// adapter it creates, for the same reason as AutomationHelpers.cs. Written from 013's callers.
using Microsoft.VisualStudio.Project;

namespace TwinCAT.XAE.Automation
{
    /// <summary>Creates the tree-item adapter of a project node.</summary>
    public abstract class TcTreeItemAdapterFactory<TAdapter, TNode>
        where TAdapter : TcTreeItemAdapter
        where TNode : HierarchyNode
    {
        /// <summary>Creates the adapter of the node for the given item type and sub type.</summary>
        public TAdapter Create(TNode node, TCatSysManagerLib.TREEITEMTYPES type, int subType = 0)
        {
            return OnCreate(node, type, subType);
        }

        /// <summary>Maps the item type to the adapter class; implemented by the project system.</summary>
        protected abstract TAdapter OnCreate(TNode node, TCatSysManagerLib.TREEITEMTYPES type, int subType);
    }
}
