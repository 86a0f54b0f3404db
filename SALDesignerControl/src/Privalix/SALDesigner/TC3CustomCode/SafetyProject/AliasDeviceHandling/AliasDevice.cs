/*
 * Models a device description stored as an XML file with a SafetyDeviceDesc root, and handles
 * reading it, choosing a reader by format version, writing it and creating templates for it. A
 * device moves through three states. Load turns a Prototype into a Loaded device after recording a
 * CRC check and reading the versioned XML. Initialize then binds it to a project file node and an
 * AliasDeviceDirectory, and Reload is allowed only after that. Saving, reloading and ending an
 * edit are passed on to the AliasDeviceDirectory, while ToXml serializes through WriteXmlStart and
 * WriteXmlEnd, which derived classes may extend. The static TryLoadCoreSettings reads just the
 * format version and device type, and TryCreateTemplate writes a new .sds template with an icon
 * and a .vsdir wizard entry beside it.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    using Microsoft.VisualStudio.Project;
    using System;
    using System.Diagnostics;
	using System.Drawing;
    using System.IO;
    using System.Text;
	using System.Xml;
	using System.Xml.XPath;
    
    /// <summary>
    /// Derived classes supply the IO and channel lists, data and safety types, the parameterless
    /// Initialize and Clone. CopyFrom lets a clone take over the base state, including the creation
    /// state.
    /// </summary>
    public abstract class AliasDevice : ICloneable
    {
        /// <summary>
        /// Name of the XML root element. XPath, TryLoadVersion and the write methods all build on
        /// it, and Load_1_2 throws if a document has no such root.
        /// </summary>
        private const string XML_ROOT = "SafetyDeviceDesc";
        /// <summary>
        /// Attribute on the root that holds the format version as major.minor. A file without this
        /// attribute is read as version 1.0.
        /// </summary>
        private const string XML_VERSION = "FileFormatVersion";
        /// <summary>
        /// Child element of the root that stores SdsId. Only WriteXmlStart writes it, so template
        /// files have none.
        /// </summary>
        private const string XML_SDSID = "SDSID";
        private const string XML_SIL = "SIL";

        /// <summary>
        /// Format version stamped on every file written by ToXml. Load and TryLoadCoreSettings also
        /// compare against it, and IsUpgradeNecessary is true whenever a loaded file is older.
        /// </summary>
        private static System.Version _versionWriting = new System.Version(1, 9);
        /// <summary>
        /// Format version stamped on new template files. It is also the version passed to
        /// Type.ToXml by every write, saves included.
        /// </summary>
        private static System.Version _versionTemplate = new System.Version(1, 4);

        /// <summary>
        /// Template extensions. TryEnsureTemplateFilenameLength reserves room for the longest of
        /// the three, which is six characters for .vsdir.
        /// </summary>
        private const string TEMPLATE_ALIAS_EXTENSION = ".sds";
        private const string TEMPLATE_ICON_EXTENSION = ".ico";
        private const string TEMPLATE_WIZARD_EXTENSION = ".vsdir";

        /// <summary>
        /// Starts as Prototype, the default enum value. Load, Initialize and Reload check it to
        /// enforce their call order, and OnHasChanged raises events only when it is Initialized.
        /// </summary>
        private AliasDeviceCreationState mCreationState;
        /// <summary>
        /// The file node is kept as an item ID plus its project rather than as a reference, and it
        /// is looked up again on each read of SafetyFileNode.
        /// </summary>
        private uint mItemId;
        private SafetyProjectNode mSafetyProjectNode;

        /// <summary>
        /// Derived classes supply these lists. IsInput and IsOutput scan IOs again on every access.
        /// </summary>
        public abstract System.Collections.Generic.List<IAliasDeviceIO> IOs { get; }
        public abstract System.Collections.Generic.List<IAliasDeviceChannel> Channels { get; }
        public abstract System.Collections.Generic.List<IAliasDeviceIO> InternalIOs { get; }
        public abstract System.Collections.Generic.List<IAliasDeviceChannel> InternalChannels { get; }
        public abstract bool CanHaveInternalIOs { get; }

        /// <summary>
        /// True when the device has an input IO (IsOutput: an output IO).
        /// </summary>
        public bool IsInput
        {
            // Both are false when IOs is empty. A device with IOs in both directions counts as
            // input and output at once.
            get { return System.Linq.Enumerable.Any(IOs, io => io.Direction == IoDirection.In); }
        }

        public bool IsOutput
        {
            get { return System.Linq.Enumerable.Any(IOs, io => io.Direction == IoDirection.Out); }
        }

        public abstract AliasDeviceDataType DataType { get; }
        public abstract IoSafetyType SafetyType { get; }
        public abstract LinkingModeEnum LinkingMode { get; set; }

        internal abstract bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null, uint vsdirItemPriority = 99);
        protected abstract void Initialize();

        // Interface ICloneable
        public abstract object Clone();

        /// <summary>
        /// Lifecycle order is Prototype, then Loaded after Load, then Initialized after Initialize.
        /// No method moves a device back, except that CopyFrom copies the source's state.
        /// </summary>
        private enum AliasDeviceCreationState { Prototype, Loaded, Initialized };

        internal virtual bool IsUpgradeNecessary
        {
            // Versions compare major first, then minor. A file loaded as 1.4 therefore needs an
            // upgrade while one loaded as 1.9 does not.
            get { return (VersionWriting > VersionLoaded); }
        }

        public int SdsId { get; protected set; }
        public AliasDeviceType Type { get; protected set; }
        
        public SafetyFileNode SafetyFileNode
        {
            // Resolves the node afresh through the project on each read. It yields null when no
            // project is set or when the ID resolves to something other than a SafetyFileNode.
            get
            {
                SafetyFileNode safetyFileNode = null;

                if (null != mSafetyProjectNode)
                {
                    safetyFileNode = mSafetyProjectNode.NodeFromItemId(mItemId) as SafetyFileNode;
                }

                return safetyFileNode;
            }
            protected set
            {
                // A node whose ProjectMgr is not a SafetyProjectNode leaves mSafetyProjectNode
                // null. Later reads of SafetyFileNode then return null and ItemId reads as 0.
                if (null != value)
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
        internal uint ItemId
        {
            get
            {
                // Without a project the stored ID is not reported; 0 is returned whatever value is
                // stored.
                if (null == mSafetyProjectNode)
                {
                    return 0;
                }

                return this.mItemId;
            }
            set
            {
                // Assignments are ignored until a file node with a SafetyProjectNode has been set.
                if (mSafetyProjectNode != null)
                {
                    this.mItemId = value;
                }
            }
        }
        public string Name
        {
            get
            {
                string name = null;

                if (null != this.SafetyFileNode)
                {
                    // The caption's extension is dropped, so a caption of Door.sds gives Door;
                    // without a file node the name is null.
                    name = Path.GetFileNameWithoutExtension(this.SafetyFileNode.Caption);
                }

                return name;
            }
        }
        public SafetyFolderNode GroupNode
        {
            get
            {
                SafetyFolderNode groupNode = null;

                if (null != this.SafetyFileNode)
                {
                    HierarchyNode parentNode = this.SafetyFileNode.Parent;

                    // Walks upward and stops at the nearest ancestor folder of type TwinSafeGroup.
                    // The result is null if the parent chain ends without one.
                    while ((null != parentNode) && (null == groupNode))
                    {
                        if (parentNode is SafetyFolderNode && (((SafetyFolderNode)parentNode).Type == FolderType.TwinSafeGroup))
                        {
                            groupNode = (SafetyFolderNode)parentNode;
                        }

                        parentNode = parentNode.Parent;
                    }
                }

                return groupNode;
            }
        }

        public System.Version VersionLoaded { get; protected set; }
        /// <summary>
        /// Assigned by Initialize and CopyFrom. Save, SaveAs, Reload, CanSave, EndEdit and
        /// GetIconHandle all go through it.
        /// </summary>
        public AliasDeviceDirectory AliasDeviceDirectory { get; protected set; }

        public static System.Version VersionWriting
        {
            get { return _versionWriting; }
        }
        public static System.Version VersionTemplate
        {
            get { return _versionTemplate; }
        }

        protected string XPath
        {
            // Absolute path to the root element, /SafetyDeviceDesc, which Load_1_2 evaluates
            // against the owner document.
            get { return string.Format("/{0}", XML_ROOT); }
        }

        /// <summary>
        /// Set by Load and Reload from the CRC check. A mismatch does not stop the load, so callers
        /// must read this flag themselves.
        /// </summary>
        public bool FileCrcMismatch { get; private set; }

        internal virtual AliasDeviceIconSettings GetIconSettings()
        {
            return new AliasDeviceIconSettings();
        }

        public virtual IntPtr GetIconHandle()
        {
            // Without a directory no icon lookup is possible, and a zero handle is returned.
            if (this.AliasDeviceDirectory != null)
            {
                return this.AliasDeviceDirectory.GetIconHandle(this);
            }
            else
            {
                return IntPtr.Zero;
            }
        }
        /// <summary>
        /// Writes a new template at filenameProposal, which must be an absolute path. The .sds file
        /// is mandatory and decides the result, while the icon and .vsdir files are written only
        /// when absent and their errors are ignored. templateFilename holds the full .sds path once
        /// that file exists and stays null on earlier failures.
        /// </summary>
        protected bool TryCreateTemplate(string filenameProposal, bool canAddInfixToProposal, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null, uint vsdirItemPriority = 99)
        {
            bool createSuccess = true;

            templateFilename = null;

            // The length fix runs before the rooted check and may shorten both the proposal and
            // vsdirItemName. Relative paths are then rejected.
            if (string.IsNullOrWhiteSpace(filenameProposal)
                   || !TryEnsureTemplateFilenameLength(filenameProposal, canAddInfixToProposal, out filenameProposal, vsdirItemName, out vsdirItemName)
                   || !Path.IsPathRooted(filenameProposal))
            {
                return false;
            }

            string folderPath = Path.GetDirectoryName(filenameProposal);          
            string fileName = Path.GetFileNameWithoutExtension(filenameProposal);

            // Invalid characters are replaced through MakeValidFilePart; if nothing usable
            // remains, no template is made.
            if (Utilities.IsFileNameInvalid(fileName))
            {
                fileName = StringValidation.MakeValidFilePart(fileName, "");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            try
            {
                Directory.CreateDirectory(folderPath);  // does nothing if directory already exists

                // SDS file
                string filename = Path.Combine(folderPath, fileName);
                string infix = string.Empty;
                string fileExtension = TEMPLATE_ALIAS_EXTENSION;

                int infixId = 1; // important: initialize with 1 because otherwise the first default file name will get an additional "_1" which shall not be
                // Probing starts with the bare name and then tries _2, _3 and so on, because
                // infixId is incremented before use. If Door.sds exists the template becomes
                // Door_2.sds, and the same infix is reused for the icon and .vsdir files.
                while (canAddInfixToProposal && File.Exists(filename + infix + fileExtension))
                {
                    infix = string.Format("_{0}", ++infixId);
                }

                filename = filename + infix + fileExtension;
                // Without infix permission an existing file is never overwritten; the attempt
                // simply fails.
                if (File.Exists(filename))
                {
                    return false;
                }

                // The XML is built in memory first, so a failed write leaves no partial file on
                // disk.
                using (var ms = new MemoryStream())
                {
                    using (var xmlWriter = new AliasDeviceXmlCrcWriter(ms))
                    {
                        // The non-short-circuit & still writes the end element when the start
                        // failed, while the condition reflects both results.
                        if (createSuccess
                            & WriteXmlTemplateStart(xmlWriter, AliasDevice.VersionTemplate)
                            & WriteXmlTemplateEnd(xmlWriter))
                        {
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // CreateNew throws if the file has appeared since the check above, and the
                    // outer catch turns that into false.
                    using (var fileStream = new FileStream(filename, FileMode.CreateNew))
                    {
                        ms.WriteTo(fileStream);
                    }
                    templateFilename = filename; // importand: last assignment as this means the creation was successful
                }


                // Icon file
                filename = Path.Combine(folderPath, fileName);
                filename = filename + infix + TEMPLATE_ICON_EXTENSION;
                // An existing icon is kept. Otherwise the safe or standard default icon is chosen
                // by whether this is a SafetyAliasDevice.
                if (!File.Exists(filename))
                {
                    // Errors here are swallowed because the .sds file already exists and the
                    // template counts as created.
                    try
                    {
                        Icon defaultIcon = (this is SafetyAliasDevice) ? (Images.AliasDevice_TemplateIcon_Safe) : (Images.AliasDevice_TemplateIcon_Standard);
                        using (defaultIcon)
                        {
                            using (FileStream fileStream = File.OpenWrite(filename))
                            {
                                defaultIcon.Save(fileStream);
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // VSDIR file - a few additional information for the wizard and its file representation in the item template selection box.
                filename = Path.Combine(folderPath, fileName);
                filename += infix;
                if (!File.Exists(filename))
                {
                    try
                    {
                        // Written in code page 1252 with overwrite enabled. The whole entry is a
                        // single line of pipe-separated fields.
                        using (StreamWriter vsdirWriter = new StreamWriter(filename + TEMPLATE_WIZARD_EXTENSION, false, Encoding.GetEncoding(1252)))
                        {
                            string proposedAliasFilename = Path.GetFileName(filename);
                            // The display name defaults to the file name without extension, the
                            // description to 0, and the icon field to 99 when the priority is 0.
                            string nameForDisplay = string.IsNullOrWhiteSpace(vsdirItemName) ? proposedAliasFilename : vsdirItemName;
                            string descriptionForDisplay = string.IsNullOrWhiteSpace(vsdirItemDescription) ? ("0") : (vsdirItemDescription);
                            string icon = (vsdirItemPriority > 0) ? (vsdirItemPriority.ToString()) : ("99");
                            proposedAliasFilename += TEMPLATE_ALIAS_EXTENSION;
                            // The last field comes from the display name with dots turned into
                            // underscores and an underscore appended, so My.Dev gives My_Dev_. Any
                            // invalid characters are then replaced with underscores.
                            string filenameNoSpace = nameForDisplay.Replace('.', '_') + "_";
                            if (Utilities.IsFileNameInvalid(filenameNoSpace))
                            {
                                filenameNoSpace = StringValidation.MakeValidFilePart(filenameNoSpace, "_");
                            }
                            // important: do not use NewLine here or Vsix will generated multiple templates from one VsDir file
                            vsdirWriter.Write(proposedAliasFilename);
                            // With file Door, no name or description and priority 5, the entry
                            // reads Door.sds|0|Door|5|0|0|0|0|Door_.
                            vsdirWriter.Write("|0");
                            vsdirWriter.Write("|" + nameForDisplay);
                            vsdirWriter.Write("|" + icon); //index of ICO bitmap resource (either 1, 2 or any other value)
                            vsdirWriter.Write("|" + descriptionForDisplay);
                            vsdirWriter.Write("|0");
                            vsdirWriter.Write("|0");
                            vsdirWriter.Write("|0");
                            vsdirWriter.Write("|" + filenameNoSpace);
                        }
                    }
                    catch
                    {
                    }
                }


                // Reaching this point means the .sds file was written, whatever happened to the
                // icon or .vsdir file.
                return true;
            }
            catch (Exception ex)
            {
                // Any filesystem or XML error is reported only to the debug output.
                Debug.Print(ex?.Message + Environment.NewLine + ex?.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Keeps template paths within a 260 character limit by reserving room for the longest
        /// extension and, when allowed, a three character infix such as _2. Short proposals pass
        /// unchanged. Long ones are split from the end into folderPath, fileNameNoType (the segment
        /// before the last), folderNameFirstDirectory (the last segment) and fileExtension, and
        /// those two segments are shortened. Returns false when the path cannot be split or
        /// shortened enough.
        /// </summary>
        private bool TryEnsureTemplateFilenameLength(string filenameProposal, bool canAddInfixToProposal, out string filenameProposalFixed, string vsdirItemName, out string vsdirItemNameFixed)
        {
            filenameProposalFixed = filenameProposal;
            vsdirItemNameFixed = vsdirItemName;
            if (string.IsNullOrWhiteSpace(filenameProposal))
            {
                return false;
            }

            const int nonUniqueness_infixLength = 3;
            int uniqueness_infixLength = canAddInfixToProposal ? nonUniqueness_infixLength : 0;
            int fileExtensionLength = Math.Max(Math.Max(TEMPLATE_ALIAS_EXTENSION.Length, TEMPLATE_ICON_EXTENSION.Length), TEMPLATE_WIZARD_EXTENSION.Length);
            // For example, a 200 character proposal with infix allowed gives 200 + 6 + 3 = 209,
            // which is below 248, so it is accepted as is.
            if (filenameProposal.Length + fileExtensionLength + uniqueness_infixLength < 248)
            {
                return true;
            }
            else if (!Path.IsPathRooted(filenameProposal))
            {
                return false; // path not fixable
            }


            // need to ensure length
            string folderPath = null;
            string fileNameNoType = null;
            string fileExtension = null;
            string folderNameFirstDirectory = null;
            int folderNameFirstDirectoryIndex = 0;

            int currentLength = 0;
            // Scans from the end: the first dot before any separator ends the extension, the first
            // separator ends the last segment, and the next separator ends the segment before it.
            // Everything left over becomes folderPath. For C:\a\bb\name.sds this gives .sds,
            // \name, \bb and C:\a, each segment keeping its leading separator.
            for (int i = filenameProposal.Length - 1; i >= 0; i--)
            {
                ++currentLength;
                // Dots inside directory names are ignored, because this branch applies only before
                // the first separator has been found.
                if (filenameProposal[i] == '.' && null == folderNameFirstDirectory && null == fileExtension)
                {
                    // A trailing dot yields an empty extension, so the dot is dropped when the
                    // path is rebuilt.
                    if (1 == currentLength)
                    {
                        fileExtension = string.Empty;
                    }
                    else
                    {
                        fileExtension = filenameProposal.Substring(i, currentLength);
                    }
                    currentLength = 0;
                }
                else if (filenameProposal[i] == Path.DirectorySeparatorChar || filenameProposal[i] == Path.AltDirectorySeparatorChar)
                {
                    if (null == folderNameFirstDirectory)
                    {
                        if (null == fileExtension) // in this case the file has no extension and we just choose empty instead
                        {
                            fileExtension = string.Empty;
                        }

                        if (1 == currentLength) // its a path ending with (alt)directory separator... shall not happen but instead of failing just trim
                        {
                            folderNameFirstDirectory = string.Empty;
                        }
                        else
                        {
                            folderNameFirstDirectory = filenameProposal.Substring(i, currentLength);
                        }
                        // Index just past the separator, which equals the length of everything
                        // before the last segment; the first trim below measures against it.
                        folderNameFirstDirectoryIndex = i + 1;
                        currentLength = 0;
                    }
                    else if (null == fileNameNoType)
                    {
                        // A separator met directly after the last segment's separator is not
                        // counted and is dropped from the rebuilt path, collapsing the double
                        // separator.
                        if (1 < currentLength)
                        {
                            fileNameNoType = filenameProposal.Substring(i, currentLength);
                            folderPath = filenameProposal.Substring(0, i);
                            break; // we finished the extraction
                        }
                        else
                        {
                            currentLength = 0; // concatenate ignored directory separator
                        }
                    }
                    // else: just continue
                }

                // Reaching the first character without finding two separators, as in C:\name.sds,
                // means the path cannot be split, so nothing is shortened.
                if (i == 0)
                {
                    return false; // unexpected
                }
            }


            bool changesMade = false;
            // If everything before the last segment exceeds 247 characters, the excess is cut from
            // the end of fileNameNoType. For example, an index of 250 removes 3 characters.
            int trimmFileNameNoType = Math.Max(folderNameFirstDirectoryIndex - 247, 0);
            if (0 < trimmFileNameNoType)
            {
                // file name too long
                if (null != fileNameNoType && 1 < fileNameNoType.Length && trimmFileNameNoType < fileNameNoType.Length)
                {
                    fileNameNoType = fileNameNoType.Substring(0, fileNameNoType.Length - trimmFileNameNoType);
                    changesMade = true;
                }
                else
                {
                    // handle deep path... has to be a bit lazy as we might remove this scenario in the future
                    return false;
                }
            }

            // The estimate replaces the current extension with the longest template extension.
            // .sds therefore counts as 6 characters, or more when the real extension is longer.
            int extensionLength = Math.Max(fileExtensionLength, fileExtension.Length); // sometimes a bit more then fileExtensionLength
            // Any estimated length beyond 259 characters is cut from the end of the last segment.
            // For example, a 255 character path ending in .sds, with no earlier cut and infix
            // allowed, gives 255 - 0 - 4 + 6 + 3 - 259 = 1 character removed.
            int trimmFileExtension = Math.Max(filenameProposal.Length - trimmFileNameNoType - fileExtension.Length + extensionLength + uniqueness_infixLength - (260 - 1), 0);
            if (0 < trimmFileExtension)
            {
                // folder path too long
                if (null != folderNameFirstDirectory && 1 < folderNameFirstDirectory.Length && trimmFileExtension < folderNameFirstDirectory.Length)
                {
                    // Before shortening, the untrimmed last segment without its separator becomes
                    // the display name, unless the caller supplied one. The wizard still shows the
                    // full name.
                    if (string.IsNullOrWhiteSpace(vsdirItemName)) // a name was not given explicitely
                    {
                        vsdirItemNameFixed = folderNameFirstDirectory.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    }

                    folderNameFirstDirectory = folderNameFirstDirectory.Substring(0, folderNameFirstDirectory.Length - trimmFileExtension);
                    changesMade = true;
                }
                else
                {
                    // handle deep path... has to be a bit lazy as we might remove this scenario in the future
                    return false;
                }
            }

            if (changesMade)
            {
                // Rebuilt by plain concatenation because each segment already carries its leading
                // separator. Without changes the proposal is returned untouched.
                filenameProposalFixed = folderPath + fileNameNoType + folderNameFirstDirectory + fileExtension;
            }
            return true;
        }

        /// <summary>
        /// Reads only the format version and device type from a file on disk. Any load or parse
        /// exception, including an unknown module ident in a 1.0 file, results in false.
        /// </summary>
        public static bool TryLoadCoreSettings(string file, out System.Version fileFormatVersion, out AliasDeviceType type)
        {
            type = new AliasDeviceType(AliasDeviceTypeEnum.Unknown, 0, 0);
            fileFormatVersion = new System.Version();

            try
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                xdoc.XmlResolver = null;
                xdoc.Load(file);
                return TryLoadCoreSettings(xdoc, out fileFormatVersion, out type);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Load core settings file without file reading for the template file 
        /// </summary>
        /// <param name="xdoc">content of the file to be loaded</param>
        /// <param name="fileFormatVersion">Output variable for file version format</param>
        /// <param name="type">Output variable for the type of the alias device file</param>
        /// <returns></returns>
        public static bool TryLoadCoreSettings(XmlDocument xdoc, out System.Version fileFormatVersion, out AliasDeviceType type)
        {
            type = new AliasDeviceType(AliasDeviceTypeEnum.Unknown, 0, 0);
            fileFormatVersion = new System.Version();

            if (!TryLoadVersion(xdoc, out fileFormatVersion))
            {
                return false;
            }

            // Dispatches on the exact version. 1.0 and 1.1 share the legacy reader, later versions
            // chain down to the 1.2 reader, and 1.9 is reached through the VersionWriting branch.
            // Version equality compares every component, so a value written as 1.2.0 matches none
            // of these and yields false.
            if (fileFormatVersion == new System.Version(1, 0))
            {
                // Unlike the file overload, this overload lets a FormatException from the 1.0
                // reader reach its caller.
                return TryLoadCoreSettingsVersion_1_0(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 1))
            {
                return TryLoadCoreSettingsVersion_1_0(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 2))
            {
                return TryLoadCoreSettingsVersion_1_2(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 3))
            {
                return TryLoadCoreSettingsVersion_1_3(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 4))
            {
                return TryLoadCoreSettingsVersion_1_4(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 5))
            {
                return TryLoadCoreSettingsVersion_1_5(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 6))
            {
                return TryLoadCoreSettingsVersion_1_6(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 7))
            {
                return TryLoadCoreSettingsVersion_1_7(xdoc, out type);
            }
            else if (fileFormatVersion == new System.Version(1, 8))
            {
                return TryLoadCoreSettingsVersion_1_8(xdoc, out type);
            }
            else if (fileFormatVersion == VersionWriting)
            {
                return TryLoadCoreSettingsVersion_VersionWriting(xdoc, out type);
            }
            else
            {
                return false;
            }
        }

        private static bool TryLoadVersion(XmlDocument xdoc, out System.Version fileFormatVersion)
        {
            bool success = false;
            fileFormatVersion = new System.Version(); // only needed if _this_ method does not find the version attribute (which indicates version 1.0)

            try
            {
                string xPathVersionAttribute = string.Format("/{0}/@{1}", XML_ROOT, XML_VERSION);

                XmlAttribute versionAttribute = xdoc.SelectSingleNode(xPathVersionAttribute) as XmlAttribute;

                if (null != versionAttribute)
                {
                    // A malformed value makes TryParse fail, so the whole core-settings load
                    // reports false.
                    success = System.Version.TryParse(versionAttribute.Value, out fileFormatVersion);
                }
                else
                {
                    // A file without the version attribute is treated as format 1.0.
                    fileFormatVersion = new System.Version(1, 0);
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
        /// Reads the device type from the pre-1.2 layout, where a Type text element selects the
        /// kind of device and further elements refine it. A missing or blank Type text, or an
        /// unknown kind, gives false.
        /// </summary>
        private static bool TryLoadCoreSettingsVersion_1_0(XmlDocument xdoc, out AliasDeviceType type)
        {
            type = new AliasDeviceType(AliasDeviceTypeEnum.Unknown, 0, 0);

            string externalDeviceType = string.Empty;

            try
            {
                XmlNode textNode = xdoc.SelectSingleNode("/SafetyDeviceDesc/Type/text()");
                if (null != textNode)
                {
                    externalDeviceType = textNode.Value;
                }
                else
                {
                    return false;
                }
            }
            catch (XPathException)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(externalDeviceType))
            {
                return false;
            }
            else if (string.Compare(externalDeviceType, "safety", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(externalDeviceType, "safetyDriveOptionCard", StringComparison.OrdinalIgnoreCase) == 0)         // "safetyDriveOptionCard" = Table 15 84146 Rev. G.pdf
            {
                // Safety devices are identified by ModuleIdent, parsed through
                // TryParseHexDecValue. A missing or unparsable value gives false.
                int moduleIdent = 0;

                try
                {
                    XmlText modIdentText = xdoc.SelectSingleNode("/SafetyDeviceDesc/ModuleIdent/text()") as XmlText;

                    if (null != modIdentText)
                    {
                        if (!StringParsing.TryParseHexDecValue(modIdentText.Value, out moduleIdent))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (XPathException)
                {
                    return false;
                }

                // Only the listed idents map to a type. 19 and 29 give LegacyKL with the ident
                // itself, and the rest give Esi with the ident and a fixed third value. Any other
                // ident throws a FormatException naming it instead of returning false.
                switch (moduleIdent)
                {
                    case 19: // 0x0013
                        type = new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 19, 0);
                        break;
                    case 29: // 0x001D
                        type = new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 29, 0);
                        break;
                    case 190: // 0x00BE
                    case 290: // 0x0122
                    case 65731: // 0x0100C3
                    case 65826: // 0x010122
                    case 66326: // 0x010316
                    case 66327: // 0x010317
                    case 131862: // 0x020316
                    case 131863: // 0x020317
                    case 524478: // 0x0800BE
                        type = new AliasDeviceType(AliasDeviceTypeEnum.Esi, moduleIdent, 2);
                        break;
                    case 1280: // 0x500
                        type = new AliasDeviceType(AliasDeviceTypeEnum.Esi, moduleIdent, 346);
                        break;
                    case 195: // 0x00c3
                        type = new AliasDeviceType(AliasDeviceTypeEnum.Esi, moduleIdent, 1643);
                        break;
                    default:
                        string message = string.Format(ErrorLists.AliasDevice_TryLoadCoreSettingsVersion_1_0_FormatVersion1ModuleIdentNotAllowed, moduleIdent);
                        throw new FormatException(message);
                }
            }
            else if (string.Compare(externalDeviceType, "externalDeviceConnection", StringComparison.OrdinalIgnoreCase) == 0)       // different to TwinSafe 1.1 manual
            {
                // PROFIsafe is chosen only when a Param named ProfiSafeMode has a value that
                // parses as true. A missing, unparsable or false value gives CustomFSoE.
                string xPathSafety = string.Format("/SafetyDeviceDesc/Values/Param[Name/text() = '{0}']/Value/text()", "ProfiSafeMode");
                XmlText modeText = xdoc.SelectSingleNode(xPathSafety) as XmlText;
                bool condition;
                if ((null != modeText) && StringParsing.TryParseBool(modeText.Value, out condition) && condition)
                {
                    type = new AliasDeviceType(AliasDeviceTypeEnum.PROFIsafe, 0, 0);
                }
                else
                {
                    type = new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0);
                }
            }
            else if (string.Compare(externalDeviceType, "standard", StringComparison.OrdinalIgnoreCase) == 0)            // different to TwinSafe 1.1 manual
            {
                // Defaults to In_1, so a file without a Direction element loads as a standard
                // input. Empty or unrecognised Direction text gives false.
                StandardAliasDevice.StandardAliasDeviceSubType subType = StandardAliasDevice.StandardAliasDeviceSubType.In_1;

                try
                {
                    XmlText directionText = xdoc.SelectSingleNode("/SafetyDeviceDesc/Direction/text()") as XmlText;

                    if (null != directionText)
                    {
                        string direction = directionText.Value;
                        if (string.IsNullOrWhiteSpace(direction))
                        {
                            return false;
                        }
                        else if (string.Compare(direction, "input", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            subType = StandardAliasDevice.StandardAliasDeviceSubType.In_1;
                        }
                        else if (string.Compare(direction, "output", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            subType = StandardAliasDevice.StandardAliasDeviceSubType.Out_1;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (XPathException)
                {
                    return false;
                }

                // The subtype's numeric value is carried as the second type argument.
                type = new AliasDeviceType(AliasDeviceTypeEnum.Standard, (int)subType, 0);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each later version delegates down this chain, so 1.3 through VersionWriting all read the
        /// type with the 1.2 reader.
        /// </summary>
        private static bool TryLoadCoreSettingsVersion_VersionWriting(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_8(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_8(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_7(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_7(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_6(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_6(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_5(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_5(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_4(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_4(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_3(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_3(XmlDocument xdoc, out AliasDeviceType type)
        {
            return TryLoadCoreSettingsVersion_1_2(xdoc, out type);
        }
        private static bool TryLoadCoreSettingsVersion_1_2(XmlDocument xdoc, out AliasDeviceType type)
        {
            bool success = false;
            type = new AliasDeviceType(AliasDeviceTypeEnum.Unknown, 0, 0);

            // From 1.2 on, the type is stored in an AliasDeviceType element under the root.
            string xpthDeviceTypeElement = string.Format("/{0}/{1}", XML_ROOT, "AliasDeviceType");
            XmlNode deviceTypeElement = xdoc.SelectSingleNode(xpthDeviceTypeElement);

            if (null != deviceTypeElement)
            {
                try
                {
                    // The element is always parsed as version 1.2, whatever the file's version.
                    // Any exception from the constructor leaves type Unknown and returns false.
                    type = new AliasDeviceType(new System.Version(1, 2), deviceTypeElement);
                    success = true;
                }
                catch
                {

                }
            }

            return success;
        }

        // This function creates the object from cloning another alias device and the file name
        public void Initialize(SafetyFileNode represents, AliasDeviceDirectory directory)
        {
            // Both arguments are required, and only a Loaded device may be initialized, so Load
            // must run first. A second call fails because the state is then Initialized.
            if (null == represents)
            {
                throw new ArgumentNullException("represents");
            }

            if (null == directory)
            {
                throw new ArgumentNullException("directory");
            }

            if (mCreationState != AliasDeviceCreationState.Loaded)
            {
                throw new Exception(ErrorLists.AliasDevice_Initialize_AliasDeviceSDSFileContentNotLoad);
            }
            
            this.SafetyFileNode = represents;
            this.AliasDeviceDirectory = directory;

            // The file node and directory are bound before the derived Initialize runs, so that
            // override can use them. The state changes only if the override returns without
            // throwing.
            Initialize();

            mCreationState = AliasDeviceCreationState.Initialized;

        }

        // this function copies from other alias devices (with clone),
        // because never copy only part of the object
        protected virtual void CopyFrom(AliasDevice copyFrom)
        {
            // SafetyFileNode is copied through its setter, so the clone refers to the same item ID
            // and project. The creation state comes along too, so the clone keeps the source's
            // stage.
            this.AliasDeviceDirectory = copyFrom.AliasDeviceDirectory;
            this.SafetyFileNode = copyFrom.SafetyFileNode;

            this.Type = copyFrom.Type;
            this.SdsId = copyFrom.SdsId;
            this.VersionLoaded = copyFrom.VersionLoaded;

            this.mCreationState = copyFrom.mCreationState;
        }

        // Loading from a document element; Version and Type have to be loaded
        public void Load(System.Version version, XmlDocument xdoc)
        {
            if (null == version)
            {
                throw new ArgumentNullException("version");
            }

            if (null == xdoc)
            {
                throw new ArgumentNullException("xdoc");
            }

            // Only a Prototype may be loaded. The CRC result below is recorded but does not
            // prevent loading.
            if (mCreationState != AliasDeviceCreationState.Prototype)
            {
                throw new Exception(ErrorLists.AliasDevice_Load_AliasDeviecHasToCopyPrototype);
            }

            var crcVerifier = new AliasDeviceXmlCrcVerifier(version);

            FileCrcMismatch = !crcVerifier.Verify(xdoc);

            // VersionLoaded must be set before the dispatch, which selects the reader from it. The
            // state becomes Loaded only if that read does not throw.
            this.VersionLoaded = version;
            Load(xdoc.DocumentElement);

            mCreationState = AliasDeviceCreationState.Loaded;
        }

        // This function normally reloads the file with the AliasDeviceDirectory
        public void Reload()
        {
            // Relies on AliasDeviceDirectory, which is null until Initialize or CopyFrom assigns
            // it.
            this.AliasDeviceDirectory.Reload(this);
        }

        // This function may be implemented differently for the different aliasDevice types.
        // Because of this abstraction and work with XML, only the AliasDeviceDirectory
        // knows exactly how to load theses alias devices.
        public void Reload(System.Version version, XmlDocument xdoc)
        {
            if (null == version)
            {
                throw new ArgumentNullException("version");
            }

            if (null == xdoc)
            {
                throw new ArgumentNullException("xdoc");
            }

            // Unlike Load, this requires an Initialized device and leaves its state unchanged.
            if (mCreationState != AliasDeviceCreationState.Initialized)
            {
                throw new Exception(ErrorLists.AliasDevice_Reload_AliasDeviceHasToInitialize);
            }

            var crcVerifier = new AliasDeviceXmlCrcVerifier(version);

            FileCrcMismatch = !crcVerifier.Verify(xdoc);

            this.VersionLoaded = version;
            Load(xdoc.DocumentElement);
        }

        // reload only overridden and called from the AliasDeviceDirectory
        protected virtual void Load(XmlNode xnode)
        {
            // Selects a reader by exact version. 1.0 and 1.1 read nothing at this level, and every
            // version from 1.2 to 1.9 ends in Load_1_2. Any other version throws
            // NotImplementedException naming its major.minor.
            if (VersionLoaded == new System.Version(1, 0))
            {
                Load_1_0(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 1))
            {
                Load_1_1(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 2))
            {
                Load_1_2(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 3))
            {
                Load_1_3(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 4))
            {
                Load_1_4(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 5))
            {
                Load_1_5(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 6))
            {
                Load_1_6(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 7))
            {
                Load_1_7(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 8))
            {
                Load_1_8(xnode);
            }
            else if (VersionLoaded == new System.Version(1, 9))
            {
                Load_1_9(xnode);
            }
            else if (VersionLoaded == VersionWriting)
            {
                Load_VersionWriting(xnode);
            }
            else
            {
                throw new NotImplementedException(string.Format(ErrorLists.AliasDevice_Load_LoadSDSFileVersionNotImplement, VersionLoaded.ToString(2)));
            }
        }
        private void Load_VersionWriting(XmlNode node)
        {
            Load_1_9(node);
        }
        private void Load_1_0(XmlNode xnode)
        {
            // do nothing
        }
        private void Load_1_1(XmlNode xnode)
        {
            // do nothing
        }
        private void Load_1_2(XmlNode xnode)
        {
            // The root is found through the owner document, so the passed node only serves to
            // reach its document. A document without that root throws ArgumentException.
            XmlNode rootNode = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (null != rootNode)
            {
                foreach (XmlAttribute attr in rootNode.Attributes)
                {
                    if (attr.Name == XML_VERSION)
                    {
                        // The version attribute must equal the version given to Load or Reload. A
                        // malformed value throws from the Version constructor.
                        if (new System.Version(attr.Value) != VersionLoaded)
                        {
                            throw new Exception(ErrorLists.AliasDevice_Load_1_2_VersionDoesNotMatch);
                        }
                    }
                }

                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    // SdsId is parsed with Int32.Parse from the element's first text child, so
                    // non-numeric text throws. Without the element, SdsId keeps its previous
                    // value.
                    if (node.Name == XML_SDSID)
                    {
                        XmlText sdsIdText = node.FirstChild as XmlText;
                        SdsId = Int32.Parse(sdsIdText.Value);
                    }
                    else if (node.Name == "AliasDeviceType")
                    {
                        // Type must already be set, because the stored type is compared against it
                        // and a difference throws.
                        if (new AliasDeviceType(VersionLoaded, node) != Type)
                        {
                            throw new Exception(ErrorLists.AliasDeviec_Load_1_2_TypeDoesNotMatch);
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentException(string.Format(ErrorLists.AliasDeviec_Load_1_2_NodeMustBeElementName, XML_ROOT));
            }
        }
        private void Load_1_3(XmlNode xnode)
        {
            // Later formats add nothing at this level; each delegates down until Load_1_2 does the
            // reading.
            Load_1_2(xnode);
        }
        private void Load_1_4(XmlNode xnode)
        {
            Load_1_3(xnode);
        }
        private void Load_1_5(XmlNode xnode)
        {
            Load_1_4(xnode);
        }
        private void Load_1_6(XmlNode xnode)
        {
            Load_1_5(xnode);
        }
        private void Load_1_7(XmlNode xnode)
        {
            Load_1_6(xnode);
        }
        private void Load_1_8(XmlNode xnode)
        {
            Load_1_7(xnode);
        }
        private void Load_1_9(XmlNode xnode)
        {
            Load_1_8(xnode);
        }

        /// <summary>
        /// These calls all forward to AliasDeviceDirectory and so require it to be set.
        /// </summary>
        public bool CanSave()
        {
            return this.AliasDeviceDirectory.CanSave(this);
        }
        public bool CanSave(string filename)
        {
            return this.AliasDeviceDirectory.CanSave(this, filename);
        }
        public void Save()
        {
            this.AliasDeviceDirectory.Save(this);
        }
        public void SaveAs(string filename)
        {
            this.AliasDeviceDirectory.SaveAs(this, filename);
        }

        public void EndEdit()
        {
            this.AliasDeviceDirectory.EndEdit(this);
        }

        public string ToXml()
        {
            var xml = string.Empty;
            // Decoding skips as many leading bytes as the encoding's preamble has, keeping a byte
            // order mark out of the returned string.
            using (var memStream = new MemoryStream())
            {
                ToXml(memStream);
                var utf8PreambleLength = AliasDeviceXmlCrcSettings.Encoding.GetPreamble().Length;
                var memBytes = memStream.ToArray();
                xml = AliasDeviceXmlCrcSettings.Encoding.GetString(memBytes, utf8PreambleLength, memBytes.Length - utf8PreambleLength);
            }
            return xml;
        }
        /// <summary>
        /// Returns false if either part failed. The bytes stay readable through ToArray after the
        /// writer is disposed.
        /// </summary>
        public bool ToXml(MemoryStream memStream)
        {
            bool success = true;
            using (var xmlWriter = new AliasDeviceXmlCrcWriter(memStream))
            {
                // The end is written even after a failed start, and & keeps any failure in the
                // result.
                success = WriteXmlStart(xmlWriter);
                success = WriteXmlEnd(xmlWriter) & success;
                xmlWriter.Flush();
                memStream.Flush();
            }
            return success;
        }

        /// <summary>
        /// Derived overrides extend this method. The base writes the root with VersionWriting and
        /// the type, then the SDSID element, and leaves the root open for WriteXmlEnd.
        /// </summary>
        protected virtual bool WriteXmlStart (XmlWriter xmlWriter)
        {
            bool success = true;

            try
            {
                //generate version ready to save
                success = WriteXmlTemplateStart(xmlWriter, VersionWriting); // core write

                xmlWriter.WriteElementString(XML_SDSID, SdsId.ToString());
            }
            catch
            {
                success = false;
            }

            return success;
        }
        private bool WriteXmlTemplateStart(XmlWriter xmlWriter, System.Version version)
        {
            bool success = true;

            try
            {
                // Opens the document and root element and stamps the given version as major.minor.
                // The type is always written in the VersionTemplate format, also when saving.
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(XML_ROOT);
                xmlWriter.WriteAttributeString(XML_VERSION, version.ToString(2));

                success = this.Type.ToXml(AliasDevice.VersionTemplate, xmlWriter) & success;
            }
            catch
            {
                success = false;
            }

            return success;
        }
        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            return WriteXmlTemplateEnd(xmlWriter);
        }
        /// <summary>
        /// Closes the root element opened by WriteXmlTemplateStart and ends the document. Any
        /// writer exception becomes false.
        /// </summary>
        private bool WriteXmlTemplateEnd(XmlWriter xmlWriter)
        {
            bool success = true;

            try
            {
                // write the end root element
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            catch
            {
                success = false;
            }

            return success;
        }

        internal void SetSdsId(int newId)
        {
            this.SdsId = newId;
        }

        public event EventHandler HasChanged;

        /// <summary>
        /// Raised only while the device is in the Initialized state. A Prototype or Loaded device
        /// never raises it.
        /// </summary>
        public void OnHasChanged()
        {
            // Checking for subscribers first avoids invoking a null delegate.
            if (null != this.HasChanged)
            {
                if (mCreationState == AliasDeviceCreationState.Initialized)
                {
                    this.HasChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
