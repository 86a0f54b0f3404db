/*
 * A WPF window lists restore-link rows, passed in as RestoreLinksWrapper objects and bound through
 * a view model, and lets the user map each row to hardware or clear its link. A single click on a
 * row decides which of the Restore and Clear Link buttons are enabled. Restore or a double-click
 * runs MapPhysicalDevice, which asks the stored target system process image for a device or
 * mapping and writes the outcome into the row. Clear Link removes a row's link through the TwinCAT
 * system manager and resets the row's fields. Clearing a selection and every mapping attempt end
 * by refreshing the list so the edited rows show their new text.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    using TCatSysManagerLib;

    public partial class RestoreLinksDialog : Window
    {
        #region private fields

        /// <summary>
        /// Supplies the alias device directory and the stored target system configuration that
        /// mapping and clearing look up.
        /// </summary>
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// System manager used to remove existing variable links when a row is cleared.
        /// </summary>
        private ITcSysManager4 mSysManHierarchy;
        private RestoreLinksDialogViewModel mViewModel;
        private string mWindowTitle;
        private string mFinishButtonLabel;
        private string mClearLinkButtonLabel;
        private string mRestoreButtonLabel;
        #endregion
        #region public  properties

        public RestoreLinksDialogViewModel ViewModel
        {
            get { return this.mViewModel; }
        }

        public string WindowTitle
        {
            get
            {
                // A null backing field falls back to the resource string; the three button labels
                // below behave the same way.
                if (this.mWindowTitle == null)
                {
                    return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.RestoreDisplayLinkDialog_WindowTitle;
                }

                return this.mWindowTitle;
            }

            private set
            {
                this.mWindowTitle = value;
            }
        }

        public string FinishButtonLabel
        {
            get
            {
                if (this.mFinishButtonLabel == null)
                {
                    return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.RestoreDisplayLinkDialog_FinishButtonLabel;
                }

                return this.mFinishButtonLabel;
            }

            private set
            {
                this.mFinishButtonLabel = value;
            }
        }

        public string ClearLinkButtonLabel
        {
            get
            {
                if (this.mClearLinkButtonLabel == null)
                {
                    return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.RestoreDisplayLinkDialog_ClearLinkButtonLabel;
                }

                return this.mClearLinkButtonLabel;
            }

            private set
            {
                this.mClearLinkButtonLabel = value;
            }
        }

        public string RestoreButtonLabel
        {
            get
            {
                if (this.mRestoreButtonLabel == null)
                {
                    return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.RestoreDisplayLinkDialog_RestoreButtonLabel;
                }

                return this.mRestoreButtonLabel;
            }

            private set
            {
                this.mRestoreButtonLabel = value;
            }
        }

        #endregion

        #region constructor / destructor

        public RestoreLinksDialog(List<RestoreLinksWrapper> wrappers, SafetyProjectNode safetyProjectNode, ITcSysManager4 sysManHierarchy)
        {
            this.InitializeComponent();

            this.mSafetyProjectNode = safetyProjectNode;
            this.mSysManHierarchy = sysManHierarchy;
            this.mViewModel = new RestoreLinksDialogViewModel(wrappers);
            // Bindings in the window resolve against the view model, and the click handlers search
            // its collection for the selected row.
            this.DataContext = this.mViewModel;
        }
        #endregion

        #region event handlers
        private void ClearLink_Clicked(object sender, RoutedEventArgs e)
        {
            // When several rows are selected, only SelectedItem, the first selected row, is
            // cleared.
            if (this.ListViewRestoreLinks.SelectedItems.Count > 0)
            {
                var sel_linkWrapper = ((RestoreLinksWrapper)this.ListViewRestoreLinks.SelectedItem);
                // Matching with == finds the selected row in the view model's collection. A row
                // that is not in that collection is left unchanged, although the list is still
                // refreshed.
                var linkWrapper = ViewModel.RestoreLinksCollection.FirstOrDefault(x => x == sel_linkWrapper);

                if (linkWrapper != null)
                {
                    this.mRestoreButton.IsEnabled = false;
                    this.mClearLinkButton.IsEnabled = true;

                    // An ObjectId of zero marks a safety wrapper with no hardware link, so the
                    // unlink call on the system manager only runs for a wrapper that was mapped.
                    if (linkWrapper.ObjectId > 0)
                    {
                        this.mSysManHierarchy.UnlinkVariables(linkWrapper.SysManPath, linkWrapper.ObjectId.ToString());
                        // The alias device and the tree item the mapping set go too, so the
                        // safety mappings after the dialog do not map the device again.
                        linkWrapper.SafetyAliasDevice.ObjectId = 0;
                        linkWrapper.TreeItem = null;
                    }
                    // A mapped standard wrapper has a path: the links of its I/O's variable are
                    // removed, the ones that path lists.
                    else if (linkWrapper.RestoreLinksType == RestoreLinksTypeEnum.Standard && !string.IsNullOrEmpty(linkWrapper.SysManPath)
                        && this.mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage.GetPath(linkWrapper.IAliasDeviceIOstd, out string ioPath))
                    {
                        // If GetPath finds no path for the stored I/O, nothing is unlinked, but
                        // the row's id and text below are still reset.
                        this.mSysManHierarchy.UnlinkVariables(ioPath, string.Empty);
                    }

                    // This is reset for both row types, so clearing a safety row twice calls
                    // UnlinkVariables only the first time.
                    linkWrapper.ObjectId = 0;

                    // Used for clearing text in wrapper by resetting to initial value
                    linkWrapper.SysManPath = string.Empty;
                }

                this.ListViewRestoreLinks.Items.Refresh();
            }
        }

        private void Restore_Clicked(object sender, RoutedEventArgs e)
        {
            var linkWrapper = this.ListViewRestoreLinks.SelectedItem as RestoreLinksWrapper;
            // Restore starts disabled and is switched back on only for Safety or Standard rows. A
            // successful mapping then switches it off again, so it stays on only when
            // MapPhysicalDevice does not succeed.
            this.mRestoreButton.IsEnabled = false;

            if (linkWrapper != null)
            {
                if (linkWrapper.RestoreLinksType == RestoreLinksTypeEnum.Safety || linkWrapper.RestoreLinksType == RestoreLinksTypeEnum.Standard)
                {
                    this.mRestoreButton.IsEnabled = true;
                    this.MapPhysicalDevice(linkWrapper);
                }
            }
        }

        public void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = sender as ListViewItem;
            if (item != null)
            {
                var wrapper = item.DataContext as RestoreLinksWrapper;

                // A row opens mapping when its path is not N/A or when it is a Safety or Standard
                // row. For any other row type, MapPhysicalDevice changes nothing and only
                // refreshes the list.
                if (wrapper.SysManPath != "N/A" || (wrapper.RestoreLinksType == RestoreLinksTypeEnum.Safety || wrapper.RestoreLinksType == RestoreLinksTypeEnum.Standard))
                {
                    this.mRestoreButton.IsEnabled = true;

                    this.MapPhysicalDevice(wrapper);
                }
            }
        }

        public void ListViewItem_MouseClick(object sender, MouseButtonEventArgs e)
        {
            // With zero rows or several rows selected, the buttons keep their current state.
            if (this.ListViewRestoreLinks.SelectedItems.Count == 1)
            {
                var wrapper = this.ListViewRestoreLinks.SelectedItems[0] as RestoreLinksWrapper;

                this.mRestoreButton.IsEnabled = false;

                // Because N/A is not empty, both buttons end up disabled only for a row whose path
                // is exactly N/A and whose type is neither Safety nor Standard. A row with a null
                // or empty path enables both buttons.
                if (wrapper.SysManPath != "N/A" || (!string.IsNullOrEmpty(wrapper.SysManPath) && (wrapper.RestoreLinksType == RestoreLinksTypeEnum.Safety || wrapper.RestoreLinksType == RestoreLinksTypeEnum.Standard)))
                {
                    this.mRestoreButton.IsEnabled = true;
                    this.mClearLinkButton.IsEnabled = true;
                }
                else
                {
                    this.mClearLinkButton.IsEnabled = false;
                }
            }
        }

        #endregion

        #region protectedMethods

#pragma warning disable SA1204

        /// <summary>
        /// Method for opening a pop-up selection window for mapping input and output variables to specific physical device.
        /// </summary>
        /// <param name="linkWrapper">Variable which holds all of the parameters that define mapping.</param>
        protected void MapPhysicalDevice(RestoreLinksWrapper linkWrapper)
        {
            // Safety rows and Standard rows go through separate branches below; since a row has
            // one type, at most one branch runs per call.
            var target_hardware = this.mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
            ITcSmTreeItem physical = null;
            uint physicalDeviceObjId = 0x0;

            if (linkWrapper.RestoreLinksType == RestoreLinksTypeEnum.Safety)
            {
                // The alias device is fetched again from the directory by SdsId, so the row holds
                // the directory's current instance before hardware is chosen.
                AliasDevice aliasDevice = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(linkWrapper.SafetyAliasDevice.SdsId);
                linkWrapper.SafetyAliasDevice = (SafetyAliasDevice)aliasDevice;

                // On success, the chosen device's object id is stored on both the alias device and
                // the row, and its tree path becomes the row text. ClearLink_Clicked later
                // reverses each of these changes.
                if (target_hardware.SelectTargetHardware(linkWrapper.SafetyAliasDevice, out physicalDeviceObjId, out physical) == true)
                {
                    linkWrapper.SafetyAliasDevice.ObjectId = physicalDeviceObjId;
                    linkWrapper.ObjectId = physicalDeviceObjId;
                    linkWrapper.SysManPath = physical.PathName;
                    linkWrapper.TreeItem = physical;

                    this.mClearLinkButton.IsEnabled = true;
                    this.mRestoreButton.IsEnabled = false;
                }
            }

            List<string> mappingSystemManagerOutputList = new List<string>();
            List<TCatSysManagerLib.ITcSmTreeItem> treeItems = new List<ITcSmTreeItem>();

            if (linkWrapper.RestoreLinksType == RestoreLinksTypeEnum.Standard)
            {
                // The matching I/O is looked up in the directory's current alias device by
                // comparing six fields with the I/O stored on the row: message bit offset,
                // direction, safety type, data bit offset, data type and function id.
                var iao = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(linkWrapper.IAliasDeviceIOstd.AliasDevice.SdsId).IOs.FirstOrDefault(io => io.BitOffsMessage == linkWrapper.IAliasDeviceIOstd.BitOffsMessage &&
                    io.Direction == linkWrapper.IAliasDeviceIOstd.Direction && io.SafetyType == linkWrapper.IAliasDeviceIOstd.SafetyType && io.BitOffsData == linkWrapper.IAliasDeviceIOstd.BitOffsData &&
                    io.DataType == linkWrapper.IAliasDeviceIOstd.DataType && io.FunctionId == linkWrapper.IAliasDeviceIOstd.FunctionId);
                if (target_hardware.CreateMapping(iao, out mappingSystemManagerOutputList, out treeItems))
                {
                    // Each system manager output becomes one line of the row text, so two outputs
                    // show as two lines.
                    linkWrapper.SysManPath = string.Join("\n", mappingSystemManagerOutputList.ToArray());
                    // The I/O whose variable was linked, so a later clear can unlink it.
                    linkWrapper.IAliasDeviceIOstd = iao;

                    this.mClearLinkButton.IsEnabled = true;
                    this.mRestoreButton.IsEnabled = false;
                }
            }

            // This runs whether or not a mapping succeeded, so the list shows the row's current
            // fields either way.
            this.ListViewRestoreLinks.Items.Refresh();
        }

#pragma warning restore SA1204

        #endregion
    }
}
