/*
 * Holds a tree of TreeListViewItem nodes as one flat list in display order, so a list view can
 * show the tree as rows. Each new child goes right after its parent's deepest last descendant.
 * Views read the list through a wrapper that delivers change events on each listener's dispatcher.
 * The CollectionView hides items whose IsVisible is false. Add writes the child's links into the
 * parent only after the list insert succeeds.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Data;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.TreeListView
{
    public class TreeListViewItemMgr : TreeListViewItem
    {
        private TreeListViewCollection mCollection;
        private TreeListViewMultiThreadedCollectionChangedWrapper mCollectionWrapper;
        private ListCollectionView mCollectionView;
        /// <summary>
        /// The getter always returns an empty string and the setter ignores assignments.
        /// </summary>
        public override string ExpanderColumnText
        {
            get
            {
                return String.Empty;
            }
            set
            {

            }
        }

        protected TreeListViewCollection Collection
        {
            get { return mCollection; }
        }

        public ListCollectionView CollectionView
        {
            get
            {
                // The view is built on first access over the wrapper rather than the raw
                // collection, so its change events pass through the wrapper's dispatching. The
                // filter is attached only here.
                if (mCollectionView == null)
                {
                    mCollectionView = new ListCollectionView(mCollectionWrapper);
                    if (mCollectionView.CanFilter)
                        mCollectionView.Filter = FilterVisibility;
                }
                return mCollectionView;
            }
        }

        private double mIndentationPerLevel = 20.0;
        public double IndentationPerLevel
        {
            get { return mIndentationPerLevel; }
        }

        private double mIndentationExpander = 13.0;
        public double IndentationExpander
        {
            get { return mIndentationExpander; }
        }

        /// <summary>
        /// Both indentation constructors run this one first and then overwrite the defaults of 20
        /// and 13.
        /// </summary>
        public TreeListViewItemMgr()
        {
            mCollection = new TreeListViewCollection();
            mCollectionWrapper = new TreeListViewMultiThreadedCollectionChangedWrapper(mCollection);
            IsExpanded = true;
        }

        public TreeListViewItemMgr(double indentationPerLevel) : this()
        {
            this.mIndentationPerLevel = indentationPerLevel;
        }

        public TreeListViewItemMgr(double indentationPerLevel, double indentationExpander) : this()
        {
            this.mIndentationPerLevel = indentationPerLevel;
            this.mIndentationExpander = indentationExpander;
        }

        private bool FilterVisibility(object e)
        {
            TreeListViewItem item = e as TreeListViewItem;
            return item == null ? true : item.IsVisible;
        }

        public override bool Contains(TreeListViewItem item)
        {
            return mCollection.Contains(item);
        }

        /// <summary>
        /// Returns false and changes nothing when the parent or child is null, the child is already
        /// in the collection, or the child still has any parent or sibling link.
        /// </summary>
        protected override bool Add(TreeListViewItem parent, TreeListViewItem child)
        {
            if (parent == null)
                return false;

            if (child == null)
                return false;

            if (Contains(child))
                return false;

            if (child.FirstChild != null || child.LastChild != null || child.NextSibling != null || child.PreviousSibling != null || child.Parent != null)
                return false;

            // The child goes right after the parent's deepest last descendant. For example, with
            // the list [P, A, A1], where A is P's last child and A1 is A's last child, newIndex is
            // 2 + 1 = 3, just after A1. This keeps every subtree contiguous.
            TreeListViewItem lastDescendantOrSelf = parent;
            while (lastDescendantOrSelf.LastChild != null)
                lastDescendantOrSelf = lastDescendantOrSelf.LastChild;

            int newIndex = mCollection.IndexOf(lastDescendantOrSelf) + 1;

            bool first = parent.LastChild == null;

            // Parent and PreviousSibling are set before the insert. If the insert throws, the
            // catch clears them, so the child returns unlinked as it arrived.
            child.Parent = parent;
            child.PreviousSibling = parent.LastChild;
            child.IsEnabled = parent.IsEnabled;

            // Prevent to add double items into the Collection
            try
            {
                mCollection.Insert(newIndex, child);
            }
            catch
            {
                child.Parent = null;
                child.PreviousSibling = null;
                return false;
            }

            if (first)
                parent.FirstChild = child;
            else
                parent.LastChild.NextSibling = child;

            parent.LastChild = child;
            return true;
        }
    }

    /// <summary>
    /// Small helper class to avoid InvalidOperationExceptions if the TreeListViewCollection is used in ThreadNeutralCollectionViews
    /// </summary>    
    class TreeListViewMultiThreadedCollectionChangedWrapper : Collections.MultiThreadedCollectionChangedWrapper<TreeListViewItem>
    {
        public TreeListViewMultiThreadedCollectionChangedWrapper(TreeListViewCollection collection) : base(collection) { }

        /// <summary>
        /// Each registered handler is called on its stored dispatcher at DataBind priority, or
        /// directly when none was stored. This lets views on other threads receive events on their
        /// own thread.
        /// </summary>
        protected override void OnWrappedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var kvp in NotifyCollectionChangedEventHandlers)
            {
                Action<NotifyCollectionChangedEventArgs> action = args =>
                {
                    NotifyCollectionChangedEventHandlerCaller(kvp.Key, this, args);
                };
                if (kvp.Value != null)
                    kvp.Value.Invoke(action, System.Windows.Threading.DispatcherPriority.DataBind, e);
                else
                    action(e);
            }
        }

        private void NotifyCollectionChangedEventHandlerCaller(NotifyCollectionChangedEventHandler handler, object sender, NotifyCollectionChangedEventArgs e)
        {
            // A multi-item Replace that starts at the same index on both sides is split into
            // single-item Replace events for collection-view handlers. For example, 3 items at
            // index 5 become Replace events at 5, 6 and 7. All other events and handlers get the
            // original event unchanged.
            if (e.Action == NotifyCollectionChangedAction.Replace &&
                handler.Target is System.ComponentModel.ICollectionView &&
                e.NewItems.Count > 1 &&
                e.NewItems.Count == e.OldItems.Count &&
                e.NewStartingIndex == e.OldStartingIndex)
            {
                for (int i = 0; i < e.NewItems.Count; ++i)
                {
                    var replaceArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        e.NewItems[i], e.OldItems[i], e.NewStartingIndex + i);
                    handler(sender, replaceArgs);
                }
            }
            else
            {
                handler(sender, e);
            }
        }
    }
}
