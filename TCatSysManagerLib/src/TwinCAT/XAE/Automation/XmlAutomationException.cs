/*
 * Specialised automation exceptions for XML-driven automation, tree-item creation and command
 * handling, each fixing an HRESULT and building its message from resource formats. The XML family
 * records where in a document the failure happened: GetXPath turns an XPathNavigator into a
 * slash-joined chain of element names, which is kept in XPath, and SetXml lets the library attach
 * the XML text afterwards. The system-manager family also keeps the typed error code, and the
 * tree-item types report ITcSmTreeItem.CreateChild as the failing call.
 */
namespace TwinCAT.XAE.Automation
{
    using TCatSysManagerLib;
    using TwinCAT.Core;
    using TwinCAT.XAE.Automation.Properties;
    using TwinCAT.XaeShell.Common;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    [Serializable()]
    public class XmlAutomationException : AutomationException
    {
        /// <summary>
        /// Empty unless a location is supplied; it stays empty when the navigator constructor gets
        /// null and for every constructor that passes only a message.
        /// </summary>
        public readonly string XPath = String.Empty;

        private string _xml = String.Empty;

        #region Constructor

        public XmlAutomationException(string message, XPathNavigator xPath, Exception inner)
            : base(message, -1739522040, inner)
        {
            // A null navigator is tolerated here and leaves XPath empty, but the (navigator,
            // inner) overload below calls GetXPath while building its message, so it needs a
            // non-null navigator.
            if (xPath != null)
            {
                XPath = GetXPath(xPath);
            }
        }

        /// <summary>
        /// Walks the element and its element ancestors (matchSelf is true), inserting each name at
        /// the front of the list, then joins them with "/"; if the iterator yields the nearest
        /// element first, a cursor on &lt;c&gt; inside &lt;a&gt;&lt;b&gt; gives "a/b/c". Only names
        /// are used, not positions, so same-named siblings share a path.
        /// </summary>
        internal static string GetXPath(XPathNavigator xPath)
        {
            var n = xPath.SelectAncestors(XPathNodeType.Element, true);
            var path = new List<string>();
            while (n.MoveNext())
            {
                path.Insert(0, n.Current.Name);
            }
            string xmlPath = string.Join("/", path);
            return xmlPath;
        }

        public XmlAutomationException(string message, string xPath, Exception inner)
            : base(message, -1739522040, inner)
        {
            this.XPath = xPath;
        }

        /// <summary>
        /// xPath and inner must both be non-null, because GetXPath and inner.Message are read while
        /// the message is formed; GetXPath then runs again in the chained constructor to fill
        /// XPath.
        /// </summary>
        public XmlAutomationException(XPathNavigator xPath, Exception inner)
            :
            this(String.Format(Resources.ERROR_AUTOMATION_XmlAutomationExceptionInPath_xPath_innerEx, GetXPath(xPath), inner.Message), xPath, inner)
        {
        }

        #endregion Constructor

        public XmlAutomationException(string message, Exception inner)
            : this(message, String.Empty, inner)
        {
        }

        /// <summary>
        /// The null argument resolves to the (string, Exception) overload, so this ends with no
        /// inner exception and an empty XPath.
        /// </summary>
        public XmlAutomationException(string message)
            : this(message, null)
        {
        }

        public string Xml
        {
            get
            {
                return _xml;
            }
        }

        /// <summary>
        /// Internal, so only this library can attach XML; each call replaces the previous value.
        /// </summary>
        internal void SetXml(string xml)
        {
            _xml = xml;
        }
    }

    [Serializable()]
    public class XmlAutomationCollectionException : AutomationException
    {
        public readonly IList<Exception> Errors;

        /// <summary>
        /// Writes a header naming the interface and method, then one line per error message. With
        /// two errors the text has three lines and ends in a newline, after which the base
        /// constructor appends " (Itf:method)". errors and itf must be non-null.
        /// </summary>
        private static string GetMessage(IList<Exception> errors, Type itf, string method)
        {
            StringBuilder tw = new StringBuilder();
            tw.AppendFormat(Resources.AUTOMATION_ErrosAppearedWithin_TypeName_Method, itf.Name, method);
            tw.AppendLine();

            foreach (var ex in errors)
            {
                tw.AppendLine(ex.Message);
            }

            return tw.ToString();
        }

