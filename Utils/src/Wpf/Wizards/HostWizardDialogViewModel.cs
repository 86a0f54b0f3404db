/*
 * Holds the state that a wizard host dialog binds to: its title, the hosted HostWizardView and the
 * window size. Each setter returns early when the value is unchanged. Otherwise it stores the
 * value and raises PropertyChanged with the property's name, so bindings refresh only on real
 * changes.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
    public class HostWizardDialogViewModel : INotifyPropertyChanged
    {
        private string mWizardTtle;
        private HostWizardView mUserControl;
        private int mWindowWidth;
        private int mWindowHeight;

        public string WizardTitle
        {
            get { return mWizardTtle; }
            set
            {
                if (mWizardTtle == value)
                    return;

                mWizardTtle = value;
                OnPropertyChanged("WizardTitle");
            }
        }

        /// <summary>
        /// The notification string must match the property name SetUserControl exactly, or bindings
        /// to this property will not see the change.
        /// </summary>
        public HostWizardView SetUserControl
        {
            get { return mUserControl; }
            set
            {
                if (mUserControl == value)
                    return;

                mUserControl = value;
                OnPropertyChanged("SetUserControl");
            }
        }

        public int WindowWidth
        {
            get { return mWindowWidth; }
            set
            {
                if (mWindowWidth == value)
                    return;

                mWindowWidth = value;
                OnPropertyChanged("WindowWidth");
            }
        }

        public int WindowHeight
        {
            get { return mWindowHeight; }
            set
            {
                if (mWindowHeight == value)
                    return;

                mWindowHeight = value;
                OnPropertyChanged("WindowHeight");
            }
        }

        /// <summary>
        /// Writes the size fields directly instead of going through the setters, so no
        /// PropertyChanged is raised for the initial width and height.
        /// </summary>
        public HostWizardDialogViewModel(int windowWidth, int windowHeight)
        {
            mWindowWidth = windowWidth;
            mWindowHeight = windowHeight;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the event to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null reference.
            PropertyChangedEventHandler propertyChangedHandler = PropertyChanged;
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
