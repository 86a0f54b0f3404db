/*
 * Code-behind for a wizard page where new user names and passwords are entered and collected into
 * a list of pending users. The constructor creates the view model, makes it the DataContext, and
 * binds both password boxes to its SecurePassword and SecureRepeatPassword properties through
 * attached properties registered on the first construction. Key and clipboard handlers stop spaces
 * being typed and stop copy and paste in the three input fields. The password handlers feed user
 * input into the view model. The add handler checks it against the user limit and both user lists
 * before appending a UserInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for AddUserWithoutAccessRightsPageView.xaml
    /// </summary>
    public partial class AddUserWithoutAccessRightsPageView : UserControl
    {
        /// <summary>
        /// Created once in the constructor; the same instance is the DataContext and the source of
        /// both password bindings.
        /// </summary>
        private AddUserWithoutAccessRightsPageViewModel mViewModel;

        /// <summary>
        /// Static and shared by all instances, so the null check in the constructor registers each
        /// property only once; registering the same name for the same owner a second time would
        /// throw.
        /// </summary>
        public static DependencyProperty SecurePasswordProperty;
        public static DependencyProperty SecureRepeatPasswordProperty;

        public AddUserWithoutAccessRightsPageViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }

        public AddUserWithoutAccessRightsPageView()
        {
            InitializeComponent();
            mViewModel = new AddUserWithoutAccessRightsPageViewModel();
            this.DataContext = mViewModel;

            // NOTE: Datab indings are quite easy in XAML. In this case we do it here in code simply to be independent of
            //       properties from external namespaces:
            if ((SecurePasswordProperty == null) && (SecureRepeatPasswordProperty == null))
            {
                SecurePasswordProperty = DependencyProperty.RegisterAttached("SecurePassword", typeof(SecureString),
                  typeof(AddUserWithoutAccessRightsPageView));

                SecureRepeatPasswordProperty = DependencyProperty.RegisterAttached("SecureRepeatPassword", typeof(SecureString),
                  typeof(AddUserWithoutAccessRightsPageView));
            }

            // The binding path is the attached property's name, so the view model must expose a
            // property with that exact name. ValidatesOnDataErrors lets the view model's data
            // errors mark the password box, and PropertyChanged pushes each change immediately.
            Binding tBinding = new Binding(SecurePasswordProperty.Name);
            tBinding.Source = mViewModel;
            tBinding.ValidatesOnDataErrors = true;
            tBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tBinding.Mode = BindingMode.TwoWay;
            PasswordName.SetBinding(SecurePasswordProperty, tBinding);

            Binding tBinding2 = new Binding(SecureRepeatPasswordProperty.Name);
            tBinding2.Source = mViewModel;
            tBinding2.ValidatesOnDataErrors = true;
            tBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tBinding2.Mode = BindingMode.TwoWay;
            RepeatPasswordName.SetBinding(SecureRepeatPasswordProperty, tBinding2);

            // Handlers are attached only here and never detached, so they live as long as the
            // control.
            this.Loaded += AddUserWithoutAccessRightsPageView_Loaded;
            UserNameTextBox.PreviewKeyDown += UserNameTextBox_PreviewKeyDown;
            PasswordName.PreviewKeyDown += PasswordName_PreviewKeyDown;
            RepeatPasswordName.PreviewKeyDown += RepeatPasswordName_PreviewKeyDown;
            // The same handler cancels both copy and paste on all three fields, so text can only
            // be typed in.
            DataObject.AddPastingHandler(UserNameTextBox, OnCancelCommand);
            DataObject.AddCopyingHandler(UserNameTextBox, OnCancelCommand);
            DataObject.AddPastingHandler(PasswordName, OnCancelCommand);
            DataObject.AddCopyingHandler(PasswordName, OnCancelCommand);
            DataObject.AddPastingHandler(RepeatPasswordName, OnCancelCommand);
            DataObject.AddCopyingHandler(RepeatPasswordName, OnCancelCommand);
        }

        /// <summary>
        /// Keeps a column header at least 350 wide. A new width of 200, or exactly 350, sets the
        /// column to 350 and marks the event handled; 351 or more is left alone.
        /// </summary>
        private void HandleColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            double width = sizeChangedEventArgs.NewSize.Width;
            if (width <= 350)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 350;
            }
        }

        private void OnCancelCommand(object sender, DataObjectEventArgs e)
        {
            e.CancelCommand();
        }

        /// <summary>
        /// Swallowing Space in preview blocks spaces from being typed in this box; the two handlers
        /// below do the same for the other fields.
        /// </summary>
        private void RepeatPasswordName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void PasswordName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void UserNameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each value is set to something non-empty and then to empty, so the view model sees a
        /// real change even though the end state is empty.
        /// </summary>
        void AddUserWithoutAccessRightsPageView_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.UserNameTextbox == null)
            {
                ViewModel.UserNameTextbox = "a";
                ViewModel.UserNameTextbox = string.Empty;
            }

            // One SecureString holding a non-empty dummy value is briefly assigned to both
            // password properties before each is replaced by a new empty SecureString.
            SecureString tSecureString = new SecureString();
            char[] tDummyPasswordChars = "abcdef".ToCharArray();
            foreach (char tDummyChar in tDummyPasswordChars)
            {
                tSecureString.AppendChar(tDummyChar);
            }
            ViewModel.SecureRepeatPassword = tSecureString;
            ViewModel.SecureRepeatPassword = new SecureString();
            ViewModel.SecurePassword = tSecureString;
            ViewModel.SecurePassword = new SecureString();
        }

        /// <summary>
        /// Copies both the plain text and the SecureString from the box into the view model.
        /// </summary>
        void Password_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox tPasswordBox = (sender as PasswordBox);

            if (tPasswordBox != null)
            {
                mViewModel.Password = tPasswordBox.Password; // NOTE: We should not use binding results but use actual user input:
                                                          // SecureString contains the users input, no matter if user input caused validation errors
                mViewModel.SecurePassword = tPasswordBox.SecurePassword;
            }
        }

        void RepeatPassword_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox tPasswordBox = (sender as PasswordBox);
            if (tPasswordBox != null)
            {
                mViewModel.RepeatPassword = tPasswordBox.Password; // NOTE: We should not use binding results but use actual user input:
                                                                // SecureString contains the users input, no matter if user input caused validation errors
                mViewModel.SecureRepeatPassword = tPasswordBox.SecurePassword;
            }
        }

        /// <summary>
        /// Assumes the view sits somewhere below a HostWizardView in the logical tree; the walk has
        /// no other stop condition.
        /// </summary>
        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject tParent = this.Parent;
            while (!(tParent is HostWizardView))
            {
                tParent = LogicalTreeHelper.GetParent(tParent);
            }

            ((HostWizardView)tParent).GetViewModel.StatusMessage = string.Empty;

            // The status message is cleared first, so invalid input ends with an empty message and
            // no change to the lists.
            if (ViewModel.IsValidNewUserInput)
            {
                // The limit is checked with <=, so adding stops once it is reached. The terminal
                // list starts with the Administrator row, which does not count toward the limit.
                // Example: maximum 8, 4 rows on the terminal and 5 new users gives 4 - 1 + 5 = 8,
                // and adding is refused.
                if (ViewModel.MaximumUserCount <= ViewModel.TerminalUserInfoCollection.Count - 1 + ViewModel.UserInfoCollection.Count)
                {
                    ((HostWizardView)tParent).GetViewModel.StatusMessage = "Maximum number of " + ViewModel.MaximumUserCount + " users reached";
                    return;
                }
                // Exact match against pending users only; the next check covers users already on
                // the terminal.
                if (ViewModel.UserInfoCollection.FirstOrDefault(ui => ui.UserName == ViewModel.UserNameTextbox) != null)
                {
                    ((HostWizardView)tParent).GetViewModel.StatusMessage = "User is already in new user list";
                    return;
                }
                if (ViewModel.TerminalUserInfoCollection.FirstOrDefault(ui => ui.UserName == ViewModel.UserNameTextbox) != null)
                {
                    ((HostWizardView)tParent).GetViewModel.StatusMessage = "User already exists on terminal";
                    return;
                }

                // Only the user name and the plain-text password are stored in the new entry.
                UserInfo tUserInfo = new UserInfo();
                tUserInfo.UserName = ViewModel.UserNameTextbox;
                tUserInfo.Password = ViewModel.Password;
               

                ViewModel.UserInfoCollection.Add(tUserInfo);
                ViewModel.UserNameTextbox = string.Empty;
                // The user name is always cleared, but the password boxes keep their content while
                // IsKeepValuesChecked is true.
                if (ViewModel.IsKeepValuesChecked == false)
                {
                    PasswordName.Clear();
                    RepeatPasswordName.Clear();
                }
            }
        }

        /// <summary>
        /// Removes every selected pending user from the collection, then refreshes the list.
        /// </summary>
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            if (ListViewNewUser.SelectedItems.Count > 0)
            {
                // The loop ends only because removing an item from the collection also drops it
                // from SelectedItems; each pass removes the current SelectedItem.
                while (ListViewNewUser.SelectedItems.Count > 0)
                {
                    ViewModel.UserInfoCollection.Remove((UserInfo)ListViewNewUser.SelectedItem);
                }
                ListViewNewUser.Items.Refresh();
            }
        }
    }
}
