using System.ComponentModel;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CheckSafeAddresses
{
    /// <summary>
    /// One row of the check safe addresses window: the current safe address of the target system
    /// or of an alias device, the address read from the hardware and a proposed new address. Which
    /// of them is taken on OK is one choice of three: keep (none), the hardware address or the
    /// new address; editing the new address chooses it.
    /// </summary>
    internal class CheckSafeAddressesModelItem : INotifyPropertyChanged
    {
        private uint mNewSafeAddress;
        private bool mTakeNoneAddress;
        private bool mTakeHardwareAddress;
        private bool mTakeNewSafeAddress;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="currentSafeAddress">The safe address the project holds.</param>
        /// <param name="proposedSafeAddress">The row's number, proposed as its new address.</param>
        public CheckSafeAddressesModelItem(uint currentSafeAddress, int proposedSafeAddress)
        {
            CurrentSafeAddress = currentSafeAddress;
            mNewSafeAddress = (uint)proposedSafeAddress;
        }

        public uint CurrentSafeAddress { get; private set; }

        public SafetyAliasDevice SafetyAliasDevice { get; set; }

        public string TwinSAFEGroupName { get; set; }

        public string SafetyAliasDeviceName { get; set; }

        public string Caption
        {
            get { return SafetyAliasDeviceName; }
        }

        public string HardwareAddress { get; set; }

        public uint UintHardwareAddress { get; set; }

        public bool TakeHardwareAddressIsEnabled { get; set; }

        public uint NewSafeAddress
        {
            get { return mNewSafeAddress; }
            set
            {
                mNewSafeAddress = value;
                OnPropertyChanged(nameof(NewSafeAddress));
                TakeNewSafeAddress = true;
            }
        }

        public bool TakeNoneAddress
        {
            get { return mTakeNoneAddress; }
            set { SetChoice(value, false, false); }
        }

        public bool TakeHardwareAddress
        {
            get { return mTakeHardwareAddress; }
            set { SetChoice(false, value, false); }
        }

        public bool TakeNewSafeAddress
        {
            get { return mTakeNewSafeAddress; }
            set { SetChoice(false, false, value); }
        }

        private void SetChoice(bool none, bool hardware, bool newAddress)
        {
            mTakeNoneAddress = none;
            mTakeHardwareAddress = hardware;
            mTakeNewSafeAddress = newAddress;
            OnPropertyChanged(nameof(TakeNoneAddress));
            OnPropertyChanged(nameof(TakeHardwareAddress));
            OnPropertyChanged(nameof(TakeNewSafeAddress));
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
