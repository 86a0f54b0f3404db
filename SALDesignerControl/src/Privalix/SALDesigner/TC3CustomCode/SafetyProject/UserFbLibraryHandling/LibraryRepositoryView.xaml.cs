/*
 * Backs a WPF window for browsing and managing user FB libraries. The window builds a
 * LibraryRepositoryViewModel from the installer handler it keeps, makes it the data context, and
 * routes each button click to that handler. Actions on a single library read the tree's selected
 * item and do nothing when it is not a UserFbLibTreeItemModel. After a successful install or
 * uninstall the view model refreshes the tree. Editing repository locations rebuilds the location
 * list and then restores or picks a selection.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaction logic for LibraryRepositoryView.xaml
    /// </summary>
    public partial class LibraryRepositoryView : Window
    {
        /// <summary>
        /// Created once in the constructor and also set as DataContext, so the bindings and the
        /// click handlers share this instance.
        /// </summary>
        private LibraryRepositoryViewModel mViewModel;
        internal LibraryRepositoryViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }

        /// <summary>
        /// The same instance is handed to the view model in the constructor.
        /// </summary>
        private UserFbLibraryInstallerHandler mUserFbLibraryInstallerHandler;

        public LibraryRepositoryView(UserFbLibraryInstallerHandler ufbLibInstHandler)
        {
            InitializeComponent();

            mUserFbLibraryInstallerHandler = ufbLibInstHandler;

            mViewModel = new LibraryRepositoryViewModel(ufbLibInstHandler);
            DataContext = mViewModel;
        }

        private void EditLocations_Button_Click(object sender, RoutedEventArgs e)
        {
            if (mUserFbLibraryInstallerHandler != null)
            {
                // The list is rebuilt only when the dialog returns true; otherwise the current
                // locations and selection stay as they are.
                if (mUserFbLibraryInstallerHandler.ShowEditRepositoryLocationDialog(this))
                {
                    // Saved first so the same entry can be reselected if it still exists after the
                    // rebuild.
                    string prevSelectedLocation = ViewModel.SelectedLocation;
                    
                    mViewModel.Locations.Clear();
                    List<string> dataCbList = new List<string>();                    
                    foreach (var key in mUserFbLibraryInstallerHandler.RepositoryLocations.Keys)
                    {
                        dataCbList.Add(key);
                    }
                    // The all-locations entry always goes last, after every repository key in the
                    // handler's key order.
                    dataCbList.Add(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_AllLocations);
                    ViewModel.Locations = dataCbList;

                    if(dataCbList.Contains(prevSelectedLocation))
                    {
                        ViewModel.SelectedLocation = prevSelectedLocation;
                    }
                    else
                    {
                        // A count below 3 means at most one repository key plus the all-locations
                        // entry. For example, keys {A} give [A, all] with Count 2, so the literal
                        // "System" is selected. Two keys give Count 3, which selects the
                        // all-locations constant.
                        if (dataCbList.Count < 3)
                        {
                            ViewModel.SelectedLocation = "System";
                        }
                        else
                        {
                            ViewModel.SelectedLocation = LibraryRepositoryViewModel.ALL_LOCATIONS;
                        }                        
                    }                    
                }
            }
        }

        private void Install_Button_Click(object sender, RoutedEventArgs e)
        {
            var selectedLocation = ViewModel.LocationPath;

            // Installs into the path of the current location; the tree is refreshed only when the
            // handler returns true.
            if (mUserFbLibraryInstallerHandler.InstallLibrary(ViewModel.LocationPath))
            {
                ViewModel.UpdateTreeViewItemsRepresentation();
            }
        }

        private void Uninstall_Button_Click(object sender, RoutedEventArgs e)
        {            
            // This is null when nothing is selected or when the selection is not a library item,
            // and then the click does nothing.
            UserFbLibTreeItemModel item = UserFbLibTree.SelectedItem as UserFbLibTreeItemModel;

            if (item != null)
            {
                string contentText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_ReallyDeleteLibraryText;
                string captionText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_DeleteSafetyUserFbLibrary;

                // Owned by this window so the question stays in front of it; any answer other than
                // Yes skips the uninstall.
                MessageBoxResult rsltMessageBox = MessageBox.Show(this, contentText, captionText, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (rsltMessageBox == MessageBoxResult.Yes)
                {
                    if (mUserFbLibraryInstallerHandler.UninstallLibrary(item.UserFbLibrary))
                    {
                        ViewModel.UpdateTreeViewItemsRepresentation();

                        // After a successful uninstall, every per-item action button is turned
                        // off.
                        mViewModel.IsUnInstallButtonEnabled = false;
                        mViewModel.IsExportButtonEnabled = false;
                        mViewModel.IsDetailsButtonEnabled = false;
                        mViewModel.IsDependenciesButtonEnabled = false;
                    }
                }
            }
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            UserFbLibTreeItemModel item = UserFbLibTree.SelectedItem as UserFbLibTreeItemModel;

            if (item != null)
            {
                mUserFbLibraryInstallerHandler.ExportLibrary(item.UserFbLibrary);
            }
        }

        private void Details_Button_Click(object sender, RoutedEventArgs e)
        {
            UserFbLibTreeItemModel item = UserFbLibTree.SelectedItem as UserFbLibTreeItemModel;

            if (item != null)
            {
                // Wraps the library in a new UserFbLibraryItem. Setting Owner before ShowModal
                // ties the modal dialog to this window.
                DetailsView detailsView = new DetailsView(new UserFbLibraryItem(item.UserFbLibrary));
                detailsView.Owner = this;

                Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(detailsView);
            }
        }

        private void Dependencies_Button_Click(object sender, RoutedEventArgs e)
        {
            UserFbLibTreeItemModel item = UserFbLibTree.SelectedItem as UserFbLibTreeItemModel;

            if (item != null)
            {
                // Passes the handler's list of libraries that depend on the selected one, together
                // with that library.
                DependenciesView dependenciesView = new DependenciesView(mUserFbLibraryInstallerHandler.DependentLibraries(item.UserFbLibrary), item.UserFbLibrary);
                dependenciesView.Owner = this;

                Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dependenciesView);
            }
        }

        private void LoadErrors_Button_Click(object sender, RoutedEventArgs e)
        {
            mUserFbLibraryInstallerHandler.ShowInitialLoadErrorsDialog();
        }

        private void Image_Loaded_Event(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Image image)
            {
                // Each Image that raises Loaded gets the system warning icon, converted from a GDI
                // bitmap into a WPF image source.
                image.Source = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(SystemIcons.Warning.ToBitmap());
            }
        }
    }
}
