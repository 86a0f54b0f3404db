/*
 * Shows a wizard page that displays the project CRC to be downloaded. The control creates its own
 * SafetyPlcDownloadViewModel and makes it the DataContext, so the XAML binds to the same instance
 * that ViewModel returns. The view model holds only that CRC and its label, and IsValid is always
 * true, so the page never blocks the wizard.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess
{
    /// <summary>
    /// Interaktionslogik für SafetyPlcDownload.xaml
    /// </summary>
    ///
    
    
    public partial class SafetyPlcDownload : UserControl
    {
        /// <summary>
        /// ViewModel that contains all the properties of the user control.
        /// </summary>
        private SafetyPlcDownloadViewModel mViewModel;

        #region Public Properties

        /// <summary>
        /// Read-only ViewModel that contains the properties of the user controls.
        /// </summary>
        public SafetyPlcDownloadViewModel ViewModel
        {
            get { return mViewModel; }
        }
        #endregion


        /// <summary>
        /// Standard constructor
        /// </summary>
        public SafetyPlcDownload() : base()
        {
            this.InitializeComponent();
            mViewModel = new SafetyPlcDownloadViewModel();
            this.DataContext = mViewModel;
        }


    }

    public class SafetyPlcDownloadViewModel : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase
    {
        private UInt32 mProjectCRCToDownload;

        public string LabelProjectCrcToDownload
        {
            get
            {
                return Resources.TargetSystemConfigTSafetyPLC_DownloadLabelCrcToDownload;
            }
        }
        /// <summary>
        /// An unsigned 32-bit value; the setter raises no change notification, so a change made
        /// after the view has bound is not pushed to it.
        /// </summary>
        public UInt32 ProjectCRCToDownload
        {
            get
            {
                return mProjectCRCToDownload;
            }
           set
            {
                mProjectCRCToDownload = value;
            }
        }

        public SafetyPlcDownloadViewModel() : base()
        {
        }

        /// <summary>
        /// The getter ignores all state and the setter discards its value.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
            set { }
        }

    }
}
