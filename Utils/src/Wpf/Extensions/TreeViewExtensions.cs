/*
 * Finds the TreeViewItem container for a data item anywhere in a TreeView. It checks the top level
 * first, then searches depth-first through the child containers that exist.
 */
using System.Windows.Controls;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Extensions
{
    public static class TreeViewExtensions
    {
        public static TreeViewItem GetTreeViewItem(this TreeView treeView, object item)
        {
            var treeViewItem = treeView.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            // A nested item has no top-level container, so the search falls back to walking the
            // tree. It returns null when no existing container holds the item.
            return treeViewItem ?? GetTreeViewItem(treeView.ItemContainerGenerator, treeView.Items, item);
        }

        private static TreeViewItem GetTreeViewItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, object item)
        {
            foreach (var itemObject in itemCollection)
            {
                var treeViewItem = parentItemContainerGenerator.ContainerFromItem(itemObject) as TreeViewItem;
                // ContainerFromItem returns null for items whose container has not been generated,
                // so that item and its whole subtree are skipped.
                if (treeViewItem == null)
                    continue;
                var itemToSearchFor = treeViewItem.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (itemToSearchFor != null)
                    return itemToSearchFor;
                itemToSearchFor = GetTreeViewItem(treeViewItem.ItemContainerGenerator, treeViewItem.Items, item);
                if (itemToSearchFor != null)
                    return itemToSearchFor;
            }
            return null;
        }
    }
}
