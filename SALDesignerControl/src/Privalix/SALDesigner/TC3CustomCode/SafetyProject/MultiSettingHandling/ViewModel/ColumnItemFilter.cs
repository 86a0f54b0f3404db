/*
 * Carries one column name and a tick for the check-tree dialog of MultiSettingViewModel, which
 * binds to Name, IsChecked, IsCheckboxEnabled, IsCheckboxVisible and Children by name.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    /// <summary>
    /// A column of the multi-setting table offered for the column filter (and for deleting
    /// columns); ticked columns are the ones meant.
    /// </summary>
    public class ColumnItemFilter : INotifyPropertyChanged
    {
        private bool mIsChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                if (value != mIsChecked)
                {
                    // The event is only raised on a real change, so the two-way checkbox binding
                    // does not loop back.
                    mIsChecked = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("IsChecked"));
                    }
                }
            }
        }

        /// <summary>
        /// Always true, so every column can be ticked.
        /// </summary>
        public bool IsCheckboxEnabled { get { return true; } }

        public bool IsCheckboxVisible { get { return true; } }

        /// <summary>
        /// A new empty array each time, so the dialog shows each column as a leaf with nothing to
        /// expand.
        /// </summary>
        public System.Collections.IEnumerable Children { get { return new object[0]; } }

        public ColumnItemFilter(string name)
        {
            Name = name;
        }
    }
}
