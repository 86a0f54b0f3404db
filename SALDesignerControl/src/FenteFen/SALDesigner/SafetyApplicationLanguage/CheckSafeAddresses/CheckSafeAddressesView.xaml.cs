/*
 * A dialog for assigning new safe addresses to the items of its view model's collection, either by
 * numbering them from 1 or by copying their current addresses. The window records which of OK or
 * Cancel closed it in two flags that the caller reads after it closes; if it is closed any other
 * way, both stay false. Text box validation errors are counted into a shared flag. The data grid's
 * layout handler then turns that flag into the OK button's enabled state, so invalid input blocks
 * confirmation.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CheckSafeAddresses
{
    public partial class CheckSafeAddressesView : Window
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext, so the bindings and
        /// the button handlers work on the same item collection.
        /// </summary>
        private CheckSafeAddressesViewModel mViewModel;
        /// <summary>
        /// Starts true so OK is enabled before any validation error has been raised.
        /// </summary>
        private bool mNewSoftwareAddressesValid = true;
        /// <summary>
        /// Number of validation errors currently open; the flag above is derived from it.
        /// </summary>
        private int mValidationErrorCount = 0;

        internal CheckSafeAddressesViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }

        public bool OkButtonExecuted { get; set; }

        public bool CancelButtonExecuted { get; set; }

        public CheckSafeAddressesView()
        {
            InitializeComponent();
            // Set after InitializeComponent so the bindings declared there resolve against this
            // view model.
            mViewModel = new CheckSafeAddressesViewModel();
            this.DataContext = mViewModel;
            // Reset here so a caller can tell an OK close from a Cancel close, and either from
            // closing the window some other way.
            OkButtonExecuted = false;
            CancelButtonExecuted = false;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            OkButtonExecuted = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            CancelButtonExecuted = true;
            Close();
        }

        /// <summary>
        /// Numbers the items in collection order starting at 1, overwriting any new addresses
        /// already entered: three items get 1, 2 and 3.
        /// </summary>
        private void GenerateSafeAddresses(object sender, RoutedEventArgs e)
        {
            uint nextSafeAddress = 1u;
            foreach (CheckSafeAddressesModelItem item in mViewModel.CheckSafeAddressesModelItemCollection)
            {
                item.NewSafeAddress = nextSafeAddress;
                nextSafeAddress++;
            }
        }

        /// <summary>
        /// Copies each item's current address into its new address, which keeps the existing
        /// assignment.
        /// </summary>
        private void TakeOverCurrentSafeAddresses(object sender, RoutedEventArgs e)
        {
            foreach (CheckSafeAddressesModelItem item in mViewModel.CheckSafeAddressesModelItemCollection)
            {
                item.NewSafeAddress = item.CurrentSafeAddress;
            }
        }

        /// <summary>
        /// Tracks validity with a count of open errors, so OK stays disabled until every invalid
        /// cell has been corrected.
        /// </summary>
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                mValidationErrorCount++;
                mNewSoftwareAddressesValid = false;
                return;
            }
            if (e.Action == ValidationErrorEventAction.Removed)
            {
                // Guards against the count going negative if a Removed arrives without a matching
                // Added.
                if (mValidationErrorCount > 0)
                {
                    mValidationErrorCount--;
                }
                // With two open errors, the first removal leaves 1 and OK stays disabled; the
                // second leaves 0 and the flag becomes true again.
                mNewSoftwareAddressesValid = mValidationErrorCount == 0;
            }
        }

        /// <summary>
        /// The OK button state is applied here on each layout pass rather than in the error
        /// handler, so it follows the flag after the grid redraws.
        /// </summary>
        private void DataGrid_LayoutUpdated(object sender, EventArgs e)
        {
            if (mNewSoftwareAddressesValid)
            {
                OkButton.IsEnabled = true;
                return;
            }
            OkButton.IsEnabled = false;
        }
    }
}
