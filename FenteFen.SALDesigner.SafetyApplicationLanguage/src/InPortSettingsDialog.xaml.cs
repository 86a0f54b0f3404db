/*
 * A WPF dialog that edits an IInPortSettings object. The constructor stores the settings, builds
 * the XAML-defined controls, then makes the settings the DataContext. Each button handler forwards
 * its click straight to one settings method, so changes reach the object while the dialog is still
 * open. Cancel calls ReloadCurrentState before closing with false. OK closes with true and does
 * nothing else.
 */
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public partial class InPortSettingsDialog 
    {
        public InPortSettingsDialog( IInPortSettings inPortSettings)
        {
            // This is the only assignment to InPortSettings, so every handler below acts on the
            // object passed in here.
            InPortSettings = inPortSettings;
            InitializeComponent();
            // XAML bindings without their own source resolve against the settings object, not the
            // dialog. So the label properties below are reachable only through bindings that name
            // the dialog as their source.
            DataContext = inPortSettings;
        }

        /// <summary>
        /// Each label reads the localized resource on every access, so it returns whatever that
        /// resource yields when the binding reads it.
        /// </summary>
        public string WindowTitle => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_WindowTitleFixedPart;

        public string ChannelInterfaceHeader => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_ChannelInterfaceHeader;

        public string ContactHeader => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_ContactHeader;

        public string DeactivatedLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_DeactivatedLabel;

        public string SingleChannelLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_SingleChannelLabel;

        public string TwoChannelLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_TwoChannelLabel;

        public string DiscrepancyTimeLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_DiscrepancyTimeLabel;

        public string MakeContactLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_MakeContactLabel;

        public string BreakContactLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.InPortSettingsDialog_BreakContactLabel;

        public string OkLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_OK;

        public string CancelLabel => Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Cancel;

        public IInPortSettings InPortSettings { get; private set; }

        private void Deactivated_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            InPortSettings.Deactivate();
        }

        private void SingleChannel_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            InPortSettings.ActivateSingleChannel();
        }

        private void TwoChannel_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            InPortSettings.ActivateTwoChannel();
        }

        private void BreakContact_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            InPortSettings.BreakContact();
        }

        private void MakeContact_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            InPortSettings.MakeContact();
        }

        /// <summary>
        /// The step size and any limits on the discrepancy time are left to the settings object.
        /// </summary>
        private void IncreaseDiscrepancyTime_Click(object sender, RoutedEventArgs e)
        {
            InPortSettings.IncreaseDiscrepancyTime();
        }

        private void DecreaseDiscrepancyTime_Click(object sender, RoutedEventArgs e)
        {
            InPortSettings.DecreaseDiscrepancyTime();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal WPF window closes it, so the reload has to run
            // first.
            InPortSettings.ReloadCurrentState();
            DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // No extra call is needed, because the clicks already applied each change to the
            // settings object.
            DialogResult = true;
        }
    }
}
