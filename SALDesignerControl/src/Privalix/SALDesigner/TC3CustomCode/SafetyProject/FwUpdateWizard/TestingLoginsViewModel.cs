/*
 * Wizard page view model with a validity flag and a progress percentage; each raises a change
 * notification only when its value actually changes.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
    using System.Windows.Input;

    public class TestingLoginsViewModel : HostWizardPageViewModelBase
    {
        #region Properties

        private bool mIsValid;
        public override bool IsValid
        {
            get
            {
                return mIsValid;
            }
            set
            {
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged(nameof(IsValid));
                    // Makes WPF re-query CanExecute on commands, so command-bound buttons that
                    // depend on IsValid update at once.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        private int mProgressPercentage;
        public int ProgressPercentage
        {
            get
            {
                return mProgressPercentage;
            }
            set
            {
                // No range check: values outside 0 to 100 are stored and published as given.
                if (value != mProgressPercentage)
                {
                    mProgressPercentage = value;
                    OnPropertyChanged(nameof(ProgressPercentage));
                }
            }
        }

        #endregion
        #region Constructors

        public TestingLoginsViewModel()
        {
            // mIsValid already starts false, so this assignment raises no notification.
            IsValid = false;
        }

        #endregion
    }
}