        public XmlAutomationCollectionException(IList<Exception> errors, Type itf, string method)
            : base(GetMessage(errors, itf, method), -1739522040, itf, method)
        {
            Errors = errors;
        }
    }

    [Serializable()]
    public class UnsupportedAutomationException : AutomationException
    {
        /// <summary>
        /// Uses a fixed resource message and a different HRESULT from the overload below, which
        /// takes the caller's message.
        /// </summary>
        public UnsupportedAutomationException(Type interf, string method)
            :
            base(Resources.ERROR_AUTOMATION_PlcAutomationFailedRequestedFeatureUnsupported, -2147418113, interf, method)
        {
        }

        public UnsupportedAutomationException(string message, Type interf, string methodName)
            : base(message, -2147467263, interf, methodName) { }
    }

    [Serializable()]
    public class SysManAutomationException : AutomationException
    {
        /// <summary>
        /// The same code that the base stores as an int in HResult, kept here as the enum.
        /// </summary>
        public readonly TCSYSMANAGERHRESULTS SysManHResult;

        public SysManAutomationException(string message, TCSYSMANAGERHRESULTS errorCode, Type itf, string method)
            : base(message, errorCode, itf, method)
        {
            this.SysManHResult = errorCode;
        }
    }

    [Serializable()]
    public class VInfoException : SysManAutomationException
    {
        public readonly object VInfo = null;

        /// <summary>
        /// Fixes the code to TSM_E_INVALIDVINFO and the call site to ITcSmTreeItem.CreateChild, and
        /// keeps vInfo for handlers to inspect.
        /// </summary>
        public VInfoException(string message, TCatSysManagerLib.TREEITEMTYPES subType, ITcSmTreeItem parent, object vInfo)
            :
            base(message, TCSYSMANAGERHRESULTS.TSM_E_INVALIDVINFO, typeof(ITcSmTreeItem), "CreateChild")
        {
            this.VInfo = vInfo;
        }

        /// <summary>
        /// Reads vInfo.GetType() and the parent's properties while formatting, so vInfo and parent
        /// must be non-null.
        /// </summary>
        public VInfoException(TCatSysManagerLib.TREEITEMTYPES subType, ITcSmTreeItem parent, object vInfo)
            :
            this(String.Format(Resources.ERROR_AUTOMATION_CannotCreateChild_vInfo_Type_Parent_vInfo,
                vInfo.GetType().Name,
                subType,
                parent.ItemType,
                parent.PathName), subType, parent, vInfo)
        {
        }
    }

    [Serializable()]
    public class VInfoNullException : SysManAutomationException
    {
        public VInfoNullException(string message, TCatSysManagerLib.TREEITEMTYPES subType, ITcSmTreeItem parent)
            :
            base(message, TCSYSMANAGERHRESULTS.TSM_E_INVALIDVINFO, typeof(ITcSmTreeItem), "CreateChild")
        {
        }

        /// <summary>
        /// Same code and call site as VInfoException, but no value is stored, and the message names
        /// only the subtype and the parent's type and path.
        /// </summary>
        public VInfoNullException(TCatSysManagerLib.TREEITEMTYPES subType, ITcSmTreeItem parent)
            :
            this(String.Format(Resources.ERROR_AUTOMATION_CannotCreateChild_Type_Parent_ParentPath,
                subType,
                parent.ItemType,
                parent.PathName), subType, parent)
        {
        }
    }

    [Serializable]
    public class UnsupportedChildTypeException : SysManAutomationException
    {
        /// <summary>
        /// Casts parent.ItemType to TREEITEMTYPES so the message shows the enum member name where
        /// one is defined.
        /// </summary>
        public UnsupportedChildTypeException(TCatSysManagerLib.TREEITEMTYPES subType,
            TCatSysManagerLib.ITcSmTreeItem parent)
            : base(String.Format(Resources.ERROR_AUTOMATION_CannotCreateChild_SubType_Type_ParentPath,
                subType.ToString(),
                ((TCatSysManagerLib.TREEITEMTYPES)parent.ItemType).ToString(),
                parent.PathName), TCatSysManagerLib.TCSYSMANAGERHRESULTS.TSM_E_INVALIDITEMSUBTYPE, typeof(TCatSysManagerLib.ITcSmTreeItem), "CreateChild")
        {
        }
    }

