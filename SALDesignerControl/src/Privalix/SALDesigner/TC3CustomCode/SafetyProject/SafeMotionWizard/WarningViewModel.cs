using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// The ViewModel of a wizard page showing a warning and an optional agreement.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    class WarningViewModel : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase
    {
        /// <summary>
        /// Backing field for WarningTitle
        /// </summary>
        private string mWarningTitle;

        /// <summary>
        /// Backing field for WarningText
        /// </summary>
        private string mWarningText;

        /// <summary>
        /// Backing field for AgreementText
        /// </summary>
        private string mAgreementText;

        /// <summary>
        /// Backing field for IsWarningTitleVisible
        /// </summary>
        private bool mIsWarningTitleVisible;

        /// <summary>
        /// Backing field for IsWarningTextVisible
        /// </summary>
        private bool mIsWarningTextVisible;

        /// <summary>
        /// Backing field for IsAgreementNeeded
        /// </summary>
        private bool mIsAgreementNeeded;

        /// <summary>
        /// Backing field for IsAgreementApproved
        /// </summary>
        private bool mIsAgreementApproved;

        /// <summary>
        /// Backing field for IsValid
        /// </summary>
        private bool mIsValid;

        //=====================================================================

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningViewModel"/> class.
        /// </summary>
        public WarningViewModel(string titleText, string warningText)
            : this(titleText, null, warningText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningViewModel"/> class.
        /// </summary>
        public WarningViewModel(string titleText, string warningTitle, string warningText)
            : this(titleText, warningTitle, warningText, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningViewModel"/> class.
        /// </summary>
        public WarningViewModel(string titleText, string warningTitle, string warningText, string agreementText)
        {
            // A blank or whitespace title falls back to a fixed placeholder, so the page never
            // shows an empty caption.
            this.DisplayName = string.IsNullOrWhiteSpace(titleText) ? "-not specified-" : titleText;
            
            // Null becomes an empty string so bindings never see null. Visibility is tested on the
            // original argument, so a whitespace-only title is stored but stays hidden.
            WarningTitle = warningTitle ?? string.Empty;
            IsWarningTitleVisible = !string.IsNullOrWhiteSpace(warningTitle);

            // Same rule as the title: null is stored as empty, and whitespace-only text is kept
            // but not shown.
            WarningText = warningText ?? string.Empty;
            IsWarningTextVisible = !string.IsNullOrWhiteSpace(warningText);

            AgreementText = agreementText ?? string.Empty;
            // An agreement is required only when a non-blank agreement text is given. A null or
            // whitespace text means the page needs no consent.
            IsAgreementNeeded = !string.IsNullOrWhiteSpace(agreementText);
            // Approval always starts false, so a page that needs agreement can never begin in an
            // agreed state.
            IsAgreementApproved = false;

            // Sets the starting validity explicitly. The setters above only recompute IsValid when
            // a value actually changes, and the backing field starts false, so a page without
            // agreement would otherwise stay invalid.
            IsValid = !IsAgreementNeeded;
        }

        //=====================================================================

        /// <summary>
        /// Forwarded warning title
        /// </summary>
        public string WarningTitle
        { 
            get { return mWarningTitle; } 
            set { 
                // Raises PropertyChanged only on a real change. Setting the same value again does
                // not notify the bindings.
                if (value != mWarningTitle)
                {
                    mWarningTitle = value;
                    OnPropertyChanged("WarningTitle");
                }
            } 
        }
        /// <summary>
        /// Shows visibility of warning title
        /// </summary>
        public bool IsWarningTitleVisible
        {
            get { return mIsWarningTitleVisible; }
            set
            {
                if (value != mIsWarningTitleVisible)
                {
                    mIsWarningTitleVisible = value;
                    OnPropertyChanged("IsWarningTitleVisible");
                }
            }
        }
        
        /// <summary>
        /// Forwarded warning text
        /// </summary>
        public string WarningText
        { get { return mWarningText; } 
            internal set { 
                if (value != mWarningText)
                {
                    mWarningText = value;
                    OnPropertyChanged("WarningText");
                }
            } 
        }
        /// <summary>
        /// Shows visibility of warning text
        /// </summary>
        public bool IsWarningTextVisible
        {
            get { return mIsWarningTextVisible; }
            set
            {
                if (value != mIsWarningTextVisible)
                {
                    mIsWarningTextVisible = value;
                    OnPropertyChanged("IsWarningTextVisible");
                }
            }
        }

        /// <summary>
        /// Agreement text
        /// </summary>
        public string AgreementText
        { get { return mAgreementText; } 
            internal set { 
                if (value != mAgreementText)
                {
                    mAgreementText = value;
                    OnPropertyChanged("AgreementText");
                }
            } 
        }
        /// <summary>
        /// Shows whether agreement is needed
        /// </summary>
        public bool IsAgreementNeeded
        {
            get { return mIsAgreementNeeded; }
            set
            {
                if (value != mIsAgreementNeeded)
                {
                    mIsAgreementNeeded = value;
                    OnPropertyChanged("IsAgreementNeeded");

                    // Validity follows the rule "no agreement needed, or agreement approved".
                    // Turning the requirement on while unapproved makes the page invalid.
                    IsValid = !IsAgreementNeeded || IsAgreementApproved;
                }
            }
        }
        /// <summary>
        /// Shows whether agreement is given
        /// </summary>
        public bool IsAgreementApproved
        {
            get { return mIsAgreementApproved; }
            set
            {
                if (value != mIsAgreementApproved)
                {
                    mIsAgreementApproved = value;
                    OnPropertyChanged("IsAgreementApproved");

                    // Same rule as in IsAgreementNeeded. Both setters must keep it identical, or
                    // validity depends on which property changed last.
                    IsValid = !IsAgreementNeeded || IsAgreementApproved;
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this page is valid.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if this instance is valid; otherwise, <see langword="false" />.
        /// </value>
        public override bool IsValid
        {
            get { return mIsValid; }
            set
            {
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }
    }
}
