/*
 * Builds the details dialog's data once, in the constructor, from the chosen library item: the
 * library, its property list and one UserFbItem per block, ordered by name. Later the view calls
 * SetDataFromSelectedUserFb for each selection. That call pushes the block's name and notes
 * through PropertyChanged and hands back the image to show. The documentation area starts
 * collapsed, and VisibleDocumentationContentState notifies only on a real change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using WpfImageConverter = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// View model of the details dialog of a library: its properties, its user function blocks and
    /// the documentation of the block selected in the list.
    /// </summary>
    internal class DetailsViewModel : INotifyPropertyChanged
    {
        private Visibility mVisibleDocumentationContentState = Visibility.Collapsed;
        private string mSelectedUserFbName;
        private string mSelectedUserFbDocumentation;

        public event PropertyChangedEventHandler PropertyChanged;

        public UserFbLibrary UserFbLibrary { get; private set; }

        public List<LibraryProperty> Properties { get; private set; }

        public List<UserFbItem> UserFbs { get; private set; }

        public Visibility VisibleDocumentationContentState
        {
            get { return mVisibleDocumentationContentState; }
            set
            {
                if (value != mVisibleDocumentationContentState)
                {
                    mVisibleDocumentationContentState = value;
                    OnPropertyChanged("VisibleDocumentationContentState");
                }
            }
        }

        public string SelectedUserFbName
        {
            get { return mSelectedUserFbName; }
            // Unlike the other setters, this one notifies even when the value is equal, so
            // reselecting the same block still refreshes the bound text.
            private set
            {
                mSelectedUserFbName = value;
                OnPropertyChanged("SelectedUserFbName");
            }
        }

        public string SelectedUserFbDocumentation
        {
            get { return mSelectedUserFbDocumentation; }
            private set
            {
                mSelectedUserFbDocumentation = value;
                OnPropertyChanged("SelectedUserFbDocumentation");
            }
        }

        public DetailsViewModel(UserFbLibraryItem userFbLibraryItem)
        {
            UserFbLibrary = userFbLibraryItem.UserFbLibrary;
            Properties = UserFbLibrary.Properties;
            UserFbs = new List<UserFbItem>();
            if (UserFbLibrary.UserFbs != null)
            {
                // Sorting by Name gives an alphabetical list, e.g. blocks B, A, C are listed as A,
                // B, C. A library whose UserFbs is null leaves the list empty.
                foreach (LibraryUserFbData ufb in UserFbLibrary.UserFbs.OrderBy(u => u.Name))
                {
                    // The library constructor sets CanAdd to true and LibName to the library's
                    // caption. Application is set afterwards because that constructor does not
                    // take the model, and a block without a model gets null notes.
                    UserFbItem item = new UserFbItem(ufb.Name, ufb.Model != null ? ufb.Model.Notes : null, UserFbLibrary);
                    item.Application = ufb.Model;
                    UserFbs.Add(item);
                }
            }
        }

        /// <summary>
        /// Shows name and notes of the selected block; the picture is the user function block
        /// image.
        /// </summary>
        public void SetDataFromSelectedUserFb(UserFbItem userFb, out ImageSource imageSource)
        {
            SelectedUserFbName = userFb.Name;
            SelectedUserFbDocumentation = userFb.Notes;
            // The image is the same for every block; only the name and the documentation depend on
            // the selection.
            imageSource = WpfImageConverter.GetImageSourceFromDrawingBitmap(Images.FileNode_UserFb);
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
