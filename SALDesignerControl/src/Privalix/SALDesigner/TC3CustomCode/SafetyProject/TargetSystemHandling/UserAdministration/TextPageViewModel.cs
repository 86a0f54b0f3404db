using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Wizard page that only shows a text to the user; it never blocks the wizard.
    /// </summary>
    public class TextPageViewModel : HostWizardPageViewModelBase
    {
        private string mUserInfoText = string.Empty;

        public override bool IsValid
        {
            get { return true; }
            set { }
        }

        public string UserInfoText
        {
            get { return mUserInfoText; }
            set
            {
                if (mUserInfoText != value)
                {
                    mUserInfoText = value;
                    OnPropertyChanged("UserInfoText");
                }
            }
        }
    }

    /// <summary>
    /// Last page of the group customization wizard.
    /// </summary>
    public class CustomizeGroupsInfoViewModel : TextPageViewModel
    {
        public CustomizeGroupsInfoViewModel()
        {
            DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_CustomizeGroupWizard_Caption;
            UserInfoText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_CustomizeGroupWizard_Description;
        }
    }

    /// <summary>
    /// Page of the safe address download wizard that tells what the next step does.
    /// </summary>
    public class DownloadSafeAddressInfoViewModel : TextPageViewModel
    {
        public DownloadSafeAddressInfoViewModel()
        {
            UserInfoText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.DownloadSafeAddressWizard_InfoMessage;
        }
    }
}
