using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.TreeListView
{
    public abstract class TreeListViewItem : INotifyPropertyChanged
    {
        public abstract string ExpanderColumnText { get; set; }

        /// <summary>
        /// Reference to the parent item.
        /// </summary>
        public TreeListViewItem Parent
        {
            get { return mParent; }
            protected internal set 
            {
                if (mParent != value)
                {
                    mParent = value;
                    UpdateParent();
                    OnPropertyChanged("Parent");
                    // A new parent changes the depth, and with it the indentation.
                    OnPropertyChanged("Indentation");
                }
            }
        }
        /// <summary>
        /// Link to the previous sibling. Null if no previous sibling exists.
        /// </summary>
        public TreeListViewItem PreviousSibling
        {
            get { return mPreviousSibling; }
            protected internal set
            {
                if (mPreviousSibling != value)
                {
                    mPreviousSibling = value;
                    UpdateParent();
                    OnPropertyChanged("PreviousSibling");
                }
            }
        }
        /// <summary>
        /// Link to the next sibling. Null if no next sibling exists.
        /// </summary>
        public TreeListViewItem NextSibling
        {
            get { return mNextSibling; }
            protected internal set
            {
                if (mNextSibling != value)
                {
                    mNextSibling = value;
                    UpdateParent();
                    OnPropertyChanged("NextSibling");
                }
            }
        }
        /// <summary>
        /// Link to the first child. Null if no child exists.
        /// </summary>
        public TreeListViewItem FirstChild  
        {
            get { return mFirstChild; }
            protected internal set
            {
                if (mFirstChild != value)
                {
                    mFirstChild = value;
                    UpdateParent();
                    OnPropertyChanged("FirstChild");
                }
            }
        }
        /// <summary>
        /// Link to the last child. Null if no child exists.
        /// </summary>
        public TreeListViewItem LastChild   
        {
            get { return mLastChild; }
            protected internal set
            {
                if (mLastChild != value)
                {
                    mLastChild = value;
                    UpdateParent();
                    OnPropertyChanged("LastChild");
                }
            }
        }
        /// <summary>
        /// Returns the reference to the TreeListViewItemMgr item.
        /// Returns null if the item does not belong to a TreeListViewItemMgr.
        /// </summary>
        public TreeListViewItemMgr Mgr
        {
            // Walks up to the root on every access, so the cost grows with depth; Indentation
            // reads it several times.
            get
            {
                // Only the root can be the manager; a root of another type gives null.
                if (Parent == null)
                {
                    return this as TreeListViewItemMgr;
                }
                else
                {
                    return Parent.Mgr;
                }
            }
        }
        /// <summary>
        /// Permanently hides the item from visibility even if its parent item is expanded.
        /// </summary>
        public bool IsHidden
        {
            get { return mIsHidden; }
            set 
            {
                if (mIsHidden != value)
                {
                    mIsHidden = value;
                    UpdateParent();
                    if (Parent != null)
                    {
                        Parent.UpdateParent();
                    }
                    OnPropertyChanged("IsHidden");
                    // IsVisible depends on IsHidden, so it is reported too.
                    OnPropertyChanged("IsVisible");
                    OnPropertyChanged("Visibility");
                }
            }
        }
        /// <summary>
        /// Returns the visibility based on 
        /// - <seealso cref="IsHidden"/>
        /// - is the parent visible 
        /// - is the parent expanded
        /// </summary>
        public bool IsVisible
        {
            // The root item (no parent) is always visible, even when hidden. Any other item needs
            // to be not hidden, with every ancestor visible and expanded; e.g. Mgr expanded, A
            // collapsed: A's children are not visible.
            get { return (Parent == null || (!mIsHidden && Parent.IsVisible && Parent.IsExpanded)); }
        }
        /// <summary>
        /// Returns the visibility of the item based on <seealso cref="IsVisible"/>.
        /// </summary>
        public System.Windows.Visibility ItemVisibility
        {
            get
            {
                if (IsVisible)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Indicates whether the node is expanded or collapsed.
        /// </summary>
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
        /// <summary>
        /// Indicates whether an expander gadget is visible left of the name/title.
        /// </summary>
        public bool IsExpanderVisible
        {
            get { return mIsExpanderVisible; }
            protected internal set
            {
                if (mIsExpanderVisible != value)
                {
                    mIsExpanderVisible = value;
                    OnPropertyChanged("IsExpanderVisible");
                    OnPropertyChanged("ExpanderVisibility");
                    // Indentation depends on whether the expander is shown.
                    OnPropertyChanged("Indentation");
                }
            }
        }
        /// <summary>
        /// Returns <seealso cref="System.Windows.Visibility.Visible"/> in case of <seealso cref="IsExpanderVisible"/>'s value is true.
        /// Returns <seealso cref="System.Windows.Visibility.Collapsed"/> in case of <seealso cref="IsExpanderVisible"/>'s value is false.<br/>
        /// Please note that this parameter is based on <seealso cref="IsExpanderVisible"/> and <b>NOT</b> <seealso cref="IsVisible"/>.
        /// </summary>
        public System.Windows.Visibility ExpanderVisibility
        {
            get
            {
                if (IsExpanderVisible)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Enables/Disables the item. Propagates the IsEnabled also to child items.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return mIsEnabled; }
            set 
            {
                if (mIsEnabled != value)
                {
                    mIsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                    
                    // Recurses through the child's setter. A child that already has the value
                    // stops there, so its own children are not visited.
                    TreeListViewItem item = FirstChild;
                    while (item != null)
                    {
                        item.IsEnabled = value;
                        item = item.NextSibling;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the required inner left margin of the columns.
        /// </summary>
        public double Indentation
        {
            get
            {
                // Items not under a manager tree have no indentation.
                if (Mgr == null)
                {
                    return 0;
                }

                int level = 0;
                double indentation = 0;
                TreeListViewItem item = Parent;
                // Counts ancestors below the manager, so direct children of the manager get level
                // 0. E.g. a grandchild of the manager with IndentationPerLevel 16 and
                // IndentationExpander 12 and no expander gets 1 * 16 + 12 = 28.
                while (item != null && item != Mgr)
                {
                    level++;
                    item = item.Parent;
                }

                indentation = level * Mgr.IndentationPerLevel;
                // Rows without an expander gadget get IndentationExpander added in its place.
                if (!IsExpanderVisible)
                {
                    indentation = indentation + Mgr.IndentationExpander;
                }

                return indentation;
            }
        }
        public TreeListViewItem()
        {
            // Setters act only on change, so assigning the defaults again raises nothing.
            // IsEnabled is the only real change here, from false to true, and has no children to
            // pass it to.
            PreviousSibling = null;
            NextSibling = null;
            FirstChild = null;
            LastChild = null;
            Parent = null;

            IsHidden = false;
            IsExpanded = false;
            IsExpanderVisible = false;
            IsEnabled = true;
        }
        /// <summary>
        /// Recomputes this item's expander from its own children. The expander shows only if at
        /// least one child is not hidden; with no children it stays hidden.
        /// </summary>
        protected internal void UpdateParent()
        {
            bool upp = true;

            TreeListViewItem item = FirstChild;
            // Stops at the first child that is not hidden.
            while (item != null && upp)
            {
                upp = upp && item.IsHidden;
                item = item.NextSibling;
            }

            IsExpanderVisible = !upp;
        }
        /// <summary>
        /// An item contains itself. Null is never contained. The search is depth-first and stops at
        /// the first match.
        /// </summary>
        public virtual bool Contains(TreeListViewItem item)
        {
            if (item == null)
            {
                return false;
            }
            if (this == item)
            {
                return true;
            }

            bool contains = false;
            TreeListViewItem it = FirstChild;
            while (it != null && !contains)
            {
                contains = it.Contains(item);
                it = it.NextSibling;
            }

            return contains;
        }
        public bool AddChild(TreeListViewItem child)
        {
            // Requires this item to be under a manager, because Mgr is used without a null check.
            bool added = Mgr.Add(this, child);
            if (added)
            {
                // The new child may make the expander visible.
                UpdateParent();
            }
            return added;
        }

        protected virtual bool Add(TreeListViewItem parent, TreeListViewItem child)
        {
            // Items outside a manager tree cannot take children.
            if (Mgr == null)
            {
                return false;
            }
            return Mgr.Add(parent, child);
        }

        #region Data members
        TreeListViewItem mParent;
        TreeListViewItem mPreviousSibling;
        TreeListViewItem mNextSibling;
        TreeListViewItem mFirstChild;
        TreeListViewItem mLastChild;

        bool mIsHidden;
        bool mIsExpanded;
        bool mIsExpanderVisible;
        bool mIsEnabled;
        #endregion

        #region Notify changes
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
