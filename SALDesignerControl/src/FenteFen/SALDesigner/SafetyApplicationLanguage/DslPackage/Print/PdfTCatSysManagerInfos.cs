using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Provides TreeItem based on ObjectId and also TreeItem ObjectId based on XmlDocument to be used.
    /// </summary>
    public class PdfTCatSysManagerInfos
    {
        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="PdfTCatSysManagerInfos"/> class.
        /// </summary>
        /// <param name="safetyProjectDocument">The <see cref="SafetyProjectDocument"/> instance.</param>
        public PdfTCatSysManagerInfos(SafetyProjectDocument safetyProjectDocument)
        {
            this.mSafetyProjectDocument = safetyProjectDocument;
            // The system-manager hierarchy is fetched once and reused for all tree-item lookups.
            this.mTCatSysManager = safetyProjectDocument.SafetyProjectNode.GetSysManagerHierarchy();
            this.mTscEdit = this.mSafetyProjectDocument.TscEdit;

            // Clear runs while the fields are still null, so the dictionaries below always start
            // empty.
            this.Clear();
            this.mXmlDocumentToObjectIdPrintInfo = new Dictionary<int, XmlDocument>();
            this.mObjectIdToTreeItemPrintInfo = new Dictionary<int, ITcSmTreeItem>();
            this.mTcVariableToXmlDocumentPrintInfo = new Dictionary<ITcVariable, XmlDocument>();

            // Fallback name: the folder two levels above the project node's folder. It is used
            // when GetMkDocument fails below.
            this.SlnFileName = Directory.GetParent(((Microsoft.VisualStudio.Project.HierarchyNode)mSafetyProjectDocument.SafetyProjectNode).Url).Parent.Parent.Name;

            string tmpSlnFileName;
            // The item id uint.MaxValue - 1 is passed to the hierarchy's GetMkDocument. Only on
            // S_OK is the fallback replaced with that file name without its extension.
            if (((IVsProject)mTCatSysManager).GetMkDocument(uint.MaxValue - 1, out tmpSlnFileName) == VSConstants.S_OK)
            {
                this.SlnFileName = Path.GetFileNameWithoutExtension(tmpSlnFileName);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the SLN file name.
        /// </summary>
        /// <value>The SLN file name.</value>
        public string SlnFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Exposing the setter lets a caller replace the cache. A null value makes later lookups
        /// throw, which their catch blocks then swallow.
        /// </summary>
        public Dictionary<int, ITcSmTreeItem> ObjectIdToTreeItemPrintInfo
        {
            get { return mObjectIdToTreeItemPrintInfo; }
            set { mObjectIdToTreeItemPrintInfo = value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// A dictionary holding the ObjectId and XmlDocument information.
        /// </summary>
        private Dictionary<int, XmlDocument> mXmlDocumentToObjectIdPrintInfo;

        /// <summary>
        /// A dictionary holding the ObjectId and TreeItem information.
        /// </summary>
        private Dictionary<int, ITcSmTreeItem> mObjectIdToTreeItemPrintInfo;

        /// <summary>
        /// A dictionary holding TcVariable and XmlDocument information.
        /// </summary>
        private Dictionary<ITcVariable, XmlDocument> mTcVariableToXmlDocumentPrintInfo;

        /// <summary>
        /// The SafetyDocument instance.
        /// </summary>
        private SafetyProjectDocument mSafetyProjectDocument = null;

        /// <summary>
        /// The TcSysManager instance.
        /// </summary>
        private ITcSysManager5 mTCatSysManager = null;

        /// <summary>
        /// The TSC edit instance.
        /// </summary>
        private TargetSystemConfigHSafetyPLC mTscEdit = null;
        #endregion

        #region Clear
        /// <summary>
        /// Clears the <see cref="PdfTCatSysManagerInfos"/> instance.
        /// </summary>
        private void Clear()
        {
            if (this.mXmlDocumentToObjectIdPrintInfo != null)
            {
                this.mXmlDocumentToObjectIdPrintInfo.Clear();
                this.mXmlDocumentToObjectIdPrintInfo = null;
            }

            if (this.mObjectIdToTreeItemPrintInfo != null)
            {
                this.mObjectIdToTreeItemPrintInfo.Clear();
                this.mObjectIdToTreeItemPrintInfo = null;
            }

            if (this.mTcVariableToXmlDocumentPrintInfo != null)
            {
                this.mTcVariableToXmlDocumentPrintInfo.Clear();
                this.mTcVariableToXmlDocumentPrintInfo = null;
            }
        }
        #endregion

        #region GetTreeItemByObjectId
        /// <summary>
        /// Gets the ITcSmTreeItem by object id from <see cref="PdfTCatSysManagerInfos"/>.
        /// Add ITcSmTreeItem to dictionary for better perfomance.
        /// </summary>
        /// <param name="objectId">Object id as key to get ITcSmTreeItem.</param>
        /// <returns>ITcSmTreeItem or null type.</returns>
        public ITcSmTreeItem GetTreeItemByObjectId(int objectId)
        {
            ITcSmTreeItem tmpTreeItem = null;

            try
            {
                // Ids of zero or below are never looked up and give null.
                if (objectId > 0)
                {
                    if (!this.mObjectIdToTreeItemPrintInfo.TryGetValue(objectId, out tmpTreeItem))
                    {
                        // A failed lookup throws before Add, so failures are not cached and are
                        // retried on the next call.
                        tmpTreeItem = this.mTCatSysManager.LookupTreeItemById(0, objectId);
                        this.mObjectIdToTreeItemPrintInfo.Add(objectId, tmpTreeItem);
                    }
                }
            }
            catch
            {
            }

            return tmpTreeItem;
        }

        /// <summary>
        /// Gets the XmlDocument by object id from <see cref="PdfTCatSysManagerInfos"/>.
        /// Add XmlDocument to dictionary for better perfomance.
        /// </summary>
        /// <param name="objectId">Object id as key to get ITcSmTreeItem.</param>
        /// <returns>XmlDocument or null type.</returns>
        private XmlDocument GetXmlDocumentByObjectId(int objectId)
        {
            XmlDocument xmlDoc = null;

            try
            {
                if (objectId > 0)
                {
                    ITcSmTreeItem tmpTreeItem = null;
                    if (!this.mObjectIdToTreeItemPrintInfo.TryGetValue(objectId, out tmpTreeItem))
                    {
                        tmpTreeItem = this.mTCatSysManager.LookupTreeItemById(0, objectId);
                        this.mObjectIdToTreeItemPrintInfo.Add(objectId, tmpTreeItem);
                    }

                    // ProduceXml is rerun on every call; only the tree item is cached, not this
                    // XML.
                    string tmpXML = tmpTreeItem.ProduceXml(true);
                    xmlDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities in the produced XML are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(tmpXML);
                }
            }
            catch
            {
            }

            return xmlDoc;
        }

        /// <summary>
        /// Gets the Parent XmlDocument by object id from <see cref="PdfTCatSysManagerInfos"/>.
        /// Add XmlDocument to dictionary for better perfomance.
        /// </summary>
        /// <param name="objectId">Object id as key to get ITcSmTreeItem.</param>
        /// <returns>XmlDocument or null type.</returns>
        private XmlDocument GetParentXmlDocumentByObjectId(int objectId)
        {
            XmlDocument xmlDoc = null;

            try
            {
                if (objectId > 0)
                {
                    ITcSmTreeItem tmpTreeItem = null;
                    if (!this.mObjectIdToTreeItemPrintInfo.TryGetValue(objectId, out tmpTreeItem))
                    {
                        tmpTreeItem = this.mTCatSysManager.LookupTreeItemById(0, objectId);
                        this.mObjectIdToTreeItemPrintInfo.Add(objectId, tmpTreeItem);
                    }

                    // The parent item's XML is used; a null Parent throws and is swallowed, giving
                    // null.
                    string tmpXML = tmpTreeItem.Parent.ProduceXml(true);
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(tmpXML);
                }
            }
            catch
            {
            }

            return xmlDoc;
        }

        /// <summary>
        /// Gets the XmlDocument by object id and with the given pdfPage type.
        /// Add XmlDocument to dictionary for better perfomance.
        /// </summary>
        /// <param name="objectId">Object id as key to get ITcSmTreeItem.</param>
        /// <param name="pdfPage">PdfPageBase instance from the inheritances to know if it's for TargetSystem or Device.</param>
        /// <returns>XmlDocument or null type.</returns>
        public XmlDocument GetXmlDocumentByObjectIdRefPdfPage(int objectId, PdfPageBase pdfPage)
        {
            XmlDocument xmlDoc = null;

            try
            {
                if (objectId > 0)
                {
                    // This cache is keyed by object id alone, so the first page type to ask
                    // decides which document is kept for that id.
                    if (!this.mXmlDocumentToObjectIdPrintInfo.TryGetValue(objectId, out xmlDoc))
                    {
                        if (pdfPage is TargetSystemPage)
                        {
                            xmlDoc = this.GetXmlDocumentByObjectId(objectId);
                        }
                        else if (pdfPage is AliasDevicePage)
                        {
                            xmlDoc = this.GetParentXmlDocumentByObjectId(objectId);
                        }
                        // A null result is cached as well: other page types, or failed loads,
                        // return null for that id from then on.
                        this.mXmlDocumentToObjectIdPrintInfo.Add(objectId, xmlDoc);
                    }
                }
            }
            catch
            {
            }

            return xmlDoc;
        }

        /// <summary>
        /// Gets the XmlDocument by ITcVariable.
        /// Add XmlDocument to dictionary for better perfomance.
        /// </summary>
        /// <param name="index">Index to access ILinkedVariable.</param>
        /// <param name="tcvariable">ITcVariable as key to get XmlDocument.</param>
        /// <returns>XmlDocument or null type.</returns>
        public XmlDocument GetXmlDocumentByTcVariable(int index, ITcVariable tcvariable)
        {
            XmlDocument xmlDoc = null;

            try
            {
                // Only documents for index 0 are cached, since index is not part of the key.
                if (index >= 0)
                {
                    if (index != 0 || !this.mTcVariableToXmlDocumentPrintInfo.TryGetValue(tcvariable, out xmlDoc))
                    {
                        string tmpXML = tcvariable.GetLinkedVariable(index).ProduceXml(true);
                        xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(tmpXML);
                        if (index == 0)
                        {
                            this.mTcVariableToXmlDocumentPrintInfo.Add(tcvariable, xmlDoc);
                        }
                    }
                }
            }
            catch
            {
            }

            return xmlDoc;
        }
        #endregion

        #region GetEtherCanParameterValuesByName
        /// <summary>
        /// Gets the parameter value for given XmlDoc and name.
        /// </summary>
        /// <param name="xmlDoc">XmlDocument instance.</param>
        /// <param name="tagName">Name as string to get parameter.</param>
        /// <returns>Parameter value as string.</returns>
        public string GetEtherCatParameterValueByName(XmlDocument xmlDoc, string tagName)
        {
            try
            {
                if (xmlDoc != null)
                {
                    // Only the first element with this tag anywhere in the document is read.
                    XmlElement tmpXmlElement = (XmlElement)xmlDoc.GetElementsByTagName(tagName).Item(0);
                    if (tmpXmlElement != null)
                    {
                        return tmpXmlElement.InnerText;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Gets the previous port value for given XmlDoc and name.
        /// </summary>
        /// <param name="xmlDoc">XmlDocument instance.</param>
        /// <param name="tagName">Name as string to get parameter.</param>
        /// <returns>Parameter value as string.</returns>
        public string GetPreviousPortValueByName(XmlDocument xmlDoc, string tagName)
        {
            try
            {
                if (xmlDoc != null)
                {
                    // The first element with this tag that carries any attribute is used;
                    // otherwise the result is an empty string, not null.
                    foreach (XmlElement tmpXmlElement in xmlDoc.GetElementsByTagName(tagName))
                    {
                        if (tmpXmlElement.HasAttributes)
                        {
                            return tmpXmlElement.InnerText;
                        }
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the parameter attribute "value" for given XmlDoc and name.
        /// </summary>
        /// <param name="xmlDoc">XmlDocument instance.</param>
        /// <param name="tagName">Name as string to get parameter.</param>
        /// <returns>Parameter value as string.</returns>
        public string GetEtherCatParameterAttributeByName(XmlDocument xmlDoc, string tagName)
        {
            try
            {
                if (xmlDoc != null)
                {
                    XmlElement tmpXmlElement = (XmlElement)xmlDoc.GetElementsByTagName(tagName).Item(0);
                    if (tmpXmlElement != null)
                    {
                        // GetAttribute returns an empty string when "Value" is absent, and null is
                        // returned only when the tag is missing.
                        return tmpXmlElement.GetAttribute("Value");
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        #endregion
    }
}
