using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    /// Dialog to add user function blocks to the SAL project. For details see <see cref="AddUserFbsViewModel"/>.
    /// </summary>
    public partial class AddUserFbsView : Window
    {
        /// <summary>
        /// Reference to the view model.
        /// </summary>
        internal AddUserFbsViewModel ViewModel
        {
            get { return mViewModel; }
        }
        private AddUserFbsViewModel mViewModel;

        /// <summary>
        /// Info if the ok button was executed to add the user functions. Then this property is true.
        /// </summary>
        public bool OkButtonExecuted { get; set; }

        /// <summary>
        /// Constructor for this dialog.
        /// </summary>
        /// <param name="userFbItems">The user function blocks controls shows in the dialog.</param>
        public AddUserFbsView(List<UserFbItem> userFbItems)
        {
            InitializeComponent();
            this.mViewModel = new AddUserFbsViewModel(userFbItems);
            // The bindings for the check boxes and the list resolve only once the data context is
            // set, which happens after InitializeComponent.
            this.DataContext = this.mViewModel;
            OkButtonExecuted = false;

            // OK starts disabled and is enabled only while at least one row is selected, so Enter
            // on the default button cannot confirm an empty selection.
            OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Click handler for the ok button click to close the dialog.
        /// </summary>
        /// <param name="sender">Button element where the click was executed.</param>
        /// <param name="e">Event data.</param>
        void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing the window any other way leaves this false, so the caller can tell a confirm
            // apart from a cancel after the dialog returns.
            OkButtonExecuted = true;
            // A fresh list is built on each confirm, in the list view's selection order, so the
            // caller gets only the items selected at the moment of closing.
            mViewModel.SelectedUserFbs = new List<UserFbItem>();
            foreach (UserFbItem userfb in this.ListViewUserFbs.SelectedItems)
            {
                mViewModel.SelectedUserFbs.Add(userfb);
            }
            this.Close();
        }

        /// <summary>
        /// Change handler for the selection change inside the user function block list view control.
        /// </summary>
        /// <param name="sender">The sender element of the event.</param>
        /// <param name="e">Event data.</param>
        private void ListViewUserFbs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs after every selection change, including the loss of selection when the filter
            // replaces the items.
            if (this.ListViewUserFbs.SelectedItems.Count > 0)
                OkButton.IsEnabled = true;
            else
                OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Double click handler for the list view control of the user function blocks.
        /// </summary>
        /// <param name="sender">The source object of the double click event.</param>
        /// <param name="e">Event data.</param>
        private void ListViewUserFbs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walk up from the clicked element so that only a double-click on a row confirms; a
            // click on a header, scroll bar or empty area reaches the list view itself and stops
            // the loop without closing.
            DependencyObject obj = (DependencyObject)e.OriginalSource;
            while (obj != null && obj != this.ListViewUserFbs)
            {
                if (obj.GetType() == typeof(System.Windows.Controls.ListViewItem))
                {
                    // Reuses the OK path with null arguments, which OkButtonClick never reads, so
                    // a double-click takes the current selection exactly like the button.
                    OkButtonClick(null, null);
                    break;
                }
                obj = VisualTreeHelper.GetParent(obj);
            }
        }

        /// <summary>
        /// Change handler for the search text box to filter the user function blocks by name.
        /// </summary>
        /// <param name="sender">The text box element where the event happens</param>
        /// <param name="e">Event data.</param>
        private void mSearchTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                List<UserFbItem> orgUsetFbs = new List<UserFbItem>();
                // An item counts as a project block when its LibName is null or empty, and as a
                // referenced block otherwise. If neither source is shown, no branch runs and the
                // list becomes empty.
                if (this.ViewModel.ShowFromProject && this.ViewModel.ShowFromReferences)
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => i.Name.IndexOf(textbox.Text, System.StringComparison.CurrentCultureIgnoreCase) > -1).ToList();
                else
                    if (!this.ViewModel.ShowFromProject && this.ViewModel.ShowFromReferences)
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return !string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.IndexOf(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase) > -1).ToList();
                }
                else
                    if (this.ViewModel.ShowFromProject && !this.ViewModel.ShowFromReferences)
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.IndexOf(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase) > -1).ToList();
                }

                // Assigning a new sorted list replaces the visible items, so any current selection
                // in the list view is dropped and the OK button follows the SelectionChanged
                // result.
                this.ViewModel.UserFbs = orgUsetFbs.OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Change handler for the project check box to show user function block from project.
        /// </summary>
        /// <param name="sender">The checkbox which is executed.</param>
        /// <param name="e">Event data.</param>
        private void CheckBox_Checked_Project(object sender, RoutedEventArgs e)
        {
            // The check boxes are declared before the text box, so if a Checked or Unchecked event
            // fires while InitializeComponent is still parsing, the named field can still be null;
            // the guard skips filtering in that case.
            if (SearchTextbox != null)
            {
                List<UserFbItem> orgUsetFbs = new List<UserFbItem>();
                // The check box handlers match names by prefix, while the text box handler matches
                // anywhere in the name, so "ab" finds "Cab" only after typing.
                if (this.ViewModel.ShowFromReferences)
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                else
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                }

                this.ViewModel.UserFbs = orgUsetFbs.OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Change handler for the project check box to hide user function block from project.
        /// </summary>
        /// <param name="sender">The checkbox which is executed.</param>
        /// <param name="e">Event data.</param>
        private void CheckBox_Unchecked_Project(object sender, RoutedEventArgs e)
        {
            if (SearchTextbox != null)
            {
                List<UserFbItem> orgUsetFbs = new List<UserFbItem>();
                // With both sources off, the empty list created above is shown.
                if (this.ViewModel.ShowFromReferences)
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return !string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                }

                this.ViewModel.UserFbs = orgUsetFbs.OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Change handler for the reference check box to show user function blocks from reference.
        /// </summary>
        /// <param name="sender">The checkbox which is executed.</param>
        /// <param name="e">Event data.</param>
        private void CheckBox_Checked_Reference(object sender, RoutedEventArgs e)
        {
            if (SearchTextbox != null)
            {
                List<UserFbItem> orgUsetFbs = new List<UserFbItem>();
                if (this.ViewModel.ShowFromProject)
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                else
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return !string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                }

                this.ViewModel.UserFbs = orgUsetFbs.OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Change handler for the reference check box to hide user function block from reference.
        /// </summary>
        /// <param name="sender">The checkbox which is executed.</param>
        /// <param name="e">Event data.</param>
        private void CheckBox_Unchecked_Reference(object sender, RoutedEventArgs e)
        {
            if (SearchTextbox != null)
            {
                List<UserFbItem> orgUsetFbs = new List<UserFbItem>();
                // With both sources off, the empty list created above is shown.
                if (this.ViewModel.ShowFromProject)
                {
                    orgUsetFbs = this.ViewModel.OriginalUserFbs.Where(i => { return string.IsNullOrEmpty(i.LibName); }).ToList();
                    orgUsetFbs = orgUsetFbs.Where(i => i.Name.StartsWith(SearchTextbox.Text, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
                }

                this.ViewModel.UserFbs = orgUsetFbs.OrderBy(i => i.Name).ToList();
            }
        }
    }
}
