/*
 * Holds the data of the change group order dialog. Each ChangeGroupOrderId row carries a group
 * name, its current order id, an initial selection flag, a new order id and a background brush,
 * and ChangeGroupOrderIdViewModel exposes the rows as an observable collection. Only NewValue and
 * Color raise PropertyChanged; the name, current value and selection flag do not notify a bound
 * view when they change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// One row of the change group order dialog: a TwinSAFE group with its current and its new order id.
    /// </summary>
    public class ChangeGroupOrderId : INotifyPropertyChanged
    {
        private ushort mNewValue;
        /// <summary>
        /// Rows start with a white background until Color is set.
        /// </summary>
        private Brush mColor = Brushes.White;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TwinSAFEGroupName { get; set; }

        public ushort CurrentValue { get; set; }

        public bool InitialSelected { get; set; }

        public ushort NewValue
        {
            get { return mNewValue; }
            set
            {
                // Only an actual change notifies, so assigning the same id again sends nothing.
                if (value != mNewValue)
                {
                    mNewValue = value;
                    OnPropertyChanged("NewValue");
                }
            }
        }

        public Brush Color
        {
            get { return mColor; }
            set
            {
                // Brush does not overload the operator, so this compares references: another brush
                // instance of the same colour still counts as a change.
                if (value != mColor)
                {
                    mColor = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// View model of the change group order dialog: the rows in display order.
    /// </summary>
    public class ChangeGroupOrderIdViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<ChangeGroupOrderId> mChangeGroupOrderIdCollection = new ObservableCollection<ChangeGroupOrderId>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ChangeGroupOrderId> ChangeGroupOrderIdCollection
        {
            get { return mChangeGroupOrderIdCollection; }
            set
            {
                // Replacing the whole collection notifies under its property name so bindings take
                // up the new instance; adds and removes inside it are reported by the collection
                // itself.
                if (value != mChangeGroupOrderIdCollection)
                {
                    mChangeGroupOrderIdCollection = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ChangeGroupOrderIdCollection"));
                }
            }
        }
    }
}
