/*
 * Collects a fault injection test id and stores it in FITController.FaultInjectionTestId after the
 * FITController.FaultInjectionPrefix. Loading shows that prefix in parentheses and focuses the
 * input box. Enter or OK store the id and accept the dialog. The other button rejects it without
 * storing anything.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System.Windows;
using System.Windows.Input;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.FIT
{
    /// <summary>
    /// Interaction logic for FITDialog.xaml
    /// </summary>
    public partial class FITDialog : Window
    {
        public FITDialog()
        {
            InitializeComponent();

            this.Loaded += FITDialog_Loaded;
            this.KeyUp += FITDialog_KeyUp;
        }


        private void SetId()
        {
            // Only surrounding whitespace is trimmed, so " 7 " becomes prefix + "7". Empty input
            // stores just the prefix.
            FITController.FaultInjectionTestId = FITController.FaultInjectionPrefix + fitId.Text.Trim();
        }

        void FITDialog_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SetId();

                // Setting DialogResult on a window opened with ShowDialog also closes it.
                DialogResult = true;
            }
        }

        void FITDialog_Loaded(object sender, RoutedEventArgs e)
        {
            prefixLabel.Content = "(" + FITController.FaultInjectionPrefix + ")";
            fitId.Focus();
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            SetId();

            DialogResult = true;
            Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
