/*
 * Backs a download wizard page whose settings cover a list of projects, a complete-download
 * section and login credentials, and decides whether the page may proceed. WPF bindings read the
 * localized label and header strings and the project, user name and password properties. Bindings
 * that validate through IDataErrorInfo call the indexer, and the indexer updates two private
 * validity flags as a side effect. IsValid combines those flags with each project's serial-number
 * check, so it reflects the current credentials only after the indexer has run for both fields.
 * The complete-download visibility chooses whether the credentials count at all, and the
 * customized-download visibility is always derived as its opposite.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

    /// <summary>
    /// Defines the <see cref="GeneralSettingsViewModel"/>
    /// </summary>
    public class GeneralSettingsViewModel : HostWizardPageViewModelBase, IDataErrorInfo
    {
        #region Members
        /// <summary>
        /// Defines the mUseCredentialsOfFirstLogin
        /// </summary>
        private bool mUseCredentialsOfFirstLogin = true;
        /// <summary>
        /// Defines the mUserName
        /// </summary>
        private string mUserName = string.Empty;
        /// <summary>
        /// Defines the mPassword
        /// </summary>
        private string mPassword = string.Empty;

        /// <summary>
        /// Defines the mProjectCollection
        /// </summary>
        private ObservableCollection<ProjectModel> mProjectCollection;

        /// <summary>
        /// Defines the mSecurePassword
        /// </summary>
        private SecureString mSecurePassword;

        /// <summary>
        /// Cached results of the last indexer check for the user name and the secure password. Both
        /// start false, so while the complete-download section counts, the page is invalid until
        /// the indexer has approved both fields.
        /// </summary>
        private bool mUserNameValid = false;
        private bool mPasswordValid = false;

        /// <summary>
        /// Defines the mCompleteDownloadVisibility
        /// </summary>
        private System.Windows.Visibility mCompleteDownloadVisibility;
        #endregion Members

        /// <summary>
        /// Gets or sets a value indicating whether IsValid
        /// </summary>
        public override bool IsValid
        {
            // The page is valid only if every project has CheckSerialNumber set, and the
            // credentials are also required while the complete-download section is visible. An
            // empty collection passes the project check because All returns true for no elements.
            // The collection must be assigned before this is read, because LINQ All throws on a
            // null source.
            get
            {
                bool userAndPwdValid = ProjectCollection.All(pm => pm.CheckSerialNumber);

                // The field defaults to Visibility.Visible, the enum's zero value, so the
                // credential flags count unless a caller hides or collapses the section. For
                // example, with all projects checked but mPasswordValid false, the result is false
                // when Visible and true when Collapsed.
                if (mCompleteDownloadVisibility == Visibility.Visible)
                {
                    // only exist the element if visible 
                    userAndPwdValid &= mUserNameValid && mPasswordValid;
                }
                return userAndPwdValid;
            }

            // Dummy to avoid xaml binding issue.
            set { }
        }
        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public string Error
        {
            // Returning null reports no object-level error, so only per-property messages from the
            // indexer appear.
            get { return null; }
        }

        /// <summary>
        /// Gets the error for the specified column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>
        /// The error text for the specified column.
        /// </returns>
        public string this[string columnName]
        {
            // WPF calls this with the bound property's name. A non-empty return is shown as the
            // error, and string.Empty means the value is valid. Each case also stores its result
            // in a validity flag for IsValid to read.
            get
            {
                switch (columnName)
                {
                    case "UserNameTextbox":
                        // A null or empty name fails before the length test, which avoids calling
                        // Length on null.
                        if (string.IsNullOrEmpty(UserNameTextbox))
                        {
                            mUserNameValid = false;
                            return Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        // Names may have at most 16 characters. For example, "operator" with 8
                        // characters passes, but a 17-character name is rejected.
                        if (UserNameTextbox.Length > 16)
                        {
                            mUserNameValid = false;
                            return Resources.UserAdministration_ValueCannotBeMoreThan16CharactersLong;
                        }
                        mUserNameValid = true;
                        break;
                    // The check uses only the SecureString, not the plain Password string.
                    case "SecurePassword":

                        // only the securePassword
                        if ((SecurePassword == null) || (SecurePassword.Length == 0))
                        {
                            mPasswordValid = false;
                            return Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        // Valid passwords have 6 to 16 characters. For example, a length of 5 or
                        // 17 fails, and a length of 6 or 16 passes.
                        if (SecurePassword.Length > 16 || SecurePassword.Length < 6)
                        {
                            mPasswordValid = false;
                            return Resources.UserAdministration_ValueCannotBeLess6OrMoreThan16CharactersLong;
                        }
                        mPasswordValid = true;
                        break; 
                }

                // Any other property name, and any value that passed its checks, yields no error.
                // For other names, neither flag changes.
                return string.Empty;
            }
        }

        #endregion Implementation of IDataErrorInfo

        #region GeneralDialog

        /// <summary>
        /// Gets the GroupBox_Header_CompleteDownload
        /// </summary>
        public string GroupBox_Header_CompleteDownload
        {
            get
            {
                // This and the following read-only properties supply localized captions from the
                // resource class for the view's group box, column headers, tooltips and labels.
                return Resources.TargetSystem_Download_CompleteDownload;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_Verified
        /// </summary>
        public string ColumnHeader_Text_Verified
        {
            get
            {
                return Resources.GeneralStrings_Verified;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_ProjectName
        /// </summary>
        public string ColumnHeader_Text_ProjectName
        {
            get
            {
                return Resources.TargetSystem_Download_ProjectName;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_PhysicalDevice
        /// </summary>
        public string ColumnHeader_Text_PhysicalDevice
        {
            get
            {
                return Resources.GeneralStrings_PhysicalDevice;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_SerialNumber
        /// </summary>
        public string ColumnHeader_Text_SerialNumber
        {
            get
            {
                return Resources.GeneralStrings_SerialNumber;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_TargetSystem
        /// </summary>
        public string ColumnHeader_Text_TargetSystem
        {
            get
            {
                return Resources.GeneralStrings_TargetSystem;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_BackupRestoreDependentOnMasterProject
        /// </summary>
        public string ColumnHeader_Text_BackupRestoreDependentOnMasterProject
        {
            get
            {
                return Resources.MultiDownload_Column_BackupRestoreDependentOnMasterProjects;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_ToolTip_BackupRestoreDependentOnMasterProject
        /// </summary>
        public string ColumnHeader_ToolTip_BackupRestoreDependentOnMasterProject
        {
            get
            {
                return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnMasterProjects;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_Text_BackupRestoreDependentOnSlaveProject
        /// </summary>
        public string ColumnHeader_Text_BackupRestoreDependentOnSlaveProject
        {
            get
            {
                return Resources.MultiDownload_Column_BackupRestoreDependentOnSlaveProjects;
            }
        }

        /// <summary>
        /// Gets the ColumnHeader_ToolTip_BackupRestoreDependentOnSlaveProject
        /// </summary>
        public string ColumnHeader_ToolTip_BackupRestoreDependentOnSlaveProject
        {
            get
            {
                return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnSlaveProjects;
            }
        }

        /// <summary>
        /// Gets the UseCredentialsOfFirstLoginLabel
        /// </summary>
        public string UseCredentialsOfFirstLoginLabel
        {
            get
            {
                return Resources.MultiDownload_UseCredentialsIfFirstLoginLabel;
            }
        }

        
        /// <summary>
        /// Gets the DownloadCustomizedProjectLabel
        /// </summary>
        public string DownloadCustomizedProjectLabel
        {
            get
            {
                return Resources.MultiDownload_DownloadCustomizeProjectLabel;
            }
        }

        /// <summary>
        /// Gets the CheckSerialNumberLabel
        /// </summary>
        public string CheckSerialNumberLabel
        {
            get
            {
                return Resources.MultiDownload_CheckSerialNumber;
            }
        }

        /// <summary>
        /// Gets the DownloadCompleteProjectLabel
        /// </summary>
        public string DownloadCompleteProjectLabel
        {

            get
            {
                return Resources.MultiDownload_DownloadCompleteProjectLabel;
            }
        }

        /// <summary>
        /// Gets the UserNameLabel
        /// </summary>
        public string UserNameLabel
        {

            get
            {
                return Resources.GeneralStrings_UserName_Colon;
            }
        }

        /// <summary>
        /// Gets the PasswordLabel
        /// </summary>
        public string PasswordLabel
        {

            get
            {
                return Resources.GeneralStrings_Password;
            }
        }
        #endregion GeneralDialog

        /// <summary>
        /// Gets or sets the ProjectCollection
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectCollection
        {
            get { return mProjectCollection; }
            set
            {
                // The setter replaces the whole collection and notifies bindings. IsValid is
                // computed on demand from the new collection at its next read.
                mProjectCollection = value;
                OnPropertyChanged("ProjectCollection");
            }
        }

        /// <summary>
        /// Gets or sets the Password
        /// </summary>
        public string Password
        {
            get
            {
                return this.mPassword;
            }
            set
            {
                // This setter skips identical values but raises no change notification.
                if (this.mPassword == value)
                    return;

                this.mPassword = value;
                return;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether UseCredentialsOfFirstLogin
        /// </summary>
        public bool UseCredentialsOfFirstLogin
        {
            get
            {
                return this.mUseCredentialsOfFirstLogin;
            }
            set
            {
                // This setter raises a notification only when the value actually changes. The
                // field defaults to true, and nothing in IsValid depends on it.
                if (this.mUseCredentialsOfFirstLogin == value)
                    return;

                this.mUseCredentialsOfFirstLogin = value;
                this.OnPropertyChanged("UseCredentialsOfFirstLogin");
            }
        }

        /// <summary>
        /// Gets the CustomizedDownloadVisibility
        /// </summary>
        public Visibility CustomizedDownloadVisibility
        {
            get
            {
                // The customized-download section is shown exactly when the complete-download
                // section is not visible. Both Hidden and Collapsed map to Visible.
                switch (CompleteDownloadVisibility)
                {
                    case Visibility.Visible:
                        return Visibility.Collapsed;
                    case Visibility.Hidden:
                    case Visibility.Collapsed:
                        return Visibility.Visible;
                    // This branch covers only values outside the three defined members, such as a
                    // cast integer, and it hides the section.
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets the CompleteDownloadVisibility
        /// </summary>
        public Visibility CompleteDownloadVisibility
        {
            get
            {
                return mCompleteDownloadVisibility;
            }
            set
            {
                // The setter raises no change notification for this property or for
                // CustomizedDownloadVisibility, which is derived from it. Its value decides
                // whether IsValid includes the credential flags.
                mCompleteDownloadVisibility = value;
            }


        }

        /// <summary>
        /// Gets or sets the UserName
        /// </summary>
        public string UserNameTextbox
        {
            get
            {
                return this.mUserName;
            }
            set
            {
                // This setter notifies only on a real change. That notification lets a validating
                // binding query the indexer again, which refreshes mUserNameValid.
                if (this.mUserName == value)
                    return;

                this.mUserName = value;
                this.OnPropertyChanged("UserNameTextbox");
            }
        }

        /// <summary>
        /// Gets or sets the SecurePassword
        /// </summary>
        public SecureString SecurePassword
        {
            get
            {
                return mSecurePassword;
            }
            set
            {
                // This compares references, so a different SecureString instance with the same
                // content still counts as a change and raises a notification.
                if (mSecurePassword == value)
                    return;


                mSecurePassword = value;
                this.OnPropertyChanged("SecurePassword");
            }
        }
    }
}
