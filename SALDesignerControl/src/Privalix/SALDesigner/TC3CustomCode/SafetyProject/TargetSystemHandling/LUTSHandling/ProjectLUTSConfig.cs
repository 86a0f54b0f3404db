/* USING */
#region Using Directives
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;                   // MessageBox
using System.Globalization;                   // NumberFormats
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling; // ProjectLUTConfig
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils; // StringParsing
#endregion // Using Directives

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
    #region ### CLASS ProjectLUTSConfig ###
    /// <summary>
    /// This class represents the safety project lookup tables configuration file.
    /// </summary>
    public class ProjectLUTSConfig : ICloneable
    {
        #region ### Enums ###
        /// <summary>
        /// This tracks the lifecycle of the object. Initialize needs Loaded, and Reload needs
        /// Initialized. A newly constructed object holds the default value, Loaded, even before
        /// Load has run.
        /// </summary>
        private enum ProjectLUTSConfigCreationState
        {
            Loaded,
            Initialized
        }
        #endregion

        #region ### Constants ###
        private const string XML_ROOT = "ProjectLUTSConfig";
        private const string XML_VERSION = "Version";
        private const string XML_GENERAL = "General";
        private const string XML_LUT = "ProjectLUT";
        private const string XML_LUTID = "ID";
        private const string XML_LUTNAME = "Name";
        private const string XML_LUTCOMMENT = "Comment";
        private const string XML_NUMBEROFELEMSDIM1 = "NumberOfElemsDim1";
        private const string XML_NUMBEROFELEMSDIM2 = "NumberOfElemsDim2";
        private const string XML_NUMBEROFELEMSDIM3 = "NumberOfElemsDim3";
        private const string XML_DATATYPE = "DataType";
        private const string XML_DATA = "Data";
        private const string XML_ELEM = "Elem";
        private const string XML_SHOWINHEX = "ShowInHex";
        #endregion

        #region ### Members ###
        /// <summary>
        /// Only files with exactly this version pass TryLoadCoreSettings. The root Version
        /// attribute is written from it with two components, for example "1.0".
        /// </summary>
        private static Version mVersionWriting = new Version(1, 0);
        private uint mItemId;
        private SafetyProjectNode mSafetyProjectNode;
        private ProjectLUTSConfigCreationState mCreationState;
        #endregion

        #region ### Public Properites ###
        /// <summary>
        /// Gets/Sets a collection of project lookup tables as read from project lookup table configuration file.
        /// </summary>
        public List<ProjectLUTConfig> ProjectLUTS { get; set; }

        /// <summary>
        /// Gets the name of this <see cref="ProjectLUTSConfig"/> instance.
        /// </summary>
        public String Name
        {
            // This throws a NullReferenceException when no file node can be resolved, for example
            // before Initialize. Error messages in Load use this value.
            get { return this.SafetyFileNode.Caption; }
        }
        /// <summary>
        /// Gets the handler of this <see cref="ProjectLUTSConfig"/> instance, used to manage state of this <see cref="ProjectLUTSConfig"/> instance.
        /// </summary>
        public ProjectLUTSConfigHandler ProjectLUTSConfigHandler
        {
            get;
            protected set;
        }
        /// <summary>
        /// Gets the default name of the project lookup table configuration file in the safety project.
        /// </summary>
        public String DefaultFileName
        {
            get { return ("LookUpTables.pluts"); }
        }

        /// <summary>
        /// Gets the represented <see cref="SafetyFileNode"/>.
        /// </summary>
        public SafetyFileNode SafetyFileNode
        {
            get
            {
                SafetyFileNode safetyFileNode = null;
                if (mSafetyProjectNode != null)
                {
                    // Only the item id and the project node are stored. The file node is looked up
                    // again on each access, so it returns null once the item is gone from the
                    // hierarchy.
                    safetyFileNode = mSafetyProjectNode.NodeFromItemId(mItemId) as SafetyFileNode;
                }
                return (safetyFileNode);
            }
            protected set
            {
                // Assigning null detaches the object completely: it clears both the item id and
                // the project node.
                if (value == null)
                {
                    mItemId = 0;
                    mSafetyProjectNode = null;
                }
                else
                {
                    mItemId = value.ID;                                       // implicit Microsoft.VisualStudio.Project.HierarchyNode.ID
                    mSafetyProjectNode = value.ProjectMgr as SafetyProjectNode; // implicit Microsoft.VisualStudio.Project.HierarchyNode.ProjectMgr
                }
            }
        }
        /// <summary>
        /// Gets the version of the loaded lookup table configuration file.
        /// </summary>
        public Version VersionLoaded
        {
            get;
            protected set;
        }
        /// <summary>
        /// Gets the version of the lookup table configuration file which will be written by the method <see cref="ProjectLUTSConfig.ToXml()"/>.
        /// </summary>
        public static Version VersionWriting
        {
            get { return (mVersionWriting); }
        }
        /// <summary>
        /// Signales if the CRC of the loaded lookup table configuration file does not match.
        /// </summary>
        public bool FileCrcMismatch
        {
            get;
            private set;
        }
        #endregion

        protected String XPath
        {
            get { return (String.Format("/{0}", XML_ROOT)); }
        }

        #region ### Construction ###
        /// <summary>
        /// Constructs a new <see cref="ProjectLUTSConfig"/> instance.
        /// </summary>
        /// <remarks>
        /// The <see cref="ProjectLUTSConfig"/> instance will be constructed and can then be loaded by the
        /// public method <see cref="Load(Version,XmlDocument,SafetyFileNode)"/>.
        /// <br/>
        /// The <see cref="ProjectLUTSConfig"/> instance is not initialized and cannot be saved by the public method <see cref="ProjectLUTSConfig.Save()"/>.
        /// To initialize it call the public method <see cref="ProjectLUTSConfig.Initialize"/>.
        /// </remarks>
        public ProjectLUTSConfig()
        {
            // empty block
        }
        /// <summary>
        /// Constructs a new <see cref="ProjectLUTSConfig"/> instance.
        /// </summary>
        /// <param name="lutsCfgHandler">Handler of this <see cref="ProjectLUTSConfig"/> instance.</param>
        /// <remarks>
        /// With this constructor, the new <see cref="ProjectLUTSConfig"/> instance is constructed as unitialized object from scratch,
        /// meaning that no <see cref="SafetyFileNode"/> has been assigned.
        /// <para>
        /// To load the lookup table configuration file, call the public method <see cref="Load(Version,XmlDocument,SafetyFileNode)"/>.
        /// </para>
        /// <para>
        /// To initialize it, call the public method <see cref="ProjectLUTSConfig.Initialize"/>.
        /// It will then be associated to a <see cref="SafetyFileNode"/> and can be saved.
        /// </para>
        /// </remarks>
        public ProjectLUTSConfig(ProjectLUTSConfigHandler lutsCfgHandler)
        {
            this.ProjectLUTSConfigHandler = lutsCfgHandler;
            // The project node is taken from the handler so that Load can reach its Site to show
            // the CRC mismatch message before Initialize has run. The handler must not be null
            // here.
            mSafetyProjectNode = lutsCfgHandler.SafetyProjectNode;
        }
        #endregion // Construction

        #region ### Operations ###

        /// <summary>
        /// Loads core setting from an XML document.
        /// </summary>
        /// <param name="xdoc">XML document containing the lookup table configuration file.</param>
        /// <param name="fileFormatVersion">Assign the version of the lookup table configuration file format.
        /// <br/>
        /// The lookup table configuration file is valid if this version is equal to <see cref="ProjectLUTSConfig.VersionWriting"/>.
        /// </param>
        /// <remarks>
        /// This method loads the version of the project lookup table configuration file format in order to ensure
        /// that it is the same as the one written by the lookup table editor (<see cref="ProjectLUTSConfig.VersionWriting"/>).
        /// </remarks>
        /// <returns>
        /// <format type="text/json">  TRUE   if XML file can be loaded.  </format>
        /// <format type="text/json">  FALSE  if a problem occurs.        </format>
        /// </returns>
        public static bool TryLoadCoreSettings(XmlDocument xdoc, out Version fileFormatVersion)
        {
            bool retVal = false;
            // The out parameter is set first so it holds a value on every path, even when parsing
            // fails.
            fileFormatVersion = new Version();
            if (TryLoadVersion(xdoc, out fileFormatVersion))
            {
                // Only an exact match is accepted. A parsable but different version, such as
                // "1.1", makes the file count as not loadable.
                if (fileFormatVersion == ProjectLUTSConfig.VersionWriting)
                {
                    retVal = true;
                }
                else
                {
                    // project lookup table file corrupt
                }
            }
            else
            {
                // loading 'Version' failed
            }
            return (retVal);
        }
        /// <summary>
        /// Loads the version number of lookup table configuration file format.
        /// </summary>
        /// <param name="xdoc">XML document containing the lookup table configuration file.</param>
        /// <param name="fileFormatVersion">Assign the version of the lookup table configuration file format.</param>
        /// <returns>
        /// <format type="text/json">  TRUE   if version can be loaded.  </format>
        /// <format type="text/json">  FALSE  if a problem occurs.       </format>
        /// </returns>
        static bool TryLoadVersion(XmlDocument xdoc, out Version fileFormatVersion)
        {
            bool retVal = false;
            fileFormatVersion = new Version();
            try
            {
                string xpathVersion = String.Format("/{0}/@{1}", XML_ROOT, XML_VERSION);
                XmlAttribute xattribVersion = xdoc.SelectSingleNode(xpathVersion) as XmlAttribute;
                if (xattribVersion != null)
                {
                    // Version.TryParse returns false for malformed text such as "1" or "abc", so
                    // the file is rejected.
                    retVal = Version.TryParse(xattribVersion.Value, out fileFormatVersion);      // <ProjectLUTSConfig Version="1.0">
                }
                else
                {
                    // lookup table configuration file has no version property
                    fileFormatVersion = new Version(1, 0);                                        // '<ProjectLUTSConfig>' without attribut 'Version"
                    retVal = true;
                }
            }
            catch (XPathException)
            {
                retVal = false;
            }
            return (retVal);
        }
        /// <summary>
        /// Loads the project lookup table configuration file content from XmlDocument.
        /// </summary>
        /// <param name="version">Version of the project lookup table configuration file.</param>
        /// <param name="xdoc">Xml document containing the lookup table configuration file.</param>
        /// <param name="from">Loaded <see cref="SafetyFileNode"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="version"/>, <paramref name="xdoc"/> has null reference.</exception>
        public void Load(Version version, XmlDocument xdoc, SafetyFileNode from)
        {
            // check arguments
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }

            // verify the CRC
            ProjectLUTSConfigXmlCrcVerifier verifier = new ProjectLUTSConfigXmlCrcVerifier(version);
            // The CRC is checked before the content is parsed. A mismatch is recorded and
            // reported, but the file is still loaded.
            FileCrcMismatch = !verifier.Verify(xdoc);

            if (FileCrcMismatch)
            {
                // An instance built with the parameterless constructor has no project node, so
                // there is no service provider here.
                IServiceProvider provider = mSafetyProjectNode?.Site;

                // Without a service provider no message can be shown. The mismatch is then only
                // visible through FileCrcMismatch.
                if (provider != null)
                {
                    String strMessage = string.Format("The calculated CRC checksum of the project lookup tables config file \"{0}\" does not match the saved CRC checksum. Please verify the project lookup tables config file.", from.FileName);
                    MessageBoxHelper.ShowMessageBox(provider, strMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, DialogResult.OK);
                }
            }

            VersionLoaded = version;

            // This replaces ProjectLUTS completely with what is parsed from the root element.
            Load(xdoc.DocumentElement);

            // Load may be called more than once. It always resets the state to Loaded, even on an
            // object that was already initialized.
            mCreationState = ProjectLUTSConfigCreationState.Loaded;
        }

        public void RemoveProjectLUTGeneralConfig(ProjectLUTConfig param)
        {
            // Tables are matched by LUTID only, so every entry with that id is removed.
            ProjectLUTS.RemoveAll(delegate (ProjectLUTConfig elem)
            {
                return elem.LUTID == param.LUTID;
            });
        }

        public void UpdateProjectLUTGeneralConfig(ProjectLUTConfig param)
        {
            // This works as an upsert keyed on LUTID. Existing entries with the same id are
            // removed and the new one is added at the end, so the list order changes.
            ProjectLUTS.RemoveAll(delegate (ProjectLUTConfig elem)
            {
                return elem.LUTID == param.LUTID;
            });
            ProjectLUTS.Add(param);
        }

        /// <summary>
        /// Loads and initialize safety project file content from XmlNode.
        /// </summary>
        /// <param name="xnode">Xml node containing the project file content.</param>
        protected virtual void Load(XmlNode xnode)
        {
            /**
             * <ProjectLUTSConfig Version="1.0">
             *      <ProjectLUT>
             *          <General>
             *              <Name>lookUpTab1</Name>
             *              <Comment></Comment>
             *              <ID>42</ID>
             *              <NumberOfElemsDim1>5</NumberOfElemsDim1>
             *              <NumberOfElemsDim2>1</NumberOfElemsDim2>
             *              <NumberOfElemsDim3>1</NumberOfElemsDim3>
             *              <DataType>{0389e2c1-b1a8-440c-8888-ee928a44a31b}</DataType>
             *              <ShowInHex>False</ShowInHex>
             *          </General>
             *          <Data>
             *              <Elem>0.000</Elem>
             *              <Elem>2.500</Elem>
             *              <Elem>5.000</Elem>
             *              <Elem>7.500</Elem>
             *              <Elem>10.000</Elem>
             *          </Data>
             *      </ProjectLUT>
             *      <ProjectLUT>
             *          ...
             *      </ProjectLUT>
             * </ProjectLUTSConfig>
             */
            ProjectLUTS = new List<ProjectLUTConfig>();

            // Every child of the root is read as a lookup table, whatever its name. Unknown
            // children produce an empty table.
            foreach (XmlNode xLUT in xnode.ChildNodes)
            {
                // Elements missing from the file keep the defaults of ProjectLUTConfig, and so
                // does DataElements when there is no Data element.
                ProjectLUTConfig projectLUT = new ProjectLUTConfig();

                foreach (XmlNode xLUTChild in xLUT.ChildNodes)
                {
                    // Children other than General and Data are ignored without error.
                    switch (xLUTChild.Name)
                    {
                        case XML_GENERAL:
                            {
                                foreach (XmlNode xGeneral in xLUTChild.ChildNodes)
                                {
                                    switch (xGeneral.Name)
                                    {
                                        case XML_LUTNAME:
                                            {
                                                projectLUT.Name = xGeneral.InnerText;
                                            }
                                            break;
                                        case XML_LUTCOMMENT:
                                            {
                                                projectLUT.Comment = xGeneral.InnerText;
                                            }
                                            break;
                                        case XML_DATATYPE:
                                            {
                                                // DataTypeGuid uses GUID notation: "8-4-4-16"
                                                projectLUT.DataTypeGuid = new Guid(xGeneral.InnerText);
                                            }
                                            break;
                                        case XML_NUMBEROFELEMSDIM1:
                                            {
                                                // If the value cannot be parsed, the property keeps
                                                // its earlier value. Whether 1 ends up as the
                                                // fallback depends on how TryParseHexDecValue sets
                                                // its out value.
                                                uint value = 1;
                                                if (StringParsing.TryParseHexDecValue(xGeneral.InnerText, out value))
                                                {
                                                    projectLUT.NumberOfElemsDim1 = value;
                                                }
                                            }
                                            break;
                                        case XML_NUMBEROFELEMSDIM2:
                                            {
                                                uint value = 1;
                                                if (StringParsing.TryParseHexDecValue(xGeneral.InnerText, out value))
                                                {
                                                    projectLUT.NumberOfElemsDim2 = value;
                                                }
                                            }
                                            break;
                                        case XML_NUMBEROFELEMSDIM3:
                                            {
                                                uint value = 1;
                                                if (StringParsing.TryParseHexDecValue(xGeneral.InnerText, out value))
                                                {
                                                    projectLUT.NumberOfElemsDim3 = value;
                                                }
                                            }
                                            break;
                                        case XML_LUTID:
                                            {
                                                // An ID that cannot be parsed leaves LUTID at its
                                                // default, so several broken tables can share one id
                                                // and be removed together by id.
                                                uint value = 1;
                                                if (StringParsing.TryParseHexDecValue(xGeneral.InnerText, out value))
                                                {
                                                    projectLUT.LUTID = value;
                                                }
                                            }
                                            break;
                                        case XML_SHOWINHEX: //ShowInHex
                                            {
                                                bool value = false;
                                                if (StringParsing.TryParseBool(xGeneral.InnerText, out value))
                                                {
                                                    projectLUT.ShowInHex = value;
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                // An unknown element inside General aborts the load.
                                                // Building this message reads Name, which throws a
                                                // NullReferenceException if no file node is
                                                // attached.
                                                throw new NotImplementedException("Not expected Xml node in " + Name + "!");
                                            }
                                    }
                                }
                            }
                            break;
                        case XML_DATA:
                            {
                                projectLUT.DataElements = new List<object>();
                                foreach (XmlNode xnData in xLUTChild.ChildNodes)
                                {
                                    if (xnData.Name == XML_ELEM)
                                    {
                                        /**
                                         * <Data>
                                         *     <Elem>0.000</Elem>
                                         *     <Elem>2.500</Elem>
                                         *     <Elem>5.000</Elem>
                                         *     <Elem>7.500</Elem>
                                         *     <Elem>10.000</Elem>
                                         * </Data>
                                         */
                                        ((List<object>)projectLUT.DataElements).Add(xnData.InnerText);
                                    }
                                    else
                                    {
                                        // Anything other than Elem inside Data aborts the load.
                                        // The number of elements is not checked against the
                                        // dimensions.
                                        throw new NotImplementedException("Not expected Xml node in " + Name + "!");
                                    }
                                }
                            }
                            break;
                    }
                }
                ProjectLUTS.Add(projectLUT);
            }
        }
                
        /// <summary>
        /// Initializes a new project lookup table configuration file content in a new project node.
        /// </summary>
        /// <param name="represents">Reference to represented <see cref="SafetyFileNode"/>.</param>
        /// <param name="handler">Handler of this new <see cref="ProjectLUTSConfig"/> instance.</param>
        /// <exception cref="ArgumentNullException">The represents is not specified.</exception>
        /// <exception cref="Exception">This <see cref="ProjectLUTSConfig"/> instance has not been loaded or is initialized already.</exception>
        public void Initialize(SafetyFileNode represents, ProjectLUTSConfigHandler handler)
        {
            if (represents == null)
            {
                throw new ArgumentNullException("represents");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            // Initialize may only follow a load. Because the default state is also Loaded, it is
            // enough in practice that it has not been initialized yet.
            if (mCreationState != ProjectLUTSConfigCreationState.Loaded)
            {
                throw new Exception("ProjectLUTSConfig has not loaded LUT configuration file content yet");
            }

            // Storing the file node fills mItemId and mSafetyProjectNode, so Name and
            // SafetyFileNode work from this point on.
            this.SafetyFileNode = represents;
            this.ProjectLUTSConfigHandler = handler;
            mCreationState = ProjectLUTSConfigCreationState.Initialized;
        }

        #region ### Saving and Editing ###
        /// <summary>
        /// Determines whether the project lookup table configuration file could be saved in the safety project <see cref="SafetyProjectNode"/>.
        /// </summary>
        /// <returns>
        /// <format type="text/json">  TRUE   if the project is a valid lookup table configuration file.  </format>
        /// <format type="text/json">  FALSE  if the project is not a valid lookup table configuration file.  </format>
        /// </returns>
        public bool CanSave()
        {
            // The handler does all persistence work. An instance without a handler throws a
            // NullReferenceException here and in the other save methods.
            return (this.ProjectLUTSConfigHandler.CanSave(this));
        }
        public bool CanSave(string filename)
        {
            return (this.ProjectLUTSConfigHandler.CanSave(this, filename));
        }
        /// <summary>
        /// Saves the project lookup table configuration file content to the safety project <see cref="SafetyProjectNode"/>.
        /// </summary>
        public void Save()
        {
            this.ProjectLUTSConfigHandler.Save(this);
        }
        /// <summary>
        /// Saves the project lookup table configuration file content in a file on the Master device.
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="fileName">Project lookup table configuration file content is saved in directory folderName with this 
        /// filename.</param>
        /// <returns>
        /// This method returns 0x0 if the lookup table configuration file has been successfully created and an error otherwise.
        /// </returns>
        /// <remarks>
        /// <b>Example of strings as input parameters:</b>
        /// <br/>
        /// string folderName = @"D:\TWINCAT\3.1\Boot\SafetyProject";
        /// <br/>
        /// string fileName = "LookUpTables.pluts";
        /// </remarks>
        public int CreateTemplate(string folderName, out string fileName)
        {
            int retVal = 0x0;
            // This always uses DefaultFileName inside folderName and overwrites an existing file.
            // The out path is returned even when writing fails.
            fileName = Path.Combine(folderName, DefaultFileName);
            try
            {
                using (FileStream fs = File.Create(fileName))
                {
                    MemoryStream xmlStream = new MemoryStream();
                    // The result of ToXml is ignored. A partial document is still written to disk
                    // and 0 is returned.
                    ToXml(xmlStream);
                    // The stream must be rewound before copying, otherwise nothing would be
                    // copied.
                    xmlStream.Seek(0, SeekOrigin.Begin);
                    xmlStream.CopyTo(fs);
                    fs.Close();
                }
            }
            catch
            {
                // Every failure, including a missing folder or access denied, is reported as the
                // same generic HRESULT, E_FAIL.
                retVal = unchecked((int)0x80004005);
            }
            return retVal;
        }
        /// <summary>
        /// Save the project lookup table configuration file content to the (disc) file identified by the given filename.
        /// </summary>
        /// <param name="filename"></param>
        /// <remarks>
        /// <b>Example of strings as input parameters:</b>
        /// <br/>
        /// string filename = @"D:\TWINCAT\3.1\Boot\SafetyProject\LookUpTables.pluts";
        /// </remarks>
        public void SaveAs(String filename)
        {
            this.ProjectLUTSConfigHandler.SaveAs(this, filename);
        }
        /// <summary>
        /// Edits of project file content ended.
        /// </summary>
        public void EndEdit()
        {
            this.ProjectLUTSConfigHandler.EndEdit(this);
        }
        #endregion // Saving and Editing

        /// <summary>
        /// Writes project lookup tables configuration file content into an XML string.
        /// </summary>
        /// <returns>Returns the Xml version of the project lookup tables configuration file.</returns>
        public String ToXml()
        {
            string xmlString = String.Empty;

            using (MemoryStream stream = new MemoryStream())
            {
                ToXml(stream);
                // The writer encoding may put a byte order mark at the start of the stream. These
                // bytes are skipped so the string does not begin with a BOM character. For UTF-8
                // the preamble is 3 bytes.
                int preamble = ProjectLUTSConfigXmlCrcSettings.Encoding.GetPreamble().Length;
                byte[] data = stream.ToArray();

                xmlString = ProjectLUTSConfigXmlCrcSettings.Encoding.GetString(data, preamble, (data.Length - preamble));
            }

            return xmlString;
        }

        /// <summary>
        /// Writes project lookup table configuration file content into a memory stream.
        /// </summary>
        /// <returns>True if lookup table content could be written to memory stream.
        /// <br/>
        /// False if a problem occurs.
        /// </returns>
        public bool ToXml(MemoryStream memStream)
        {
            /**
             * <ProjectLUTSConfig Version="1.0">       <!-- xml version/encoding-->
             *      <ProjectLUT>
             *          <General>
             *              <Name>lookUpTab1</Name>
             *              <Comment></Comment>
             *              <ID>42</ID>
             *              <NumberOfElemsDim1>5</NumberOfElemsDim1>
             *              <NumberOfElemsDim2>1</NumberOfElemsDim2>
             *              <NumberOfElemsDim3>1</NumberOfElemsDim3>
             *              <DataType>{0389e2c1-b1a8-440c-8888-ee928a44a31b}</DataType>
             *              <ShowInHex>False</ShowInHex>
             *          </General>
             *          <Data>
             *              <Elem>0.000</Elem>
             *              <Elem>2.500</Elem>
             *              <Elem>5.000</Elem>
             *              <Elem>7.500</Elem>
             *              <Elem>10.000</Elem>
             *          </Data>
             *      </ProjectLUT>
             *  </ProjectLUTSConfig>
             */
            bool retVal = true;
            using (ProjectLUTSConfigXmlCrcWriter xmlWriter = new ProjectLUTSConfigXmlCrcWriter(memStream))
            {
                retVal = WriteXmlStart(xmlWriter);
                // The end is written even when the start failed, and the "&" keeps any earlier
                // false.
                retVal = WriteXmlEnd(xmlWriter) & retVal;

                // Flushing before dispose makes sure all buffered XML has reached memStream. The
                // stream stays readable afterwards, which CreateTemplate and ToXml rely on.
                xmlWriter.Flush();
                memStream.Flush();
            }
            return (retVal);
        }

        /// <summary>
        /// Writes the XML start and the lookup table elements of the project lookup table configuration file.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <returns>True if lookup table content could be written to memory stram.
        /// <br/>
        /// False if a problem occurs.
        /// </returns>
        protected virtual bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool retVal = true;

            try
            {
                xmlWriter.WriteStartDocument();                               // <xml version="1.0" encoding="utf-8" standalone="yes"?>
                xmlWriter.WriteStartElement(XML_ROOT);                        //   <ProjectLUTSConfig Version="1.0">    ... Lookup Tables Configuration
                // ToString(2) writes only major.minor, for example "1.0". This matches the exact
                // version comparison on load.
                xmlWriter.WriteAttributeString(XML_VERSION, VersionWriting.ToString(2));
                
                // A null ProjectLUTS writes an empty root element instead of failing.
                if (ProjectLUTS != null)
                {
                    foreach (ProjectLUTConfig item in ProjectLUTS)
                    {
                        xmlWriter.WriteStartElement(XML_LUT);                         //     <ProjectLUT>                       ... Single Lookup Table
                        {
                            xmlWriter.WriteStartElement(XML_GENERAL);                     //       <General>                        ... General
                            xmlWriter.WriteElementString(XML_LUTNAME, item.Name.ToString());
                            // A null Name or Comment throws here. The catch below swallows it,
                            // leaving a half-written table in the output.
                            xmlWriter.WriteElementString(XML_LUTCOMMENT, item.Comment.ToString());
                            xmlWriter.WriteElementString(XML_LUTID, item.LUTID.ToString());
                            xmlWriter.WriteElementString(XML_NUMBEROFELEMSDIM1, item.NumberOfElemsDim1.ToString());
                            xmlWriter.WriteElementString(XML_NUMBEROFELEMSDIM2, item.NumberOfElemsDim2.ToString());
                            xmlWriter.WriteElementString(XML_NUMBEROFELEMSDIM3, item.NumberOfElemsDim3.ToString());
                            xmlWriter.WriteElementString(XML_DATATYPE, item.DataTypeGuid.ToString()); //  DataTypeGuid uses GUID notation: "8-4-4-16"
                            xmlWriter.WriteElementString(XML_SHOWINHEX, item.ShowInHex.ToString()); //<ShowInHex>False</ShowInHex>
                            xmlWriter.WriteEndElement();                          //       </General>

                            xmlWriter.WriteStartElement(XML_DATA);                        //       <Data>                     ... Data
                            // The cast assumes DataElements is a List<object>. Any other type, or
                            // null, ends writing through the catch.
                            foreach (var data in (List<object>)item.DataElements)
                            {
                                if (data is float)
                                {
                                    // XmlConvert formats floats with invariant culture, for
                                    // example 2.5 as "2.5", so the text reads the same on every
                                    // machine.
                                    xmlWriter.WriteElementString(XML_ELEM, System.Xml.XmlConvert.ToString((float)data).Replace(".",NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)); 
                                }
                                else
                                {
                                    xmlWriter.WriteElementString(XML_ELEM, data.ToString()); //         <Elem>0.000</Elem>
                                }
                            }
                            xmlWriter.WriteEndElement();                              //       </Data>
                            xmlWriter.WriteEndElement();                          //     </ProjectLUT>
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                retVal = false;
            }
            return (retVal);
        }
        
        /// <summary>
        /// Writes the terminating XML elements of the project lookup table configuration file.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <returns>True if lookup table content could be written to memory stream.
        /// <br/>
        /// False if a problem occurs.
        /// </returns>
        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool retVal = true;

            try
            {
                // close config root element
                xmlWriter.WriteEndElement(); //           </ProjectLUTSConfig>

                // close xml file
                xmlWriter.WriteEndDocument();
            }
            catch
            {
                retVal = false;
            }
            return (retVal);
        }

        /// <summary>
        /// Reloads project lookup table configuration file content. (Assume lookup table configuration file is changed externally.)
        /// </summary>
        public void Reload()
        {
            this.ProjectLUTSConfigHandler.Reload(this);
        }
        /// <summary>
        /// Reloads project lookup table configuration file content. (Assume lookup table configuration file is changed externally.)
        /// </summary>
        /// <param name="version">Version of project lookup table configuration file content.</param>
        /// <param name="xdoc">Xml document containing lookup table configuration file</param>
        public void Reload(Version version, XmlDocument xdoc)
        {
            // check arguments
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }
            // Reload needs an associated file node, so it is refused until Initialize has run.
            if (mCreationState != ProjectLUTSConfigCreationState.Initialized)
            {
                throw new Exception("ProjectLUTSConfig has to be initialized before it can be reloaded.");
            }

            // verify the CRC
            ProjectLUTSConfigXmlCrcVerifier verifier = new ProjectLUTSConfigXmlCrcVerifier(version);
            // Unlike Load, a CRC mismatch here shows no message and only sets FileCrcMismatch.
            FileCrcMismatch = !verifier.Verify(xdoc);

            VersionLoaded = version;

            // The state stays Initialized, so the handler and the file node are kept across a
            // reload.
            Load(xdoc.DocumentElement);
        }

        public virtual object Clone()
        {
            // This is a shallow copy. The clone and the original share the same ProjectLUTS list,
            // so upserts or removals on one are visible in the other.
            return new ProjectLUTSConfig(this.ProjectLUTSConfigHandler)
            {
                FileCrcMismatch = this.FileCrcMismatch,
                ProjectLUTS = this.ProjectLUTS,
                SafetyFileNode = this.SafetyFileNode,
                mCreationState = this.mCreationState,
                mItemId = this.mItemId,
                VersionLoaded = this.VersionLoaded,
            };
        }
        #endregion // Operations
    }
        #endregion // CLASS ProjectLUTSConfig
}
