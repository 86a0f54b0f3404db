/*
 * Holds the name and folder edited in the repository location dialog. With a repository given,
 * both fields start with its values; otherwise both start null. Name and Location raise
 * PropertyChanged only on a real change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the dialog that adds a repository location or edits one: its name and folder,
    /// taken from the repository edited, if any.
    /// </summary>
    internal class RepositoryLocationViewModel : INotifyPropertyChanged
    {
        private string mName;
        private string mLocation;

        public RepositoryLocationViewModel(ObservableCollection<EditLocationsViewModel.Repository> repositories)
        {
        }

        public RepositoryLocationViewModel(ObservableCollection<EditLocationsViewModel.Repository> repositories, EditLocationsViewModel.Repository repository)
            : this(repositories)
        {
            // The repository must not be null here. Its values are copied, so editing this view
            // model does not alter the repository passed in.
            mName = repository.Name;
            mLocation = repository.Location;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
                }
            }
        }

        public string Location
        {
            get { return mLocation; }
            set
            {
                if (value != mLocation)
                {
                    mLocation = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Location"));
                }
            }
        }
    }
}
