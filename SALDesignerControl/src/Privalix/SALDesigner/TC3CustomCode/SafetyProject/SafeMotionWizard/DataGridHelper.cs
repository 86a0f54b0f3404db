/*
 * Highlights a whole DataGrid column when the attached HighlightColumn flag changes on a cell or a
 * column header. On a cell, the change is copied to that column's header as IsHeaderHighlighted
 * and to each found cell of the column as IsCellHighlighted. On a header, only the cells are
 * updated. The helpers climb the visual tree to find the owning grid, then search downward for
 * headers, cell presenters and cells, so only elements whose containers have been generated are
 * reached. The two marker properties have no callback and only hold the flag for whatever reads
 * them.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class DataGridHelper : DependencyObject
    {
        /// <summary>
        /// Defaults to false; OnHighlightColumn runs on every change of the value, with the new
        /// value passed on unchanged.
        /// </summary>
        public static readonly DependencyProperty HighlightColumnProperty =
            DependencyProperty.RegisterAttached("HighlightColumn", typeof(bool), typeof(DataGridHelper),
            new FrameworkPropertyMetadata(false, OnHighlightColumn));

        public static bool GetHighlightColumn(DependencyObject obj)
        {
            return (bool)obj.GetValue(HighlightColumnProperty);
        }

        public static void SetHighlightColumn(DependencyObject obj, bool value)
        {
            obj.SetValue(HighlightColumnProperty, value);
        }

        public static readonly DependencyProperty IsCellHighlightedProperty =
            DependencyProperty.RegisterAttached("IsCellHighlighted",
            typeof(bool), typeof(DataGridHelper), new UIPropertyMetadata(false));

        public static bool GetIsCellHighlighted(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsCellHighlightedProperty);
        }

        public static void SetIsCellHighlighted(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCellHighlightedProperty, value);
        }

        public static readonly DependencyProperty IsHeaderHighlightedProperty =
            DependencyProperty.RegisterAttached("IsHeaderHighlighted",
            typeof(bool), typeof(DataGridHelper), new UIPropertyMetadata(false));

        public static bool GetIsHeaderHighlighted(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsHeaderHighlightedProperty);
        }

        public static void SetIsHeaderHighlighted(DependencyObject obj, bool value)
        {
            obj.SetValue(IsHeaderHighlightedProperty, value);
        }

        /// <summary>
        /// Types are compared with GetType rather than "is", so a subclass of DataGridCell or
        /// DataGridColumnHeader falls through to the early return and nothing is highlighted.
        /// </summary>
        private static void OnHighlightColumn(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = GetDataGrid(sender);
            DataGridColumn column = null;
            if( sender.GetType() == typeof(DataGridCell))
            {
                column = ((DataGridCell)sender).Column;
                // Searches the grid's whole visual tree for headers and takes the first one bound
                // to the same column. If none is found, the method returns before any cell is
                // updated.
                var header = GetChildrenByType<DataGridColumnHeader>(dataGrid).FirstOrDefault(x => x.Column == column);
                if (header == null) return;
                header.SetValue(IsHeaderHighlightedProperty, e.NewValue);
            }
            else if (sender.GetType() == typeof(DataGridColumnHeader))
            {
                column = ((DataGridColumnHeader)sender).Column;
            }
            else return;
            // ContainerFromIndex gives null for rows without a generated container, such as
            // virtualized off-screen rows. GetCell then returns null, so those cells keep their
            // previous value.
            for (int i = 0; i < dataGrid.Items.Count; i++)
                {
                    var cell = GetCell(dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow, column);
                    if (cell != null)
                        cell.SetValue(IsCellHighlightedProperty, e.NewValue);
                }
        }

        public static List<T> GetChildrenByType<T>(object parent) where T : Visual
        {
            var children = new List<T>();
            GetChildrenByType(parent as DependencyObject, children);
            return children;
        }

        /// <summary>
        /// Depth-first collection in child order. The search does not descend into a matching
        /// element, so a T nested inside another T is not collected.
        /// </summary>
        static void GetChildrenByType<T>(DependencyObject parent, List<T> children) where T : Visual
        {
            if (parent == null) return;
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                    children.Add(child as T);
                else if (child != null)
                    GetChildrenByType<T>(child, children);
            }
        }

        /// <summary>
        /// Walks up through VisualTreeHelper.GetParent only while each ancestor is a
        /// FrameworkElement. It returns null if the sender is not a FrameworkElement, no DataGrid
        /// ancestor exists, or a non-FrameworkElement breaks the chain.
        /// </summary>
        internal static DataGrid GetDataGrid(DependencyObject sender)
        {
            DataGrid dataGrid = null;
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                FrameworkElement parent = frameworkElement;
                while (dataGrid == null && parent != null)
                {
                    if (parent is DataGrid)
                        dataGrid = parent as DataGrid;
                    else
                        parent = VisualTreeHelper.GetParent(parent) as FrameworkElement;
                }
            }
            return dataGrid;
        }

        /// <summary>
        /// Finds the row's DataGridCellsPresenter and scans its generated cell containers for the
        /// first one with the same column. It returns null for a null row, a missing presenter, or
        /// a cell that has not been generated.
        /// </summary>
        private static DataGridCell GetCell(DataGridRow row, DataGridColumn column)
        {
            DataGridCell cell = null;
            if (row == null) return null;
            var presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter != null)
                for (int i = 0; i < presenter.Items.Count; i++)
                {
                    var dataGridCell = presenter.ItemContainerGenerator.ContainerFromIndex(i) as DataGridCell;
                    if (dataGridCell != null && dataGridCell.Column == column)
                    {
                        cell = dataGridCell;
                        break;
                    }
                }
            return cell;
        }

        /// <summary>
        /// Depth-first search that explores each child's whole subtree before moving to the next
        /// sibling and stops at the first match. It returns null when no descendant is a T.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var element = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = element as T;
                if (child == null)
                    child = GetVisualChild<T>(element);
                if (child != null)
                    break;
            }
            return child;
        }
    }
}
