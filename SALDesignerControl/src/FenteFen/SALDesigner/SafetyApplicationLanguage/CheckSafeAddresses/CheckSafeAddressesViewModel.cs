/*
 * Keeps the window's rows in an observable collection, so a bound view follows rows being added or
 * removed, and raises PropertyChanged when the whole collection is replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CheckSafeAddresses
{
    /// <summary>
    /// Rows of the check safe addresses window: the target system first, then the safety alias
    /// devices.
    /// </summary>
    internal class CheckSafeAddressesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty rather than null, so a view bound before any rows are set finds an empty
        /// list.
        /// </summary>
        private ObservableCollection<CheckSafeAddressesModelItem> mCheckSafeAddressesModelItemCollection = new ObservableCollection<CheckSafeAddressesModelItem>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<CheckSafeAddressesModelItem> CheckSafeAddressesModelItemCollection
        {
            get { return mCheckSafeAddressesModelItemCollection; }
            set
            {
                mCheckSafeAddressesModelItemCollection = value;
                // Raised even when the same collection is assigned again.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CheckSafeAddressesModelItemCollection)));
                }
            }
        }
    }
}
