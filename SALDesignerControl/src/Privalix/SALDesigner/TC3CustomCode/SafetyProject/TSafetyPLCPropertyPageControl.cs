/*
 * Shows and edits the settings of a TwinCAT Safety PLC target system as a WinForms page. The
 * constructor fills the controls from the stored configuration of the project node and then
 * attaches handlers that mark the owning page dirty. RefreshTscEdit later copies the control state
 * into the page's edit configuration. The mapped task travels between the two only as text in
 * mTask, written on load and parsed back by GetTaskNameAndTaskIdFromTaskTextBox. The refresh
 * button reads the project checksum from the running controller over ADS into the stored
 * configuration. An undo event on the project node reloads the controls, and Dispose drops that
 * subscription.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Xml;
    using TCatSysManagerLib;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using global::TwinCAT.Ads;
    using System.IO;
    using System.Security.AccessControl;

    /// <summary>
    /// Hosted by a TargetSystemPropertyPage, which supplies the project node, the edit
    /// configuration and the dirty flag.
    /// </summary>
    public class TSafetyPLCPropertyPageControl : UserControl {
        /// <summary>
        /// Owning page. It receives every SetDirty call and holds EditTsc, which RefreshTscEdit and
        /// the delete button write into.
        /// </summary>
        private TargetSystemPropertyPage mFather;
        /// <summary>
        /// Taken from the page's ProjectMgr. It provides the stored configuration, the system
        /// manager hierarchy, the site for modal dialogs and the undo event.
        /// </summary>
        private SafetyProjectNode mProjectNode;

        public TSafetyPLCPropertyPageControl(TargetSystemPropertyPage father) {
            mFather = father;
            this.mProjectNode = father.ProjectMgr;
            // InitializeComponent must run first, because the label assignments below and all
            // later code use the controls it creates.
            InitializeComponent();
            // Resource strings replace the designer's fixed texts for these six labels. label4,
            // label6, label8 and label10 keep the text set in InitializeComponent.
            this.label1.Text = Resources.TargetSystem_TargetSystem_Colon;
            this.label2.Text = Resources.GeneralStrings_SafeAddress_Colon;
            this.label3.Text = Resources.TargetSystem_VersionNumber_Colon;
            this.label5.Text = Resources.TargetSystem_MapProjectCrc_Colon;
            this.label9.Text = Resources.TargetSystem_ProjectCrc_Colon;
            this.label7.Text = Resources.TargetSystem_SoftwareVersion_Colon;

            // Values are loaded before the change handlers below are attached, so filling the
            // controls here does not mark the page dirty.
            InitializeComponentWithValues();

            // The key handlers only filter input and never touch the dirty flag. KeyUp limits the
            // combo box to the arrow keys, and KeyPress keeps typed text in the two number boxes
            // numeric.
            this.mTargetSystemCombobox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mTargetSystemCombobox_KeyUp);
            this.mFsoeAddTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mFsoeAddTextBox_KeyPress);
            this.mVersionNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mVersionNumberTextBox_KeyPress);

            // The map button is wired here, while the delete, refresh and history buttons are
            // wired in InitializeComponent.
            this.mTaskMappingButton.Click += new System.EventHandler(this.mTaskMappingButton_Click);

            // TextChanged and CheckedChanged fire only when a value really changes, so an undo
            // reload that alters a box also marks the page dirty.
            this.mVersionNumberTextBox.TextChanged += new System.EventHandler(this.mVersionNumberTextBox_TextChanged);
            this.mFsoeAddTextBox.TextChanged += new System.EventHandler(this.mFsoeAddTextBox_TextChanged);
            this.mTargetSystemCombobox.SelectedValueChanged += new System.EventHandler(this.mTargetSystemCombobox_SelectedValueChanged);
            this.mMapIdentificationNumberCheckBox.CheckedChanged += new System.EventHandler(this.mMapIdentifiactionNumberCheckBox_CheckedChanged);
            this.mMapCRCCheckBox.CheckedChanged += new System.EventHandler(this.mMapCRCCheckBox_CheckedChanged);

            // Both alias-name check boxes reuse this handler because all it does is mark the page
            // dirty.
            this.mConnectionInOutputsConfiguration.CheckedChanged += new System.EventHandler(this.mMapCRCCheckBox_CheckedChanged);
            this.mStandardInOutputsConfiguration.CheckedChanged += new System.EventHandler(this.mMapCRCCheckBox_CheckedChanged);

            // Paired with the unsubscribe in OnDisposing, which Dispose calls; dropping either
            // side leaves the project node holding this control.
            this.mProjectNode.tscUndoPendingChange += mProjectNode_tscUndoPendingChange;
            // ReloadInformation refills the controls after the handlers are attached, which fires
            // TextChanged and CheckedChanged; this resets the flag for the first load.
            father.SetDirty(false);
        }

        /// <summary>
        /// Reads the stored configuration, not the edit copy. In the stored configuration, -1 and
        /// -40000 mark values that are not known.
        /// </summary>
        public void InitializeComponentWithValues() {
            // The cast expects the handler to hold a TargetSystemConfigTSafetyPLC. Any other type
            // throws InvalidCastException here, during construction or on undo.
            var typedTSC = (TargetSystemConfigTSafetyPLC)mProjectNode.TargetSystemHandler.StoredTargetSystemConfig;

            // The loop leaves SelectedIndex on the last item whose text matches this entry.
            mTargetSystemCombobox.Items.Add("TwinCAT Safety PLC");
            for (int i = 0; i < mTargetSystemCombobox.Items.Count; i++) {
                if ((string)mTargetSystemCombobox.Items[i] == "TwinCAT Safety PLC") {
                    mTargetSystemCombobox.SelectedIndex = i;
                }
            }

            // The object name, object id, software version and checksum are display only.
            // RefreshTscEdit copies none of them back.
            this.mInstanceNameTextBox.Text = typedTSC.TargetSystemObjectName;

            // The not-available text written here is what GetTaskNameAndTaskIdFromTaskTextBox
            // treats as no task, so it turns back into an empty name and id -1.
            if (string.IsNullOrEmpty(typedTSC.TaskName)) {
                this.mTask.Text = Resources.GeneralStrings_ValueNotAvailable;
            } else {
                // RefreshTscEdit parses this exact "Name (0xXXXXXXXX)" form back into name and id.
                // Keep both sides in step.
                this.mTask.Text = typedTSC.TaskName + " (0x" + typedTSC.TaskId.ToString("X8") + ")";
            }

            if (string.IsNullOrEmpty(typedTSC.SoftwareVersion)) {
                this.softwareVersionLabel.Text = Resources.GeneralStrings_ValueNotAvailable;
            } else {
                this.softwareVersionLabel.Text = typedTSC.SoftwareVersion;
            }

            // An object id of -1 means not known. Any other id is shown as eight hex digits, so
            // 4096 appears as 0x00001000.
            if (typedTSC.TargetSystemObjectId == -1) {
                this.mIdentificationNumberTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            } else {
                this.mIdentificationNumberTextBox.Text = "0x" + typedTSC.TargetSystemObjectId.ToString("X8");
            }

            // -40000 means no checksum has been read from the device yet.
            if (typedTSC.OnlineProjectCRC == -40000) {
                this.mProjectCRCTextBox.Text = Resources.GeneralStrings_ValueNotAvailable;
            } else {
                // The cast to uint keeps negative stored values as eight hex digits. For example,
                // -1 shows as 0xFFFFFFFF.
                this.mProjectCRCTextBox.Text = "0x" + ((uint)typedTSC.OnlineProjectCRC).ToString("X8");
            }

            // The two map flags go straight into the check boxes, and RefreshTscEdit reads them
            // back one to one.
            mMapIdentificationNumberCheckBox.Checked = typedTSC.MapId;
            mMapCRCCheckBox.Checked = typedTSC.MapProjectCrc;

            // -1 becomes an empty box. Any other number, including 0, is shown as decimal text and
            // returns through Convert.ToInt32 in RefreshTscEdit.
            if (typedTSC.VersionNumber != -1) {
                mVersionNumberTextBox.Text = typedTSC.VersionNumber.ToString();
            } else {
                mVersionNumberTextBox.Text = string.Empty;
            }
            // The safe address follows the same -1 rule. A stored 5 shows as "5" and is stored
            // again as 5.
            if (typedTSC.FsoeAddress != -1) {
                mFsoeAddTextBox.Text = typedTSC.FsoeAddress.ToString();
            } else {
                mFsoeAddTextBox.Text = string.Empty;
            }

            // The safety alias flag goes to the ConnectionInputs/Outputs box and the standard
            // alias flag to the StandardInputs/Outputs box.
            mConnectionInOutputsConfiguration.Checked = typedTSC.TakeOverSafetyAliasDeviceNamesInProcessImage;
            mStandardInOutputsConfiguration.Checked = typedTSC.TakeOverStandardAliasDeviceNamesInProcessImage;

            // A task can always be mapped. Removing the mapping and refreshing the checksum need a
            // known object id.
            if (typedTSC.TargetSystemObjectId != -1) {
                mTaskMappingButton.Enabled = true;
                deleteTaskMappingButton.Enabled = true;
                mUpdateOnlineDataButton.Enabled = true;
            } else {
                mTaskMappingButton.Enabled = true;
                deleteTaskMappingButton.Enabled = false;
                mUpdateOnlineDataButton.Enabled = false;
            }

            // This runs on every load and undo, so each call builds a new bitmap and four new
            // image lists.
            LoadTargetSystemFigure();
            InitializeButtonImage(mTaskMappingButton, Images.Mapping_Map);
            InitializeButtonImage(deleteTaskMappingButton, Images.Mapping_Delete);
            InitializeButtonImage(mUpdateOnlineDataButton, Images.Refresh);
            InitializeButtonImage(mHistoryButton, Images.TargetSystem_History);

            // Forces a repaint so values reloaded after an undo appear at once.
            this.Refresh();
        }

        private void LoadTargetSystemFigure() {
            Bitmap targetSystemArt = Images.Device_TwinCAT_SafetyPLC;
            // Redraws the device picture at the picture box size so it is scaled with bicubic
            // filtering rather than by the control.
            Bitmap bitmap = new Bitmap(mPictureBox.Width, mPictureBox.Height);
            // The Graphics object is disposed by hand below. The bitmap stays alive because the
            // picture box keeps showing it.
            Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(targetSystemArt, 0, 0, mPictureBox.Width, mPictureBox.Height);
            graphics.Dispose();

            mPictureBox.Image = bitmap;
        }

        /// <summary>
        /// Each button gets its own list holding one image, so ImageIndex 0 always refers to img.
        /// </summary>
        private void InitializeButtonImage(Button b, Image img) {
            ImageList list = new ImageList();
            // Leaves a 3 px margin on each side. A 22x22 button gets a 16x16 image.
            list.ImageSize = new Size(b.Width - 6, b.Height - 6);
            list.Images.Add(img);
            b.ImageList = list;
            b.ImageIndex = 0;
            b.ImageAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// The combo box is disabled in InitializeComponent, so this filter only takes effect if it
        /// is enabled.
        /// </summary>
        void mTargetSystemCombobox_KeyUp(object sender, KeyEventArgs e) {
            // Swallows every key except Up and Down so the entry can only be moved with the arrow
            // keys.
            if ((e.KeyData != Keys.Down) && (e.KeyData != Keys.Up)) {  //allow to arrow keys to scroll targetsystem combo box 
                e.Handled = true;
            } else {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Typed input is kept to digits and control characters such as Backspace, so that
        /// RefreshTscEdit can convert the text with Convert.ToInt32.
        /// </summary>
        void mVersionNumberTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar)) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This applies the same digit filter as the version box, which FsoeAddress parsing in
        /// RefreshTscEdit relies on for typed text.
        /// </summary>
        void mFsoeAddTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar)) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only marks the page dirty. The new text reaches EditTsc only when RefreshTscEdit runs.
        /// </summary>
        private void mVersionNumberTextBox_TextChanged(object sender, EventArgs e) {
            mFather.SetDirty(true);
        }

        private void mFsoeAddTextBox_TextChanged(object sender, EventArgs e) {
            this.mFather.SetDirty(true);
        }

        private void mTargetSystemCombobox_SelectedValueChanged(object sender, EventArgs e) {
            this.mTargetSystemCombobox.SelectedIndex = 1;
        }

        /// <summary>
        /// Only sets the dirty flag. The check states are copied into EditTsc by RefreshTscEdit,
        /// not here.
        /// </summary>
        private void mMapCRCCheckBox_CheckedChanged(object sender, EventArgs e) {
            mFather.SetDirty(true);
        }

        private void mMapIdentifiactionNumberCheckBox_CheckedChanged(object sender, EventArgs e) {
            mFather.SetDirty(true);
        }

        private void mTaskMappingButton_Click(object sender, EventArgs e) {
            // The hierarchy is cast to ITcSysManager5 for the dialog helper, so another type
            // throws InvalidCastException here.
            var projectManager = this.mProjectNode.GetSysManagerHierarchy();
            string taskName;
            int taskId;
            // The return value is ignored. A failed parse gives id -1, and the dialog then has
            // nothing to preselect.
            GetTaskNameAndTaskIdFromTaskTextBox(out taskName, out taskId);
            // Preselects the currently mapped task in the dialog. The id is -1 when the task text
            // holds no parseable id.
            MapPhysicalTerminalDialog physicalTerminalDialog = new MapPhysicalTerminalDialog(new MapPhysicalTerminalDialogSoftwareHelper((ITcSysManager5)projectManager) { ItemIdToSelect = taskId });

            // Any result other than OK leaves the page unchanged and not dirty.
            DialogResult physTerminalDlgResult = DialogHelper.ShowModal(this.mProjectNode.Site, physicalTerminalDialog);
            if (DialogResult.OK != physTerminalDlgResult) {
                return;
            }

            // After OK the page is marked dirty even if the dialog returns no selected node.
            mFather.SetDirty(true);

            if (physicalTerminalDialog.SelectedTerminalTreeNode != null) {
                // This writes the node name only. Without the "(0x...)" suffix, a later
                // RefreshTscEdit stores TaskId as -1.
                this.mTask.Text = physicalTerminalDialog.SelectedTerminalTreeNode.Name;
                // Enables the same two buttons that a load enables when the object id is known.
                this.deleteTaskMappingButton.Enabled = true;
                this.mUpdateOnlineDataButton.Enabled = true;
            }
        }

        /// <summary>
        /// TaskId is cleared on EditTsc right away. TaskName is cleared later, when RefreshTscEdit
        /// parses the not-available text into an empty name and id -1.
        /// </summary>
        private void mDeleteTaskMappingButton_Click(object sender, EventArgs e) {
            ((TargetSystemConfigTSafetyPLC)this.mFather.EditTsc).TaskId = -1;
            this.deleteTaskMappingButton.Enabled = false;
            this.mTask.Text = Resources.GeneralStrings_ValueNotAvailable;
            this.mTaskMappingButton.Enabled = true;
            this.mUpdateOnlineDataButton.Enabled = false;
            this.mFather.SetDirty(true);
        }

        private void mButton2_Click(object sender, EventArgs e) {
        }

        #region event methods
        /// <summary>
        /// An undo on the project node re-reads the stored configuration into the controls.
        /// </summary>
        private void mProjectNode_tscUndoPendingChange(object sender, EventArgs e) {
            ReloadInformation();
        }
        #endregion

        /// <summary>
        /// Runs on the Load event wired in InitializeComponent. The delays are in milliseconds, so
        /// the tip appears after 1 s and hides after 5 s. Both alias check boxes share one text.
        /// </summary>
        private void Load_PropertyPage(object sender, System.EventArgs e) {
            ToolTip connectionToolTip = new ToolTip();
            connectionToolTip.AutoPopDelay = 5000;
            connectionToolTip.InitialDelay = 1000;
            connectionToolTip.ReshowDelay = 500;
            connectionToolTip.ShowAlways = true;
            string toolTipText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_TakeOverAliasDeviceNameInProcessImage;
            connectionToolTip.SetToolTip(this.mConnectionInOutputsConfiguration, toolTipText);
            connectionToolTip.SetToolTip(this.mStandardInOutputsConfiguration, toolTipText);
        }

        /// <summary>
        /// Used by the undo handler. It re-runs the full load, including the button images and the
        /// picture.
        /// </summary>
        private void ReloadInformation() {
            InitializeComponentWithValues();
        }

        /// <summary>
        /// Called from Dispose after components are freed. It removes the undo handler the
        /// constructor attached.
        /// </summary>
        protected void OnDisposing(bool disposing) {
            this.mProjectNode.tscUndoPendingChange -= mProjectNode_tscUndoPendingChange;
        }

        #region helpers
        /// <summary>
        /// Parses the text written by InitializeComponentWithValues. "PlcTask (0x0000ABCD)" gives
        /// name "PlcTask" and id 0xABCD. The "- 1" drops the space before "(", and "+ 3" skips
        /// "(0x". Empty text, the not-available text, or no "(" yields an empty name, id -1 and
        /// false. If there is a "(" but no hex part, the method falls through to the same defaults.
        /// </summary>
        private bool GetTaskNameAndTaskIdFromTaskTextBox(out string taskName, out int taskId) {
            // Contains is used rather than equality, so any text holding the not-available string
            // counts as no task.
            if (!string.IsNullOrEmpty(this.mTask.Text) && !this.mTask.Text.Contains(Resources.GeneralStrings_ValueNotAvailable)) {
                // Only the last bracket pair is used. "A (x) (0x10)" gives the name "A (x)" and
                // the id 0x10, which is 16.
                int lastIndexOfLeftBracket = this.mTask.Text.LastIndexOf("(");
                int lastIndexOfRightBracket = this.mTask.Text.LastIndexOf(")");
                if (lastIndexOfLeftBracket >= 0) {
                    taskName = this.mTask.Text.Substring(0, lastIndexOfLeftBracket - 1);
                    if (lastIndexOfRightBracket > lastIndexOfLeftBracket + 3) {
                        string tshString = this.mTask.Text.Substring(lastIndexOfLeftBracket + 3, (lastIndexOfRightBracket - lastIndexOfLeftBracket - 3));
                        // Base-16 parsing takes up to eight hex digits, so FFFFFFFF comes back as
                        // -1. Non-hex text throws FormatException out of this method.
                        taskId = Convert.ToInt32(tshString, 16);
                        return true;
                    }
                }
            }
            taskName = string.Empty;
            taskId = -1;
            return false;
        }
        #endregion

        /// <summary>
        /// Copies the control state into the edit configuration. The task comes from parsing the
        /// mTask text, not from a stored field.
        /// </summary>
        public void RefreshTscEdit() {
            // Writes only into the page's edit copy. The stored configuration that the load reads
            // is not touched here.
            var tscEdit = (TargetSystemConfigTSafetyPLC)this.mFather.EditTsc;
            string taskName;
            int taskId;
            GetTaskNameAndTaskIdFromTaskTextBox(out taskName, out taskId);
            tscEdit.TaskName = taskName;
            tscEdit.TaskId = taskId;

            tscEdit.MapId = this.mMapIdentificationNumberCheckBox.Checked;
            tscEdit.MapProjectCrc = this.mMapCRCCheckBox.Checked;

            // Empty text is stored as -1, matching the -1 check that shows an empty box on load.
            if (!string.IsNullOrEmpty(this.mVersionNumberTextBox.Text)) {
                // Typed input is digits only, but a number above int.MaxValue throws
                // OverflowException out of RefreshTscEdit.
                tscEdit.VersionNumber = Convert.ToInt32(this.mVersionNumberTextBox.Text);
            } else {
                tscEdit.VersionNumber = -1;
            }
            if (!string.IsNullOrEmpty(this.mFsoeAddTextBox.Text)) {
                // The safe address takes the same path as the version number: empty becomes -1,
                // otherwise it is parsed as decimal.
                tscEdit.FsoeAddress = Convert.ToInt32(this.mFsoeAddTextBox.Text);
            } else {
                tscEdit.FsoeAddress = -1;
            }

            tscEdit.TakeOverSafetyAliasDeviceNamesInProcessImage = mConnectionInOutputsConfiguration.Checked;
            tscEdit.TakeOverStandardAliasDeviceNamesInProcessImage = mStandardInOutputsConfiguration.Checked;
        }

        /// <summary>
        /// The button is enabled on load only when the object id is known, and after a task is
        /// mapped.
        /// </summary>
        private void mUpdateOnlineDataButton_Click(object sender, EventArgs e) {
            UpdateSafetyPLCOnlineData();
        }

        /// <summary>
        /// Reads the project checksum from the running controller. The task's ADS port is taken
        /// from the AmsPort element of the task's tree item XML, and the device is reached at the
        /// target's AMS NetId on that port. Any exception leaves both the stored value and the
        /// displayed text as they were.
        /// </summary>
        private void UpdateSafetyPLCOnlineData() {
            try {
                var p = this.mProjectNode.GetSysManagerHierarchy();
                var tscSPLC = (TargetSystemConfigTSafetyPLC)this.mProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
                // Uses the TaskId of the stored configuration, so a mapping that has not been
                // applied yet is not used here.
                var treeitemXml = p.LookupTreeItemById(0, tscSPLC.TaskId).ProduceXml(true);
                var xDoc = new System.Xml.XmlDocument();
                xDoc.LoadXml(treeitemXml);
                var tpNode = xDoc.SelectSingleNode("/TreeItem/TaskDef/AmsPort/text()") as XmlText;
                // The XPath selects the text under TreeItem/TaskDef/AmsPort. A missing element
                // gives null and therefore an empty port string.
                string taskPort = (tpNode != null && tpNode.Value != null) ? tpNode.Value : string.Empty;
                // A missing or non-numeric port skips the read silently.
                if (taskPort != null && taskPort != string.Empty) {
                    int taskPortint;
                    if (Int32.TryParse(taskPort, out taskPortint)) {
                        // The AMS NetId is built from the target NetId text returned by the
                        // hierarchy, and the parsed AmsPort picks the task on that target.
                        var spLCNETID = new AmsNetId(p.GetTargetNetId());
                        // If Connect or Read throws, the catch below is reached before this value
                        // is stored or shown.
                        uint projectCRC = 0;
                        // The using blocks dispose the client and stream even when Connect or Read
                        // throws.
                        using (TcAdsClient adsClient = new TcAdsClient()) {
                            adsClient.Connect(spLCNETID, taskPortint);
                            using (var adsStr = new AdsStream(4)) {
                                // Reads 4 bytes with the object id as index group and 259 as index
                                // offset.
                                adsClient.Read((uint)tscSPLC.TargetSystemObjectId,
                                    259u,
                                    adsStr);
                                // BitConverter uses machine byte order, which is little-endian on
                                // the Windows targets this runs on.
                                projectCRC = BitConverter.ToUInt32((adsStr as MemoryStream).ToArray(), 0);
                            }
                            // Disconnects explicitly before the using block disposes the client.
                            adsClient.Disconnect();
                        }
                        // The cast only reinterprets the bits. A checksum above 0x7FFFFFFF is
                        // stored as a negative int, and the uint cast below restores it. The value
                        // can equal -40000 by chance, and then reads as not available on reload.
                        tscSPLC.OnlineProjectCRC = (int)projectCRC;
                        this.mProjectCRCTextBox.Text = "0x" + ((uint)tscSPLC.OnlineProjectCRC).ToString("X8");
                    }
                }
            } catch { }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is released only on the Dispose() path, following the standard dispose
            // pattern.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Called for both disposing and finalizing paths so the undo subscription is removed
            // before base disposal.
            this.OnDisposing(disposing);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.mTargetSystemCombobox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mFsoeAddTextBox = new System.Windows.Forms.TextBox();
            this.mVersionNumberTextBox = new System.Windows.Forms.TextBox();
            this.mIdentificationNumberTextBox = new System.Windows.Forms.TextBox();
            this.mMapCRCCheckBox = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.mMapIdentificationNumberCheckBox = new System.Windows.Forms.CheckBox();
            this.mInstanceNameTextBox = new System.Windows.Forms.TextBox();
            this.mProjectCRCTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.mHistoryButton = new System.Windows.Forms.Button();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            this.softwareVersionLabel = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.mTaskMappingButton = new System.Windows.Forms.Button();
            this.deleteTaskMappingButton = new System.Windows.Forms.Button();
            this.mTask = new System.Windows.Forms.TextBox();
            this.mUpdateOnlineDataButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.mStandardInOutputsConfiguration = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.mConnectionInOutputsConfiguration = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.label1.Location = new System.Drawing.Point(260, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Target System:";
            // 
            // mTargetSystemCombobox
            // 
            this.mTargetSystemCombobox.DropDownWidth = 174;
            this.mTargetSystemCombobox.Enabled = false;
            this.mTargetSystemCombobox.FormattingEnabled = true;
            this.mTargetSystemCombobox.Location = new System.Drawing.Point(375, 21);
            this.mTargetSystemCombobox.Name = "mTargetSystemCombobox";
            this.mTargetSystemCombobox.Size = new System.Drawing.Size(174, 21);
            this.mTargetSystemCombobox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.Location = new System.Drawing.Point(260, 219);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Safe Address:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Cursor = System.Windows.Forms.Cursors.Default;
            this.label3.Location = new System.Drawing.Point(260, 195);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Version Number:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.Location = new System.Drawing.Point(260, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Object Id:";
            // 
            // mFsoeAddTextBox
            // 
            this.mFsoeAddTextBox.Location = new System.Drawing.Point(375, 216);
            this.mFsoeAddTextBox.Name = "mFsoeAddTextBox";
            this.mFsoeAddTextBox.Size = new System.Drawing.Size(174, 20);
            this.mFsoeAddTextBox.TabIndex = 2;
            // 
            // mVersionNumberTextBox
            // 
            this.mVersionNumberTextBox.Location = new System.Drawing.Point(375, 191);
            this.mVersionNumberTextBox.Name = "mVersionNumberTextBox";
            this.mVersionNumberTextBox.Size = new System.Drawing.Size(149, 20);
            this.mVersionNumberTextBox.TabIndex = 3;
            // 
            // mIdentificationNumberTextBox
            // 
            this.mIdentificationNumberTextBox.Location = new System.Drawing.Point(375, 95);
            this.mIdentificationNumberTextBox.Name = "mIdentificationNumberTextBox";
            this.mIdentificationNumberTextBox.ReadOnly = true;
            this.mIdentificationNumberTextBox.Size = new System.Drawing.Size(174, 20);
            this.mIdentificationNumberTextBox.TabIndex = 8;
            // 
            // mMapCRCCheckBox
            // 
            this.mMapCRCCheckBox.AutoSize = true;
            this.mMapCRCCheckBox.Location = new System.Drawing.Point(534, 172);
            this.mMapCRCCheckBox.Name = "mMapCRCCheckBox";
            this.mMapCRCCheckBox.Size = new System.Drawing.Size(15, 14);
            this.mMapCRCCheckBox.TabIndex = 4;
            this.mMapCRCCheckBox.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.Location = new System.Drawing.Point(420, 172);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "Map Project CRC:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Cursor = System.Windows.Forms.Cursors.Default;
            this.label6.Location = new System.Drawing.Point(260, 172);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "Map Object Id:";
            // 
            // mMapIdentificationNumberCheckBox
            // 
            this.mMapIdentificationNumberCheckBox.AutoSize = true;
            this.mMapIdentificationNumberCheckBox.Location = new System.Drawing.Point(375, 172);
            this.mMapIdentificationNumberCheckBox.Name = "mMapIdentificationNumberCheckBox";
            this.mMapIdentificationNumberCheckBox.Size = new System.Drawing.Size(15, 14);
            this.mMapIdentificationNumberCheckBox.TabIndex = 5;
            this.mMapIdentificationNumberCheckBox.UseVisualStyleBackColor = true;
            // 
            // mInstanceNameTextBox
            // 
            this.mInstanceNameTextBox.Location = new System.Drawing.Point(375, 69);
            this.mInstanceNameTextBox.Name = "mInstanceNameTextBox";
            this.mInstanceNameTextBox.ReadOnly = true;
            this.mInstanceNameTextBox.Size = new System.Drawing.Size(174, 20);
            this.mInstanceNameTextBox.TabIndex = 6;
            // 
            // mProjectCRCTextBox
            // 
            this.mProjectCRCTextBox.Location = new System.Drawing.Point(375, 147);
            this.mProjectCRCTextBox.Name = "mProjectCRCTextBox";
            this.mProjectCRCTextBox.ReadOnly = true;
            this.mProjectCRCTextBox.Size = new System.Drawing.Size(149, 20);
            this.mProjectCRCTextBox.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Cursor = System.Windows.Forms.Cursors.Default;
            this.label9.Location = new System.Drawing.Point(260, 150);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(68, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Project CRC:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Cursor = System.Windows.Forms.Cursors.Default;
            this.label10.Location = new System.Drawing.Point(260, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "Object Name:";
            // 
            // softwareVersionLabel
            // 
            this.softwareVersionLabel.Location = new System.Drawing.Point(375, 121);
            this.softwareVersionLabel.Name = "softwareVersionLabel";
            this.softwareVersionLabel.ReadOnly = true;
            this.softwareVersionLabel.Size = new System.Drawing.Size(175, 20);
            this.softwareVersionLabel.TabIndex = 25;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Cursor = System.Windows.Forms.Cursors.Default;
            this.label7.Location = new System.Drawing.Point(260, 124);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(90, 13);
            this.label7.TabIndex = 26;
            this.label7.Text = "Software Version:";
            // 
            // mHistoryButton
            // 
            this.mHistoryButton.AutoSize = true;
            this.mHistoryButton.Enabled = false;
            this.mHistoryButton.Location = new System.Drawing.Point(527, 191);
            this.mHistoryButton.Name = "mHistoryButton";
            this.mHistoryButton.Size = new System.Drawing.Size(22, 22);
            this.mHistoryButton.TabIndex = 20;
            this.mHistoryButton.UseVisualStyleBackColor = true;
            this.mHistoryButton.Click += new System.EventHandler(this.mButton2_Click);
            // 
            // mPictureBox
            // 
            this.mPictureBox.Location = new System.Drawing.Point(26, 21);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(218, 261);
            this.mPictureBox.TabIndex = 2;
            this.mPictureBox.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(260, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(86, 13);
            this.label8.TabIndex = 34;
            this.label8.Text = "Append to Task:";
            // 
            // mTaskMappingButton
            // 
            this.mTaskMappingButton.AutoSize = true;
            this.mTaskMappingButton.Location = new System.Drawing.Point(503, 45);
            this.mTaskMappingButton.Name = "mTaskMappingButton";
            this.mTaskMappingButton.Size = new System.Drawing.Size(22, 22);
            this.mTaskMappingButton.TabIndex = 36;
            this.mTaskMappingButton.UseVisualStyleBackColor = true;
            // 
            // deleteTaskMappingButton
            // 
            this.deleteTaskMappingButton.AutoSize = true;
            this.deleteTaskMappingButton.Enabled = false;
            this.deleteTaskMappingButton.Location = new System.Drawing.Point(527, 45);
            this.deleteTaskMappingButton.Name = "deleteTaskMappingButton";
            this.deleteTaskMappingButton.Size = new System.Drawing.Size(22, 22);
            this.deleteTaskMappingButton.TabIndex = 37;
            this.deleteTaskMappingButton.UseVisualStyleBackColor = true;
            this.deleteTaskMappingButton.Click += new System.EventHandler(this.mDeleteTaskMappingButton_Click);
            // 
            // mTask
            // 
            this.mTask.Location = new System.Drawing.Point(375, 45);
            this.mTask.Name = "mTask";
            this.mTask.ReadOnly = true;
            this.mTask.Size = new System.Drawing.Size(120, 20);
            this.mTask.TabIndex = 38;
            // 
            // mUpdateOnlineDataButton
            // 
            this.mUpdateOnlineDataButton.AutoSize = true;
            this.mUpdateOnlineDataButton.Enabled = false;
            this.mUpdateOnlineDataButton.Location = new System.Drawing.Point(530, 145);
            this.mUpdateOnlineDataButton.Name = "mUpdateOnlineDataButton";
            this.mUpdateOnlineDataButton.Size = new System.Drawing.Size(22, 22);
            this.mUpdateOnlineDataButton.TabIndex = 39;
            this.mUpdateOnlineDataButton.UseVisualStyleBackColor = true;
            this.mUpdateOnlineDataButton.Click += new System.EventHandler(this.mUpdateOnlineDataButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Location = new System.Drawing.Point(572, 21);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 215);
            this.groupBox1.TabIndex = 40;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Process Image";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.mStandardInOutputsConfiguration);
            this.groupBox4.Location = new System.Drawing.Point(9, 108);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(212, 70);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "StandardInputs/Outputs";
            // 
            // mStandardInOutputsConfiguration
            // 
            this.mStandardInOutputsConfiguration.Location = new System.Drawing.Point(4, 18);
            this.mStandardInOutputsConfiguration.Margin = new System.Windows.Forms.Padding(2);
            this.mStandardInOutputsConfiguration.Name = "mStandardInOutputsConfiguration";
            this.mStandardInOutputsConfiguration.Size = new System.Drawing.Size(202, 50);
            this.mStandardInOutputsConfiguration.TabIndex = 0;
            this.mStandardInOutputsConfiguration.Text = "Take over Standard Alias Device names ";
            this.mStandardInOutputsConfiguration.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.mConnectionInOutputsConfiguration);
            this.groupBox3.Location = new System.Drawing.Point(9, 24);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(213, 80);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "ConnectionInputs/Outputs";
            // 
            // mConnectionInOutputsConfiguration
            // 
            this.mConnectionInOutputsConfiguration.Location = new System.Drawing.Point(3, 17);
            this.mConnectionInOutputsConfiguration.Margin = new System.Windows.Forms.Padding(2);
            this.mConnectionInOutputsConfiguration.Name = "mConnectionInOutputsConfiguration";
            this.mConnectionInOutputsConfiguration.Size = new System.Drawing.Size(209, 59);
            this.mConnectionInOutputsConfiguration.TabIndex = 0;
            this.mConnectionInOutputsConfiguration.Text = "Take over Safety Alias Device names (Connection Info Data names will also be adjus" +
    "ted) ";
            this.mConnectionInOutputsConfiguration.UseVisualStyleBackColor = true;
            // 
            // TSafetyPLCPropertyPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.mUpdateOnlineDataButton);
            this.Controls.Add(this.mTask);
            this.Controls.Add(this.deleteTaskMappingButton);
            this.Controls.Add(this.mTaskMappingButton);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.softwareVersionLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.mHistoryButton);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.mProjectCRCTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.mInstanceNameTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.mMapIdentificationNumberCheckBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.mMapCRCCheckBox);
            this.Controls.Add(this.mIdentificationNumberTextBox);
            this.Controls.Add(this.mVersionNumberTextBox);
            this.Controls.Add(this.mFsoeAddTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mPictureBox);
            this.Controls.Add(this.mTargetSystemCombobox);
            this.Controls.Add(this.label1);
            this.Name = "TSafetyPLCPropertyPageControl";
            this.Size = new System.Drawing.Size(826, 375);
            this.Load += new System.EventHandler(this.Load_PropertyPage);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Not assigned in InitializeComponent, so the check in Dispose finds it null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Disabled in the designer and filled with one fixed entry, so it serves only as display.
        /// </summary>
        private System.Windows.Forms.ComboBox mTargetSystemCombobox;
        private System.Windows.Forms.PictureBox mPictureBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Safe address entry. Empty text is stored as FsoeAddress -1.
        /// </summary>
        private System.Windows.Forms.TextBox mFsoeAddTextBox;
        /// <summary>
        /// Version number entry. Empty text is stored as VersionNumber -1.
        /// </summary>
        private System.Windows.Forms.TextBox mVersionNumberTextBox;
        private System.Windows.Forms.TextBox mIdentificationNumberTextBox;
        private System.Windows.Forms.CheckBox mMapCRCCheckBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox mMapIdentificationNumberCheckBox;
        private System.Windows.Forms.TextBox mInstanceNameTextBox;
        /// <summary>
        /// Shows the stored checksum on load and the value read from the device after a refresh.
        /// </summary>
        private System.Windows.Forms.TextBox mProjectCRCTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button mHistoryButton;
        /// <summary>
        /// Despite its name this is a read-only TextBox that shows the stored software version.
        /// </summary>
        private System.Windows.Forms.TextBox softwareVersionLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button mTaskMappingButton;
        private System.Windows.Forms.Button deleteTaskMappingButton;
        /// <summary>
        /// Read-only. Its text is the only place the mapped task name and id are kept between load
        /// and RefreshTscEdit.
        /// </summary>
        private System.Windows.Forms.TextBox mTask;
        /// <summary>
        /// Triggers the ADS checksum read and is enabled by the same rules as the delete button.
        /// </summary>
        private System.Windows.Forms.Button mUpdateOnlineDataButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// Standard alias take-over flag. It shares the dirty-only handler of mMapCRCCheckBox.
        /// </summary>
        private System.Windows.Forms.CheckBox mStandardInOutputsConfiguration;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// Safety alias take-over flag. It also uses the dirty-only handler of mMapCRCCheckBox.
        /// </summary>
        private System.Windows.Forms.CheckBox mConnectionInOutputsConfiguration;
    }
}
