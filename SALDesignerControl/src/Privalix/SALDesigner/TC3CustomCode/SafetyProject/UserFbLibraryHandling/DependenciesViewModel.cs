/*
 * Supplies the dependency dialog with the library being inspected, the libraries it depends on and
 * a flag for the details button. Title falls back to an empty string when no library is given, and
 * IsDetailsButtonEnabled notifies only on a real change.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the dialog listing the libraries a library depends on.
    /// </summary>
    internal class DependenciesViewModel : INotifyPropertyChanged
    {
        private bool mIsDetailsButtonEnabled;

        public event PropertyChangedEventHandler PropertyChanged;

        public UserFbLibrary UserFbLibrary { get; private set; }

        public List<UserFbLibrary> DependentLibraries { get; private set; }

        public string Title
        {
            get { return UserFbLibrary != null ? UserFbLibrary.Caption : string.Empty; }
        }

        public bool IsDetailsButtonEnabled
        {
            get { return mIsDetailsButtonEnabled; }
            set
            {
                if (value != mIsDetailsButtonEnabled)
                {
                    mIsDetailsButtonEnabled = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("IsDetailsButtonEnabled"));
                    }
                }
            }
        }

        public DependenciesViewModel(List<UserFbLibrary> dependentLibraries, UserFbLibrary userFbLibrary)
        {
            // A null list becomes an empty one, so the view always has a list to bind to and never
            // has to check for null.
            DependentLibraries = dependentLibraries ?? new List<UserFbLibrary>();
            UserFbLibrary = userFbLibrary;
        }
    }
}
