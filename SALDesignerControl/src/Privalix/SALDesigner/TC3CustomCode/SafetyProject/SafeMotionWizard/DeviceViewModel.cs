/*
 * Presents one device model to the wizard's selection tree and grid. Each property reads and
 * writes straight through to the DeviceModel and raises a change only when the value differs. The
 * safe address and serial number each carry a flag saying whether they were read from the device:
 * a user edit clears it, and a successful read in TryGetOnlineValues sets it. IDataErrorInfo
 * validates those two values, and UpdateVisibility applies the tree's filter to this device.
 */
using System;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// One device of the wizard: its selection, backup/restore flag and the safe address, serial
    /// number and software version of its local logic, which can be read from the device.
    /// </summary>
    public class DeviceViewModel : INotifyPropertyChanged, IDataErrorInfo, IDeviceSelectionTreeItem
    {
        /// <summary>
        /// Starts visible, so the device shows until a filter hides it.
        /// </summary>
        private bool mIsVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceModel Device { get; private set; }

        public string Name { get { return Device.Name; } }

        public string AdditionalInfo { get { return Device.AdditionalInfo; } }

        public bool IsHiddenDevice { get { return Device.IsHiddenDevice; } }

        public bool IsSelected
        {
            get { return Device.IsSelected; }
            set
            {
                if (value != Device.IsSelected)
                {
                    Device.IsSelected = value;
                    // The flag lives on the DeviceModel, where the master assignment dialog
                    // selects devices by it.
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool BackupRestoreIsSelected
        {
            get { return Device.BackupRestoreIsSelected; }
            set
            {
                if (value != Device.BackupRestoreIsSelected)
                {
                    Device.BackupRestoreIsSelected = value;
                    OnPropertyChanged("BackupRestoreIsSelected");
                }
            }
        }

        public UInt32 SafeAddress
        {
            get { return Device.LocalSafeAddress; }
            set
            {
                // Setting the same value leaves the retrieved flag as it is.
                if (value != Device.LocalSafeAddress)
                {
                    Device.LocalSafeAddress = value;
                    // A typed-in address no longer counts as read from the device.
                    Device.LocalSafeAddressWasAutomaticallyRetrieved = false;
                    OnPropertyChanged("SafeAddress");
                }
            }
        }

        public UInt32? SerialNumber
        {
            get { return Device.LocalSerialNumber; }
            set
            {
                if (value != Device.LocalSerialNumber)
                {
                    Device.LocalSerialNumber = value;
                    // Likewise, a typed serial number, or null, no longer counts as read from the
                    // device.
                    Device.LocalSerialNumberWasAutomaticallyRetrieved = false;
                    OnPropertyChanged("SerialNumber");
                }
            }
        }

        /// <summary>
        /// Has no setter; within this class only TryGetOnlineValues changes it.
        /// </summary>
        public string SoftwareVersion { get { return Device.LocalSoftwareVersion; } }

        public bool UseProjectDefinedSafeAddressInFsoeConnection
        {
            get { return Device.UseProjectDefinedSafeAddressInFsoeConnection; }
            set
            {
                if (value != Device.UseProjectDefinedSafeAddressInFsoeConnection)
                {
                    Device.UseProjectDefinedSafeAddressInFsoeConnection = value;
                    OnPropertyChanged("UseProjectDefinedSafeAddressInFsoeConnection");
                }
            }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            private set
            {
                if (value != mIsVisible)
                {
                    mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public string Error
        {
            // The safe address error takes precedence; the result is null when both values are
            // valid.
            get { return this["SafeAddress"] ?? this["SerialNumber"]; }
        }

        /// <summary>
        /// An FSoE safe address is 1..65535.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Example: 0 and 70000 fail, while 1 and 65535 pass.
                if (columnName == "SafeAddress" && (Device.LocalSafeAddress == 0u || Device.LocalSafeAddress > 0xFFFFu))
                {
                    return Resources.SafeMotionWizard_InvalidSafeAddress;
                }
                // A missing serial number (null) is accepted; only an explicit zero is rejected.
                if (columnName == "SerialNumber" && Device.LocalSerialNumber.HasValue && Device.LocalSerialNumber.Value == 0u)
                {
                    return Resources.SafeMotionWizard_InvalidSerialNumber;
                }
                return null;
            }
        }

        internal DeviceViewModel(DeviceModel device)
        {
            Device = device;
        }

        /// <summary>
        /// Reads safe address, software version and serial number from the device; a value that
        /// cannot be read keeps what the device model holds.
        /// </summary>
        internal void TryGetOnlineValues()
        {
            // Only a positive result counts as read. Zero or a negative result leaves the stored
            // address and its flag unchanged.
            int safeAddress = Device.GetSafeAddress();
            if (safeAddress > 0)
            {
                Device.LocalSafeAddress = (UInt32)safeAddress;
                Device.LocalSafeAddressWasAutomaticallyRetrieved = true;
                OnPropertyChanged("SafeAddress");
            }

            string softwareVersion = Device.GetSoftwareVersion();
            // A null, empty or blank version counts as unread and keeps the stored one.
            if (!string.IsNullOrWhiteSpace(softwareVersion))
            {
                Device.LocalSoftwareVersion = softwareVersion;
                Device.LocalSoftwareVersionWasAutomaticallyRetrieved = true;
                OnPropertyChanged("SoftwareVersion");
            }

            UInt32? serialNumber = Device.GetSerialNumber();
            // Any returned value counts as read, zero included, which the indexer then reports as
            // invalid.
            if (serialNumber.HasValue)
            {
                Device.LocalSerialNumber = serialNumber;
                Device.LocalSerialNumberWasAutomaticallyRetrieved = true;
                OnPropertyChanged("SerialNumber");
            }
        }

        public void UpdateVisibility(Predicate<object> filter)
        {
            // A null filter shows every device. Otherwise the filter is given this view model, not
            // the device model.
            IsVisible = filter == null || filter(this);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
