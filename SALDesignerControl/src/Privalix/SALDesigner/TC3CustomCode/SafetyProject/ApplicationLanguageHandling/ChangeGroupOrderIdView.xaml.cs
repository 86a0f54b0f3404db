/*
 * Shows a dialog where the user reorders a list of ChangeGroupOrderId entries by dragging selected
 * rows onto another row, then confirms or cancels. Pressing the left button on an already selected
 * row starts a move drag. DragOver and DragLeave recolor rows while the drag is in progress. The
 * drop rearranges the view model's collection and renumbers every entry's NewValue to match its
 * new position. The caller reads OkButtonExecuted or CancelButtonExecuted after the window closes
 * to learn which button ended it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    public partial class ChangeGroupOrderIdView : Window
    {
        /// <summary>
        /// Created in the constructor and used as the DataContext, so the XAML bindings and these
        /// handlers share the same collection.
        /// </summary>
        private ChangeGroupOrderIdViewModel mViewModel;
        public ChangeGroupOrderIdViewModel ViewModel { get { return mViewModel; } }

        /// <summary>
        /// Both flags start false, and at most one is set before Close, so closing the window any
        /// other way leaves both false.
        /// </summary>
        public bool OkButtonExecuted { get; set; }
        public bool CancelButtonExecuted { get; set; }

        public ChangeGroupOrderIdView()
        {
            InitializeComponent();

            // Create the ViewModel to which 
            // the main window binds.
            mViewModel = new ChangeGroupOrderIdViewModel();
            this.DataContext = mViewModel;
            OkButtonExecuted = false;
            CancelButtonExecuted = false;

            mListView.Drop += mListView_Drop;
            mListView.PreviewMouseLeftButtonDown += mListView_PreviewMouseLeftButtonDown;
            // Passing true for handledEventsToo lets the column-resize Thumb drags reach
            // mListView_DragDelta even after the header has handled them.
            mListView.AddHandler(System.Windows.Controls.Primitives.Thumb.DragDeltaEvent, new DragDeltaEventHandler(mListView_DragDelta), true);
            mListView.SizeChanged += mListView_SizeChanged;
            mListView.Loaded += mListView_Loaded;
            mListView.DragOver += mListView_DragOver;
            mListView.DragLeave += mListView_DragLeave;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            OkButtonExecuted = true;
            this.Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            CancelButtonExecuted = true;
            this.Close();
        }

        void mListView_DragLeave(object sender, DragEventArgs e)
        {
            var listView = sender as ListView;
            if (listView == null)
                return;

            // Rows that were neither initially selected nor currently selected go back to white,
            // which undoes any hover highlight left by DragOver.
            foreach (ChangeGroupOrderId itm in ViewModel.ChangeGroupOrderIdCollection.Where(i => (!i.InitialSelected && !listView.SelectedItems.Contains(i))))
            {
                itm.Color = Brushes.White;
            }

            // Initially selected rows are given the system control color rather than white, so
            // they stay visually marked.
            foreach (ChangeGroupOrderId itm in ViewModel.ChangeGroupOrderIdCollection.Where(i => i.InitialSelected))
            {
                itm.Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(System.Drawing.SystemColors.Control.R, System.Drawing.SystemColors.Control.G, System.Drawing.SystemColors.Control.B));
            }
        }

        void mListView_DragOver(object sender, DragEventArgs e)
        {
            var listView = sender as ListView;
            if (listView == null)
                return;


            var changeGroupOrderId = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as ChangeGroupOrderId;

            // A selected row is part of the drag itself, so it is never highlighted as a drop
            // target.
            if ((changeGroupOrderId == null) || (listView.SelectedItems.Contains(changeGroupOrderId)))
                return;

            changeGroupOrderId.Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(SystemColors.ControlLightColor.R, SystemColors.ControlLightColor.G, SystemColors.ControlLightColor.B));
        }

        void mListView_Loaded(object sender, RoutedEventArgs e)
        {
            if ((mListView != null) && (ViewModel.ChangeGroupOrderIdCollection.Count > 0))
            {
                // The view model's initial selection is applied here because SelectedItems can
                // only be filled once the ListView exists.
                foreach (ChangeGroupOrderId id in ViewModel.ChangeGroupOrderIdCollection.Where(i => i.InitialSelected))
                {
                    mListView.SelectedItems.Add(id);
                }
                // Sizes the columns once on load, since no SizeChanged may have arrived with the
                // final layout.
                mListView_SizeChanged(sender, e);
                mListView.Focus();
            }
        }

        void mListView_SizeChanged(object sender, EventArgs e)
        {
            var listView = sender as ListView;
            if (listView == null)
                return;

            var gridView = listView.View as GridView;
            if (gridView == null)
                return;

            var scrollBar = FindVisualChild<ScrollViewer>(listView).ComputedVerticalScrollBarVisibility;
            var actualWidth = listView.ActualWidth;
            // Takes 20 off the width to leave room for a visible vertical scroll bar.
            if (scrollBar == System.Windows.Visibility.Visible)
                actualWidth -= 20;


            // Each width unit is the width after a 10 margin, divided by the column count plus 2.
            // For example, at 430 wide with no scroll bar and 3 columns, (430-10)/5 = 84.
            double width = (actualWidth - 10) / (gridView.Columns.Count + 2);

            foreach (var column in gridView.Columns)
            {
                // A column without a header gets two units; in the example above that is 168,
                // while each headed column gets 84.
                if ((column.Header == null))
                {
                    column.Width = width * 2;
                    continue;
                }

                column.Width = width;
            }
        }

        void mListView_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = e.OriginalSource as Thumb;

            if (thumb == null)
                return;

            var header = thumb.TemplatedParent as GridViewColumnHeader;

            if (header == null)
                return;

            var minwidth = 100.0;
            // Enforces a 100 minimum width while the user drags a column splitter.
            if(header.Column.ActualWidth < minwidth)
                header.Column.Width = minwidth;
         }

        void mListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Double clicks are let through without starting a drag.
            if (e.ClickCount == 2)
                return;

            var mListView = sender as ListView;
            var objData = GetObjectDataFromPoint(mListView, e.GetPosition(mListView)) as ChangeGroupOrderId;
            var changeGroupOrderIdCollection = new List<ChangeGroupOrderId>();

            if (mListView.SelectedItems.Count == 0)
                return;

            foreach (ChangeGroupOrderId item in mListView.SelectedItems)
            {
                changeGroupOrderIdCollection.Add(item);
            }

            // Clicking a row that is not selected returns early so normal selection can happen;
            // only pressing on a selected row begins the drag.
            if (!changeGroupOrderIdCollection.Contains(objData))
                return;

            // The drag payload is the selected items, but Drop reads mListView.SelectedItems
            // rather than this data.
            DragDrop.DoDragDrop(mListView, changeGroupOrderIdCollection, DragDropEffects.Move);
        }

        void mListView_Drop(object sender, DragEventArgs e)
        {
            var mListView = sender as ListView;

            var targetObjData = GetObjectDataFromPoint(mListView, e.GetPosition(mListView)) as ChangeGroupOrderId;

            if (targetObjData == null)
                return;

            var changeGroupOrderIdCollection = new List<ChangeGroupOrderId>();

            // Builds the moved items in collection order rather than selection order, so their
            // relative order is kept when they are reinserted.
            foreach (var item in ViewModel.ChangeGroupOrderIdCollection)
            {
                if(mListView.SelectedItems.Contains(item))
                    changeGroupOrderIdCollection.Add(item);
            }

            if (changeGroupOrderIdCollection.Contains(targetObjData))
                return;

            // Records the target's position before removal so the code can tell whether any moved
            // items sat above it.
            int index = ViewModel.ChangeGroupOrderIdCollection.IndexOf(targetObjData);

            foreach (ChangeGroupOrderId item in changeGroupOrderIdCollection)
            {
                ViewModel.ChangeGroupOrderIdCollection.Remove(item);
            }

            // If the target moved up after removal, the drag went downward and the items go after
            // the target. For example, in A,B,C,D dropping A on C gives B,C,A,D, while dropping D
            // on B keeps index 1 and gives A,D,B,C.
            if((index != 0) && (index != ViewModel.ChangeGroupOrderIdCollection.IndexOf(targetObjData)))
            {
                index = ViewModel.ChangeGroupOrderIdCollection.IndexOf(targetObjData) + 1;
            }

            for (int i = 0; i < changeGroupOrderIdCollection.Count(); i++)
            {
                var itemObjData = changeGroupOrderIdCollection[i];
                ViewModel.ChangeGroupOrderIdCollection.Insert(i + index, itemObjData);
            }

            // Renumbers all entries from 0 in display order, so NewValue always matches the list
            // position after a drop.
            ushort order = 0;
            foreach (ChangeGroupOrderId itemObjData in ViewModel.ChangeGroupOrderIdCollection)
            {
                itemObjData.NewValue = order++;
            }

            // Reselects the moved items, because Remove and Insert take them out of the selection.
            foreach (var item in changeGroupOrderIdCollection)
            {
                mListView.SelectedItems.Add(item);
            }

            // Reset color of unselected items
            foreach (ChangeGroupOrderId itm in ViewModel.ChangeGroupOrderIdCollection.Where(i => (!i.InitialSelected && !mListView.SelectedItems.Contains(i))))
            {
                itm.Color = Brushes.White;
            }
        }

        static object GetObjectDataFromPoint(ListView source, Point point)
        {
            // Walks up from the hit element through its visual parents until the
            // ItemContainerGenerator maps an element to a data item. It returns null if the walk
            // reaches the ListView itself, meaning empty space or a header was hit.
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    if (element == source)
                    {
                        return null;
                    }
                }
                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of the requested type, or null if
        /// none exists.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
