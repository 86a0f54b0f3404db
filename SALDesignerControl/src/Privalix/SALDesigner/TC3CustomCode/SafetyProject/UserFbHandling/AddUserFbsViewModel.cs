/*
 * Holds the state of a dialog that offers user function blocks for adding. The list handed in
 * stays as OriginalUserFbs, while UserFbs starts as a separate list holding the same items, so the
 * shown list can be replaced without touching the original. UserFbs and both source flags raise
 * PropertyChanged only when the new value differs. SelectedUserFbs is plain state set from
 * outside, with no notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    /// View model of the dialog that adds user function blocks to a network: all offered blocks,
    /// the filtered list shown, the two source filters and the blocks chosen on OK.
    /// </summary>
    internal class AddUserFbsViewModel : INotifyPropertyChanged
    {
        private List<UserFbItem> mUserFbs;
        /// <summary>
        /// Both flags start true, so both sources are on when the dialog opens.
        /// </summary>
        private bool mShowFromProject = true;
        private bool mShowFromReferences = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<UserFbItem> OriginalUserFbs { get; private set; }

        public List<UserFbItem> UserFbs
        {
            get { return mUserFbs; }
            set
            {
                // This compares references: a new list with the same items still notifies, but
                // assigning the same list instance again does not.
                if (value != mUserFbs)
                {
                    mUserFbs = value;
                    OnPropertyChanged("UserFbs");
                }
            }
        }

        public List<UserFbItem> SelectedUserFbs { get; set; }

        public bool ShowFromProject
        {
            get { return mShowFromProject; }
            set
            {
                if (value != mShowFromProject)
                {
                    mShowFromProject = value;
                    OnPropertyChanged("ShowFromProject");
                }
            }
        }

        public bool ShowFromReferences
        {
            get { return mShowFromReferences; }
            set
            {
                if (value != mShowFromReferences)
                {
                    mShowFromReferences = value;
                    OnPropertyChanged("ShowFromReferences");
                }
            }
        }

        public AddUserFbsViewModel(List<UserFbItem> userFbItems)
        {
            OriginalUserFbs = userFbItems;
            // ToList copies the list, not the items. A UserFbItem ticked in UserFbs is the same
            // object as in OriginalUserFbs, but replacing or removing entries in one list leaves
            // the other as it was.
            mUserFbs = userFbItems.ToList();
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
