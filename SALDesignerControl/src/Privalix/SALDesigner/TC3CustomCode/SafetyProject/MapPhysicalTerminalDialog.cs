/*
 * Builds a WinForms dialog in code and keeps its tree of candidate targets in step with a helper
 * that supplies every text and the candidates. FillTree runs once from the constructor and again
 * whenever the external device box is toggled or the refresh button is pressed. Each run clears
 * the tree, asks the helper for root nodes and a preselected node, and updates the message label
 * and the OK button. The chosen node is only read out in OnFormClosing, and only when the dialog
 * closes with OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Lets the user pick the target (terminal or task) a project is mapped to: the helper of the
    /// target system type gives the texts and the tree of candidates and preselects the target
    /// mapped last. The external device box is shown where the helper allows it and filters the
    /// tree anew; the refresh button reads the tree again where a one-time refresh is allowed.
    /// After OK, SelectedTerminalTreeNode is the chosen target.
    /// </summary>
    public class MapPhysicalTerminalDialog : Form
    {
        /// <summary>
        /// Owns the state that decides what the tree shows: the external device flag is written
        /// into it before each FillTree, so the helper filters with the current tick.
        /// </summary>
        private readonly MapPhysicalTerminalDialogTargetSystemTypeDependentHelper mHelper;
        private readonly TreeView mTreeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly Label mMessageLabel = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 20 };
        private readonly Button mOkButton = new Button { DialogResult = DialogResult.OK, Dock = DockStyle.Right };

        public MapPhysicalTerminalDialog(MapPhysicalTerminalDialogTargetSystemTypeDependentHelper helper)
        {
            mHelper = helper;
            Text = helper.DialogTitleText;
            Width = 480;
            Height = 520;
            StartPosition = FormStartPosition.CenterParent;

            var targetGroupBox = new GroupBox { Text = helper.TargetSelectionGroupBoxText, Dock = DockStyle.Fill };
            // WinForms docks the last added control first, so the tree, added first with Dock
            // Fill, takes whatever space the top label and bottom message label leave.
            targetGroupBox.Controls.Add(mTreeView);
            targetGroupBox.Controls.Add(new Label { Text = helper.TargetLabelText, Dock = DockStyle.Top });
            targetGroupBox.Controls.Add(mMessageLabel);

            var externalGroupBox = new GroupBox { Text = helper.ExternalSelectionGroupBoxText, Dock = DockStyle.Bottom, Height = 48, Visible = helper.IsExternalDeviceVisible };
            var externalCheckBox = new CheckBox { Text = helper.IsExternalCheckBoxText, Checked = helper.IsExternalDeviceChecked, Dock = DockStyle.Fill };
            externalCheckBox.CheckedChanged += (s, e) =>
            {
                // The helper must see the new tick before FillTree asks it for nodes again; the
                // two lines cannot be swapped.
                mHelper.IsExternalDeviceChecked = externalCheckBox.Checked;
                FillTree();
            };
            externalGroupBox.Controls.Add(externalCheckBox);

            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            mOkButton.Text = "OK";
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var refreshButton = new Button { Text = "Refresh", Dock = DockStyle.Left, Visible = helper.OneTimeRefreshAllowed };
            new ToolTip().SetToolTip(refreshButton, helper.OneTimeRefreshTooltipText);
            refreshButton.Click += (s, e) =>
            {
                // Disabling the button after its first click makes the refresh one-time; it stays
                // disabled until the dialog is shown anew.
                refreshButton.Enabled = false;
                FillTree();
            };
            buttonPanel.Controls.Add(mOkButton);
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(refreshButton);

            Controls.Add(targetGroupBox);
            Controls.Add(externalGroupBox);
            Controls.Add(buttonPanel);
            // Enter and Escape go to OK and Cancel, and both buttons close the form through their
            // DialogResult.
            AcceptButton = mOkButton;
            CancelButton = cancelButton;

            // OK is only enabled for a node of type TerminalTreeNode, so picking a node of another
            // type in the tree leaves nothing to accept.
            mTreeView.AfterSelect += (s, e) => mOkButton.Enabled = mTreeView.SelectedNode is TerminalTreeNode;
            FillTree();
        }

        public TerminalTreeNode SelectedTerminalTreeNode { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Read here, before the form is gone, because the tree is not kept afterwards; on
                // Cancel the property keeps its previous value, null for a new dialog.
                SelectedTerminalTreeNode = mTreeView.SelectedNode as TerminalTreeNode;
            }
            base.OnFormClosing(e);
        }

        private void FillTree()
        {
            IEnumerable<TerminalTreeNode> rootNodes;
            TerminalTreeNode selectedNode;
            mTreeView.Nodes.Clear();
            // found false means the helper has no targets at all; found true with a null or empty
            // list means none match the current filter.
            bool found = mHelper.GetTerminalTreeNodes(out rootNodes, out selectedNode);
            if (found && rootNodes != null)
            {
                mTreeView.Nodes.AddRange(rootNodes.Cast<TreeNode>().ToArray());
            }
            mTreeView.ExpandAll();
            // Setting SelectedNode raises AfterSelect, which updates OK; the line below then sets
            // OK by whether the helper preselected anything, null included.
            mTreeView.SelectedNode = selectedNode;
            // Three cases: no targets gives NoTargetText, targets but an empty tree gives
            // NoMatchingTargetText, otherwise the label is cleared.
            mMessageLabel.Text = !found ? mHelper.NoTargetText : (mTreeView.Nodes.Count == 0 ? mHelper.NoMatchingTargetText : string.Empty);
            mOkButton.Enabled = selectedNode != null;
        }
    }
}
