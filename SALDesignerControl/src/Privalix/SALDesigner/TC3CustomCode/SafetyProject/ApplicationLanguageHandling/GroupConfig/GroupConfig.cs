/*
 * Keeps a group's configuration in memory and converts it to and from XML: general settings, five
 * fixed group ports with their mappings, and lists of internal group inputs and outputs. The
 * public Load checks the document's CRC, records the format version and then calls the protected
 * Load, which first resets every collection to defaults and then fills it from the root element.
 * Initialize must come after Load; it binds the object to its file node and handler, and Reload is
 * refused until that has happened. Saving, reloading from disk and ending an edit are forwarded to
 * GroupConfigHandler, while ToXml writes the same element layout that Load reads.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigTSafetyPLC;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig
{
    public class GroupConfig : ICloneable
    {
        #region Inner types
        /// <summary>
        /// Lifecycle marker checked by Initialize and Reload: Load sets Loaded, and Initialize
        /// moves Loaded to Initialized, so Initialize succeeds only once per load.
        /// </summary>
        enum GroupConfigCreationState
        {
            Loaded,
            Initialized
        }
        #endregion Inner types

        #region Constructor
        /// <summary>
        /// Only the handler and its project node are stored here; no file node is bound (mItemId
        /// stays 0) until Initialize assigns SafetyFileNode.
        /// </summary>
        public GroupConfig(GroupConfigHandler grpCfgHandler)
        {
            GroupConfigHandler = grpCfgHandler;
            this.mSafetyProjectNode = grpCfgHandler.SafetyProjectNode;
        }
        #endregion Constructor

        #region Properties
        public SafetyProjectNode SafetyProjectNode
        {
            get { return mSafetyProjectNode; }
        }
        /// <summary>
        /// Replaced by a new instance on every Load or Reload, so references taken earlier keep the
        /// old values.
        /// </summary>
        public GroupGeneralConfig GroupGeneralConfig { get; private set; }
        public ObservableCollection<GroupPort> GroupPortsConfig { get; set; }
        public ObservableCollection<IoExchangeData> InternalGroupInputs { get; set; }
        public ObservableCollection<IoExchangeData> InternalGroupOutputs { get; set; }        
        /// <summary>
        /// Looked up through SafetyFileNode on each read; it appears in the messages of the
        /// exceptions thrown while parsing port mappings.
        /// </summary>
        public string Name
        {
            get { return SafetyFileNode.Caption; }
        }

        public GroupConfigHandler GroupConfigHandler { get; protected set; }
        
        /// <summary>
        /// Only the item id and the project node are stored; the getter resolves the node each time
        /// and returns null when no project node is set or when the id resolves to something other
        /// than a SafetyFileNode.
        /// </summary>
        public SafetyFileNode SafetyFileNode
        {
            get
            {
                SafetyFileNode ret = null;
                if (mSafetyProjectNode != null)
                {
                    ret = mSafetyProjectNode.NodeFromItemId(mItemId) as SafetyFileNode;
                }
                return ret;
            }
            protected set
            {
                if (value != null)
                {
                    // Assigning a node also replaces the project node with that node's ProjectMgr,
                    // which is null when the manager is not a SafetyProjectNode.
                    mItemId = value.ID;
                    mSafetyProjectNode = value.ProjectMgr as SafetyProjectNode;
                }
                else
                {
                    // Assigning null clears both fields, so the getter returns null afterwards.
                    mItemId = 0;
                    mSafetyProjectNode = null;
                }
            }
        }

        /// <summary>
        /// Set by Load and Reload from the version the caller passes in, before the document is
        /// parsed.
        /// </summary>
        public Version VersionLoaded { get; protected set; }

        /// <summary>
        /// Version stamped into every written file and required by TryLoadCoreSettings when a file
        /// is read.
        /// </summary>
        public static Version VersionWriting { get { return mVersionWriting; } }        

        /// <summary>
        /// Walks up the ancestors of the file node and stops at the first folder of type
        /// TwinSafeGroup; the loop ends either at that folder or at the root, and the result is
        /// null if there is no file node or no such folder.
        /// </summary>
        public SafetyFolderNode GroupNode
        {
            get
            {
                SafetyFolderNode ret = null;
                if (SafetyFileNode != null)
                {
                    for (HierarchyNode parentNode = SafetyFileNode.Parent; parentNode != null && ret == null; parentNode = parentNode.Parent)
                    {
                        if (parentNode is SafetyFolderNode && ((SafetyFolderNode)parentNode).Type == FolderType.TwinSafeGroup)
                        {
                            ret = ((SafetyFolderNode)parentNode);
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// True when the CRC verifier rejected the last document given to Load or Reload; the
        /// document is parsed anyway, so callers must check this flag.
        /// </summary>
        public bool FileCrcMismatch { get; private set; }

        /// <summary>
        /// Absolute path to the root element, "/GroupConfig"; because it is absolute, the protected
        /// Load finds the same root whichever node of the document it is given.
        /// </summary>
        protected String XPath
        {
            get { return String.Format("/{0}", XML_ROOT); }
        }
        #endregion Properties

        #region Methods

        #region Static methods

        /// <summary>
        /// Succeeds only when the version can be read and equals VersionWriting exactly. A file
        /// without a Version attribute counts as 1.0 and passes. "1.0" parses to Version(1,0) and
        /// passes, but "1.0.0" parses to Version(1,0,0), whose build component 0 differs from the
        /// -1 of Version(1,0), so it fails.
        /// </summary>
        public static bool TryLoadCoreSettings(XmlDocument xdoc, out System.Version fileFormatVersion)
        {
            fileFormatVersion = new Version();

            if (!TryLoadVersion(xdoc, out fileFormatVersion))
            {
                return false;
            }

            if (fileFormatVersion != VersionWriting)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the Version attribute of the root element. If the attribute is missing, the result
        /// is 1.0 and true. If the text cannot be parsed, Version.TryParse returns false and sets
        /// the out value to null. An XPathException also gives false.
        /// </summary>
        private static bool TryLoadVersion(XmlDocument xdoc, out System.Version fileFormatVersion)
        {
            bool ret = false;
            fileFormatVersion = new Version();
            try
            {
                String xPath = String.Format("/{0}/@{1}", XML_ROOT, XML_VERSION);
                XmlAttribute xAttr = xdoc.SelectSingleNode(xPath) as XmlAttribute;
                if (xAttr != null)
                {
                    ret = Version.TryParse(xAttr.Value, out fileFormatVersion);
                }
                else
                {
                    // A missing attribute counts as format 1.0 rather than as an error.
                    fileFormatVersion = new Version(1, 0);
                    ret = true;
                }
            }
            catch (XPathException) 
            {
                ret = false;
            }
            return ret;
        }

        #endregion Static methods

        #region Load


        /// <summary>
        /// Sequence: reject null arguments, verify the CRC, report a mismatch, record the version,
        /// parse, then mark the object Loaded. The from node is only read for its FileName in the
        /// mismatch message.
        /// </summary>
        public void Load(System.Version version, XmlDocument xdoc, SafetyFileNode from)
        {
            if (version == null)
            {
                throw new System.ArgumentNullException("version");
            }
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }
            GroupConfigXmlCrcVerifier crcVerifier = new GroupConfigXmlCrcVerifier(version);
            // The verifier is built for the version the caller passes, not for the version stored
            // in the file.
            this.FileCrcMismatch = !crcVerifier.Verify(xdoc);
            if (this.FileCrcMismatch)
            {
                IServiceProvider serviceProvider = mSafetyProjectNode.Site;
                String errorMsg = String.Format("The calculated CRC checksum of the group config file \"{0}\" does not match the saved CRC checksum. " +
                    "Please verify the group config file.", from.FileName);
                // The message box appears only when the project node has a site; without one, the
                // mismatch is recorded only in FileCrcMismatch.
                if (serviceProvider != null)
                {
                    MessageBoxHelper.ShowMessageBox(serviceProvider, errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, DialogResult.OK);
                }
            }
            VersionLoaded = version;
            Load(xdoc.DocumentElement);
            // Set only after parsing completes, so an exception thrown by the protected Load
            // leaves the state unchanged and Initialize will still see the state from before.
            mCreationState = GroupConfigCreationState.Loaded;            
        }        

        /// <summary>
        /// Rebuilds all state from scratch and then overlays whatever the document contains.
        /// Missing sections or elements keep their defaults, unknown top-level sections and unknown
        /// general settings are skipped, and an unexpected element under the ports section or
        /// inside a mapping throws NotImplementedException.
        /// </summary>
        protected virtual void Load(XmlNode xnode)
        {
            GroupGeneralConfig = new GroupGeneralConfig();
            GroupGeneralConfig.GroupOrderId = 1;
            GroupGeneralConfig.MapDiag = false;
            GroupGeneralConfig.MapState = false;

            // The order of the five ports (ErrAck and RunStop as inputs, then ComErr, FbErr and
            // OutErr as outputs) is also the order in which WriteXmlStart writes them.
            GroupPortsConfig = new ObservableCollection<GroupPort>();
            GroupPort gp = new GroupPort();
            gp.GroupPortXmlName = GroupPorts.ErrAck;
            gp.GroupPortName = Resources.Properties.Resources.TwinSAFEGroupAliasPortToStringConverter_ErrAck;
            gp.Direction = "input";
            GroupPortsConfig.Add(gp);
            gp = new GroupPort();
            gp.GroupPortXmlName = GroupPorts.RunStop;
            gp.GroupPortName = Resources.Properties.Resources.TwinSAFEGroupAliasPortToStringConverter_RunStop;
            gp.Direction = "input";
            GroupPortsConfig.Add(gp);
            gp = new GroupPort();
            gp.GroupPortXmlName = GroupPorts.ComErr;
            gp.GroupPortName = Resources.Properties.Resources.TwinSAFEGroupAliasPortToStringConverter_ComErr;
            gp.Direction = "output";
            GroupPortsConfig.Add(gp);
            gp = new GroupPort();
            gp.GroupPortXmlName = GroupPorts.FbErr;
            gp.GroupPortName = Resources.Properties.Resources.TwinSAFEGroupAliasPortToStringConverter_FbErr;
            gp.Direction = "output";
            GroupPortsConfig.Add(gp);
            gp = new GroupPort();
            gp.GroupPortXmlName = GroupPorts.OutErr;
            gp.GroupPortName = Resources.Properties.Resources.TwinSAFEGroupAliasPortToStringConverter_OutErr;
            gp.Direction = "output";
            GroupPortsConfig.Add(gp);
            this.InternalGroupInputs = new ObservableCollection<IoExchangeData>();
            this.InternalGroupOutputs = new ObservableCollection<IoExchangeData>();
            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(XPath);
            // If the document has no GroupConfig root, all defaults set above stay in place.
            if (rootNode != null)
            {
                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case XML_GROUPGENERALCONFIG:
                            foreach (XmlNode generalNode in node.ChildNodes)
                            {
                                switch (generalNode.Name)
                                {
                                    case XML_GROUPORDERID:
                                        // The 1 is overwritten by the out parameter; if parsing
                                        // fails, GroupOrderId keeps its previous value, which is
                                        // the default 1 unless an earlier GroupOrderId element was
                                        // parsed.
                                        int groupOrderId = 1;
                                        if (StringParsing.TryParseHexDecValue(generalNode.InnerText, out groupOrderId))
                                        {
                                            this.GroupGeneralConfig.GroupOrderId = groupOrderId;
                                        }
                                        break;
                                    case XML_MAPDIAG:
                                        bool mapDiag;
                                        if (StringParsing.TryParseBool(generalNode.InnerText, out mapDiag))
                                        {
                                            this.GroupGeneralConfig.MapDiag = mapDiag;
                                        }
                                        break;
                                    case XML_MAPSTATE:
                                        bool mapState;
                                        if (StringParsing.TryParseBool(generalNode.InnerText, out mapState))
                                        {
                                            this.GroupGeneralConfig.MapState = mapState;
                                        }
                                        break;
                                }
                            }
                            break;
                        case XML_GROUPPORTSCONFIG:
                            foreach (XmlNode portConfigNode in node.ChildNodes)
                            {
                                // Any child that is not one of the five port names, including a
                                // comment node named "#comment", reaches the default branch and
                                // throws.
                                switch (portConfigNode.Name)
                                {
                                    case XML_ERRACK:
                                        // First always finds a match because all five ports were
                                        // added above; a repeated port element replaces the
                                        // mappings loaded for the earlier one.
                                        gp = (from gpm in GroupPortsConfig
                                              where gpm.GroupPortXmlName == GroupPorts.ErrAck
                                              select gpm).First();
                                        gp.GroupPortMappings = LoadMappings(portConfigNode);
                                        break;
                                    case XML_RUNSTOP:
                                        gp = (from gpm in GroupPortsConfig
                                              where gpm.GroupPortXmlName == GroupPorts.RunStop
                                              select gpm).First();
                                        gp.GroupPortMappings = LoadMappings(portConfigNode);
                                        break;
                                    case XML_COMERR:
                                        gp = (from gpm in GroupPortsConfig
                                              where gpm.GroupPortXmlName == GroupPorts.ComErr
                                              select gpm).First();
                                        gp.GroupPortMappings = LoadMappings(portConfigNode);
                                        break;
                                    case XML_FBERR:
                                        gp = (from gpm in GroupPortsConfig
                                              where gpm.GroupPortXmlName == GroupPorts.FbErr
                                              select gpm).First();
                                        gp.GroupPortMappings = LoadMappings(portConfigNode);
                                        break;
                                    case XML_OUTERR:
                                        gp = (from gpm in GroupPortsConfig 
                                              where gpm.GroupPortXmlName == GroupPorts.OutErr 
                                              select gpm).First();
                                        gp.GroupPortMappings = LoadMappings(portConfigNode);
                                        break;
                                    default:
                                        throw new NotImplementedException("Not expected Xml node in " + Name + "!");
                                }
                            }
                            break;
                        case XML_GROUPINPUTSCONFIG:
                            // Every child becomes an entry; its element name is not checked
                            // against IOElement.
                            foreach (XmlNode inputsNode in node.ChildNodes)
                            {
                                this.InternalGroupInputs.Add(LoadGroupIO(inputsNode, IoDirection.In));
                            }
                            break;
                        case XML_GROUPOUTPUTSCONFIG:
                            foreach (XmlNode outputsNode in node.ChildNodes)
                            {
                                this.InternalGroupOutputs.Add(LoadGroupIO(outputsNode, IoDirection.Out));
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one entry from the IOName, IODataType and IOBitSize children and ignores any
        /// other child. A blank name or data type, or a bit size that does not parse, leaves the
        /// IoExchangeData default for that member. The direction comes from the caller, not from
        /// the XML.
        /// </summary>
        private IoExchangeData LoadGroupIO(XmlNode node, IoDirection direction)
        {
            IoExchangeData ioElement = new IoExchangeData();
            int bitSize = 0;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_IONAME:
                        if (String.IsNullOrWhiteSpace(childNode.InnerText)) break;
                        ioElement.Name = childNode.InnerText;
                        break;
                    case XML_IODATATYPE:
                        if (String.IsNullOrWhiteSpace(childNode.InnerText)) break;
                        ioElement.DataType = childNode.InnerText;
                        break;
                    case XML_IOBITSIZE:
                        // Reset before each parse so that a failed parse cannot carry a value over
                        // from an earlier IOBitSize element.
                        bitSize = 0;
                        if (StringParsing.TryParseHexDecValue(childNode.InnerText, out bitSize)) 
                        { ioElement.BitSize = bitSize; }
                        break;
                }
            }
            ioElement.Direction = direction;
            return ioElement;
        }

        /// <summary>
        /// Stricter than LoadGroupIO: every child must be a Mapping element, and every child of a
        /// Mapping must be one of its five known fields; anything else throws. Blank strings leave
        /// String.Empty, and numbers that do not parse leave 0, the defaults set by the
        /// GroupPortMapping constructor.
        /// </summary>
        private ObservableCollection<GroupPortMapping> LoadMappings(XmlNode node)
        {
            ObservableCollection<GroupPortMapping> ret = new ObservableCollection<GroupPortMapping>();
            foreach (XmlNode gpMappingNode in node.ChildNodes)
            {
                if (gpMappingNode.Name == XML_MAPPING)
                {
                    GroupPortMapping gpm = new GroupPortMapping();
                    // One scratch variable serves all three numeric fields; it is reset before
                    // each parse and copied only when the parse succeeds.
                    int val = 0;
                    foreach (XmlNode gpmChildNode in gpMappingNode.ChildNodes)
                    {
                        switch (gpmChildNode.Name)
                        {
                            case XML_GROUPNAME:
                                if (!string.IsNullOrWhiteSpace(gpmChildNode.InnerText))
                                {
                                    gpm.GroupName = gpmChildNode.InnerText;
                                }
                                break;
                            case XML_SDSID:
                                val = 0;
                                if (StringParsing.TryParseHexDecValue(gpmChildNode.InnerText, out val))
                                {
                                    gpm.SdsId = val;
                                }
                                break;
                            case XML_DIRECTION:
                                if (!string.IsNullOrWhiteSpace(gpmChildNode.InnerText))
                                {
                                    gpm.Direction = gpmChildNode.InnerText;
                                }
                                break;
                            case XML_FUNCTIONID:
                                val = 0;
                                if (StringParsing.TryParseHexDecValue(gpmChildNode.InnerText, out val))
                                {
                                    gpm.FunctionId = val;
                                }
                                break;
                            case XML_CHANNELID:
                                val = 0;
                                if (StringParsing.TryParseHexDecValue(gpmChildNode.InnerText, out val))
                                {
                                    gpm.ChannelId = val;
                                }
                                break;
                            default:
                                throw new NotImplementedException("Not expected Xml node in " + Name + "!");
                        }
                    }
                    ret.Add(gpm);
                }
                else
                {
                    throw new NotImplementedException("Not expected Xml node in " + Name + "!");
                }
            }
            return ret;
        }

        /// <summary>
        /// Must follow a successful Load. It binds the file node, which also replaces the project
        /// node with the node's ProjectMgr, and it replaces the handler. A second call throws
        /// because the state is then Initialized.
        /// </summary>
        public void Initialize(SafetyFileNode represents, GroupConfigHandler handler)
        {
            if (represents == null) 
            {
                throw new ArgumentNullException("represents");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            if (mCreationState != GroupConfigCreationState.Loaded)
            {
                throw new Exception("GroupConfig has not loaded GRO file content yet");
            }
            this.SafetyFileNode = represents;
            this.GroupConfigHandler = handler;
            mCreationState = GroupConfigCreationState.Initialized;
        }

        #endregion Load

        #region Save

        /// <summary>
        /// The save, save-as, can-save, end-edit and parameterless reload operations all delegate
        /// to GroupConfigHandler and pass this instance.
        /// </summary>
        public bool CanSave()
        {
            return GroupConfigHandler.CanSave(this);
        }

        public bool CanSave(String filename)
        {
            return GroupConfigHandler.CanSave(this, filename);
        }

        public void Save()
        {
            GroupConfigHandler.Save(this);
        }

        public void SaveAs(string filename)
        {
            GroupConfigHandler.SaveAs(this, filename);
        }


        public void EndEdit()
        {
            GroupConfigHandler.EndEdit(this); 
        }

        /// <summary>
        /// Writes through ToXml(MemoryStream) and decodes the bytes with the CRC settings'
        /// encoding, skipping as many leading bytes as that encoding's preamble is long. This
        /// assumes the writer emitted the preamble at the start of the stream. For a preamble of
        /// three bytes, a 120-byte buffer is decoded from offset 3 for 117 bytes.
        /// </summary>
        public String ToXml()
        {
            String rgoXmlText = String.Empty;
            using (MemoryStream memStream = new MemoryStream())
            {
                ToXml(memStream);
                int nrBytesToSkip = GroupConfigXmlCrcSettings.Encoding.GetPreamble().Length;
                Byte[] byteArray = memStream.ToArray();
                rgoXmlText = GroupConfigXmlCrcSettings.Encoding.GetString(byteArray, nrBytesToSkip, byteArray.Length - nrBytesToSkip);
            }
            return rgoXmlText;
        }

        /// <summary>
        /// Returns true only if both the start and the end parts were written without an exception;
        /// the writer and the stream are flushed before the writer is disposed.
        /// </summary>
        public bool ToXml(MemoryStream memStream)
        {
            bool ret = true;
            using (GroupConfigXmlCrcWriter writer = new GroupConfigXmlCrcWriter(memStream))
            {
                ret = WriteXmlStart(writer);
                // WriteXmlEnd comes first in the expression so that it runs even after
                // WriteXmlStart failed; with ret first, the && would skip it.
                ret = WriteXmlEnd(writer) && ret;
                writer.Flush();
                memStream.Flush();
            }
            return ret;
        }

        /// <summary>
        /// Writes the declaration, opens the root with its Version attribute and writes the four
        /// sections, but leaves the root open. WriteXmlEnd closes it, so an override can add
        /// further children in between. Any exception makes the method return false, and whatever
        /// was already written stays in the writer.
        /// </summary>
        protected virtual bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                xmlWriter.WriteStartDocument();
                
                xmlWriter.WriteStartElement(XML_ROOT);
                // ToString(2) writes only major and minor, so Version(1,0) becomes "1.0", which
                // TryLoadCoreSettings then matches exactly.
                xmlWriter.WriteAttributeString(XML_VERSION, VersionWriting.ToString(2));
                xmlWriter.WriteStartElement(XML_GROUPGENERALCONFIG);
                xmlWriter.WriteElementString(XML_GROUPORDERID, GroupGeneralConfig.GroupOrderId.ToString());
                xmlWriter.WriteElementString(XML_MAPDIAG, GroupGeneralConfig.MapDiag.ToString());
                xmlWriter.WriteElementString(XML_MAPSTATE, GroupGeneralConfig.MapState.ToString());
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement(XML_GROUPPORTSCONFIG);
                foreach (GroupPort gpc in GroupPortsConfig)
                {
                    // The enum member name becomes the element name, and Load recognizes only
                    // ErrAck, RunStop, ComErr, FbErr and OutErr, so these names must stay equal to
                    // the XML_ constants for a file to load again.
                    xmlWriter.WriteStartElement(gpc.GroupPortXmlName.ToString());
                    foreach (GroupPortMapping gpm in gpc.GroupPortMappings)
                    {
                        xmlWriter.WriteStartElement(XML_MAPPING);
                        xmlWriter.WriteElementString(XML_GROUPNAME, gpm.GroupName);
                        // Numbers are written with the default ToString, while Load reads them
                        // back through StringParsing.TryParseHexDecValue.
                        xmlWriter.WriteElementString(XML_SDSID, gpm.SdsId.ToString());
                        xmlWriter.WriteElementString(XML_DIRECTION, gpm.Direction);
                        xmlWriter.WriteElementString(XML_FUNCTIONID, gpm.FunctionId.ToString());
                        xmlWriter.WriteElementString(XML_CHANNELID, gpm.ChannelId.ToString());
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement(XML_GROUPINPUTSCONFIG);
                // Inputs and outputs use the same IOElement layout; direction is not written,
                // because Load derives it from the enclosing section.
                foreach (IoExchangeData ioi in this.InternalGroupInputs)
                {
                    xmlWriter.WriteStartElement(XML_IOELEMENT);
                    xmlWriter.WriteElementString(XML_IONAME, ioi.Name);
                    xmlWriter.WriteElementString(XML_IODATATYPE, ioi.DataType);
                    xmlWriter.WriteElementString(XML_IOBITSIZE, ioi.BitSize.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement(XML_GROUPOUTPUTSCONFIG);
                foreach (IoExchangeData ioi in InternalGroupOutputs)
                {
                    xmlWriter.WriteStartElement(XML_IOELEMENT);
                    xmlWriter.WriteElementString(XML_IONAME, ioi.Name);
                    xmlWriter.WriteElementString(XML_IODATATYPE, ioi.DataType);
                    xmlWriter.WriteElementString(XML_IOBITSIZE, ioi.BitSize.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            catch { ret = false; }
            return ret;
        }

        /// <summary>
        /// Closes the root element left open by WriteXmlStart and then ends the document.
        /// </summary>
        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            catch { ret = false; }
            return ret;
        }

        public void Reload()
        {
            GroupConfigHandler.Reload(this);
        }

        /// <summary>
        /// Like Load, but allowed only after Initialize. It shows no message box and does not
        /// change the lifecycle state. Because the protected Load creates new collections, any
        /// clone or other holder of the previous collections keeps the old data.
        /// </summary>
        public void Reload(System.Version version, XmlDocument xdoc)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }
            if (mCreationState != GroupConfigCreationState.Initialized)
            {
                throw new Exception("GroupConfig has to be initialized before it can be reloaded.");
            }

            GroupConfigXmlCrcVerifier crcVerifier = new GroupConfigXmlCrcVerifier(version);
            this.FileCrcMismatch = !crcVerifier.Verify(xdoc);
            VersionLoaded = version;
            Load(xdoc.DocumentElement);
        }
        #endregion Save

        /// <summary>
        /// A shallow copy: the general config, the port list and both IO lists are shared with the
        /// original, so editing a port mapping through one is seen by the other until either of
        /// them is loaded again.
        /// </summary>
        public virtual object Clone()
        {
            GroupConfig clonedGroupConfig = new GroupConfig(this.GroupConfigHandler);
            clonedGroupConfig.FileCrcMismatch = this.FileCrcMismatch;
            clonedGroupConfig.GroupGeneralConfig = this.GroupGeneralConfig;
            // The setter resolves the current file node; if that lookup returned null, the setter
            // clears the item id and the project node, which is why mItemId is copied explicitly
            // afterwards.
            clonedGroupConfig.SafetyFileNode = this.SafetyFileNode;
            clonedGroupConfig.GroupPortsConfig = this.GroupPortsConfig;
            clonedGroupConfig.mCreationState = this.mCreationState;
            clonedGroupConfig.mItemId = this.mItemId;
            clonedGroupConfig.VersionLoaded = this.VersionLoaded;
            clonedGroupConfig.InternalGroupInputs = this.InternalGroupInputs;
            clonedGroupConfig.InternalGroupOutputs = this.InternalGroupOutputs;            
            return clonedGroupConfig;
        }

        #endregion Methods

        #region XML naming
        /// <summary>
        /// Element and attribute names shared by the protected Load and WriteXmlStart; changing one
        /// changes both the read and the written format.
        /// </summary>
        private const string XML_ROOT = "GroupConfig";
        private const string XML_VERSION = "Version";

        private const string XML_GROUPGENERALCONFIG = "GroupGeneralConfig";
        private const string XML_GROUPORDERID = "GroupOrderId";
        private const string XML_MAPDIAG = "MapDiag";
        private const string XML_MAPSTATE = "MapState";

        private const string XML_GROUPPORTSCONFIG = "GroupPortsConfig";
        private const string XML_ERRACK = "ErrAck";
        private const string XML_RUNSTOP = "RunStop";
        private const string XML_COMERR = "ComErr";
        private const string XML_FBERR = "FbErr";
        private const string XML_OUTERR = "OutErr";
        private const string XML_SDSID = "SdsId";
        private const string XML_FUNCTIONID = "FunctionId";
        private const string XML_CHANNELID = "ChannelId";
        private const string XML_GROUPNAME = "GroupName";
        private const string XML_DIRECTION = "Direction";
        private const string XML_MAPPING = "Mapping";        

        private const string XML_GROUPINPUTSCONFIG = "GroupInputsConfig";
        private const string XML_GROUPOUTPUTSCONFIG = "GroupOutputsConfig";
        private const string XML_IOELEMENT = "IOElement";
        private const string XML_IONAME = "IOName";
        private const string XML_IODATATYPE = "IODataType";
        private const string XML_IOBITSIZE = "IOBitSize";
        private const string XML_IOBITOFFSET = "IOBitOffset";
       
        #endregion
        /// <summary>
        /// Format version 1.0, written by WriteXmlStart and required by TryLoadCoreSettings.
        /// </summary>
        private static System.Version mVersionWriting = new Version(1, 0);
        /// <summary>
        /// Item id of the bound file node inside mSafetyProjectNode; 0 until Initialize or Clone
        /// assigns it.
        /// </summary>
        private uint mItemId = 0;
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Not explicitly initialized, so a new instance starts with Loaded, the first enum member.
        /// </summary>
        private GroupConfigCreationState mCreationState;
    }
    #region Group config container classes

    /// <summary>
    /// Holds the group order id and the two mapping flags. The constructor defaults (1, false,
    /// false) are the values Load keeps when the file omits or misstates a setting.
    /// </summary>
    public class GroupGeneralConfig
    {
        public Int32 GroupOrderId
        {
            get;
            set;
        }

        public bool MapDiag
        {
            get;
            set;
        }

        public bool MapState
        {
            get;
            set;
        }

        public GroupGeneralConfig()
        {
            this.GroupOrderId = 1;
            this.MapDiag = false;
            this.MapState = false;
        }
    }

    /// <summary>
    /// One group port: GroupPortXmlName names its element in the file, GroupPortName holds display
    /// text from the resources, and Direction is "input" or "output" as set by Load. The mapping
    /// list starts empty rather than null, so WriteXmlStart can iterate it for every port.
    /// </summary>
    public class GroupPort
    {
        public ObservableCollection<GroupPortMapping> GroupPortMappings
        {
            get;
            set;
        }
        public GroupPorts GroupPortXmlName
        {
            get;
            set;
        }
        public string GroupPortName
        {
            get;
            set;
        }
        public string Direction
        {
            get;
            set;
        }
        public GroupPort()
        {
            GroupPortMappings = new ObservableCollection<GroupPortMapping>();
            GroupPortName = String.Empty;
            Direction = String.Empty;
        }
    }

    /// <summary>
    /// One Mapping element of a group port. Strings default to String.Empty and numbers to 0, which
    /// are the values left when LoadMappings finds a field missing, blank or unparsable.
    /// </summary>
    public class GroupPortMapping
    {
        public string GroupName
        {
            get;
            set;
        }

        public string Direction
        {
            get;
            set;
        }

        public int SdsId
        {
            get;
            set;
        }

        public int FunctionId
        {
            get;
            set;
        }

        public int ChannelId
        {
            get;
            set;
        }

        public GroupPortMapping()
        {
            GroupName = String.Empty;
            Direction = String.Empty;
            SdsId = 0;
            FunctionId = 0;
            ChannelId = 0;
        }
    }

    #endregion Group config container classes
}
