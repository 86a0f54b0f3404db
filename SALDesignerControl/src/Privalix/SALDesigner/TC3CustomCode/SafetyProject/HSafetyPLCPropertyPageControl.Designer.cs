namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    partial class HSafetyPLCPropertyPageControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            OnDisposing(disposing);
            base.Dispose(disposing);
        }


        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.mTargetSystemCombobox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mFsoeAddTextBox = new System.Windows.Forms.TextBox();
            this.mVersionNumberTextBox = new System.Windows.Forms.TextBox();
            this.mSerialNumberTextBox = new System.Windows.Forms.TextBox();
            this.mMapCRCCheckBox = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.mMapSerialNumberCheckBox = new System.Windows.Forms.CheckBox();
            this.mChosenTerminalTextBox = new System.Windows.Forms.TextBox();
            this.mDipSwitchAddTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.mProjectCRCTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.softwareVersionLabel = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.deleteMappingButton = new System.Windows.Forms.Button();
            this.mBMapTargetSystemButton = new System.Windows.Forms.Button();
            this.mUpdateOnlineDataButton = new System.Windows.Forms.Button();
            this.WriteFSoEFromDipButton = new System.Windows.Forms.Button();
            this.mHistoryButton = new System.Windows.Forms.Button();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            this.mCBIsExternalDevice = new System.Windows.Forms.CheckBox();
            this.mTBAmsNetId = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.mTBAmsPort = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.mStandardInOutputsConfiguration = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.mConnectionInOutputsConfiguration = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mConnectionInfoDataConfiguration = new System.Windows.Forms.CheckBox();
            this.mMainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mAddressSwitches = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.Controls.AddressSwitches();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.mMainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.label1.Location = new System.Drawing.Point(3, 1);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Target System:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mTargetSystemCombobox
            // 
            this.mTargetSystemCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mTargetSystemCombobox, 4);
            this.mTargetSystemCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mTargetSystemCombobox.FormattingEnabled = true;
            this.mTargetSystemCombobox.Location = new System.Drawing.Point(118, 1);
            this.mTargetSystemCombobox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mTargetSystemCombobox.MinimumSize = new System.Drawing.Size(174, 0);
            this.mTargetSystemCombobox.Name = "mTargetSystemCombobox";
            this.mTargetSystemCombobox.Size = new System.Drawing.Size(178, 21);
            this.mTargetSystemCombobox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.Location = new System.Drawing.Point(3, 179);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "Safe Address:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Cursor = System.Windows.Forms.Cursors.Default;
            this.label3.Location = new System.Drawing.Point(3, 156);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 20);
            this.label3.TabIndex = 17;
            this.label3.Text = "Version Number:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.Location = new System.Drawing.Point(3, 90);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 20);
            this.label4.TabIndex = 9;
            this.label4.Text = "Serial Number:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFsoeAddTextBox
            // 
            this.mFsoeAddTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mFsoeAddTextBox, 4);
            this.mFsoeAddTextBox.Location = new System.Drawing.Point(118, 180);
            this.mFsoeAddTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mFsoeAddTextBox.Name = "mFsoeAddTextBox";
            this.mFsoeAddTextBox.Size = new System.Drawing.Size(178, 20);
            this.mFsoeAddTextBox.TabIndex = 21;
            // 
            // mVersionNumberTextBox
            // 
            this.mMainTableLayoutPanel.SetColumnSpan(this.mVersionNumberTextBox, 3);
            this.mVersionNumberTextBox.Location = new System.Drawing.Point(118, 157);
            this.mVersionNumberTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mVersionNumberTextBox.Name = "mVersionNumberTextBox";
            this.mVersionNumberTextBox.Size = new System.Drawing.Size(149, 20);
            this.mVersionNumberTextBox.TabIndex = 18;
            // 
            // mSerialNumberTextBox
            // 
            this.mSerialNumberTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mSerialNumberTextBox, 4);
            this.mSerialNumberTextBox.Location = new System.Drawing.Point(118, 91);
            this.mSerialNumberTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mSerialNumberTextBox.Name = "mSerialNumberTextBox";
            this.mSerialNumberTextBox.ReadOnly = true;
            this.mSerialNumberTextBox.Size = new System.Drawing.Size(178, 20);
            this.mSerialNumberTextBox.TabIndex = 10;
            // 
            // mMapCRCCheckBox
            // 
            this.mMapCRCCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMapCRCCheckBox.AutoSize = true;
            this.mMapCRCCheckBox.Location = new System.Drawing.Point(282, 138);
            this.mMapCRCCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
            this.mMapCRCCheckBox.Name = "mMapCRCCheckBox";
            this.mMapCRCCheckBox.Size = new System.Drawing.Size(15, 14);
            this.mMapCRCCheckBox.TabIndex = 16;
            this.mMapCRCCheckBox.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.mMainTableLayoutPanel.SetColumnSpan(this.label5, 2);
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.Location = new System.Drawing.Point(179, 137);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 15);
            this.label5.TabIndex = 15;
            this.label5.Text = "Map Project CRC:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Cursor = System.Windows.Forms.Cursors.Default;
            this.label6.Location = new System.Drawing.Point(3, 137);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 13;
            this.label6.Text = "Map Serial Number:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMapSerialNumberCheckBox
            // 
            this.mMapSerialNumberCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.mMapSerialNumberCheckBox.AutoSize = true;
            this.mMapSerialNumberCheckBox.Location = new System.Drawing.Point(118, 138);
            this.mMapSerialNumberCheckBox.Name = "mMapSerialNumberCheckBox";
            this.mMapSerialNumberCheckBox.Size = new System.Drawing.Size(15, 14);
            this.mMapSerialNumberCheckBox.TabIndex = 14;
            this.mMapSerialNumberCheckBox.UseVisualStyleBackColor = true;
            // 
            // mChosenTerminalTextBox
            // 
            this.mChosenTerminalTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mChosenTerminalTextBox, 2);
            this.mChosenTerminalTextBox.Location = new System.Drawing.Point(118, 25);
            this.mChosenTerminalTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mChosenTerminalTextBox.Name = "mChosenTerminalTextBox";
            this.mChosenTerminalTextBox.ReadOnly = true;
            this.mChosenTerminalTextBox.Size = new System.Drawing.Size(130, 20);
            this.mChosenTerminalTextBox.TabIndex = 3;
            // 
            // mDipSwitchAddTextBox
            // 
            this.mDipSwitchAddTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mDipSwitchAddTextBox, 2);
            this.mDipSwitchAddTextBox.Location = new System.Drawing.Point(118, 203);
            this.mDipSwitchAddTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mDipSwitchAddTextBox.Name = "mDipSwitchAddTextBox";
            this.mDipSwitchAddTextBox.ReadOnly = true;
            this.mDipSwitchAddTextBox.Size = new System.Drawing.Size(130, 20);
            this.mDipSwitchAddTextBox.TabIndex = 24;
            this.mDipSwitchAddTextBox.TextChanged += new System.EventHandler(this.mDipSwitchAddTextBox_TextChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Cursor = System.Windows.Forms.Cursors.Default;
            this.label8.Location = new System.Drawing.Point(3, 202);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(97, 21);
            this.label8.TabIndex = 23;
            this.label8.Text = "Hardware Address:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mProjectCRCTextBox
            // 
            this.mProjectCRCTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mProjectCRCTextBox, 4);
            this.mProjectCRCTextBox.Location = new System.Drawing.Point(118, 114);
            this.mProjectCRCTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mProjectCRCTextBox.Name = "mProjectCRCTextBox";
            this.mProjectCRCTextBox.ReadOnly = true;
            this.mProjectCRCTextBox.Size = new System.Drawing.Size(178, 20);
            this.mProjectCRCTextBox.TabIndex = 12;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Cursor = System.Windows.Forms.Cursors.Default;
            this.label9.Location = new System.Drawing.Point(3, 113);
            this.label9.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(68, 20);
            this.label9.TabIndex = 11;
            this.label9.Text = "Project CRC:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label10.AutoSize = true;
            this.label10.Cursor = System.Windows.Forms.Cursors.Default;
            this.label10.Location = new System.Drawing.Point(3, 24);
            this.label10.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 20);
            this.label10.TabIndex = 2;
            this.label10.Text = "Physical Device:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // softwareVersionLabel
            // 
            this.softwareVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.softwareVersionLabel, 4);
            this.softwareVersionLabel.Location = new System.Drawing.Point(118, 68);
            this.softwareVersionLabel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.softwareVersionLabel.Name = "softwareVersionLabel";
            this.softwareVersionLabel.ReadOnly = true;
            this.softwareVersionLabel.Size = new System.Drawing.Size(178, 20);
            this.softwareVersionLabel.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Cursor = System.Windows.Forms.Cursors.Default;
            this.label7.Location = new System.Drawing.Point(3, 67);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(90, 20);
            this.label7.TabIndex = 7;
            this.label7.Text = "Software Version:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label11.AutoSize = true;
            this.label11.Cursor = System.Windows.Forms.Cursors.Default;
            this.label11.Location = new System.Drawing.Point(3, 226);
            this.label11.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(76, 56);
            this.label11.TabIndex = 27;
            this.label11.Text = "Terminal View:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // deleteMappingButton
            // 
            this.deleteMappingButton.AutoSize = true;
            this.deleteMappingButton.Enabled = false;
            this.deleteMappingButton.Location = new System.Drawing.Point(275, 24);
            this.deleteMappingButton.Margin = new System.Windows.Forms.Padding(1, 1, 2, 0);
            this.deleteMappingButton.Name = "deleteMappingButton";
            this.deleteMappingButton.Size = new System.Drawing.Size(22, 22);
            this.deleteMappingButton.TabIndex = 5;
            this.deleteMappingButton.UseVisualStyleBackColor = true;
            this.deleteMappingButton.Click += new System.EventHandler(this.mDeleteMappingButton_Click);
            // 
            // mBMapTargetSystemButton
            // 
            this.mBMapTargetSystemButton.AutoSize = true;
            this.mBMapTargetSystemButton.Location = new System.Drawing.Point(252, 24);
            this.mBMapTargetSystemButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.mBMapTargetSystemButton.Name = "mBMapTargetSystemButton";
            this.mBMapTargetSystemButton.Size = new System.Drawing.Size(22, 22);
            this.mBMapTargetSystemButton.TabIndex = 4;
            this.mBMapTargetSystemButton.UseVisualStyleBackColor = true;
            this.mBMapTargetSystemButton.Click += new System.EventHandler(this.mBMapTargetSystemButton_Click_1);
            // 
            // mUpdateOnlineDataButton
            // 
            this.mUpdateOnlineDataButton.AutoSize = true;
            this.mUpdateOnlineDataButton.Enabled = false;
            this.mUpdateOnlineDataButton.Location = new System.Drawing.Point(252, 202);
            this.mUpdateOnlineDataButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.mUpdateOnlineDataButton.Name = "mUpdateOnlineDataButton";
            this.mUpdateOnlineDataButton.Size = new System.Drawing.Size(22, 22);
            this.mUpdateOnlineDataButton.TabIndex = 25;
            this.mUpdateOnlineDataButton.UseVisualStyleBackColor = true;
            this.mUpdateOnlineDataButton.Click += new System.EventHandler(this.mUpdateTerminalOnlineData_Click);
            // 
            // WriteFSoEFromDipButton
            // 
            this.WriteFSoEFromDipButton.AutoSize = true;
            this.WriteFSoEFromDipButton.Enabled = false;
            this.WriteFSoEFromDipButton.Location = new System.Drawing.Point(275, 202);
            this.WriteFSoEFromDipButton.Margin = new System.Windows.Forms.Padding(1, 1, 2, 1);
            this.WriteFSoEFromDipButton.Name = "WriteFSoEFromDipButton";
            this.WriteFSoEFromDipButton.Size = new System.Drawing.Size(22, 22);
            this.WriteFSoEFromDipButton.TabIndex = 26;
            this.WriteFSoEFromDipButton.UseVisualStyleBackColor = true;
            this.WriteFSoEFromDipButton.Click += new System.EventHandler(this.mWriteFSoEFromDipButton_Click);
            // 
            // mHistoryButton
            // 
            this.mHistoryButton.AutoSize = true;
            this.mHistoryButton.Enabled = false;
            this.mHistoryButton.Location = new System.Drawing.Point(275, 156);
            this.mHistoryButton.Margin = new System.Windows.Forms.Padding(1, 1, 2, 0);
            this.mHistoryButton.Name = "mHistoryButton";
            this.mHistoryButton.Size = new System.Drawing.Size(22, 22);
            this.mHistoryButton.TabIndex = 19;
            this.mHistoryButton.UseVisualStyleBackColor = true;
            this.mHistoryButton.Click += new System.EventHandler(this.mVersionHistory_Click);
            // 
            // mPictureBox
            // 
            this.mPictureBox.Location = new System.Drawing.Point(3, 21);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(189, 226);
            this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mPictureBox.TabIndex = 2;
            this.mPictureBox.TabStop = false;
            // 
            // mCBIsExternalDevice
            // 
            this.mCBIsExternalDevice.AutoSize = true;
            this.mMainTableLayoutPanel.SetColumnSpan(this.mCBIsExternalDevice, 4);
            this.mCBIsExternalDevice.Enabled = false;
            this.mCBIsExternalDevice.Location = new System.Drawing.Point(118, 48);
            this.mCBIsExternalDevice.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mCBIsExternalDevice.Name = "mCBIsExternalDevice";
            this.mCBIsExternalDevice.Size = new System.Drawing.Size(160, 17);
            this.mCBIsExternalDevice.TabIndex = 6;
            this.mCBIsExternalDevice.Text = "Device is an external device";
            this.mCBIsExternalDevice.UseVisualStyleBackColor = true;
            // 
            // mTBAmsNetId
            // 
            this.mTBAmsNetId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mTBAmsNetId, 4);
            this.mTBAmsNetId.Location = new System.Drawing.Point(118, 286);
            this.mTBAmsNetId.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mTBAmsNetId.Name = "mTBAmsNetId";
            this.mTBAmsNetId.ReadOnly = true;
            this.mTBAmsNetId.Size = new System.Drawing.Size(178, 20);
            this.mTBAmsNetId.TabIndex = 30;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label12.AutoSize = true;
            this.label12.Cursor = System.Windows.Forms.Cursors.Default;
            this.label12.Location = new System.Drawing.Point(3, 285);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 20);
            this.label12.TabIndex = 29;
            this.label12.Text = "AmsNetId:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mTBAmsPort
            // 
            this.mTBAmsPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMainTableLayoutPanel.SetColumnSpan(this.mTBAmsPort, 4);
            this.mTBAmsPort.Location = new System.Drawing.Point(118, 309);
            this.mTBAmsPort.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mTBAmsPort.Name = "mTBAmsPort";
            this.mTBAmsPort.ReadOnly = true;
            this.mTBAmsPort.Size = new System.Drawing.Size(178, 20);
            this.mTBAmsPort.TabIndex = 32;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label13.AutoSize = true;
            this.label13.Cursor = System.Windows.Forms.Cursors.Default;
            this.label13.Location = new System.Drawing.Point(3, 308);
            this.label13.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(49, 20);
            this.label13.TabIndex = 31;
            this.label13.Text = "AmsPort:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(317, 1);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.groupBox1.MinimumSize = new System.Drawing.Size(230, 265);
            this.groupBox1.Name = "groupBox1";
            this.mMainTableLayoutPanel.SetRowSpan(this.groupBox1, 14);
            this.groupBox1.Size = new System.Drawing.Size(230, 329);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TwinCAT System Manager Process Image";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.mStandardInOutputsConfiguration);
            this.groupBox4.Location = new System.Drawing.Point(9, 186);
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
            this.groupBox3.Location = new System.Drawing.Point(9, 102);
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
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mConnectionInfoDataConfiguration);
            this.groupBox2.Location = new System.Drawing.Point(9, 27);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(212, 70);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Connection Info Data";
            // 
            // mConnectionInfoDataConfiguration
            // 
            this.mConnectionInfoDataConfiguration.Location = new System.Drawing.Point(6, 19);
            this.mConnectionInfoDataConfiguration.Name = "mConnectionInfoDataConfiguration";
            this.mConnectionInfoDataConfiguration.Size = new System.Drawing.Size(200, 42);
            this.mConnectionInfoDataConfiguration.TabIndex = 0;
            this.mConnectionInfoDataConfiguration.Text = "Show Input/Output Data as byte array (old configuration)";
            this.mConnectionInfoDataConfiguration.UseVisualStyleBackColor = true;
            // 
            // mMainTableLayoutPanel
            // 
            this.mMainTableLayoutPanel.AutoSize = true;
            this.mMainTableLayoutPanel.ColumnCount = 7;
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.mMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mMainTableLayoutPanel.Controls.Add(this.mAddressSwitches, 1, 11);
            this.mMainTableLayoutPanel.Controls.Add(this.groupBox1, 6, 0);
            this.mMainTableLayoutPanel.Controls.Add(this.mTBAmsNetId, 1, 12);
            this.mMainTableLayoutPanel.Controls.Add(this.mTBAmsPort, 1, 13);
            this.mMainTableLayoutPanel.Controls.Add(this.label13, 0, 13);
            this.mMainTableLayoutPanel.Controls.Add(this.label12, 0, 12);
            this.mMainTableLayoutPanel.Controls.Add(this.mCBIsExternalDevice, 1, 2);
            this.mMainTableLayoutPanel.Controls.Add(this.deleteMappingButton, 4, 1);
            this.mMainTableLayoutPanel.Controls.Add(this.softwareVersionLabel, 1, 3);
            this.mMainTableLayoutPanel.Controls.Add(this.label7, 0, 3);
            this.mMainTableLayoutPanel.Controls.Add(this.label11, 0, 11);
            this.mMainTableLayoutPanel.Controls.Add(this.mBMapTargetSystemButton, 3, 1);
            this.mMainTableLayoutPanel.Controls.Add(this.WriteFSoEFromDipButton, 4, 10);
            this.mMainTableLayoutPanel.Controls.Add(this.mUpdateOnlineDataButton, 3, 10);
            this.mMainTableLayoutPanel.Controls.Add(this.mProjectCRCTextBox, 1, 5);
            this.mMainTableLayoutPanel.Controls.Add(this.label9, 0, 5);
            this.mMainTableLayoutPanel.Controls.Add(this.mDipSwitchAddTextBox, 1, 10);
            this.mMainTableLayoutPanel.Controls.Add(this.label10, 0, 1);
            this.mMainTableLayoutPanel.Controls.Add(this.label8, 0, 10);
            this.mMainTableLayoutPanel.Controls.Add(this.mHistoryButton, 4, 7);
            this.mMainTableLayoutPanel.Controls.Add(this.label6, 0, 6);
            this.mMainTableLayoutPanel.Controls.Add(this.mMapSerialNumberCheckBox, 1, 6);
            this.mMainTableLayoutPanel.Controls.Add(this.mFsoeAddTextBox, 1, 8);
            this.mMainTableLayoutPanel.Controls.Add(this.label2, 0, 8);
            this.mMainTableLayoutPanel.Controls.Add(this.label5, 2, 6);
            this.mMainTableLayoutPanel.Controls.Add(this.mVersionNumberTextBox, 1, 7);
            this.mMainTableLayoutPanel.Controls.Add(this.mMapCRCCheckBox, 4, 6);
            this.mMainTableLayoutPanel.Controls.Add(this.label3, 0, 7);
            this.mMainTableLayoutPanel.Controls.Add(this.mChosenTerminalTextBox, 1, 1);
            this.mMainTableLayoutPanel.Controls.Add(this.mSerialNumberTextBox, 1, 4);
            this.mMainTableLayoutPanel.Controls.Add(this.label4, 0, 4);
            this.mMainTableLayoutPanel.Controls.Add(this.label1, 0, 0);
            this.mMainTableLayoutPanel.Controls.Add(this.mTargetSystemCombobox, 1, 0);
            this.mMainTableLayoutPanel.Location = new System.Drawing.Point(205, 16);
            this.mMainTableLayoutPanel.MaximumSize = new System.Drawing.Size(550, 0);
            this.mMainTableLayoutPanel.Name = "mMainTableLayoutPanel";
            this.mMainTableLayoutPanel.RowCount = 14;
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mMainTableLayoutPanel.Size = new System.Drawing.Size(550, 330);
            this.mMainTableLayoutPanel.TabIndex = 0;
            // 
            // mAddressSwitches
            // 
            this.mAddressSwitches.AddressSwitchType = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.Controls.AddressSwitchType.DipSwitches_1_10;
            this.mMainTableLayoutPanel.SetColumnSpan(this.mAddressSwitches, 4);
            this.mAddressSwitches.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mAddressSwitches.Location = new System.Drawing.Point(118, 227);
            this.mAddressSwitches.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.mAddressSwitches.Name = "mAddressSwitches";
            this.mAddressSwitches.Size = new System.Drawing.Size(175, 56);
            this.mAddressSwitches.TabIndex = 28;
            this.mAddressSwitches.TabStop = false;
            this.mAddressSwitches.Text = "addressSwitches1";
            this.mAddressSwitches.Value = null;
            // 
            // HSafetyPLCPropertyPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.mMainTableLayoutPanel);
            this.Controls.Add(this.mPictureBox);
            this.Name = "HSafetyPLCPropertyPageControl";
            this.Size = new System.Drawing.Size(790, 398);
            this.Load += new System.EventHandler(this.Load_PropertyPage);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.mMainTableLayoutPanel.ResumeLayout(false);
            this.mMainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox mTargetSystemCombobox;

        private System.Windows.Forms.PictureBox mPictureBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox mFsoeAddTextBox;
        private System.Windows.Forms.TextBox mVersionNumberTextBox;
        private System.Windows.Forms.TextBox mSerialNumberTextBox;
        private System.Windows.Forms.CheckBox mMapCRCCheckBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox mMapSerialNumberCheckBox;
        private System.Windows.Forms.TextBox mChosenTerminalTextBox;
        private System.Windows.Forms.TextBox mDipSwitchAddTextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox mProjectCRCTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button mHistoryButton;
        private System.Windows.Forms.Button WriteFSoEFromDipButton;
        private System.Windows.Forms.Button mUpdateOnlineDataButton;
        private System.Windows.Forms.Button mBMapTargetSystemButton;
        private TargetSystemHandling.Controls.AddressSwitches mAddressSwitches;
        private System.Windows.Forms.TextBox softwareVersionLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button deleteMappingButton;
        private System.Windows.Forms.CheckBox mCBIsExternalDevice;
        private System.Windows.Forms.TextBox mTBAmsNetId;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox mTBAmsPort;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox mConnectionInfoDataConfiguration;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox mStandardInOutputsConfiguration;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox mConnectionInOutputsConfiguration;
        private System.Windows.Forms.TableLayoutPanel mMainTableLayoutPanel;
    }
}
