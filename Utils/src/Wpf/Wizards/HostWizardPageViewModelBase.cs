/*
 * Abstract base for a wizard page's view model. It gives each page a display name, a current-page
 * flag that HostWizardViewModel switches on and off, and a validity flag that each subclass must
 * supply. Changes to the name and to the flag raise PropertyChanged only when the stored value
 * actually differs.
 */
using System.ComponentModel;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
    public abstract class HostWizardPageViewModelBase : INotifyPropertyChanged
    {
        private string mDisplayedName;
        private bool mIsCurrentPage;
        
        public abstract bool IsValid { get; set; }
        
        public virtual string DisplayName
        {
            // Adds five leading spaces when IntendDisplayName is set, so "Setup" reads "
            // Setup". The setter compares against the stored name without this indent.
            get
            {
                string retValue = mDisplayedName;
                if (IntendDisplayName)
                    retValue = "     " + retValue;
                return retValue;
            }
            set
            {
                if (mDisplayedName == value)
                    return;

                mDisplayedName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public bool IsCurrentPage
        {
            get { return mIsCurrentPage; }
            set
            {
                if (value == mIsCurrentPage)
                    return;

                mIsCurrentPage = value;

                OnPropertyChanged("IsCurrentPage");
            }
        }

        /// <summary>
        /// Changing this flag raises no notification, so a bound DisplayName is not refreshed by
        /// this change alone.
        /// </summary>
        public virtual bool IntendDisplayName { get; set; }

        protected HostWizardPageViewModelBase()
        {
            IntendDisplayName = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChangedHandler = PropertyChanged;
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
