/*
 * Keeps a list of multi-setting records, each describing one target (id, target system, alias
 * device settings, function block parameters and a comment), reads them from and writes them to
 * the .sms XML format, and turns each record into a target system configuration. A file is checked
 * with TryLoadCoreSettings, parsed by Load, bound to its project file node by Initialize and later
 * re-read by Reload, while saving is delegated to MultiSettingHandler. Export writes a fill-in
 * template built from the first record and the current project, and Import accepts a file only
 * when its CRC attributes match that project. Records with Id 1 are handled apart from ids above 1
 * throughout.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml;

using TwinCAT.Ads;
using TCatSysManagerLib;
using System.Xml.XPath;

using Microsoft.Win32;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization;
using SafetyApplicationLanguage = FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public class MultiSetting : ICloneable, IDisposable
    {
        /// <summary>
        /// File name, name with extension and bare extension of the multi-setting document.
        /// </summary>
        public static readonly string FILE_NAME             = "Multi Setting";
        public static readonly string FILE_NAME_EXTENSION   = "Multi Setting.sms";
        public static readonly string FILE_EXTENSION        = ".sms";

        /// <summary>
        /// Element and attribute names of the .sms format, shared by the readers (Load,
        /// TryLoadVersion, ValidateImportData) and the writers (WriteXmlRootContent,
        /// ToXmlTemplate); renaming one makes that field unreadable in files written earlier.
        /// </summary>
        public static readonly string XML_ROOT              = "MultiSetting";
        public static readonly string XML_VERSION           = "Version";
        public static readonly string XML_PROJECTCRC        = "ProjectCrc";
        public static readonly string XML_CRC               = "Crc";
        public static readonly string XML_PROJECTDATA       = "ProjectData";
        public static readonly string XML_ID                = "Id";
        public static readonly string XML_TARGETSYSTEM      = "TargetSystem";
        public static readonly string XML_SAFETYALIASDEVICE = "SafetyAliasDevice";
        public static readonly string XML_SUBTYPE           = "SubType";
        public static readonly string XML_DISPLAYNAME       = "DisplayName";
        public static readonly string XML_NAME              = "Name";
        public static readonly string XML_SDSID             = "SdsId";
        public static readonly string XML_OBJECTID          = "ObjectId";
        public static readonly string XML_SAFEADDRESS       = "SafeAddress";
        public static readonly string XML_WATCHDOG          = "Watchdog";
        public static readonly string XML_COMMENT           = "Comment";
        public const string XML_CUSTOMFSOECONNECTIONGUID    = "CustomFSoEConnectionId";
        public static readonly string XML_SAFEPARAMETER     = "SafeParameter";
        public static readonly string XML_VALUE             = "Value";
        public static readonly string XML_APPLICATION       = "Application";
        public static readonly string XML_PARAMTER          = "Parameter";
        public static readonly string XML_FB                = "Fb";
        public static readonly string XML_FBPARAMTER        = "FbParameter";
        public static readonly string XML_APPLICATIONID     = "ApplicationId";
        public static readonly string XML_FBID              = "FbId";
        public static readonly string XML_PORTID            = "PortId";

        /// <summary>
        /// Dialog filter used by both Import and Export, so only .sms files are offered.
        /// </summary>
        private static readonly string DEFAULT_MULTISETTING_FILTER = "Safety Multi Setting (*.sms) | *.sms";

        /// <summary>
        /// True when the file was read in an older format than the one written; e.g. a file loaded
        /// as 1.1 against VersionWriting 1.2 gives true, 1.2 against 1.2 gives false.
        /// </summary>
        internal virtual bool IsUpgradeNecessary { get { return VersionWriting > VersionLoaded; } }

        /// <summary>
        /// The bound file node is not stored itself; only its hierarchy item id and owning project
        /// node are kept, and SafetyFileNode resolves the node from them on each access.
        /// </summary>
        private uint mItemId;
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Guards the call order Load, then Initialize, then Reload. Loaded is the first enum
        /// member and therefore also the value this field has on a new instance.
        /// </summary>
        private MultiSettingCreationState mCreationState;
        public MultiSettingHandler MultiSettingHandler { get; protected set; }
        /// <summary>
        /// Resolves the bound file node through NodeFromItemId; yields null when no project node is
        /// known or the item is not a SafetyFileNode. Setting null resets the id to 0 and forgets
        /// the project node.
        /// </summary>
        public SafetyFileNode SafetyFileNode
        {
            get
            {
                SafetyFileNode sfn = null;
                if (mSafetyProjectNode != null)
                {
                    sfn = mSafetyProjectNode.NodeFromItemId(mItemId) as SafetyFileNode;
                }

                return sfn;
            }
            protected set
            {
                if (value != null)
                {
                    mItemId = value.ID;
                    // A project manager that is not a SafetyProjectNode leaves mSafetyProjectNode
                    // null, after which the getter returns null.
                    mSafetyProjectNode = value.ProjectMgr as SafetyProjectNode;
                }
                else
                {
                    mItemId = 0;
                    mSafetyProjectNode = null;
                }
            }
        }
        /// <summary>
        /// Asks the bound file node's document manager for the document data registered for it;
        /// null when there is no manager or the data is of another type. SafetyFileNode is
        /// dereferenced directly, so the instance has to be bound through Initialize first.
        /// </summary>
        public MultiSettingDocData MultiSettingDocData
        {
            get
            {
                DocumentManager manager = this.SafetyFileNode.GetDocumentManager();
                if (manager == null)
                {
                    // error unknown; manager is null, nodein an invalid state
                    return null;
                }

                uint pos_ind;
                bool o, l, r;
                IVsPersistDocData dat;
                // Only the document data is used; the open, dirty and opened-by-us flags and the
                // cookie are discarded.
                manager.GetDocInfo(out o, out l, out r, out pos_ind, out dat);
                return dat as MultiSettingDocData;
            }
        }
        /// <summary>
        /// Finds the editor view of the open multi-setting document through the shell's window
        /// frame; every failure along the way, exceptions included, yields null, so
        /// RefrehMultiSettingView simply skips the refresh.
        /// </summary>
        private MultiSettingDocView MultiSettingDocView
        {
            get
            {
                MultiSettingDocView msdv = null;
                try
                {
                    SafetyFileNode n = SafetyFileNode;
                    if (n == null)
                    {
                        return null;
                    }

                    DocumentManager manager = n.GetDocumentManager();
                    if (manager == null)
                    {
                        return null;
                    }

                    bool isOpen, isDirty, isOpenedByUs;
                    uint docCookie;
                    IVsPersistDocData docData;
                    manager.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out docData);
                    // A document that is not open, or that was not opened through this node's
                    // manager, has no view to return.
                    if (docData == null || !isOpenedByUs)
                    {
                        return null;
                    }

                    IVsUIShellOpenDocument openDoc = n.ProjectMgr.Site.GetService(typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
                    if (openDoc == null)
                    {
                        return null;
                    }

                    //get frame, if simple IVsUIShellOpenDocument.IsDocumentOpen(...) is used
                    //the return may be E_NOTIMPL (0x80004001) if the document is not open, since surrogate calls to IsDocumentOpen are not supported
                    Guid rguidLogicalView = Guid.Empty;
                    IVsUIHierarchy outHierarchy;
                    uint[] pitemid = new uint[1];
                    IVsWindowFrame frame;
                    int open;

                    // An empty logical view guid matches any view; the frame is only filled when
                    // the document is open, so both the HRESULT and the frame are checked.
                    if (ErrorHandler.Succeeded(openDoc.IsDocumentOpen((IVsUIHierarchy)n.ProjectMgr, n.ID, n.Url, ref rguidLogicalView, 0, out outHierarchy, pitemid, out frame, out open))
                        && frame != null)
                    {
                        try
                        {
                            object docView;
                            // VSFPROPID_DocView returns the view object hosted by the frame; a
                            // view of another type turns into null through the as cast.
                            frame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);
                            msdv = docView as MultiSettingDocView;
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                    }
                }
                catch (Exception)
                {
                    //ignore
                }

                return msdv;
            }
        }
        public Version VersionLoaded { get; protected set; }
        /// <summary>
        /// Format version stamped on everything this class writes; readers also accept 1.0 and 1.1.
        /// </summary>
        public static Version VersionWriting
        {
            get
            {
                return mVersionWriting;
            }
        }
        private static Version mVersionWriting = new System.Version("1.2");
        /// <summary>
        /// Set by Load and Reload to true when the CRC verifier rejects the document. Loading goes
        /// on either way, so callers read this flag to learn about the mismatch.
        /// </summary>
        public bool FileCrcMismatch { get; private set; }

        /// <summary>
        /// Loaded is entered at the end of Load(version, xdoc, from), Initialized by Initialize;
        /// Reload(version, xdoc) demands Initialized.
        /// </summary>
        private enum MultiSettingCreationState
        {
            Loaded,
            Initialized
        }

        /// <summary>
        /// Starts with an empty record list and takes the project node from the handler, so
        /// parsing, import and configuration building have a project before Initialize binds a file
        /// node. With a null handler the project node stays null, and the members that forward to
        /// the handler need a non-null one.
        /// </summary>
        public MultiSetting(MultiSettingHandler handler)
        {
            MultiSettingHandler = handler;

            mProjectDataList = new List<MsProjectData>();
            if (handler != null)
            {
                mSafetyProjectNode = handler.SafetyProjectNode;
            }
        }

        /// <summary>
        /// Accepts exactly 1.0, 1.1 and the major.minor of VersionWriting. Version equality also
        /// compares build and revision, so an attribute of 1.2 passes but 1.2.0 is rejected. A
        /// parseable but rejected version is still returned in fileFormatVersion.
        /// </summary>
        public static bool TryLoadCoreSettings(XmlDocument xdoc, out Version fileFormatVersion)
        {
            fileFormatVersion = new Version();

            if (!TryLoadVersion(xdoc, out fileFormatVersion))
            {
                return false;
            }

            return (fileFormatVersion == new Version("1.0")) || 
                   (fileFormatVersion == new Version("1.1")) || 
                   (fileFormatVersion == new Version(VersionWriting.Major, VersionWriting.Minor));
        }

        private static bool TryLoadVersion(XmlDocument xdoc, out Version fileFormatVersion)
        {
            bool success = false;
            fileFormatVersion = new Version();

            string xmlPath = string.Format("/{0}/@{1}", XML_ROOT, XML_VERSION);
            try
            {
                XmlAttribute attr = xdoc.SelectSingleNode(xmlPath) as XmlAttribute;
                if (attr != null)
                {
                    success = Version.TryParse(attr.Value, out fileFormatVersion);
                }
                else
                {
                    // A file without the attribute is read as 1.0; this also happens when the root
                    // element itself is missing, since the path then selects nothing.
                    fileFormatVersion = new Version("1.0");
                    success = true;
                }
            }
            catch (XPathException)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Takes the format version separately from the document, as TryLoadCoreSettings returns
        /// it. The CRC is checked first with a verifier for that version; a mismatch is reported in
        /// a message box but does not stop loading. VersionLoaded is set before parsing, and the
        /// state becomes Loaded only after InitialLoad returns.
        /// </summary>
        public void Load(Version version, XmlDocument xdoc, SafetyFileNode from)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }

            // verfiy crc
            MultiSettingXmlCrcVerifier crcVerifier = new MultiSettingXmlCrcVerifier(version);
            FileCrcMismatch = !crcVerifier.Verify(xdoc);
            if (FileCrcMismatch)
            {
                // Needs the project node taken from the handler; the message names the file given
                // in from and is only shown when a service provider is available.
                IServiceProvider site = mSafetyProjectNode.Site;

                string message = string.Format(TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_CrcMismatchMessage, from.FileName);
                if (site != null)
                {
                    MessageBoxHelper.ShowMessageBox(site, message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, DialogResult.OK);
                }
            }

            // VersionLoaded drives IsUpgradeNecessary and selects the verifier used later by
            // ValidateImportData.
            VersionLoaded = version;
            InitialLoad(xdoc);
            mCreationState = MultiSettingCreationState.Loaded;
        }

        /// <summary>
        /// Empties the record list before parsing, because the private Load overloads only append;
        /// Load and Reload therefore replace the content instead of adding to it.
        /// </summary>
        private void InitialLoad(XmlDocument xmlDoc)
        {
            if (mProjectDataList == null)
            {
                mProjectDataList = new List<MsProjectData>();
            }
            else
            {
                mProjectDataList.Clear();
            }

            this.Load(xmlDoc);
        }

        private void Load(XmlDocument xmlDoc)
        {
            // SelectSingleNode on the document with the bare root name finds the document element;
            // a document with another root leaves the list empty.
            XmlNode rootNode = xmlDoc.SelectSingleNode(XML_ROOT);
            if (rootNode == null)
            {
                return;
            }

            this.Load(rootNode);
        }

        /// <summary>
        /// Converts each ProjectData element into an MsProjectData and appends it. Elements that
        /// are missing or do not parse leave the matching field null or unset, so the writers can
        /// tell present values from absent ones.
        /// </summary>
        private void Load(XmlNode rootNode)
        {
            // Without ProjectData elements nothing is added and the list keeps what it held.
            XmlNodeList pdNodeList = rootNode.SelectNodes(XML_PROJECTDATA);
            if (pdNodeList.Count == 0)
            {
                return;
            }

            foreach (XmlNode pdNode in pdNodeList)
            {
                MsProjectData projectData = new MsProjectData();

                // id
                XmlNode idNode = pdNode.SelectSingleNode(XML_ID);
                // Ids must be positive and unique within the list built so far, otherwise a new
                // one is generated. Example: list holding 1 and 2, element Id 2 is a duplicate and
                // GenerateUniqueId returns 3. An Id element whose text is not an integer leaves Id
                // as constructed.
                if (idNode != null)
                {
                    int id;
                    if (int.TryParse(idNode.InnerText, out id))
                    {
                        // The duplicate check runs against mProjectDataList, which during
                        // Import(XmlNode) already holds the kept Id 1 records, so an imported Id 1
                        // is renumbered.
                        if (id > 0 && !mProjectDataList.Any(i => i.Id == id))
                        {
                            projectData.Id = id;
                        }
                        else
                        {
                            projectData.Id = GenerateUniqueId();
                        }
                    }
                }
                else
                {
                    projectData.Id = GenerateUniqueId();
                }

                // target system
                XmlNode TSNode = pdNode.SelectSingleNode(XML_TARGETSYSTEM);
                // Target system values that are absent or not unsigned integers stay null; an
                // empty element, as ToXmlTemplate writes it, therefore reads back as null.
                if (TSNode != null)
                {
                    MsTargetSystem mTS = new MsTargetSystem();

                    XmlNode subTypeNode = TSNode.SelectSingleNode(XML_SUBTYPE);
                    XmlNode objectIdNode = TSNode.SelectSingleNode(XML_OBJECTID);
                    XmlNode safeAddrNode = TSNode.SelectSingleNode(XML_SAFEADDRESS);

                    // subtype
                    if (subTypeNode != null && !string.IsNullOrEmpty(subTypeNode.InnerText))
                    {
                        mTS.SubType = subTypeNode.InnerText;
                    }

                    // objectid
                    mTS.ObjectId = null;
                    // uint.TryParse rejects negative and empty text, so such an ObjectId stays
                    // null.
                    uint objectId = 0;
                    if (objectIdNode != null)
                    {
                        if (uint.TryParse(objectIdNode.InnerText, out objectId))
                        {
                            mTS.ObjectId = objectId;
                        }
                    }

                    // safe address
                    mTS.SafeAddress = null;
                    uint safeAddr = 0;
                    if (safeAddrNode != null)
                    {
                        if (uint.TryParse(safeAddrNode.InnerText, out safeAddr))
                        {
                            mTS.SafeAddress = safeAddr;
                        }
                    }

                    // Customizing holds Group children with Id and Value attributes. Guid.Parse,
                    // int.Parse and the attribute indexer are used here instead of the TryParse
                    // pattern, so a malformed or incomplete group raises an exception out of Load.
                    // The writer leaves out groups valued 0 or 0x10.
                    XmlNode customizingNode = TSNode.SelectSingleNode("Customizing");
                    if (customizingNode != null)
                    {
                        mTS.CustomizedGroups = new Dictionary<Guid, int>();
                        foreach (XmlNode child in customizingNode.ChildNodes)
                        {
                            Guid guid = Guid.Parse(child.Attributes["Id"].Value);
                            int value = int.Parse(child.Attributes["Value"].Value);
                            mTS.CustomizedGroups[guid] = value;
                        }
                    }

                    projectData.TargetSystem = mTS;
                }

                // safEtyAliasDevices
                XmlNodeList saListNode = pdNode.SelectNodes(XML_SAFETYALIASDEVICE);
                // Alias device entries are later matched to project devices by SdsId; the other
                // values stay null when absent or not numeric.
                if (saListNode.Count > 0)
                {
                    List<MsSafetyAliasDevice> saList = new List<MsSafetyAliasDevice>();
                    foreach (XmlNode saNode in saListNode)
                    {
                        MsSafetyAliasDevice sa = new MsSafetyAliasDevice();

                        XmlNode sdsIdNode = saNode.SelectSingleNode(XML_SDSID);
                        XmlNode objectIdNode = saNode.SelectSingleNode(XML_OBJECTID);
                        XmlNode safeAddrNode = saNode.SelectSingleNode(XML_SAFEADDRESS);
                        XmlNode watchdognode = saNode.SelectSingleNode(XML_WATCHDOG);
                        XmlNode customFsoeConnectionGuidNode = saNode.SelectSingleNode(XML_CUSTOMFSOECONNECTIONGUID);

                        sa.SdsId = null;
                        int sdsId = 0;
                        if (sdsIdNode != null)
                        {
                            if (int.TryParse(sdsIdNode.InnerText, out sdsId))
                            {
                                sa.SdsId = sdsId;
                            }
                        }

                        // objectid
                        sa.ObjectId = null;
                        uint objectId = 0;
                        if (objectIdNode != null)
                        {
                            if (uint.TryParse(objectIdNode.InnerText, out objectId))
                            {
                                sa.ObjectId = objectId;
                            }
                        }

                        // safe address
                        sa.SafeAddress = null;
                        uint sAddr = 0;
                        if (safeAddrNode != null)
                        {
                            if (uint.TryParse(safeAddrNode.InnerText, out sAddr))
                            {
                                sa.SafeAddress = sAddr;
                            }
                        }

                        // watchdog
                        sa.Watchdog = null;
                        uint watchdog = 0;
                        if (watchdognode != null)
                        {
                            if (uint.TryParse(watchdognode.InnerText, out watchdog))
                            {
                                sa.Watchdog = watchdog;
                            }
                        }

                        // custom fsoe connection guid
                        sa.CustomFsoeConnectionGuid = null;
                        // An empty guid is treated as no custom connection, mirroring the writer,
                        // which omits empty guids.
                        if (customFsoeConnectionGuidNode != null)
                        {
                            Guid cfsoeGuid = Guid.Empty;
                            if (Guid.TryParse(customFsoeConnectionGuidNode.InnerText, out cfsoeGuid) &&
                                Guid.Empty != cfsoeGuid)
                            {
                                sa.CustomFsoeConnectionGuid = cfsoeGuid;
                            }
                        }

                        // safEtyParameters
                        XmlNodeList saParamList = saNode.SelectNodes(XML_SAFEPARAMETER);
                        // Safe parameters keep name and value as raw text; InnerText also returns
                        // the content of the CDATA sections the writer emits for string values.
                        if (saParamList.Count > 0)
                        {
                            List<MsSafeParameter> params_ = new List<MsSafeParameter>();
                            foreach (XmlNode saParamNode in saParamList)
                            {
                                MsSafeParameter param = new MsSafeParameter();
                                XmlNode nameNode = saParamNode.SelectSingleNode(XML_NAME);
                                XmlNode valueNode = saParamNode.SelectSingleNode(XML_VALUE);

                                if (nameNode != null)
                                {
                                    param.Name = nameNode.InnerText;
                                }

                                if (valueNode != null)
                                {
                                    param.Value = valueNode.InnerText;
                                }

                                params_.Add(param);
                            }

                            sa.Parameters = params_;
                        }

                        saList.Add(sa);
                    }

                    projectData.SafetyAliasDevices = saList;
                }

                // Applications
                XmlNodeList appListNode = pdNode.SelectNodes(XML_APPLICATION);
                // Applications nest Application, Fb and FbParameter elements. Function blocks are
                // read only when the application has an ApplicationId element, and parameters only
                // when the function block has an FbId element.
                if (appListNode != null && appListNode.Count > 0)
                {
                    List<MsSafetyApplication> appList = new List<MsSafetyApplication>();
                    foreach (XmlNode appNode in appListNode)
                    {
                        MsSafetyApplication app = new MsSafetyApplication();

                        XmlNode appIdNode = appNode.SelectSingleNode(XML_APPLICATIONID);
                        if (appIdNode != null)
                        {
                            Guid appId;
                            if (Guid.TryParse(appIdNode.InnerText, out appId))
                            {
                                app.ApplicationId = appId;
                            }

                            // FunctionBlocks
                            XmlNodeList fbListNode = appNode.SelectNodes(XML_FB);
                            if (fbListNode != null && fbListNode.Count > 0)
                            {
                                List<MsFunctionblock> fbList = new List<MsFunctionblock>();
                                foreach (XmlNode fbNode in fbListNode)
                                {
                                    // Each function block is created with its owning application
                                    // and each parameter with its owning function block, so the
                                    // objects form a tree.
                                    MsFunctionblock fb = new MsFunctionblock(app);

                                    XmlNode fbIdNode = fbNode.SelectSingleNode(XML_FBID);
                                    if (fbIdNode != null)
                                    {
                                        Guid fbId;
                                        if (Guid.TryParse(fbIdNode.InnerText, out fbId))
                                        {
                                            fb.FbId = fbId;
                                        }

                                        // FunctionblockParameters
                                        XmlNodeList fbParamListNode = fbNode.SelectNodes(XML_FBPARAMTER);
                                        if (fbParamListNode != null && fbParamListNode.Count > 0)
                                        {
                                            List<MsFbParameter> fbParamList = new List<MsFbParameter>();
                                            foreach (XmlNode fbParamNode in fbParamListNode)
                                            {
                                                MsFbParameter fbParam = new MsFbParameter(fb);

                                                // parameter value
                                                XmlNode valueNode = fbParamNode.SelectSingleNode(XML_VALUE);

                                                // parameter portid
                                                XmlNode portIdNode = fbParamNode.SelectSingleNode(XML_PORTID);
                                                // PortId keeps its constructed value when the
                                                // element is absent or not a guid.
                                                if (portIdNode != null)
                                                {
                                                    Guid fbPortId;
                                                    if (Guid.TryParse(portIdNode.InnerText, out fbPortId))
                                                    {
                                                        fbParam.PortId = fbPortId;
                                                    }
                                                }

                                                if (valueNode != null)
                                                {
                                                    fbParam.Value = valueNode.InnerText;
                                                }

                                                XmlNode nameNode = fbParamNode.SelectSingleNode(XML_NAME);
                                                if (nameNode != null)
                                                {
                                                    fbParam.Name = nameNode.InnerText;
                                                }

                                                fbParamList.Add(fbParam);
                                            }

                                            fb.Parameters = fbParamList;
                                            // A function block enters the list only when it has at
                                            // least one FbParameter element; blocks without
                                            // parameters are dropped.
                                            fbList.Add(fb);
                                        }
                                    }
                                }

                                // The application is added whenever it has Fb elements, even if
                                // none of its blocks was kept, in which case Fbs is an empty list;
                                // applications without Fb elements or without an ApplicationId are
                                // dropped.
                                app.Fbs = fbList;
                                appList.Add(app);
                            }
                        }
                    }

                    projectData.Applications = appList;
                }

                // Comment is reset to null unless the element exists; an empty element, as in an
                // exported template, yields an empty string.
                projectData.Comment = null;
                XmlNode commentNode = pdNode.SelectSingleNode(XML_COMMENT);
                if (commentNode != null)
                {
                    projectData.Comment = commentNode.InnerText;
                }

                mProjectDataList.Add(projectData);
            }
        }

        /// <summary>
        /// Binds the loaded instance to its file node and moves to Initialized, after which Reload
        /// is permitted. Throws when represents is null or the state is not Loaded.
        /// </summary>
        public void Initialize(SafetyFileNode represents, MultiSettingHandler handler)
        {
            if (represents == null)
            {
                throw new ArgumentNullException("represents");
            }

            if (mCreationState != MultiSettingCreationState.Loaded)
            {
                throw new Exception("MultiSetting has not loaded Multi Setting file content yet!");
            }

            SafetyFileNode = represents;
            mCreationState = MultiSettingCreationState.Initialized;
        }

        /// <summary>
        /// The save, query and edit members forward to MultiSettingHandler, passing this instance.
        /// </summary>
        public bool CanSave()
        {
            return MultiSettingHandler.CanSave(this);
        }

        public bool CanSave(string filename)
        {
            return MultiSettingHandler.CanSave(this, filename);
        }

        public void Save()
        {
            MultiSettingHandler.Save(this, true);
        }

        public void SaveAs(string filename)
        {
            MultiSettingHandler.SaveAs(this, filename, true);
        }

        /// <summary>
        /// Writes a new file for imported data; FileMode.Create creates the file or truncates an
        /// existing one.
        /// </summary>
        internal void CreateFromImportData(string filename)
        {
            // full save of the new multi-setting file
            MultiSettingHandler.SaveAs(this, filename, FileMode.Create);
        }

        public void EndEdit()
        {
            MultiSettingHandler.EndEdit(this);
        }

        /// <summary>
        /// Serializes the records into memStream through the CRC-writing XmlWriter. The end part
        /// runs even when the start part failed, so the root element is closed where possible, and
        /// the result is false if either part failed.
        /// </summary>
        public bool ToXml(MemoryStream memStream)
        {
            bool success = true;
            using (MultiSettingXmlCrcWriter xmlWriter = new MultiSettingXmlCrcWriter(memStream))
            {
                success = WriteXmlStart(xmlWriter);
                success = WriteXmlEnd(xmlWriter) && success;
                xmlWriter.Flush();
                memStream.Flush();
            }

            return success;
        }

        /// <summary>
        /// Writes the XML declaration, opens the root with the current format version and writes
        /// all records; the root stays open for WriteXmlEnd. Exceptions become a false result.
        /// </summary>
        protected virtual bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool success = true;

            try
            {
                //always write the latest version
                xmlWriter.WriteStartDocument();

                xmlWriter.WriteStartElement(XML_ROOT);
                // ToString(2) gives only major.minor, e.g. 1.2, which TryLoadCoreSettings accepts
                // because it equals Version(1,2) exactly.
                xmlWriter.WriteAttributeString(XML_VERSION, VersionWriting.ToString(2));

                WriteXmlRootContent(xmlWriter);
            }
            catch (Exception ex)
            {
                string message = ex.Message;

                success = false;
            }

            return success;
        }

        /// <summary>
        /// Writes one ProjectData element per record. For the automation interface only records
        /// with Id above 1 are written, followed by a template record for the current project; e.g.
        /// records 1, 2 and 3 produce ProjectData 2, 3 and then the template.
        /// </summary>
        internal void WriteXmlRootContent(XmlWriter xmlWriter, bool writeForAutomationInterface = false)
        {
            List<MsProjectData> projectData = mProjectDataList;
            if (writeForAutomationInterface)
            {
                projectData = mProjectDataList.Where(i => i.Id > 1).ToList();
            }

            foreach (MsProjectData pd in projectData)
            {
                xmlWriter.WriteStartElement(XML_PROJECTDATA);

                // XmlConvert gives culture-independent text for the id.
                xmlWriter.WriteElementString(XML_ID, System.Xml.XmlConvert.ToString(pd.Id));
                if (pd.TargetSystem != null)
                {
                    xmlWriter.WriteStartElement(XML_TARGETSYSTEM);

                    if (!string.IsNullOrEmpty(pd.TargetSystem.SubType))
                    {
                        xmlWriter.WriteElementString(XML_SUBTYPE, pd.TargetSystem.SubType);
                    }

                    // Nullable values are written only when set, matching the reader, which turns
                    // absent elements back into null.
                    if (pd.TargetSystem.ObjectId.HasValue)
                    {
                        xmlWriter.WriteElementString(XML_OBJECTID, pd.TargetSystem.ObjectId.ToString());
                    }

                    if (pd.TargetSystem.SafeAddress.HasValue)
                    {
                        xmlWriter.WriteElementString(XML_SAFEADDRESS, pd.TargetSystem.SafeAddress.ToString());
                    }

                    if (pd.TargetSystem.CustomizedGroups != null)
                    {
                        // Groups valued 0 or 0x10 are left out, and the Customizing element is
                        // written only when at least one other value exists. Example: values 0,
                        // 0x10 and 5 give a single Group element, for 5.
                        if (pd.TargetSystem.CustomizedGroups.Any(k => k.Value != 0 && k.Value != 0x10))
                        {
                            xmlWriter.WriteStartElement("Customizing");
                            foreach (var i in pd.TargetSystem.CustomizedGroups)
                            {
                                if (i.Value != 0 && 0x10 != i.Value)
                                {
                                    xmlWriter.WriteStartElement("Group");

                                    xmlWriter.WriteAttributeString("Id", i.Key.ToString());
                                    xmlWriter.WriteAttributeString("Value", i.Value.ToString());

                                    xmlWriter.WriteEndElement(); //Group
                                }
                            }

                            xmlWriter.WriteEndElement(); //Customizing
                        }
                    }

                    xmlWriter.WriteEndElement(); //TargetSystem
                }

                if (pd.SafetyAliasDevices != null)
                {
                    foreach (MsSafetyAliasDevice sa in pd.SafetyAliasDevices)
                    {
                        xmlWriter.WriteStartElement(XML_SAFETYALIASDEVICE);

                        if (sa.SdsId.HasValue)
                        {
                            xmlWriter.WriteElementString(XML_SDSID, sa.SdsId.ToString());
                        }

                        if (sa.ObjectId.HasValue)
                        {
                            xmlWriter.WriteElementString(XML_OBJECTID, sa.ObjectId.ToString());
                        }

                        if (sa.SafeAddress.HasValue)
                        {
                            xmlWriter.WriteElementString(XML_SAFEADDRESS, sa.SafeAddress.ToString());
                        }

                        if (sa.Watchdog.HasValue)
                        {
                            xmlWriter.WriteElementString(XML_WATCHDOG, sa.Watchdog.ToString());
                        }

                        // The connection id is written only when set and not empty; the reader
                        // maps both absence and the empty guid to null.
                        if (sa.CustomFsoeConnectionGuid.HasValue)
                        {
                            if (Guid.Empty != sa.CustomFsoeConnectionGuid.Value)
                            {
                                xmlWriter.WriteElementString(
                                    XML_CUSTOMFSOECONNECTIONGUID, 
                                    System.Xml.XmlConvert.ToString(sa.CustomFsoeConnectionGuid.Value));
                            }
                        }

                        if (sa.Parameters != null)
                        {
                            foreach (MsSafeParameter param in sa.Parameters)
                            {
                                xmlWriter.WriteStartElement(XML_SAFEPARAMETER);
                                xmlWriter.WriteElementString(XML_NAME, param.Name);
                                // A null value writes no Value element, which the reader leaves
                                // unset.
                                if (null != param.Value)
                                {
                                    // String values go into CDATA so their text is kept verbatim;
                                    // other types are written through ToString.
                                    if (param.Value is string)
                                    {
                                        // fsoe timing float parameters
                                        xmlWriter.WriteStartElement(XML_VALUE);
                                        xmlWriter.WriteCData((string)param.Value);
                                        xmlWriter.WriteEndElement();
                                    }
                                    else
                                    {
                                        xmlWriter.WriteElementString(XML_VALUE, param.Value.ToString());
                                    }
                                }

                                xmlWriter.WriteEndElement();
                            }
                        }

                        xmlWriter.WriteEndElement();
                    }
                }

                // Applications, function blocks and parameters are written only when their lists
                // have entries; empty lists produce no elements.
                if (pd.Applications != null && pd.Applications.Count > 0)
                {
                    foreach (MsSafetyApplication app in pd.Applications)
                    {
                        xmlWriter.WriteStartElement(XML_APPLICATION);

                        xmlWriter.WriteElementString(XML_APPLICATIONID, System.Xml.XmlConvert.ToString(app.ApplicationId));

                        if (app.Fbs != null && app.Fbs.Count > 0)
                        {
                            foreach (MsFunctionblock fb in app.Fbs)
                            {
                                xmlWriter.WriteStartElement(XML_FB);

                                xmlWriter.WriteElementString(XML_FBID, System.Xml.XmlConvert.ToString(fb.FbId));

                                if (fb.Parameters != null && fb.Parameters.Count > 0)
                                {
                                    foreach (MsFbParameter fbParam in fb.Parameters)
                                    {
                                        xmlWriter.WriteStartElement(XML_FBPARAMTER);

                                        xmlWriter.WriteElementString(XML_PORTID, System.Xml.XmlConvert.ToString(fbParam.PortId));
                                        // The function block parameter value is always written as
                                        // CDATA, so its text comes back unchanged.
                                        xmlWriter.WriteStartElement(XML_VALUE);
                                        xmlWriter.WriteCData(fbParam.Value);
                                        xmlWriter.WriteEndElement();
                                        // Name is written only when non-empty; a missing Name
                                        // reads back as null, which GetTargetSystemConfig takes to
                                        // mean a ParameterPort value.
                                        if (!string.IsNullOrEmpty(fbParam.Name))
                                        {
                                            xmlWriter.WriteElementString(XML_NAME, fbParam.Name);
                                        }

                                        xmlWriter.WriteEndElement();
                                    }
                                }

                                xmlWriter.WriteEndElement();
                            }
                        }

                        xmlWriter.WriteEndElement();
                    }
                }

                if (!string.IsNullOrEmpty(pd.Comment))
                {
                    xmlWriter.WriteStartElement(XML_COMMENT);
                    //write a CDATA instead of Xml element, this enables right on save up-date
                    xmlWriter.WriteCData(pd.Comment);
                    xmlWriter.WriteEndElement();
                }                                        

                xmlWriter.WriteEndElement();
            }

            // For the automation interface the template record follows the records inside the same
            // root.
            if (writeForAutomationInterface)
            {
                ToXmlTemplateRootContent(xmlWriter);
            }
        }

        /// <summary>
        /// Closes the root opened by WriteXmlStart and ends the document; any exception gives
        /// false.
        /// </summary>
        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool success = true;

            try
            {
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            catch
            {
                success = false;
            }

            return success;
        }

        public void Reload()
        {
            MultiSettingHandler.Reload(this);
        }

        /// <summary>
        /// Empties the list in place, so holders of ProjectDataList see it empty; the list object
        /// itself is kept.
        /// </summary>
        internal void ClearProjectDataList()
        {
            if (ProjectDataList != null &&
                ProjectDataList.Any())
            {
                ProjectDataList.Clear();
            }
        }

        /// <summary>
        /// Re-reads the content of an already bound instance. Unlike Load it shows no message on a
        /// CRC mismatch, only updating FileCrcMismatch, and the state stays Initialized.
        /// </summary>
        public void Reload(Version version, XmlDocument xdoc)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }

            if (mCreationState != MultiSettingCreationState.Initialized)
            {
                throw new Exception("MultiSetting has to be initialized before it can be reloaded.");
            }

            // verfiy crc
            MultiSettingXmlCrcVerifier crcVerifier = new MultiSettingXmlCrcVerifier(version);
            FileCrcMismatch = !crcVerifier.Verify(xdoc);

            VersionLoaded = version;
            InitialLoad(xdoc);
        }

        /// <summary>
        /// Import is offered only with a project and target system handler present, outside the
        /// online view, and when the stored configuration can save its bin file; CanExport applies
        /// the same rule.
        /// </summary>
        internal bool CanImport()
        {
            bool can = false;

            if (mSafetyProjectNode != null && mSafetyProjectNode.TargetSystemHandler != null)
            {
                can = !mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated && 
                    mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile;
            }

            return can;
        }

        /// <summary>
        /// Lets the user pick an .sms file and, when ValidateImportData accepts it, merges it into
        /// the records and notifies the handler. Cancelling, or a file without the root element,
        /// returns silently; a failed validation or any exception shows an error box naming the
        /// file.
        /// </summary>
        internal void Import()
        {
            bool success = false;
            string filename = string.Empty;
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Title = string.Format(@"{0}...", TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_ImportMultiSettingFile);
                openFileDialog.Filter = DEFAULT_MULTISETTING_FILTER;
                // Starts in the project's last used directory and stores the chosen file's
                // directory back.
                openFileDialog.InitialDirectory = mSafetyProjectNode?.LastSaveOpenDirectory ?? string.Empty;

                bool? loadResult = openFileDialog.ShowDialog();
                if (loadResult == true)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.LastSaveOpenDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    }

                    filename = openFileDialog.FileName;

                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver, external resources referenced by the file are not fetched
                    // while loading.
                    xDoc.XmlResolver = null;
                    xDoc.Load(filename);
                    XmlNode rootNode = xDoc.SelectSingleNode(XML_ROOT);
                    if (rootNode == null)
                    {
                        return;
                    }

                    // Validation runs before parsing, so a rejected file leaves the records
                    // untouched.
                    success = ValidateImportData(rootNode);
                    if (success)
                    {
                        // Load(XmlDocument) appends without clearing, so imported records join the
                        // existing ones and colliding ids are renumbered by the id rule in
                        // Load(XmlNode).
                        Load(xDoc);
                        MultiSettingHandler.OnMultiSettingChanged(this);
                    }
                }
                else
                {
                    return;
                }
            }
            catch
            {
                success = false;
            }

            if (!success)
            {
                IServiceProvider sp = mSafetyProjectNode.Site;
                string msg =
                    string.Format(TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_ImportFailedMessage, filename);
                string caption = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_ImportFailed;

                if (sp != null)
                {
                    MessageBoxHelper.ShowMessageBox(
                        sp,
                        msg,
                        caption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        DialogResult.OK);
                }
            }
        }

        /// <summary>
        /// Replaces every record except those with Id 1 by the records under rootNode, after the
        /// same validation as the dialog import; returns false on rejection or exception instead of
        /// showing a message.
        /// </summary>
        internal bool Import(XmlNode rootNode)
        {
            bool success = false;
            try
            {
                success = ValidateImportData(rootNode);
                if (success)
                {
                    // ToList copies the Id 1 records into a new list before the old one is
                    // cleared. Example: records 1, 2, 3 and imported ids 2 and 5 give records 1,
                    // 2, 5.
                    List<MsProjectData> pdOffline = ProjectDataList.Where(i => i.Id == 1).ToList();
                    mProjectDataList.Clear();
                    mProjectDataList = pdOffline;
                    // Parsing appends after the kept records, so an imported Id 1 collides and
                    // receives a generated id.
                    Load(rootNode);
                    MultiSettingHandler.OnMultiSettingChanged(this);
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Accepts an import only when two CRCs agree: the ProjectCrc attribute with the offline
        /// project CRC of the stored target system configuration, and the Crc attribute with the
        /// accumulated CRC of a template generated now from the current project. Missing, empty or
        /// non-numeric attributes reject the file.
        /// </summary>
        private bool ValidateImportData(XmlNode rootNode)
        {
            bool crcIdentiy = false;
            bool configInitial = false;

            XmlAttribute projectCrcAttr = rootNode.Attributes.GetNamedItem(MultiSetting.XML_PROJECTCRC) as XmlAttribute;
            uint projectCrc;
            if (projectCrcAttr != null && 
                !string.IsNullOrEmpty(projectCrcAttr.Value) && 
                uint.TryParse(projectCrcAttr.Value, out projectCrc))
            {
                int offlineProjectCrc = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.OfflineProjectCRC;
                // The stored CRC is an int and the attribute a uint; both are widened to long for
                // the comparison, so a negative stored value never equals a parsed attribute.
                if (offlineProjectCrc == projectCrc &&
                    -40000 != offlineProjectCrc)
                {
                    crcIdentiy = true;
                }
            }

            if (crcIdentiy)
            {
                XmlAttribute msCrcAttr = rootNode.Attributes.GetNamedItem(MultiSetting.XML_CRC) as XmlAttribute;
                uint msCrc;
                if (msCrcAttr != null &&
                    !string.IsNullOrEmpty(msCrcAttr.Value) &&
                    uint.TryParse(msCrcAttr.Value, out msCrc))
                {
                    // The template is generated into a throwaway stream and loaded into a document
                    // so the verifier can compute its CRC; with no records the document is empty.
                    XmlDocument template = ToXmlTemplate(new MemoryStream(), true);
                    if (template != null)
                    {
                        // The verifier is created for VersionLoaded; its AccCrc after Verify is
                        // compared with the file's Crc attribute.
                        MultiSettingXmlCrcVerifier crcVerifier = new MultiSettingXmlCrcVerifier(VersionLoaded);
                        if (crcVerifier.Verify(template))
                        {
                            if (crcVerifier.AccCrc == msCrc)
                            {
                                configInitial = true;
                            }
                        }
                    }
                }
            }

            // Both checks must pass; the second is only reached when the first did.
            return crcIdentiy && configInitial;
        }

        internal bool CanExport()
        {
            bool can = false;

            if (mSafetyProjectNode != null && mSafetyProjectNode.TargetSystemHandler != null)
            {
                can = !mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated && 
                    mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile;
            }

            return can;
        }

        /// <summary>
        /// Lets the user choose a target file and writes the template there. The template is built
        /// completely in memory before the file is created, so an exception while building leaves
        /// an existing file as it was; all exceptions are swallowed without a message.
        /// </summary>
        internal void Export()
        {
            string filename = string.Empty;
            try
            {
                Microsoft.Win32.SaveFileDialog saveAsDialog = new Microsoft.Win32.SaveFileDialog();
                saveAsDialog.Title = string.Format(@"{0}...", TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_ExportXmlDataTemplate);
                saveAsDialog.Filter = DEFAULT_MULTISETTING_FILTER;
                // The dialog asks before overwriting; FileMode.Create below then truncates the
                // chosen file.
                saveAsDialog.OverwritePrompt = true;
                saveAsDialog.InitialDirectory = mSafetyProjectNode?.LastSaveOpenDirectory ?? string.Empty;

                bool? saveResult = saveAsDialog.ShowDialog();
                if (saveResult == true)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.LastSaveOpenDirectory = Path.GetDirectoryName(saveAsDialog.FileName);
                    }

                    filename = saveAsDialog.FileName;
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        ToXmlTemplate(memStream);

                        using (FileStream fileStream = new FileStream(filename, FileMode.Create))
                        {
                            memStream.WriteTo(fileStream);
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Writes a fill-in template: the root with the current version and the stored offline
        /// project CRC, then one ProjectData built by ToXmlTemplateRootContent. With no records it
        /// writes nothing and returns an empty document. The document is filled only when
        /// loadInDocument is true; otherwise the result is only in memStream.
        /// </summary>
        public XmlDocument ToXmlTemplate(MemoryStream memStream, bool loadInDocument = false)
        {
            XmlDocument xmlDoc = new XmlDocument();

            if (ProjectDataList?.FirstOrDefault() == null)
            {
                return xmlDoc;
            }

            using (MultiSettingXmlCrcWriter xmlWriter = new MultiSettingXmlCrcWriter(memStream))
            {
                xmlWriter.WriteStartDocument();
                {
                    xmlWriter.WriteStartElement(XML_ROOT);
                    xmlWriter.WriteAttributeString(XML_VERSION, VersionWriting.ToString(2));
                    // ProjectCrc carries the stored offline project CRC that ValidateImportData
                    // compares on import.
                    xmlWriter.WriteAttributeString(XML_PROJECTCRC, mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.OfflineProjectCRC.ToString());

                    ToXmlTemplateRootContent(xmlWriter);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                memStream.Flush();

                if (loadInDocument)
                {
                    if (memStream.Position > 0)
                    {
                        // The writer leaves the stream at its end, so it is rewound before the
                        // document reads it.
                        memStream.Position = 0;
                    }

                    xmlDoc.Load(memStream);
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Builds one ProjectData element listing what a record can set for the current project,
        /// with empty value elements to be filled in. Alias devices come from the project;
        /// parameters, applications and function blocks come from the first record and are kept
        /// only when they still exist in the project or model.
        /// </summary>
        private void ToXmlTemplateRootContent(XmlWriter xmlWriter)
        {
            // The first record in list order is the source; Load keeps file order, and
            // Import(XmlNode) puts the Id 1 records first.
            MsProjectData mspd_offline = ProjectDataList?.FirstOrDefault();
            if (mspd_offline == null)
            {
                return;
            }

            xmlWriter.WriteStartElement(XML_PROJECTDATA);

            // The target system part appears only for an HSafetyPLC configuration; ObjectId and
            // SafeAddress are empty placeholders.
            TargetSystemConfigHSafetyPLC tsc = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
            if (tsc != null)
            {
                xmlWriter.WriteStartElement(XML_TARGETSYSTEM);

                xmlWriter.WriteElementString(XML_SUBTYPE, tsc.TargetSystemSubType);

                xmlWriter.WriteStartElement(XML_OBJECTID);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement(XML_SAFEADDRESS);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }

            // Global alias devices are listed before local ones, and every project device gets an
            // element whether or not the first record mentions it.
            List<SafetyAliasDevice> sads = new List<SafetyAliasDevice>();
            sads.AddRange(mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices);
            sads.AddRange(mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices);
            foreach (var sad in sads)
            {
                xmlWriter.WriteStartElement(XML_SAFETYALIASDEVICE);

                // DisplayName prefixes the group caption when there is a group; e.g. caption Door
                // and name Sensor1 give Door.Sensor1.
                xmlWriter.WriteElementString(XML_DISPLAYNAME, (sad.GroupNode != null) ? (string.Format("{0}.{1}", sad.GroupNode.Caption, sad.Name)) : (sad.Name));
                xmlWriter.WriteElementString(XML_SDSID, sad.SdsId.ToString());
                // Local devices get no address fields; every other device gets SafeAddress and
                // Watchdog, Hybrid ones also ObjectId, and custom FSoE devices also the connection
                // id.
                if (sad.LinkingMode != LinkingModeEnum.Local)
                {
                    if (sad.LinkingMode == LinkingModeEnum.Hybrid)
                    {
                        xmlWriter.WriteStartElement(XML_OBJECTID);
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteStartElement(XML_SAFEADDRESS);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement(XML_WATCHDOG);
                    xmlWriter.WriteEndElement();

                    if (sad is CustomFsoeAliasDevice)
                    {
                        xmlWriter.WriteStartElement(XML_CUSTOMFSOECONNECTIONGUID);
                        xmlWriter.WriteEndElement();
                    }
                }

                // Parameters are listed only for devices present in the first record, and only
                // under names the device still reports in its parameter map; Item1 of a map entry
                // is the name, Item2 the display name.
                MsSafetyAliasDevice mssad = mspd_offline?.SafetyAliasDevices?.FirstOrDefault(i => i.SdsId == sad.SdsId);
                IList<Tuple<string, string, object, IEnumerable<object>>> paramMap;
                if (mssad != null && mssad.Parameters != null && sad.GetMultiSettingParameters(out paramMap))
                {
                    foreach (var mssp in mssad.Parameters)
                    {
                        var param = paramMap.FirstOrDefault(i => i.Item1 == mssp.Name);
                        if (param != null)
                        {
                            xmlWriter.WriteStartElement(XML_SAFEPARAMETER);
                            xmlWriter.WriteElementString(XML_DISPLAYNAME, param.Item2);
                            xmlWriter.WriteElementString(XML_NAME, mssp.Name);
                            xmlWriter.WriteStartElement(XML_VALUE);
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();
                        }
                    }
                }

                xmlWriter.WriteEndElement();
            }

            // Each application id is looked up first among the application language models and
            // then among the user function block models; applications found in neither are
            // omitted.
            SafetyDsl salc = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;
            UserFbHandler ufbHandler = mSafetyProjectNode.UserFbHandler;
            if (mspd_offline.Applications != null && mspd_offline.Applications.Count > 0)
            {
                foreach (MsSafetyApplication app in mspd_offline.Applications)
                {
                    SafetyApplicationLanguage.SafetyApplication modelElement = salc.GetModel(app.ApplicationId);
                    string elementName = null;
                    if (modelElement != null)
                    {
                        elementName = salc.GetModelName(modelElement);
                    }
                    else
                    {
                        modelElement = ufbHandler.GetModel(app.ApplicationId);
                        if (modelElement != null)
                        {
                            elementName = ufbHandler.GetModelName(modelElement);
                        }
                    }

                    if (modelElement != null)
                    {
                        xmlWriter.WriteStartElement(XML_APPLICATION);

                        xmlWriter.WriteElementString(XML_APPLICATIONID, System.Xml.XmlConvert.ToString(app.ApplicationId));
                        if (!string.IsNullOrEmpty(elementName))
                        {
                            xmlWriter.WriteElementString(XML_DISPLAYNAME, elementName);
                        }

                        if (app.Fbs != null && app.Fbs.Count > 0)
                        {
                            foreach (MsFunctionblock msfb in app.Fbs)
                            {
                                SafetyApplicationLanguage.FunctionBlockBase fb = null;
                                // Function blocks no longer in the model are skipped; the instance
                                // name is written as the display name.
                                fb = modelElement.Functionblocks.FirstOrDefault(i => i.Id == msfb.FbId);

                                if (fb != null)
                                {
                                    xmlWriter.WriteStartElement(XML_FB);

                                    xmlWriter.WriteElementString(XML_FBID, System.Xml.XmlConvert.ToString(msfb.FbId));
                                    xmlWriter.WriteElementString(XML_DISPLAYNAME, fb.InstanceName);

                                    if (msfb.Parameters != null && msfb.Parameters.Count > 0)
                                    {
                                        foreach (MsFbParameter msfbp in msfb.Parameters)
                                        {
                                            SafetyApplicationLanguage.FunctionBlockPort fbp = null;
                                            // The port is searched among parameter ports, then
                                            // input ports, then output ports; parameters whose
                                            // port is gone are skipped.
                                            fbp = fb.ParameterPorts.FirstOrDefault(i => i.Id == msfbp.PortId) ??
                                                  fb.InPorts.FirstOrDefault(i => i.Id == msfbp.PortId) ??
                                                  (SafetyApplicationLanguage.FunctionBlockPort)fb.OutPorts.FirstOrDefault(i => i.Id == msfbp.PortId);

                                            if (fbp != null)
                                            {
                                                xmlWriter.WriteStartElement(XML_FBPARAMTER);
                                                xmlWriter.WriteElementString(XML_PORTID, System.Xml.XmlConvert.ToString(msfbp.PortId));
                                                // A named parameter keeps its Name; otherwise only
                                                // the port's name is written, as DisplayName, so the
                                                // entry reads back with a null Name and targets a
                                                // ParameterPort.
                                                if (!string.IsNullOrEmpty(msfbp.Name))
                                                {
                                                    xmlWriter.WriteElementString(XML_NAME, msfbp.Name);
                                                }
                                                else
                                                {
                                                    xmlWriter.WriteElementString(XML_DISPLAYNAME, fbp.Name);
                                                }

                                                xmlWriter.WriteStartElement(XML_VALUE);
                                                xmlWriter.WriteEndElement();
                                                xmlWriter.WriteEndElement();
                                            }
                                        }
                                    }

                                    xmlWriter.WriteEndElement();
                                }
                            }
                        }

                        xmlWriter.WriteEndElement();
                    }
                }
            }

            // Every template ends with an empty Comment element, which reads back as an empty
            // string.
            xmlWriter.WriteStartElement(XML_COMMENT);
            xmlWriter.WriteEndElement();

            //end projectdata wrapper
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Refreshes the editor view when the document is open in this editor; otherwise nothing
        /// happens.
        /// </summary>
        internal void RefrehMultiSettingView()
        {
            MultiSettingDocView msdv = MultiSettingDocView;
            if (msdv != null)
            {
                msdv.Refreh();
            }
        }

        /// <summary>
        /// Builds configurations for all records with Id above 1 and updates the process image once
        /// per positive target object id; e.g. records 2 and 3 both pointing at object 7 cause a
        /// single update. The dictionary is disposed when done.
        /// </summary>
        internal void UpdateProcessImages()
        {
            List<int> ads = new List<int>();
            using (MultiSettingsTargetSystemConfigDictionary tscd = GetTargetSystemConfigsWitdIds())
            {
                foreach (TargetSystemConfigHSafetyPLC tsc in tscd.Values)
                {
                    if (tsc.TargetSystemObjectId > 0 && !ads.Contains(tsc.TargetSystemObjectId))
                    {
                        tsc.TargetSystemProcessImage.UpdateProcessImage(null);
                        ads.Add(tsc.TargetSystemObjectId);
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Updates the process image of the record whose IdString equals id_str, when its
        /// configuration can be built and has a positive object id; the temporary configuration is
        /// disposed afterwards.
        /// </summary>
        internal void UpdateProcessImage(string id_str)
        {
            using (TargetSystemConfig tsc = GetTargetSystemConfig(id_str))
            {
                if (tsc != null && tsc.TargetSystemObjectId > 0)
                {
                    tsc.TargetSystemProcessImage.UpdateProcessImage(null);
                }
            }
        }

        /// <summary>
        /// Same de-duplication by object id as UpdateProcessImages, but deletes the process images;
        /// the cast requires an HSafetyPLC process image.
        /// </summary>
        internal void DeleteProcessImages()
        {
            List<int> ads = new List<int>();
            using (MultiSettingsTargetSystemConfigDictionary tscd = GetTargetSystemConfigsWitdIds())
            {
                foreach (TargetSystemConfigHSafetyPLC tsc in tscd.Values)
                {
                    if (tsc.TargetSystemObjectId > 0 && !ads.Contains(tsc.TargetSystemObjectId))
                    {
                        ((ProcessImageHSafetyPLC)tsc.TargetSystemProcessImage).DeleteProcessImage();
                        ads.Add(tsc.TargetSystemObjectId);
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Deletes the process image of the one record whose IdString equals id_str.
        /// </summary>
        internal void DeleteProcessImage(string id_str)
        {
            using (TargetSystemConfig tsc = GetTargetSystemConfig(id_str))
            {
                if (tsc != null && tsc.TargetSystemObjectId > 0)
                {
                    ((ProcessImageHSafetyPLC)tsc.TargetSystemProcessImage).DeleteProcessImage();
                }
            }
        }

        /// <summary>
        /// Deletes the process image of the record whose target system has this object id.
        /// </summary>
        internal void DeleteProcessImage(uint objectId)
        {
            using (TargetSystemConfig tsc = GetTargetSystemConfig(objectId))
            {
                if (tsc != null && tsc.TargetSystemObjectId > 0)
                {
                    ((ProcessImageHSafetyPLC)tsc.TargetSystemProcessImage).DeleteProcessImage();
                }
            }
        }

        /// <summary>
        /// Maps record Id to a freshly built configuration for every record with Id above 1 whose
        /// configuration can be built; records yielding null and repeated ids are skipped. Callers
        /// in this class dispose the returned dictionary.
        /// </summary>
        internal MultiSettingsTargetSystemConfigDictionary GetTargetSystemConfigsWitdIds(bool loadDiagrams = false)
        {
            MultiSettingsTargetSystemConfigDictionary tscs = new MultiSettingsTargetSystemConfigDictionary();
            if (ProjectDataList != null)
            {
                foreach (MsProjectData msProjectData in ProjectDataList.Where(i => i.Id > 1))
                {
                    TargetSystemConfigHSafetyPLC tsc = GetTargetSystemConfig(msProjectData, loadDiagrams);
                    if (tsc != null && !tscs.ContainsKey(msProjectData.Id))
                    {
                        tscs.Add(msProjectData.Id, tsc);
                    }
                }
            }

            return tscs;
        }

        /// <summary>
        /// The lookup overloads pick the first record matching by IdString, Id or target object id
        /// and return null when none matches.
        /// </summary>
        private TargetSystemConfigHSafetyPLC GetTargetSystemConfig(string id)
        {
            MsProjectData ms = ProjectDataList.FirstOrDefault(i => i.IdString == id);
            if (ms == null)
            {
                return null;
            }

            return GetTargetSystemConfig(ms);
        }

        internal TargetSystemConfigHSafetyPLC GetTargetSystemConfig(int id)
        {
            MsProjectData ms = ProjectDataList.FirstOrDefault(i => i.Id == id);
            if (ms == null)
            {
                return null;
            }

            return GetTargetSystemConfig(ms);
        }

        private TargetSystemConfigHSafetyPLC GetTargetSystemConfig(uint objectId)
        {
            // Records without a target system compare as null and never match.
            MsProjectData ms = ProjectDataList.FirstOrDefault(i => i.TargetSystem?.ObjectId == objectId);
            if (ms == null)
            {
                return null;
            }

            return GetTargetSystemConfig(ms);
        }

        /// <summary>
        /// Builds the configuration for one record by cloning the stored target system
        /// configuration and overriding it with the record's values: target identity, address and
        /// name, alias device settings and function block parameters. Returns null when the record
        /// has no target system or a subtype other than the stored one. Exceptions after the clone
        /// are swallowed and the partly configured clone is returned.
        /// </summary>
        internal TargetSystemConfigHSafetyPLC GetTargetSystemConfig(MsProjectData mspd, bool loadDiagrams = false)
        {
            if (mspd == null)
            {
                return null;
            }

            if (mspd.TargetSystem == null || mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemSubType != mspd.TargetSystem.SubType)
            {
                return null;
            }

            TargetSystemConfigHSafetyPLC tsc = (TargetSystemConfigHSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone();

            tsc.MultiSettingId = mspd.Id;
            // A missing or zero object id becomes -1; e.g. null gives -1, 0 gives -1, 42 gives 42.
            // A missing safe address becomes 0.
            tsc.TargetSystemObjectId = (mspd.TargetSystem.ObjectId.HasValue && mspd.TargetSystem.ObjectId.Value > 0) ? ((int)mspd.TargetSystem.ObjectId.Value) : (-1);
            tsc.FsoeAddress = (mspd.TargetSystem.SafeAddress.HasValue) ? ((int)mspd.TargetSystem.SafeAddress.Value) : (0);
            // Name and AMS address are cleared so nothing of the stored configuration's own target
            // carries over; only the tree item below refills them.
            tsc.TargetSystemObjectName = string.Empty;
            tsc.AmsNetId = AmsNetId.Empty;
            tsc.AmsPort = 0;

            try
            {
                // Only a real object id is looked up in the system manager tree.
                if (tsc.TargetSystemObjectId != -1 && tsc.TargetSystemObjectId != 0)
                {
                    ITcSysManager5 sysManager = mSafetyProjectNode.GetSysManagerHierarchy();
                    ITcSmTreeItem deviceItem = null;
                    // A failed lookup is ignored; the configuration then keeps the empty name and
                    // address.
                    try
                    {
                        deviceItem = sysManager.LookupTreeItemById(0, tsc.TargetSystemObjectId);
                    }
                    catch
                    {
                    }

                    if (deviceItem != null)
                    {
                        // The tree item's XML gives the AMS address under EtherCAT and the item
                        // name; a missing or unparsable port ends up as 0.
                        string xmlDevice = deviceItem.ProduceXml(true);
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.LoadXml(xmlDevice);

                        string amsNetId = string.Empty;
                        string amsPort = string.Empty;

                        // try to validate tc/safePLC and safebox/safeIO
                        XmlNode amsAddressNode = xDoc.SelectSingleNode(@"/TreeItem/EtherCAT/AmsAddress");
                        if (amsAddressNode != null)
                        {
                            XmlText amsNetIdNode = amsAddressNode.SelectSingleNode(@"AmsNetId/text()") as XmlText;
                            if (amsNetIdNode != null && !string.IsNullOrWhiteSpace(amsNetIdNode.Value))
                            {
                                amsNetId = amsNetIdNode.Value;
                            }

                            XmlText amsPortNode = amsAddressNode.SelectSingleNode(@"AmsPort/text()") as XmlText;
                            if (amsPortNode != null && !string.IsNullOrWhiteSpace(amsPortNode.Value))
                            {
                                amsPort = amsPortNode.Value;
                            }

                            int nTcAmsPort;
                            int.TryParse((amsPortNode != null && amsPortNode.Value != null) ? amsPortNode.Value : string.Empty, out nTcAmsPort);
                            AmsNetId tcAmsNetId = AmsNetId.Parse((amsNetIdNode != null && amsNetIdNode.Value != null) ? amsNetIdNode.Value : string.Empty);
                            tsc.AmsNetId = tcAmsNetId;
                            tsc.AmsPort = nTcAmsPort;
                        }

                        XmlText nameNode = xDoc.SelectSingleNode(@"/TreeItem/ItemName/text()") as XmlText;
                        string name = (nameNode != null && nameNode.Value != null) ? nameNode.Value : string.Empty;
                        tsc.TargetSystemObjectName = name;
                    }
                }

                // Generate new MS HSafetyPLC configuration
                List<SafetyAliasDevice> sads = new List<SafetyAliasDevice>();
                // Every global alias device of the project is cloned, so the configuration holds
                // one entry per device. A device with a record entry of the same SdsId takes its
                // ObjectId, SafeAddress and Watchdog, its custom connection mapping and known
                // parameters, and then updates its tree item when allowed.
                foreach (var sad in mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices)
                {
                    var mssad = mspd.SafetyAliasDevices?.FirstOrDefault(i => i.SdsId == sad.SdsId);

                    SafetyAliasDevice ms_sad = sad.Clone() as SafetyAliasDevice;
                    if (mssad != null)
                    {
                        // Null values become 0; e.g. an entry with ObjectId null gives 0, one with
                        // 5 gives 5.
                        ms_sad.ObjectId = (uint)((!mssad.ObjectId.HasValue || mssad.ObjectId == 0) ? (0) : (mssad.ObjectId.Value));
                        ms_sad.SafeAddress = (uint)((!mssad.SafeAddress.HasValue || mssad.SafeAddress == 0) ? (0) : (mssad.SafeAddress.Value));
                        ms_sad.Watchdog = (int)((!mssad.Watchdog.HasValue || mssad.Watchdog == 0) ? (0) : (mssad.Watchdog.Value));

                        // custom fsoe connections
                        if (ms_sad is CustomFsoeAliasDevice)
                        {
                            CustomFsoeAliasDevice cfsoe_ms_sad = ms_sad as CustomFsoeAliasDevice;
                            // A custom FSoE device without a stored connection id is mapped to the
                            // empty guid.
                            if (mssad.CustomFsoeConnectionGuid.HasValue)
                            {
                                cfsoe_ms_sad.CreateMappingTo(mssad.CustomFsoeConnectionGuid.Value);
                            }
                            else
                            {
                                cfsoe_ms_sad.CreateMappingTo(Guid.Empty);
                            }
                        }

                        if (mssad.Parameters != null)
                        {
                            IList<Tuple<string, string, object, IEnumerable<object>>> paramMap;
                            if (ms_sad.GetMultiSettingParameters(out paramMap))
                            {
                                foreach (var mssp in mssad.Parameters)
                                {
                                    // Only parameter names the device reports in its map are
                                    // applied; values pass through unchanged, empty ones included.
                                    var param = paramMap.FirstOrDefault(i => i.Item1 == mssp.Name);
                                    if (param != null)
                                    {
                                        ms_sad.SetMultiSettingParameter(param.Item1, mssp.Value);
                                    }
                                }
                            }
                        }

                        // The tree item is updated only for devices that have a record entry and
                        // report that they can be updated.
                        if (ms_sad.CanUpdateITcSmTreeItem())
                        {
                            ms_sad.UpdateITcSmTreeItem();
                        }
                    }
                    else
                    {
                        // deactivated
                        ms_sad.ObjectId = 0;
                        // A global device without a record entry is deactivated for this target:
                        // addresses and watchdog become 0, and a custom FSoE device is mapped to
                        // the empty guid.
                        ms_sad.SafeAddress = 0;
                        ms_sad.Watchdog = 0;

                        if (ms_sad is CustomFsoeAliasDevice)
                        {
                            (ms_sad as CustomFsoeAliasDevice).CreateMappingTo(Guid.Empty);
                        }
                    }

                    sads.Add(ms_sad);
                }

                tsc.SafetyAliasDevices_MultiSetting = sads;

                // Local alias devices appear only when the record has an entry for them, and
                // unlike global devices only non-empty parameter values are applied. When no local
                // device matches, LocalSafetyAliasDevices_MultiSetting is not assigned here.
                List<SafetyAliasDevice> localSads = new List<SafetyAliasDevice>();
                foreach (var sad in mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices)
                {
                    var mssad = mspd.SafetyAliasDevices?.FirstOrDefault(i => i.SdsId == sad.SdsId);
                    if (mssad != null)
                    {
                        SafetyAliasDevice ms_sad = sad.Clone() as SafetyAliasDevice;
    
                        if (mssad.Parameters != null)
                        {
                            IList<Tuple<string, string, object, IEnumerable<object>>> paramMap;
                            if (ms_sad.GetMultiSettingParameters(out paramMap))
                            {
                                foreach (var mssp in mssad.Parameters)
                                {
                                    var param = paramMap.FirstOrDefault(i => i.Item1 == mssp.Name);
                                    if (param != null && mssp.Value != null && !string.IsNullOrEmpty(mssp.Value.ToString()))
                                    {
                                        ms_sad.SetMultiSettingParameter(param.Item1, mssp.Value);
                                    }
                                }
                            }
                        }

                        localSads.Add(ms_sad);
                    }
                }

                if (localSads.Any())
                {
                    tsc.LocalSafetyAliasDevices_MultiSetting = localSads;
                }

                // Function block parameters of the record are applied to a clone of the
                // application language, so the stored model is left unchanged; loadDiagrams is
                // passed to that clone.
                List<MsFbParameter> fbParams = mspd.FbParameters();
                if (fbParams.Any())
                {
                    SafetyDsl salc = tsc.ApplicationLanguage.Clone(loadDiagrams);
                    {
                        foreach (var param in fbParams)
                        {
                            SafetyApplicationLanguage.FunctionBlockPort sfp = null;
                            // The owning block is searched in this order: a plain function block
                            // with the parameter's FbId, application and port; a user block
                            // wrapper whose FunctionBlock has that id; a wrapper whose
                            // UserFunctionBlock has that id; and last, a block nested in a
                            // wrapper's UserFunctionBlocks.
                            var fbw = salc.AllFunctionBlocks.FirstOrDefault(
                                i => i.FunctionBlock != null && i.FunctionBlock.Id == param.FbId && i.UserFunctionBlock == null && i.Network.SafetyApplication.Id == param.ApplicationId &&
                                     (i.FunctionBlock.ParameterPorts.Any(j => j.Id == param.PortId) ||
                                      i.FunctionBlock.InPorts.Any(j => j.Id == param.PortId) ||
                                      i.FunctionBlock.OutPorts.Any(j => j.Id == param.PortId)));
                            if (fbw == null)
                            {
                                fbw = salc.AllFunctionBlocks.FirstOrDefault(
                                    i => i.UserFunctionBlock != null && i.FunctionBlock.Id == param.FbId && i.FunctionBlock.Network.SafetyApplication.Id == param.ApplicationId &&
                                         (i.FunctionBlock.ParameterPorts.Any(j => j.Id == param.PortId) ||
                                          i.FunctionBlock.InPorts.Any(j => j.Id == param.PortId) ||
                                          i.FunctionBlock.OutPorts.Any(j => j.Id == param.PortId)));
                            }

                            if (fbw != null)
                            {
                                // A parameter with no Name targets a ParameterPort; a named one
                                // targets an input port, or failing that an output port.
                                if (param.Name == null)
                                {
                                    sfp = fbw.FunctionBlock.ParameterPorts.FirstOrDefault(i => i.Id == param.PortId);
                                }
                                else
                                {
                                    sfp = fbw.FunctionBlock.InPorts.FirstOrDefault(i => i.Id == param.PortId);
                                    if (sfp == null)
                                    {
                                        sfp = fbw.FunctionBlock.OutPorts.FirstOrDefault(i => i.Id == param.PortId);
                                    }
                                }
                            }
                            else
                            {
                                SafetyApplicationLanguage.FunctionBlockWrapper ufbw = salc.AllFunctionBlocks.FirstOrDefault(
                                    i => i.UserFunctionBlock != null && i.UserFunctionBlock.Id == param.FbId && i.Network.SafetyApplication.Id == param.ApplicationId &&
                                         (i.UserFunctionBlock.ParameterPorts.Any(j => j.Id == param.PortId) ||
                                          i.UserFunctionBlock.InPorts.Any(j => j.Id == param.PortId) ||
                                          i.UserFunctionBlock.OutPorts.Any(j => j.Id == param.PortId)));
                                if (ufbw != null)
                                {
                                    if (param.Name == null)
                                    {
                                        sfp = ufbw.UserFunctionBlock.ParameterPorts.FirstOrDefault(i => i.Id == param.PortId);
                                    }
                                    else
                                    {
                                        sfp = ufbw.UserFunctionBlock.InPorts.FirstOrDefault(i => i.Id == param.PortId);
                                        if (sfp == null)
                                        {
                                            sfp = ufbw.UserFunctionBlock.OutPorts.FirstOrDefault(i => i.Id == param.PortId);
                                        }
                                    }
                                }
                                else
                                {
                                    // special case: the function block is wrapped inside a user function block
                                    foreach (var _ufbw in salc.AllFunctionBlocks
                                        .Where(i => i.UserFunctionBlock != null && i.UserFunctionBlocks.Any(j => j.Id == param.FbId))
                                        .ToList())
                                    {
                                        foreach (var __ufb in _ufbw.UserFunctionBlocks)
                                        {
                                            // The search stops at the first nested block in the
                                            // right application whose port is found.
                                            if (__ufb.Id == param.FbId && __ufb.Network.SafetyApplication.Id == param.ApplicationId)
                                            {
                                                if (__ufb.ParameterPorts.Any(i => i.Id == param.PortId) ||
                                                    __ufb.InPorts.Any(i => i.Id == param.PortId) ||
                                                    __ufb.UserFunctionBlock.OutPorts.Any(i => i.Id == param.PortId))
                                                {
                                                    if (param.Name == null)
                                                    {
                                                        sfp = __ufb.ParameterPorts.FirstOrDefault(i => i.Id == param.PortId);
                                                    }
                                                    else
                                                    {
                                                        sfp = __ufb.UserFunctionBlock.InPorts.FirstOrDefault(i => i.Id == param.PortId);
                                                        if (sfp == null)
                                                        {
                                                            sfp = __ufb.UserFunctionBlock.OutPorts.FirstOrDefault(i => i.Id == param.PortId);
                                                        }
                                                    }
                                                }

                                                if (sfp != null)
                                                {
                                                    break;
                                                }
                                            }
                                        }

                                        if (sfp != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (sfp != null)
                            {
                                // Each parameter is written in its own model transaction, and a
                                // property is assigned only when its value differs.
                                using (Microsoft.VisualStudio.Modeling.Transaction migrateTrans = sfp.Store.TransactionManager.BeginTransaction("Multi Setting: FbParameter"))
                                {
                                    if (sfp is SafetyApplicationLanguage.ParameterPort)
                                    {
                                        SafetyApplicationLanguage.ParameterPort pp = sfp as SafetyApplicationLanguage.ParameterPort;
                                        // A ParameterPort receives the value text as its Timing.
                                        if (pp.Timing != param.Value)
                                        {
                                            pp.Timing = param.Value;
                                        }
                                    }
                                    else if (sfp is SafetyApplicationLanguage.InPort)
                                    {
                                        SafetyApplicationLanguage.InPort ip = sfp as SafetyApplicationLanguage.InPort;

                                        long maxDeviation;
                                        // On an input port only MaxDeviation is applied, and only
                                        // when the text parses as a long; other names and values
                                        // are ignored.
                                        if (param.Name == @"MaxDeviation" &&
                                            long.TryParse(param.Value, out maxDeviation))
                                        {
                                            if (ip.MaxDeviation != maxDeviation)
                                            {
                                                ip.MaxDeviation = maxDeviation;
                                            }
                                        }
                                    }
                                    else if (sfp is SafetyApplicationLanguage.OutPort)
                                    {
                                        SafetyApplicationLanguage.OutPort op = sfp as SafetyApplicationLanguage.OutPort;

                                        long replacementValue;
                                        // ReplacementValue accepts a long, or else a boolean text
                                        // mapped to 1 for true and 0 for false; e.g. 5 gives 5.
                                        // ReplacementValueGroupNotInRun accepts only a long.
                                        if (param.Name == @"ReplacementValue")
                                        {
                                            if (long.TryParse(param.Value, out replacementValue))
                                            {
                                                if (op.ReplacementValue != replacementValue)
                                                {
                                                    op.ReplacementValue = replacementValue;
                                                }
                                            }
                                            else
                                            {
                                                bool bReplacementValue;
                                                if (StringParsing.TryParseBool(param.Value, out bReplacementValue))
                                                {
                                                    if (bReplacementValue)
                                                    {
                                                        if (op.ReplacementValue != 1)
                                                        {
                                                            op.ReplacementValue = 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (op.ReplacementValue != 0)
                                                        {
                                                            op.ReplacementValue = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (param.Name == @"ReplacementValueGroupNotInRun" &&
                                                long.TryParse(param.Value, out replacementValue))
                                        {
                                            if (op.ReplacementValueGroupNotInRun != replacementValue)
                                            {
                                                op.ReplacementValueGroupNotInRun = replacementValue;
                                            }
                                        }
                                    }

                                    migrateTrans.Commit();
                                }
                            }
                        }
                    }

                    // The modified language clone is attached only when the record had function
                    // block parameters.
                    tsc.ApplicationLanguage_MultiSetting = salc;
                }
            }
            catch
            {
                //ignore
            }

            return tsc;
        }

        /// <summary>
        /// Maps record ids to target object id and display name. Id 1 comes from the stored
        /// configuration, when there is one, as (MS_1) followed by its object name when set;
        /// records with Id above 1 and a target system follow.
        /// </summary>
        internal Dictionary<int, Tuple<uint, string>> GetTargetDevices()
        {
            Dictionary<int, Tuple<uint, string>> target_devices = new Dictionary<int, Tuple<uint, string>>();

            TargetSystemConfig stosc = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
            if (stosc != null)
            {
                int msId = 1;
                uint sto = (uint)stosc.TargetSystemObjectId;

                string displayName = string.Format("(MS_{0})", msId);

                if (!string.IsNullOrEmpty(stosc.TargetSystemObjectName))
                {
                    displayName = string.Format("{0} {1}", displayName, stosc.TargetSystemObjectName);
                }

                target_devices.Add(msId, new Tuple<uint, string>(sto, displayName));
            }

            if (ProjectDataList != null)
            {
                foreach (MsProjectData mspd in ProjectDataList)
                {
                    MsTargetSystem mdts = mspd.TargetSystem;
                    if (mdts != null && mspd.Id > 1)
                    {
                        uint objectId = 0;
                        if (mdts.ObjectId.HasValue)
                        {
                            objectId = mdts.ObjectId.Value;
                        }

                        Boolean success = false;
                        // The tree item's name is looked up only when the record has a positive
                        // object id and the stored configuration's subtype; otherwise, on an
                        // exception or with an empty name, the entry shows only the bracketed
                        // IdString.
                        if (mdts.ObjectId.HasValue &&
                            mdts.ObjectId > 0 &&
                            (stosc.TargetSystemSubType == mdts.SubType))
                        {
                            try
                            {
                                ITcSysManager5 sysManager = mSafetyProjectNode.GetSysManagerHierarchy();

                                ITcSmTreeItem deviceItem = sysManager.LookupTreeItemById(
                                    0,
                                    (int)mspd.TargetSystem.ObjectId.Value);

                                if (deviceItem != null)
                                {
                                    string xmlDevice = deviceItem.ProduceXml(true);
                                    XmlDocument xDoc = new XmlDocument();
                                    xDoc.LoadXml(xmlDevice);

                                    string amsNetId = string.Empty;
                                    string amsPort = string.Empty;

                                    XmlNode nameNode = xDoc.SelectSingleNode(@"/TreeItem/ItemName/text()");

                                    string name = (nameNode != null && nameNode.Value != null) ? nameNode.Value : string.Empty;
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        string displayName = string.Format(@"({0}) {1}", mspd.IdString, name);
                                        // The first entry for an id wins; records with a repeated
                                        // id are not added again.
                                        if (!target_devices.ContainsKey(mspd.Id))
                                        {
                                            target_devices.Add(mspd.Id, new Tuple<uint, string>(objectId, displayName));
                                            success = true;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        if (!success)
                        {
                            string displayName = string.Format(@"({0})", mspd.IdString);
                            if (!target_devices.ContainsKey(mspd.Id))
                            {
                                target_devices.Add(mspd.Id, new Tuple<uint, string>(objectId, displayName));
                            }
                        }
                    }
                }
            }

            return target_devices;
        }

        /// <summary>
        /// Returns one above the highest record id and never less than 2, keeping Id 1 apart.
        /// Examples: an empty list gives 2; ids 1 and 4 give 5; ids 0 and -3 give 2 because the
        /// maximum is raised to 1.
        /// </summary>
        internal int GenerateUniqueId()
        {
            int id = 2;

            if (mProjectDataList == null)
            {
                return id;
            }

            if (mProjectDataList.Count == 0)
            {
                return id;
            }

            int maxId = ProjectDataList.Max(i => i.Id);
            if (maxId < 1)
            {
                maxId = 1;
            }

            return maxId + 1;
        }

        /// <summary>
        /// Text form MS_n of a new id, e.g. MS_5 when the ids are 1 and 4.
        /// </summary>
        internal string GenerateUniqueStringId()
        {
            return string.Format(@"MS_{0}", GenerateUniqueId());
        }

        internal static string GenerateStringId(int msId)
        {
            return string.Format(@"MS_{0}", msId);
        }

        /// <summary>
        /// The records in list order. ProjectDataList returns this same list, so callers that
        /// modify it change the instance's content.
        /// </summary>
        private List<MsProjectData> mProjectDataList;
        internal List<MsProjectData> ProjectDataList { get { return mProjectDataList; } }
        /// <summary>
        /// A copy of the record list, holding the same record objects, in which
        /// UpdateFbParameterPorts marks parameters whose port and block ids are to be rewritten;
        /// UpdateFbParameterPortIds consumes the marks and removes records without pending marks.
        /// </summary>
        private List<MsProjectData> mFreshProjectDataList;
        internal List<MsProjectData> FreshProjectDataList { get { return mFreshProjectDataList; } }
        /// <summary>
        /// Marks every function block parameter that refers to oldParam, by port id, block id and
        /// application id, with the ids of newParam. For a MetaParameterPort, when the document is
        /// not already open as multi-setting data, it is opened, the marks are applied to the
        /// records and the document is flagged as changed.
        /// </summary>
        internal void UpdateFbParameterPorts(SafetyApplicationLanguage.ParameterPort oldParam, SafetyApplicationLanguage.ParameterPort newParam)
        {
            if (mProjectDataList == null ||
                !mProjectDataList.Any())
            {
                return;
            }

            // The copy is made only when none exists or it is empty, so marks from earlier calls
            // stay until consumed.
            if (mFreshProjectDataList == null || mFreshProjectDataList.Count == 0)
            {
                mFreshProjectDataList = new List<MsProjectData>(mProjectDataList);
            }
            foreach (MsProjectData msProjectData in mFreshProjectDataList)
            {
                var fbParams = msProjectData.FbParameters();
                foreach (var fbParam in fbParams)
                {
                    if (fbParam.PortId == oldParam.Id &&
                        fbParam.FbId == oldParam.FbBase.Id &&
                        fbParam.ApplicationId == oldParam.SafetyApplication.Id)
                    {
                        fbParam.NewPortId = newParam.Id;
                        fbParam.NewFbId = newParam.FbBase.Id;
                        fbParam.UpdateIds = true;
                    }
                }
            }

            /**
             * Multi Setting file needs an update, since the change in the current file of newly generated MetaParameterPorts has no effect in the saved file.
             * That is because of the argument string as part of the PortId. Hence, the content of the saved Multi Setting file is updated and refreshed.
             */
            if (newParam is SafetyApplicationLanguage.MetaParameterPort)
            {
                DocumentManager manager = this.SafetyFileNode.GetDocumentManager();
                if (manager == null)
                {
                    // error unknown; manager is null, nodein an invalid state
                    return;
                }

                bool open;
                bool activate;
                bool showOpen;
                uint curDocIndx;
                IVsPersistDocData curDocData;
                manager.GetDocInfo(out open, out activate, out showOpen, out curDocIndx, out curDocData);

                MultiSettingDocData multiSettingDocData = curDocData as MultiSettingDocData;    //the open multi-setting document
                // When the document is already open as multi-setting data, nothing more happens
                // here and the marks stay pending.
                if (curDocData == null || multiSettingDocData == null)
                {
                    //the document is closed, open it
                    Guid guid = VSConstants.LOGVIEWID_Primary;
                    IntPtr ptr = IntPtr.Zero;
                    try
                    {
                        // Document data of another type is handed to Open through its IUnknown
                        // pointer, which adds a reference that the finally block releases.
                        if (curDocData != null)
                        {
                            ptr = Marshal.GetIUnknownForObject(curDocData);
                        }

                        IVsWindowFrame dummyFrame;
                        if (ErrorHandler.Succeeded(manager.Open(ref guid, ptr, out dummyFrame, WindowFrameShowAction.Show)))
                        {
                            manager.GetDocInfo(out open, out activate, out showOpen, out curDocIndx, out curDocData);
                            multiSettingDocData = curDocData as MultiSettingDocData;
                        }

                        if (multiSettingDocData != null)
                        {
                            UpdateFbParameterPortIds();
                            multiSettingDocData.OnChanged(); // set save pending flag
                        }
                    }
                    finally
                    {
                        if (IntPtr.Zero != ptr)
                        {
                            Marshal.Release(ptr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies pending marks: for each record with a counterpart in FreshProjectDataList, a
        /// parameter whose port, block and application ids match a marked counterpart gets the new
        /// port id, its parent block gets the new block id, and SetParentIds is called with that
        /// parent. A counterpart with no marks left is removed from the copy.
        /// </summary>
        internal void UpdateFbParameterPortIds()
        {
            if (FreshProjectDataList != null)
            {
                foreach (MsProjectData msProjectData in ProjectDataList)
                {
                    MsProjectData updatedProjectData = FreshProjectDataList.FirstOrDefault(i => i.Id == msProjectData.Id);
                    if (updatedProjectData != null)
                    {
                        List<MsFbParameter> tmpFbParams = updatedProjectData.FbParameters();
                        foreach (MsFbParameter msFbParam in msProjectData.FbParameters())
                        {
                            MsFbParameter updatedFbParam = tmpFbParams.FirstOrDefault(i => i.PortId == msFbParam.PortId && i.FbId == msFbParam.FbId && i.ApplicationId == msFbParam.ApplicationId);
                            if (updatedFbParam?.UpdateIds == true)
                            {
                                msFbParam.PortId = updatedFbParam.NewPortId;
                                msFbParam.Parent.FbId = updatedFbParam.NewFbId;
                                msFbParam.SetParentIds(msFbParam.Parent);

                                updatedFbParam.UpdateIds = false;
                            }
                        }

                        // Removing the counterpart while looping over ProjectDataList works
                        // because FreshProjectDataList is a separate list.
                        if (!tmpFbParams.Any(i => i.UpdateIds))
                        {
                            FreshProjectDataList.Remove(updatedProjectData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the custom FSoE connection id for the record and alias device named in info and
        /// maps the device to it. An empty guid is stored as null so the writer omits it. Nothing
        /// happens when the record or the device entry is missing.
        /// </summary>
        internal void UpdateCustomFsoeConnectionGuid(CustomFsoeAliasDeviceAutoLinkingInfo info, Guid customFsoeConnectionGuid)
        {
            var msPd = ProjectDataList.FirstOrDefault(projectData => projectData.Id == info.MultiSettingId);
            if (msPd != null && msPd.SafetyAliasDevices != null)
            {
                var msAliasDevice = msPd.SafetyAliasDevices.FirstOrDefault(aliasDevice => aliasDevice.SdsId == info.CustomFsoeAliasDevice.SdsId);
                if (msAliasDevice != null)
                {
                    msAliasDevice.CustomFsoeConnectionGuid = 
                        Guid.Empty == customFsoeConnectionGuid ? 
                        default(Guid?) : 
                        customFsoeConnectionGuid;

                    info.CustomFsoeAliasDevice.CreateMappingTo(customFsoeConnectionGuid);
                }
            }
        }

        /// <summary>
        /// Copies the handler, flags, binding and loaded version, and clones each record through
        /// MsProjectData.Clone; the list of pending marks is not copied.
        /// </summary>
        public virtual object Clone()
        {
            MultiSetting clone = new MultiSetting(MultiSettingHandler);

            // base
            clone.FileCrcMismatch = FileCrcMismatch;
            // The setter takes the id and project node from the bound node, and mItemId is then
            // set to this instance's id. For an unbound instance the setter receives null and
            // clears the project node the constructor took from the handler.
            clone.SafetyFileNode = SafetyFileNode;
            clone.mCreationState = mCreationState;
            clone.mItemId = mItemId;
            clone.VersionLoaded = VersionLoaded;
            clone.mProjectDataList = new List<MsProjectData>();
            if (mProjectDataList != null)
            {
                clone.mProjectDataList = new List<MsProjectData>();
                foreach (MsProjectData orig in mProjectDataList)
                {
                    MsProjectData sCIB = orig.Clone() as MsProjectData;
                    clone.mProjectDataList.Add(sCIB);
                }
            }

            return clone;
        }

        /// <summary>
        /// Dispose clears and drops both record lists once; afterwards ProjectDataList returns
        /// null.
        /// </summary>
        private bool mIsDisposed;
        public void Dispose()
        {
            if (!mIsDisposed)
            {
                if (mProjectDataList != null)
                {
                    mProjectDataList.Clear();
                    mProjectDataList = null;
                }

                if (mFreshProjectDataList != null)
                {
                    mFreshProjectDataList.Clear();
                    mFreshProjectDataList = null;
                }

                mIsDisposed = true;
            }
        }
    }
}
