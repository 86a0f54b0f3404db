/*
 * A generic combo box entry that pairs a value of type T with its display text. Value and
 * Description are fixed at construction, while IsEnabled can change later and raises
 * PropertyChanged, so a bound list can enable or disable the entry.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Combo box entry: a value, the text shown for it and whether it can be chosen.
    /// </summary>
    public class ValueDescriptionComboBoxItem<T> : INotifyPropertyChanged
    {
        private bool mIsEnabled;

        public ValueDescriptionComboBoxItem(T value, string description, bool enabled)
        {
            Value = value;
            Description = description;
            mIsEnabled = enabled;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value { get; private set; }

        public string Description { get; private set; }

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set
            {
                // Only a real change raises the event, so setting the same state again sends no
                // notification.
                if (mIsEnabled != value)
                {
                    mIsEnabled = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                        handler(this, new PropertyChangedEventArgs("IsEnabled"));
                }
            }
        }
    }
}
