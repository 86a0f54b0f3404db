/*
 * Holds the state and validation for a wizard page where new users are entered with a name and a
 * password typed twice, then collected into a list. The view stores each box's plain-text password
 * before the matching SecureString; the SecureString setters raise change events for both password
 * fields, WPF then asks the IDataErrorInfo indexer for each field's error, and the indexer records
 * a pass/fail flag per field. IsValidNewUserInput joins those flags to gate adding a user, while
 * IsValid tells the hosting wizard whether the page is complete, which needs at least one
 * collected user. Labels and tooltips are read from the shared resource strings.
 */
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Collections.ObjectModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// The view model of <see cref="AddUserWithoutAccessRightsPageView" />.
    /// </summary>
    public class AddUserWithoutAccessRightsPageViewModel : HostWizardPageViewModelBase, IDataErrorInfo
    {
        private bool mIsUserNameTextboxEnabled = true;
        private string mUserNameLabel = Resources.Properties.Resources.GeneralStrings_UserName_Colon;
        private string mPasswordLabel = Resources.Properties.Resources.GeneralStrings_Password;
        private string mRepeatPasswordLabel = Resources.Properties.Resources.UserAdministration_RepeatPassword_Colon;
        /// <summary>
        /// These three fields start at the enum default, which is Visibility.Visible, so the list
        /// and both buttons show until a caller sets otherwise.
        /// </summary>
        private Visibility mVisibilityListView;
        private Visibility mVisibilityDeleteButton;
        private Visibility mVisibilityAddButton;
        // a flag indicating if the wizard page is valid and the user can hit the 'Next' or 'Finish' button.
        private bool mIsValid = true;
        /// <summary>
        /// Starts null; the view's Loaded handler only toggles the name while it is still null.
        /// </summary>
        private string mUserName;
        /// <summary>
        /// The plain-text copies exist only for the match check and for the stored UserInfo; both
        /// stay null until the first change in their box, and a null RepeatPassword turns the
        /// mismatch check off.
        /// </summary>
        private string mPassword;
        private string mRepeatPassword;
        private SecureString mSecurePassword;
        private SecureString mSecureRepeatPassword;
        /// <summary>
        /// A fresh instance has an empty list, so the Count in IsValid can be read before anything
        /// is assigned.
        /// </summary>
        private ObservableCollection<UserInfo> mUserInfoCollection = new ObservableCollection<UserInfo>();
        /// <summary>
        /// All three flags start false, so IsValidNewUserInput is false until each field has passed
        /// validation once.
        /// </summary>
        private bool mUserNameValid;
        private bool mPasswordValid;
        private bool mRepeatPasswordValid;

        private bool mIsKeepValuesChecked;

        /// <summary>
        /// The page counts as complete only when at least one new user is listed, whatever mIsValid
        /// or the current input holds.
        /// </summary>
        public override bool IsValid
        {
            set
            {
                mIsValid = value;
            }
            get
            {
                // Relational > binds tighter than &, so Count > 0 is evaluated first. Example:
                // mIsValid true, invalid input and one listed user gives (true | false) & true =
                // true; with no listed users the result is false whatever the other terms hold.
                return (mIsValid | IsValidNewUserInput) & UserInfoCollection.Count > 0;
            }
        }

       #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // Null means no object-level error; every error is reported per property through
                // the indexer.
                return null;
            }
        }


        /// <summary>
        /// Besides returning error text, this indexer sets the m...Valid flags that
        /// IsValidNewUserInput reads, so those flags only change when WPF asks for a property's
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Any other property name falls through to the empty string, which WPF treats as
                // no error.
                switch (columnName)
                {
                    case "UserNameTextbox":
                        {
                            // A user name may be 1 to 16 characters; null and empty are rejected
                            // alike.
                            if (string.IsNullOrEmpty(UserNameTextbox))
                            {
                                mUserNameValid = false;
                                // Returning here leaves the flag false, so the Add button adds
                                // nothing while the name is empty.
                                return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                            }
                            else if (UserNameTextbox.Length > 16)
                            {
                                mUserNameValid = false;
                                return Resources.Properties.Resources.UserAdministration_ValueCannotBeMoreThan16CharactersLong;
                            }
                            else
                            {
                                mUserNameValid = true;
                            }
                            break;
                        }
                    
                    case "SecurePassword":
                        // The null test comes first because Length cannot be read on null; the
                        // view sets an empty SecureString on load, which takes the Length == 0
                        // branch.
                        if (SecurePassword == null || SecurePassword.Length == 0)
                        {
                            mPasswordValid = false;
                            return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        // A password must be 6 to 16 characters, counted on the SecureString.
                        if (SecurePassword.Length > 16 || SecurePassword.Length < 6)
                        {
                            mPasswordValid = false;
                            return Resources.Properties.Resources.UserAdministration_ValueCannotBeLess6OrMoreThan16CharactersLong;
                        }

                        // A mismatch only counts once a repeat entry exists; while RepeatPassword
                        // is still null, a lone password is accepted.
                        if (Password != RepeatPassword && RepeatPassword != null)
                        { 
                            // Example: password "abcdef" with repeat "abcdeg" fails here even
                            // though the length check passed.
                            mPasswordValid = false;
                            return Resources.Properties.Resources.UserAdministration_PasswordAndRepeatPasswordDontMatch;
                        }
                        mPasswordValid = true;
                        break;

                    case "SecureRepeatPassword":
                        // The match is checked before emptiness, so a repeat entry that differs
                        // shows the mismatch message rather than the empty message.
                        if (Password != RepeatPassword && RepeatPassword != null)
                        { 
                            mRepeatPasswordValid = false;
                            return Resources.Properties.Resources.UserAdministration_PasswordAndRepeatPasswordDontMatch;
                        }

                        if (SecureRepeatPassword == null || SecureRepeatPassword.Length == 0)
                        {
                            mRepeatPasswordValid = false;
                            return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        mRepeatPasswordValid = true;
                        break;

                       #endregion
                }

                // Reached only after a case set its flag to true, or for names outside the switch.
                return string.Empty;
            }
        }


        public string Tooltip_AddUser
        {
            get
            {
                return Resources.Properties.Resources.UserAdministration_AddUser;
            }
        }

        public string Tooltip_DeleteUsers
        {
            get
            {
                return Resources.Properties.Resources.UserAdministration_DeleteUsers;
            }
        }

        public string CheckBox_Text_KeepValues
        {
            get
            {
                return Resources.Properties.Resources.UserAdministration_KeepValues;
            }
        }

        public bool IsUserNameTextboxEnabled
        {
            get
            {
                return mIsUserNameTextboxEnabled;
            }

            set
            {
                // The equality guard keeps an unchanged value from raising a change event.
                if (mIsUserNameTextboxEnabled == value)
                {
                    return;
                }

                mIsUserNameTextboxEnabled = value;
                OnPropertyChanged("IsUserNameTextboxEnabled");
            }
        }

        public Visibility VisibilityListView
        {
            get
            {
                return mVisibilityListView;
            }

            set
            {
                if (mVisibilityListView == value)
                    return;

                mVisibilityListView = value;
                OnPropertyChanged("VisibilityListView");
            }
        }

        public Visibility VisibilityDeleteButton
        {
            get
            {
                return mVisibilityDeleteButton;
            }

            set
            {
                if (mVisibilityDeleteButton == value)
                    return;

                mVisibilityDeleteButton = value;
                OnPropertyChanged("VisibilityDeleteButton");
            }
        }

        public Visibility VisibilityAddButton
        {
            get
            {
                return mVisibilityAddButton;
            }

            set
            {
                if (mVisibilityAddButton == value)
                    return;

                mVisibilityAddButton = value;
                OnPropertyChanged("VisibilityAddButton");
            }
        }

        /// <summary>
        /// Not set here; the view compares it against the combined terminal and new user counts
        /// before each add.
        /// </summary>
        public int MaximumUserCount
        { get; set; }

        /// <summary>
        /// Reflects the last validation of each field; all three must have passed.
        /// </summary>
        public bool IsValidNewUserInput
        {
            get
            {
                // Example: name and password valid but the repeat field never validated gives true
                // & true & false = false.
                return mUserNameValid & mPasswordValid & mRepeatPasswordValid;
            }
        }

        public ObservableCollection<UserInfo> UserInfoCollection
        {
            get
            {
                return mUserInfoCollection;
            }
            set
            {
                // No change event is raised, so bindings to UserInfoCollection are not told when
                // the whole collection is replaced.
                mUserInfoCollection = value;
            }
        }

        /// <summary>
        /// Has no default value; it must be assigned before a user is added, because the view reads
        /// its Count and searches it for duplicate names.
        /// </summary>
        public ObservableCollection<UserInfo> TerminalUserInfoCollection
        { get; set;  }

        public string UserNameLabel
        {
            get
            {
                return mUserNameLabel;
            }

            set
            {
                if (mUserNameLabel == value)
                    return;

                mUserNameLabel = value;
                OnPropertyChanged("UserNameLabel");
            }
        }

        public string PasswordLabel
        {
            get
            {
                return mPasswordLabel;
            }

            set
            {
                if (mPasswordLabel == value)
                    return;

                mPasswordLabel = value;
                OnPropertyChanged("PasswordLabel");
            }
        }

        /// <summary>
        /// Gets or sets the repeat password label.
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

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        public string UserNameTextbox
        {
            get
            {
                return mUserName;
            }

            set
            {
                if (mUserName == value)
                {
                    return;
                }
                mUserName = value;
                // Raising this makes WPF query the indexer for "UserNameTextbox", which refreshes
                // the name flag.
                OnPropertyChanged("UserNameTextbox");          
            }
        }

        /// <summary>
        /// No change event is raised here; the secure-string setters that follow re-run validation
        /// for both boxes.
        /// </summary>
        public string Password
        {
            get
            {
                return mPassword;
            }

            set
            {
                if (mPassword == value)
                {
                    return;
                }
                // No event here; the view sets SecurePassword right after, and that setter starts
                // the re-validation.
                mPassword = value;
            }
        }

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
                // Likewise silent; SecureRepeatPassword is set next and re-runs validation.
                mRepeatPassword = value;
            }
        }


        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public SecureString SecurePassword
        {
            get
            {
                return mSecurePassword;
            }

            set
            {
                // SecureString does not override equality, so this is a reference test and each
                // new instance, such as each read of a PasswordBox's SecurePassword, passes it.
                if (mSecurePassword == value)
                {
                    return;
                }
                mSecurePassword = value;
                // NOTE: The other property onf the same view may also depende - automatically on the source change:
                OnPropertyChanged("SecurePassword");
                // The repeat field is re-validated as well, because a password change can create
                // or clear a mismatch. Example: password "abcdef" and repeat "abcdeg" both show
                // the mismatch; changing the password to "abcdeg" clears both.
                OnPropertyChanged("SecureRepeatPassword");
            }
        }

        /// <summary>
        /// Gets or sets the repeat password.
        /// </summary>
        public SecureString SecureRepeatPassword
        {
            get
            {
                return mSecureRepeatPassword;
            }

            set
            {
                if (mSecureRepeatPassword == value)
                {
                    return;
                }
                mSecureRepeatPassword = value;
                // NOTE: The other property onf the same view may also depende - automatically on the source change:
                OnPropertyChanged("SecureRepeatPassword");
                // Mirrors the SecurePassword setter so both boxes show the same match state
                // whichever one was edited.
                OnPropertyChanged("SecurePassword");
            }
        }

        public bool IsKeepValuesChecked
        {
            get
            {
                return mIsKeepValuesChecked;
            }
            set
            {
                if (mIsKeepValuesChecked == value)
                    return;

                mIsKeepValuesChecked = value;
                // The view reads this after adding a user: when false it clears both password
                // boxes, when true they keep their text.
                OnPropertyChanged("IsKeepValuesChecked");
            }
        }
    }
}
