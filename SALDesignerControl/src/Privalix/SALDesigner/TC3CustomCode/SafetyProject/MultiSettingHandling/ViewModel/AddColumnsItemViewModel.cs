/*
 * Base for the nodes of the add-columns tree: each node wraps a typed model object, keeps a link
 * to the shared root view model, starts collapsed and gets its icon from the UpdateImageSource
 * hook, which subclasses override. Checking a node adds it to the root's CheckedItems list, so
 * that list follows the check state of the nodes. Hiding or showing a node also recomputes its
 * parent's visibility, so a parent stays visible while any of its children is visible.
 */
using System;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class AddColumnsItemViewModel<T> : BaseItemViewModel, IItemViewModel<T>, IAddColumnsItemViewModel
    {
        private AddColumnsViewModel mRootViewModel;
        protected AddColumnsViewModel RootViewModel
        {
            get
            {
                return mRootViewModel;
            }
            private set
            {
                if (mRootViewModel != value)
                {
                    mRootViewModel = value;
                    OnPropertyChanged(nameof(RootViewModel));
                }
            }
        }

        private System.Windows.Media.ImageSource mImageSource;
        public System.Windows.Media.ImageSource ImageSource
        {
            get
            {
                return mImageSource;
            }
            protected set
            {
                if (mImageSource != value)
                {
                    mImageSource = value;
                    OnPropertyChanged(nameof(ImageSource));
                }
            }
        }


        public override bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                base.IsVisible = value;
                OnVisibilityChanged();
            }
        }

        protected AddColumnsItemViewModel(BaseItemViewModel parent, T obj, AddColumnsViewModel rootViewModel) :
            base(parent, obj)
        {
            IsExpanded = false;
            RootViewModel = rootViewModel;
            // UpdateImageSource is virtual and runs inside the base constructor, so an override
            // runs before the subclass constructor body; the overrides here read only ImageSource
            // and a static image, which already exist at that point.
            UpdateImageSource();
        }

        protected virtual void OnVisibilityChanged()
        {
            if (Parent != null)
            {
                bool isVisible = IsVisible;
                // A hidden node keeps its parent visible while any child is still visible; when
                // the parent is also of this type, its IsVisible setter repeats the check one
                // level up.
                if (!isVisible)
                {
                    isVisible = Parent.Children.FirstOrDefault(item => item.IsVisible) != null;
                }
                Parent.IsVisible = isVisible;
            }
        }

        protected virtual void UpdateImageSource()
        {
        }


        public new T Object
        {
            get
            {
                return (T)base.Object;
            }
            private set
            {
                if ((base.Object == null && value != null) || (base.Object != null && !base.Object.Equals(value)))
                {
                    base.Object = value;
                }
            }
        }

        private bool mIsChecked;
        public bool IsChecked
        {
            get
            {
                return mIsChecked;
            }
            set
            {
                if (mIsChecked != value)
                {
                    // Checking adds the node to the root's shared CheckedItems list when it is not
                    // listed yet; unchecking a listed node removes it.
                    bool isMapped = mRootViewModel.CheckedItems.Contains(this);
                    if ((value == true) && (isMapped == false))
                    {
                        mRootViewModel.CheckedItems.Add(this);
                    }
                    else if (isMapped == true)
                    {
                        mRootViewModel.CheckedItems.Remove(this);
                    }

                    mIsChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }

        /// <summary>
        /// Both checkbox flags return false for every node type in these files.
        /// </summary>
        public virtual bool IsCheckboxEnabled
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsCheckboxVisible
        {
            get
            {
                return false;
            }
        }
    }
}
