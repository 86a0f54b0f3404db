using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// Base class for view model (wrapper) of model elements of the mapping dialog.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MappingItemViewModel<T> : BaseItemViewModel, IItemViewModel<T>, IMappingItemViewModel
    {
        /// <summary>
        /// Set once by the constructor and never changed afterwards; every subclass reads its
        /// filter settings and project settings through it.
        /// </summary>
        private MappingDialogViewModel mRootViewModel = null;
        private ImageSource mImageSource = null;
        /// <summary>
        /// Keeps every object added, including duplicates, and nothing here ever removes one, so
        /// once an item is marked in use it stays marked.
        /// </summary>
        private List<object> mIsAlreadyInUseBy = new List<object>();


        /// <summary>
        /// Initializes a new instance of the <see cref="MappingItemViewModel{T}"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="obj">The model element.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        protected MappingItemViewModel(BaseItemViewModel parent, T obj, MappingDialogViewModel rootViewModel)
            : base(parent, obj)
        {
            // Items start collapsed; subclasses that must be open, such as the local group or
            // local ports, expand themselves afterwards.
            IsExpanded = false;
            RootViewModel = rootViewModel;

            // Runs before any subclass constructor body, so an override must not rely on fields
            // that constructor sets. Group, network and function block overrides only set a static
            // image when none is set, and port overrides only read the Object tuple, which base
            // sets first.
            UpdateImageSource();
        }


        /// <summary>
        /// Gets or sets the root item view model.
        /// </summary>
        /// <value>
        /// The root item view model.
        /// </value>
        protected MappingDialogViewModel RootViewModel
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

                    OnPropertyChanged("RootViewModel");
                }
            }
        }


        /// <summary>
        /// Gets the image source that is used to indicate the type of this item in the item's tree view header.
        /// </summary>
        /// <value>
        /// The image source.
        /// </value>
        public ImageSource ImageSource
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

                    OnPropertyChanged("ImageSource");
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is already in use by other parts of the .SAL model.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is already in use; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlreadyInUse
        {
            get
            {
                return mIsAlreadyInUseBy.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item view model is selectable by its view but still remain visible in the tree view.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disabled and the user is prohibited from selecting its associated tree item ; otherwise, <c>false</c>.
        /// </value>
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


        /// <summary>
        /// Gets or sets a value indicating whether this item is selectable by its view.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disabled and the user is prohibited from selecting its associated tree item ; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                // A selected item cannot be disabled: setting false is ignored while IsSelected is
                // true, but setting true always goes through.
                if (!IsSelected || value == true)
                {
                    base.IsEnabled = value;
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether this item passes the dialog's search: the search text
        /// is empty, or this item's name (searching all levels also a parent's name) holds it,
        /// ignoring case.
        /// </summary>
        protected bool IsSearchVisible
        {
            get
            {
                string searchText = RootViewModel.SearchText;
                if (string.IsNullOrEmpty(searchText))
                {
                    return true;
                }
                for (BaseItemViewModel item = this; item != null; item = RootViewModel.SearchAllLevels ? item.Parent : null)
                {
                    if (item.Name != null && item.Name.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Called when this instance's IsVisible is changed.
        /// </summary>
        protected virtual void OnVisibilityChanged()
        {
            // The root has no parent, so a change of visibility stops there.
            if (Parent != null)
            {
                bool isVisible = IsVisible;
                if (!isVisible)
                {
                    // A parent stays visible while any child is still visible, so hiding one port
                    // never hides a branch that still has visible siblings. Setting
                    // Parent.IsVisible passes the change on up the tree through this same method.
                    if (Parent.Children.FirstOrDefault(item => item.IsVisible) != null)
                    {
                        // Activate the parent if an invisible item has an visible sibling.
                        isVisible = true;
                    }
                }

                Parent.IsVisible = isVisible;
            }
        }


        /// <summary>
        /// Updates the image source.
        /// </summary>
        protected virtual void UpdateImageSource()
        {
        }


        /// <summary>
        /// Updates the IsAlreadyInUseBy collection and related properties.
        /// </summary>
        /// <param name="objs">The object(s).</param>
        private void AddAlreadyInUseBy(System.Collections.IEnumerable objs)
        {
            // Always true, so changed becomes true as soon as one non-null object is added.
            bool addedAny = true;
            // Kept so IsAlreadyInUse and the image are updated only when the in-use state actually
            // flips from false to true.
            bool oldAlreadyInUse = IsAlreadyInUse;

            if (objs != null)
            {
                bool changed = false;

                foreach (object obj in objs)
                {
                    // Null entries are skipped, so a usedBy list holding only null leaves the item
                    // unused.
                    if (obj != null)
                    {
                        mIsAlreadyInUseBy.Add(obj);
                        changed |= addedAny;
                    }
                }

                if (changed)
                {
                    OnPropertyChanged("IsAlreadyInUseBy");
                }
            }

            if (IsAlreadyInUse != oldAlreadyInUse)
            {
                OnPropertyChanged("IsAlreadyInUse");
                UpdateImageSource();
            }
        }


        #region IItemViewModel members

        /// <summary>
        /// Gets or sets the .SAL model element contained by this instance.
        /// </summary>
        /// <value>
        /// The .SAL model element.
        /// </value>
        public T Object
        {
            get
            {
                return (T)base.Object;
            }
            private set
            {
                // Treats null and non-null as different and otherwise uses Equals, so the base
                // Object is only reassigned when the value really changes.
                if ((Object == null && value != null) || (Object != null && !Object.Equals(value)))
                {
                    base.Object = value;
                }
            }
        }

        #endregion


        #region IMappingItemViewModel members

        /// <summary>
        /// Gets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        bool IMappingItemViewModel.IsSelected
        {
            get
            {
                return IsSelected;
            }
            set
            {
                IsSelected = value;
            }
        }


        /// <summary>
        /// Gets a list of objects that are using this instance already (MappingDialogViewModel, SafetyDialogViewModel).
        /// </summary>
        /// <value>
        /// The is already in use by.
        /// </value>
        public IEnumerable<object> IsAlreadyInUseBy
        {
            get
            {
                return mIsAlreadyInUseBy;
            }
        }


        /// <summary>
        /// Initializes the IsAlreadyInUseBy property and its related properties.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="usedBy">Another instance of this class that has the same item and who called this.</param>
        /// <returns>
        /// <c>true</c> if the specified item is already in use; otherwise, <c>false</c>.
        /// </returns>
        bool IMappingItemViewModel.InitializeInUse(object item, object usedBy)
        {
            // Wraps the single caller in an array so both overloads share one walk of the tree.
            return (this as IMappingItemViewModel).InitializeInUse(item, new object[] { usedBy });
        }


        /// <summary>
        /// Initializes the IsAlreadyInUseBy property and its related properties.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="usedBy">Another instance of this class that has the same item and who called this.</param>
        /// <returns>
        /// <c>true</c> if the specified item is already in use; otherwise, <c>false</c>.
        /// </returns>
        bool IMappingItemViewModel.InitializeInUse(object item, IEnumerable<object> usedBy)
        {
            bool isInUse = false;

            // Object must not be null here, or this call throws. Matching uses Equals, so the
            // tuple-wrapped port items match only an equal tuple.
            if (Object.Equals(item))
            {
                AddAlreadyInUseBy(usedBy);
                isInUse = true;
            }

            // The search does not stop at the first match: every descendant equal to item is
            // marked, and the result is true if any one matched.
            for (int i = 0; Children != null && i < Children.Count; i++)
            {
                var child = Children[i] as IMappingItemViewModel;
                if (child != null)
                {
                    isInUse |= child.InitializeInUse(item, usedBy);
                }
            }

            return isInUse;
        }


        /// <summary>
        /// Initializes the IsSelected property.
        /// </summary>
        /// <param name="item">The item to select.</param>
        bool IMappingItemViewModel.InitializeSelection(object item)
        {
            bool wasFound = false;

            // Unlike InitializeInUse, this stops at the first match: the loop condition ends the
            // search once wasFound is true, so at most one item is selected.
            if (Object.Equals(item))
            {
                IsSelected = true;
                Expand();
                wasFound = true;
            }

            for (int i = 0; !wasFound && Children != null && i < Children.Count; i++)
            {
                var child = Children[i] as IMappingItemViewModel;
                if (child != null)
                {
                    wasFound |= child.InitializeSelection(item);
                }
            }

            return wasFound;
        }

        #endregion
    }
}
