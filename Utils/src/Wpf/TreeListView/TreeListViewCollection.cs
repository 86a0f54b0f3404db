/*
 * Turns property changes of contained tree items into Replace collection notifications, so bound
 * views refresh the affected rows. Items that are not in the collection are ignored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.TreeListView
{
  public class TreeListViewCollection : OnItemsPropertyChangedReactingObservableCollection<TreeListViewItem>
  {
    public TreeListViewCollection()
      : base()
    {
    }
    #region Overrides

    protected override void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is TreeListViewItem)
      {
        TreeListViewItem tlvi = (TreeListViewItem)sender;
        if (Contains(tlvi) == true)
        {
          if (e.PropertyName == "IsExpanded")
          {
            // An expansion change affects the item and everything below it, so the range runs from
            // the item to its deepest last descendant, found by following LastChild downwards.
            int startIndex = IndexOf(tlvi);
            TreeListViewItem reference = tlvi;
            //Search for the last child
            while (reference.LastChild != null)
            {
              reference = reference.LastChild;
            }
            //Generate the new range reset
            int endIndex = IndexOf(reference);
            // Example: an item at index 3 whose LastChild chain ends at index 7 gives
            // Skip(3).Take(5), which covers rows 3 to 7 and is sent as both the old and the new
            // items.
            List<TreeListViewItem> nList = this.Skip(startIndex).Take(endIndex - startIndex + 1).ToList();
            //NotifyCollectionChangedEventArgs for "Refresh"
            NotifyCollectionChangedEventArgs nccea = new NotifyCollectionChangedEventArgs(
              NotifyCollectionChangedAction.Replace, nList, nList, startIndex);
            //Notify
            OnPropertyChangedToOnCollectionCollectionChanged(nccea);
          }
          else
          {
            //Pass on notifications to listener
            NotifyCollectionChangedEventArgs nccea = new NotifyCollectionChangedEventArgs(
              NotifyCollectionChangedAction.Replace, tlvi, tlvi, IndexOf(tlvi));
            // Any other property refreshes only the item's own row.
            OnPropertyChangedToOnCollectionCollectionChanged(nccea);
          }
        }
      }
    }
    #endregion Overrides
  }
}
