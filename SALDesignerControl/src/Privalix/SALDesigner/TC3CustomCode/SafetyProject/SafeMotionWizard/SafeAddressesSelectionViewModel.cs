/*
 * Builds the device list for the safe motion wizard's safe address page from the wizard's selected
 * devices plus the target devices of each distinct master logic project they reference. The list
 * is rebuilt when the page becomes current and cleared when it stops being current. Each device
 * view model's PropertyChanged is subscribed when added and unsubscribed on clear. Page validity
 * is recomputed after each rebuild and on every device property change, using each device's
 * "SafeAddress" indexer value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Data;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    ///     This model contains the data and logic for the safe address selection page.
    /// </summary>
    public class SafeAddressesSelectionViewModel : HostWizardPageViewModelBase
    {
        #region Privates

        /// <summary>
        /// Source of the selected devices; read again on every rebuild.
        /// </summary>
        private SafeMotionWizard mWizard;

        private bool mIsValid;
        private ObservableCollection<DeviceViewModel> mDevices;
        /// <summary>
        /// Default view over mDevices, grouped by SystemManagerProject; items added to mDevices
        /// appear in it through the collection's change notifications.
        /// </summary>
        private ICollectionView mDevicesCollView;

        #endregion

        #region Public Properties

        public override bool IsValid
        {
            get { return mIsValid; }
            set
            {
                // Raises PropertyChanged only on an actual change.
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }

        /// <summary>
        ///     List of devices
        /// </summary>
        public ICollectionView Devices
        {
            get { return mDevicesCollView; }
            set
            {
                if (value != mDevicesCollView)
                {
                    mDevicesCollView = value;
                    OnPropertyChanged(nameof(Devices));
                }
            }
        }

        /// <summary>
        ///     Description of what is done on this page
        /// </summary>
        public string Description => string.Format(Resources.SafeMotionWizard_SafeAddressDescription, ":");

        /// <summary>
        /// Label for "use project defined safe address in FSoE connection" - checkbox.
        /// </summary>
        public string UseProjectDefinedSafeAddressInFsoeConnectionLabel => Resources.SafeMotionWizard_UseProjectDefinedSafeAddressInFsoeConnectionLabel;

        /// <summary>
        /// ToolTip for "use project defined safe address in FSoE connection" - checkbox.
        /// </summary>
        public string UseProjectDefinedSafeAddressInFsoeConnectionToolTip => Resources.SafeMotionWizard_UseProjectDefinedSafeAddressInFsoeConnectionToolTip;

        #endregion

        #region Constructors

        public SafeAddressesSelectionViewModel(SafeMotionWizard wizard)
        {
            DisplayName = Resources.SafeMotionWizard_SafeAddressDisplayName;

            mWizard = wizard;
            // Starting value only; UpdateDevices below recomputes it.
            IsValid = true;

            mDevices = new ObservableCollection<DeviceViewModel>();
            Devices = CollectionViewSource.GetDefaultView(mDevices);
            Devices.GroupDescriptions.Add(new PropertyGroupDescription("SystemManagerProject"));

            UpdateDevices();
        }

        #endregion

        #region Events

        protected override void OnPropertyChanged(string propertyName)
        {
            // Base first so other listeners get the notification before the list is rebuilt or
            // cleared.
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                // Rebuilding on entry picks up selection changes made on other pages; leaving the
                // page drops the items and their handlers.
                case "IsCurrentPage":
                    if (IsCurrentPage)
                    {
                        UpdateDevices();
                    }
                    else
                    {
                        ClearDevices();
                    }
                    break;
            }
        }

        #endregion

        #region Methods

        private void UpdateDevices()
        {
            // Clearing first keeps repeated calls from duplicating items and event subscriptions.
            ClearDevices();
            ReinitDevices();
        }

        private void ReinitDevices()
        {
            // A set, so a master logic project shared by several selected devices is processed
            // only once.
            var masterLogicProjects = new HashSet<ProjectModel>();

            var selectedDevices = mWizard.Devices.Where(d => d.IsSelected);
            foreach (var device in selectedDevices)
            {
                var deviceVm = new DeviceViewModel(device);
                deviceVm.PropertyChanged += DeviceViewModel_PropertyChanged;
                mDevices.Add(deviceVm);

                if (device.MasterLogicProject != null)
                {
                    masterLogicProjects.Add(device.MasterLogicProject);
                }
            }

            // read the global safe address of the master logic
            foreach (var lp in masterLogicProjects)
            {
                // Null means no project node, so no address was read; 0 means the node exists but
                // no positive address was found.
                uint? masterLogicSafeAddress = null;
                string masterLogicSoftwareVersion = null;
                if (lp.ProjectNode != null)
                {
                    masterLogicSafeAddress = 0;

                    // First multisetting id, or 0 when the list is null or empty.
                    int multiSettingId = lp.MultisettingIds != null && lp.MultisettingIds.Any() ? lp.MultisettingIds.FirstOrDefault() : 0;
                    // Ids above 1 take the address from the multisetting project data entry with
                    // that id, e.g. id 3 reads the entry whose Id is 3; ids 0 and 1 use the stored
                    // FsoeAddress, but only when it is positive.
                    if (1 < multiSettingId)
                    {
                        var msProjectData = lp.ProjectNode.MultiSettingHandler.GetMultiSetting(false).ProjectDataList.FirstOrDefault(p => multiSettingId == p.Id);
                        if (msProjectData.TargetSystem.SafeAddress.HasValue)
                        {
                            masterLogicSafeAddress = msProjectData.TargetSystem.SafeAddress.Value;
                        }

                    }
                    else if (0 < lp.ProjectNode.TargetSystemHandler.StoredTargetSystemConfig.FsoeAddress)
                    {
                        masterLogicSafeAddress = (uint)lp.ProjectNode.TargetSystemHandler.StoredTargetSystemConfig.FsoeAddress;
                    }
                    // The software version comes from the stored config in both branches.
                    masterLogicSoftwareVersion = lp.ProjectNode.TargetSystemHandler.StoredTargetSystemConfig.SoftwareVersion;
                }

                foreach (var td in lp.TargetDevices)
                {
                    if (masterLogicSafeAddress != null)
                    {
                        td.LocalSafeAddress = masterLogicSafeAddress.Value;
                    }
                    // True whenever a project node existed, even when the address written is 0.
                    td.LocalSafeAddressWasAutomaticallyRetrieved = masterLogicSafeAddress != null;
                    td.LocalSoftwareVersion = masterLogicSoftwareVersion;
                    // Based on the value just assigned, so a null or whitespace version is flagged
                    // as not retrieved.
                    td.LocalSoftwareVersionWasAutomaticallyRetrieved = !string.IsNullOrWhiteSpace(td.LocalSoftwareVersion);

                    var deviceVm = new DeviceViewModel(td);
                    deviceVm.PropertyChanged += DeviceViewModel_PropertyChanged;
                    mDevices.Add(deviceVm);
                }
            }

            // Online values are requested only when the address is 0 or the version or serial
            // number is null; e.g. address 5 with a version but no serial number still triggers
            // the request.
            foreach (var deviceVm in mDevices)
            {
                if (deviceVm.Device.LocalSafeAddress > 0u && deviceVm.Device.LocalSoftwareVersion != null && deviceVm.Device.LocalSerialNumber != null)
                {
                    continue;
                }
                deviceVm.TryGetOnlineValues();
            }
            UpdateIsValid();
        }

        private void ClearDevices()
        {
            foreach (var deviceVm in mDevices)
            {
                // Unsubscribing keeps removed view models from updating this page's validity.
                deviceVm.PropertyChanged -= DeviceViewModel_PropertyChanged;
            }
            mDevices.Clear();
        }

        private void DeviceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateIsValid();
        }

        private void UpdateIsValid()
        {
            // Valid only when every device's "SafeAddress" value is null or whitespace; with no
            // devices, All returns true, so an empty page is valid.
            IsValid = mDevices.All(d => string.IsNullOrWhiteSpace(d["SafeAddress"]));
        }

        #endregion
    }
}
