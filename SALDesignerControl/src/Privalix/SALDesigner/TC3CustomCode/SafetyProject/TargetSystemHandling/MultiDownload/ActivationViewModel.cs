/*
 * Backs a wizard page where the user picks projects to activate and enters a password, and decides
 * whether that page is valid. The indexer checks the secure password's length and records the
 * outcome in mPasswordValid, which IsValid reads later, so validation must run before IsValid
 * gives a current answer. IsValid combines that flag with the projects' Activate settings. While
 * the ignore checkbox is shown and unchecked, it also requires that every project with
 * backup/restore dependencies is activated. Toggling the ignore checkbox writes the choice into
 * every project and can re-activate dependent ones.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public class ActivationViewModel : HostWizardPageViewModelBase, IDataErrorInfo
    {
        private ObservableCollection<ProjectModel> mProjectCollection;
        private string mUserName = string.Empty;
        private SecureString mSecurePasswordActivation;
        private string mPassword = string.Empty;

        /// <summary>
        /// Set only as a side effect of the indexer, so it stays false until the password has been
        /// validated at least once.
        /// </summary>
        private bool mPasswordValid = false;
        private bool mIsCheckedIgnoreBackupRestore;
        private Visibility mVisibileIgnoreBackupRestoreCheckbox;
        
        public override bool IsValid
        {
            get
            {
                bool retVal = false;
                // ProjectCollection must be set before this is read. A valid password is required
                // only when some project is to be activated; with no project selected, the first
                // part passes.
                if (mProjectCollection.Any(i => i.Activate))
                {
                    if (mPasswordValid)
                    {
                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = true;
                }

                // Example: A is activated, B depends on masters but is not activated, the password
                // is valid, and the checkbox is visible and unchecked. The first part gives true,
                // but B fails All, so the page is invalid.
                if (!this.IsCheckedIgnoreBackupRestore && this.VisibileIgnoreBackupRestoreCheckbox == Visibility.Visible)
                {
                    //all selected projects have to be activated
                    retVal &= mProjectCollection.Where(i => i.IsEnabledBackupRestoreDependentOnMastersExpander == true || i.IsEnabledBackupRestoreDependentOnSlavesExpander == true).All(i => i.Activate);
                }

                return retVal;
                
            }
            // Assignments are ignored; the value is always computed from the current state.
            set { }
        }
        public string Error
        {
            // There is no object-level error; only the password property is validated, through the
            // indexer.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // This key matches the binding path used by the view, so data-error validation
                // queries it for the bound password. Any other key returns an empty string and
                // leaves mPasswordValid untouched.
                if (columnName == "SecurePasswordActivation")
                {
                    if (this.SecurePasswordActivation == null || this.SecurePasswordActivation.Length == 0)
                    {
                        mPasswordValid = false;
                        return Resources.GeneralStrings_ValueCannotBeEmpty;
                    }
                    else if (this.SecurePasswordActivation.Length > 16 || this.SecurePasswordActivation.Length < 6)
                    {
                        mPasswordValid = false;
                        return Resources.UserAdministration_ValueCannotBeLess6OrMoreThan16CharactersLong;
                    }
                    else
                    {
                        mPasswordValid = true;
                    }
                }
                return string.Empty;
            }
        }

        public string GroupBox_Header_LoginCredentials { get { return Resources.TargetSystem_Download_LoginCredentials; } }

        public string ColumnHeader_Text_Activate { get { return Resources.TargetSystem_Activate; } }

        public string ColumnHeader_Text_ProjectName { get { return Resources.TargetSystem_Download_ProjectName; } }

        public string ColumnHeader_Text_PhysicalDevice { get { return Resources.GeneralStrings_PhysicalDevice; } }

        public string ColumnHeader_Text_TargetSystem { get { return Resources.GeneralStrings_TargetSystem; } }

        public string ColumnHeader_Text_BackupRestoreDependentOnMasterProject { get { return Resources.MultiDownload_Column_BackupRestoreDependentOnMasterProjects; } }
        
        public string ColumnHeader_ToolTip_BackupRestoreDependentOnMasterProject { get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnMasterProjects; } }
        
        public string ColumnHeader_Text_BackupRestoreDependentOnSlaveProject { get { return Resources.MultiDownload_Column_BackupRestoreDependentOnSlaveProjects; } }
        
        public string ColumnHeader_ToolTip_BackupRestoreDependentOnSlaveProject { get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnSlaveProjects; } }

        public string UserNameLabel { get { return Resources.GeneralStrings_UserName_Colon; } }
        
        public string PasswordLabel { get { return Resources.GeneralStrings_Password; } }

        public string Checkbox_IgnoreBackupRestore_Text { get { return Resources.MultiDownload_IgnoeBackupRestoreProjectDependencies; } }


        /// <summary>
        /// Indication, whether backup/restore configuration has to be ignored generally.
        /// </summary>
        public bool IsCheckedIgnoreBackupRestore
        {
            get
            {
                return this.mIsCheckedIgnoreBackupRestore;
            }
            set
            {
                if (this.mIsCheckedIgnoreBackupRestore != value)
                {
                    this.mIsCheckedIgnoreBackupRestore = value;

                    // With no collection yet, only the flag is stored and notified.
                    if (this.ProjectCollection != null)
                    {
                        foreach (ProjectModel project in this.ProjectCollection)
                        {
                            // Checking sets IgnoreBackupRestore on every project. Unchecking
                            // clears it on every project and then applies the re-activation below.
                            project.IgnoreBackupRestore = value;

                            if (project.IgnoreBackupRestore == false && project.Activate == false)
                            {
                                if (project.IsEnabledBackupRestoreDependentOnMastersExpander ||
                                    project.IsEnabledBackupRestoreDependentOnSlavesExpander)
                                {
                                    /* When coming from the last to the 2nd wizard page, the project is previously activated,
                                     * in case it has master-slave-dependencies.
                                     * Then, after re-selecting the connected target system, maybe backup and restore is not
                                     * done for one of the participating safety projects any longer, then the project is activated hereby again.
                                     */
                                    project.Activate = true;
                                }
                            }
                        }
                    }
                    // The notification is raised only after all projects have been updated, so
                    // listeners see the final state.
                    this.OnPropertyChanged("IsCheckedIgnoreBackupRestore");
                }
            }
        }

        /// <summary>
        /// Visibility of the IgnoreBackupRestore-checkbox.
        /// </summary>
        public Visibility VisibileIgnoreBackupRestoreCheckbox
        {
            get
            {
                return this.mVisibileIgnoreBackupRestoreCheckbox;
            }
            set
            {
                // These setters skip the notification when the value is unchanged, so a redundant
                // assignment causes no binding refresh.
                if (this.mVisibileIgnoreBackupRestoreCheckbox != value)
                {
                    this.mVisibileIgnoreBackupRestoreCheckbox = value;
                    this.OnPropertyChanged("VisibileIgnoreBackupRestoreCheckbox");
                }
            }
        }

        /// <summary>
        /// List with all projects.
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectCollection
        {
            get
            {
                return this.mProjectCollection;
            }
            set
            {
                // Raises a notification on every assignment, even when the same collection is set
                // again.
                this.mProjectCollection = value;
                this.OnPropertyChanged("ProjectCollection");
            }
        }

        public string UserNameTextbox
        {
            get
            {
                return this.mUserName;
            }
            set
            {
                if (this.mUserName == value)
                    return;
                this.mUserName = value;
                this.OnPropertyChanged("UserNameTextbox");
            }
        }

        public SecureString SecurePasswordActivation
        {
            get
            {
                return this.mSecurePasswordActivation;
            }
            set
            {
                // This is a reference comparison: any new SecureString counts as a change, even
                // with the same characters.
                if (this.mSecurePasswordActivation == value)
                    return;
                this.mSecurePasswordActivation = value;
                this.OnPropertyChanged("SecurePasswordActivation");
            }
        }

        public string Password
        {
            get
            {
                return this.mPassword;
            }
            set
            {
                if (this.mPassword == value)
                    return;
                // No notification is raised, so bindings on Password don't see updates; the view's
                // password handler keeps this plain copy alongside the secure one.
                this.mPassword = value;
            }
        }
    }
}
