using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Node of the safe connection online view tree (group, connection, state, diagnosis, I/O bit):
    /// a name and a value with their colours and the child nodes. The view merges each new snapshot
    /// into the bound tree, so every property tells its change.
    /// </summary>
    public class SafeConnectionOnlineViewItem : INotifyPropertyChanged
    {
        private string mName = string.Empty;
        private string mValue = string.Empty;
        private Brush mForeground = SystemColors.WindowTextBrush;
        private Brush mNameForeground = SystemColors.WindowTextBrush;
        private bool mIsExpanded;
        private SafeConnectionOnlineViewItem[] mSubItems = new SafeConnectionOnlineViewItem[0];

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return mName; }
            set { if (mName != value) { mName = value; OnPropertyChanged("Name"); } }
        }

        public string Value
        {
            get { return mValue; }
            set { if (mValue != value) { mValue = value; OnPropertyChanged("Value"); } }
        }

        public Brush Foreground
        {
            get { return mForeground; }
            set { if (mForeground != value) { mForeground = value; OnPropertyChanged("Foreground"); } }
        }

        public Brush NameForeground
        {
            get { return mNameForeground; }
            set { if (mNameForeground != value) { mNameForeground = value; OnPropertyChanged("NameForeground"); } }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set { if (mIsExpanded != value) { mIsExpanded = value; OnPropertyChanged("IsExpanded"); } }
        }

        public SafeConnectionOnlineViewItem[] SubItems
        {
            get { return mSubItems; }
            set { if (mSubItems != value) { mSubItems = value ?? new SafeConnectionOnlineViewItem[0]; OnPropertyChanged("SubItems"); } }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
