/*
 * Defines the base exception for failed automation calls, carrying an HRESULT and, optionally, the
 * interface type and method name of the failing call. The message-only constructors all lead into
 * the (message, hresult, inner) constructor, which leaves Interface and Method null. The
 * type-aware constructors fill both fields and read interf.Name, so interf must be non-null there.
 */
namespace TwinCAT.XAE.Automation
{
    using TCatSysManagerLib;
    using TwinCAT.Core;
    using TwinCAT.XAE.Automation.Properties;
    using TwinCAT.XaeShell.Common;
    using System;
    using System.Xml.XPath;

    [Serializable()]
    public class AutomationException : TcErrorException
    {
        /// <summary>
        /// Set only by the constructors that take a Type; null otherwise, so handlers must check it
        /// before use.
        /// </summary>
        public readonly Type Interface;
        public readonly string Method;

        public AutomationException()
            : this(Resources.ERROR_AUTOMATION_AutomationCallFailed, TCATSYSTEMHRESULTS.TcBase_E_Fail)
        {
        }

        public AutomationException(string message)
            : this(message, TCATSYSTEMHRESULTS.TcBase_E_Fail, null)
        {
        }

        public AutomationException(string message, int hresult)
            : this(message, hresult, null)
        {
        }

        public AutomationException(string message, int hresult, Exception inner)
            : base(message, inner)
        {
            this.HResult = hresult;
            this.Interface = null;
            this.Method = null;
        }

        public AutomationException(Type interf, string methodName)
            : this(Resources.ERROR_AUTOMATION_AutomationCallFailed_Type_MethodName, TCATSYSTEMHRESULTS.TcBase_E_Fail, interf, methodName)
        {
        }

        /// <summary>
        /// Builds its text from interf.Name and inner.Message, so both arguments must be non-null;
        /// HResult is fixed to TcBase_E_Fail.
        /// </summary>
        public AutomationException(Type interf, string methodName, Exception inner)
            : base(String.Format(Resources.ERROR_AUTOMATION_AutomationCallFailed_Type_MethodName_InnerMsg, interf.Name, methodName, inner.Message), inner)
        {
            this.HResult = TCATSYSTEMHRESULTS.TcBase_E_Fail;
            this.Interface = interf;
            this.Method = methodName;
        }

        /// <summary>
        /// Appends the call site to the message, so message "Failed" with interface IFoo and method
        /// "Bar" becomes "Failed (IFoo:Bar)".
        /// </summary>
        public AutomationException(string message, int hresult, Type interf, string methodName)
            : base(String.Format("{0} ({1}:{2})", message, interf.Name, methodName))
        {
            this.HResult = hresult;
            this.Interface = interf;
            this.Method = methodName;
        }

        /// <summary>
        /// Casts the enum to int so the system-manager code ends up in HResult.
        /// </summary>
        public AutomationException(string message, TCSYSMANAGERHRESULTS hresult, Type interf, string methodName)
            : this(message, (int)hresult, interf, methodName)
        {

        }
    }
}
