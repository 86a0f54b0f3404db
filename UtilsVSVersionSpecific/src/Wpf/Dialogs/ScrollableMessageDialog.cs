/*
 * Shows one message in a modal dialog through a large set of ShowModal overloads. Each overload
 * fills in whatever the caller left out and hands off to a fuller overload, so every call reaches
 * one of three endpoints. The UI endpoint wraps the single message into one-element arrays for
 * MultiMessageDialog. The two IServiceProvider endpoints first run an automation check. On a true
 * result, one endpoint throws an exception built from the message text and the other returns a
 * fixed DialogResult, and neither opens a window. The four static fields supply the values for any
 * omitted argument.
 */
using System;
using System.Windows;
using Microsoft.VisualStudio.Shell;
using WF = System.Windows.Forms;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs
{
    /// <summary>
    /// Sorted by which arguments the caller gives, the groups are: no dialogTitle, no icon, fully
    /// specified, and two IServiceProvider families. One IServiceProvider family throws in
    /// automation and the other returns resultInAutomation. Each group comes in pairs, where the
    /// second overload adds optionalCheckboxText and ref optionalCheckboxIsChecked.
    /// </summary>
    public static class ScrollableMessageDialog
    {
        /// <summary>
        /// Used as the dialogTitle whenever an overload takes no dialogTitle argument, so those
        /// overloads always pass null down to MultiMessageDialog.
        /// </summary>
        static string DefaultDialogTitle = null;
        /// <summary>
        /// Icon used by every overload without an icon parameter. None means the message entry gets
        /// the None icon value.
        /// </summary>
        static WF.MessageBoxIcon DefaultIcon = WF.MessageBoxIcon.None;
        /// <summary>
        /// Default-button value used by every overload without a defaultButton parameter. Button1
        /// selects the first button of the chosen MessageBoxButtons set.
        /// </summary>
        static WF.MessageBoxDefaultButton DefaultDefaultButton = WF.MessageBoxDefaultButton.Button1;
        /// <summary>
        /// Wrap flag used by every overload without a wrapMessage parameter. With false, the
        /// message goes to MultiMessageDialog unwrapped unless the caller asks otherwise.
        /// </summary>
        static bool DefaultWrapMessage = false;

        #region Overloads with no dialogTitle

        /// <summary>
        /// Shortest UI-only form. For example, ShowModal("Saved", "Info", OK) goes 18, 30, 74, 90,
        /// 96 and 103, and reaches MultiMessageDialog with a null title, icon None, Button1, wrap
        /// false and null checkbox text.
        /// </summary>
        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons)
            => ShowModal(message, messageTitle, buttons, DefaultIcon);

        /// <summary>
        /// Same as the previous form, but the caller's checkbox text and ref flag travel unchanged
        /// through each step to the final overload, so whatever MultiMessageDialog writes into the
        /// flag ends up in the caller's variable.
        /// </summary>
        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(message, messageTitle, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Passing wrapMessage sends the chain through the bool-taking overloads (36, then 80, then
        /// 96), so DefaultWrapMessage is never applied on this path.
        /// </summary>
        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons)
            => ShowModal(message, messageTitle, wrapMessage, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(message, messageTitle, wrapMessage, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(DefaultDialogTitle, message, messageTitle, buttons, icon);

        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(DefaultDialogTitle, message, messageTitle, buttons, icon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon);

        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton);

        public static WF.DialogResult ShowModal(string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton);

        public static WF.DialogResult ShowModal(string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        #endregion

        #region Overloads with no icon

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons)
            => ShowModal(dialogTitle, message, messageTitle, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(dialogTitle, message, messageTitle, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons)
            => ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        #endregion

        #region Overloads with neither dialogTitle nor icon

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        #endregion

        #region Overloads with neither dialogTitle nor icon nor defaultButton

        /// <summary>
        /// Last default to be filled on the non-wrap path. From here every argument except the
        /// checkbox pair is explicit.
        /// </summary>
        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton);

        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Fully specified call without a checkbox. It hands the final overload a null checkbox
        /// text and a throwaway local flag.
        /// </summary>
        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
        {
            // Null text is passed on as is, and this overload does not decide how
            // MultiMessageDialog treats it.
            string optionalCheckboxText = null;
            bool optionalCheckboxIsChecked = false;
            // The local flag is passed by ref only to satisfy the signature. Any value the dialog
            // writes into it is discarded when this method returns.
            return ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
        }

        /// <summary>
        /// Only path that shows UI. Every non-IServiceProvider overload ends here, and so does the
        /// non-automation branch of both IServiceProvider endpoints. The single message becomes
        /// entry zero of a one-entry multi-message dialog, and the DialogResult that
        /// MultiMessageDialog returns is passed straight back.
        /// </summary>
        public static WF.DialogResult ShowModal(string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
        {
            // delegate to MultiMessageDialog

            int messageCount = 1;
            // The four per-message arrays each get length 1 to match messageCount, so index 0
            // holds this message's text, title, wrap flag and icon.
            string[] allMessages = new string[1] { message };
            string[] allMessageTitles = new string[1] { messageTitle };
            bool[] allWrapMessages = new bool[1] { wrapMessage };
            WF.MessageBoxIcon[] allIcons = new WF.MessageBoxIcon[1] { icon };
            // The argument order puts the icons array before the wrap array, which differs from
            // the order the locals are declared in. When editing this call, keep the arguments
            // matched to MultiMessageDialog's parameters, not to the local order.
            return MultiMessageDialog.ShowModal(dialogTitle,
                                                messageCount,
                                                allMessages,
                                                allMessageTitles,
                                                allIcons,
                                                allWrapMessages,
                                                buttons,
                                                defaultButton,
                                                optionalCheckboxText,
                                                ref optionalCheckboxIsChecked);
        }

        #endregion

        #region Overloads with no dialogTitle where throwing an exception upon automation is possible (with serviceProvider)

        /// <summary>
        /// Start of the overloads that throw in automation and take no title. For example,
        /// ShowModal(sp, "m", "t", OK) goes 140, 152, 192, 204, 210 and 217, and the default
        /// exception factory is added at 192.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons)
            => ShowModal(serviceProvider, message, messageTitle, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Fills DefaultDefaultButton. Because the argument list now ends in a
        /// MessageBoxDefaultButton and not a DialogResult, it continues in the throwing family, not
        /// the resultInAutomation family.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(serviceProvider, message, messageTitle, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Prepends DefaultDialogTitle, which moves the call into the dialogTitle-taking
        /// IServiceProvider overloads.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        #endregion

        #region Overloads with neither dialogTitle nor icon nor defaultButton where throwing an exception upon automation is possible (with serviceProvider)

        /// <summary>
        /// Same chain as above, but with the caller's dialogTitle kept. Only the icon, default
        /// button, exception factory and wrap flag are defaulted, in that order.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Here the default exception factory is supplied. It wraps the message text in a plain
        /// System.Exception, so callers that want a specific exception type must use the overloads
        /// that take createExceptionFunc.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, defaultButton, m => new Exception(m));

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, defaultButton, m => new Exception(m), optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, m => new Exception(m));

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, m => new Exception(m), optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, Func<string, Exception> createExceptionFunc)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton, createExceptionFunc);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, Func<string, Exception> createExceptionFunc, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton, createExceptionFunc, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, Func<string, Exception> createExceptionFunc)
        {
            string optionalCheckboxText = null;
            bool optionalCheckboxIsChecked = false;
            return ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, createExceptionFunc, optionalCheckboxText, ref optionalCheckboxIsChecked);
        }
        
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, Func<string, Exception> createExceptionFunc, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
        {
            // The check runs before any UI work, so the dialog is never created in the automation
            // case.
            if (global::Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
            {
                int messageCount = 1;
                string[] allMessages = new string[1] { message };
                string[] allMessageTitles = new string[1] { messageTitle };
                // Builds the exception text with the same helper the dialog view model uses for
                // clipboard text. It works from only the message and title, so the icon, wrap
                // flag, buttons and dialog title do not appear in the exception.
                string exceptionMessage = MultiMessageDialogViewModel.GetTextForClipboard(messageCount, allMessages, allMessageTitles);
                // The factory is called without a null check, so createExceptionFunc must not be
                // null. It receives the clipboard-style text and can return a custom exception
                // type.
                Exception result = createExceptionFunc(exceptionMessage);
                // If the factory returns null, the code falls back to a plain Exception with the
                // same text, so a throw still happens.
                if (result == null) result = new Exception(exceptionMessage);
                // In this branch the ref checkbox flag is never written, so the caller's variable
                // keeps the value it had before the call.
                throw result;
            }
            else
            {
                // Outside automation, the serviceProvider and factory are no longer needed. The
                // call drops them and shows the dialog through the single UI endpoint.
                return ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }
        }

        #endregion

        #region Overloads with no dialogTitle where automation result is always passed (with serviceProvider)

        /// <summary>
        /// Start of the overloads that return a fixed result in automation. For example,
        /// ShowModal(sp, "m", "t", YesNo, DialogResult.Yes) goes 251, 263, 303, 309 and 316, and
        /// returns Yes without UI when automation is detected.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, message, messageTitle, buttons, DefaultIcon, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, buttons, DefaultIcon, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, DefaultIcon, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, DefaultIcon, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, message, messageTitle, buttons, icon, DefaultDefaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, buttons, icon, DefaultDefaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        /// <summary>
        /// Prepends DefaultDialogTitle. The trailing DialogResult argument keeps the call in this
        /// family and away from the throwing overloads with the same leading parameters.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, buttons, icon, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, DefaultDialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        #endregion

        #region Overloads with neither dialogTitle nor icon nor defaultButton where automation result is always passed (with serviceProvider)

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, DefaultIcon, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, DefaultIcon, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, DefaultIcon, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, buttons, icon, DefaultDefaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, DefaultDefaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton, resultInAutomation);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
            => ShowModal(serviceProvider, dialogTitle, message, messageTitle, DefaultWrapMessage, buttons, icon, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);

        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation)
        {
            string optionalCheckboxText = null;
            bool optionalCheckboxIsChecked = false;
            return ShowModal(serviceProvider, dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, resultInAutomation, optionalCheckboxText, ref optionalCheckboxIsChecked);
        }

        /// <summary>
        /// Endpoint for the fixed-result family. It always returns either resultInAutomation or the
        /// real dialog result, and it never throws an exception of its own.
        /// </summary>
        public static WF.DialogResult ShowModal(System.IServiceProvider serviceProvider, string dialogTitle, string message, string messageTitle, bool wrapMessage, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon, WF.MessageBoxDefaultButton defaultButton, WF.DialogResult resultInAutomation, string optionalCheckboxText, ref bool optionalCheckboxIsChecked)
        {
            if (global::Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
            {
                // The buttons argument is not checked here, so the returned value may be one the
                // chosen button set could never produce. The ref checkbox flag is also left
                // unchanged.
                return resultInAutomation;
            }
            else
            {
                // Outside automation, the serviceProvider and resultInAutomation are ignored. The
                // call goes through the same UI endpoint as every other overload.
                return ShowModal(dialogTitle, message, messageTitle, wrapMessage, buttons, icon, defaultButton, optionalCheckboxText, ref optionalCheckboxIsChecked);
            }
        }
        #endregion
    }
}
