/*
 * Adapts a safety alias device node in the project hierarchy to the TwinCAT automation tree item
 * interface, exposing it to COM through ITcSmTreeItem3 with the alias device item type. Child
 * import and creation go straight to the base adapter. The item adds no custom XML of its own.
 */
namespace Privalix.SALDesigner.Automation
{
    using EnvDTE;
    using TCatSysManagerLib;
    using global::TwinCAT.XAE.Automation;
    using Microsoft.VisualStudio.Project;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.XPath;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITcSmTreeItem3))]
    public class SafetyTreeItemAliasAdapter : TcSafTreeItemAdapter
    {
        internal SafetyTreeItemAliasAdapter(HierarchyNode hierarchy, int subType)
            : base(hierarchy, TREEITEMTYPES.TREEITEMTYPE_SAF_ALIASDEV, subType, "Safety Alias Device")
        {
        }

        /// <summary>
        /// The alias device definition root name; the group and project adapters each return a
        /// different name.
        /// </summary>
        protected override string XmlDefRoot
        {
            get
            {
                return "SafetyAliasDeviceDef";
            }
        }

        protected override ITcSmTreeItem3 OnTcImportChild(string fileName, HierarchyNode previousSibling, bool bReconnect, string childName)
        {
            return base.OnTcImportChild(fileName, previousSibling, bReconnect, childName);
        }

        protected override ITcSmTreeItem OnTcCreateChild(string childName, int subType, HierarchyNode previousSibling, object vInfo)
        {
            return base.OnTcCreateChild(childName, subType, previousSibling, vInfo);
        }

        /// <summary>
        /// Writes nothing, so no custom section is produced for an alias device, whether or not
        /// recursive is set.
        /// </summary>
        public override void OnProduceCustomXml(bool recursive, XmlTextWriter writer)
        {
        }
        
        /// <summary>
        /// Ignores the document and leaves errors untouched, so false comes back for any input.
        /// </summary>
        public override bool OnConsumeCustomXml(XPathDocument doc, XPathNavigator defElementCursor, IList<Exception> errors)
        {
            return false;
        }
    }
}
