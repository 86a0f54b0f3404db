/*
 * Backs the last wizard page, where download results are shown and the user confirms them with a
 * checkbox. The page becomes valid only after that confirmation, and only if at least one project
 * downloaded successfully.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Collections.ObjectModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public class FinalVerificationViewModel : HostWizardPageViewModelBase
    {
        private ObservableCollection<ProjectModel> mProjectCollection;
        /// <summary>
        /// Starts unchecked, so the page is invalid until the user confirms.
        /// </summary>
        private bool mManualCheck = false;

        public override bool IsValid
        {
            get
            {
                // Example: with three projects, one of them with DownloadResultOk, checked gives
                // true and unchecked gives false. With no project OK, the page stays invalid even
                // when checked. ProjectCollection must be set once the box is checked.
                if (this.mManualCheck)
                {
                    return mProjectCollection.Any(i => i.DownloadResultOk);
                }
                else
                {
                    return false;
                }
            }
            // Assignments are ignored; validity is always computed from the current state.
            set { }
        }

        public string ColumnHeader_Text_ProjectName { get { return Resources.TargetSystem_Download_ProjectName; } }

        public string ColumnHeader_Text_PhysicalDevice { get { return Resources.GeneralStrings_PhysicalDevice; } }

        public string ColumnHeader_Text_DownloadResult { get { return Resources.TargetSystem_DownloadResult; } }

        public string ColumnHeader_Text_TargetSystem { get { return Resources.GeneralStrings_TargetSystem; } }

        public string ColumnHeader_Text_BackupRestoreDependentOnMasterProject { get { return Resources.MultiDownload_Column_BackupRestoreDependentOnMasterProjects; } }

        public string ColumnHeader_ToolTip_BackupRestoreDependentOnMasterProject { get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnMasterProjects; } }

        public string ColumnHeader_Text_BackupRestoreDependentOnSlaveProject { get { return Resources.MultiDownload_Column_BackupRestoreDependentOnSlaveProjects; } }

        public string ColumnHeader_ToolTip_BackupRestoreDependentOnSlaveProject { get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnSlaveProjects; } }
        
        public string Checkbox_Verification_Text { get { return Resources.Control_FinalVerification_CheckboxText; } }

        /// <summary>
        /// Observable collection of projects
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectCollection
        {
            get { return this.mProjectCollection; }
            // No change notification is raised, so a view that is already bound keeps showing the
            // collection it read earlier.
            set { this.mProjectCollection = value; }
        }

        /// <summary>
        /// Checkbox checked or not
        /// </summary>
        public bool ManualCheck
        {
            get
            {
                return this.mManualCheck;
            }
            set
            {
                // Notifies on every assignment, even an unchanged one; IsValid reads the backing
                // field directly.
                this.mManualCheck = value;
                this.OnPropertyChanged("ManualCheck");
            }
        }
    }
}