    [Serializable()]
    public class InvalidItemNameException : SysManAutomationException
    {
        /// <summary>
        /// Reports the rejected name and the parent path under TSM_E_MISMATCHINGITEMS, with
        /// CreateChild as the call site.
        /// </summary>
        public InvalidItemNameException(string itemName, ITcSmTreeItem parent)
            :
            base(
            String.Format(Resources.ERROR_AUTOMATION_CannotCreateChild_Name_ParentPath, itemName, parent.PathName),
            TCSYSMANAGERHRESULTS.TSM_E_MISMATCHINGITEMS, typeof(ITcSmTreeItem), "CreateChild")
        {
        }
    }

    [Serializable()]
    public class UnboundItemException : AutomationException
    {
        /// <summary>
        /// Goes through the message-and-hresult base constructor, so Interface and Method stay null
        /// and only the item's path appears in the message.
        /// </summary>
        public UnboundItemException(TCatSysManagerLib.ITcSmTreeItem treeItem)
            : base(String.Format(Resources.ERROR_AUTOMATION_UNboundTreeItem_TreeItem, treeItem.PathName),
                TCATSYSTEMHRESULTS.TcBase_E_Fail)
        {
        }
    }

    [Serializable()]
    public class MutuallyExclusiveXmlCommandException : XmlAutomationException
    {
        /// <summary>
        /// Records the location of the first command only; both command names travel in the inner
        /// ArgumentException, whose message the base embeds next to that path.
        /// </summary>
        public MutuallyExclusiveXmlCommandException(XPathNavigator cmdCursor1, XPathNavigator cmdCursor2)
            :
            base(cmdCursor1, new ArgumentException(
                String.Format(
                    Resources.ERROR_AUTOMATION_XmlCommandCannotBeTriggered_Cmd1_Cmd2,
                    cmdCursor1.Name,
                    cmdCursor2.Name)))
        {
        }
    }

    [Serializable()]
    public class XmlCommandException : XmlAutomationException
    {
        private string _xmlCommand = String.Empty;

        /// <summary>
        /// Keeps only the command's element name, not its location, so XPath stays empty for every
        /// constructor of this type.
        /// </summary>
        public XmlCommandException(string message, XPathNavigator command, Exception inner = null)
            : base(message, inner)
        {
            this._xmlCommand = command.Name;
        }

        public XmlCommandException(string message, string command, Exception inner = null)
            : base(message, inner)
        {
            this._xmlCommand = command;
        }

        /// <summary>
        /// Builds the message from the command name and stores that name; the navigator overload
        /// below forwards command.Name to it.
        /// </summary>
        public XmlCommandException(string command, Exception inner = null)
            :
            base(String.Format(Resources.ERROR_AUTOMATION_Cmd, command), inner)
        {
            this._xmlCommand = command;
        }

        public XmlCommandException(XPathNavigator command, Exception inner = null)
            :
            this(command.Name, inner)
        {
        }
    }

    [Serializable()]
    public class CommandNotAvailableException : AutomationException
    {
        /// <summary>
        /// Uses the message-and-hresult base constructor, so no interface, method or inner
        /// exception is recorded.
        /// </summary>
        public CommandNotAvailableException(string commandName)
            :
            base(String.Format(Resources.ERROR_AUTOMATION_CommandNotAvailable_Cmd, commandName), -2147418113)
        {
        }
    }

    [Serializable()]
    public class XmlCommandNotAvailableException : XmlAutomationException
    {
        /// <summary>
        /// Passes the cursor on, so unlike XmlCommandException the element path is captured in
        /// XPath.
        /// </summary>
        public XmlCommandNotAvailableException(XPathNavigator commandCursor)
            :
            base(String.Format(Resources.ERROR_AUTOMATION_XmlCommandNotAvailable_Cmd, commandCursor.Name), commandCursor, null)
        {
        }

        public XmlCommandNotAvailableException(string message, XPathNavigator commandCursor)
            :
            base(message, commandCursor, null)
        {
        }
    }

    [Serializable()]
    public class DanglingAdapterException : AutomationException
    {
        /// <summary>
        /// Chains through the message-only base constructor, which sets TcBase_E_Fail and leaves
        /// Interface and Method null.
        /// </summary>
        public DanglingAdapterException() :
            base(global::TwinCAT.XAE.Automation.Properties.Resources.ERROR_AUTOMATION_DanglingAdapterException)
        {
            
        }
    }
}
