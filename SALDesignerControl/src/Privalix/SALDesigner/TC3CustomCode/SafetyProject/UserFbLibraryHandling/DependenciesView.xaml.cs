using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaktionslogik für DependenciesView.xaml
    /// </summary>
    public partial class DependenciesView : Window
    {
        private DependenciesViewModel mViewModel;
        /// <summary>
        /// View Model for this dialog.
        /// </summary>
        internal DependenciesViewModel ViewModel
        {
            get { return mViewModel; }
        }

        /// <summary>
        /// Opens a dialog to show libraries on which the libray depends on.
        /// </summary>
        /// <param name="dependentLibraries">dependencies</param>
        /// <param name="lib">password protected library</param>
        public DependenciesView(List<UserFbLibrary> dependentLibraries, UserFbLibrary lib)
        {
            InitializeComponent();
            mViewModel = new DependenciesViewModel(dependentLibraries, lib);
            DataContext = mViewModel;
        }

        /// <summary>
        /// Event to enable the detailas button.
        /// Detail button can only be activated, if a library got selected.
        /// </summary>
       private void ListView_SelectionChanged_Event(object sender, SelectionChangedEventArgs e)
       {
            // SelectedItem is null when the selection is cleared, and the is test fails then, so
            // Details is disabled again.
            if (ListView_Dependencies.SelectedItem is UserFbLibrary)
            {
                ViewModel.IsDetailsButtonEnabled = true;
            }
            else
            {
                ViewModel.IsDetailsButtonEnabled = false;
            }
        }

        /// <summary>
        /// Opens a dialog with details for the selected library.
        /// </summary>
        private void Details_Button_Click(object sender, RoutedEventArgs e)
        {
            // Checked again on click because the selection can change between the enable and the
            // click.
            UserFbLibrary selectedlib = ListView_Dependencies.SelectedItem as UserFbLibrary;
            if (selectedlib != null)
            {
                // The dependency is wrapped in a new UserFbLibraryItem only so it can be shown,
                // because DetailsView takes an item and not a library.
                Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(new DetailsView(new UserFbLibraryItem(selectedlib)));
            }
        }
    }
}
