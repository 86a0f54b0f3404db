using System;
using System.Linq;
using System.Collections.ObjectModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// The view model of <see cref="ChangeUserAccessRightsPageView" />.
    /// </summary>
    public class ChangeUserAccessRightsPageViewModel : HostWizardPageViewModelBase
    {
        private ObservableCollection<AccessRights> mAccessRightsCheckBoxList;
        // a flag indicating if the wizard page is valid and the user can hit the 'Next' or 'Finish' button.
        private bool mIsValid = true;

        /// <summary>
        /// The page can only move on when at least one access right is ticked.
        /// AccessRightsCheckBoxList must be set before this is read, or Count throws on null.
        /// </summary>
        public override bool IsValid
        {
            set
            {
                mIsValid = value;
            }
            get
            {
                return mIsValid &
                    AccessRightsCheckBoxList.Count(ar => ar.IsSelected) > 0;
            }
        }

        public ObservableCollection<AccessRights> AccessRightsCheckBoxList
        {
            get
            {
                return mAccessRightsCheckBoxList;
            }

            set
            {
                if (mAccessRightsCheckBoxList == value)
                    return;

                mAccessRightsCheckBoxList = value;
                OnPropertyChanged("AccessRightsCheckBoxList");
            }
        }

    }
}
