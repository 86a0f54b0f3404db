/*
 * Presents the installed libraries of one repository location, or of all of them, as tree items.
 * The location list holds the handler's repository names plus the ALL_LOCATIONS entry. Setting
 * SelectedLocation to a new value rebuilds TreeItems from the handler's installed libraries, and
 * LocationPath maps the selection back to a folder. The four button flags and Locations notify on
 * every set, even when the value is equal. UpdateTreeViewItemsRepresentation is internal, so
 * callers can refresh the tree after the handler's library list changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the repository dialog: the repository locations to choose from (plus all of
    /// them), the installed libraries of the chosen location and the state of the buttons.
    /// </summary>
    internal class LibraryRepositoryViewModel : INotifyPropertyChanged
    {
        public static readonly string ALL_LOCATIONS = Resources.Library_AllLocations;

        private readonly UserFbLibraryInstallerHandler mHandler;
        private List<string> mLocations;
        private string mSelectedLocation;
        private bool mIsUnInstallButtonEnabled;
        private bool mIsExportButtonEnabled;
        private bool mIsDetailsButtonEnabled;
        private bool mIsDependenciesButtonEnabled;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<UserFbLibTreeItemModel> TreeItems { get; private set; }

        public List<string> Locations
        {
            get { return mLocations; }
            set { mLocations = value; OnPropertyChanged("Locations"); }
        }

        public string SelectedLocation
        {
            get { return mSelectedLocation; }
            set
            {
                if (value != mSelectedLocation)
                {
                    mSelectedLocation = value;
                    OnPropertyChanged("SelectedLocation");
                    UpdateTreeViewItemsRepresentation();
                }
            }
        }

        /// <summary>
        /// The folder of the selected location; with all locations chosen, the system repository.
        /// </summary>
        public string LocationPath
        {
            get
            {
                string path;
                if (mSelectedLocation != null && mHandler.RepositoryLocations.TryGetValue(mSelectedLocation, out path))
                {
                    return path;
                }
                // This is reached with ALL_LOCATIONS, or with any name the handler does not know.
                // The indexer relies on the system repository entry that the handler's constructor
                // always adds.
                return mHandler.RepositoryLocations[UserFbLibraryInstallerHandler.SYSTEM_REPOSITORY];
            }
        }

        public bool IsUnInstallButtonEnabled
        {
            get { return mIsUnInstallButtonEnabled; }
            set { mIsUnInstallButtonEnabled = value; OnPropertyChanged("IsUnInstallButtonEnabled"); }
        }

        public bool IsExportButtonEnabled
        {
            get { return mIsExportButtonEnabled; }
            set { mIsExportButtonEnabled = value; OnPropertyChanged("IsExportButtonEnabled"); }
        }

        public bool IsDetailsButtonEnabled
        {
            get { return mIsDetailsButtonEnabled; }
            set { mIsDetailsButtonEnabled = value; OnPropertyChanged("IsDetailsButtonEnabled"); }
        }

        public bool IsDependenciesButtonEnabled
        {
            get { return mIsDependenciesButtonEnabled; }
            set { mIsDependenciesButtonEnabled = value; OnPropertyChanged("IsDependenciesButtonEnabled"); }
        }

        public LibraryRepositoryViewModel(UserFbLibraryInstallerHandler handler)
        {
            mHandler = handler;
            TreeItems = new ObservableCollection<UserFbLibTreeItemModel>();
            // Keys come in the dictionary's enumeration order, and the all-locations entry goes
            // last.
            List<string> locations = handler.RepositoryLocations.Keys.ToList();
            locations.Add(ALL_LOCATIONS);
            mLocations = locations;
            // The field is set directly, not through the property, so no notification is raised.
            // The tree is therefore filled explicitly on the next line.
            mSelectedLocation = ALL_LOCATIONS;
            UpdateTreeViewItemsRepresentation();
        }

        /// <summary>
        /// Lists the installed libraries of the selected location, sorted by caption.
        /// </summary>
        internal void UpdateTreeViewItemsRepresentation()
        {
            // The collection is cleared and refilled in place, so bindings to TreeItems stay
            // attached.
            TreeItems.Clear();
            foreach (UserFbLibrary lib in mHandler.InstalledLibraries.OrderBy(l => l.Caption))
            {
                string repository = mHandler.GetRepositoryName(lib);
                // GetRepositoryName returns null for a library outside every known folder. Such a
                // library matches no named location and is shown only under all locations.
                if (mSelectedLocation == ALL_LOCATIONS || mSelectedLocation == repository)
                {
                    TreeItems.Add(new UserFbLibTreeItemModel(lib, repository));
                }
            }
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
