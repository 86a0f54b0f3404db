/*
 * Mirrors a category of the device model as an item of the selection tree. The constructor copies
 * the name and expansion state and wraps each child category and device in its own view model,
 * recursively. Visibility is derived bottom-up: filtering first updates every child, then the
 * category shows only while at least one child is visible.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// A category of the device tree: sub-categories and devices; visible while any of them is.
    /// </summary>
    public class DeviceCategoryViewModel : INotifyPropertyChanged, IDeviceSelectionTreeItem
    {
        private bool mIsExpanded;
        /// <summary>
        /// Starts visible, so the whole tree shows before any filter has run.
        /// </summary>
        private bool mIsVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public ObservableCollection<object> Children { get; private set; }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set
            {
                if (value != mIsExpanded)
                {
                    mIsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            private set
            {
                if (value != mIsVisible)
                {
                    mIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        internal DeviceCategoryViewModel(DeviceCategory category)
        {
            Name = category.Name;
            // Taken once from the model. Later expansion changes stay in this view model and only
            // raise IsExpanded.
            mIsExpanded = category.IsExpanded;
            Children = new ObservableCollection<object>();
            if (category.Children != null)
            {
                // Children of any other type are skipped, so they never appear in the tree.
                foreach (object child in category.Children)
                {
                    if (child is DeviceCategory)
                    {
                        Children.Add(new DeviceCategoryViewModel((DeviceCategory)child));
                    }
                    else if (child is DeviceModel)
                    {
                        Children.Add(new DeviceViewModel((DeviceModel)child));
                    }
                }
            }
        }

        public void UpdateVisibility(Predicate<object> filter)
        {
            // Children are updated before the category reads their visibility, and the filter
            // itself is never applied to the category. A category with no children, or with all
            // children filtered out, becomes hidden, because Any is false on an empty set.
            foreach (IDeviceSelectionTreeItem item in Children.OfType<IDeviceSelectionTreeItem>())
            {
                item.UpdateVisibility(filter);
            }
            IsVisible = Children.OfType<IDeviceSelectionTreeItem>().Any(i => i.IsVisible);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
