/*
 * Code-behind for the firmware update download page. It exposes localized strings as properties
 * for XAML bindings. It also constrains column widths while a log column header is dragged, and
 * keeps the log list scrolled to its newest entry until the user scrolls away. Two copy handlers
 * put log entries, either from the log list or grouped per device from the download list, on the
 * clipboard as tab-separated text. The skip button handler moves keyboard focus off the row it
 * belongs to.
 */
using GeneralResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    public partial class DownloadView : UserControl
    {
        #region Constants

        /// <summary>
        /// Lower width bound, in device-independent units, that Thumb_DragDelta applies to every
        /// log column except the severity column.
        /// </summary>
        private const double MIN_COL_WIDTH = 60;

        #endregion Constants

        #region Fields

        private double mSeverityColumnFixedWidth = double.NaN;

        /// <summary>
        /// Starts true so the log list follows new entries from the beginning;
        /// LogItemsListView_ScrollChanged recomputes it each time the user scrolls.
        /// </summary>
        private bool mAutoScrollLogItems = true;

        #endregion Fields

        #region Construction

        public DownloadView()
        {
            InitializeComponent();
            // The DragDelta of each column header gripper bubbles up to the list view, so one
            // handler covers all columns; passing true for handledEventsToo keeps the handler
            // running even when the header has already marked the event handled.
            this.mLogItemsListView.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
        }

        #endregion Construction

        #region Resources

        /// <summary>
        /// These getters read the resource on every call and raise no change notification, so
        /// bindings pick up the value current when they first evaluate.
        /// </summary>
        public string CancelLabel { get { return GeneralResources.GeneralStrings_Cancel; } }
        public string Description { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_DownloadDescription; } }
        public string LogFileLabel { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_LogFileLabel; } }
        public string LogMessageHeader { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_MessageLabel; } }
        public string LogNameHeader { get { return GeneralResources.GeneralStrings_Name; } }
        public string LogSerialNumberHeader { get { return GeneralResources.GeneralStrings_SerialNumber; } }
        public string LogSeverityHeader { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_SeverityLabel; } }
        public string LogTimestampHeader { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_TimestampLabel; } }
        public string ProgressLabel { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_ProgressLabel; } }
        public string RetryLabel { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_RetryLabel; } }
        public string RetryToolTip { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_RetryToolTip; } }
        public string SkipLabel { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_SkipLabel; } }
        public string SkipToolTip { get { return global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard.Resources.FwUpdateWizard_SkipToolTip; } }

        #endregion Resources

        #region Helpers

        /// <summary>
        /// Runs on every drag step of any Thumb inside the log list, walks from the Thumb to its
        /// header and column, then applies the width rule; any exception is swallowed, so a failed
        /// adjustment just leaves the width as the drag set it.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb thumb = e.OriginalSource as Thumb;
                if (thumb == null)
                {
                    return;
                }

                // A header gripper Thumb lives in the header's control template, so its
                // TemplatedParent is the header; other thumbs, such as a scrollbar's, yield null
                // here and are ignored.
                GridViewColumnHeader colHeader = thumb.TemplatedParent as GridViewColumnHeader;
                if (colHeader == null)
                {
                    return;
                }

                GridViewColumn col = colHeader.Column;
                if (col == null)
                {
                    return;
                }

                if (col == this.mSeverityColumn)
                {
                    if ((double.NaN != col.Width) && (double.NaN == this.mSeverityColumnFixedWidth))
                    {
                        this.mSeverityColumnFixedWidth = col.Width;
                    }

                    if (double.NaN != this.mSeverityColumnFixedWidth)
                    {
                        col.Width = this.mSeverityColumnFixedWidth;
                    }
                }
                else
                {
                    // Clamps after the drag has already applied its width, e.g. dragging a column
                    // down to 40 snaps it back to 60 on the same step.
                    if (col.ActualWidth < MIN_COL_WIDTH)
                    {
                        col.Width = MIN_COL_WIDTH;
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion Helpers

        #region Event handler

        /// <summary>
        /// Tells user scrolling apart from content growth: with extent and viewport unchanged the
        /// user scrolled, so auto-scroll stays on only at the bottom (ScrollableHeight 500,
        /// VerticalOffset 500 → on; scrolled to 300 → off); when extent or viewport changed, the
        /// view jumps to the end only if auto-scroll is on.
        /// </summary>
        private void LogItemsListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // ScrollChanged bubbles, so OriginalSource identifies the ScrollViewer that
                // actually scrolled.
                ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
                if (scrollViewer != null)
                {
                    if ((0 == e.ExtentHeightChange) && (0 == e.ViewportHeightChange))
                    {
                        this.mAutoScrollLogItems = scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset;
                    }

                    if ((0 != e.ExtentHeightChange) || (0 != e.ViewportHeightChange))
                    {
                        if (this.mAutoScrollLogItems == true)
                        {
                            scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Copy is offered only while the list holds at least one LogItem, even if nothing is
        /// selected.
        /// </summary>
        private void LogItemsListView_Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var listView = sender as ListView;
            e.CanExecute = listView != null && listView.Items != null && listView.Items.OfType<LogItem>().Any();
        }

        private void LogItemsListView_Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null && listView.Items != null)
            {
                try
                {
                    // Selected entries win; with no selection every entry is copied. The query is
                    // deferred, so Any and the later loop each enumerate it again.
                    var items = listView.SelectedItems.OfType<LogItem>().Where(x => x != null);
                    if (!items.Any())
                    {
                        items = listView.Items.OfType<LogItem>().Where(x => x != null);
                    }

                    if ((items != null) && items.Any())
                    {
                        const char separator = '\t';
                        StringBuilder sb = new StringBuilder();
                        sb.Append(LogItem.GetCsvHeaderLine(separator));
                        // Rows follow the header line in DateTime order, whatever order the list
                        // shows or the user selected them in.
                        foreach (var item in items.OrderBy(x => x.DateTime))
                        {
                            sb.Append(item.ToCsvLine(separator));
                        }
                        // Any exception, including one from Clipboard.SetText, is swallowed by the
                        // catch below, so a failed copy leaves the clipboard unchanged without an
                        // error.
                        Clipboard.SetText(sb.ToString());
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// A device qualifies only with at least one non-null log item, so devices without logs
        /// neither enable the command nor add an empty block.
        /// </summary>
        private bool DownloadItemsListView_Copy_Filter(DownloadDeviceViewModel device)
        {
            return (device != null) &&
                (device.LogItems != null) &&
                device.LogItems.Any(i => i != null);
        }

        private void DownloadItemsListView_Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var listView = sender as ListView;
            e.CanExecute = listView != null && listView.Items != null && listView.Items.OfType<DownloadDeviceViewModel>().Any(DownloadItemsListView_Copy_Filter);
        }

        private void DownloadItemsListView_Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null && listView.Items != null)
            {
                try
                {
                    var items = listView.SelectedItems.OfType<DownloadDeviceViewModel>().Where(DownloadItemsListView_Copy_Filter);
                    if (!items.Any())
                    {
                        items = listView.Items.OfType<DownloadDeviceViewModel>().Where(DownloadItemsListView_Copy_Filter);
                    }

                    if ((items != null) && items.Any())
                    {
                        // True for two or more devices; a line break then precedes every device
                        // block, the first included, e.g. three devices give header, break, block,
                        // break, block, break, block.
                        bool addNewLine = items.Skip(1).Any();
                        const char separator = '\t';
                        StringBuilder sb = new StringBuilder();
                        sb.Append(LogItem.GetCsvHeaderLine(separator));
                        // Devices keep list order and their log items keep collection order;
                        // unlike the log list copy, nothing here is sorted by time.
                        foreach (var item in items)
                        {
                            if (addNewLine)
                            {
                                sb.AppendLine();
                            }
                            foreach (var logItem in item.LogItems.Where(i => i != null))
                            {
                                sb.Append(logItem.ToCsvLine(separator));
                            }
                        }
                        Clipboard.SetText(sb.ToString());
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// The button sits inside a download row, so its DataContext is that row's item; the
        /// handler does no skipping itself and only moves keyboard focus away when that row is the
        /// selected one.
        /// </summary>
        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                if ((button != null) && (button.DataContext != null) && (this.mDownloadItemsListView != null) && (this.mDownloadItemsListView.ItemContainerGenerator != null))
                {
                    var listViewItem = this.mDownloadItemsListView.ItemContainerGenerator.ContainerFromItem(button.DataContext) as ListViewItem;
                    if ((listViewItem != null) && (this.mDownloadItemsListView.SelectedItem == button.DataContext))
                    {
                        // MoveFocus returns false when no element lies in that direction, as on
                        // the last row, hence the fallback upward.
                        if (!listViewItem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down)))
                        {
                            listViewItem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion Event handler
    }
}
