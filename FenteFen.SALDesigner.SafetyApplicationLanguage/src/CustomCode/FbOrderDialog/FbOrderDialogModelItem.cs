/*
 * Holds one function block as a row of an execution-order dialog, copying its network name,
 * instance name and order of execution when built. The constructor puts the same order into both
 * the current and the new slots, so the two start equal and the new slots can then be edited on
 * their own. Setters for the names, the display strings and the color raise PropertyChanged so
 * bound views refresh. CurrentValue, NewValue, InitialSelected and FunctionBlockBase change
 * without any notification.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog
{
    internal class FbOrderDialogModelItem : INotifyPropertyChanged
    {
        #region Fields

        private string mNetworkName = string.Empty;
        private string mFunctionBlockName = string.Empty;
        /// <summary>
        /// Rows start white until a caller assigns another brush through Color.
        /// </summary>
        private Brush mColor = Brushes.White;
        private long mCurrentValue;
        private long mNewValue;
        private string mShowCurrentValue;
        private string mShowNewValue;
        private bool mInitialSelected;
        private FunctionBlockBase mFunctionBlockBase;

        #endregion fields

        #region Constructor

        public FbOrderDialogModelItem(FunctionBlockBase fb)
        {
            mFunctionBlockBase = fb;
            mNetworkName = fb.Network.NetworkName;
            mFunctionBlockName = fb.InstanceName;
            mShowCurrentValue = fb.DisplayOrderOfExecution;
            // Reads the property filled on the line above, so these two lines must stay in this
            // order or the new display value starts as null.
            mShowNewValue = ShowCurrentValue;
            mCurrentValue = fb.OrderOfExecution;
            // Likewise depends on the line above; swapped, NewValue would start at 0 instead of
            // the block's order.
            mNewValue = CurrentValue;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Both tooltips read the same fields as NetworkName and FunctionBlockName, so a rename
        /// changes their text, but only "NetworkName" or "FunctionBlockName" is raised, not the
        /// tooltip property names.
        /// </summary>
        public string NetworkNameToolTip { get { return mNetworkName; } }
        public string FunctionBlockNameToolTip { get { return mFunctionBlockName; } }

        public string NetworkName
        {
            get { return mNetworkName; }
            set
            {
                if (mNetworkName != value)
                {
                    mNetworkName = value;
                    OnPropertyChanged("NetworkName");
                }
            }
        }

        public string FunctionBlockName
        {
            get { return mFunctionBlockName; }
            set
            {
                if (mFunctionBlockName != value)
                {
                    mFunctionBlockName = value;
                    OnPropertyChanged("FunctionBlockName");
                }
            }
        }

        /// <summary>
        /// Raises no PropertyChanged; the number shown comes from ShowCurrentValue, which is set
        /// separately.
        /// </summary>
        public long CurrentValue
        {
            get { return mCurrentValue; }
            set
            {
                if (mCurrentValue != value)
                {
                    mCurrentValue = value;
                }
            }
        }

        /// <summary>
        /// Also silent; ShowNewValue carries the text the view shows for the new order.
        /// </summary>
        public long NewValue
        {
            get { return mNewValue; }
            set
            {
                if (mNewValue != value)
                {
                    mNewValue = value;
                }
            }
        }

        public string ShowCurrentValue
        {
            get { return mShowCurrentValue; }
            set
            {
                if (mShowCurrentValue != value)
                {
                    mShowCurrentValue = value;
                    OnPropertyChanged("ShowCurrentValue");
                }
            }
        }

        public string ShowNewValue
        {
            get { return mShowNewValue; }
            set
            {
                if (mShowNewValue != value)
                {
                    mShowNewValue = value;
                    OnPropertyChanged("ShowNewValue");
                }
            }
        }

        public bool InitialSelected
        {
            get { return mInitialSelected; }
            set
            {
                if (mInitialSelected != value)
                {
                    mInitialSelected = value;
                }
            }
        }

        public Brush Color
        {
            get { return mColor; }
            set
            {
                // Brush comparison is by reference, so a different Brush instance of the same
                // color still counts as a change and notifies.
                if (mColor == value)
                {
                    return;
                }

                mColor = value;
                OnPropertyChanged("Color");
            }
        }

        public FunctionBlockBase FunctionBlockBase
        {
            get { return mFunctionBlockBase; }
            set
            {
                if (mFunctionBlockBase != value)
                {
                    mFunctionBlockBase = value;
                }
            }
        }

        #endregion Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The names passed in are literal strings, so renaming a property means updating its
        /// string here too; with no handler attached nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
