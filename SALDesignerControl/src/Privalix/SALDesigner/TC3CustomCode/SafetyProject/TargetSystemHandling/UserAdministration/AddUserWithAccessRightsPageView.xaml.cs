/*
 * Code-behind for a WPF page that gathers a user name, a password typed twice and a set of access
 * rights, then appends each accepted entry to the view model's list of new users. The constructor
 * registers two attached SecureString properties and binds them two-way to the view model, so the
 * view model's IDataErrorInfo indexer validates the password boxes. The Loaded handler writes
 * throwaway values into the view model so every field is validated once before the user types. The
 * Add and Delete handlers then change the view model's collections and report problems through the
 * status message of the enclosing HostWizardView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Security;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaktionslogik für AddUserWithtAccessRightsPageView.xaml
    /// </summary>
    public partial class AddUserWithAccessRightsPageView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created in the constructor and also set as the DataContext, so XAML bindings and the
        /// code-behind use the same instance.
        /// </summary>
        private AddUserWithAccessRightsPageViewModel mViewModel = null;

        /// <summary>
        /// Static and shared by all instances: the first constructed page registers both attached
        /// properties, and the bindings below use them to carry each password box's SecureString to
        /// the view model.
        /// </summary>
        public static DependencyProperty SecurePasswordProperty;
        public static DependencyProperty SecureRepeatPasswordProperty;

        public AddUserWithAccessRightsPageViewModel ViewModel
        {
            get
            {
                return this.mViewModel;
            }
        }

        public AddUserWithAccessRightsPageView()
        {
            this.InitializeComponent();
            // Registering the same property name twice for the same owner type throws, so only the
            // first instance registers and later ones reuse the stored properties.
            if (SecurePasswordProperty == null && SecureRepeatPasswordProperty == null)
            {
                SecurePasswordProperty = DependencyProperty.RegisterAttached("SecurePassword", typeof(System.Security.SecureString), typeof(AddUserWithAccessRightsPageView));
                SecureRepeatPasswordProperty = DependencyProperty.RegisterAttached("SecureRepeatPassword", typeof(System.Security.SecureString), typeof(AddUserWithAccessRightsPageView));
            }

            mViewModel = new AddUserWithAccessRightsPageViewModel();
            DataContext = this.mViewModel;

            // The binding path is the property name, so it targets the view model's
            // SecurePassword. ValidatesOnDataErrors makes WPF ask the view model's indexer for
            // "SecurePassword" and show the returned message on the box.
            System.Windows.Data.Binding bindingPassword = new Binding(SecurePasswordProperty.Name);
            bindingPassword.Source = mViewModel;
            bindingPassword.ValidatesOnDataErrors = true;
            bindingPassword.ValidatesOnExceptions = true;
            bindingPassword.Mode = BindingMode.TwoWay;
            bindingPassword.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PasswordName.SetBinding(SecurePasswordProperty, bindingPassword);

            // Same arrangement for the repeat box, bound to SecureRepeatPassword and validated
            // through the indexer under that name.
            System.Windows.Data.Binding bindingRepeatPassword = new Binding(SecureRepeatPasswordProperty.Name);
            bindingRepeatPassword.Source = mViewModel;
            bindingRepeatPassword.ValidatesOnDataErrors = true;
            bindingRepeatPassword.ValidatesOnExceptions = true;
            bindingRepeatPassword.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingRepeatPassword.Mode = BindingMode.TwoWay;
            RepeatPasswordName.SetBinding(SecureRepeatPasswordProperty, bindingRepeatPassword);

            // Space is swallowed in all three input boxes, so neither names nor passwords can
            // contain it when typed.
            this.Loaded += new RoutedEventHandler(AddUserWithtAccessRightsPageView_Loaded);
            UserNameTextBox.PreviewKeyDown += new KeyEventHandler(UserNameTextBox_PreviewKeyDown);
            PasswordName.PreviewKeyDown += new KeyEventHandler(PasswordName_PreviewKeyDown);
            RepeatPasswordName.PreviewKeyDown += new KeyEventHandler(RepeatPasswordName_PreviewKeyDown);

            // Paste and copy are cancelled on all three boxes, so input can only be typed and
            // passwords cannot be copied out.
            DataObject.AddPastingHandler(UserNameTextBox, this.OnCancelCommand);
            DataObject.AddCopyingHandler(UserNameTextBox, this.OnCancelCommand);

            DataObject.AddPastingHandler(PasswordName, this.OnCancelCommand);
            DataObject.AddCopyingHandler(PasswordName, this.OnCancelCommand);

            DataObject.AddPastingHandler(RepeatPasswordName, this.OnCancelCommand);
            DataObject.AddCopyingHandler(RepeatPasswordName, this.OnCancelCommand);
        }

        /// <summary>
        /// Keeps the column at least 100 wide: if a drag takes the header to 80, the column width
        /// is put back to 100 and the event is marked handled.
        /// </summary>
        private void HandleColumnHeaderSizeNewUserChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 100;
            }
        }

        private void HandleColumnHeaderAccessRightsSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 100;
            }
        }

        /// <summary>
        /// Shared by every paste and copy registration above; cancelling the command stops the
        /// clipboard action.
        /// </summary>
        private void OnCancelCommand(object sender, DataObjectEventArgs e)
        {
            e.CancelCommand();
        }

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
        /// Runs the validation once before any input. Setting a non-empty value and then an empty
        /// one makes each setter see a change and raise PropertyChanged, so the indexer sets the
        /// three validity flags from the empty state. Without this, IsValidNewUserInput would keep
        /// the false values the flags start with.
        /// </summary>
        private void AddUserWithtAccessRightsPageView_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.UserNameTextbox == null)
            {
                ViewModel.UserNameTextbox = "a";
                ViewModel.UserNameTextbox = String.Empty;
            }

            // A six-character value is assigned first and a new empty SecureString second. The
            // setters compare references, so both assignments count as changes and trigger
            // validation.
            SecureString tempSecureString = new SecureString();
            foreach (char key in "abcdef".ToCharArray())
            {
                tempSecureString.AppendChar(key);
            }
            ViewModel.SecureRepeatPassword = tempSecureString;
            ViewModel.SecureRepeatPassword = new SecureString();
            ViewModel.SecurePassword = tempSecureString;
            ViewModel.SecurePassword = new SecureString();
        }

        /// <summary>
        /// Password is set before SecurePassword because the SecurePassword setter raises the
        /// notifications that start validation, and the indexer's mismatch check compares these
        /// plain strings.
        /// </summary>
        private void Password_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                mViewModel.Password = passwordBox.Password;
                mViewModel.SecurePassword = passwordBox.SecurePassword;
            }
        }

        /// <summary>
        /// Mirrors Password_Changed for the repeat box, with the plain string written before the
        /// SecureString for the same reason.
        /// </summary>
        private void RepeatPassword_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                mViewModel.RepeatPassword = passwordBox.Password;
                mViewModel.SecureRepeatPassword = passwordBox.SecurePassword;
            }
        }

        /// <summary>
        /// Clears the status message, then either rejects the entry with a message or adds a new
        /// UserInfo. The checks run in order: input validity, user limit, duplicate in the new
        /// list, duplicate on the terminal, then at least one selected right. The first check that
        /// fails sets the message.
        /// </summary>
        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            // The loop expects a HostWizardView somewhere above this control in the logical tree;
            // its view model holds the status message shown to the user.
            DependencyObject parent = this.Parent;
            while (!(parent is HostWizardView))
            {
                parent = System.Windows.LogicalTreeHelper.GetParent(parent);
            }
            ((HostWizardView)parent).GetViewModel.StatusMessage = String.Empty;

            if (ViewModel.IsValidNewUserInput)
            {
                // This fires once the count reaches MaximumUserCount; the terminal list's
                // Administrator row is not counted. For example, a maximum of 5 with 3 terminal
                // rows and 3 new users gives 3 - 1 + 3 = 5, and the add is refused.
                if (ViewModel.MaximumUserCount <= ViewModel.TerminalUserInfoCollection.Count - 1 + ViewModel.UserInfoCollection.Count)
                {
                    ((HostWizardView)parent).GetViewModel.StatusMessage = "Maximum number of " + ViewModel.MaximumUserCount.ToString() + " users reached";
                }
                else if (ViewModel.UserInfoCollection.FirstOrDefault(o => o.UserName == ViewModel.UserNameTextbox) != null)
                {
                    ((HostWizardView)parent).GetViewModel.StatusMessage = "User is already in new user list";
                }
                else if (ViewModel.TerminalUserInfoCollection.FirstOrDefault(ui => ui.UserName == ViewModel.UserNameTextbox) != null)
                {
                    ((HostWizardView)parent).GetViewModel.StatusMessage = "User already exists on terminal";
                }
                else if (ViewModel.AccessRightsCheckBoxList.Count(i => i.IsSelected == true) == 0)
                {
                    ((HostWizardView)parent).GetViewModel.StatusMessage = "No access rights selected";
                    // Switches to the access-rights tab so the user sees where the missing
                    // selection is.
                    NewUserTabs.SelectedItem = TabAccessRights;
                }
                else
                {
                    // The password is stored as the plain string taken from the password box, not
                    // the SecureString.
                    UserInfo ui = new UserInfo();
                    ui.UserName = ViewModel.UserNameTextbox;
                    ui.Password = ViewModel.Password;
                    ui.AccesRights = new System.Collections.ObjectModel.Collection<AccessRights>();

                    // Every entry, selected or not, is passed to a new AccessRights, so the user's
                    // list holds objects separate from the checkbox list that is reset below.
                    foreach (AccessRights asci in ViewModel.AccessRightsCheckBoxList)
                    {
                        ui.AccesRights.Add(new AccessRights(asci));
                    }

                    ViewModel.UserInfoCollection.Add(ui);

                    // The user name is always cleared after an add; the passwords and right
                    // selections are cleared only when keep-values is unchecked.
                    ViewModel.UserNameTextbox = string.Empty;
                    if (!ViewModel.IsKeepValuesChecked)
                    {
                        PasswordName.Clear();
                        RepeatPasswordName.Clear();
                        foreach (AccessRights asci in ViewModel.AccessRightsCheckBoxList)
                        {
                            asci.IsSelected = false;
                        }
                    }
                }
            }
            else
            {
                ((HostWizardView)parent).GetViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_UserCredentials_ErrorMessage;
                // Invalid credentials switch to the credentials tab, where the validation messages
                // are shown.
                NewUserTabs.SelectedItem = TabUserCredentials;
            }

            // Setting each auto-width column to a fixed width and then back to NaN makes WPF
            // measure it again, so the columns fit the new list content.
            foreach (var column in (ListViewNewUser.View as GridView).Columns)
            {
                if (Double.IsNaN(column.Width))
                {
                    column.Width = column.ActualWidth;
                }
                column.Width = Double.NaN;
            }
        }

        /// <summary>
        /// Removing an item from the bound collection also drops it from the selection, so the loop
        /// removes the first selected item until none are left.
        /// </summary>
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            if (ListViewNewUser.SelectedItems.Count > 0)
            {
                while (ListViewNewUser.SelectedItems.Count > 0)
                {
                    ViewModel.UserInfoCollection.Remove((UserInfo)ListViewNewUser.SelectedItem);
                }
                ListViewNewUser.Items.Refresh();
            }
        }

        /// <summary>
        /// Recoursivley searches for the type of a child element when the parent type is known.
        /// This is used to e.g. change the textbox control template from the code-behind.
        /// Usage: TextBox UserNameTextBox = FindVisualChild<TextBox>(Username);
        /// http://www.codeproject.com/KB/WPF/XamlStylingMarkup.aspx
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // Searches depth first: each child is tested before its own subtree is searched, the
            // first match in that order is returned, and null is returned when nothing matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject childOfObj = VisualTreeHelper.GetChild(obj, i);

                if (childOfObj != null && childOfObj is childItem)
                {
                    return (childItem)childOfObj;
                }

                childItem childOfChild = FindVisualChild<childItem>(childOfObj);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }
    }
}
