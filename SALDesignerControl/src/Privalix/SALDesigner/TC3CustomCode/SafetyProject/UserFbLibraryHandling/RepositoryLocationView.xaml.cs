/*
 * Dialog that adds a new repository location to an EditLocationsViewModel or edits an existing
 * one. The choice of constructor sets the mode, and the OK handler either appends a new Repository
 * to the parent's list or writes the values back into the one being edited. The folder picker only
 * accepts an empty directory. The window also acts as a Windows Forms owner window so the picker
 * opens modally over it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaction logic for RepositoryLocationView.xaml
    /// </summary>
    public partial class RepositoryLocationView : Window, System.Windows.Forms.IWin32Window
    {
        private RepositoryLocationViewModel mViewModel;
        internal RepositoryLocationViewModel ViewModel { get { return mViewModel; } }
        /// <summary>
        /// Its Repository collection receives new entries, and its Package is used as the message
        /// box owner.
        /// </summary>
        EditLocationsViewModel mParentViewModel;
        /// <summary>
        /// Null in add mode; in edit mode it is the existing entry that OK changes in place.
        /// </summary>
        EditLocationsViewModel.Repository mEditRepository;
        public RepositoryLocationView(EditLocationsViewModel parentViewModel)
        {
            InitializeComponent();
            // The view model gets the parent's repository list, which the new entry is later added
            // to.
            mViewModel = new RepositoryLocationViewModel(parentViewModel.Repositories);
            this.DataContext = mViewModel;
            mParentViewModel = parentViewModel;
        }

        public RepositoryLocationView(EditLocationsViewModel parentViewModel, EditLocationsViewModel.Repository r)
        {
            InitializeComponent();
            mViewModel = new RepositoryLocationViewModel(parentViewModel.Repositories, r);
            this.DataContext = mViewModel;
            mParentViewModel = parentViewModel;
            mEditRepository = r;
        }

        private void Ok_Button_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Add mode creates the entry only here, so closing the window any other way adds
            // nothing.
            if (mEditRepository == null)
            {
                mParentViewModel.Repositories.Add(new EditLocationsViewModel
                    .Repository(mViewModel.Name, mViewModel.Location));
            }
            else
            {
                // Edit mode changes the existing object directly, so no new entry is added to the
                // collection.
                mEditRepository.Name = mViewModel.Name;
                mEditRepository.Location = mViewModel.Location;
            }
            this.Close();
        }

        private void Location_Button_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.ShowNewFolderButton = true;
            // Passing this window uses the Handle property below, which makes the dialog modal to
            // this WPF window.
            if (folderDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // A folder with any file or subfolder is rejected; the error is shown and the
                // previous Location is kept.
                if (Directory.EnumerateFileSystemEntries(folderDialog.SelectedPath).Any())
                {
                    MessageBoxHelper.ShowMessageBox(mParentViewModel.Package, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_NotSuitableRepositoryLocation_Message,
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_NotSuitableRepositoryLocation_Title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
                ViewModel.Location = folderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Implements IWin32Window so Windows Forms dialogs can use this WPF window as their owner;
        /// the handle is zero until the window has been created.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                return wih.Handle;
            }
        }
    }
}
