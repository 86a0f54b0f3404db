/*
 * Holds a project's data type definitions and moves them between XML and an in-memory type system.
 * A caller checks the file's format version with TryLoadCoreSettings. It then calls Load, which
 * verifies the CRC and hands the root's child nodes to the type system, and then Initialize, which
 * binds the instance to its project file node and handler; Reload requires that initialized state.
 * Writing goes the other way: ToXml serializes the project types through a CRC-aware writer, and
 * Save, SaveAs, CanSave and EndEdit defer to the handler. List changes inside the type system are
 * re-raised as ProjectDTSListChanged with this instance as sender.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    using ApplicationLanguageHandling;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.XPath;
    using TargetSystemHandling.UserAdministration;
    using UInt32BasedSerialization;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;

    /// <summary>
    /// Project DT config
    /// </summary>
    public partial class ProjectDTSConfig : ICloneable
    {
        #region Protected Properties

        /// <summary>
        /// Gets the XML path
        /// </summary>
        protected string XPath
        {
            // Yields "/ProjectDTSConfig", built from the same root constant the writer uses.
            get { return string.Format($"/{ProjectDTSConfig.XML_ROOT}"); }
        }
        #endregion Protected Properties

        #region Private Fields

        /// <summary>
        /// Identifiers of the built-in types handed to the TypeSystem constructor; only the handler
        /// constructor fills it, so it stays null after the parameterless one.
        /// </summary>
        private List<Guid> mBaseDataTypes;

        /// <summary>
        /// Item id of the project file node; with mSafetyProjectNode it lets SafetyFileNode look
        /// the node up again rather than holding the node itself.
        /// </summary>
        private uint mItemId;

        private TypeSystem mTypeSytem;


        private SafetyProjectNode mSafetyProjectNode;

        /// <summary>
        /// Initialize accepts only Loaded and Reload accepts only Initialized.
        /// </summary>
        private ProjectDTSConfigCreationState mCreationState;

        /// <summary>
        /// The one format version this class writes and the only one TryLoadCoreSettings accepts.
        /// </summary>
        private static Version mVersionWriting = new Version(1, 0);

        #region XMLDesigntime

        private const string XML_ROOT = "ProjectDTSConfig";
        private const string XML_VERSION = "Version";
        private const string XML_GENERAL = "General";

        private const string XML_DT = "ProjectDT";
        private const string XML_DTGUID = "GUID";
        private const string XML_DTCOMMENT = "Comment";
        private const string XML_DTXML = "XML";

        /*-----------Data Structure 
        <ProjectDTSConfig Version="Major.Minor">
            <ProjectDT>
                <General>
                    <GUID></GUID>
                    <Comment></Comment>
                    <XML></XML>
                </General>	
            </ProjectDT>
        </ProjectDTSConfig>
         -------------------------*/

        #endregion

        #endregion Private Fields

        #region Public Properties

        public string DefaultFileName 
        {
            get
            {
                return "DataTypes.pdts";
            }
        }

        /// <summary>
        /// Raised with this instance as sender and null event args whenever the type system reports
        /// a list change.
        /// </summary>
        public event EventHandler ProjectDTSListChanged;

        /// <summary>
        /// Gets the type system.
        /// </summary>
        /// <value>Type system.</value>
        public TypeSystem TypeSystem
        {
            get { return mTypeSytem; }
            set { mTypeSytem = value; }
        }

        public List<ProjectDTGeneralConfig> ProjectDTSList
        {
            // A missing type system yields a new empty list instead of an exception.
            get { return TypeSystem == null ? new List<ProjectDTGeneralConfig>() : TypeSystem.ProjectDTSList; }
        }

        public List<ProjectDTGeneralConfig> ProjectBaseDTSList
        {
            get { return TypeSystem.ProjectBaseDTSList; }
        }

        public ProjectDTGeneralConfig GetProjectDataType(Guid guid)
        {
            return TypeSystem.GetProjectDataType(guid);
        }
        public ProjectDTGeneralConfig GetProjectDataType(string name)
        {
            return TypeSystem.GetProjectDataType(name);
        }

        public List<ProjectDTGeneralConfig> CompleteProjectDTSList
        {
            get
            {
                // A new list is built on every call, base types first and project types after
                // them, so adding to or removing from the result leaves the type system's lists
                // unchanged.
                var tmpList = new List<ProjectDTGeneralConfig>();
                tmpList.AddRange(TypeSystem.ProjectBaseDTSList);
                tmpList.AddRange(TypeSystem.ProjectDTSList);
                return tmpList;
            }
        }

        public void AddDataType(ProjectDTGeneralConfig dtConfig)
        {
            TypeSystem.AddDataType(dtConfig);
        }

        public string Name
        {
            // Depends on SafetyFileNode resolving; when it yields null, reading this throws a
            // NullReferenceException.
            get { return SafetyFileNode.Caption; }
        }

        public ProjectDTSConfigHandler ProjectDTSConfigHandler
        {
            get;
            protected set;
        }

        public SafetyFileNode SafetyFileNode
        {
            get
            {
                // The node is looked up by item id on every read, so the result is null when no
                // project node is set, when the id no longer resolves, or when the found node is
                // not a SafetyFileNode.
                SafetyFileNode result = null;

                if (mSafetyProjectNode != null)
                {
                    result = mSafetyProjectNode.NodeFromItemId(mItemId) as SafetyFileNode;
                }

                return result;
            }
            protected set
            {
                // Only the id and the owning project node are stored; null clears both, after
                // which the getter returns null.
                if (value != null)
                {
                    mItemId = value.ID;
                    mSafetyProjectNode = value.ProjectMgr as SafetyProjectNode;
                }
                else
                {
                    mItemId = 0;
                    mSafetyProjectNode = null;
                }
            }
        }

        public Version VersionLoaded
        {
            get;
            protected set;
        }

        public static Version VersionWriting
        {
            get { return mVersionWriting; }
        }

        /// <summary>
        /// Determines the safety folder, that holds current lookup table.
        /// </summary>
        /// <value>Safety folder node.</value>
        public SafetyFolderNode GroupNode
        {
            get
            {
                SafetyFolderNode groupNode = null;

                if (SafetyFileNode != null)
                {
                    // Walks up from the file's parent and stops at the first ancestor folder of
                    // the group folder type; the result is null if the file node does not resolve
                    // or no such ancestor exists.
                    for (var node = SafetyFileNode.Parent; node != null && groupNode == null; node = node.Parent)
                    {
                        if (node is SafetyFolderNode && ((SafetyFolderNode)node).Type == FolderType.TwinSafeGroup)
                        {
                            groupNode = ((SafetyFolderNode)node);
                        }
                    }
                }

                return groupNode;
            }
        }

        /// <summary>
        /// Set by Load and Reload from the CRC check; true means the document's stored checksum did
        /// not match the calculated one.
        /// </summary>
        public bool FileCrcMismatch
        {
            get;
            private set;
        }

        /// <summary>
        /// Loaded is the first member and therefore the enum's default, which a new instance holds
        /// until Initialize runs.
        /// </summary>
        private enum ProjectDTSConfigCreationState
        {
            Loaded,
            Initialized
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Leaves the handler, base type list and type system unset; ProjectDTSList then returns an
        /// empty list, while members that call TypeSystem or the handler need those assigned first.
        /// </summary>
        public ProjectDTSConfig() 
        {

        }
        public ProjectDTSConfig(ProjectDTSConfigHandler lutsCfgHandler)
        {
            ProjectDTSConfigHandler = lutsCfgHandler;

            //set principal data types
            mBaseDataTypes = new List<Guid>();
            // Base type identifiers passed to the type system; the list is fixed apart from the
            // one conditional entry below.
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000010"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000002"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000003"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000005"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000006"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000008"));
            mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-000000000009"));
            // The extra base type is added only when a handler is given and the project's
            // application language is SafetyC.
            if (ProjectDTSConfigHandler != null && ProjectDTSConfigHandler.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is SafetyC)
            {
                mBaseDataTypes.Add(new Guid("18071995-0000-0000-0000-00000000000d"));
            }
            mTypeSytem = new TypeSystem(mBaseDataTypes);
            // Forwards list changes from the type system through this instance's own event.
            mTypeSytem.ProjectDTSListChanged += this.MTypeSytem_ProjectDTSListChanged;

            // if lutsCfgHandler is null, this instance should only be used to Execute XmlLoad
            if (lutsCfgHandler != null)
            {
                mSafetyProjectNode = lutsCfgHandler.SafetyProjectNode;
            }
        }

        private void MTypeSytem_ProjectDTSListChanged(object sender, EventArgs e)
        {
            // The delegate is copied before the null check, so an unsubscribe between the check
            // and the call cannot leave a null handler.
            var handler = ProjectDTSListChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Verifies if xml could be parsed without erros and if xml supported file format version.
        /// Major.Minor identifiers must match!
        /// </summary>
        /// <param name="xdoc">XML document to be parsed.</param>
        public static bool TryLoadCoreSettings(XmlDocument xdoc, out Version fileFormatVersion)
        {
            bool success = false;
            fileFormatVersion = new Version();

            // An unreadable version attribute fails here and returns false without the version
            // comparison.
            if (TryLoadVersion(xdoc, out fileFormatVersion))
            {
                // Only an exact match passes: an attribute of "1.0" or no attribute gives 1.0 and
                // succeeds, while "1.1" or "1.0.0" parses to an unequal Version and returns false,
                // with fileFormatVersion still holding that parsed value.
                if (fileFormatVersion != VersionWriting)
                {
                    return false;
                };

                // Ok, xml could be loaded without errors and supports file format version
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Try to load xml file format version. If not defined minimum version for project DT's has to be assumed.
        /// All project DT's were defined in minimum version 1.0.
        /// </summary>
        /// <param name="xdoc">XML document to be parsed.</param>
        /// <param name="fileFormatVersion">xml version that has been defined in file, otherwise version 1.0</param>
        /// <returns>true if xml could be parsed without errors, otherwise false.</returns>
        private static bool TryLoadVersion(XmlDocument xdoc, out Version fileFormatVersion)
        {
            bool success = false;
            fileFormatVersion = new Version();

            try
            {
                // Selects the Version attribute of the root element, "/ProjectDTSConfig/@Version".
                string xPath = string.Format("/{0}/@{1}", XML_ROOT, XML_VERSION);

                var xmlAttribute = xdoc.SelectSingleNode(xPath) as XmlAttribute;
                if (xmlAttribute != null)
                {
                    // A present but unparseable value makes TryParse fail, so the method returns
                    // false with fileFormatVersion set to null.
                    success = Version.TryParse(xmlAttribute.Value, out fileFormatVersion);
                }
                else
                {
                    // All project DT's were defined in "minimum" version 1.0.
                    // If attribute "Version" has not been set, default version has to be assumed.
                    fileFormatVersion = new Version(1, 0);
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
        /// Loads the xml document
        /// </summary>
        /// <param name="xdoc">The xml document to be loaded</param>
        /// <param name="from">The project file node from where the xml document loaded from</param>
        public void Load(Version version, XmlDocument xdoc, SafetyFileNode from)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            if (xdoc == null) throw new ArgumentNullException(nameof(xdoc));

            var validator = new ProjectDTSConfigXmlCrcVerifier(version);
            // A mismatch does not stop loading: the flag is recorded, a message is shown when
            // possible, and the definitions are still loaded below.
            FileCrcMismatch = !validator.Verify(xdoc);
            if (FileCrcMismatch == true)
            {
                // With a null project node there is no service provider here.
                var sp = mSafetyProjectNode?.Site;

                // The message box needs the project node's site as service provider; without one,
                // the mismatch is only recorded in FileCrcMismatch.
                if (sp != null)
                {
                    var message = $"The calculated CRC checksum of the project lookup tables config file \"{from.FileName}\" does not match the saved CRC checksum. Please verify the project lookup tables config file.";
                    MessageBoxHelper.ShowMessageBox
                    (
                         sp,
                        message,
                        string.Empty,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        DialogResult.OK
                    );
                }
            }

            VersionLoaded = version;

            // All child nodes of the root element go to the type system, and only then does the
            // state become Loaded.
            TypeSystem.LoadProjectDTSDefinitionsFromXmlNode(xdoc.DocumentElement.ChildNodes);
            mCreationState = ProjectDTSConfigCreationState.Loaded;
        }


        public void RemoveProjectDTGeneralConfig(ProjectDTGeneralConfig param)
        {
            TypeSystem.RemoveProjectDTSDefinition(param);
        }

        /// <summary>
        /// Initializes the ProjectDTSConfig
        /// </summary>
        /// <param name="represents">The SafetyFile represented by this ProjectDTSConfig</param>
        /// <param name="handler">Instance of ProjectDTSConfigHandler to be used</param>
        public void Initialize(SafetyFileNode represents, ProjectDTSConfigHandler handler)
        {
            if (represents == null) throw new ArgumentNullException(nameof(represents));
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            // A second call throws, because the first call has already moved the state to
            // Initialized.
            if (mCreationState != ProjectDTSConfigCreationState.Loaded)
            {
                throw new Exception("ProjectDTSConfig has not loaded GRO file content yet");
            }
            // Setting SafetyFileNode also replaces the stored project node with the file node's
            // project manager.
            SafetyFileNode = represents;
            ProjectDTSConfigHandler = handler;
            mCreationState = ProjectDTSConfigCreationState.Initialized;
        }

        /// <summary>
        /// Check if schemaGRO file is checked out
        /// </summary>
        /// <returns></returns>
        public bool CanSave()
        {
            // The save-related calls below all defer to the handler, passing this instance.
            return ProjectDTSConfigHandler.CanSave(this);
        }

        public bool CanSave(string filename)
        {
            return ProjectDTSConfigHandler.CanSave(this, filename);
        }

        /// <summary>
        /// Checks out the schemaGRO file and saves it
        /// </summary>
        public void Save()
        {
            ProjectDTSConfigHandler.Save(this);
        }

        /// <summary>
        /// Save the lookup tables config file, without overwriting the existing
        /// </summary>
        /// <param name="filename"></param>
        public void SaveAs(string filename)
        {
            ProjectDTSConfigHandler.SaveAs(this, filename);
        }

        #endregion Private Methods

        #region Public Methods

        public int WriteProjectDTSConfigDumpToFile(string folderName, out string fileName, List<ProjectDTGeneralConfig> listOfConfigs = null)
        {
            int returnValue = 0;
            // The path is built before the try, so fileName is set even when writing fails; for
            // example, folder "out" gives "out\DataTypes.pdts".
            fileName = Path.Combine(folderName, DefaultFileName);
            try
            {
                // File.Create replaces any existing file; the XML is built in memory first, then
                // rewound and copied into it.
                using (FileStream fs = File.Create(fileName))
                {
                    MemoryStream mstream = new MemoryStream();
                    ToXml(mstream, listOfConfigs);
                    mstream.Seek(0, SeekOrigin.Begin);
                    mstream.CopyTo(fs);
                    fs.Close();
                }
            }
            catch
            {
                // Any exception during creation, serialization or copying becomes E_FAIL instead
                // of propagating, while 0 means success.
                returnValue = Microsoft.VisualStudio.VSConstants.E_FAIL;
            }
            return returnValue;
        }

        /// <summary>
        /// Checks in the schemaGRO file
        /// </summary>
        public void EndEdit()
        {
            ProjectDTSConfigHandler.EndEdit(this);
        }

        /// <summary>
        /// return a string representation of this ProjectDTSConfig in xml format
        /// </summary>
        public string ToXml()
        {
            string retVal = string.Empty;
            using (var memStream = new MemoryStream())
            {
                this.ToXml(memStream);

                // Bytes as long as the encoding's preamble are skipped when decoding; with a
                // 3-byte preamble and 100 bytes written, bytes 3 to 99 become the string.
                var preambleLength = ProjectDTSConfigXmlCrcSettings.Encoding.GetPreamble().Length;

                var readBytes = memStream.ToArray();

                retVal = ProjectDTSConfigXmlCrcSettings.Encoding.GetString(readBytes, preambleLength, readBytes.Length - preambleLength);
            }
            return retVal;
        }

        public bool ToXml(MemoryStream memStream, List<ProjectDTGeneralConfig> listOfConfigs = null)
        {
            var success = true;
            using (var xmlWriter = new ProjectDTSConfigXmlCrcWriter(memStream))
            {
                success = WriteXmlStart(xmlWriter,listOfConfigs);

                // WriteXmlEnd sits before && so short-circuiting cannot skip it after a failed
                // start; the result is true only if both steps succeed.
                success = WriteXmlEnd(xmlWriter) && success;

                // Flushed before the writer is disposed, so all XML is in memStream when the
                // caller reads it.
                xmlWriter.Flush();
                memStream.Flush();
            }
            return success;
        }

        protected virtual bool WriteXmlStart(XmlWriter xmlWriter, List<ProjectDTGeneralConfig> listOfConfigs = null)
        {
            var success = true;

            try
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(XML_ROOT);
                // ToString(2) writes only major and minor, giving "1.0", which TryLoadVersion
                // parses back to a Version equal to VersionWriting.
                xmlWriter.WriteAttributeString(XML_VERSION, VersionWriting.ToString(2));

                // Without an explicit list, the type system's project types are written; base
                // types are written only if the caller passes them.
                if (listOfConfigs == null)
                {
                    foreach (var prjDTGeneralConfig in ProjectDTSList)
                    {
                        xmlWriter.WriteStartElement(XML_DT);
                        xmlWriter.WriteStartElement(XML_GENERAL);
                        xmlWriter.WriteElementString(XML_DTGUID, prjDTGeneralConfig.GUID.ToString());
                        xmlWriter.WriteElementString(XML_DTCOMMENT, prjDTGeneralConfig.Comment);

                        // The XML description goes out as element text, so the writer escapes its
                        // markup instead of embedding it as child nodes.
                        xmlWriter.WriteElementString(XML_DTXML, prjDTGeneralConfig.XMLDescription);
                        xmlWriter.WriteEndElement();//</General>
                        xmlWriter.WriteEndElement();//</ProjectDT>
                    }
                }
                else
                {
                    foreach (var prjDTGeneralConfig in listOfConfigs)
                    {
                        xmlWriter.WriteStartElement(XML_DT);
                        xmlWriter.WriteStartElement(XML_GENERAL);
                        xmlWriter.WriteElementString(XML_DTGUID, prjDTGeneralConfig.GUID.ToString());
                        xmlWriter.WriteElementString(XML_DTCOMMENT, prjDTGeneralConfig.Comment);

                        xmlWriter.WriteElementString(XML_DTXML, prjDTGeneralConfig.XMLDescription);
                        xmlWriter.WriteEndElement();//</General>
                        xmlWriter.WriteEndElement();//</ProjectDT>
                    }
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
                // Any exception stops writing the remaining entries and yields false.
                success = false;
            }

            return success;
        }

        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            var success = true;
            try
            {
                // Closes the root element opened in WriteXmlStart; any exception yields false.
                xmlWriter.WriteEndElement();//ProjectDTSConfig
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
            ProjectDTSConfigHandler.Reload(this);
        }

        public void Reload(Version version, XmlDocument xdoc)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            if (xdoc == null) throw new ArgumentNullException(nameof(xdoc));
            // Unlike Load, this requires the Initialized state and shows no message on a CRC
            // mismatch; it only records the result in FileCrcMismatch.
            if (mCreationState != ProjectDTSConfigCreationState.Initialized)
            {
                throw new Exception($"{nameof(ProjectDTSConfig)} has to be initialized before it can be reloaded.");
            }

            var validator = new ProjectDTSConfigXmlCrcVerifier(version);
            FileCrcMismatch = !validator.Verify(xdoc);

            VersionLoaded = version;

            TypeSystem.LoadProjectDTSDefinitionsFromXmlNode(xdoc.DocumentElement.ChildNodes);

        }

        public virtual object Clone()
        {
            // The clone shares this instance's TypeSystem object; mItemId is assigned after
            // SafetyFileNode, so the original id survives even when the node no longer resolves
            // and the setter has cleared it.
            return new ProjectDTSConfig(ProjectDTSConfigHandler)
            {
                FileCrcMismatch = this.FileCrcMismatch,
                TypeSystem = this.TypeSystem,
                SafetyFileNode = this.SafetyFileNode,
                mCreationState = this.mCreationState,
                mItemId = this.mItemId,
                VersionLoaded = this.VersionLoaded
            };
        }
        #endregion Public Methods

    }
}
