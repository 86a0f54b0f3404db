using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// Base class of the tree items of the mapping dialog: the wrapped object, the parent and
    /// children, and the expanded, selected, visible and enabled state the tree view binds to.
    /// </summary>
    public abstract class BaseItemViewModel : INotifyPropertyChanged
    {
        private object mObject;
        private string mName;
        private bool mIsVisible = true;
        private bool mIsEnabled = true;
        private bool mIsExpanded;
        private bool mIsSelected;

        protected BaseItemViewModel(BaseItemViewModel parent, object obj)
        {
            Parent = parent;
            mObject = obj;
            Children = new ObservableCollection<BaseItemViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseItemViewModel Parent { get; private set; }

        public ObservableCollection<BaseItemViewModel> Children { get; private set; }

        public object Object
        {
            get { return mObject; }
            protected set
            {
                mObject = value;
                OnPropertyChanged("Object");
            }
        }

        public virtual string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                OnPropertyChanged("Name");
            }
        }

        public virtual bool IsVisible
        {
            get { return mIsVisible; }
            set
            {
                if (mIsVisible != value)
                {
                    mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public virtual bool IsEnabled
        {
            get { return mIsEnabled; }
            set
            {
                if (mIsEnabled != value)
                {
                    mIsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set
            {
                if (mIsExpanded != value)
                {
                    mIsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                if (mIsSelected != value)
                {
                    mIsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Expands this item and every parent up to the root, so the item can be seen.
        /// </summary>
        public void Expand()
        {
            for (BaseItemViewModel item = this; item != null; item = item.Parent)
            {
                item.IsExpanded = true;
            }
        }

        /// <summary>
        /// Refreshes the children (all but the one the call came from); items override it to
        /// apply the dialog's filters to themselves.
        /// </summary>
        public virtual void Refresh(BaseItemViewModel calledFrom)
        {
            foreach (BaseItemViewModel child in Children)
            {
                if (child != calledFrom)
                {
                    child.Refresh(this);
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
