/*
 * Hosts a login form on a wizard page, with a LoginPageViewModel as its data context. The
 * PasswordBox is bound to the view model's SecurePassword through an attached property, so the
 * view model's IDataErrorInfo errors appear on it. Password_Changed copies the box's plain and
 * secure values into the view model, and Space is swallowed in all three input fields. On Loaded,
 * each field is pushed through its setter so the view model validates it once. The target device
 * name is then appended to the host wizard's title when the login runs within a multi-download.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for LoginPageView.xaml
    /// </summary>
    public partial class LoginPageView : UserControl
    {
        private LoginPageViewModel mViewModel;

        public LoginPageViewModel ViewModel
        {
            get
            {
                return this.mViewModel;
            }
        }

        public LoginPageView()
        {
            InitializeComponent();

            this.mViewModel = new LoginPageViewModel();
            this.DataContext = this.mViewModel;

            // The path is the attached property's name, "SecurePassword", which matches both the
            // view model property and the indexer key that validates it. TwoWay with
            // PropertyChanged lets a notification from the view model refresh the field and re-run
            // that validation.
            var binding = new System.Windows.Data.Binding(LoginPageView.SecurePasswordProperty.Name)
            {
                Source = this.mViewModel,
                ValidatesOnDataErrors = true,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.LoginPassword.SetBinding(LoginPageView.SecurePasswordProperty, binding);

            this.Loaded += LoginPageView_Loaded;

            this.UserNameTextBox.PreviewKeyDown += UserNameTextBox_PreviewKeyDown;
            this.LoginPassword.PreviewKeyDown   += PasswordName_PreviewKeyDown;
            this.SerialNumberTextbox.PreviewKeyDown += SerialNumberTextbox_PreviewKeyDown;
        }

        /// <summary>
        /// Sets the box text from code and then calls the handler directly with null args, so the
        /// view model holds the new plain and secure values at once.
        /// </summary>
        internal void ChangePassword(string pw)
        {
            this.LoginPassword.Password = pw;
            this.Password_Changed(this.LoginPassword, null);
        }

        /// <summary>
        /// Marking Space handled in the preview phase keeps it from being typed into the serial
        /// number; the two handlers below do the same for the password and user name.
        /// </summary>
        private void SerialNumberTextbox_PreviewKeyDown(object sender, KeyEventArgs e)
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
        /// Senders that are not a PasswordBox are ignored. Assigning a SecureString instance that
        /// differs from the stored one raises PropertyChanged, which drives the binding's
        /// validation.
        /// </summary>
        private void Password_Changed(object sender, System.Windows.RoutedEventArgs args)
        {
            var field = sender as PasswordBox;
            if (field != null)
            {
                this.mViewModel.Password       = field.Password;
                this.mViewModel.SecurePassword = field.SecurePassword;
            }
        }

        public static readonly DependencyProperty SecurePasswordProperty =
            DependencyProperty.RegisterAttached("SecurePassword", typeof(SecureString), typeof(LoginPageView));

        private void LoginPageView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Force the binding to execute
            SecureString tmpSecurePassword = new SecureString();
            // The placeholder is a new instance, unlike the current value, so its assignment
            // always notifies and the password is validated at least once.
            foreach (char Char in "abcdef".ToCharArray())
            {
                tmpSecurePassword.AppendChar(Char);
            }
            ViewModel.SecurePassword = tmpSecurePassword;
            // An empty box ends on yet another new empty instance, which validates as empty and
            // leaves the password invalid; otherwise the box's real value replaces the
            // placeholder.
            if(string.IsNullOrEmpty(LoginPassword.Password))
            {
                ViewModel.SecurePassword = new SecureString();
            }
            else
            {
                Password_Changed(LoginPassword, null);
            }

            // Set and reset so we get the validation execution
            string store = ViewModel.UserNameTextbox;
            // The setters skip equal values, so this detour makes sure a notification fires. If
            // the stored name is "abc", the empty step notifies; if it is empty, the "abc" step
            // does; either way the field ends on its original value.
            ViewModel.UserNameTextbox = "abc";
            ViewModel.UserNameTextbox = string.Empty;
            ViewModel.UserNameTextbox = store;

            // Same set-and-restore for the serial number, so its validity flag is filled too.
            string store2 = ViewModel.SerialNumberTextbox;
            ViewModel.SerialNumberTextbox = "123";
            ViewModel.SerialNumberTextbox = string.Empty;
            ViewModel.SerialNumberTextbox = store2;

            HostWizardDialogView hostWizardDialogView = System.Windows.Window.GetWindow(this) as HostWizardDialogView;
            // Applies only when the window is a HostWizardDialogView with a view model, the login
            // runs within a multi-download and a device name is set. E.g. device "Drive1" gives
            // the multi-download title followed by " (Drive1)".
            if (hostWizardDialogView != null && hostWizardDialogView.ViewModel != null && ViewModel.IsLoginWithinMultiDownload && !string.IsNullOrEmpty(ViewModel.TargetDevieName))
            {
                hostWizardDialogView.ViewModel.WizardTitle = MultiDownload.MultiDownload.WizardTitle + @" (" + ViewModel.TargetDevieName + ")";
            }
        }
    }
}
