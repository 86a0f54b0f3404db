/*
 * Shows several messages in one modal WPF dialog and returns the button the user chose, optionally
 * with a checkbox whose state is passed back by ref. The many static ShowModal overloads fill in
 * defaults (no window title, Button1 as default, no wrap flags, no checkbox) and funnel into one
 * method that builds a MultiMessageDialogViewModel, sets it as DataContext and shows the window.
 * Overloads taking an IServiceProvider first check whether the call runs inside an automation
 * function; if so, no window appears and they either throw an exception carrying the combined
 * message text or return a fixed result. While the window is open, a timer debounces resize events
 * before the message column width is recalculated, and routed copy handlers forward to the view
 * model.
 */
using System.Windows.Forms;

using Microsoft.VisualStudio.Project;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf
{
    namespace Dialogs
    {
        /// <summary>
        /// Interaction logic for MultiMessageDialog.xaml
        /// </summary>
        public partial class MultiMessageDialog : ButtonDialog
        {
            /// <summary>
            /// Quiet period in milliseconds: a resize counts as finished only after this long with
            /// no further SizeChanged event.
            /// </summary>
            private const int RESIZE_FINISHED_INTERVAL = 100;
            /// <summary>
            /// A System.Windows.Forms timer, whose Tick is raised on the UI thread through the
            /// message loop. It is created in the constructor and set to null in DestroyTimer, so
            /// every use checks for null.
            /// </summary>
            private Timer mTimer;
            
            /// <summary>
            /// Protected, so outside code gets an instance only through the static ShowModal
            /// methods, which also supply the view model as DataContext.
            /// </summary>
            protected MultiMessageDialog()
                : base(false)
            {
                InitializeComponent();
                
                // The timer starts disabled; it only runs once a size change restarts it.
                CreateTimer();
            }

            protected override void OnClosed(System.EventArgs e)
            {
                // The timer is torn down before the base close logic, so no resize tick can run
                // against a closed window.
                DestroyTimer();

                base.OnClosed(e);
            }

            /// <summary>
            /// Parameterless-title overloads pass (string)null; the cast picks the overloads whose
            /// first parameter is the window title rather than an IServiceProvider, since a bare
            /// null could match either.
            /// </summary>
            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1);
            }

            /// <summary>
            /// Same as the overload above, but the checkbox text and its ref state are handed down
            /// so the final checkbox value reaches the caller.
            /// </summary>
            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1);
            }

            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons)
            {
                return ShowModal(windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons)
            {
                return ShowModal(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            /// <summary>
            /// Overloads from here on let the caller choose the default button instead of Button1.
            /// </summary>
            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, buttons, defaultButton);
            }

            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton);
            }

            public static DialogResult ShowModal(int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal((string)null, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                // No wrap flags are given; null is passed on unchanged to the view model, which
                // decides what a missing array means.
                return ShowModal(windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                // ShowModal needs a variable for its ref parameter, so local defaults are used: no
                // checkbox text, unchecked. The returned checkbox state is discarded here.
                var optionalCheckboxText = (string)null;
                var optionalCheckboxIsChecked = false;
                return ShowModal(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            /// <summary>
            /// Core overload that every non-automation path reaches. The same nMessages and
            /// parallel arrays are passed to the view model without any checks in this method.
            /// </summary>
            public static DialogResult ShowModal(string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                var viewModel = new MultiMessageDialogViewModel(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, optionalCheckboxText, optionalCheckboxIsChecked);
                // A fresh window per call; the instance is not reused after it closes.
                var dialog = new MultiMessageDialog();
                dialog.DataContext = viewModel;
                // The dialog is shown modally; only after this call returns are the view model's
                // checkbox state and Result read.
                dialog.ShowModal();
                // The checkbox value is written back on this path; the automation paths below
                // return or throw before this point and leave the caller's variable unchanged.
                optionalCheckboxIsChecked = viewModel.OptionalCheckboxIsChecked;
                return viewModel.Result;
            }

            /// <summary>
            /// Service-provider overloads: identical to those above, except that inside an
            /// automation function the call raises an exception instead of showing a window.
            /// </summary>
            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons)
            {
                return ShowModal(serviceProvider, (string)null, nMessages, contents, titles, icons, buttons);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, (string)null, nMessages, contents, titles, icons, buttons, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            {
                // Default exception factory wraps the combined message text in a plain
                // System.Exception.
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, m => new System.Exception(m));
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, m => new System.Exception(m), optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            /// <summary>
            /// Lets the caller choose the exception type thrown under automation; checkbox defaults
            /// are supplied as locals because the ref target must be a variable.
            /// </summary>
            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, System.Func<string, System.Exception> createExceptionFunc)
            {
                var optionalCheckboxText = (string)null;
                var optionalCheckboxIsChecked = false;
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, createExceptionFunc, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            /// <summary>
            /// Core automation-aware overload that throws rather than blocking on a window no user
            /// could answer.
            /// </summary>
            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, System.Func<string, System.Exception> createExceptionFunc, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                if (Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
                {
                    // The messages and titles are merged into the same text the view model
                    // produces for the clipboard, so the exception message matches what a user
                    // could copy.
                    var combinedMessage = MultiMessageDialogViewModel.GetTextForClipboard(nMessages, contents, titles);
                    var exception = createExceptionFunc(combinedMessage);
                    // A factory may return null; the code falls back to a plain System.Exception
                    // with the same text rather than throwing null.
                    if (exception == null)
                    {
                        exception = new System.Exception(combinedMessage);
                    }
                    throw exception;
                }
                else
                {
                    // Not in automation: behaves exactly like the matching overload without a
                    // service provider.
                    return ShowModal(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
                }
            }

            /// <summary>
            /// Overloads taking resultInAutomation answer automation calls with that fixed result
            /// instead of throwing.
            /// </summary>
            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, DialogResult resultInAutomation)
            {
                return ShowModal(serviceProvider, (string)null, nMessages, contents, titles, icons, buttons, resultInAutomation);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, (string)null, nMessages, contents, titles, icons, buttons, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, DialogResult resultInAutomation)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1, resultInAutomation);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogResult resultInAutomation)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton, resultInAutomation);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, (bool[])null, buttons, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogResult resultInAutomation)
            {
                // Checkbox defaults as locals for the ref parameter; the returned checkbox state
                // is not passed back to the caller.
                var optionalCheckboxText = (string)null;
                var optionalCheckboxIsChecked = false;
                return ShowModal(serviceProvider, windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }

            public static DialogResult ShowModal(System.IServiceProvider serviceProvider, string windowTitle, int nMessages, string[] contents, string[] titles, MessageBoxIcon[] icons, bool[] wrapContents, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            {
                // Under automation, resultInAutomation is returned as is, without creating a view
                // model or a window, so the ref checkbox value stays as the caller passed it.
                if (Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
                {
                    return resultInAutomation;
                }
                else
                {
                    return ShowModal(windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
                }
            }


            /// <summary>
            /// Each size change restarts the countdown, so OnResizeFinished fires once, 100 ms
            /// after the last change. For example, events at 0, 30 and 60 ms lead to a single tick
            /// near 160 ms. After OnClosed the field is null and events are ignored.
            /// </summary>
            private void ButtonDialogWindow_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
            {
                if (mTimer != null)
                {
                    // Stop followed by Start resets the elapsed time; Start alone on a running
                    // timer would not restart the interval.
                    mTimer.Stop();
                    mTimer.Start();
                }
            }

            private void CreateTimer()
            {
                mTimer = new Timer();
                mTimer.Interval = RESIZE_FINISHED_INTERVAL;
                mTimer.Tick += OnResizeFinished;
                mTimer.Enabled = false;
            }

            /// <summary>
            /// Disables, unsubscribes and disposes in that order, then clears the field so repeated
            /// calls and later handlers see null and do nothing.
            /// </summary>
            private void DestroyTimer()
            {
                if (mTimer != null)
                {
                    mTimer.Enabled = false;
                    mTimer.Tick -= OnResizeFinished;
                    mTimer.Dispose();
                    mTimer = null;
                }
            }

            /// <summary>
            /// Timer tick: runs once per burst of resizing, then stops itself until the next size
            /// change.
            /// </summary>
            private void OnResizeFinished(object sender, System.EventArgs e)
            {
                if (mTimer != null)
                {
                    // Disabling makes the tick one-shot; without it, the width would be recomputed
                    // every 100 ms.
                    mTimer.Enabled = false;
                }

                // Column 1 gets the viewport width minus column 0 and a 20-pixel margin, clamped
                // at zero. For example, a 600-pixel viewport with a 48-pixel first column gives
                // 532; a 50-pixel viewport gives max(0, -18) = 0, avoiding a negative GridLength,
                // which WPF rejects.
                mMeasureGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(System.Math.Max(0.0, mScrollViewer.ViewportWidth - mMeasureGrid.ColumnDefinitions[0].ActualWidth - 20.0));
            }

            /// <summary>
            /// Reports copy availability from the view model's CopyCommand. Handled is set only
            /// when a view model and command exist; otherwise the event keeps routing and
            /// CanExecute keeps its default.
            /// </summary>
            private void CanCopy(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
            {
                var viewModel = DataContext as MultiMessageDialogViewModel;
                if (viewModel != null && viewModel.CopyCommand != null)
                {
                    e.CanExecute = viewModel.CopyCommand.CanExecute(null);
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Runs the view model's CopyCommand with a null parameter and marks the routed event
            /// handled, so no outer handler also acts on it.
            /// </summary>
            private void Copy(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
            {
                var viewModel = DataContext as MultiMessageDialogViewModel;
                if (viewModel != null && viewModel.CopyCommand != null)
                {
                    viewModel.CopyCommand.Execute(null);
                    e.Handled = true;
                }
            }
        }

    }
}
