/*
 * Holds the login page's user name, serial number and password and validates them through
 * IDataErrorInfo. Validation runs only when the indexer is read, which WPF does after a bound
 * property raises PropertyChanged. Each read records a per-field flag, and IsValid combines these
 * flags with a settable flag. The field flags start false, so the page stays invalid until every
 * field has been validated once, which is what the view's Loaded handler forces. The plain
 * Password never notifies and is not validated; only SecurePassword is.
 */
using System.ComponentModel;
using System.Security;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    public class LoginPageViewModel : HostWizardPageViewModelBase, IDataErrorInfo
    {
        public LoginPageViewModel()
        {
        }

        /// <summary>
        /// The setter only changes the outer flag, so setting true cannot make the page valid while
        /// any field flag is false.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return (mIsValid && this.mUserNameValid && this.mSerialNumberValid && this.mPasswordValid);
            }
            set
            {
                this.mIsValid = value;
            }
        }

        /// <summary>
        /// Null means no object-level error; every message comes from the per-property indexer.
        /// </summary>
        public string Error { get { return null; } }

        /// <summary>
        /// Returns the error text for a property, or an empty string when it is valid. Reading it
        /// also sets that field's validity flag, so IsValid reflects the last evaluation of each
        /// field. Unknown names change no flag.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch(columnName)
                {
                    case "UserNameTextbox":
                        if (string.IsNullOrEmpty(this.UserNameTextbox))
                        {
                            this.mUserNameValid = false; 
                            return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                        }

                        // E.g. a 17-character name fails here while 16 characters pass.
                        if (this.UserNameTextbox.Length > 16)
                        {
                            this.mUserNameValid = false;
                            return Resources.Properties.Resources.UserAdministration_ValueCannotBeMoreThan16CharactersLong;
                        }

                        this.mUserNameValid = true; 
                        break;

                    case "SecurePassword":
                        // Emptiness is checked first, so a zero-length value gets the empty
                        // message rather than the range message; null, the initial value, counts
                        // as empty.
                        if ((null == this.SecurePassword) || (0 == this.SecurePassword.Length))
                        {
                            this.mPasswordValid = false; 
                            return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                        }

                        // Accepted lengths are 6 to 16 inclusive: 5 or 17 characters both give the
                        // range message.
                        if ((this.SecurePassword.Length > 16) || (this.SecurePassword.Length < 6))
                        {
                            this.mPasswordValid = false;
                            return Resources.Properties.Resources.UserAdministration_ValueCannotBeLess6OrMoreThan16CharactersLong;
                        }

                        this.mPasswordValid = true; 
                        break;

                    case "SerialNumberTextbox":
                        if (!string.IsNullOrEmpty(this.SerialNumberTextbox))
                        {
                            int number = 0;
                            // int.TryParse with default styles accepts an optional sign and
                            // surrounding white space, so "-5" passes, while "12a" fails, as does
                            // "3000000000", which exceeds the int range.
                            bool success = int.TryParse(this.SerialNumberTextbox, out number);
                            if (!success)
                            {
                                this.mSerialNumberValid = false;
                                return Resources.Properties.Resources.UserAdministration_ValueIsNotaValidNumber;
                            }

                            this.mSerialNumberValid = true; 
                        }
                        else
                        {
                            this.mSerialNumberValid = false; 
                            return Resources.Properties.Resources.GeneralStrings_ValueCannotBeEmpty;
                        }
                        break;
                }

                // An empty string tells WPF there is no error.
                return string.Empty;
            }
        }

        #region Local/private data members
        private string mUserName = string.Empty;
        private string mSerialNumber = string.Empty;
        private string mPassword = string.Empty;
        /// <summary>
        /// Starts null; the indexer treats null like an empty password.
        /// </summary>
        private SecureString mSecurePassword;
        protected bool mIsValid = true;
        protected bool mUserNameValid = false;
        protected bool mSerialNumberValid = false;
        protected bool mPasswordValid = false;
        private bool mIsUserNameTextboxEnabled = true;
        private bool mIsSerialNumberTextboxEnabled = true;
        #endregion

        #region Public properties

        /// <summary>
        /// The Label for the UserName Text box
        /// </summary>
        public string UserNameLabel
        {
            get { return Resources.Properties.Resources.GeneralStrings_UserName_Colon; }
        }
        /// <summary>
        /// The Label for the Serial Number Text box
        /// </summary>
        public string SerialNumberLabel
        {
            get { return Resources.Properties.Resources.GeneralStrings_SerialNumber_Colon; }
        }
        /// <summary>
        /// The Label for the Password Text box
        /// </summary>
        public string PasswordLabel
        {
            get { return Resources.Properties.Resources.GeneralStrings_Password; }
        }

        /// <summary>
        /// UserName textblock
        /// </summary>
        public string UserNameTextbox
        {
            get 
            {
                return this.mUserName;
            }
            set
            {
                // Equal strings return without notifying, which is why the view sets other values
                // before restoring the original.
                if (this.mUserName == value)
                {
                    return;
                }

                this.mUserName = value;

                OnPropertyChanged("UserNameTextbox");
            }
        }

        /// <summary>
        /// Serial Number textblock
        /// </summary>
        public string SerialNumberTextbox
        {
            get 
            {
                return this.mSerialNumber;
            }
            set
            {
                if (this.mSerialNumber == value)
                {
                    return;
                }

                this.mSerialNumber = value;
                
                OnPropertyChanged("SerialNumberTextbox");
            }
        }

        /// <summary>
        /// Password textblock
        /// </summary>
        public string Password
        {
            get 
            {
                return this.mPassword;
            }
            // Stores a plain copy with no PropertyChanged, so changes here trigger neither binding
            // updates nor validation.
            set
            {
                if (this.mPassword == value)
                {
                    return;
                }

                this.mPassword = value;
            }
        }

        /// <summary>
        /// Secure password
        /// </summary>
        public SecureString SecurePassword
        {
            get
            {
                return this.mSecurePassword;
            }
            set
            {
                // This compares references, so a new SecureString with the same content still
                // notifies and triggers validation.
                if (this.mSecurePassword == value)
                {
                    return;
                }

                this.mSecurePassword = value;
                
                OnPropertyChanged("SecurePassword");
            }
        }

        public bool IsUserNameTextboxEnabled
        {
            get
            {
                return this.mIsUserNameTextboxEnabled;
            }
            set
            {
                if (this.mIsUserNameTextboxEnabled == value)
                {
                    return;
                }

                this.mIsUserNameTextboxEnabled = value;
                
                OnPropertyChanged("IsUserNameTextboxEnabled");
            }
        }

        public bool IsSerialNumberTextboxEnabled
        {
            get
            {
                return this.mIsSerialNumberTextboxEnabled;
            }
            set
            {
                if (this.mIsSerialNumberTextboxEnabled == value)
                {
                    return;
                }

                this.mIsSerialNumberTextboxEnabled = value;

                OnPropertyChanged("IsSerialNumberTextboxEnabled");
            }
        }

        /// <summary>
        /// Read by the view's Loaded handler, together with TargetDevieName, to decide whether the
        /// device name is added to the wizard title.
        /// </summary>
        internal bool IsLoginWithinMultiDownload { get; set; }

        internal string TargetDevieName { get; set; }

        #endregion

    }
}
