/*
 * Turns repository name-to-folder pairs into an observable list of editable Repository items for
 * the locations editor, and keeps the service provider as Package. Each pair becomes one
 * Repository, in the order the pairs are enumerated. The items are new objects, so editing Name or
 * Location changes only this view model, not the pairs passed in. Repository raises
 * PropertyChanged for each real change of either property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the repository locations editor: the named library repository folders and the
    /// package the dialogs report to.
    /// </summary>
    public class EditLocationsViewModel
    {
        /// <summary>
        /// One library repository: a name and the folder it stands for.
        /// </summary>
        public class Repository : INotifyPropertyChanged
        {
            private string mName;
            private string mLocation;

            public Repository(string name, string location)
            {
                mName = name;
                mLocation = location;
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

        public EditLocationsViewModel(IServiceProvider package, IEnumerable<KeyValuePair<string, string>> repositoryLocations)
        {
            Package = package;
            Repositories = new ObservableCollection<Repository>();
            // The source is read once here. Later changes to it do not reach Repositories, and
            // additions to Repositories do not reach it.
            foreach (var location in repositoryLocations)
            {
                Repositories.Add(new Repository(location.Key, location.Value));
            }
        }

        public IServiceProvider Package { get; private set; }

        public ObservableCollection<Repository> Repositories { get; private set; }
    }
}
