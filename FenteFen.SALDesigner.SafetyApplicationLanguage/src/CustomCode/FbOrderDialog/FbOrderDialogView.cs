/*
 * Code-behind for the reorder window: it creates the view model used as DataContext, lets the user
 * drag the selected list rows to a new position, and after each drop renumbers every row from 1 by
 * its execution-order size. Drag feedback works by recolouring items: DragOver highlights the
 * unselected row under the pointer, while DragLeave and Drop restore white or, for blocks selected
 * on the diagram, the control colour. Column widths are recomputed on load and resize and held at
 * a minimum while headers are dragged. The OK and Cancel handlers only set flags and close; the
 * caller reads OkButtonExecuted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog
{
    /// <summary>
    /// Interaction logic for FbOrderDialogView.xaml
    /// </summary>
    public partial class FbOrderDialogView : Window
    {
        #region Properties
        internal FbOrderDialogViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }
        #endregion Properties

        #region Fields
        private FbOrderDialogViewModel mViewModel;

        /// <summary>
        /// Gets or sets a value indicating whether [ok button executed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ok button executed]; otherwise, <c>false</c>.
        /// </value>
        public bool OkButtonExecuted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [cancel button executed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [cancel button executed]; otherwise, <c>false</c>.
        /// </value>
        public bool CancelButtonExecuted { get; set; }
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FbOrderDialogView"/> class.
        /// </summary>
        public FbOrderDialogView()
        {
            InitializeComponent();
            mViewModel = new FbOrderDialogViewModel();
            DataContext = mViewModel;

            mListView.Drop += mListView_Drop;
            mListView.PreviewMouseLeftButtonDown += mListView_PreviewMouseLeftButtonDown;
            // Passing true makes this handler run even for DragDelta events that another element
            // has already marked handled.
            mListView.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(mListView_DragDelta), true);
            mListView.SizeChanged += mListView_SizeChanged;
            mListView.Loaded += mListView_Loaded;
            mListView.DragOver += mListView_DragOver;
            mListView.DragLeave += mListView_DragLeave;

            OkButtonExecuted = false;
            CancelButtonExecuted = false;
        }
        #endregion Constructors

        #region EventHanlders
        private void mListView_DragLeave(object sender, DragEventArgs e)
        {
            ListView parent = sender as ListView;
            if (null == parent)
            {
                return;
            }

            // Rows that are neither selected on the diagram nor selected in the list go back to
            // white, which clears any DragOver highlight.
            foreach (FbOrderDialogModelItem itm in ViewModel.FunctionBlockCollection.Where(i => !i.InitialSelected && !parent.SelectedItems.Contains(i)))
            {
                itm.Color = Brushes.White;
            }

            // Rows selected on the diagram get back the system control colour that ShowDialog
            // first gave them.
            foreach (FbOrderDialogModelItem itm in ViewModel.FunctionBlockCollection.Where(i => i.InitialSelected))
            {
                itm.Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                    System.Drawing.SystemColors.Control.R,
                    System.Drawing.SystemColors.Control.G,
                    System.Drawing.SystemColors.Control.B));
            }
        }
        private void mListView_DragOver(object sender, DragEventArgs e)
        {
            ListView parent = sender as ListView;
            if (null == parent)
            {
                return;
            }

            // Only an unselected row under the pointer is highlighted; the rows being dragged and
            // empty areas are left alone.
            FbOrderDialogModelItem itm = GetObjectDataFromPoint(parent as ListView, e.GetPosition(parent as ListView)) as FbOrderDialogModelItem;
            if (null == itm || parent.SelectedItems.Contains(itm))
            {
                return;
            }

            itm.Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                    SystemColors.ControlLightColor.R,
                    SystemColors.ControlLightColor.G,
                    SystemColors.ControlLightColor.B));
        }
        private void mListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Preselects the rows of blocks that were selected on the diagram, then sizes the
            // columns once and gives the list focus.
            if (mListView != null && ViewModel.FunctionBlockCollection.Count > 0)
            {
                foreach (FbOrderDialogModelItem itm in ViewModel.FunctionBlockCollection.Where(i => i.InitialSelected))
                {
                    mListView.SelectedItems.Add(itm);
                }
                mListView_SizeChanged(sender, e);
                mListView.Focus();
            }
        }

        private void mListView_SizeChanged(object sender, EventArgs e)
        {
            ListView lv = sender as ListView;
            if (null == lv)
            {
                return;
            }
            GridView gv = lv.View as GridView;
            if (null == gv)
            {
                return;
            }

            double scrollBarSize = 0;
            // Reserves 20 units for a visible vertical scrollbar and 10 more for margins before
            // splitting the width.
            if (Visibility.Visible == FindVisualChild<ScrollViewer>(lv).ComputedVerticalScrollBarVisibility)
            {
                scrollBarSize = 20;
            }
            double width = lv.ActualWidth;
            width -= scrollBarSize;
            width -= 10;
            width /= (gv.Columns.Count + 2); // +2 in order to give the column without header double width

            // Example: ActualWidth 530 with a visible scrollbar and two columns, one without a
            // header: (530 - 20 - 10) / 4 = 125, so the headerless column gets 250 and the other
            // gets 125.
            foreach (GridViewColumn column in gv.Columns)
            {
                if (column.Header == null)
                {
                    column.Width = 2 * width; // the column without header gets double width
                }
                else
                {
                    column.Width = width;
                }
            }
        }

        private void mListView_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb t = e.OriginalSource as Thumb;
            if (null == t)
            {
                return;
            }

            GridViewColumnHeader c = t.TemplatedParent as GridViewColumnHeader;
            if (null == c)
            {
                return;
            }

            // Set the minimum width of each column
            double minWidth = 85;
            // Runs on every drag step of a header thumb, so a column is pushed back to 85 as soon
            // as it becomes narrower.
            if (c.Column.ActualWidth < minWidth)
            {
                c.Column.Width = minWidth;
            }
        }

        private void mListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click starts no drag.
            if (e.ClickCount == 2)
                return;

            ListView lv = sender as ListView;
            FbOrderDialogModelItem itm = GetObjectDataFromPoint(lv as ListView, e.GetPosition(lv as ListView)) as FbOrderDialogModelItem;
            List<FbOrderDialogModelItem> selectedItems = new List<FbOrderDialogModelItem>();
            if (lv.SelectedItems.Count == 0)
            {
                return;
            }
            foreach (FbOrderDialogModelItem selectedItem in lv.SelectedItems)
            {
                selectedItems.Add(selectedItem);
            }

            // A drag starts only when the press lands on a row that is already selected, so
            // pressing an unselected row still just changes the selection.
            if (!selectedItems.Contains(itm))
            {
                return;
            }

            // The payload is a snapshot of the selected items, but Drop reads the list's current
            // selection instead. DoDragDrop returns only once the drop or cancel is finished.
            DragDrop.DoDragDrop(lv as DependencyObject, selectedItems, DragDropEffects.Move);
        }

        private void mListView_Drop(object sender, DragEventArgs e)
        {
            ListView parent = sender as ListView;
            FbOrderDialogModelItem itm = GetObjectDataFromPoint(parent as ListView, e.GetPosition(parent as ListView)) as FbOrderDialogModelItem;
            if (null == itm)
            {
                return;
            }

            List<FbOrderDialogModelItem> copySelectedItms = new List<FbOrderDialogModelItem>();

            // Collects the selected rows in list order rather than in selection order, so the
            // moved rows keep their relative order.
            foreach (FbOrderDialogModelItem itmS in ViewModel.FunctionBlockCollection)
            {
                if (parent.SelectedItems.Contains(itmS))
                {
                    copySelectedItms.Add(itmS);
                }
            }

            // Dropping onto one of the dragged rows changes nothing.
            if (copySelectedItms.Contains(itm))
            {
                return;
            }

            int insertIndex = ViewModel.FunctionBlockCollection.IndexOf(itm);

            foreach (FbOrderDialogModelItem itmS in copySelectedItms)
            {
                ViewModel.FunctionBlockCollection.Remove(itmS);
            }

            // If removing the selection moved the target up, some dragged rows sat above it and
            // the rows are inserted just after the target; otherwise they go at the target's old
            // index, just before it. Example: A B C D with A dragged onto C: index 2, after
            // removal C is at 1, so the insert at 2 gives B C A D. With D dragged onto B, the
            // index stays 1, giving A D B C.
            if (insertIndex != 0 && insertIndex != ViewModel.FunctionBlockCollection.IndexOf(itm))
            {
                insertIndex = ViewModel.FunctionBlockCollection.IndexOf(itm) + 1;
            }

            for (int i = 0; i < copySelectedItms.Count; i++)
            {
                FbOrderDialogModelItem itmS = copySelectedItms[i];
                ViewModel.FunctionBlockCollection.Insert(i + insertIndex, itmS);
            }
            // Renumbers all rows from 1. A size-1 block shows one number and a larger block shows
            // a range of that many slots. A size-0 block gets the current counter but does not
            // advance it, and its shown text is not updated. Example: sizes 1, 3, 1 give "1",
            // "2-4", "5".
            int counter = 1;
            foreach (FbOrderDialogModelItem itmS in ViewModel.FunctionBlockCollection)
            {
                itmS.NewValue = counter;
                if (itmS.FunctionBlockBase.OrderOfExecutionSize > 0)
                {
                    if (itmS.FunctionBlockBase.OrderOfExecutionSize == 1)
                    {
                        itmS.ShowNewValue = itmS.NewValue.ToString();

                        counter++;
                    }
                    else
                    {
                        itmS.ShowNewValue = itmS.NewValue.ToString() + "-" + (counter + itmS.FunctionBlockBase.OrderOfExecutionSize - 1).ToString();
                        counter += Convert.ToInt32(itmS.FunctionBlockBase.OrderOfExecutionSize);
                    }
                }
            }

            // Puts the moved rows back into the selection, since removing them from the collection
            // took them out of it.
            foreach (FbOrderDialogModelItem itmS in copySelectedItms)
            {
                mListView.SelectedItems.Add(itmS);
            }
            // Clears drag highlights on every other unselected row that is not selected on the
            // diagram.
            foreach (FbOrderDialogModelItem itmS in ViewModel.FunctionBlockCollection.Where(i => !i.InitialSelected && !parent.SelectedItems.Contains(i)))
            {
                itmS.Color = Brushes.White;
            }
        }
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing the window any other way leaves both flags false, so the caller writes
            // nothing back.
            OkButtonExecuted = true;
            this.Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            CancelButtonExecuted = true;
            this.Close();
        }
        #endregion EventHanlders

        #region helpers
        private static object GetObjectDataFromPoint(ListView source, Point point)
        {
            // Hit-tests at the point, then walks up the visual parents until the
            // ItemContainerGenerator maps an element to its data item, which happens at the row
            // container.
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.
                        ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                        element = VisualTreeHelper.GetParent(element)
                            as UIElement;

                    // Reaching the ListView itself, for example over a header or empty space,
                    // means no row is under the point, so null is returned.
                    if (element == source)
                        return null;
                }

                if (data != DependencyProperty.UnsetValue)
                    return data;
            }

            return null;
        }

        private childItem FindVisualChild<childItem>(DependencyObject obj)
    where childItem : DependencyObject
        {
            // Depth-first search that checks each child before its subtree and returns the first
            // descendant of the requested type, or null if there is none.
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
        #endregion
    }
}
