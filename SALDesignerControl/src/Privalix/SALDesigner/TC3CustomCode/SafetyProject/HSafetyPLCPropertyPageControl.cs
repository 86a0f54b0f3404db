/*
 * Shows one safety PLC target system on a property page and edits it, reading and writing the
 * stored configuration held by the project node. The constructor fills the subtype combobox, binds
 * the safe address box to the owning page's FsoeAddress, loads the stored values with
 * InitializeComponentWithValues and only then subscribes its handlers. Mapping a terminal, or a
 * project CRC change, runs UpdateTerminalOnlineData, which reads serial number, hardware address,
 * online CRC and software version over ADS into read-only boxes. RefreshTscEdit copies every
 * control back into the page's EditTsc, turning "not available" placeholders into -1, -40000 or
 * empty values. OnDisposing, called from Dispose, removes the project node subscriptions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.Controls;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

using TCatSysManagerLib;

using TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public partial class HSafetyPLCPropertyPageControl : UserControl
    {
        /// <summary>
        /// Owning property page: it gets every SetDirty call, is the binding source of FsoeAddress
        /// and holds the EditTsc object that RefreshTscEdit fills.
        /// </summary>
        private TargetSystemPropertyPage mFather;

        /// <summary>
        /// Project node taken from the page; it supplies the stored target system config, the
        /// target system handler, the error list and the events this control subscribes to.
        /// </summary>
        private SafetyProjectNode mProjectNode;

        // Reference object that has the priority on terminal properties
        private TerminalTreeNode mSelectedTerminalNode;

        /// <summary>
        /// Subtype currently chosen in the combobox; set on load and on selection change, and
        /// passed to the mapping dialog and to ChangeTargetImage for the picture.
        /// </summary>
        private string mTargetSystemSubType;

        /// <summary>
        /// Order matters: controls must exist before resource texts and items are set, the binding
        /// must exist before InitializeComponentWithValues raises FsoeAddress, and handlers are
        /// attached afterwards so loading values does not mark the page dirty or clear the mapping.
        /// </summary>
        public HSafetyPLCPropertyPageControl(TargetSystemPropertyPage father)
        {
            // Make a reference to property page and project node
            mFather = father;
            // Kept in a field because the page's ProjectMgr is used again in OnDisposing to remove
            // the same subscriptions.
            mProjectNode = father.ProjectMgr;

            // Instantiate objects
            mSelectedTerminalNode = new TerminalTreeNode();

            // Initialize components for this PropertyPageControl
            this.InitializeComponent();

            // Bind resources to controls
            label1.Text = Resources.TargetSystem_TargetSystem_Colon;
            // Resource strings replace the designer's English texts; the three inner group box
            // titles are set from literal strings instead.
            label2.Text = Resources.GeneralStrings_SafeAddress_Colon;
            label3.Text = Resources.TargetSystem_VersionNumber_Colon;
            label4.Text = Resources.GeneralStrings_SerialNumber_Colon;
            label5.Text = Resources.TargetSystem_MapProjectCrc_Colon;
            label6.Text = Resources.TargetSystem_MapSerialNumber_Colon;
            label8.Text = Resources.TargetSystem_HardwareAddress_Colon;
            label9.Text = Resources.TargetSystem_ProjectCrc_Colon;
            label10.Text = Resources.GeneralStrings_PhysicalDevice_Colon;
            label7.Text = Resources.TargetSystem_SoftwareVersion_Colon;
            label11.Text = Resources.TargetSystem_TerminalView;
            mCBIsExternalDevice.Text = Resources.TargetSystem_DeviceIsAnExternalDevice;
            label12.Text = Resources.GeneralStrings_AmsNetId;
            label13.Text = Resources.TargetSystem_AmsPort_Colon;
            groupBox1.Text = Resources.TargetSystem_TwinCATSystemManagerProcessImage;
            groupBox4.Text = "StandardInputs/Outputs";
            mStandardInOutputsConfiguration.Text = Resources.TargetSystem_TakeOverStandardAliasDeviceName;
            groupBox3.Text = "ConnectionInputs/Outputs";
            mConnectionInOutputsConfiguration.Text = Resources.TargetSystem_TakeOverSafetyAliasDeviceName;
            groupBox2.Text = "Connection Info Data";
            mConnectionInfoDataConfiguration.Text = Resources.TargetSystem_ConnectionInfoDataProcessImageRepresentation;

            // Fill the target system combobox
            foreach (string targetSystemString in ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage)mProjectNode.Package)
                .TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes)
            {
                // Items are plain strings, so InitializeComponentWithValues and
                // UpdateTerminalOnlineData match them against the stored subtype by string
                // comparison.
                mTargetSystemCombobox.Items.Add(targetSystemString);
            }

            // Formatting is enabled and the source updates on each property change, so every
            // accepted keystroke in the safe address box is pushed into the page's FsoeAddress
            // without a handler here.
            mFsoeAddTextBox.DataBindings.Add("Text", mFather, "FsoeAddress", true, DataSourceUpdateMode.OnPropertyChanged);

            // Runs before the handlers below are attached; only the designer-wired hardware
            // address TextChanged handler fires during this first load.
            this.InitializeComponentWithValues();

            // Make subscription to specific event handlers
            this.mFsoeAddTextBox.KeyPress += new KeyPressEventHandler(mFsoeAddTextBox_KeyPress);
            // Key filters block non-digits as they are typed; the TextChanged handlers catch
            // pasted or dropped text that bypasses KeyPress.
            this.mVersionNumberTextBox.KeyPress += new KeyPressEventHandler(mVersionNumberTextBox_KeyPress);
            this.mVersionNumberTextBox.TextChanged += new EventHandler(mVersionNumberTextBox_TextChanged);
            this.mFsoeAddTextBox.TextChanged += new EventHandler(mFsoeAddTextBox_TextChanged);
            // Changing the subtype can clear the current mapping, so this handler must not be
            // attached before the stored subtype is selected.
            this.mTargetSystemCombobox.SelectedValueChanged += new EventHandler(mTargetSystemCombobox_SelectedValueChanged);
            this.mMapSerialNumberCheckBox.CheckedChanged += new EventHandler(mMapSerialNumberCheckBox_CheckedChanged);
            this.mMapCRCCheckBox.CheckedChanged += new EventHandler(mMapCRCCheckBox_CheckedChanged);

            // All three process image checkboxes share one handler that only marks the page dirty.
            this.mConnectionInfoDataConfiguration.CheckedChanged += new EventHandler(mConnectionInfoDataConfiguration_CheckedChanged);
            // Same handler as above; the state is read back only in RefreshTscEdit.
            this.mConnectionInOutputsConfiguration.CheckedChanged += new EventHandler(mConnectionInfoDataConfiguration_CheckedChanged);
            // Same shared handler for the standard inputs and outputs option.
            this.mStandardInOutputsConfiguration.CheckedChanged += new EventHandler(mConnectionInfoDataConfiguration_CheckedChanged);

            // Subscribe project node events
            mProjectNode.tscUndoPendingChange += new SafetyProjectNode.TargetSystemConfigXmlUndoPendingChange(
                mProjectNode_tscUndoPendingChange);
            // A changed project CRC triggers a fresh online read of the mapped terminal.
            mProjectNode.projectCrcChanged += new SafetyProjectNode.ProjectCrcChangeEvent(mProjectNode_projectCrcChanged);
            // A changed safe address makes the binding re-read FsoeAddress into the text box.
            mProjectNode.safeAddressChanged += new SafetyProjectNode.SafeAddressChangeEvent(mProjectNode_safeAddressChanged);

            // Online view toggles the enabled state of every editing control.
            mProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;

            // Construction only shows stored values, so the page starts clean.
            father.SetDirty(false);
        }

        /// <summary>
        /// Loads the stored config into every control, enables buttons by what is stored, locks
        /// controls in online view and redraws the images; also called again after an undo.
        /// </summary>
        public void InitializeComponentWithValues()
        {
            // The stored config is cast to the safety PLC config type; all values shown come from
            // it, not from the page's EditTsc.
            var xmlConfig = (TargetSystemConfigHSafetyPLC)mProjectNode.TargetSystemHandler.StoredTargetSystemConfig;

            // With a stored subtype the matching combobox item is selected; if no item matches,
            // the selection and mTargetSystemSubType keep their previous values.
            if (!string.IsNullOrWhiteSpace(xmlConfig.TargetSystemSubType.ToString()))
            {
                for (int i = 0; i < mTargetSystemCombobox.Items.Count; i++)
                    if ((string)mTargetSystemCombobox.Items[i] == xmlConfig.TargetSystemSubType.ToString())
                    {
                        mTargetSystemCombobox.SelectedIndex = i;
                        mTargetSystemSubType = xmlConfig.TargetSystemSubType;
                        break;
                    }
            }
            else
            {
                // Without a stored subtype the hard-coded default is selected if listed; the field
                // is set to it even when no item matches, and without a break the last matching
                // item wins.
                for (int i = 0; i < mTargetSystemCombobox.Items.Count; i++)
                    if ((string)mTargetSystemCombobox.Items[i] == "EL6900")
                        mTargetSystemCombobox.SelectedIndex = i;
                mTargetSystemSubType = "EL6900";
            }

            #region Fill textboxes

            // -1 means no tree item is mapped. The id is kept as hex text, e.g. 42 becomes
            // "0x002A", and StringParsing.ParseHexDecValue turns it back into a number later.
            if (xmlConfig.TargetSystemObjectId != -1)
            {
                mBMapTargetSystemButton.Enabled = true;
                deleteMappingButton.Enabled = true;
                mChosenTerminalTextBox.Text = xmlConfig.TargetSystemObjectName;
                mSelectedTerminalNode.ItemID = "0x" + xmlConfig.TargetSystemObjectId.ToString("X4");
                mSelectedTerminalNode.TerminalName = xmlConfig.TargetSystemObjectName;
            }
            else
            {
                // No mapped item: the chosen terminal box shows the placeholder, which
                // RefreshTscEdit stores back as an empty object name.
                mChosenTerminalTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            }

            // An external device can be unmapped even without a tree item id, so its flag alone
            // enables the delete button.
            mCBIsExternalDevice.Checked = xmlConfig.IsExternalDevice;
            if (mCBIsExternalDevice.Checked)
                deleteMappingButton.Enabled = true;
            mSelectedTerminalNode.IsExternalDevice = xmlConfig.IsExternalDevice;

            // An empty stored version shows the placeholder, which RefreshTscEdit turns back into
            // an empty string.
            if (!string.IsNullOrEmpty(xmlConfig.SoftwareVersion))
                softwareVersionLabel.Text = xmlConfig.SoftwareVersion;
            else
                softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;

            // -1 is the stored marker for no serial number.
            if (xmlConfig.SerialNumber != -1)
            {
                mSerialNumberTextBox.Text = xmlConfig.SerialNumber.ToString();
            }
            else
            {
                mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            }

            // -40000 is the value shown as no CRC. The cast keeps the low 16 bits before
            // formatting, e.g. 4660 shows as "0x1234" and 70000 (0x11170) as "0x1170".
            if (xmlConfig.OnlineProjectCRC != -40000)
            {
                mProjectCRCTextBox.Text = "0x" + ((short)xmlConfig.OnlineProjectCRC).ToString("X4");
            }
            else
            {
                mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            }

            // On the first load these checkbox handlers are not yet attached, so setting Checked
            // does not mark the page dirty.
            mMapSerialNumberCheckBox.Checked = xmlConfig.MapSerialNumber;
            mMapCRCCheckBox.Checked = xmlConfig.MapProjectCrc;

            // -1 shows an empty box instead of the placeholder because this box is editable;
            // RefreshTscEdit maps an empty box back to -1.
            if (xmlConfig.VersionNumber != -1)
                mVersionNumberTextBox.Text = xmlConfig.VersionNumber.ToString();
            else
                mVersionNumberTextBox.Text = string.Empty;

            // Raising the change makes the data binding read FsoeAddress from the page into
            // mFsoeAddTextBox.
            mFather.OnPropertyChanged("FsoeAddress");

            // Setting this text fires the designer-wired TextChanged handler, which redraws the
            // address switches.
            if (xmlConfig.DipSwitch != -1)
                mDipSwitchAddTextBox.Text = xmlConfig.DipSwitch.ToString();
            else
                mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;

            // The AMS address is also copied into the selected terminal node so
            // UpdateTerminalOnlineData can reach the device without remapping.
            if (xmlConfig.AmsNetId != AmsNetId.Empty)
            {
                mTBAmsNetId.Text = xmlConfig.AmsNetId.ToString();
                mSelectedTerminalNode.AmsNetID = xmlConfig.AmsNetId.ToString();
            }
            else
            {
                mTBAmsNetId.Text = Resources.GeneralStrings_ValueNotAvailable;
            }

            // The three process image options are copied as stored; their shared handler only
            // marks the page dirty.
            mConnectionInfoDataConfiguration.Checked = xmlConfig.ConnectionInfoDataConfigOld;
            mConnectionInOutputsConfiguration.Checked = xmlConfig.TakeOverSafetyAliasDeviceNamesInProcessImage;
            mStandardInOutputsConfiguration.Checked = xmlConfig.TakeOverStandardAliasDeviceNamesInProcessImage;

            // History and online refresh are enabled only when a port is stored, because both need
            // the device address; otherwise they are switched off.
            if (xmlConfig.AmsPort != -1)
            {
                mTBAmsPort.Text = xmlConfig.AmsPort.ToString();
                mHistoryButton.Enabled = true;
                mUpdateOnlineDataButton.Enabled = true;
                mSelectedTerminalNode.AmsPort = xmlConfig.AmsPort.ToString();
            }
            else
            {
                mTBAmsPort.Text = Resources.GeneralStrings_ValueNotAvailable;
                mHistoryButton.Enabled = false;
                mUpdateOnlineDataButton.Enabled = false;
            }

            // This branch only enables the copy button; when no value is shown the button keeps
            // the state it already had.
            if (mDipSwitchAddTextBox.Text.Trim() != string.Empty &&
                mDipSwitchAddTextBox.Text.Trim() != Resources.GeneralStrings_ValueNotAvailable)
            {
                WriteFSoEFromDipButton.Enabled = true;
            }

            #endregion Fill textboxes

            // Checked after all enabling above so that online view overrides it and every editing
            // control is locked.
            if (mProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                mHistoryButton.Enabled = false;
                WriteFSoEFromDipButton.Enabled = false;
                mUpdateOnlineDataButton.Enabled = false;
                deleteMappingButton.Enabled = false;
                mBMapTargetSystemButton.Enabled = false;
                mTargetSystemCombobox.Enabled = false;
                mVersionNumberTextBox.Enabled = false;
                mFsoeAddTextBox.Enabled = false;
                mMapCRCCheckBox.Enabled = false;
                mMapSerialNumberCheckBox.Enabled = false;

                mConnectionInfoDataConfiguration.Enabled = false;
                mConnectionInOutputsConfiguration.Enabled = false;
                mStandardInOutputsConfiguration.Enabled = false;
            }

            // Both images depend on the subtype selected above, so they are redrawn after the
            // selection.
            ChangeTargetImage();
            ChangeDipswitchImage();

            // Images are assigned on each load; each call builds a new image list for its button.
            InitializeButtonImage(mBMapTargetSystemButton, Images.Mapping_Map);
            InitializeButtonImage(deleteMappingButton, Images.Mapping_Delete);
            InitializeButtonImage(mHistoryButton, Images.TargetSystem_History);
            InitializeButtonImage(mUpdateOnlineDataButton, Images.Refresh);
            InitializeButtonImage(WriteFSoEFromDipButton, Images.Arrow_Up_Green);

            // Repaints the control after all texts and images changed.
            Refresh();
        }

        /// <summary>
        /// Wraps one image in a new ImageList sized 6 pixels smaller than the button in each
        /// direction, e.g. a 22 by 22 button gets a 16 by 16 image, centered on the button.
        /// </summary>
        private void InitializeButtonImage(Button b, Image img)
        {
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(b.Width - 6, b.Height - 6);
            imageList.Images.Add(img);
            b.ImageList = imageList;
            b.ImageIndex = 0;
            b.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        #region Events

        /// <summary>
        /// Shared by the three process image checkboxes; their values are read only when
        /// RefreshTscEdit runs.
        /// </summary>
        private void mConnectionInfoDataConfiguration_CheckedChanged(object sender, EventArgs e)
        {
            mFather.SetDirty(true);
        }

        /// <summary>
        /// Rejects any key that is neither a digit nor a control key; a digit is accepted only if
        /// the current text with the digit appended at its end still parses as int, e.g.
        /// "214748364" plus "8" is rejected as 2147483648 exceeds int.MaxValue.
        /// </summary>
        private void mVersionNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only needed as the out target of TryParse.
            int temp = 0;
            var b = sender as TextBoxBase;
            if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)))
                e.Handled = true;

            // Control keys such as backspace skip the overflow check and are always let through.
            if (char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                if (!string.IsNullOrEmpty(b.Text + e.KeyChar.ToString()))
                {
                    if (!int.TryParse(b.Text + e.KeyChar.ToString(), out temp))
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same digit and int range filter as the version number box, applied to the safe address
        /// box.
        /// </summary>
        private void mFsoeAddTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            int temp = 0;
            var b = sender as TextBoxBase;
            if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)))
                e.Handled = true;

            if (char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                if (!string.IsNullOrEmpty(b.Text + e.KeyChar.ToString()))
                {
                    if (!int.TryParse(b.Text + e.KeyChar.ToString(), out temp))
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles pasted or dropped text: any non-digit reverts the edit with Undo and returns
        /// before the page is marked dirty.
        /// </summary>
        private void mVersionNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            var b = sender as TextBoxBase;

            string text = b.Text;

            if (text.Count(c => !char.IsControl(c) && !char.IsDigit(c)) > 0)  // If ClipBoard or Drag&Drop text contains non-digit characters
            {
                b.Undo();
                return;
            }

            int num = 0;
            // Digits that overflow int lose their last character; setting Text re-enters this
            // handler, so e.g. eleven nines lose one digit per pass until "999999999" fits.
            if (!string.IsNullOrEmpty(text) && !int.TryParse(text, out num))
                b.Text = text.Substring(0, text.Length - 1);

            // Reached only with valid digits or an empty box, so each kept edit marks the page
            // dirty.
            mFather.SetDirty(true);
        }

        /// <summary>
        /// Same paste and overflow handling as the version number box, but without SetDirty; the
        /// change reaches the page through the FsoeAddress binding.
        /// </summary>
        private void mFsoeAddTextBox_TextChanged(object sender, EventArgs e)
        {
            var b = sender as TextBoxBase;

            string text = b.Text;

            if (text.Count(c => !char.IsControl(c) && !char.IsDigit(c)) > 0)  // If ClipBoard or Drag&Drop text contains non-digit characters
            {
                b.Undo();
                return;
            }

            int num = 0;
            if (!string.IsNullOrEmpty(text) && !int.TryParse(text, out num))
                b.Text = text.Substring(0, text.Length - 1);
        }

        /// <summary>
        /// Reads the new subtype and compares it with the stored config rather than the previous
        /// selection, so any subtype other than the stored one clears the mapping, while returning
        /// to the stored subtype does not restore it.
        /// </summary>
        private void mTargetSystemCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            mTargetSystemSubType = mTargetSystemCombobox.SelectedItem.ToString();
            if (((TargetSystemConfigHSafetyPLC)mProjectNode.TargetSystemHandler.StoredTargetSystemConfig).TargetSystemSubType !=
                mTargetSystemSubType)
            {
                // Reuses the delete handler with null arguments; it clears all device fields and
                // marks the page dirty.
                mDeleteMappingButton_Click(null, null);
            }
            // Picture and switch type both follow the new subtype.
            ChangeTargetImage();
            ChangeDipswitchImage();
            Refresh();
        }

        /// <summary>
        /// Only marks the page dirty; the value is copied in RefreshTscEdit.
        /// </summary>
        private void mMapCRCCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            mFather.SetDirty(true);
        }

        /// <summary>
        /// Only marks the page dirty; the value is copied in RefreshTscEdit.
        /// </summary>
        private void mMapSerialNumberCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            mFather.SetDirty(true);
        }

        /// <summary>
        /// Reads the history through the stored config's ADS communicator and opens the dialog only
        /// when a history was returned.
        /// </summary>
        private void mVersionHistory_Click(object sender, EventArgs e)
        {
            var history = ((TargetSystemConfigHSafetyPLC)mProjectNode.TargetSystemHandler.StoredTargetSystemConfig).AdsCommunicator.GetVersionHistory();
            if (history != null)
                new VersionHistoryView(history) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
        }

        /// <summary>
        /// Copies the hardware address into the safe address box; setting Text runs the box's
        /// TextChanged filter and pushes the value to FsoeAddress through the binding. Text that
        /// does not parse, such as the placeholder, changes nothing.
        /// </summary>
        private void mWriteFSoEFromDipButton_Click(object sender, EventArgs e)
        {
            int addr;
            if (!this.mDipSwitchAddTextBox.Text.Contains("not available") && int.TryParse(mDipSwitchAddTextBox.Text, out addr))
                mFsoeAddTextBox.Text = addr.ToString();
        }

        /// <summary>
        /// Refresh reads the device again, then redraws the switches for the address just read.
        /// </summary>
        private void mUpdateTerminalOnlineData_Click(object sender, EventArgs e)
        {
            UpdateTerminalOnlineData();
            ChangeDipswitchImage();
        }

        /// <summary>
        /// Opens the mapping dialog seeded with the current node, subtype and external flag;
        /// closing it any way but OK leaves everything unchanged.
        /// </summary>
        private void mBMapTargetSystemButton_Click_1(object sender, EventArgs e)
        {
            var mapPhysicalTerminalDialog = new MapPhysicalTerminalDialog(
                            new MapPhysicalTerminalDialogHardwareHelper(
                                    mProjectNode,
                                    mSelectedTerminalNode,
                                    mTargetSystemSubType,
                                    true,
                                    mCBIsExternalDevice.Checked,
                                    false));
            // Cancel is passed as the fallback result, which takes the early return below.
            var buttonClicked = DialogHelper.ShowModal(mProjectNode.Site, mapPhysicalTerminalDialog, DialogResult.Cancel);

            if (DialogResult.OK != buttonClicked)
            {
                return;
            }
            else
            {
                // Marked dirty on OK even when no terminal was picked.
                mFather.SetDirty(true);

                if (mapPhysicalTerminalDialog.SelectedTerminalTreeNode != null)
                {
                    // Clears earlier online read errors so only errors from the new mapping
                    // remain.
                    mFather.ProjectMgr.ErrorListHandler.RemoveMessagesOfCode("adsErrorTargetSystemUpdateOnlineData");

                    // The dialog's node replaces the current one and becomes the source of item id
                    // and AMS address.
                    mSelectedTerminalNode = mapPhysicalTerminalDialog.SelectedTerminalTreeNode;

                    // Without a full AMS address it returns here, after marking dirty but before
                    // any control is changed.
                    if (mSelectedTerminalNode.AmsNetID == null || mSelectedTerminalNode.AmsPort == null)
                        return;

                    // The external flag follows the picked node, not the user's earlier checkbox
                    // state.
                    mCBIsExternalDevice.Checked = mSelectedTerminalNode.IsExternalDevice;

                    mBMapTargetSystemButton.Enabled = true;
                    // A named terminal or an external device enables the online buttons; a node
                    // with neither disables them.
                    if (!string.IsNullOrEmpty(mSelectedTerminalNode.TerminalName))
                    {
                        mChosenTerminalTextBox.Text = mSelectedTerminalNode.TerminalName;
                        mHistoryButton.Enabled = true;
                        mUpdateOnlineDataButton.Enabled = true;
                        deleteMappingButton.Enabled = true;
                    }
                    else if (mSelectedTerminalNode.IsExternalDevice)
                    {
                        mChosenTerminalTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                        mHistoryButton.Enabled = true;
                        mUpdateOnlineDataButton.Enabled = true;
                        deleteMappingButton.Enabled = true;
                    }
                    else
                    {
                        mHistoryButton.Enabled = false;
                        deleteMappingButton.Enabled = false;
                        WriteFSoEFromDipButton.Enabled = false;
                        mUpdateOnlineDataButton.Enabled = false;
                    }

                    // Online fields are reset first so stale values do not remain if the read
                    // below fails or returns early.
                    try
                    {
                        mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                        softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;
                        mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                        mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                        mTBAmsNetId.Text = Resources.GeneralStrings_ValueNotAvailable;
                        mTBAmsPort.Text = Resources.GeneralStrings_ValueNotAvailable;

                        // The AMS address is shown only for external devices or when a terminal
                        // name is shown.
                        if (mSelectedTerminalNode.IsExternalDevice || mChosenTerminalTextBox.Text != Resources.GeneralStrings_ValueNotAvailable)
                        {
                            mTBAmsNetId.Text = mSelectedTerminalNode.AmsNetID;
                            mTBAmsPort.Text = mSelectedTerminalNode.AmsPort;
                        }

                        // Fills the cleared fields from the device; it catches its own errors and
                        // reports them to the error list.
                        UpdateTerminalOnlineData();
                    }
                    catch (Exception ex)
                    {
                        // On an error the copy button stays usable only if the hardware address
                        // box still holds a number that fits a short.
                        if (!short.TryParse(mDipSwitchAddTextBox.Text, out _))
                            WriteFSoEFromDipButton.Enabled = false;
                        // The error code lets the next mapping or online read remove this message.
                        mFather.ProjectMgr.ErrorListHandler.AddErrorMessage(ex.Message, mFather.ProjectMgr.ProjectFile, mFather.ProjectMgr.ProjectFile, 0, 0,
                            "error", "adsErrorTargetSystemUpdateOnlineData");
                    }
                }
                else if (mSelectedTerminalNode == null || string.IsNullOrWhiteSpace(mSelectedTerminalNode.ItemID))
                {
                    // No node and no item id: all buttons that need a mapped device are turned
                    // off.
                    mHistoryButton.Enabled = false;
                    deleteMappingButton.Enabled = false;
                    WriteFSoEFromDipButton.Enabled = false;
                    mUpdateOnlineDataButton.Enabled = false;
                }
                else
                {
                    // A node with an item id but no dialog selection keeps its id; only the shown
                    // device values are reset.
                    mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mTBAmsNetId.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mTBAmsPort.Text = Resources.GeneralStrings_ValueNotAvailable;
                }

                // Redraws the switches for whatever hardware address text the branches above left.
                ChangeDipswitchImage();
            }
        }

        /// <summary>
        /// Fires on every text change, including changes made in code, so the switches always
        /// follow this box.
        /// </summary>
        private void mDipSwitchAddTextBox_TextChanged(object sender, EventArgs e)
        {
            ChangeDipswitchImage();
        }

        /// <summary>
        /// Picks the switch style from the selected subtype, which is null when nothing is
        /// selected, and the shown value from the hardware address text.
        /// </summary>
        private void ChangeDipswitchImage()
        {
            string selectedSubType = mTargetSystemCombobox.SelectedItem?.ToString();
            mAddressSwitches.AddressSwitchType = GetAddressSwitchType(selectedSubType);
            mAddressSwitches.Value = GetAddress();
        }
        /// <summary>
        /// Returns null for an empty or non-numeric text such as the placeholder, so the switches
        /// show no value; "37" gives 37.
        /// </summary>
        private uint? GetAddress()
        {
            uint address = 0;
            if ((mDipSwitchAddTextBox == null) || (String.IsNullOrEmpty(mDipSwitchAddTextBox.Text)))
                return null;
            if (!UInt32.TryParse(mDipSwitchAddTextBox.Text, out address))
                return null;
            return address;
        }

        /// <summary>
        /// Subtypes with a 10-bit hardware address use DIP switches, those with a 12-bit address
        /// rotary switches, and any other subtype shows no switches.
        /// </summary>
        private AddressSwitchType GetAddressSwitchType(string selectedSubType)
        {
            if (TargetSystemSubType.IsHardwareSafeAddressTyp_10Bit(selectedSubType))
            {
                return AddressSwitchType.DipSwitches_1_10;
            }
            if (TargetSystemSubType.IsHardwareSafeAddressTyp_12Bit(selectedSubType))
            {
                return AddressSwitchType.RotarySwitches_3_16;
            }
            return AddressSwitchType.None;
        }

        /// <summary>
        /// Unmaps the device: resets every online field to the placeholder, disables the buttons
        /// that need a device and replaces the node with an empty one, so RefreshTscEdit later
        /// writes the unmapped values.
        /// </summary>
        private void mDeleteMappingButton_Click(object sender, EventArgs e)
        {
            mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;
            mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            mChosenTerminalTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            mTBAmsNetId.Text = Resources.GeneralStrings_ValueNotAvailable;
            mTBAmsPort.Text = Resources.GeneralStrings_ValueNotAvailable;

            mHistoryButton.Enabled = false;
            WriteFSoEFromDipButton.Enabled = false;
            mUpdateOnlineDataButton.Enabled = false;
            deleteMappingButton.Enabled = false;

            // The checkbox has no change handler, so clearing it only affects what RefreshTscEdit
            // copies.
            mCBIsExternalDevice.Checked = false;

            mSelectedTerminalNode = new TerminalTreeNode();

            // The hardware address text is now the placeholder, so the switches show no value.
            ChangeDipswitchImage();

            mFather.SetDirty(true);
        }

        /// <summary>
        /// Undo discards the current selection and reloads every control from the stored config.
        /// </summary>
        private void mProjectNode_tscUndoPendingChange(object sender, EventArgs e)
        {
            this.mSelectedTerminalNode = new TerminalTreeNode();

            InitializeComponentWithValues();
            // Reloading runs the attached handlers, which can mark the page dirty; it is cleared
            // afterwards because the controls now match the stored state.
            mFather.SetDirty(false);
        }

        /// <summary>
        /// A new project CRC is reflected only after reading the device again.
        /// </summary>
        private void mProjectNode_projectCrcChanged(object sender, EventArgs e)
        {
            UpdateTerminalOnlineData();
        }

        /// <summary>
        /// Raises FsoeAddress so the bound text box shows the new value, then marks the page dirty
        /// and repaints.
        /// </summary>
        private void mProjectNode_safeAddressChanged(object sender, EventArgs e)
        {
            mFather.OnPropertyChanged("FsoeAddress");
            mFather.SetDirty(true);
            Refresh();
        }

        /// <summary>
        /// Entering online view locks every editing control; leaving it enables all of them,
        /// regardless of whether a device is mapped or a hardware address is shown.
        /// </summary>
        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            if (mProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                mHistoryButton.Enabled = false;
                WriteFSoEFromDipButton.Enabled = false;
                mUpdateOnlineDataButton.Enabled = false;
                deleteMappingButton.Enabled = false;
                mBMapTargetSystemButton.Enabled = false;
                mTargetSystemCombobox.Enabled = false;
                mVersionNumberTextBox.Enabled = false;
                mFsoeAddTextBox.Enabled = false;
                mMapCRCCheckBox.Enabled = false;
                mMapSerialNumberCheckBox.Enabled = false;

                mConnectionInfoDataConfiguration.Enabled = false;
                mConnectionInOutputsConfiguration.Enabled = false;
                mStandardInOutputsConfiguration.Enabled = false;
            }
            else
            {
                mHistoryButton.Enabled = true;
                WriteFSoEFromDipButton.Enabled = true;
                mUpdateOnlineDataButton.Enabled = true;
                deleteMappingButton.Enabled = true;
                mBMapTargetSystemButton.Enabled = true;
                mTargetSystemCombobox.Enabled = true;
                mVersionNumberTextBox.Enabled = true;
                mFsoeAddTextBox.Enabled = true;
                mMapCRCCheckBox.Enabled = true;
                mMapSerialNumberCheckBox.Enabled = true;

                mConnectionInfoDataConfiguration.Enabled = true;
                mConnectionInOutputsConfiguration.Enabled = true;
                mStandardInOutputsConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// Both alias name options get the same tooltip, shown after one second and kept for five
        /// seconds.
        /// </summary>
        private void Load_PropertyPage(object sender, EventArgs e)
        {
            var tooltip = new ToolTip
            {
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                ReshowDelay = 500,
                ShowAlways = true
            };
            var tooltipStr = Resources.TargetSystem_TakeOverAliasDeviceNameInProcessImage;
            tooltip.SetToolTip(mConnectionInOutputsConfiguration, tooltipStr);
            tooltip.SetToolTip(mStandardInOutputsConfiguration, tooltipStr);
        }

        #endregion Events

        /// <summary>
        /// Draws the subtype picture into a bitmap of the picture box's size; the lookup may change
        /// the offsets and drawing size, which default to the whole box at its origin.
        /// </summary>
        private void ChangeTargetImage()
        {
            // Set some default values
            int offsetW = 0;
            int offsetH = 0;
            int addOnW = mPictureBox.Width;
            int addOnH = mPictureBox.Height;

            // Obtain image to show
            Bitmap tempPicture = TargetSystemSubType.TargetSystemSubTypeImagePropertyPage(mTargetSystemSubType, ref offsetW, ref offsetH, ref addOnW, ref addOnH);

            // High-quality bicubic scaling is used because the picture is drawn to a new size; the
            // Graphics object is disposed before the bitmap is shown.
            if (tempPicture != null)
            {
                Bitmap bmpPicture = new Bitmap(mPictureBox.Width, mPictureBox.Height);
                Graphics g = Graphics.FromImage(bmpPicture);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(tempPicture, offsetW, offsetH, addOnW, addOnH);
                g.Dispose();
                mPictureBox.Image = bmpPicture;
            }
            else
            {
                // An unknown subtype gets an empty bitmap so an earlier picture does not stay
                // visible.
                mPictureBox.Image = new Bitmap(mPictureBox.Width, mPictureBox.Height);
            }
        }

        /// <summary>
        /// Called from Dispose; new delegate instances with the same target and method remove the
        /// subscriptions made in the constructor.
        /// </summary>
        protected void OnDisposing(bool disposing)
        {
            // Unsubscribe project node events
            mProjectNode.tscUndoPendingChange -= new SafetyProjectNode.TargetSystemConfigXmlUndoPendingChange(
                mProjectNode_tscUndoPendingChange);
            mProjectNode.projectCrcChanged -= new SafetyProjectNode.ProjectCrcChangeEvent(mProjectNode_projectCrcChanged);
            mProjectNode.safeAddressChanged -= new SafetyProjectNode.SafeAddressChangeEvent(mProjectNode_safeAddressChanged);

            mProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
        }

        /// <summary>
        /// Reads serial number, hardware address, online CRC and software version from the mapped
        /// device and shows them; any failure is reported to the error list under one error code.
        /// </summary>
        private void UpdateTerminalOnlineData()
        {
            // Old errors of this code are removed before each attempt so a successful read leaves
            // none.
            mFather.ProjectMgr.ErrorListHandler.RemoveMessagesOfCode("adsErrorTargetSystemUpdateOnlineData");

            try
            {
                var xmlConfig = (TargetSystemConfigHSafetyPLC)mProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
                // When the selected subtype differs from the stored one, a config for the selected
                // subtype is created so its ADS communicator is used; if none is created, the
                // method returns without changes.
                if (xmlConfig.TargetSystemSubType != mTargetSystemCombobox.SelectedItem.ToString())
                {
                    xmlConfig = (TargetSystemConfigHSafetyPLC)mProjectNode.TargetSystemHandler.CreateTargetSystemConfigIndepedentFromFile(
                        TargetSystemTypeEnum.HSafetyPLC,
                        mTargetSystemCombobox.SelectedItem.ToString());
                    if (xmlConfig == null)
                    {
                        return;
                    }
                }

                // -1 means no tree item; the item id text may be hex or decimal.
                int treeItemId = -1;

                if (!string.IsNullOrWhiteSpace(mSelectedTerminalNode.ItemID))
                    treeItemId = StringParsing.ParseHexDecValue(mSelectedTerminalNode.ItemID);
                ITcSmTreeItem item = null;
                if (treeItemId != -1)
                {
                    try
                    {
                        // Looks the item up in the system manager tree and reads its AMS address
                        // from the item's XML.
                        item = mProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, treeItemId);
                        if (item != null)
                        {
                            string itemXml = item.ProduceXml(true);
                            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                            // No resolver is set, so the item XML is loaded without fetching
                            // external resources.
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(itemXml);
                            string amsNetId = string.Empty;
                            string amsPort = string.Empty;
                            // A missing address node or empty values leave empty strings, which
                            // then overwrite the node's address and the shown boxes.
                            var amsAddress = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                            if (amsAddress != null)
                            {
                                var amsNetIdNode = amsAddress.SelectSingleNode("AmsNetId/text()") as System.Xml.XmlText;
                                if ((amsNetIdNode != null) && (!string.IsNullOrWhiteSpace(amsNetIdNode.Value)))
                                    amsNetId = amsNetIdNode.Value;
                                var amsPortNode = amsAddress.SelectSingleNode("AmsPort/text()") as System.Xml.XmlText;
                                if ((amsPortNode != null) && (!string.IsNullOrWhiteSpace(amsPortNode.Value)))
                                    amsPort = amsPortNode.Value;
                            }
                            mSelectedTerminalNode.AmsNetID = amsNetId;
                            mSelectedTerminalNode.AmsPort = amsPort;
                            this.mTBAmsNetId.Text = mSelectedTerminalNode.AmsNetID;
                            this.mTBAmsPort.Text = mSelectedTerminalNode.AmsPort;
                        }
                    }
                    catch
                    {
                    }
                }

                // Only true and false are used: a disabled tree item counts as absent, clears the
                // online fields, marks the page dirty and stops before any ADS read.
                bool? terminalExistInSysTree = true;
                if ((item != null) && (item.Disabled != 0))
                    terminalExistInSysTree = false;

                if (terminalExistInSysTree == false)
                {
                    mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    this.WriteFSoEFromDipButton.Enabled = false;
                    mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                    softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;
                    mFather.SetDirty(true);
                    return;
                }

                // Each read uses the node's AMS address; an empty port string makes
                // Convert.ToInt32 throw, which the outer catch reports. -1 is shown as not
                // available.
                int mSerialNumber = xmlConfig.AdsCommunicator.GetSerialNumber(new AmsNetId(mSelectedTerminalNode.AmsNetID),
                    Convert.ToInt32(mSelectedTerminalNode.AmsPort));
                if (mSerialNumber != -1)
                {
                    mSerialNumberTextBox.Text = mSerialNumber.ToString();
                }
                else
                {
                    mSerialNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                }

                // The device's safe address is shown as the hardware address, and the copy button
                // is enabled only when a value is shown.
                int mFsoeAddress = xmlConfig.AdsCommunicator.GetFsoeAddress(new AmsNetId(mSelectedTerminalNode.AmsNetID),
                        Convert.ToInt32(mSelectedTerminalNode.AmsPort));
                if (mFsoeAddress != -1)
                {
                    mDipSwitchAddTextBox.Text = mFsoeAddress.ToString();
                    if (mDipSwitchAddTextBox.Text.Trim() != string.Empty &&
                        mDipSwitchAddTextBox.Text.Trim() != Resources.GeneralStrings_ValueNotAvailable)
                    {
                        WriteFSoEFromDipButton.Enabled = true;
                    }
                    else
                    {
                        WriteFSoEFromDipButton.Enabled = false;
                    }
                }
                else
                {
                    WriteFSoEFromDipButton.Enabled = false;
                    mDipSwitchAddTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                }

                // The CRC is formatted as an int with at least four hex digits, e.g. 4660 becomes
                // "0x1234"; -40000 shows the placeholder.
                int mOnlineProjectCRC = xmlConfig.AdsCommunicator.GetOnlineProjectCRC(new AmsNetId(mSelectedTerminalNode.AmsNetID),
                        Convert.ToInt32(mSelectedTerminalNode.AmsPort));
                if (mOnlineProjectCRC != -40000)
                {
                    mProjectCRCTextBox.Text = "0x" + mOnlineProjectCRC.ToString("X4");
                }
                else
                {
                    mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
                }

                // An empty or null version shows the placeholder.
                string softwareVersion = xmlConfig.AdsCommunicator.GetSoftwareVersion(new AmsNetId(mSelectedTerminalNode.AmsNetID),
                        Convert.ToInt32(mSelectedTerminalNode.AmsPort));
                if (!string.IsNullOrEmpty(softwareVersion))
                    softwareVersionLabel.Text = softwareVersion;
                else
                    softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;

                // New device values are now in the controls, so the page is marked dirty.
                mFather.SetDirty(true);
            }
            catch (Exception ex)
            {
                // Errors get the same code that the next attempt removes at its start.
                mFather.ProjectMgr.ErrorListHandler.AddErrorMessage(ex.Message, mFather.ProjectMgr.ProjectFile, mFather.ProjectMgr.ProjectFile, 0, 0,
                    "error", "adsErrorTargetSystemUpdateOnlineData");
            }
        }

        /// <summary>
        /// Copies every control into the page's EditTsc; a text that contains the placeholder
        /// becomes -1, -40000 or an empty string, the reverse of InitializeComponentWithValues.
        /// Does nothing when no edit object exists.
        /// </summary>
        public void RefreshTscEdit()
        {
            var tscEdit = (TargetSystemConfigHSafetyPLC)mFather.EditTsc;

            if (tscEdit == null) return;

            // The project CRC is not shown here, so it is taken from the stored config.
            if (tscEdit.ProjectCrc != this.mProjectNode.TargetSystemHandler.StoredTargetSystemConfig.ProjectCrc)
            {
                tscEdit.ProjectCrc = this.mProjectNode.TargetSystemHandler.StoredTargetSystemConfig.ProjectCrc;
            }

            tscEdit.TargetSystemSubType = mTargetSystemCombobox.SelectedItem.ToString();

            // The item id text is parsed as hex or decimal, e.g. "0x002A" gives 42; a null id
            // stores -1.
            if (mSelectedTerminalNode.ItemID != null)
                tscEdit.TargetSystemObjectId = StringParsing.ParseHexDecValue(mSelectedTerminalNode.ItemID);
            else
                tscEdit.TargetSystemObjectId = -1;

            // The placeholder becomes an empty object name.
            if (!mChosenTerminalTextBox.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
            {
                tscEdit.TargetSystemObjectName = mChosenTerminalTextBox.Text;
            }
            else
            {
                tscEdit.TargetSystemObjectName = string.Empty;
            }

            // The external flag comes from the checkbox, which mapping and delete keep in step
            // with the node.
            tscEdit.IsExternalDevice = mCBIsExternalDevice.Checked;

            if (!softwareVersionLabel.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
            {
                tscEdit.SoftwareVersion = softwareVersionLabel.Text;
            }
            else
            {
                tscEdit.SoftwareVersion = string.Empty;
            }

            if (!mSerialNumberTextBox.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
            {
                // The shown serial number is parsed back; the placeholder stores -1.
                tscEdit.SerialNumber = Convert.ToInt32(mSerialNumberTextBox.Text);
            }
            else
            {
                tscEdit.SerialNumber = -1;
            }

            if (!mProjectCRCTextBox.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
            {
                // The shown CRC text, e.g. "0x1234", is parsed back as hex.
                tscEdit.OnlineProjectCRC = StringParsing.ParseHexDecValue(mProjectCRCTextBox.Text);
            }
            else
            {
                tscEdit.OnlineProjectCRC = -40000;
            }

            tscEdit.MapSerialNumber = mMapSerialNumberCheckBox.Checked;
            tscEdit.MapProjectCrc = mMapCRCCheckBox.Checked;

            // An empty version box stores -1, matching how -1 is shown on load.
            if (!string.IsNullOrEmpty(mVersionNumberTextBox.Text))
                tscEdit.VersionNumber = Convert.ToInt32(mVersionNumberTextBox.Text);
            else
                tscEdit.VersionNumber = -1;

            if (!mDipSwitchAddTextBox.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
            {
                // The shown hardware address is parsed back; the placeholder stores -1.
                tscEdit.DipSwitch = Convert.ToInt32(mDipSwitchAddTextBox.Text);
            }
            else
            {
                tscEdit.DipSwitch = -1;
            }

            // Blank or placeholder AMS fields store AmsNetId.Empty and port -1, the markers
            // InitializeComponentWithValues treats as not mapped.
            if (!string.IsNullOrEmpty(this.mTBAmsNetId.Text) && !this.mTBAmsNetId.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
                tscEdit.AmsNetId = AmsNetId.Parse(this.mTBAmsNetId.Text);
            else
                tscEdit.AmsNetId = AmsNetId.Empty;
            if (!string.IsNullOrEmpty(this.mTBAmsPort.Text) && !this.mTBAmsPort.Text.Contains(Resources.GeneralStrings_ValueNotAvailable))
                tscEdit.AmsPort = int.Parse(this.mTBAmsPort.Text);
            else
                tscEdit.AmsPort = -1;

            // The three process image options are copied as checked.
            tscEdit.ConnectionInfoDataConfigOld = mConnectionInfoDataConfiguration.Checked;
            tscEdit.TakeOverSafetyAliasDeviceNamesInProcessImage = mConnectionInOutputsConfiguration.Checked;
            tscEdit.TakeOverStandardAliasDeviceNamesInProcessImage = mStandardInOutputsConfiguration.Checked;
        }

    }
}
