/*
 * Hosts an activation page whose password box feeds an ActivationViewModel that the view creates
 * and uses as its DataContext. A two-way binding with data-error validation links the box's
 * SecurePasswordActivation property to the view model property of the same name, so the view
 * model's indexer checks the password whenever it changes. Password_Changed copies the plain and
 * the secure text into the view model. On load, the view model's secure password goes through a
 * non-empty value to an empty one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Security;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public partial class ActivationView : UserControl
    {
        /// <summary>
        /// The registered name is used as the binding path, so it must equal both the view model
        /// property name and the key that its indexer validates.
        /// </summary>
        public static readonly DependencyProperty SecurePasswordActivationProperty =
            DependencyProperty.RegisterAttached("SecurePasswordActivation", typeof(SecureString), typeof(GeneralSettingsView));

        private ActivationViewModel mViewModel;
        public ActivationViewModel ViewModel
        {
            get { return this.mViewModel; }
        }

        public ActivationView()
        {
            InitializeComponent();
            this.mViewModel = new ActivationViewModel();
            DataContext = this.mViewModel;
            Binding binding = new Binding(SecurePasswordActivationProperty.Name);
            binding.Source = this.mViewModel;
            binding.ValidatesOnDataErrors = true;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.TwoWay;
            this.LoginPassword.SetBinding(SecurePasswordActivationProperty, binding);

            Loaded += ActivationView_Loaded;
            LoginPassword.PreviewKeyDown += PasswordName_PreviewKeyDown;
        }

        private void Password_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox passwordBoxSender = sender as PasswordBox;

            if (passwordBoxSender != null)
            {
                mViewModel.Password = (sender as PasswordBox).Password;
                mViewModel.SecurePasswordActivation = (sender as PasswordBox).SecurePassword;
            }
        }
        private void PasswordName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Spaces are swallowed before the password box sees them, so a space can't be typed
            // into the password from the keyboard.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void ActivationView_Loaded(object sender, RoutedEventArgs e)
        {
            SecureString tmpSecurePassword = new SecureString();
            foreach (char c in "abcdef".ToCharArray())
                tmpSecurePassword.AppendChar(c);
            // Assigning a six-character value and then a new empty one changes the reference
            // twice, so the view model notifies twice and ends up holding an empty SecureString,
            // which the indexer treats as invalid.
            this.ViewModel.SecurePasswordActivation = tmpSecurePassword;
            this.ViewModel.SecurePasswordActivation = new SecureString();
        }
    }
}
