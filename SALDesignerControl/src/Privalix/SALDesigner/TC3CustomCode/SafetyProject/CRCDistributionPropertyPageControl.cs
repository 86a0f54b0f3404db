/*
 * Builds a Windows Forms page that shows and edits the CRC distribution settings of the stored
 * target system configuration. The constructor lays out the controls and calls Fill once to copy
 * the stored values into them; the change handlers are attached only afterwards. The page reads
 * the edited values back through the public properties, and the tree node tags link each check box
 * to its CRCDistributionItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The control of the CRC distribution page: whether backup/restore is on, how many devices
    /// must hold a correct CRC, and a check list of the safety alias devices that store the project
    /// CRC (the ones in the stored configuration's SdsIds are checked, ids without a device are
    /// listed as "Not Available!"). Every edit marks the page dirty.
    /// </summary>
    public class CRCDistributionPropertyPageControl : UserControl
    {
        private const string NotAvailable = "Not Available!";

        private readonly CRCDistributionPropertyPage mPage;
        private readonly CheckBox mActivateCheckBox;
        private readonly TextBox mNeededTextBox;
        private readonly Label mTotalLabel;
        private readonly TreeView mAliasDevicesTreeView;

        public List<CRCDistributionItem> mCRCDistriItemList = new List<CRCDistributionItem>();

        public CRCDistributionPropertyPageControl(CRCDistributionPropertyPage page)
        {
            mPage = page;
            Size = new System.Drawing.Size(516, 514);

            mActivateCheckBox = new CheckBox { Text = "Activate", Left = 8, Top = 8, Width = 300 };
            Label neededLabel = new Label { Text = "Needed", Left = 8, Top = 40, Width = 120 };
            mNeededTextBox = new TextBox { Left = 136, Top = 36, Width = 80 };
            mTotalLabel = new Label { Left = 232, Top = 40, Width = 200 };
            mAliasDevicesTreeView = new TreeView { CheckBoxes = true, Left = 8, Top = 72, Width = 500, Height = 430 };
            Controls.AddRange(new Control[] { mActivateCheckBox, neededLabel, mNeededTextBox, mTotalLabel, mAliasDevicesTreeView });

            // Fill runs before the handlers below are attached; if they were attached first,
            // setting the initial check state and text would already mark the page dirty.
            Fill();

            mActivateCheckBox.CheckedChanged += (s, e) => mPage.SetDirty(true);
            mNeededTextBox.TextChanged += (s, e) => mPage.SetDirty(true);
            mAliasDevicesTreeView.AfterCheck += AliasDevicesTreeView_AfterCheck;
        }

        public string NumCorrectCRCstoredDevice
        {
            get { return mNeededTextBox.Text; }
        }

        public bool ActivateBackupRestore
        {
            get { return mActivateCheckBox.Checked; }
        }

        public TreeView GetAliasDevicesCheckListBox
        {
            get { return mAliasDevicesTreeView; }
        }

        public string SetTotalNumberDevices
        {
            set { mTotalLabel.Text = value; }
        }

        private void Fill()
        {
            SafetyProjectNode project = mPage.ProjectMgr;
            // Without a project, or when the stored configuration is not a
            // TargetSystemConfigTSafetyPLC, the controls keep their defaults and the list stays
            // empty.
            TargetSystemConfigTSafetyPLC tsc = project == null ? null : project.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigTSafetyPLC;
            if (tsc == null)
            {
                return;
            }
            // A missing id list counts as empty, so every device is then listed unchecked and no
            // "Not Available!" entries appear.
            List<int> sdsIds = tsc.SdsIds ?? new List<int>();
            mActivateCheckBox.Checked = tsc.Activated;
            mNeededTextBox.Text = tsc.Needed.ToString();

            List<SafetyAliasDevice> devices = project.AliasDeviceDirectory.SafetyAliasDevices.Where(d => d.SupportsStoreProjectCrcInSlave).ToList();
            foreach (SafetyAliasDevice device in devices)
            {
                // A device is checked when its SDS id is in the stored list; with stored ids {3,
                // 7} and devices 3 and 5, device 3 is checked and device 5 is not.
                mCRCDistriItemList.Add(new CRCDistributionItem(device.SdsId, device.Name, sdsIds.Contains(device.SdsId)));
            }
            // Stored ids with no matching device, such as 7 in that example, still appear,
            // checked, under the not-available name, so they stay in the list.
            foreach (int sdsId in sdsIds.Where(id => !devices.Any(d => d.SdsId == id)))
            {
                mCRCDistriItemList.Add(new CRCDistributionItem(sdsId, NotAvailable, true));
            }
            foreach (CRCDistributionItem item in mCRCDistriItemList)
            {
                // The item goes into the node's Tag, which is how the AfterCheck handler finds it
                // again.
                mAliasDevicesTreeView.Nodes.Add(new TreeNode(item.Name) { Checked = item.IsCheck, Tag = item });
            }
            // The total shows the number of checked entries, 2 in the example (ids 3 and 7).
            SetTotalNumberDevices = mCRCDistriItemList.Count(i => i.IsCheck).ToString();
        }

        private void AliasDevicesTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            CRCDistributionItem item = e.Node.Tag as CRCDistributionItem;
            // Nodes whose Tag holds no CRCDistributionItem are ignored.
            if (item != null)
            {
                // The item's flag follows the check box, the total is counted again over the whole
                // list, and only then is the page marked dirty.
                item.IsCheck = e.Node.Checked;
                SetTotalNumberDevices = mCRCDistriItemList.Count(i => i.IsCheck).ToString();
                mPage.SetDirty(true);
            }
        }
    }
}
