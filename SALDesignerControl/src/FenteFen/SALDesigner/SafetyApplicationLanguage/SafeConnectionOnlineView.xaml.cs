/*
 * A WPF user control that shows a tree of online values and keeps one root item as its data
 * context for its whole life. UpdateOnlineData moves each incoming snapshot onto the UI thread and
 * merges it into that root item instead of swapping the context. A flag chooses which side keeps
 * each node's expanded state. Horizontal scrolling in the body tree is copied to the header tree
 * so the columns stay lined up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Interaktionslogik für SafeConnectionOnlineView.xaml
    /// </summary>
    public partial class SafeConnectionOnlineView : UserControl
    {
        /// <summary>
        /// Set as DataContext; UpdateOnlineData reads DataContext back rather than this field.
        /// </summary>
        private SafeConnectionOnlineViewItem mRootItem;

        public SafeConnectionOnlineView()
        {
            InitializeComponent();
            mRootItem = new SafeConnectionOnlineViewItem();
            this.DataContext = mRootItem;
        }

        private delegate void UpdateOnlineDataDelegate(SafeConnectionOnlineViewItem item, bool takeOverIsExpanded);
        public void UpdateOnlineData(SafeConnectionOnlineViewItem item, bool takeOverIsExpandedDirectionFlag = false)
        {
            if (this.Dispatcher.CheckAccess())
            {
                SafeConnectionOnlineViewItem rootItem = this.DataContext as SafeConnectionOnlineViewItem;

                MergeTwoItems(item, rootItem, takeOverIsExpandedDirectionFlag);
            }
            else
            {
                // Invoke blocks until the UI thread runs the call, where CheckAccess then succeeds
                // and the merge happens there.
                this.Dispatcher.Invoke(new UpdateOnlineDataDelegate(UpdateOnlineData),
                    item, takeOverIsExpandedDirectionFlag);
            }
        }

        public void MergeTwoItems(SafeConnectionOnlineViewItem source, SafeConnectionOnlineViewItem destination, bool takeOverIsExpandedDirectionFlag = false)
        {
            // A null on either side ends the merge at this level only; sibling nodes still merge.
            if (source == null || destination == null)
            {
                return;
            }

            destination.Name = source.Name;
            destination.Value = source.Value;
            destination.Foreground = source.Foreground;
            destination.NameForeground = source.NameForeground;

            // True pushes the snapshot's expansion into the view; false copies the view's current
            // expansion onto the snapshot node.
            if (takeOverIsExpandedDirectionFlag == true)
            {
                //专门用来批量改变一级节点的状态
                destination.IsExpanded = source.IsExpanded;
            }
            else
            {
                //用来保持监视过程中节点的展开状态
                source.IsExpanded = destination.IsExpanded;
            }

            // With 3 old and 4 new children the whole array is replaced, and the new nodes bring
            // their own IsExpanded values; equal counts merge pairwise by index.
            if (source.SubItems.Length != destination.SubItems.Length)
            {
                destination.SubItems = source.SubItems;
            }
            else
            {
                // Indexes the source in step with the destination loop; the length check above
                // keeps it in range.
                int i = 0;
                foreach (var subDestination in destination.SubItems)
                {
                    var subSource = source.SubItems[i];

                    MergeTwoItems(subSource, subDestination, takeOverIsExpandedDirectionFlag);

                    i++;
                }
            }
        }

        /// <summary>
        /// Fehlerhafte Ausrichtung der Spalten vermeiden
        /// </summary>
        private void mBodyTreeView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var headerScrollViewer = GetScrollViewer(mHeaderTreeView);
            var bodyScrollViewer = GetScrollViewer(mBodyTreeView);

            if (headerScrollViewer != null && bodyScrollViewer != null)
            {
                // Only the horizontal offset is copied; the header's vertical position is left as
                // is.
                headerScrollViewer.ScrollToHorizontalOffset(bodyScrollViewer.HorizontalOffset);
            }
        }

        private ScrollViewer GetScrollViewer(Visual visual)
        {
            Visual child = GetDescendant(visual, typeof(ScrollViewer));
            if (child == null)
            {
                return null;
            }
            return child as ScrollViewer;
        }

        /// <summary>
        /// Depth-first search that returns the first node in child order whose type is exactly the
        /// given type, so subclasses do not match.
        /// </summary>
        private Visual GetDescendant(Visual visual, Type type)
        {
            if (visual == null)
            {
                return null;
            }

            if (visual.GetType() == type)
            {
                return visual;
            }

            // Applies the template first so that templated parts such as the inner ScrollViewer
            // exist before the children are counted.
            if (visual is FrameworkElement)
            {
                (visual as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
                Visual descendant = GetDescendant(child, type);
                if (descendant != null)
                {
                    return descendant;
                }
            }
            return null;
        }
    }
}
