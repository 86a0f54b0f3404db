namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific
{
    using System;
    using System.ComponentModel.Design;
    using Microsoft.Internal.VisualStudio.PlatformUI;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Project;
    using System.Windows;
    using System.Windows.Forms;
    using DialogResult = System.Windows.Forms.DialogResult;
    using Utilities = Microsoft.VisualStudio.Project.Utilities;

    /// <summary>
    /// Shows WPF windows and WinForms forms modally, owned by the IDE's dialog owner window. Under
    /// automation each overload either throws or returns a preset result instead of showing
    /// anything.
    /// </summary>
    public static class DialogHelper
    {
        public static Nullable<bool> ShowModal(IServiceProvider serviceProvider, Window window)
        {
            // The default exception carries the window title, so the failing dialog can be
            // identified from the automation log.
            return ShowModal(serviceProvider, window, m => new Exception(string.Format("Dialog '{0}' cannot be shown in automation interface", m)));
        }
        
        public static Nullable<bool> ShowModal(IServiceProvider serviceProvider, Window window, Func<string, Exception> createExceptionFunc)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            if (createExceptionFunc == null)
            {
                throw new ArgumentNullException("createExceptionFunc");
            }
            
            if (Utilities.IsInAutomationFunction(serviceProvider))
            {
                // If the factory returns null, a plain Exception is thrown anyway, so this path
                // never returns normally under automation.
                throw createExceptionFunc(window.Title ?? String.Empty) ?? new Exception();
            }

            return ShowModalImpl(serviceProvider, window);
        }

        /// <summary>
        /// No argument checks happen before the automation test, so under automation a null window
        /// or service provider still yields resultInAutomation.
        /// </summary>
        public static Nullable<bool> ShowModal(IServiceProvider serviceProvider, Window window, Nullable<bool> resultInAutomation)
        {
            if (Utilities.IsInAutomationFunction(serviceProvider))
            {
                return resultInAutomation;
            }

            return ShowModalImpl(serviceProvider, window);
        }

        private static Nullable<bool> ShowModalImpl(IServiceProvider serviceProvider, Window window)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            
            // Only the IDE shell service gives the dialog owner handle and the modeless switch;
            // without it there is no owner to parent the dialog.
            IVsUIShell vsUiShell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (vsUiShell == null)
            {
                throw new NullReferenceException("vsUiShell");
            }

            IntPtr owner;
            vsUiShell.GetDialogOwnerHwnd(out owner);
            // Modeless windows of the IDE are disabled while the dialog runs. The finally block
            // re-enables them even if showing throws, otherwise the IDE would stay blocked.
            vsUiShell.EnableModeless(0);
            try
            {
                // The int result is mapped as 0 to null, 1 to true and 2 to false; any other value
                // throws rather than guessing.
                int retValue = WindowHelper.ShowModal(window, owner);
                switch (retValue)
                {
                    case 0:
                        return null;

                    case 1:
                        return true;

                    case 2:
                        return false;

                    default:
                        throw new Exception(String.Format("Unknown return value ('{0}') from Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(...)", retValue));
                }
            }
            finally
            {
                vsUiShell.EnableModeless(1);
            }
        }



        /// <summary>
        /// Shows a modal dialog <paramref name="form"/> with the recommended parent window (i.e. main window of Visual Studio).
        /// </summary>
        /// <param name="serviceProvider">The service provider. Must not be <c>null</c>.</param>
        /// <param name="form">The <see cref="Form"/> to show. Must not be <c>null</c>.</param>
        /// <param name="createExceptionFunc">A delegate which returns an exception that is thrown in automation. Must not be <c>null</c>.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para>
        /// <b>serviceProvider</b>, <b>form</b> and/or <b>createExceptionFunc</b> is <c>null</c>.
        /// </para>
        /// </exception>
        public static DialogResult ShowModal(IServiceProvider serviceProvider, Form form)
        {
            return ShowModal(serviceProvider, form, m => new Exception(String.Format("Dialog '{0}' cannot be shown in automation interface", m)));
        }

        /// <summary>
        /// Shows a modal dialog <paramref name="form"/> with the recommended parent window (i.e. main window of Visual Studio).
        /// </summary>
        /// <param name="serviceProvider">The service provider. Must not be <c>null</c>.</param>
        /// <param name="form">The <see cref="Form"/> to show. Must not be <c>null</c>.</param>
        /// <param name="createExceptionFunc">A delegate which returns an exception that is thrown in automation. Must not be <c>null</c>.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para>
        /// <b>serviceProvider</b>, <b>form</b> and/or <b>createExceptionFunc</b> is <c>null</c>.
        /// </para>
        /// </exception>
        public static DialogResult ShowModal(IServiceProvider serviceProvider, Form form, Func<string, Exception> createExceptionFunc)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            if (createExceptionFunc == null)
            {
                throw new ArgumentNullException("createExceptionFunc");
            }

            if (Utilities.IsInAutomationFunction(serviceProvider))
            {
                // Form.Text serves as the dialog name in the automation exception; a null factory
                // result still throws a plain Exception.
                throw createExceptionFunc(form.Text ?? String.Empty) ?? new Exception();
            }

            return ShowModalImpl(serviceProvider, form);
        }
        
        /// <summary>
        /// Shows a modal dialog <paramref name="form"/> with the recommended parent window (i.e. main window of Visual Studio).
        /// </summary>
        /// <param name="serviceProvider">The service provider. Must not be <c>null</c>.</param>
        /// <param name="form">The <see cref="Form"/> to show. Must not be <c>null</c>.</param>
        /// <param name="resultInAutomation">The dialog result in case of automation.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para>
        /// <b>serviceProvider</b> and/or <b>form</b> is <c>null</c>.
        /// </para>
        /// </exception>
        public static DialogResult ShowModal(IServiceProvider serviceProvider, Form form, DialogResult resultInAutomation)
        {
            // form is not null-checked on this path, so a null form throws NullReferenceException
            // here under automation instead of ArgumentNullException.
            if (Utilities.IsInAutomationFunction(serviceProvider))
            {
                // DialogResult is set on the form so callers reading form.DialogResult see the
                // same value as the return value.
                form.DialogResult = resultInAutomation;

                return resultInAutomation;
            }

            return ShowModalImpl(serviceProvider, form);
        }

        /// <summary>
        /// Shows a modal dialog <paramref name="form"/> with the recommended parent window (i.e. main window of Visual Studio).
        /// </summary>
        /// <param name="serviceProvider">The service provider. Must not be <c>null</c>.</param>
        /// <param name="form">The <see cref="Form"/> to show. Must not be <c>null</c>.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para>
        /// <b>serviceProvider</b> and/or <b>form</b> is <c>null</c>.
        /// </para>
        /// </exception>
        /// <remarks>
        /// You can also use an other <see cref="ShowModal(IServiceProvider,System.Windows.Forms.Form)"/> overload to get detailed information 
        /// if this method was called in automation mode.
        /// </remarks>
        private static DialogResult ShowModalImpl(IServiceProvider serviceProvider, Form form)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

          IVsUIShell vsUiShell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (vsUiShell == null)
            {
                throw new NullReferenceException("vsUiShell");
            }

            IntPtr owner;
            vsUiShell.GetDialogOwnerHwnd(out owner);
            vsUiShell.EnableModeless(0);
            try
            {
                // FromHandle returns only a NativeWindow already attached to that handle; if none
                // is, the owner is null and ShowDialog picks the owner itself.
                var ownerWindow = System.Windows.Forms.NativeWindow.FromHandle(owner);
                return form.ShowDialog(ownerWindow);
            }
            finally
            {
                vsUiShell.EnableModeless(1);
            }
        }
    }
}
