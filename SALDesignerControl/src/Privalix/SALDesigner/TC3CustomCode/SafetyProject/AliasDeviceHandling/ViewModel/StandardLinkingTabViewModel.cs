namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

    /// <summary>
    /// Provides a StandardLinkingTabViewModel.
    /// </summary>
    public class StandardLinkingTabViewModel : AliasDeviceTabViewModel
    {
        private StandardAliasDevice mAliasDevice;

        private DelegateCommand mLinkCmd;
        private DelegateCommand mRefreshLinkedToCmd;

        private ObservableCollection<LinkingModeComboBoxItem> mLinkingModes;

        private bool mIsDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardLinkingTabViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="aliasDevice"><see cref="StandardAliasDevice"/> The AliasDevice to edit.</param>
        public StandardLinkingTabViewModel(AliasDeviceViewModel parentViewModel, StandardAliasDevice aliasDevice)
            : base(parentViewModel)
        {
            this.TabName = Resources.AliasDeviceEditor_LinkingTabName;
            this.TabType = AliasDeviceViewModelTabType.LinkingTab;

            this.mAliasDevice = aliasDevice;
            // create command

            this.mLinkCmd = new DelegateCommand(
                (object param) => { this.Link(); },
                (object param) => { return this.CanLink(); });

            this.mRefreshLinkedToCmd = new DelegateCommand(
                (object param) => { this.RefreshLinkedTo(); },
                (object param) => { return this.CanRefreshLinkedTo(); });

            // Check target-system after save
            if ((this.mAliasDevice != null) &&
                (this.mAliasDevice.AliasDeviceDirectory != null) &&
                (this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode != null) &&
                (this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler != null))
            {
                // The handler is removed again in Dispose, and only through the same null-checked
                // path.
                this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.Saved += this.TargetSystemHandler_Saved;
            }
        }

        /// <summary>
        /// Gets the Name of the Channel-Connector.
        /// </summary>
        public string FullNameLabel
        {
            get { return Resources.AliasDeviceEditor_FullNameLabel; }
        }

        /// <summary>
        /// Gets the Full-Path name of the Connector of the Channel of the Alias-Device.
        /// </summary>
        public string FullName
        {
            get
            {
                string FullName = Resources.GeneralStrings_ValueNotAvailable;

                ITargetSystemProcessImage driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

                if (driver == null)
                {
                    return FullName;
                }

                // A path can be shown only when the device has exactly one IO; zero or several IOs
                // show the not-available text.
                if ((this.mAliasDevice.IOs == null) || (this.mAliasDevice.IOs.Count != 1))
                {
                    return FullName;
                }

                string full;
                if (driver.GetPath(this.mAliasDevice.IOs[0], out full))
                {
                    FullName = full;
                }

                return FullName;
            }
        }

        /// <summary>
        /// Gets the label for the name.
        /// </summary>
        public virtual string NameLabel
        {
            get { return Resources.GeneralStrings_Name_Colon; }
        }

        /// <summary>
        /// Gets the Name of the Channel-Connector.
        /// </summary>
        public virtual string Name
        {
            get
            {
                string name = null;
                var driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                bool success = (driver != null) && driver.GetName(this.mAliasDevice, out name);
                return success ? name : Resources.GeneralStrings_ValueNotAvailable;
            }
        }

        /// <summary>
        /// Gets the command which should be invoked when the 'Link' button is pressed.
        /// </summary>
        public ICommand LinkCmd
        {
            get { return this.mLinkCmd; }
        }

        /// <summary>
        /// Gets the tooltip of the 'Link' button.
        /// </summary>
        public string LinkCmdTooltip
        {
            get { return Resources.AliasDeviceEditor_StandardLinkButtonTooltip; }
        }

        /// <summary>
        /// Gets the label for the 'Linking Mode'.
        /// </summary>
        public virtual string LinkingModeLabel
        {
            get { return Resources.AliasDeviceEditor_LinkingModeLabel; }
        }

        /// <summary>
        /// Gets all possible LinkingModes combo-box items.
        /// </summary>
        public virtual ObservableCollection<LinkingModeComboBoxItem> LinkingModes
        {
            get
            {
                if (this.mLinkingModes == null)
                {
                    var tmp = new List<LinkingModeComboBoxItem>();
                    // Items are created once, one per enum value; later reads only update
                    // IsEnabled, so the collection instance bound to the view stays the same.
                    foreach (LinkingModeEnum linkingMode in Enum.GetValues(typeof(LinkingModeEnum)).Cast<LinkingModeEnum>())
                    {
                        bool isEnabled = true;
                        var newComboBoxItem = new LinkingModeComboBoxItem(linkingMode, linkingMode.ToString(), isEnabled);
                        tmp.Add(newComboBoxItem);
                    }

                    this.mLinkingModes = new ObservableCollection<LinkingModeComboBoxItem>(tmp);
                }

                foreach (var linkingMode in Enum.GetValues(typeof(LinkingModeEnum)).Cast<LinkingModeEnum>())
                {
                    var currItem = this.mLinkingModes.FirstOrDefault(i => i.Value == linkingMode);
                    if (currItem != null)
                    {
                        currItem.IsEnabled = this.GetLinkingModesEnabledState(linkingMode);
                    }
                }

                return this.mLinkingModes;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected 'Linking Mode'.
        /// </summary>
        public virtual LinkingModeEnum LinkingMode
        {
            get
            {
                return this.mAliasDevice.LinkingMode;
            }

            set
            {
                // Check if relevant property changed.
                if (value == this.mAliasDevice.LinkingMode)
                {
                    return;
                }

                if (!this.CanChange())
                {
                    return;
                }

                // Update internal LinkingMode.
                this.mAliasDevice.LinkingMode = value;

                this.OnPropertyChanged("LinkingMode");
                // LinkCmd is notified alongside IsLinkingModeNotLocal because the enabled state of
                // the link commands depends on the mode.
                this.OnPropertyChanged("IsLinkingModeNotLocal", "LinkCmd");
                this.OnChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the link-mode is not local.
        /// </summary>
        public bool IsLinkingModeNotLocal
        {
            get
            {
                return this.LinkingMode != LinkingModeEnum.Local;
            }
        }

        /// <summary>
        /// Gets the label for the LinkedToString.
        /// </summary>
        public string LinkedToLabel
        {
            get { return Resources.AliasDeviceEditor_LinkedToLabel; }
        }

        /// <summary>
        /// Gets a string for the LinkedTo-Textbox representing the currently linked outputs of the KL or EK1960 bus terminal respectivly.
        /// </summary>
        public string LinkedTo
        {
            get
            {
                string text = Resources.GeneralStrings_ValueNotAvailable;

                var driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

                if (driver == null)
                {
                    return text;
                }

                if ((this.mAliasDevice.IOs == null) || (this.mAliasDevice.IOs.Count != 1))
                {
                    return text;
                }

                List<string> linkedTo;
                if (driver.GetLinkedToPaths(this.mAliasDevice.IOs[0], out linkedTo))
                {
                    text = this.GetLinkedToText(linkedTo);
                }

                return text;
            }
        }

        /// <summary>
        /// Gets the command to refresh the LinkedTo Text.
        /// </summary>
        public ICommand RefreshLinkedToCmd
        {
            get { return this.mRefreshLinkedToCmd; }
        }

        /// <summary>
        /// Gets the tooltip of the 'Link' button.
        /// </summary>
        public string RefreshLinkedToTooltip
        {
            get { return Resources.AliasDeviceEditor_RefreshLinkedToTooltip; }
        }

        /// <summary>
        /// Handles the Saved event of the TargetSystemHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TargetSystemConfigSavedEventArgs"/> instance containing the event data.</param>
        private void TargetSystemHandler_Saved(object sender, TargetSystemConfigSavedEventArgs e)
        {
            this.CompleteRefresh();
        }

        /// <summary>
        /// Indicates if the Channel can create a new Link to a connector of the EtherCAT Terminal or Cx.
        /// </summary>
        /// <returns>True if the Channel can be linked.</returns>
        private bool CanLink()
        {
            var driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            // Linking needs enabled tabs, a process image and exactly one IO that the driver can
            // map.
            return this.AliasDeviceViewModel.AreTabsEnabled
                   && (driver != null)
                   && (this.mAliasDevice.IOs != null)
                   && (this.mAliasDevice.IOs.Count == 1)
                   && driver.CanCreateMapping(this.mAliasDevice.IOs[0]);
        }

        /// <summary>
        /// Creates a new Link to a connector of the EtherCAT terminal or Cx.
        /// </summary>
        private void Link()
        {
            if (this.CanLink() == false)
            {
                return;
            }

            var ios = this.mAliasDevice.IOs;
            var driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

            List<string> linkedPaths;
            List<TCatSysManagerLib.ITcSmTreeItem> linkedItems;
            // The returned paths and items are not used; LinkedTo is reread from the driver after
            // the notification.
            driver.CreateMapping(ios[0], out linkedPaths, out linkedItems);
            this.OnPropertyChanged("LinkedTo");
        }

        /// <summary>
        /// Indicates if the 'LinkedTo' text field can be Refreshed.
        /// </summary>
        /// <returns>True if Key can be refreshed.</returns>
        private bool CanRefreshLinkedTo()
        {
            var driver = this.mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            // Same as CanLink, but additionally refused in Local linking mode.
            return this.AliasDeviceViewModel.AreTabsEnabled
                   && this.IsLinkingModeNotLocal
                   && (driver != null)
                   && (this.mAliasDevice.IOs != null)
                   && (this.mAliasDevice.IOs.Count == 1)
                   && driver.CanCreateMapping(this.mAliasDevice.IOs[0]);
        }


        /// <summary>
        /// Refreshes 'LinkedTo' Text.
        /// </summary>
        private void RefreshLinkedTo()
        {
            this.OnPropertyChanged("LinkedTo");
        }

        /// <summary>
        /// Extracts a user friendly text for the connectors linked to by an alias device
        /// </summary>
        /// <param name="linkedToPaths">list of all pathes which should be merged into a common text</param>
        /// <returns>resulting text</returns>
        private string GetLinkedToText(List<string> linkedToPaths)
        {
            // no items inside list --> empty text
            if ((linkedToPaths == null) || (linkedToPaths.Count == 0))
            {
                return string.Empty;
            }

            // one item inside list --> return item itself
            if (linkedToPaths.Count == 1)
            {
                return linkedToPaths[0];
            }

            // remove empty entries in list
            var realEntries = linkedToPaths.Where(p => !string.IsNullOrWhiteSpace(p));

            // after clean up, no entries --> return empty string
            if (realEntries.Count() == 0)
            {
                return string.Empty;
            }

            // after clean up only one --> return single one
            if (realEntries.Count() == 1)
            {
                return realEntries.First();
            }

            // more than one entry --> generate text
            StringBuilder text = new StringBuilder();
            bool firstItem = false;
            foreach (var item in realEntries)
            {
                // Only the last segment after '^' or tab is shown; for example "A^B^C" yields "C",
                // and joined entries read "C, F".
                var strArr = item.Split(new char[] { '^', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (strArr.Length == 0)
                {
                    continue;
                }

                if (firstItem)
                {
                    text.Append(", ");
                }

                text.Append(strArr.Last());
                firstItem = true;
            }

            return text.ToString();
        }


        /// <summary>
        /// Gets the enabled state for the given LinkingMode.
        /// </summary>
        /// <param name="linkingMode">The linkingMode to get the enabled state from.</param>
        /// <returns>The enabled state.</returns>
        protected virtual bool GetLinkingModesEnabledState(LinkingModeEnum linkingMode)
        {
            bool isEnabled = false;

            switch (linkingMode)
            {
                case LinkingModeEnum.Automatic:
                    // Automatic mode can never be selected from this tab.
                    isEnabled = false;
                    break;

                case LinkingModeEnum.Manual:
                    isEnabled = true;
                    break;

                case LinkingModeEnum.Local:
                    isEnabled = this.GetSupportsTargetSystemThisAsLocal();
                    break;
            }

            return isEnabled;
        }

        /// <summary>
        /// Checks if the actual target system supports configurations as local.
        /// </summary>
        /// <returns>True if the target system actual target system supports configurations as local.</returns>
        protected bool GetSupportsTargetSystemThisAsLocal()
        {
            // No target device config available --> cannot work, so false
            if (this.mAliasDevice.AliasDeviceDirectory == null)
            {
                return false;
            }

            if (this.mAliasDevice.AliasDeviceDirectory.TargetSystemConfig == null)
            {
                return false;
            }

            if (this.mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations == null)
            {
                return false;
            }

            return this.mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(this.mAliasDevice.Type);
        }

        /// <summary>
        /// Refreshes bindings if the alias has changed.
        /// </summary>
        /// <param name="aliasDevice">The alias.</param>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // The replacement device must have exactly the same runtime type as the current one.
            if (aliasDevice.GetType() != this.mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", this.mAliasDevice.GetType().Name));
            }

            this.mAliasDevice = (StandardAliasDevice)aliasDevice;
        }

        /// <summary>
        /// Called in the dispose procedure. Event handler detaching happens here.
        /// </summary>
        /// <param name="disposing">If false, disposed resources are ignored.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!this.mIsDisposed)
                {
                    if (disposing)
                    {
                        if (this.mLinkCmd != null)
                        {
                            this.mLinkCmd.Dispose();
                            this.mLinkCmd = null;
                        }

                        if (this.mRefreshLinkedToCmd != null)
                        {
                            this.mRefreshLinkedToCmd.Dispose();
                            this.mRefreshLinkedToCmd = null;
                        }

                        // The Saved handler is detached before mAliasDevice is cleared; otherwise
                        // the handler could no longer be reached for removal.
                        if ((this.mAliasDevice != null) &&
                            (this.mAliasDevice.AliasDeviceDirectory != null) &&
                            (this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode != null) &&
                            (this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler != null))
                        {
                            this.mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.Saved -= this.TargetSystemHandler_Saved;
                        }

                        if (this.mAliasDevice != null)
                        {
                            this.mAliasDevice = null;
                        }
                    }

                    this.mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
