namespace Privalix.SALDesigner.Automation
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Microsoft.VisualStudio.Project;
    using System.Runtime.InteropServices;
    using TCatSysManagerLib;
    using global::TwinCAT.XAE.Automation;

    /// <summary>Generic Safety treeitem adapter.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITcSmTreeItem3))]
    public class TcSafTreeItemAdapter : TcTreeItemAdapter
    {
        /// <summary>
        /// Initializes a new instance of the TcSafTreeItemAdapter class.
        /// </summary>
        /// <param name="hierarchyNode">Hierarchy node</param>
        internal TcSafTreeItemAdapter(HierarchyNode hierarchyNode, TREEITEMTYPES itemType, int subItemType, string subTypeName)
            : base(hierarchyNode, itemType, subItemType, subTypeName)
        {
        }

        /// <summary>
        /// Get the project hierarchy node
        /// </summary>
        public SafetyProjectNode Project
        {
            get
            {
                // The cast throws InvalidCastException when the node's project manager is not a
                // SafetyProjectNode, so every adapter here must sit inside a safety project.
                return (SafetyProjectNode)this.hierarchyNode.ProjectMgr;
            }
        }
    }
}
