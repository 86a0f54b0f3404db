/*
 * Code-behind for the MultiSetting dialog. The constructor creates its own view model and sets it
 * as the DataContext, then hooks list view sizing. Column widths are recomputed on every size
 * change, and once on load when the collection has items. The two flags record which button closed
 * the dialog, so callers can read them after it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// View of the the MultiSetting dlg
    /// </summary>
    public partial class MsDataSetCrcDialogView
    {
        private MsDataSetCrcDialogViewModel mViewModel;
        internal MsDataSetCrcDialogViewModel ViewModel { get { return mViewModel; } }

        public bool OkButtonExecuted { get; set; }
        public bool CancelButtonExecuted { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MsDataSetCrcDialogView"/> class.
        /// </summary>
        public MsDataSetCrcDialogView()
        {     
            this.InitializeComponent();

            mViewModel = new MsDataSetCrcDialogViewModel();
            DataContext = mViewModel;

            mListView.SizeChanged += mListView_SizeChanged;
            mListView.Loaded += new RoutedEventHandler(mListView_Loaded);

            // Both flags start false, so a dialog closed without the OK or Cancel handlers reports
            // neither as executed.
            OkButtonExecuted = false;
            CancelButtonExecuted = false;
        }

        void mListView_Loaded(object sender, RoutedEventArgs e)
        {
            // With an empty collection the load step neither sizes the columns nor focuses the
            // list; later size changes still resize them.
            if (mListView == null || ViewModel.MsDataSetCrcCollection.Count == 0)
            {
                return;
            }
            
            // Loaded passes the list view as sender, so the sizing handler can be reused
            // unchanged.
            mListView_SizeChanged(sender, e);
            mListView.Focus();
        }

        private void mListView_SizeChanged(object sender, EventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv == null)
            {
                return;
            }

            GridView view = lv.View as GridView;
            if (view == null)
            {
                return;
            }
            
            Visibility visibility = FindVisualChild<ScrollViewer>(lv).ComputedVerticalScrollBarVisibility;

            double width = lv.ActualWidth;
            if (visibility == Visibility.Visible)
            {
                width -= 20;
            }
            width -= 10;
            // The width is split into column count plus two shares, and a column without a header
            // gets two shares. For example, an ActualWidth of 430 with the scrollbar visible gives
            // 430 - 20 - 10 = 400; with three columns that is 400 / 5 = 80, so a headerless column
            // gets 160 and the others 80.
            width = width / (view.Columns.Count + 2);

            foreach (GridViewColumn col in view.Columns)
            {
                if (col.Header == null)
                {
                    col.Width = width * 2;
                }
                else
                {
                    col.Width = width;
                }
            }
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

        /// <summary>
        /// Depth-first search in child order that descends into each child's subtree before trying
        /// its next sibling. It returns the first match found, or null when the subtree has none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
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
