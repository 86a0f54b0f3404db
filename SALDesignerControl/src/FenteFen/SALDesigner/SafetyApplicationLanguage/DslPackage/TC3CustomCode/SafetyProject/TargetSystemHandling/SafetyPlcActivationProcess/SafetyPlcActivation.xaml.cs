/*
 * Shows a wizard page with the online project CRC and a text box for the user's confirmation CRC.
 * The control creates its own SafetyPlcActivationViewModel and makes it the DataContext, so the
 * XAML bindings and callers of ViewModel share one instance. The view model only stores the two
 * CRC values and serves resource labels; it compares nothing, and IsValid is always true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess
{
    /// <summary>
    /// Interaktionslogik für SafetyPlcActivation.xaml
    /// </summary>
    ///
    
    
    public partial class SafetyPlcActivation : UserControl
    {
        /// <summary>
        /// ViewModel that contains all the properties of the user control.
        /// </summary>
        private SafetyPlcActivationViewModel mViewModel;

        #region Public Properties

        /// <summary>
        /// Read-only ViewModel that contains the properties of the user controls.
        /// </summary>
        public SafetyPlcActivationViewModel ViewModel
        {
            get { return mViewModel; }
        }
        #endregion


        /// <summary>
        /// Standard constructor
        /// </summary>
        public SafetyPlcActivation() : base()
        {
            this.InitializeComponent();
            // Created before DataContext is assigned, so the XAML bindings resolve against this
            // instance and ViewModel is never null after construction.
            mViewModel = new SafetyPlcActivationViewModel();
            this.DataContext = mViewModel;
            // PreviewKeyDown tunnels before the text box handles the key, so marking Space handled
            // in the handler keeps spaces out of the typed CRC.
            ProjectCRCUserTextbox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ProjectCRCUserTextbox_PreviewKeyDown);
        }
        private void ProjectCRCUserTextbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }

    }

    public class SafetyPlcActivationViewModel : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase
    {
        private string mProjectCRCUser;
        private UInt32 mProjectCRCOnline;

        public string LabelOnlineProjectCrc
        {
            get
            {
                return Resources.TargetSystemConfigTSafetyPLC_UnlockingLabelOnlineCrc;
            }
        }
        public string LabelConfirmProjectCrc
        {
            get
            {
                return Resources.TargetSystemConfigTSafetyPLC_UnlockingLabelConfirmCrc;
            }
        }
        /// <summary>
        /// Holds the user's typed text as a plain string with no parsing; the setter raises no
        /// change notification, so a value set from code is not pushed to a view already bound to
        /// it.
        /// </summary>
        public string ProjectCRCUser
        {
            get
            {
                return mProjectCRCUser;
            }
            set
            {
                mProjectCRCUser = value;
            }
        }
        public UInt32 ProjectCRCOnline
        {
            get
            {
                return mProjectCRCOnline;
            }
            set
            {
                mProjectCRCOnline = value;
            }
        }


        public SafetyPlcActivationViewModel() : base()
        {
        }

        /// <summary>
        /// The getter is always true and assignments are discarded, so this page never reports
        /// itself invalid to the wizard host.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
            set { }
        }

    }
}
