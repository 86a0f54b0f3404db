using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaktionslogik für DetailsView.xaml
    /// </summary>
    public partial class DetailsView : Window
    {
        private DetailsViewModel mViewModel;
        /// <summary>
        /// View model for this dialog.
        /// </summary>
        internal DetailsViewModel ViewModel
        {
            get { return mViewModel; }
        }
        private UserFbLibrary mUserFbLibrary;

        /// <summary>
        /// Opens a dialog with details for a user function block.
        /// </summary>
        /// <param name="usedUserFbLibrary">library to show details from.</param>
        public DetailsView(UserFbLibraryItem usedUserFbLibrary)
        {
            InitializeComponent();
            mViewModel = new DetailsViewModel(usedUserFbLibrary);
            this.DataContext = mViewModel;
            // The raw library is kept beside the view model because MoreView needs the library
            // itself.
            mUserFbLibrary = usedUserFbLibrary.UserFbLibrary;
        }

        /// <summary>
        /// Opens a dialog with more details.
        /// </summary>
        private void More_Click_Event(object sender, RoutedEventArgs e)
        {
            MoreView moreview = new MoreView(mUserFbLibrary)
            {
                Owner = this
            };
            moreview.ShowDialog();
        }

        /// <summary>
        /// Updates the view, if another user function block was selected in the list.
        /// </summary>
        private void ListView_SelectionChanged_Event(object sender, SelectionChangedEventArgs e)
        {
            if (ListViewUserFbs.SelectedItem is UserFbItem)
            {
                // Cleared first so that a block without a picture leaves the image empty.
                ImageSource imageSource = null;
                ViewModel.SetDataFromSelectedUserFb(ListViewUserFbs.SelectedItem as UserFbItem, out imageSource);
                Image_Ufb.Source = imageSource;
                // The layout is updated after the source is swapped so that the new picture's size
                // is used before the documentation area is shown.
                Image_Ufb.UpdateLayout();
                ViewModel.VisibleDocumentationContentState = Visibility.Visible;
                this.UpdateLayout();
            }
            else
            {
                // A cleared or foreign selection hides the picture and documentation rather than
                // leaving the last block's content on screen.
                ViewModel.VisibleDocumentationContentState = Visibility.Collapsed;
            }
        }
    }
}
