// The host's interface of a project node that has a system-manager tree item. It belongs to the
// host; it is declared here because it returns this part's ITcSmTreeItem8 (in a stand-in project
// of its own it would make a reference cycle). Called members only.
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
}
