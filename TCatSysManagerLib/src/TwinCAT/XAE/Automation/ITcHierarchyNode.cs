// The host's interfaces of the project nodes that have a system-manager tree item. They belong to
// the host; they are declared here because they use this part's ITcSmTreeItem8 and the project
// framework (in a stand-in project of their own they would make a reference cycle). Called
// members only, written from the nodes of part 013 that implement them and the adapter.
using Microsoft.VisualStudio.Project;

namespace TwinCAT.XAE.Automation
{
    public interface ITcHierarchyNode
    {
        /// <summary>The tree item adapter of the node.</summary>
        TCatSysManagerLib.ITcSmTreeItem8 SysManTreeItem { get; }

        /// <summary>The tree item type of the node.</summary>
        TCatSysManagerLib.TREEITEMTYPES TcItemType { get; }

        /// <summary>True once the node is closed.</summary>
        bool IsDisposed { get; }
    }

    /// <summary>A node that creates children of a tree item type.</summary>
    public interface ITcCreateItem
    {
        TCatSysManagerLib.ITcSmTreeItem8 OnCreateChild(string childName, TCatSysManagerLib.TREEITEMTYPES itemType, HierarchyNode previousSibling, object vInfo);
    }

    /// <summary>A node of a nested safety project.</summary>
    public interface ITcTreeItemSafety : ITcHierarchyNode, ITcCreateItem
    {
        /// <summary>Whether the tree item adapter has been made (reading SysManTreeItem makes it).</summary>
        bool IsSysManTreeItemCreated { get; }

        /// <summary>The tree item of the nested project's root.</summary>
        TCatSysManagerLib.ITcSmTreeItem8 NestedProjectRoot { get; }
    }
}
