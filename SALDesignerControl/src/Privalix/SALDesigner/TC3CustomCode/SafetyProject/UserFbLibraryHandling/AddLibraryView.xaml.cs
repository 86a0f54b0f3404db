using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaktionslogik für AddLibraryView.xaml
    /// </summary>
    public partial class AddLibraryView : Window
    {
        private AddLibraryViewModel mViewModel;
        /// <summary>
        /// View model for this dialog.
        /// </summary>
        internal AddLibraryViewModel ViewModel
        {
            get { return mViewModel; }
       }
       /// <summary>
       /// Stays false when the window is closed any other way than the OK button, so callers read
       /// it after the dialog returns to tell OK from cancel.
       /// </summary>
       public bool OkButtonExecuted
       {
            get;
            set;
       }

        /// <summary>
        /// Opens a dialog to add user function block (used in further user function blocks).
        /// </summary>
        /// <param name="installedUserFbLibraries">list of available user function blocks.</param>
        public AddLibraryView(List<UserFbLibraryItem> installedUserFbLibraries)
        {
            InitializeComponent();
            mViewModel = new AddLibraryViewModel(installedUserFbLibraries);
            DataContext = mViewModel;
            OkButtonExecuted = false;
            // OK keeps no local enabled value here; the view binds none, so it stays enabled.
            OkButton.ClearValue(UIElement.IsEnabledProperty);
        }

        /// <summary>
        /// Closes the dialog with an ok.
        /// </summary>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            OkButtonExecuted = true;
            Close();
        }

        /// <summary>
        /// Occurs when all selectable user function blocks are checked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The header box sets every row's Add flag at once, which overwrites any choices the
            // user made row by row.
            foreach (UserFbLibraryItem ufb in ViewModel.InstalledUserFbLibraries)
            {
                ufb.Add = true;
           }
       }

        /// <summary>
        /// Occurs when at least one user function block is unchecked.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the header clears every row, including rows the user checked one at a
            // time.
            foreach (UserFbLibraryItem ufb in ViewModel.InstalledUserFbLibraries)
            {
                ufb.Add = false;
            }
        }
    }
}
