using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// Root of the export file: the Project element holding the header values, the InfoDataVar
    /// items in list order, then Groups, Links and Connections. The IList members give direct
    /// access to the InfoDataVar items.
    /// </summary>
    public class Tc2XmlHeaderNode : SerializationElement, IList<InfoDataVar>
    {
        /// <inheritdoc/>
        public const string XML_NAME = "Project";

        private const string XML_ELEMENT_NAME_FILEVERSION = "FileVersion";
        private const string XML_ELEMENT_NAME_SADDRESS = "SAddress";
        private const string XML_ELEMENT_NAME_VERSIONNUMBER = "VersionNumber";
        private const string XML_ELEMENT_NAME_FLAGS = "Flags";

        // Used To Store All External and Internal Variables
        private List<InfoDataVar> mItems;

        /// <summary>
        /// Set back to null by Initialize but read by nothing shown; the version that is read lives
        /// in FileVersion.
        /// </summary>
        public System.Version mFileVersion;

        #region Properties
        #region element Groups::Groups

        /// <summary>
        /// Gets whether the element Groups is specified.
        /// </summary>
        public bool GroupsSpecified
        {
            get { return GroupsInformation != null; }
        }

        /// <summary>
        /// Gets the element Groups.
        /// </summary>
        public Groups GroupsInformation { get; internal set; }
        #endregion

        #region element Links::Links

        /// <summary>
        /// Gets whether the element Links is specified.
        /// </summary>
        public bool LinksSpecified
        {
            get { return LinksInformation != null; }
        }

        /// <summary>
        /// Gets the element Links.
        /// </summary>
        public Links LinksInformation { get; internal set; }
        #endregion

        #region element Connections::Connections

        /// <summary>
        /// Gets whether the element Connections is specified.
        /// </summary>
        public bool ConnectionsSpecified
        {
            get { return ConnectionsInformation != null; }
        }

        /// <summary>
        /// Gets the element Connections.
        /// </summary>
        public Connections ConnectionsInformation { get; internal set; }
        #endregion

        #region element string::FileVersion

        /// <summary>
        /// Gets whether the element FileVersion is specified.
        /// </summary>
        public bool FileVersionSpecified
        {
            // A FileVersion that was never loaded is null, and null compares unequal to 0.0, so
            // this returns true even when nothing was read.
            get { return new Version(0, 0) != FileVersion; }
        }

        /// <summary>
        /// Gets the element FileVersion.
        /// </summary>
        public Version FileVersion { get; internal set; }
        #endregion

        #region element string::SAddress
        public System.Nullable<int> mSAddress;

        /// <summary>
        /// Gets whether the element SAddress is specified.
        /// </summary>
        public bool SAddressSpecified
        {
            get { return mSAddress.HasValue; }
        }

        /// <summary>
        /// Gets the element SAddress.
        /// </summary>
        public int SAddress
        {
            get { return (this.mSAddress.HasValue) ? this.mSAddress.Value : default(int); }
            internal set { mSAddress = value; }
        }
        #endregion

        #region element string::VersionNumber
        public System.Nullable<int> mVersionNumber;

        /// <summary>
        /// Gets whether the element VersionNumber is specified.
        /// </summary>
        public bool VersionNumberSpecified
        {
            get { return mVersionNumber.HasValue; }
        }

        /// <summary>
        /// Gets the element VersionNumber.
        /// </summary>
        public int VersionNumber
        {
            get { return (this.mVersionNumber.HasValue) ? this.mVersionNumber.Value : default(int); }
            internal set { mVersionNumber = value; }
        }
        #endregion

        #region element string::Flags
        public System.Nullable<int> mFlags;

        /// <summary>
        /// Gets whether the element Flags is specified.
        /// </summary>
        public bool FlagsSpecified
        {
            get { return mFlags.HasValue; }
        }

        /// <summary>
        /// Gets the element Flags.
        /// </summary>
        public int Flags
        {
            get { return (this.mFlags.HasValue) ? this.mFlags.Value : default(int); }
            internal set { mFlags = value; }
        }
        #endregion
        #region element string::SerialNumber
        /// <summary>
        /// SerialNumber is reset by Initialize but is neither read by LoadChildNodes nor written by
        /// Write.
        /// </summary>
        public System.Nullable<int> mSerialNumber;

        /// <summary>
        /// Gets whether the element SerialNumber is specified.
        /// </summary>
        public bool SerialNumberSpecified
        {
            get { return mSerialNumber.HasValue; }
        }

        /// <summary>
        /// Gets the element SerialNumber.
        /// </summary>
        public int SerialNumber
        {
            get { return (this.mSerialNumber.HasValue) ? this.mSerialNumber.Value : default(int); }
            internal set { mSerialNumber = value; }
        }
        #endregion

        #region attribute string::IoPath
        /// <summary>
        /// Gets whether the attribute IoPath is specified.
        /// </summary>
        public bool IoPathSpecified
        {
            get { return !string.IsNullOrWhiteSpace(IoPath); }
        }

        /// <summary>
        /// Gets the attribute IoPath.
        /// </summary>
        public string IoPath { get; internal set; }
        #endregion
        /// <summary>
        /// Gets all or-elements specified in the file and the count of how often they could occur.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                var result = new List<SerializationElement>();

                // Items come first, then Groups, Links and Connections, each added only when it is
                // set.
                if (mItems != null)
                {
                    result.AddRange(this.mItems);
                }

                if (GroupsSpecified)
                {
                    result.Add(GroupsInformation);
                }

                if (LinksSpecified)
                {
                    result.Add(LinksInformation);
                }

                if (ConnectionsSpecified)
                {
                    result.Add(ConnectionsInformation);
                }

                return result;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="Tc2XmlHeaderNode"/> class.
        /// </summary>
        public Tc2XmlHeaderNode() : base(null)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the variables of this instance to their default values.
        /// </summary>
        private void Initialize()
        {
            mFileVersion = null;
            mSAddress = null;
            mVersionNumber = null;
            mFlags = null;
            mSerialNumber = null;

            this.mItems = new List<InfoDataVar>();
        }


        /// <summary>
        /// Loads this object from an XML node.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Resets the header values and the item list before reading. Groups, Links,
            // Connections, FileVersion and IoPath are not reset, so on a reused instance they keep
            // their old values until the new node replaces them.
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }

            // FileVersion is read before everything else so that a missing or unparsable version
            // ends the load before any child element is read.
            LoadFileVersion(result, node);

            if (result.Failed)
            {
                return;
            }

            LoadChildNodes(result, node);

            if (result.Failed)
            {
                return;
            }
        }
        /// <summary>
        /// Loads this object from an XML document.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="xmlDoc">The XML document this object shall be loaded from.</param>
        public void Load(ConversionMessages result, XmlDocument xmlDoc)
        {
            // Only a Project element directly under the document is found; any other root gives
            // null, which Load reports as an invalid node argument.
            XmlNode node = xmlDoc.SelectSingleNode(XML_NAME);
            Load(result, node);
        }

        /// <summary>
        /// Loads this object from an XML file.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="fileName">The name of the XML file this object shall be loaded from.</param>
        public void Load(ConversionMessages result, string fileName)
        {
            var doc = new XmlDocument();
            // With no resolver the document cannot pull in external entities or DTDs while it is
            // loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            Load(result, doc);
        }

        /// <summary>
        /// Loads this object from the XML document that the system manager infos provide for a tree item.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="targetSystem">The tree item whose XML document shall be loaded.</param>
        /// <param name="mTc2XmlTCatSysManagerInfos">Provides the XML documents of the tree items.</param>
        public void Load(ConversionMessages result, TCatSysManagerLib.ITcSmTreeItem targetSystem, DslPackage.CustomCode.ImportExport.Tc2XmlTCatSysManagerInfos mTc2XmlTCatSysManagerInfos)
        {
            var doc = new XmlDocument();
            doc = mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(targetSystem);
            Load(result, doc);
        }


        /// <summary>
        /// Loads the FileVersion attribute of the TwinSafeProject node.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        private void LoadFileVersion(ConversionMessages result, System.Xml.XmlNode node)
        {
            System.Xml.XmlNodeList FileVersionNodes = node.SelectNodes(XML_ELEMENT_NAME_FILEVERSION);

            if (FileVersionNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(FileVersionNodes[0].InnerText.Trim(), out value))
                {
                    // The file holds a single integer, which becomes the major part of the
                    // version; for example 1204 becomes 1204.0, the lowest version Write accepts.
                    this.FileVersion = new Version(value, 0);
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FILEVERSION, FileVersionNodes[0].InnerText.Trim(), typeof(int));
                }

                // Only runs when at least one element exists, so this check catches duplicates; a
                // missing element is reported by VersionNumberMissing instead.
                CheckElementCount(result, node, XML_ELEMENT_NAME_FILEVERSION, FileVersionNodes, 1, 1);
            }
            else
            {
                ImportMessages.VersionNumberMissing(result, XML_ELEMENT_NAME_FILEVERSION);
            }

            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Loads the child nodes of the <paramref name="node"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            if (result.Failed)
            {
                return;
            }

            #region Node SAddress
            System.Xml.XmlNodeList mSAddressNodes = node.SelectNodes(XML_ELEMENT_NAME_SADDRESS);
            if (mSAddressNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(mSAddressNodes[0].InnerText.Trim(), out value))
                {
                    this.SAddress = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SADDRESS, mSAddressNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_SADDRESS, mSAddressNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            #endregion
            #region Node VersionNumber
            System.Xml.XmlNodeList mVersionNumberNodes = node.SelectNodes(XML_ELEMENT_NAME_VERSIONNUMBER);
            // VersionNumber has no count check, unlike the other header elements, so a missing or
            // duplicated VersionNumber is not reported.
            if (mVersionNumberNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(mVersionNumberNodes[0].InnerText.Trim(), out value))
                {
                    this.VersionNumber = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VERSIONNUMBER, mVersionNumberNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            #endregion
            #region Node Flags

            System.Xml.XmlNodeList mFlagsNodes = node.SelectNodes(XML_ELEMENT_NAME_FLAGS);
            if (mFlagsNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(mFlagsNodes[0].InnerText.Trim(), out value))
                {
                    this.Flags = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FLAGS, mFlagsNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_FLAGS, mFlagsNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            #endregion
            #region Node InfoDataVar

            var mInfoDataVarNodes = node.SelectNodes("InfoDataVar");
            // Every InfoDataVar is added even if its load fails; failures inside this loop surface
            // only through the next result.Failed check.
            foreach (System.Xml.XmlNode childNode in mInfoDataVarNodes)
            {
                InfoDataVar childElem = new InfoDataVar(this);
                childElem.Load(result, childNode);
                this.mItems.Add(childElem);
            }
            #endregion
            #region Node Groups
            var GroupsNodes = node.SelectNodes("Groups");
            if (GroupsNodes.Count > 0)
            {
                GroupsInformation = new Groups(this);
                GroupsInformation.Load(result, GroupsNodes[0]);
            }
            // Groups, Links and Connections must each occur exactly once; Write relies on this by
            // refusing to export when any of them is missing.
            CheckElementCount(result, node, "Groups", GroupsNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            #endregion
            #region Node Links
            var LinksNodes = node.SelectNodes("Links");
            if (LinksNodes.Count > 0)
            {
                LinksInformation = new Links(this);
                LinksInformation.Load(result, LinksNodes[0]);
            }

            CheckElementCount(result, node, "Links", LinksNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            #endregion
            #region Node Connections
            var ConnectionsNodes = node.SelectNodes("Connections");
            if (ConnectionsNodes.Count > 0)
            {
                ConnectionsInformation = new Connections(this);
                ConnectionsInformation.Load(result, ConnectionsNodes[0]);
            }

            CheckElementCount(result, node, "Connections", ConnectionsNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            #endregion
        }

        /// <summary>
        /// Write the element to an XML file, described through a <see cref="System.Xml.XmlTextWriter"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="writer">The instance used for writing the XML file.</param>
        /// <param name="fileVersion">The version of the exported file.</param>
        public override void Write(ConversionMessages result, System.Xml.XmlTextWriter writer, Version fileVersion)
        {

            // All problems (version too old, missing sections) are collected first so that one
            // export reports every error together before anything is written.
            if (fileVersion < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, fileVersion);
            }

            if (!this.GroupsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "Groups");
            }

            if (!this.LinksSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "Links");
            }

            if (!this.ConnectionsSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "Connections");
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            // Only the major part is written, for example 1204.0 becomes "1204", which is the form
            // LoadFileVersion reads back.
            writer.WriteElementString(XML_ELEMENT_NAME_FILEVERSION, fileVersion.ToString(1));
            // SAddress, VersionNumber and Flags are written as 0 when they were never set, because
            // the getters fall back to the default.
            writer.WriteElementString(XML_ELEMENT_NAME_SADDRESS, System.Xml.XmlConvert.ToString(SAddress));
            writer.WriteElementString(XML_ELEMENT_NAME_VERSIONNUMBER, System.Xml.XmlConvert.ToString(VersionNumber));
            writer.WriteElementString(XML_ELEMENT_NAME_FLAGS, System.Xml.XmlConvert.ToString(this.Flags));

            // Write projectitems.
            foreach (InfoDataVar item in this)
            {
                item.Write(result, writer, fileVersion);
                if (result.Failed)
                {
                    return;
                }
            }

            // Write "Groups" Objects.
            GroupsInformation.Write(result, writer, fileVersion);
            if (result.Failed)
            {
                return;
            }

            // Write "Links" Objects.
            LinksInformation.Write(result, writer, fileVersion);
            if (result.Failed)
            {
                return;
            }

            // Write "Connections" Objects.
            ConnectionsInformation.Write(result, writer, fileVersion);
            if (result.Failed)
            {
                return;
            }

            writer.WriteEndElement();
        }

        #region IList<InfoDataVar> Members

        public int IndexOf(InfoDataVar item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, InfoDataVar item)
        {
            // IsReadOnly is always false, so these guards never throw at present; they are kept so
            // the IList contract holds if read-only support changes.
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
            }

            mItems.RemoveAt(index);
        }

        public InfoDataVar this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
                }

                mItems[index] = value;
            }
        }

        public void Add(InfoDataVar item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
            }

            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
            }

            mItems.Clear();
        }

        public bool Contains(InfoDataVar item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(InfoDataVar[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(InfoDataVar item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<InfoDataVar>"));
            }

            return mItems.Remove(item);
        }

        public IEnumerator<InfoDataVar> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Resolves the reference id in this NavigationElement.
        /// </summary>
        /// <param name="refId">The guid that references this NavigationElement.</param>
        /// <returns>The resolved NavigationElement or null if the guid is unknown.</returns>
        public SerializationIdElement ResolveRefId(string refId)
        {
            // Searches the elements below this one for the id and returns null when no element
            // carries it.
            return FindSuccessorRefId(refId);
        }


        #endregion
    }

    }
