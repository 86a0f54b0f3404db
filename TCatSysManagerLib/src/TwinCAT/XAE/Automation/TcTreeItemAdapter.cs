using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;

namespace TwinCAT.XAE.Automation
{
    /// <summary>Holds a reference to a Privalix project item node. Can be used in the PLC project manager to
    /// import or export attributes. Or in the system manager to create new items!</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(TCatSysManagerLib._ITcSmTreeItem))]
    public class TcTreeItemAdapter :
        TCatSysManagerLib.ITcSmTreeItem9,
        TCatSysManagerLib.ITcSmTreeItem8,
        TCatSysManagerLib.ITcSmTreeItem7,
        TCatSysManagerLib.ITcSmTreeItem6,
        TCatSysManagerLib.ITcSmTreeItem5,
        TCatSysManagerLib.ITcSmTreeItem4,
        TCatSysManagerLib.ITcSmTreeItem3,
        TCatSysManagerLib.ITcSmTreeItem2,
        TCatSysManagerLib.ITcSmTreeItem,
        IEnumerable,
        TCatSysManagerLib.ITcArchiveImportExport,
        TCatSysManagerLib.ITcDocExport,
        TCatSysManagerLib._ITcSmTreeItem
    {
        /// <summary>XML element showing the name of the tree item</summary>
        public static string XML_ELEMENT_TREEITEM = "TreeItem";

        public static string XML_ELEMENT_ITEMNAME = "ItemName";
        public static string XML_ELEMENT_PATHNAME = "PathName";
        public static string XML_ELEMENT_ITEMTYPE = "ItemType";
        public static string XML_ELEMENT_ITEMID   = "ItemId";
        public static string XML_ELEMENT_ITEMSUBTYPE = "ItemSubType";
        public static string XML_ELEMENT_ITEMSUBTYPENAME = "ItemSubTypeName";
        public static string XML_ELEMENT_CHILDCOUNT = "ChildCount";
        public static string XML_ELEMENT_DISABLED = "Disabled";
        public static string XML_ELEMENT_TREEIMAGEID = "TreeImageId";

        /// <summary>The hierarchy node object that represents the tree item in the Privalix project node hierarchy.</summary>
        protected Microsoft.VisualStudio.Project.HierarchyNode hierarchyNode = null;
        /// <summary>Is used to return errors when calling get_XmlError methods</summary>
        protected string tcXmlError = string.Empty;

        //cached values
        /// <summary>The (super-defined) item-sub-type</summary>
        protected int                      tcItemSubType     = (int)0;
        /// <summary>Human readable string representation of the item sub type</summary>
        protected string                   tcSubTypeName     = string.Empty;
        /// <summary>Placeholder type</summary>
        protected TCatSysManagerLib.TREEITEMTYPES tcItemType        = TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;

        /// <summary>Initializes the new TreeItemAdapter with the specified hierarchy node (TwinCAT or VS hierarchynode, and the SubType and its name.</summary>
        public TcTreeItemAdapter(Microsoft.VisualStudio.Project.HierarchyNode hierNode, TCatSysManagerLib.TREEITEMTYPES itemType, int subType, string subTypeName)
        {
            // The node is required. Passing null as subTypeName gives an empty string, so
            // ItemSubTypeName is never null.
            if (hierNode == null)
                throw new ArgumentNullException("hierarchyNode");
            hierarchyNode = hierNode;
            tcItemType = itemType;
            tcItemSubType = subType;
            if (subTypeName != null)
                tcSubTypeName = subTypeName;
            else
                tcSubTypeName = string.Empty;
        }

        #region Misc interface methods and properties

        /// <summary>Returns true if the adapter is connected to a TwinCAT/VS project hierarchy node.
        /// Otherwise false.</summary>
        public bool IsConnected
        {
            get { return hierarchyNode != null; }
        }

        /// <summary>
        /// Is invoked when the underlaying PrivalixNodeTreeItem component has been deleted in the VS project hierarchy.
        /// This adapter can operate disconnected!
        /// Also called by the TreeItemCollection object!
        /// </summary>
        public bool Disconnect()
        {
            // Disconnecting is one-way. After this call every member either returns its default or
            // throws DanglingAdapterException. Returns false when the adapter was already
            // disconnected.
            if (IsConnected)
            {
                hierarchyNode = null; // Disconnect from treeitem (project manager)
                return true;
            }
            else
                return false;
        }

        #endregion

        #region Call to interface implementation

        /// <summary>Gets or sets the name of the TreeItem.
        /// May throw an exception if this adapter holds no connection to an Privalix Treenode.</summary>
        public string Name
        {
            get
            {
                // Getters return neutral defaults when disconnected, while setters and operations
                // throw. Callers can therefore read a dangling adapter without any exception.
                if (!IsConnected)
                    return string.Empty;

                // Every call into the project runs inside an AutomationScope opened on the
                // project's site. The order matters: the connection is checked first, because
                // hierarchyNode is dereferenced to open the scope.
                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return OnTcGetName();
                }
            }

            set
            {
                if (!IsConnected)
                    throw new DanglingAdapterException();

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    OnTcSetName(value);
                }
            }
        }

        /// <summary>Called if the Name property-get is invoked and implements the real behavior!</summary>
        protected virtual string OnTcGetName()
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            string sName = string.Empty;

            //Only the NestedProjects need the check
            if (this.hierarchyNode is TCatSysManagerLib.ITcNestedProjectAO)
            {
                IVsHierarchy ivsHier = (IVsHierarchy)hierarchyNode.GetProperty((int)__VSHPROPID.VSHPROPID_ParentHierarchy);
                int iVsItid = (int)hierarchyNode.GetProperty((int)__VSHPROPID.VSHPROPID_ParentHierarchyItemid);
                object pvalNestedProjName;
                // The HRESULT in nCode is not checked. A failed lookup leaves pvalNestedProjName
                // unset, and the cast then yields null.
                int nCode = ivsHier.GetProperty((uint)iVsItid, (int)(__VSHPROPID.VSHPROPID_Name), out pvalNestedProjName);
                sName = (string)pvalNestedProjName;
            }
            else
            {
                sName = hierarchyNode.Caption;
            }
            return sName;
        }

        /// <summary>
        /// Called if the Name property setter is invoked and implements the real behavior!
        /// </summary>
        /// <param name="name">The new name of the tree item.</param>
        protected virtual void OnTcSetName(string name)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            // Must NI and TaskProject where renamed within VS hierarchy
            if (this.hierarchyNode is TCatSysManagerLib.ITcNestedProjectAO)
            {
                throw new NotImplementedException();
            }

            // SetEditLabel reports failure as an HRESULT, and ThrowOnFailure turns it into an
            // exception for the automation client.
            int ires = hierarchyNode.SetEditLabel(name);
            ErrorHandler.ThrowOnFailure(ires);
        }
        #endregion

        protected IVsHierarchy RootHierarchy
        {
            get
            {
                IVsHierarchy vsHier = null;
                object poHier;
                // Returns ITcSysManager4
                ((Microsoft.VisualStudio.Project.HierarchyNode)this.Project).GetProperty(0xFFFFFFFE, (int)__VSHPROPID.VSHPROPID_ParentHierarchy, out poHier);
                vsHier = (IVsHierarchy)poHier;
                return vsHier;
            }
        }
        
        /// <summary>Returns an pointer to the parent of the current ITcTreeItem, or null if there is none.</summary>
        public TCatSysManagerLib.ITcSmTreeItem Parent
        {
            get
            {
                if (!IsConnected)
                    return null;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    TCatSysManagerLib.ITcSmTreeItem parent = null;
                    parent = OnGetParent();

                    return parent;
                }
            }
        }

        /// <summary>Called if the Parent property-get is invoked and implements the real behavior!</summary>
        /// <returns>Returns an parent object if there is one.</returns>
        protected virtual TCatSysManagerLib.ITcSmTreeItem OnGetParent()
        {
            TCatSysManagerLib.ITcSmTreeItem tcParent = null;

            if (!IsConnected)
                throw new DanglingAdapterException();

            // For a nested project the parent is resolved through the outer hierarchy. Inside this
            // project, the parent is the wrapper of the parent hierarchy node.
            if (hierarchyNode is TCatSysManagerLib.ITcNestedProjectAO)
            {
                // The NestedPlcProject
                object oParentItem;
                ((Microsoft.VisualStudio.Project.HierarchyNode)Project).GetProperty(0xFFFFFFFE, (int)__VSHPROPID.VSHPROPID_ParentHierarchyItemid, out oParentItem);
                // Item ids arrive boxed and may be signed, so they go through Convert.ToInt32 and
                // are then reinterpreted as uint.
                uint parentId = (uint)Convert.ToInt32(oParentItem);

                object opParent;
                IVsHierarchy vsHierarchy = RootHierarchy;
                int res = vsHierarchy.GetProperty(
                        parentId,
                        (int)__VSHPROPID.VSHPROPID_Parent,
                        out opParent);

                uint vsTreeItemId = (uint)Convert.ToInt32(opParent);

                // ITcSysManager4 (= vsHierarchy Class)
                if (vsTreeItemId != 0)
                {
                    TCatSysManagerLib.ITcSysManager4 sysManager4 = (TCatSysManagerLib.ITcSysManager4)vsHierarchy;
                    try
                    {
                        // Return parent
                        tcParent = sysManager4.LookupTreeItemById(58, (int)vsTreeItemId);
                    }
                    catch (COMException)
                    { 
                        // Ignore device not found exceptions
                    } 
                }
            }
            else if (hierarchyNode.Parent is ITcHierarchyNode)
            {
                ITcHierarchyNode parentNode = (ITcHierarchyNode)hierarchyNode.Parent;
                // The type check above already makes parentNode non-null. This test is only a
                // guard.
                if (parentNode != null)
                    tcParent = parentNode.SysManTreeItem;
            }


            return tcParent;
        }

        /// <summary>Gets the current item path.</summary>
        public string PathName
        {
            get
            {
                if (!IsConnected)
                    return string.Empty;
                
                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return OnGetPathName();
                }
            }
        }

        /// <summary>Called if the PathName property-get is invoked and implements the real behavior!</summary>
        protected virtual string OnGetPathName()
        {
            string pathName = null;
            TCatSysManagerLib.ITcSmTreeItem parent = this.Parent;

            // Segments are joined with '^' from the root downwards. Example: root "A" with child
            // "B" and grandchild "C" gives "A^B^C". Each level recurses through Parent, so the
            // cost grows with the depth.
            if (parent != null)
                pathName = string.Format("{0}^{1}", this.Parent.PathName, this.Name);
            else
                pathName = this.Name;

            return pathName;
        }

        /// <summary>Creates an XML structure for the current item.</summary>
        /// <param name="recursive">If true, child items will be serialized too.</param>
        public string ProduceXml(bool recursive)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                return OnProduceXml(recursive);
            }
        }

        /// <summary>Called if the ProduceXml method is invoked and implements the real behavior!</summary>
        /// <param name="recursive">If true, child items will be serialized too.</param>
        /// <returns>XmlString</returns>
        protected virtual string OnProduceXml(bool recursive)
        {
            try
            {
                using (StringWriter strWriter = new StringWriter())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(strWriter))
                    {
                        // The element layout written here has to stay in step with the XPaths read
                        // in OnTcConsumeXml, "TreeItem/ItemName" and "TreeItem/VSProperties", so
                        // that produced XML can be consumed again.
                        writer.WriteStartElement(XML_ELEMENT_TREEITEM);

                        // Name and PathName open their own AutomationScope again while this call
                        // already runs inside one from ProduceXml, so the scopes nest.
                        writer.WriteElementString(XML_ELEMENT_ITEMNAME, this.Name);
                        writer.WriteElementString(XML_ELEMENT_PATHNAME, this.PathName);
                        //Internal
                        writer.WriteElementString(XML_ELEMENT_ITEMTYPE, this.ItemType.ToString() );
                        // The uint id is written as a signed int, so ids above int.MaxValue come
                        // out negative.
                        writer.WriteElementString(XML_ELEMENT_ITEMID, ((int)this.TreeItemId).ToString() );

                        //Extended properties
                        writer.WriteElementString(XML_ELEMENT_ITEMSUBTYPE, this.ItemSubType.ToString());
                        // The sub type name element is left out when it is empty, so readers must
                        // treat it as optional.
                        if (!String.IsNullOrEmpty(ItemSubTypeName))
                            writer.WriteElementString(XML_ELEMENT_ITEMSUBTYPENAME, this.ItemSubTypeName);

                        writer.WriteElementString(XML_ELEMENT_CHILDCOUNT, this.ChildCount.ToString());
                        
                        // The custom element is only written when a derived class names a root.
                        // Its children come from OnProduceCustomXml, which writes nothing in the
                        // base class.
                        if (this.XmlDefRoot != null)
                        {
                            writer.WriteStartElement(this.XmlDefRoot);
                            this.OnProduceCustomXml(recursive, writer);
                            writer.WriteEndElement();
                        }

                        writer.WriteStartElement("VSProperties");
                        this.OnProduceVsProperties(writer);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    // The string is read only after the inner writer has been disposed, so
                    // everything it buffered has been flushed into strWriter.
                    return strWriter.ToString();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>Writes the VS properties of the current item. Called through OnProduceXml.</summary>
        /// <param name="writer"></param>
        public virtual void OnProduceVsProperties(XmlTextWriter writer)
        {
        }

        /// <summary>Creates an XML structure for the current item. Called through OnProduceXml.</summary>
        /// <param name="recursive">If true, child items will be serialized too.</param>
        /// <param name="writer"></param>
        public virtual void OnProduceCustomXml(bool recursive, XmlTextWriter writer)
        {
            return;
        }

        /// <summary>Provides access to the concret (Vs)package of the current project.</summary>
        public Microsoft.VisualStudio.Project.ProjectNode Project //Internal use only
        {
            get
            {
                if (hierarchyNode != null)
                    return hierarchyNode.ProjectMgr;

                return null;
            }
        }

        /// <summary>Returns the loaded VS package. This property is only used for the instances PlcAdapter's objects
        /// (PlcTreeobject like Variables, POUs, etc.)</summary>
        public Microsoft.VisualStudio.Shell.Package Package
        {
            get { return (Microsoft.VisualStudio.Shell.Package)Project.Package; }
        }

        #region Nested Projects

        private TCatSysManagerLib.ITcProjectNodeAO NestedProjectAO
        {
            // Assumes the project node implements ITcHierarchyNode and that the parent of its tree
            // item implements ITcProjectNodeAO. Otherwise the casts throw.
            get { return (TCatSysManagerLib.ITcProjectNodeAO)((ITcHierarchyNode)Project).SysManTreeItem.Parent; }
        }

        #endregion


        /// <summary>
        /// Gets the resource count of the current tree item. To take a resource
        /// call the ClaimResources method.
        /// </summary>
        /// <value>0 = No resources needed/available</value>
        public int ResourcesCount
        {
            get 
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the Id of the tool window where all the property lists () of
        /// the tree item are available for editing. If 0, a Property List
        /// is not present/available for the current item.
        /// </summary>
        /// <value>The tool window id</value>
        public uint ToolWindowId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the id of this item, in this moment. The id is the same used in
        /// the LookupTreeItem method of the ITcSysManagerEx.
        /// </summary>
        /// <value>the id or 0 if the item is not connected</value>
        public uint TreeItemId
        {
            get 
            {
                if (this.hierarchyNode != null)
                    return this.hierarchyNode.ID;
                return 0;
            }
        }

        #region Operations

        /// <summary>Searches for a child item by its index.</summary>
        /// <param name="index">The number between 1..ChildCount</param>
        public TCatSysManagerLib.ITcSmTreeItem get_Child(int index)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                return OnGetChildByIndex(index);
            }
        }

        TCatSysManagerLib.ITcSmTreeItem TCatSysManagerLib.ITcSmTreeItem.this[int index] { get { return get_Child(index); } }

        TCatSysManagerLib.ITcSmTreeItem OnGetChildByIndex(int index)// Global
        {
            // Indices are 1-based to match ChildCount, so 0 and negative values are rejected
            // before any tree access.
            if( index < 1) // index 0 is out of range + no root child
                throw new ArgumentOutOfRangeException("index", index, "Index out of range (1...ChildCount)");

            if( !IsConnected ) // Call function before any action!!!
                throw new DanglingAdapterException();

            HierarchyNode child = this.hierarchyNode.FirstChild;
            TCatSysManagerLib.ITcSmTreeItem itcPlcChild = null;

            // Walks from the first child, stepping one sibling for each index above 1. Example:
            // index 3 moves two siblings on, so it returns the third child. If the chain ends
            // early, child becomes null and the throw below reports the index as out of range.
            for (int i = 2; i <= index && child != null; i++ )
            {
                child = child.NextSibling;
                if (child == null) { break; }
            }

            // Every child reached here is cast straight to ITcHierarchyNode. A child node that
            // does not implement it makes the cast throw, unlike the enumerator, which skips such
            // nodes.
            if (child != null)
                itcPlcChild = ((ITcHierarchyNode)child).SysManTreeItem;
            else
                throw new ArgumentOutOfRangeException("index", index, "Index out of range (1...ChildCount)!");
            
            return itcPlcChild;
        }

        /// <summary>
        /// Not supported by PlcProject.
        /// </summary>
        /// <param name="nInOut">param not supported</param>
        /// <param name="n">Param not supported</param>
        public TCatSysManagerLib.ITcSmTreeItem get_Var(int nInOut, int n)
        {
            throw new NotSupportedException("Plc Project doesn't own the variables!");
        }

        /// <summary>
        /// Not supported by PlcProject.
        /// </summary>
        /// <param name="nInOut">param not supported</param>
        public int get_VarCount(int nInOut)
        {
            return 0;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="childName">param not supported</param>
        /// <param name="newSubType">param not supported</param>
        /// <param name="bAggressive">param not supported</param>
        /// <param name="vInfo">param not supported</param>
        public TCatSysManagerLib.ITcSmTreeItem2 ChangeChildSubType(string childName, int newSubType, bool bAggressive, object vInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>Gets the number of directly child objects.</summary>
        public int ChildCount
        {
            get
            {
                if (!IsConnected)
                    return 0;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    int count = 0;

                    // Counts every sibling, including nodes that the enumerator skips.
                    HierarchyNode child = this.hierarchyNode.FirstChild;
                    while (child != null)
                    {
                        count++;
                        child = child.NextSibling;
                    }

                    return count;
                }
            }
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="resourceIdx"></param>
        public void ClaimResources(int resourceIdx)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets/Sets the comment of this project item.
        /// Not supported
        /// </summary>
        public string Comment
        {
            get
            {
                if (!IsConnected)
                    return string.Empty;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return string.Empty;
                }
            }

            set
            {
                if (!IsConnected)
                    throw new DanglingAdapterException();

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>Not Implemented</summary>
        /// <param name="pItem">not supported</param>
        /// <param name="bRecursive">not supported</param>
        public int CompareItem(TCatSysManagerLib.ITcSmTreeItem pItem, bool bRecursive)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                throw new NotImplementedException();
            }
        }


        /// <summary>Takes an XML structure to produce items. Is used to load plc project files in project manager.</summary>
        public void ConsumeXml(string xml)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                OnConsumeXml(xml);
            }
        }

        /// <summary>
        /// Called if the ConsumeXml method is invoked and implements the real behavior!
        /// </summary>
        private void OnConsumeXml(string xml)
        {
            try
            {
                List<Exception> errors = new List<Exception>();
                bool bSuccess = false;

                using (System.IO.StringReader strReader = new System.IO.StringReader(xml))
                {
                    // The whole string is parsed before any consuming begins. Malformed XML
                    // therefore throws from here before the item is touched, and that exception is
                    // not added to the error list.
                    XPathDocument doc = new XPathDocument(strReader);
                    try
                    {
                        // Exceptions thrown while consuming are collected rather than allowed to
                        // escape at once, so they take the same reporting path as the errors that
                        // the consumers add to the list themselves.
                        bSuccess = OnTcConsumeXml(doc, errors);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex);
                    }
                }

                // Several collected errors are wrapped into one collection exception so the caller
                // sees them all. A single error is rethrown as it is, so its original type is
                // kept.
                if (errors.Count > 1)
                {
                    XmlAutomationCollectionException colEx = new XmlAutomationCollectionException(errors, typeof(TCatSysManagerLib.ITcSmTreeItem), "ConsumeXml");
                    throw colEx;
                }
                else if (errors.Count == 1)
                {
                    throw errors[0];
                }

                // This check runs only when no error was collected. A false result means no part
                // of the XML changed this item, and that is reported together with the path and
                // the XML text.
                if (!bSuccess) // Consuming of single items (from child classes) return false if itemtype does not match
                {
                    XmlAutomationException ex = new XmlAutomationException(
                        String.Format(Automation.Properties.Resources.ERROR_AUTOMATION_CannotConsumeTheSpecifiedXml_PathName, PathName, xml)
                        );
                    ex.SetXml(xml);
                    throw ex;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>Called by OnConsumeXml and applies the default tree item definitions.</summary>
        protected virtual bool OnTcConsumeXml(XPathDocument doc, IList<Exception> errors)
        {
            bool bRet = false;

            if (doc == null)
                throw new ArgumentNullException("doc");
            if (errors == null)
                throw new ArgumentNullException("errors");

            /*******************************************************
             * DEFAULT TREE ITEM DEFINITIONS
             *******************************************************/

            XPathNavigator xpRoot = doc.CreateNavigator();

            XPathNavigator xpCursor = xpRoot.SelectSingleNode("TreeItem/ItemName");
            if (xpCursor != null)
            {
                string itemname = xpCursor.Value;

                try
                {
                    // The name is only written when it differs in an ordinal, case-sensitive
                    // comparison. An unchanged name therefore does not rename the item and does
                    // not count as a change.
                    if (String.Compare(this.Name, itemname) != 0)
                    {
                        this.Name = itemname;
                        // A rename failure is recorded as an error, and the custom and
                        // VSProperties sections are still processed afterwards.
                        bRet |= true;
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }
            }

            // The custom section is read only when a derived class supplies XmlDefRoot. Its path
            // is built as TreeItem/<root>, the same element that OnProduceXml writes.
            string defXP = GetXPathDefNode();
            if (!String.IsNullOrEmpty(defXP))
            {
                xpCursor = xpRoot.SelectSingleNode(defXP);
                if (xpCursor != null)
                {
                    // Call custom methods from child classes
                    bRet |= OnConsumeCustomXml(doc, xpCursor, errors);
                }
            }

            // Reads back the VSProperties element written by OnProduceXml. By default nothing is
            // consumed, because OnConsumeVsProperties returns false.
            xpCursor = xpRoot.SelectSingleNode("TreeItem/VSProperties");
            if (xpCursor != null)
            {
                bRet |= OnConsumeVsProperties(doc, xpCursor, errors);
            }

            return bRet;
        }

        protected virtual bool OnConsumeVsProperties(XPathDocument doc, XPathNavigator cursor, IList<Exception> errors)
        {
            return false;
        }

        /// <summary>
        /// Returns the xpath for custom TreeItem definitions.
        /// </summary>
        private string GetXPathDefNode()
        {
            string sXPath = XmlDefRoot;
            // Example: XmlDefRoot "Plc" gives the path "TreeItem/Plc". A null or empty root gives
            // null, and callers then skip the custom section.
            if (!String.IsNullOrEmpty(sXPath))
                // Builds an Path (XPath)
                return string.Join("/", new string[] { "TreeItem", XmlDefRoot });
            else
                return null;
        }

        /// <summary>
        /// Returns the xpath root token for custom node definitions.
        /// </summary>
        protected virtual string XmlDefRoot
        {
            get 
            {
                AutomationException ex = new AutomationException(String.Format("TreeItem Type '{0}' not supported!", this.ItemType), (int)TcAutomationErrors.AUTOMATION_E_NOTSUPPORTED);
                return null;
            }
        }

        /// <summary>
        /// Selects the node in the document that represent the custom
        /// tree item definitions.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>An XPathNavigator that points to the root node.</returns>
        protected XPathNavigator SelectXmlDefNode(XPathDocument doc)
        {
            XPathNavigator nav = doc.CreateNavigator();
            if (!String.IsNullOrEmpty(GetXPathDefNode())) return nav.SelectSingleNode(GetXPathDefNode());
            else return null;
        }

        /// <summary>
        /// Is called internally after processing the default Xml definitions.
        /// Used to parse custom node definitions.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        /// <param name="errors"></param>
        public bool OnConsumeCustomXml(XPathDocument doc, string root, IList<Exception> errors)
        {
            bool bRet = false;

            XPathNavigator defNode = null;
            // An empty root falls back to the default definition node. Any other value is used as
            // an XPath from the document root.
            if (string.IsNullOrEmpty(root))
            {
                defNode = SelectXmlDefNode(doc);
            }
            else
            {
                XPathNavigator nav = doc.CreateNavigator();
                defNode = nav.SelectSingleNode(root);
            }
            // When no definition node is found, the result stays false and the overload below,
            // which throws, is never called.
            if (defNode != null) // no additional xml definition
                bRet = OnConsumeCustomXml(doc, defNode, errors);

            return bRet;
        }

        /// <summary>
        /// Is called internally after processing the default Xml definitions.
        /// Used to parse custom node definitions.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="def"></param>
        /// <param name="errors"></param>
        public virtual bool OnConsumeCustomXml(XPathDocument doc, XPathNavigator def, IList<Exception> errors)
        {
            // The base class has no custom definitions to apply. Derived classes that return a
            // non-null XmlDefRoot must override this method, because OnTcConsumeXml calls it
            // whenever the custom node is present.
            throw new NotImplementedException();
        }


        /// <summary>Creates a new child item.</summary>
        public TCatSysManagerLib.ITcSmTreeItem CreateChild(string childName, int subType, string 
            previousSiblingChildName, object vInfo)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation("ChildName: {0}, SubType: {1}, Previous: {2}", childName, subType, previousSiblingChildName))
                {
                    try
                    {
                        HierarchyNode previousSibling = null;
                        // A null or empty sibling name means there is no insertion point. The
                        // lookup result may also be null when no such sibling exists.
                        if (previousSiblingChildName != null && previousSiblingChildName != string.Empty)
                        {
                            previousSibling = PathResolver.FindChild(this.hierarchyNode, previousSiblingChildName);
                        }

                        return OnTcCreateChild(childName, subType, previousSibling, vInfo);
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including NotImplementedException from the base class,
                        // reaches the client wrapped as an AutomationException naming CreateChild.
                        AutomationException exAuto = new AutomationException(typeof(TCatSysManagerLib.ITcSmTreeItem), "CreateChild", ex);
                        throw exAuto;
                    }
                }
            }
        }

        /// <summary>Called by CreateChild</summary>
        /// <param name="childName"></param>
        /// <param name="subType"></param>
        /// <param name="previousSibling"></param>
        /// <param name="vInfo"></param>
        protected virtual TCatSysManagerLib.ITcSmTreeItem OnTcCreateChild(string childName, int subType, HierarchyNode previousSibling, object vInfo)
        {
            ITcHierarchyNode treeItemAdapter = this.hierarchyNode as ITcHierarchyNode;
            if (treeItemAdapter != null)
            {
                throw new NotImplementedException();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes a child by its name.
        /// </summary>
        public void DeleteChild(string childName)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        OnTcRemoveChild(childName);
                    }
                    catch (Exception ex)
                    {
                        AutomationException exAuto = new AutomationException(typeof(TCatSysManagerLib.ITcSmTreeItem), "DeleteChild", ex);
                        throw exAuto;
                    }
                }
            }
        }

        /// <summary>Called if DeleteChild is invoked.</summary>
        protected virtual void OnTcRemoveChild(string childName)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            HierarchyNode hierNode = PathResolver.FindChild(hierarchyNode, childName);
            if (hierNode != null)
            {
                // Remove(true) is passed through to the hierarchy node. A name that does not
                // resolve raises ArgumentException, which DeleteChild then wraps.
                hierNode.Remove(true);
            }
            else
            {
                throw new ArgumentException(string.Format("Child '{0}' is not found on node '{1}'. Cannot delete!", childName, this.PathName), "childName");
            }
        }

        public TCatSysManagerLib.DISABLED_STATE Disabled
        {
            get
            {
                if (!IsConnected)
                    return TCatSysManagerLib.DISABLED_STATE.SMDS_NOT_DISABLED;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return OnGetDisabledState();
                }
            }
            set
            {
                if (!IsConnected)
                    throw new DanglingAdapterException();

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    OnSetDisabledState(value);
                }
            }
        }

        protected virtual void OnSetDisabledState(TCatSysManagerLib.DISABLED_STATE state)
        { 
            throw new NotSupportedException();
        }
        protected virtual TCatSysManagerLib.DISABLED_STATE OnGetDisabledState()
        {
            return TCatSysManagerLib.DISABLED_STATE.SMDS_NOT_DISABLED;
        }


        /// <summary>
        /// Exports the specified child object to an zip file.
        /// This is equivalent to the popup menu item on the tree
        /// node.
        /// </summary>
        /// <param name="childName">The name of the child to export. child names separated by ';' can be given here.</param>
        /// <param name="fileName">Archive compressed output filename.</param>
        public void ExportChild(string childName, string fileName)
        {
            // The file name is checked before the connection, so an empty name reports a file name
            // error even when the adapter is disconnected.
            if (String.IsNullOrWhiteSpace(fileName))
                throw new AutomationException(
                    Automation.Properties.Resources.ERROR_AUTOMATION_FileNameNotSpecified, VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportChild");

            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        string fileExt = System.IO.Path.GetExtension(fileName);
                        // Only a .zip extension, compared without regard to case, is accepted. Any
                        // other extension is rejected before anything is written.
                        if (System.String.Compare(".zip", fileExt, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            OnExportZip(childName, fileName, ArchiveSelectionMode.None);
                        }
                        else
                        {
                            throw new AutomationException(
                                string.Format(Automation.Properties.Resources.ERROR_AUTOMATION_CannotExportChild_FilenameNotAZip_Filename, fileName), VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportChild");
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>Gets an enumerator object</summary>
        /// <returns>Returns an IEnumerable of child ITcSysTreeItem objects</returns>
        public IEnumerator GetEnumerator()
        {
            return getEnumerator();
        }

        /// <summary>
        /// The loop starts only when enumeration begins, so the connection check and the scope
        /// apply at the first MoveNext, not when GetEnumerator is called. The scope stays open
        /// until the enumeration finishes or the enumerator is disposed.
        /// </summary>
        private IEnumerator getEnumerator()
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(hierarchyNode.ProjectMgr.Site))
            {
                HierarchyNode firstChild = hierarchyNode.FirstChild;
                for (HierarchyNode child = firstChild; child != null; child = child.NextSibling)
                {
                    // Children that are not ITcHierarchyNode, or whose tree item is null, are
                    // skipped. The number of yielded items can therefore be less than ChildCount.
                    ITcHierarchyNode sysManHierarchy = child as ITcHierarchyNode;
                    if (sysManHierarchy != null)
                    {
                        TCatSysManagerLib.ITcSmTreeItem4 tcTemp = sysManHierarchy.SysManTreeItem;
                        if (tcTemp != null)
                            yield return tcTemp;
                    }
                    // Files are not ITcSmTreeItems
                }
            }
        }

        #endregion

        #region interface ITcXmlAutomationErrorReporter

        /// <summary>Gets the last XML deserialisation/serialisation error.</summary>
        public string GetLastXmlError()
        {
            return this.tcXmlError;
        }

        #endregion

        /// <summary>
        /// Imports a child from a file.
        /// </summary>
        /// <param name="fileName">Full path name to the file.</param>
        /// <param name="previousSiblingChildName">Name of the child node after which the new node is inserted.</param>
        /// <param name="bReconnect">Connect to an older definition? NOT USED.</param>
        /// <param name="childName">Name of the new child node.</param>
        /// <returns>An ITcSmTreeItem which represent the new node (or the nodes).</returns>
        public TCatSysManagerLib.ITcSmTreeItem ImportChild(string fileName, string previousSiblingChildName, bool bReconnect, string childName)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        HierarchyNode previousSibling = null;
                        // A missing sibling resolves to null and is handed on as null, just like
                        // an empty name.
                        if (previousSiblingChildName != null && previousSiblingChildName != string.Empty)
                            previousSibling = PathResolver.FindChild(this.hierarchyNode, previousSiblingChildName);

                        return OnTcImportChild(fileName, previousSibling, bReconnect, childName);
                    }
                    catch (Exception ex)
                    {
                        AutomationException exAuto = new AutomationException(typeof(TCatSysManagerLib.ITcSmTreeItem), "ImportChild", ex);
                        throw exAuto;
                    }
                }
            }
        }

        #region Archive export and import

        /// <summary>Exports a given collection of child objects into an ZIP compressed file.</summary>
        protected virtual void OnExportZip(IEnumerable<Microsoft.VisualStudio.Project.HierarchyNode> selection, string fileName, ArchiveSelectionMode selectionMode)
        {
            throw new NotImplementedException();
        }

        /// <summary>Exports a given collection of child objects into an ZIP compressed file.</summary>
        private void OnExportZip(string selectionSpecifier, string fileName, ArchiveSelectionMode selectionMode)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            // The target folder must already exist, because the export does not create it.
            string dirName = System.IO.Path.GetDirectoryName(fileName);
            if (!System.IO.Directory.Exists(dirName))
            {
                throw new AutomationException(String.Format(Automation.Properties.Resources.ERROR_AUTOMATION_DirectoryDoesNotExist_CannotExport_Folder,dirName), 
                    VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportChild");
            }

            List<Microsoft.VisualStudio.Project.HierarchyNode> selection = new List<HierarchyNode>();
            List<Exception> colErrors = new List<Exception>();
            if (!String.IsNullOrEmpty(selectionSpecifier))
            {
                // Names are separated by ';'. Example: "A;B" exports children A and B. Every name
                // is resolved first, and any unresolved name aborts the export before anything is
                // written.
                string[] childSelection = selectionSpecifier.Split(';');

                // Find recurse through tree
                foreach (string s in childSelection)
                {
                    HierarchyNode childNode = PathResolver.FindChild(this.hierarchyNode, s);
                    if (childNode != null)
                        selection.Add(childNode);
                    else
                        colErrors.Add(new ArgumentException(String.Format(Automation.Properties.Resources.ERROR_AUTOMATION_CannotExportZipArchive_SelectionNotFound_Path, s)));
                }
            }
            else if (selectionSpecifier == null || selectionSpecifier == string.Empty)
            {
                // Add itself to selection!
                selection.Add(hierarchyNode);
            }

            // Error process
            if (colErrors.Count > 0)
            {
                XmlAutomationCollectionException colEx = new XmlAutomationCollectionException(colErrors, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportChild");
                throw colEx;
            }

            if (selection.Count > 0)
            {
                // The list is handed over read-only, so overrides cannot change the selection.
                OnExportZip(selection.AsReadOnly(), fileName, selectionMode);
            }
            else
            {
                throw new ArgumentException(Automation.Properties.Resources.ERROR_AUTOMATION_CannotExportChild_NoSelectedOrNoChild, selectionSpecifier);
            }
        }

        /// <summary>Gets data for the main import routine.</summary>
        /// <returns>An treecollection adapter that represents the new tree item.</returns>
        /// <remarks>
        /// This is the default implementation that does nothing. Derived classes overwrite it if they have data to import.
        /// </remarks>
        protected virtual TCatSysManagerLib.ITcTreeItemCollection
          OnImportArchive(string bstrFile, ArchiveImportMode mode, string bstrBefore, object vInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>Gets data for the main export process</summary>
        protected virtual void OnExportArchive(string file, TCatSysManagerLib.ITcTreeItemCollection childSelection, object vInfo)
        {
            List<Microsoft.VisualStudio.Project.HierarchyNode> selection = new List<HierarchyNode>();
            if (childSelection == null)
            {
                TreeItemCollection c = new TreeItemCollection();
                c.Add(this);
                childSelection = c;
            }

            // Collect child node branch 
            foreach (TcTreeItemAdapter c in childSelection)
            {
                if (c == this || c.Parent == this)
                {
                    selection.Add(c.hierarchyNode);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("items", String.Format("Node '{0}' is not a child node of '{1}'. Cannot import into archive!", c.PathName, this.PathName));
                }
            }

            ArchiveSelectionMode mode;
            // The parse result is ignored. When parsing fails, the mode keeps whatever value
            // TryParseSelectionMode assigned to it.
            ArchiveModeParser.TryParseSelectionMode(vInfo, out mode);

            OnExportZip(selection.AsReadOnly(), file, mode);
        }

        /// <summary>Gets data for OnImportArchive and adds new node(s) after previousSibling to the link container list.</summary>
        /// <param name="fileName"></param>
        /// <param name="previousSibling">A hierarchy node, that represents the new node(s).</param>
        /// <param name="bReconnect"></param>
        /// <param name="childName"></param>
        /// <returns>An *new* tree item adapter.</returns>
        protected virtual TCatSysManagerLib.ITcSmTreeItem3 
            OnTcImportChild(string fileName, HierarchyNode previousSibling, bool bReconnect, string childName)
        {
            throw new NotImplementedException();
        }

        #endregion  




        #region ITcSmTreeItem3 Member

        /// <summary>Gets or sets a super defined sub type of a tree item.</summary>
        public int ItemSubType
        {
            get 
            {
                // The sub type is cached from the constructor, so it can still be read when
                // disconnected.
                if (!IsConnected)
                    return tcItemSubType;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return tcItemSubType;
                }
            }
            set
            {
                if (!IsConnected)
                    throw new DanglingAdapterException();

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    try
                    {
                        OnTcSetItemSubType(value);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>Called if the ItemSubType property-setter is invoked and implements the real behavior!</summary>
        /// <param name="subType"></param>
        protected virtual void OnTcSetItemSubType(int subType)
        {
            throw new NotSupportedException();
        }


        /// <summary>Gets the SuperDefined item type name</summary>
        public string ItemSubTypeName
        {
            get 
            {
                return tcSubTypeName;
            }
        }


        /// <summary>Gets the context type.</summary>
        public int ItemType
        {
            // Returns the item type cached in the constructor as an int.
            get { return (int) tcItemType; } // Is the same!
        }


        /// <summary>Searches for a child item by its name.
        /// Throws an exception, if the child could not be found.</summary>
        public TCatSysManagerLib.ITcSmTreeItem LookupChild(string childName)
        {
            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                try
                {
                    // A name that does not resolve and a node of the wrong type both raise
                    // AutomationException with AUTOMATION_E_INVALIDARG.
                    HierarchyNode child = PathResolver.FindChild(this.hierarchyNode, childName);
                    if (child != null)
                    {
                        ITcHierarchyNode acNode = child as ITcHierarchyNode;
                        if (acNode != null)
                        {
                            return acNode.SysManTreeItem;
                        }
                        else
                        {
                            throw new AutomationException(string.Format(Automation.Properties.Resources.ERROR_AUTOMATION_FoundNodeIsNo_Name_TypeName
                                , childName, typeof(ITcHierarchyNode).Name),
                                (int)TcAutomationErrors.AUTOMATION_E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "LookupChild");
                        }
                    }
                    else
                    {
                        throw new AutomationException(string.Format(Automation.Properties.Resources.ERROR_AUTOMATION_ChildNotFound_Name
                            , childName), (int)TcAutomationErrors.AUTOMATION_E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "LookupChild");
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        #endregion


        /// <summary>Used for visual studio purposes!</summary>
        public ITcHierarchyNode GetHierarchyNode()
        {
            return (this.hierarchyNode as ITcHierarchyNode);
        }
        /// <summary>Searches a the first parent object of a given type.
        /// Returns null if the parent object could not be resolved.</summary>
        public static TCatSysManagerLib.ITcSmTreeItem GetParentOfType(TCatSysManagerLib.ITcSmTreeItem child, TCatSysManagerLib.TREEITEMTYPES type)
        {
            TCatSysManagerLib.ITcSmTreeItem parent = child.Parent;

            // The search starts at the parent, so the child itself never matches. It returns null
            // when the root is reached without a match.
            while (parent != null && parent.ItemType != (int)type) {
                parent = parent.Parent;
            }

            return parent;
        }


        /// <summary>To enter custom edit property, the specific node must be a file node.
        /// Returns the first file node found from this node upwards.</summary>
        protected Microsoft.VisualStudio.Project.HierarchyNode getDocumentHierarchyNode()
        {
            HierarchyNode ret = this.hierarchyNode;
            // Walks up from this node, and the node itself is included. Returns null when no
            // ancestor is a FileNode.
            while (ret != null) {
                if (ret is FileNode)
                    return ret;
            
                ret = ret.Parent;
            }
            return ret;
        }

        #region ITcSmTreeItem7 Member

        /// <summary>
        /// Explicit implementations for ITcSmTreeItem5, 8 and 9 all return this value.
        /// ITcSmTreeItem6 and 7 return the ProjectNode instead.
        /// </summary>
        object TCatSysManagerLib.ITcSmTreeItem4.Project 
        {
            get
            {
                if (!IsConnected)
                    return null;

                using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
                {
                    return NestedProjectAO;
                }
            }
        }

        #endregion

        #region ITcSmTreeItem6 Member

        object TCatSysManagerLib.ITcSmTreeItem5.Project
        {
            get { return ((TCatSysManagerLib.ITcSmTreeItem4)this).Project; }
        }

        #endregion

        #region ITcSmTreeItem5 Member
        /// <summary>
        /// Gets the name of the current items and ensures the independance of the TreeItem language.
        /// </summary>
        public string LanguageIndependentName
        {
            get { return OnGetLanguageIndependentName(); }
        }

        protected virtual string OnGetLanguageIndependentName()
        {
            return OnTcGetName();
        }
        #endregion

        #region ITcSmTreeItem9 Member

        public virtual bool EncryptFile
        {
            get{ return false; }
            set { throw new NotImplementedException(); }
        }

        public virtual string ObjectProtectionLevel
        {
            get { return string.Empty; }
            set { throw new NotImplementedException(); }
        }

        public virtual bool SaveInOwnFile
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        public virtual bool SignFile
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region ITcSmTreeItem8 Member

        object TCatSysManagerLib.ITcSmTreeItem6.Project
        {
            get { return Project; }
        }

        #endregion

        #region ITcSmTreeItem5 Member

        /// <summary>Gets the list of child objects created by this item as collection</summary>
        public TCatSysManagerLib.ITcTreeItemCollection ChildItems
        {
            get
            {
                if (!IsConnected)
                    return null;

                // The collection is built over the iterator on every get. Each call therefore
                // reflects the current children.
                TreeItemIterator it = new TreeItemIterator(new HierarchyNodeChildIterator(hierarchyNode));
                TreeItemCollection childs = new TreeItemCollection(it);
                return childs;
            }
        }

        public TCatSysManagerLib.ITcSysManager12 SystemManager
        {
            get
            {
                IVsHierarchy hierarchy = this.RootHierarchy;
                // Null when the root hierarchy does not implement ITcSysManager12.
                TCatSysManagerLib.ITcSysManager12 sysmanager = hierarchy as TCatSysManagerLib.ITcSysManager12;
                return sysmanager;
            }
        }

        #endregion

        #region ITcSmTreeItem7 Member

        object TCatSysManagerLib.ITcSmTreeItem7.Project
        {
            get { return this.Project; }
        }

        #endregion


        #region XML VSProperty Serializer

        private const string XML_VSPROPERTY = "VSProperty";

        private const string XML_VSPROPERTY_CATEGORY = "category";

        private const string XML_VSPROPERTY_READONLY = "readonly";

        private const string XML_VSPROPERTY_NAME = "Name";

        private const string XML_VSPROPERTY_VALUE = "Value";

        protected class VsPropertyInfo
        {
            public string name;
            public string value;
            public string category;
            public bool bReadOnly;
        }

        protected static void ProduceVSProjectProperty(XmlTextWriter writer, string cat, string name, bool value, bool bReadOnly)
        {
            ProduceVSProperty(writer, cat, name, XmlConvert.ToString(value), bReadOnly);
        }

        protected static void ProduceVSProperty(XmlTextWriter writer, string cat, string name, 
            string value, bool bReadOnly)
        {
            Action<XmlTextWriter> wr = delegate(XmlTextWriter wrr)
            {
                wrr.WriteValue(value);
            };
            ProduceVSProperty(writer, cat, name, wr, bReadOnly);
        }

        protected static void ProduceVSProperty(XmlTextWriter writer, string cat, string name, XmlDocumentFragment value, bool bReadOnly)
        {
            Action<XmlTextWriter> wr = delegate(XmlTextWriter wrr)
            {
                value.WriteTo(wrr);
            };
            ProduceVSProperty(writer, cat, name, wr, bReadOnly);
        }

        protected static void ProduceVSProperty(XmlTextWriter writer, string cat, string name, Action<XmlTextWriter> valueWriter, bool bReadOnly)
        {
            writer.WriteStartElement(XML_VSPROPERTY);
            writer.WriteAttributeString(XML_VSPROPERTY_CATEGORY, cat);
            // readonly="false" is never written, and ConsumeVSProperty reads a missing attribute
            // as false, so both directions agree.
            if (bReadOnly)
            {// omit if read only == false, default
                writer.WriteAttributeString(XML_VSPROPERTY_READONLY, XmlConvert.ToString(bReadOnly));
            }
            writer.WriteElementString(XML_VSPROPERTY_NAME, name);
            writer.WriteStartElement(XML_VSPROPERTY_VALUE);

            // The value writer runs inside the Value element, so string values and XML fragments
            // share one layout.
            valueWriter(writer);

            writer.WriteEndElement(); // Value
            writer.WriteEndElement(); // VSProperty
        }

        protected static VsPropertyInfo ConsumeVSProperty(XPathNavigator vsPropertyCursor)
        {
            // Only VSProperty elements are accepted. Any other node raises a plain XmlException.
            if (vsPropertyCursor.NodeType != XPathNodeType.Element || vsPropertyCursor.Name != XML_VSPROPERTY)
                throw new XmlException();

            VsPropertyInfo vsPropertyInfo = new VsPropertyInfo();

            vsPropertyInfo.category = vsPropertyCursor.GetAttribute(XML_VSPROPERTY_CATEGORY, string.Empty);
            string sReadOnly = vsPropertyCursor.GetAttribute(XML_VSPROPERTY_READONLY, string.Empty);


            if (!String.IsNullOrEmpty(sReadOnly))
                vsPropertyInfo.bReadOnly = XmlConvert.ToBoolean(sReadOnly);
            else
                vsPropertyInfo.bReadOnly = false;

            // Name and Value children are required. A missing one makes SelectSingleNode return
            // null, and reading its Value then throws.
            vsPropertyInfo.name = vsPropertyCursor.SelectSingleNode(XML_VSPROPERTY_NAME).Value;
            vsPropertyInfo.value = vsPropertyCursor.SelectSingleNode(XML_VSPROPERTY_VALUE).Value;

            return vsPropertyInfo;
        }

        protected static List<VsPropertyInfo> ConsumeVSProperties(XPathNavigator vsPropertiesCursor)
        {
            if (vsPropertiesCursor == null)
                throw new ArgumentNullException("vsPropertiesCursor");

            List<VsPropertyInfo> lVsProperties = new List<VsPropertyInfo>();

            // Only direct VSProperty children of the given cursor are read, in document order.
            XPathNodeIterator vsPropertyNodes = vsPropertiesCursor.Select(XML_VSPROPERTY);
            foreach (XPathNavigator vsPropertyCursor in vsPropertyNodes)
            {
                VsPropertyInfo vsp = ConsumeVSProperty(vsPropertyCursor);
                lVsProperties.Add(vsp);
            }

            return lVsProperties;
        }

        #endregion
        
        /// <summary>Gets the automation object of the underlying hierarchy node.</summary>
        public object VSProjectItem
        {
            get
            {
                if (!IsConnected)
                    return null;

                return this.hierarchyNode.GetAutomationObject();
            }
        }

        #region Importing and exporting archives
        /// <summary>Imports an archive with unlnown content
        /// </summary>
        /// <param name="fileName">The archive filename.</param>
        /// <param name="mode">
        ///     <list type="">
        ///     <item>TWINCAT_REPLACE</item>
        ///     <item>TWINCAT_PREFIXNAMES</item>
        ///     <item>TWINCAT_ADDTOEXISTING</item>
        ///     </list>
        /// </param>
        /// <param name="childName">Parent name.</param>
        /// <param name="vInfo">Extensible info.</param>
        /// <returns>An ITcTreeItemCollection that contains the imported top-level items.</returns>
        public TCatSysManagerLib.ITcTreeItemCollection ImportArchive(
                                          string fileName,
                                          TCatSysManagerLib.TCARCHIVE_IMPORTMODE mode,
                                          string childName = "",
                                          object vInfo = null)
        {
            if (String.IsNullOrWhiteSpace(fileName))
                throw new AutomationException(
                    Automation.Properties.Resources.ERROR_AUTOMATION_FileNameNotSpecified, VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ImportArchive");

            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        // The mode value is cast directly to ArchiveImportMode, so the two enums
                        // must keep matching numeric values.
                        return OnImportArchive(fileName, (ArchiveImportMode)mode, childName, vInfo);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        public void ExportArchive2(
                                  string fileName,
                                  TCatSysManagerLib.ITcTreeItemCollection childItems,
                                  object vInfo = null)
        {
            if (String.IsNullOrWhiteSpace(fileName))
                throw new AutomationException(
                    Automation.Properties.Resources.ERROR_AUTOMATION_FileNameNotSpecified, VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportArchive");

            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        string fileExt = System.IO.Path.GetExtension(fileName);
                        if (System.String.Compare(".zip", fileExt, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            OnExportArchive(fileName, childItems, vInfo);
                        }
                        else
                        {
                            throw new AutomationException("Cannot import archive", VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ImportArchive");
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        public void ExportArchive(
          string fileName,
          object vInfo = null)
        {
            if (String.IsNullOrWhiteSpace(fileName))
                throw new AutomationException(
                    Automation.Properties.Resources.ERROR_AUTOMATION_FileNameNotSpecified, VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ExportArchive");

            if (!IsConnected)
                throw new DanglingAdapterException();

            using (new AutomationScope(this.hierarchyNode.ProjectMgr.Site))
            {
                using (new MethodTraceAutomation())
                {
                    try
                    {
                        string fileExt = System.IO.Path.GetExtension(fileName);
                        if (System.String.Compare(".zip", fileExt, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Exports this item alone. It goes through the same child check in
                            // OnExportArchive.
                            TreeItemCollection c = new TreeItemCollection();
                            c.Add(this);
                            OnExportArchive(fileName, c, vInfo);
                        }
                        else
                        {
                            throw new AutomationException("Cannot import archive", VSConstants.E_INVALIDARG, typeof(TCatSysManagerLib.ITcSmTreeItem), "ImportArchive");
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }
        #endregion

        #region ITcDocExport Members

        public TCatSysManagerLib.ITcDocTopicCollection DocumentationTopics
        {
            get
            {
                return OnGetDocumentationTopics();
            }
        }

        /// <summary>
        /// MSDN:
        /// This method can take a long time to execute depending on number and complexity
        /// of the tree items in your project. </summary>
        protected virtual TCatSysManagerLib.ITcDocTopicCollection OnGetDocumentationTopics()
        {
            DocTopicCollection items = new DocTopicCollection();

            return items;
        }
        #endregion

        #region ITcSmTreeItem9 Member


        object TCatSysManagerLib.ITcSmTreeItem8.Project
        {
            get { return ((TCatSysManagerLib.ITcSmTreeItem4)this).Project; }
        }

        #endregion

        #region ITcSmTreeItem9 Member


        object TCatSysManagerLib.ITcSmTreeItem9.Project
        {
            get { return ((TCatSysManagerLib.ITcSmTreeItem4)this).Project; }
        }

        #endregion


        #region TcPV - Properties

        /// <summary>Property disable for TcPV346 solutions</summary>
        bool _pvDisable = false;
        /// <summary>Property disable for TcPV346 solutions</summary>
        public bool PvDisable
        {
            get { return _pvDisable; }
            set { _pvDisable = value; }
        }
        bool _pvParameter = false;
        /// <summary>Property parameter for TcPV346 solutions</summary>
        public bool PvParameter
        {
            get { return _pvParameter; }
            set { _pvParameter = value; }
        }
        /// <summary>Property link for TcPV346 solutions</summary>
        bool _pvLink = false;
        /// <summary>Property link for TcPV346 solutions</summary>
        public bool PvLink
        {
            get { return _pvLink; }
            set { _pvLink = value; }
        }
        /// <summary>Property define for TcPV346 solutions</summary>
        bool _pvDefine = false;
        /// <summary>Property define for TcPV346 solutions</summary>
        public bool PvDefine
        {
            get { return _pvDefine; }
            set { _pvDefine = value; }
        }

        /// <summary>Property parameter values for TcPV346 solutions</summary>
        TCatSysManagerLib.TCPV_PARA_VALUES _pvsParameter = TCatSysManagerLib.TCPV_PARA_VALUES.PV_NONE;
        /// <summary>Property Parameter as string array for TcPV346 solutions</summary>
        public TCatSysManagerLib.TCPV_PARA_VALUES PvSParameter
        {
            get { return _pvsParameter; }
            set { _pvsParameter = value; }
        }
        #endregion
    }
}
