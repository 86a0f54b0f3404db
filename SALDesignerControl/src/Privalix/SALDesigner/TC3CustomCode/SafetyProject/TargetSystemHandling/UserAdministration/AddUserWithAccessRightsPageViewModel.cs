/*
 * View model for the add-user page, holding the entered user name, both password forms, the
 * selectable access rights and the lists of new and existing terminal users. Validation runs
 * through the IDataErrorInfo indexer: WPF queries it for a property name after a change
 * notification, and each call both returns a message and updates a private validity flag. Those
 * flags make up IsValidNewUserInput, which the code-behind checks before adding a user. IsValid,
 * read by the wizard base class, depends only on whether at least one new user has been queued.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Security;
using System.Windows;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    public class AddUserWithAccessRightsPageViewModel : HostWizardPageViewModelBase, IDataErrorInfo
    {
        private bool mIsUserNameTextboxEnabled = true;
        #region internal
        /// <summary>
        /// Label texts start from the resource strings and can be replaced later; each setter
        /// raises PropertyChanged only when the value changes.
        /// </summary>
        private string mUserNameLabel = Resources.GeneralStrings_UserName_Colon;
        private string mPasswordLabel = Resources.GeneralStrings_Password;
        private string mRepeatPasswordLabel = Resources.UserAdministration_RepeatPassword_Colon;
        /// <summary>
        /// Starts true and changes only through the IsValid setter; the IsValid getter combines it
        /// with the current input and the list.
        /// </summary>
        private bool mIsValid = true;
        /// <summary>
        /// Each Visibility field starts at the enum default, Visible, until a setter assigns
        /// another value.
        /// </summary>
        private Visibility mVisibilityListView;
        private Visibility mVisibilityDeleteButton;
        private Visibility mVisibilityAddButton; 
        #endregion

        /// <summary>
        /// Access to the overridden property to compute if specific information has been entered
        /// </summary>
        public override bool IsValid
        {
            // Because > binds tighter than &, this is (mIsValid | IsValidNewUserInput) & (Count >
            // 0). With mIsValid left true, an empty list gives false and one queued user gives
            // true, whatever is in the input fields.
            get { return (mIsValid | IsValidNewUserInput) & UserInfoCollection.Count > 0; }
            set { this.mIsValid = value; }
        }

        public string Error
        {
            // Returning null reports no object-level error; all messages come from the
            // per-property indexer.
            get { return null; }
        }

        /// <summary>
        /// Besides returning a message, each case records its outcome in mUserNameValid,
        /// mPasswordValid or mRepeatPasswordValid. An empty string means valid, and any other
        /// column name is treated as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "UserNameTextbox":
                        // A user name must be 1 to 16 characters: "" and null fail the emptiness
                        // check, and a 17-character name fails the length check.
                        if (String.IsNullOrEmpty(UserNameTextbox))
                        {
                            mUserNameValid = false;
                            return Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        if (UserNameTextbox.Length > 16)
                        {
                            mUserNameValid = false;
                            return Resources.UserAdministration_ValueCannotBeMoreThan16CharactersLong;
                        }
                        mUserNameValid = true;
                        break;
                    case "SecurePassword":
                        if (SecurePassword == null || SecurePassword.Length == 0)
                        {
                            mPasswordValid = false;
                            return Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        // A password must be 6 to 16 characters: length 5 or 17 is rejected, while
                        // 6 and 16 are accepted.
                        if (SecurePassword.Length > 16 || SecurePassword.Length < 6)
                        {
                            mPasswordValid = false;
                            return Resources.UserAdministration_ValueCannotBeLess6OrMoreThan16CharactersLong;
                        }
                        // A mismatch is only reported once RepeatPassword has been set. It clears
                        // the repeat flag rather than the password flag, and mPasswordValid keeps
                        // its previous value.
                        if (Password != RepeatPassword && RepeatPassword != null)
                        {
                            mRepeatPasswordValid = false;
                            return Resources.UserAdministration_PasswordAndRepeatPasswordDontMatch;
                        }
                        mPasswordValid = true;
                        break;
                    case "SecureRepeatPassword":
                        // The match is checked before emptiness here, so an empty repeat box
                        // against a non-empty password reports a mismatch rather than an empty
                        // value.
                        if (Password != RepeatPassword && RepeatPassword != null)
                        {
                            mRepeatPasswordValid = false;
                            return Resources.UserAdministration_PasswordAndRepeatPasswordDontMatch;
                        }
                        if (SecureRepeatPassword == null || SecureRepeatPassword.Length == 0)
                        {
                            mRepeatPasswordValid = false;
                            return Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        mRepeatPasswordValid = true;
                        break;
                    default:
                        break;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Header, column and tooltip texts are read from resources on every get and never raise
        /// notifications.
        /// </summary>
        public string GroupBox_Header_NewUser
        {
            get { return Resources.UserAdministration_NewUser; }
        }

        public string TabItem_Header_UserCredentials
        {
            get { return Resources.UserAdministration_UserCredentials; }
        }

        public string TabItem_Header_AccessRights
        {
            get { return Resources.UserAdministration_AccessRights; }
        }

        public string ColumnHeader_NewUsers
        {
            get { return Resources.UserAdministration_NewUsers; }
        }

        public string ColumnHeader_AccessRights
        {
            get { return Resources.UserAdministration_AccessRights; }
        }

        public string Tooltip_AddUser
        {
            get { return Resources.UserAdministration_AddUser; }
        }

        public string Tooltip_DeleteUsers
        {
            get { return Resources.UserAdministration_DeleteUsers; }
        }

        public string CheckBox_Text_KeepValues
        {
            get { return Resources.UserAdministration_KeepValues; }
        }

        /// <summary>
        /// tells whether the username-textbox is enabled
        /// </summary>
        public bool IsUserNameTextboxEnabled
        {
            get
            {
                return mIsUserNameTextboxEnabled;
            }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged, and the validation
                // it triggers, from firing again.
                if (mIsUserNameTextboxEnabled == value)
                {
                    return;
                }
                mIsUserNameTextboxEnabled = value;
                OnPropertyChanged("IsUserNameTextboxEnabled");
            }
        }

        /// <summary>
        /// defines the visibility of the list view
        /// </summary>
        public Visibility VisibilityListView
        {
            get
            {
                return mVisibilityListView;
            }
            set
            {
                if (mVisibilityListView == value)
                {
                    return;
                }
                mVisibilityListView = value;
                OnPropertyChanged("VisibilityListView");
            }
        }

        /// <summary>
        /// defines the visibility of the delete button
        /// </summary>
        public Visibility VisibilityDeleteButton
        {
            get
            {
                return mVisibilityDeleteButton;
            }
            set
            {
                if (mVisibilityDeleteButton == value)
                {
                    return;
                }
                mVisibilityDeleteButton = value;
                OnPropertyChanged("VisibilityDeleteButton");
            }
        }

        /// <summary>
        /// defines the visibility of the add button
        /// </summary>
        public Visibility VisibilityAddButton
        {
            get
            {
                return mVisibilityAddButton;
            }
            set
            {
                if (mVisibilityAddButton == value)
                {
                    return;
                }
                mVisibilityAddButton = value;
                OnPropertyChanged("VisibilityAddButton");
            }
        }

        /// <summary>
        /// Set from outside this class; the Add handler refuses new users once the terminal users,
        /// minus one, plus the new users reach this number.
        /// </summary>
        public int MaximumUserCount
        {
            get;
            set;
        }

        public bool IsValidNewUserInput
        {
            get
            {
                // Each flag starts false and is set only by the indexer, so this is false until
                // all three fields have been validated successfully.
                return mUserNameValid && mPasswordValid && mRepeatPasswordValid;
            }
        }

        private bool mUserNameValid = default(bool);
        private bool mPasswordValid = default(bool);
        private bool mRepeatPasswordValid = default(bool);

        /// <summary>
        /// Starts empty and receives each accepted user from the Add handler; IsValid needs it to
        /// be non-empty.
        /// </summary>
        private ObservableCollection<UserInfo> mUserInfoCollection = new ObservableCollection<UserInfo>();
        public ObservableCollection<UserInfo> UserInfoCollection
        {
            get
            {
                return mUserInfoCollection;
            }
            set
            {
                mUserInfoCollection = value;
            }
        }

        /// <summary>
        /// Starts null and is read by the Add handler's count and duplicate checks, so it must be
        /// assigned before Add is clicked.
        /// </summary>
        public ObservableCollection<UserInfo> TerminalUserInfoCollection
        {
            get;
            set;
        }


        /// <summary>
        /// defines the Label of the Textbox "UserName"
        /// </summary>
        public string UserNameLabel
        {
            get
            {
                return mUserNameLabel;
            }
            set
            {
                if (mUserNameLabel == value)
                {
                    return;
                }
                mUserNameLabel = value;
                OnPropertyChanged("UserNameLabel");
            }
        }

        /// <summary>
        /// defines the Label of the Textbox "Password"
        /// </summary>
        public string PasswordLabel
        {
            get
            {
                return mPasswordLabel;
            }
            set
            {
                if (mPasswordLabel == value)
                {
                    return;
                }
                mPasswordLabel = value;
                OnPropertyChanged("PasswordLabel");
            }
        }

        /// <summary>
        /// defines the Label of the Textbox "RepeatPassword"
        /// </summary>
        public string RepeatPasswordLabel
        {
            get
            {
                return mRepeatPasswordLabel;
            }
            set
            {
                if (mRepeatPasswordLabel == value)
                {
                    return;
                }
                mRepeatPasswordLabel = value;
                OnPropertyChanged("RepeatPasswordLabel");
            }
        }

        private string mUserName;
        /// <summary>
        /// defines the previegs textentry of the Textbox "UserName"
        /// </summary>
        public string UserNameTextbox
        {
            get
            {
                return mUserName;
            }
            set
            {
                // The notification raised here is what makes WPF query the indexer for
                // "UserNameTextbox".
                if (mUserName == value)
                {
                    return;
                }
                mUserName = value;
                OnPropertyChanged("UserNameTextbox");                
            }
        }

        private string mPassword;
        /// <summary>
        /// defines the previegs textentry of the Textbox "Password"
        /// </summary>
        public string Password
        {
            get
            {
                return mPassword;
            }
            // This setter raises no notification; validation of these strings happens when the
            // SecurePassword setters notify, which is why the code-behind sets the string first.
            set
            {
                if (mPassword == value)
                {
                    return;
                }
                mPassword = value;
            }
        }

        private string mRepeatPassword;
        /// <summary>
        /// defines the previegs textentry of the Textbox "RepeatPassword"
        /// </summary>
        public string RepeatPassword
        {
            get
            {
                return mRepeatPassword;
            }
            set
            {
                if (mRepeatPassword == value)
                {
                    return;
                }
                mRepeatPassword = value;
            }
        }

        private SecureString mSecurePassword;
        /// <summary>
        /// defines the previegs textentry of the Textbox "SecurePassword"
        /// </summary>
        public SecureString SecurePassword
        {
            get
            {
                return mSecurePassword;
            }
            // The comparison is by reference, so every new SecureString counts as a change. Both
            // names are raised so the match check runs on both boxes and both show a mismatch
            // together.
            set
            {
                if (mSecurePassword == value)
                {
                    return;
                }
                mSecurePassword = value;
                OnPropertyChanged("SecurePassword");
                OnPropertyChanged("SecureRepeatPassword");
            }
        }

        private SecureString mSecureRepeatPassword;
        /// <summary>
        /// defines the previegs textentry of the Textbox "SecureRepeatPassword"
        /// </summary>
        public SecureString SecureRepeatPassword
        {
            get
            {
                return mSecureRepeatPassword;
            }
            set
            {
                // Raises both names for the same reason as SecurePassword, so editing either box
                // validates the other one again.
                if (mSecureRepeatPassword == value)
                {
                    return;
                }
                mSecureRepeatPassword = value;
                OnPropertyChanged("SecureRepeatPassword");
                OnPropertyChanged("SecurePassword");
            }
        }

        /// <summary>
        /// defines the access rights available
        /// </summary>
        private Collection<AccessRights> mAccessRightsCheckBoxList;
        public Collection<AccessRights> AccessRightsCheckBoxList
        {
            get
            {
                return mAccessRightsCheckBoxList;
            }
            // Assigned from outside this class; the Add handler copies its entries into each new
            // user and clears their IsSelected unless keep-values is set.
            set
            {
                mAccessRightsCheckBoxList = value;
                OnPropertyChanged("AccessRightsCheckBoxList");
            }
        }

        /// <summary>
        /// contains the value of the keep values checkbox
        /// </summary>
        private bool mIsKeepValuesChecked;
        /// <summary>
        /// When true, the Add handler keeps the passwords and the selected rights for the next user
        /// and clears only the user name.
        /// </summary>
        public bool IsKeepValuesChecked
        {
            get
            {
                return mIsKeepValuesChecked;
            }
            set
            {
                if (mIsKeepValuesChecked == value)
                {
                    return;
                }
                mIsKeepValuesChecked = value;
                OnPropertyChanged("IsKeepValuesChecked");
            }
        }
    }
}
