/*
 * Pairs a UserFbLibrary with an Add flag for a selectable list: setting Add raises PropertyChanged
 * named Add only when the value changes, and ToString returns the library's Caption so a list
 * shows that text.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// An installed library in a list, with the tick that chooses it.
    /// </summary>
    public class UserFbLibraryItem : INotifyPropertyChanged
    {
        private bool mAdd;

        public event PropertyChangedEventHandler PropertyChanged;

        public UserFbLibrary UserFbLibrary { get; private set; }

        public bool Add
        {
            get { return mAdd; }
            set
            {
                if (value != mAdd)
                {
                    mAdd = value;
                    // The local copy keeps an unsubscribe between the null check and the call from
                    // leaving a null delegate to invoke.
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("Add"));
                    }
                }
            }
        }

        public UserFbLibraryItem(UserFbLibrary userFbLibrary)
        {
            UserFbLibrary = userFbLibrary;
        }

        public override string ToString()
        {
            return UserFbLibrary.Caption;
        }
    }
}
