using System.Windows.Controls;
using System.Windows;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
  internal static class ItemControlsExtensions
  {
    /// <summary>
    /// Brings the container of the given item into view.
    /// </summary>
    /// <param name="control"></param>
    /// <param name="item"></param>
    public static void ScrollIntoView(this ItemsControl control, object item)
    {
      // No container exists for an item that is not generated yet, as happens with virtualized
      // items, so nothing is scrolled in that case.
      FrameworkElement fe = control.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
      if (fe == null) return;
      fe.BringIntoView();
    }

    /// <summary>
    /// Brings the last item into view without the item needing to be provided.
    /// </summary>
    /// <param name="control"></param>
    public static void ScrollIntoView(this ItemsControl control)
    {
      var count = control.Items.Count;
      if (count == 0) return;
      var item = control.Items[count - 1];
      ScrollIntoView(control, item);
    }
  }
}
