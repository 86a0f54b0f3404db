/*
 * Extends the Windows Forms tree node with the identity and addressing data of a mappable terminal
 * or task, together with flags that the tree-building helpers set: AMS address and port, item id,
 * vendor, product and revision data, and an XML description. Clone keeps this data on copies by
 * calling the base clone and then CloneOnlyInfos, which copies display properties and metadata
 * onto the new instance.
 */
using System.Windows.Forms;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class TerminalTreeNode : TreeNode
    {
        public bool IsExternalDevice { get; set; }
        public XmlDocument XmlDescr { get; set; }
        public string ModuleIdent { get; set; }
        public string AmsPort { get; set; }
        public string AmsNetID { get; set; }
        public string ItemID { get; set; }
        public string TerminalName { get; set; }
        public string ItemSubTypeName { get; set; }
        public string VendorID { get; set; }
        public string ProductCode { get; set; }
        public string RevisionNo { get; set; }
        /// <summary>
        /// These internal flags are filled by the tree-building helpers, for a task its disabled
        /// state in the system manager, whether it is selectable and whether its id matches the one
        /// to preselect.
        /// </summary>
        internal bool IsDisabledInSysMan { get; set; }
        internal bool IsSelectableTarget { get; set; }
        internal bool IsLastSelectedTarget { get; set; }

        public override object Clone()
        {
            // The cast relies on the base clone creating an instance of this derived type.
            // CloneOnlyInfos then fills in the terminal metadata.
            TerminalTreeNode retVal = (TerminalTreeNode)base.Clone();
            retVal.CloneOnlyInfos(this);
            return retVal;
        }

        /// <summary>
        /// Copies by plain assignment, so reference values such as XmlDescr, Tag, NodeFont and the
        /// context menus are shared with the source rather than duplicated. Child nodes are not
        /// touched here.
        /// </summary>
        public void CloneOnlyInfos(TerminalTreeNode terminalTreeNode)
        {
            BackColor = terminalTreeNode.BackColor;
            Checked = terminalTreeNode.Checked;
            ContextMenu = terminalTreeNode.ContextMenu;
            ContextMenuStrip = terminalTreeNode.ContextMenuStrip;
            ForeColor = terminalTreeNode.ForeColor;
            ImageIndex = terminalTreeNode.ImageIndex;
            ImageKey = terminalTreeNode.ImageKey;
            Name = terminalTreeNode.Name;
            NodeFont = terminalTreeNode.NodeFont;
            SelectedImageIndex = terminalTreeNode.SelectedImageIndex;
            SelectedImageKey = terminalTreeNode.SelectedImageKey;
            StateImageIndex = terminalTreeNode.StateImageIndex;
            StateImageKey = terminalTreeNode.StateImageKey;
            Tag = terminalTreeNode.Tag;
            Text = terminalTreeNode.Text;
            ToolTipText = terminalTreeNode.ToolTipText;

            XmlDescr = terminalTreeNode.XmlDescr;
            IsExternalDevice = terminalTreeNode.IsExternalDevice;
            ModuleIdent = terminalTreeNode.ModuleIdent;
            AmsPort = terminalTreeNode.AmsPort;
            AmsNetID = terminalTreeNode.AmsNetID;
            ItemID = terminalTreeNode.ItemID;
            TerminalName = terminalTreeNode.TerminalName;
            ItemSubTypeName = terminalTreeNode.ItemSubTypeName;
            VendorID = terminalTreeNode.VendorID;
            ProductCode = terminalTreeNode.ProductCode;
            RevisionNo = terminalTreeNode.RevisionNo;
            IsDisabledInSysMan = terminalTreeNode.IsDisabledInSysMan;
            IsSelectableTarget = terminalTreeNode.IsSelectableTarget;
            IsLastSelectedTarget = terminalTreeNode.IsLastSelectedTarget;
        }
    }
}
