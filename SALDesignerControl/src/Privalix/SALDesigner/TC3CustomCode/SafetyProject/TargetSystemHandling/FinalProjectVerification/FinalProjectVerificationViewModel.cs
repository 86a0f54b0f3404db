/*
 * Backs a final verification wizard page that holds download entries, a manual confirmation flag
 * and an override flag. It reports the page valid either when the override is set, or when every
 * entry's download succeeded and the manual check is ticked. Each setter of those three values
 * raises change notifications for itself and for IsValid, then asks WPF to re-query command states
 * so commands reading IsValid see the new result. Column header texts are fixed at construction.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification
{
    public class FinalProjectVerificationViewModel : HostWizardPageViewModelBase
    {
        #region Private Fields

        private ObservableCollection<DownloadInfo> mDownloadInfoCollection = new ObservableCollection<DownloadInfo>();
        private bool mManualCheck = false;
        private bool mIgnoreDownloadResultsAndManualCheck = false;
        private Visibility mIsVisibleCheckBox = Visibility.Visible;
        /// <summary>
        /// Three header texts are set once by the constructor, while the other two headers come
        /// straight from resources.
        /// </summary>
        private string mColumnHeader_Text_ConfiguredDatasets;
        private string mColumnHeader_Text_OnlineCrc;
        private string mColumnHeader_Text_CalculatedCrc;

        #endregion Private Fields

        #region Public Properties
        public override bool IsValid
        {
            get
            {
                if (IgnoreDownloadResultsAndManualCheck == false)
                {
                    // With the override off, one entry whose DownloadResult is false makes the
                    // page invalid even with ManualCheck ticked; an empty collection passes All,
                    // leaving IsValid equal to ManualCheck.
                    return CfgDownloadCollection.All(c => c.DownloadResult) && (ManualCheck);
                }
                return true;
            }
            // Assignments are ignored; the value is always computed from the current fields.
            set
            {

            }
        }

        public string ColumnHeader_Text_ConfiguredDatasets
        {
            get
            {
                return mColumnHeader_Text_ConfiguredDatasets;
            }
        }

        public string ColumnHeader_Text_OnlineCrc
        {
            get
            {
                return mColumnHeader_Text_OnlineCrc;
            }
        }

        public string ColumnHeader_Text_CalculatedCrc
        {
            get
            {
                return mColumnHeader_Text_CalculatedCrc;
            }
        }

        public string ColumnHeader_Text_VerificationResult
        {
            get
            {
                return Resources.Control_FinalVerification_VerificationResult;
            }
        }

        public string Checkbox_Verification_Text
        {
            get
            {
                return Resources.Control_FinalVerification_CheckboxText;
            }
        }

        public ObservableCollection<DownloadInfo> CfgDownloadCollection
        {
            get { return mDownloadInfoCollection; }
            set
            {
                // Only replacing the whole collection raises IsValid here; adding items or
                // changing their results raises nothing from this class.
                if (value != mDownloadInfoCollection)
                {
                    mDownloadInfoCollection = value;

                    OnPropertyChanged("CfgDownloadCollection");
                    OnPropertyChanged("IsValid");

                    // Makes WPF re-run CanExecute for its commands, so ones depending on IsValid
                    // update.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public bool ManualCheck
        {
            get { return mManualCheck; }
            set
            {
                if (value != mManualCheck)
                {
                    mManualCheck = value;

                    OnPropertyChanged("ManualCheck");
                    OnPropertyChanged("IsValid");

                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Affects only display; changing it raises no IsValid notification.
        /// </summary>
        public Visibility IsVisibleCheckBox
        {
            get { return mIsVisibleCheckBox; }
            set
            {
                if (value != mIsVisibleCheckBox)
                {
                    mIsVisibleCheckBox = value;

                    OnPropertyChanged("IsVisibleCheckBox");
                }
            }
        }

        public bool IgnoreDownloadResultsAndManualCheck
        {
            get { return mIgnoreDownloadResultsAndManualCheck; }
            set
            {
                if (value != mIgnoreDownloadResultsAndManualCheck)
                {
                    mIgnoreDownloadResultsAndManualCheck = value;

                    OnPropertyChanged("IgnoreDownloadResultsAndManualCheck");
                    OnPropertyChanged("IsValid");

                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// Takes the default headers from resources; the other constructor lets a caller supply
        /// different column titles.
        /// </summary>
        public FinalProjectVerificationViewModel()
              : this(Resources.Control_FinalVerification_ConfiguredDatasets, Resources.Control_FinalVerification_OnlineCrc, Resources.Control_FinalVerification_CalculatedCrc)
        {
        }

        public FinalProjectVerificationViewModel(string objectName, string onlineValueName, string offlineValueName)
        {
            mColumnHeader_Text_ConfiguredDatasets = objectName;
            mColumnHeader_Text_OnlineCrc = onlineValueName;
            mColumnHeader_Text_CalculatedCrc = offlineValueName;
        }
        #endregion Constructor
    }
}
