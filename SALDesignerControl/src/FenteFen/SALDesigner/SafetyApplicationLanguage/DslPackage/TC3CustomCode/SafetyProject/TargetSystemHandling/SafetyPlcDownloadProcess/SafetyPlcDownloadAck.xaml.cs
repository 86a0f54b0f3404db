/*
 * Shows a wizard page where the user types a project CRC next to the reloaded CRC. The control
 * creates its own SafetyPlcDownloadAckViewModel, makes it the DataContext and blocks typed spaces
 * in the CRC text box. The view model keeps the typed text as a string and the reloaded CRC as an
 * unsigned 32-bit number; only the reloaded CRC raises a change notification, and IsValid is
 * always true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess
{
    /// <summary>
    /// Interaktionslogik für SafetyPlcDownloadAck.xaml
    /// </summary>
    ///
    
    
    public partial class SafetyPlcDownloadAck : UserControl
    {
        /// <summary>
        /// ViewModel that contains all the properties of the user control.
        /// </summary>
        private SafetyPlcDownloadAckViewModel mViewModel;

        #region Public Properties

        /// <summary>
        /// Read-only ViewModel that contains the properties of the user controls.
        /// </summary>
        public SafetyPlcDownloadAckViewModel ViewModel
        {
            get { return mViewModel; }
        }
        #endregion


        /// <summary>
        /// Standard constructor
        /// </summary>
        public SafetyPlcDownloadAck() : base()
        {
            this.InitializeComponent();
            mViewModel = new SafetyPlcDownloadAckViewModel();
            this.DataContext = mViewModel;
            // Handling Space in the tunneling PreviewKeyDown stops the text box from ever
            // receiving the key, so no space can be typed into the CRC.
            ProjectCRCUserTextbox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ProjectCRCUserTextbox_PreviewKeyDown);
        }
        private void ProjectCRCUserTextbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }
    }

    public class SafetyPlcDownloadAckViewModel : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase
    {
        private string mProjectCRCUser;
        private UInt32 mProjectCRCReloaded;


        public SafetyPlcDownloadAckViewModel() : base()
        {
        }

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

        public UInt32 ProjectCRCReloaded
        {
            get
            {
                return mProjectCRCReloaded;
            }
            set
            {
                mProjectCRCReloaded = value;
                // Notifies bindings so the view picks up a value assigned after it has bound; the
                // ProjectCRCUser setter does not do this.
                OnPropertyChanged("ProjectCRCReloaded");
            }
        }


        /// <summary>
        /// Always true and discards assignments, so no check of the typed CRC against the reloaded
        /// one happens here.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
            set { }
        }
    }
}
