using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Provides various helper methods related to the <see cref="SVsUIShell"/> service.
    /// </summary>
    public static class MessageBoxHelper
    {
        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton)
        {
            // When in automation mode this overload throws a plain Exception carrying the message
            // text instead of showing a dialog.
            return ShowMessageBox(serviceProvider, message, title, icon, msgButton, defaultButton,
              msg => new Exception(msg));
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        private static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton, string helpKeyword)
        {
            // Same as the overload above, but also passes a help keyword through to the shell
            // dialog.
            return ShowMessageBox(serviceProvider, message, title, icon, msgButton, defaultButton,
              msg => new Exception(msg), helpKeyword);
        }


        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <param name="createExceptionFunc">The <see cref="Exception"/> to be thrown back in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        private static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton,
          Func<string, Exception> createExceptionFunc)
        {
            // Passing a null help keyword means the dialog is shown without a help topic.
            return ShowMessageBox(serviceProvider, message, title, icon, msgButton,
              defaultButton, createExceptionFunc, null);
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <param name="createExceptionFunc">The <see cref="Exception"/> to be thrown back in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        private static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton,
          Func<string, Exception> createExceptionFunc, string helpKeyword)
        {
            // This is the core of the throwing variants: under automation it always throws, and it
            // never returns a result there.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            // The factory is checked before the automation test, so a null factory fails even when
            // a dialog would have been shown.
            if (createExceptionFunc == null)
            {
                throw new ArgumentNullException(nameof(createExceptionFunc));
            }

            // In automation mode no modal dialog is shown. The message is turned into an exception
            // so that a scripted caller sees the failure.
            if (Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
            {
                // The factory may return null. Falling back to a plain Exception with the same
                // message makes sure an exception is always thrown on this path.
                Exception ex = createExceptionFunc(message);
                if (ex == null)
                {
                    ex = new Exception(message);
                }
                throw ex;
            }
            return ShowMessageBoxImpl(serviceProvider, message, title, icon, msgButton, defaultButton, helpKeyword);
        }

        /// <summary>
        /// Shows a message box that has a message and that returns the value of DialogResult.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <param name="resultInAutomation">The result to returns in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values or the value specified in the <paramref name="resultInAutomation"/> argument when in Automation mode.</returns>
        public static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton, int resultInAutomation)
        {
            // Non-throwing variant: under automation it returns resultInAutomation unchanged
            // instead of showing a dialog.
            return ShowMessageBox(serviceProvider, message, title, icon, msgButton, defaultButton, resultInAutomation, null);
        }

        /// <summary>
        /// Shows a message box that has a message and that returns the value of DialogResult.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <param name="resultInAutomation">The result to returns in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values or the value specified in the <paramref name="resultInAutomation"/> argument when in Automation mode.</returns>
        public static int ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          OLEMSGICON icon, OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton, int resultInAutomation, string helpKeyword)
        {
            // Only the service provider is checked here. The message, title and help keyword are
            // passed on to the shell as given.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            // The preset result is returned as is and is not checked against the buttons
            // requested. For example, IDYES can come back for an OK-only box.
            if (Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
            {
                return resultInAutomation;
            }
            return ShowMessageBoxImpl(serviceProvider, message, title, icon, msgButton, defaultButton, helpKeyword);
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // Windows Forms variant that throws a plain Exception with the message text when in
            // automation mode.
            return ShowMessageBox(serviceProvider, message, title, buttons, icon, defaultButton,
              m => new Exception(m), null);
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpKeyword)
        {
            return ShowMessageBox(serviceProvider, message, title, buttons, icon, defaultButton,
              m => new Exception(m), helpKeyword);
        }


        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <param name="createExceptionFunc">The <see cref="Exception"/> to be thrown back in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
          Func<string, Exception> createExceptionFunc)
        {
            return ShowMessageBox(serviceProvider, message, title, buttons, icon, defaultButton,
              createExceptionFunc, null);
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <param name="createExceptionFunc">The <see cref="Exception"/> to be thrown back in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
            Func<string, Exception> createExceptionFunc, string helpKeyword)
        {
            // The Windows Forms enums are translated to their shell equivalents first. Values with
            // no mapping fall back to OK, the first button and no icon.
            OLEMSGBUTTON msgButton = MessageBoxButtonsToOLEMSGBUTTON(buttons);
            OLEMSGDEFBUTTON defaultMsgButton = MessageBoxDefaultButtonToOLEMSGDEFBUTTON(defaultButton);
            OLEMSGICON msgIcon = MessageBoxIconToOLEMSGICON(icon);

            // The shell's integer result is mapped back to DialogResult. Any code not listed in
            // MsgResultToDialogResult becomes DialogResult.None.
            return MsgResultToDialogResult(ShowMessageBox(serviceProvider, message, title, msgIcon
                , msgButton, defaultMsgButton, createExceptionFunc, helpKeyword));
        }

        /// <summary>Shows a message box that has a message and that returns the value of DialogResult.</summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <param name="resultInAutomation">The result to returns in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values or the value specified in the <paramref name="resultInAutomation"/> argument when in Automation mode.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
          DialogResult resultInAutomation)
        {
            return ShowMessageBox(serviceProvider, message, title, buttons, icon, defaultButton,
              resultInAutomation, null);
        }

        /// <summary>
        /// Shows a message box that has a message and that returns the value of DialogResult.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One <see cref="MessageBoxButtons"/> value that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One <see cref="MessageBoxIcon"/> value that represents the icon to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
        /// <param name="resultInAutomation">The result to returns in Automation mode.</param>
        /// <returns>One of the <see cref="DialogResult"/> values or the value specified in the <paramref name="resultInAutomation"/> argument when in Automation mode.</returns>
        public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, string title,
          MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
          DialogResult resultInAutomation, string helpKeyword)
        {
            OLEMSGBUTTON msgButton = MessageBoxButtonsToOLEMSGBUTTON(buttons);
            OLEMSGDEFBUTTON defaultMsgButton = MessageBoxDefaultButtonToOLEMSGDEFBUTTON(defaultButton);
            OLEMSGICON msgIcon = MessageBoxIconToOLEMSGICON(icon);

            // Round trip example: DialogResult.Yes becomes IDYES and returns as DialogResult.Yes.
            // DialogResult.None becomes 0 and returns as None through the default case. Any other
            // DialogResult value throws NotImplementedException here, before the automation check
            // runs.
            int msgResultInAutomation = DialogResultToMsgResult(resultInAutomation);
            return MsgResultToDialogResult(ShowMessageBox(serviceProvider, message, title, msgIcon
                , msgButton, defaultMsgButton, msgResultInAutomation, helpKeyword));
        }

        /// <summary> Implementation of the Shows a message box. </summary>
        /// <remarks>
        /// This method should callled only if we are not in automation mode. Otherwise an exception could be raised.
        /// </remarks>
        /// <param name="serviceProvider"></param>
        /// <param name="message">The text to display in the message box.</param>
        /// <param name="title">The text to display in the title bar of the message box.</param>
        /// <param name="icon">One <see cref="OLEMSGICON"/> value that represents the icon to display in the message box.</param>
        /// <param name="msgButton">One <see cref="OLEMSGBUTTON"/> value that specifies the buttons to display in the message box.</param>
        /// <param name="defaultButton">One of the <see cref="OLEMSGDEFBUTTON"/> values that specifies the default button for the message box.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        private static int ShowMessageBoxImpl(IServiceProvider serviceProvider,
            string message, string title, OLEMSGICON icon
            , OLEMSGBUTTON msgButton, OLEMSGDEFBUTTON defaultButton, string helpKeyword)
        {
            // Every caller checks automation mode first. This method always tries to show a dialog
            // through the shell service.
            IVsUIShell vsUiShell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (vsUiShell == null)
            {
                // This fails when the provider does not supply IVsUIShell, for example a provider
                // outside the IDE shell.
                throw new NullReferenceException(nameof(vsUiShell));
            }
            // An empty CLSID is passed by reference because the shell signature requires a ref
            // Guid.
            Guid clsid = Guid.Empty;
            int result;

            // Call the shell service's ShowMessageBox to display the message box
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(vsUiShell.ShowMessageBox(
                       0,
                       ref clsid,
                       title,
                       message,
            helpKeyword,
                       0,
                       msgButton,
                       defaultButton,
                       icon,
                       0,        // false = application modal; true = system modal 
                       out result));
            return result;
        }

        /// <summary>
        /// Unknown MessageBoxButtons values fall back to a single OK button, not an error.
        /// </summary>
        private static OLEMSGBUTTON MessageBoxButtonsToOLEMSGBUTTON(MessageBoxButtons buttons)
        {
            OLEMSGBUTTON msgButton;
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_ABORTRETRYIGNORE;
                    break;
                case MessageBoxButtons.OK:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                    break;
                case MessageBoxButtons.OKCancel:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_OKCANCEL;
                    break;
                case MessageBoxButtons.RetryCancel:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_RETRYCANCEL;
                    break;
                case MessageBoxButtons.YesNo:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_YESNO;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL;
                    break;
                default:
                    msgButton = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                    break;
            }
            return msgButton;
        }

        /// <summary>
        /// Unknown default-button values fall back to the first button.
        /// </summary>
        private static OLEMSGDEFBUTTON MessageBoxDefaultButtonToOLEMSGDEFBUTTON(MessageBoxDefaultButton defaultButton)
        {
            OLEMSGDEFBUTTON defaultMsgButton;
            switch (defaultButton)
            {
                case MessageBoxDefaultButton.Button1:
                    defaultMsgButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    break;
                case MessageBoxDefaultButton.Button2:
                    defaultMsgButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND;
                    break;
                case MessageBoxDefaultButton.Button3:
                    defaultMsgButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD;
                    break;
                default:
                    defaultMsgButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    break;
            }
            return defaultMsgButton;
        }

        /// <summary>
        /// The Windows Forms aliases share values with the listed members: Error and Stop equal
        /// Hand, Warning equals Exclamation, and Information equals Asterisk. So they map to
        /// critical, warning and info as well. Any other value gets no icon.
        /// </summary>
        private static OLEMSGICON MessageBoxIconToOLEMSGICON(MessageBoxIcon icon)
        {
            OLEMSGICON msgIcon;
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    msgIcon = OLEMSGICON.OLEMSGICON_CRITICAL;
                    break;
                case MessageBoxIcon.Asterisk:
                    msgIcon = OLEMSGICON.OLEMSGICON_INFO;
                    break;
                case MessageBoxIcon.None:
                    msgIcon = OLEMSGICON.OLEMSGICON_NOICON;
                    break;
                case MessageBoxIcon.Question:
                    msgIcon = OLEMSGICON.OLEMSGICON_QUERY;
                    break;
                case MessageBoxIcon.Exclamation:
                    msgIcon = OLEMSGICON.OLEMSGICON_WARNING;
                    break;
                default:
                    msgIcon = OLEMSGICON.OLEMSGICON_NOICON;
                    break;
            }
            return msgIcon;
        }

        /// <summary>
        /// Unlike the other mappings this one throws for unlisted values, so an invalid
        /// resultInAutomation fails even outside automation mode.
        /// </summary>
        private static int DialogResultToMsgResult(DialogResult dlgResult)
        {
            int val;
            switch (dlgResult)
            {
                case DialogResult.OK:
                    val = NativeMethods.IDOK;
                    break;
                case DialogResult.Cancel:
                    val = NativeMethods.IDCANCEL;
                    break;
                case DialogResult.Abort:
                    val = NativeMethods.IDABORT;
                    break;
                case DialogResult.Retry:
                    val = NativeMethods.IDRETRY;
                    break;
                case DialogResult.Ignore:
                    val = NativeMethods.IDIGNORE;
                    break;
                case DialogResult.Yes:
                    val = NativeMethods.IDYES;
                    break;
                case DialogResult.No:
                    val = NativeMethods.IDNO;
                    break;
                case DialogResult.None:
                    // 0 is not a button ID. It comes back as DialogResult.None through the default
                    // case of MsgResultToDialogResult.
                    val = 0;
                    break;
                default:
                    throw new NotImplementedException(dlgResult.ToString());
            }
            return val;
        }

        /// <summary>
        /// Codes the shell may return that have no DialogResult counterpart, and 0, all become
        /// DialogResult.None.
        /// </summary>
        private static DialogResult MsgResultToDialogResult(int msgResult)
        {
            DialogResult result;
            switch (msgResult)
            {
                case NativeMethods.IDABORT:
                    result = DialogResult.Abort;
                    break;
                case NativeMethods.IDCANCEL:
                    result = DialogResult.Cancel;
                    break;
                case NativeMethods.IDIGNORE:
                    result = DialogResult.Ignore;
                    break;
                case NativeMethods.IDNO:
                    result = DialogResult.No;
                    break;
                case NativeMethods.IDOK:
                    result = DialogResult.OK;
                    break;
                case NativeMethods.IDRETRY:
                    result = DialogResult.Retry;
                    break;
                case NativeMethods.IDYES:
                    result = DialogResult.Yes;
                    break;
                default:
                    result = DialogResult.None;
                    break;
            }
            return result;
        }


    }
}
