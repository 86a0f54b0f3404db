/*
 * Backs the general settings page, whose user name box and password box are tied to a
 * GeneralSettingsViewModel that the view creates as its DataContext. The box's SecurePassword
 * property is bound two-way, with data-error validation, to the view model property of the same
 * name. Password_Changed copies the plain and the secure text into the view model. On load, a
 * password already held by the view model becomes the secure password if it is 6 to 16 characters
 * long; otherwise the secure password is emptied. The user name is then cycled so that its binding
 * refreshes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Security;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public partial class GeneralSettingsView : UserControl
    {
        public static readonly DependencyProperty SecurePasswordProperty =
            DependencyProperty.RegisterAttached("SecurePassword", typeof(SecureString), typeof(GeneralSettingsView));
        
        private GeneralSettingsViewModel mViewModel;
        public GeneralSettingsViewModel ViewModel
        {
            get { return this.mViewModel; }
        }

        public GeneralSettingsView()
        {
            InitializeComponent();
            this.mViewModel = new GeneralSettingsViewModel();
            DataContext = this.mViewModel;
            Binding binding = new Binding(SecurePasswordProperty.Name);
            binding.Source = this.mViewModel;
            binding.ValidatesOnDataErrors = true;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.TwoWay;
            this.LoginPassword.SetBinding(SecurePasswordProperty, binding);

            Loaded += GeneralSettingsView_Loaded;
            UserNameTextBox.PreviewKeyDown += UserNameTextBox_PreviewKeyDown;
            // Both boxes swallow the space key, so neither the user name nor the password can get
            // a space from the keyboard.
            LoginPassword.PreviewKeyDown += PasswordName_PreviewKeyDown;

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

        private void Password_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox passwordBoxSender = sender as PasswordBox;

            if (passwordBoxSender != null)
            {
                mViewModel.Password = (sender as PasswordBox).Password;
                mViewModel.SecurePassword = (sender as PasswordBox).SecurePassword;
            }
        }

        private void GeneralSettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            SecureString tmpSecurePassword = new SecureString();
            foreach (char c in "abcdef".ToCharArray())
                tmpSecurePassword.AppendChar(c);
            // A six-character value is assigned first, so the bound property changes at least once
            // more before the final value is set below.
            this.ViewModel.SecurePassword = tmpSecurePassword;
            // Example: a prefilled 5-character password leaves an empty secure password, while a
            // 10-character one is copied character by character.
            if (!String.IsNullOrEmpty(this.ViewModel.Password))
            {
                // reset a prefilled password that violates the length limits
                if (this.ViewModel.Password.Length > 16 || this.ViewModel.Password.Length < 6)
                {
                    this.ViewModel.SecurePassword = new SecureString();
                }
                else
                {
                    // Copy the prefilled password into the secure password.
                    SecureString prefilledSecurePassword = new SecureString();
                    foreach (char ch in this.ViewModel.Password)
                        prefilledSecurePassword.AppendChar(ch);
                    this.ViewModel.SecurePassword = prefilledSecurePassword;
                }
            }
            else
            {
                this.ViewModel.SecurePassword = new SecureString();
            }

            // trigger databinding
            string saveUsername = this.ViewModel.UserNameTextbox;
            // Because "abc" and "" differ from each other, at least one of these assignments
            // differs from the current name, whatever it is, and the last one restores the saved
            // name.
            this.ViewModel.UserNameTextbox = "abc";
            this.ViewModel.UserNameTextbox = "";
            this.ViewModel.UserNameTextbox = saveUsername;


            // The content is stretched horizontally and a layout pass forced only when the view is
            // hosted in a HeaderedContentControl; otherwise nothing changes.
            HeaderedContentControl parent = this.Parent as HeaderedContentControl;
            if (parent != null)
            {
                parent.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                parent.UpdateLayout();
            }
        }
    }
}
