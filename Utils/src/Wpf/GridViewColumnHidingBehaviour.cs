/*
 * Provides an attached IsEnabled property that lets a GridViewColumnHeader shrink its column to
 * zero width while the header is hidden, then restore the width when the header is shown again.
 * Turning IsEnabled on subscribes to the header's IsVisibleChanged event. The previous width is
 * kept in a private attached StoredWidth property on the header itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf
{
    public static class GridViewColumnHidingBehaviour
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(GridViewColumnHidingBehaviour),
                new PropertyMetadata(false, OnIsEnabledChanged));
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Defaults to NaN, which GridViewColumn treats as automatic width. A header that becomes
        /// visible without having been hidden first therefore gets an auto-sized column.
        /// </summary>
        private static readonly DependencyProperty StoredWidthProperty =
            DependencyProperty.RegisterAttached("StoredWidth", typeof(double), typeof(GridViewColumnHidingBehaviour),
                new PropertyMetadata(double.NaN));
        private static void SetStoredWidth(DependencyObject obj, double value)
        {
            obj.SetValue(StoredWidthProperty, value);
        }
        private static double GetStoredWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(StoredWidthProperty);
        }

        private static void OnIsEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            GridViewColumnHeader columnHeader = obj as GridViewColumnHeader;
            // On anything other than a GridViewColumnHeader, the property value is stored but has
            // no effect.
            if (columnHeader != null)
            {
                bool oldValue = (bool)e.OldValue;
                bool newValue = (bool)e.NewValue;

                // The old handler is removed before the new one is added, so a header never holds
                // two subscriptions however often the value changes.
                if (oldValue)
                {
                    columnHeader.IsVisibleChanged -= GridViewColumnHeader_IsVisibleChanged;
                }

                if (newValue)
                {
                    columnHeader.IsVisibleChanged += GridViewColumnHeader_IsVisibleChanged;
                }
            }
        }

        private static void GridViewColumnHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GridViewColumnHeader columnHeader = sender as GridViewColumnHeader;
            if (columnHeader != null)
            {
                bool oldValue = (bool)e.OldValue;
                bool newValue = (bool)e.NewValue;

                if (false == newValue)
                {
                    // The width is read before it is zeroed, so a width the user set by resizing
                    // survives a hide and show.
                    double storedWidth = columnHeader.Column.Width;
                    SetStoredWidth(columnHeader, storedWidth);

                    columnHeader.Column.Width = 0;
                }
                else
                {
                    double storedWidth = GetStoredWidth(columnHeader);
                    columnHeader.Column.Width = storedWidth;
                }
            }
        }
    }
}
