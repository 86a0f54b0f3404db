  /*
   * Reads and writes one SubVar XML element that belongs to an InfoDataVar. Load resets the
   * instance through Initialize, then reads Name and the four integer elements BitSize, BitOffs,
   * VarType and VarFlags in that order, running CheckElementCount after each one. It then builds a
   * LinkInfoDataVar for every Link child node. Write emits the same elements in the same order,
   * followed by each link. Both methods report problems through the shared ConversionMessages and
   * stop as soon as result.Failed is set.
   */
  using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using System;
using System.Collections.Generic;
using System.Linq;
using TCatSysManagerLib;
using EnvDTE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// file=TeZ+3x01_45_SubVar.xsd.
    /// </summary>
    public class SubVar : SerializationElement
    {
        public const string XML_NAME = "SubVar";
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
        private const string XML_ELEMENT_NAME_BITOFFS = "BitOffs";
        private const string XML_ELEMENT_NAME_VARTYPE = "VarType";
        private const string XML_ELEMENT_NAME_VARFLAGS = "VarFlags";

        /// <summary>
        /// When one of these fields is null, its element was neither read nor set. The public
        /// getters then return 0, so the matching Specified property is the only way to tell a
        /// missing element from a literal 0.
        /// </summary>
        private System.Nullable<int> mBitSize;
        private System.Nullable<int> mBitOffs;
        private System.Nullable<int> mVarType;
        private System.Nullable<int> mVarFlags;

        #region Properties

        /// <summary>
        /// The constructor only takes an InfoDataVar, and LoadChildNodes passes this value on as
        /// the parent of every link it creates.
        /// </summary>
        public InfoDataVar InfoDataVar
        {
            get { return Parent as InfoDataVar; }
        }

        #region element string::Name

        public bool NameSpecified
        {
            // Load trims the text, so a Name element that holds only spaces becomes an empty
            // string and this returns false.
            get { return !string.IsNullOrWhiteSpace(this.Name); }
        }

        public string Name { get; internal set; }
        #endregion

        #region element string::BitSize

        public bool BitSizeSpecified
        {
            get { return mBitSize.HasValue; }
        }

        public int BitSize
        {
            get { return (this.mBitSize.HasValue) ? this.mBitSize.Value : default(int); }
            internal set { mBitSize = value; }
        }
        #endregion

        #region element string::BitOffs

        public bool BitOffsSpecified
        {
            get { return mBitOffs.HasValue; }
        }

        public int BitOffs
        {
            get { return (this.mBitOffs.HasValue) ? this.mBitOffs.Value : default(int); }
            internal set { mBitOffs = value; }
        }
        #endregion

        #region element string::VarType

        public bool VarTypeSpecified
        {
            get { return mVarType.HasValue; }
        }

        public int VarType
        {
            get { return (this.mVarType.HasValue) ? this.mVarType.Value : default(int); }
            internal set { mVarType = value; }
        }
        #endregion

        #region element string::VarFlags

        public bool VarFlagsSpecified
        {
            get { return mVarFlags.HasValue; }
        }

        public int VarFlags
        {
            get { return (this.mVarFlags.HasValue) ? this.mVarFlags.Value : default(int); }
            internal set { mVarFlags = value; }
        }
        #endregion

        #region element LinkInfoDataVar::Link

        /// <summary>
        /// Initialize replaces this list on every Load, so links from an earlier load are dropped
        /// rather than merged with the new ones.
        /// </summary>
        private List<LinkInfoDataVar> mLinkInfoDataVarList;

        public List<LinkInfoDataVar> LinkInfoDataVarList
        {
            get { return mLinkInfoDataVarList; }
            internal set { mLinkInfoDataVarList = value; }
        }

        #endregion

        /// <summary>
        /// Gets all or-elements specified in the file and the count of how often they could occur.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            // The result is always empty, so the links in LinkInfoDataVarList are not reported as
            // children.
            get
            {
                var result = new List<SerializationElement>();

                return result;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="SubVar"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="InfoDataVar"/> object which is the parent of this object.</param>
        public SubVar(InfoDataVar parent)
            : base(parent)
        {
            // Initialize runs here and again at the start of Load, so reloading an existing
            // instance discards all earlier values.
            Initialize();
        }

        /// <summary>
        /// Initializes the variables of this instance to their default values.
        /// </summary>
        private void Initialize()
        {
            this.Name = null;
            this.mBitSize = null;
            this.mBitOffs = null;
            this.mVarType = null;
            this.mVarFlags = null;
            mLinkInfoDataVarList = new List<LinkInfoDataVar>();
        }

        /// <summary>
        /// Loads this object from an XML node.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            Initialize();

            // This only records a message. The return below depends on that message setting
            // result.Failed; otherwise LoadChildNodes would be called with a null node.
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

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
        /// Loads the child nodes of <paramref name="node"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Element "Name" with type "string".
            System.Xml.XmlNodeList nameNodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            // Only the first matching node is read. Any extra nodes are left for CheckElementCount
            // to report.
            if (nameNodes.Count > 0)
            {
                this.Name = nameNodes[0].InnerText.Trim();
            }

            // Name is checked with bounds 0 and 1, while each integer element below is checked
            // with 1 and 1.
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nameNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            // Element "BitSize" with type "string".
            System.Xml.XmlNodeList bitSizeNodes = node.SelectNodes(XML_ELEMENT_NAME_BITSIZE);
            if (bitSizeNodes.Count > 0)
            {
                int value;
                // If parsing fails, BitSize stays null and a message is recorded. The count check
                // still runs before the Failed test, so a bad value can produce messages from both
                // calls.
                if (StringParsing.TryParseHexDecValue(bitSizeNodes[0].InnerText.Trim(), out value))
                {
                    this.BitSize = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, bitSizeNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            // A missing BitSize element leaves mBitSize null, so this check is what reports its
            // absence.
            CheckElementCount(result, node, XML_ELEMENT_NAME_BITSIZE, bitSizeNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            // Element "BitOffs" with type "string".
            System.Xml.XmlNodeList bitOffsNodes = node.SelectNodes(XML_ELEMENT_NAME_BITOFFS);
            if (bitOffsNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(bitOffsNodes[0].InnerText.Trim(), out value))
                {
                    this.BitOffs = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITOFFS, bitOffsNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_BITOFFS, bitOffsNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            // Element "VarType" with type "string".
            System.Xml.XmlNodeList varTypeNodes = node.SelectNodes(XML_ELEMENT_NAME_VARTYPE);
            if (varTypeNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(varTypeNodes[0].InnerText.Trim(), out value))
                {
                    this.VarType = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VARTYPE, varTypeNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_VARTYPE, varTypeNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            // Element "VarFlags" with type "string".
            System.Xml.XmlNodeList varFlagsNodes = node.SelectNodes(XML_ELEMENT_NAME_VARFLAGS);
            if (varFlagsNodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(varFlagsNodes[0].InnerText.Trim(), out value))
                {
                    this.VarFlags = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VARFLAGS, varFlagsNodes[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_VARFLAGS, varFlagsNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }


            // Element "LinkInfoDataVar".
            var linkInfoDataVarNodes = node.SelectNodes("Link");
            // Link nodes get no count check, so any number of them, including none, is accepted.
            // The loop does not test result.Failed, so every link is loaded and added even after
            // an earlier link's Load has recorded a failure.
            foreach (System.Xml.XmlNode childNode in linkInfoDataVarNodes)
            {
                // Each link is parented to the owning InfoDataVar rather than to this SubVar.
                LinkInfoDataVar childElem = new LinkInfoDataVar(InfoDataVar);
                childElem.Load(result, childNode);
                mLinkInfoDataVarList.Add(childElem);
            }
        }

        /// <summary>
        /// Write the element to an XML file, described through a <see cref="System.Xml.XmlTextWriter"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="writer">The instance used for writing the XML file.</param>
        /// <param name="version">The version of the exported file.</param>
        public override void Write(ConversionMessages result, System.Xml.XmlTextWriter writer, Version version)
        {
            // For example, Version(1203, 5) compares lower than Version(1204, 0) and is reported
            // as unsupported. The check below also returns when an earlier step had already
            // failed, in which case nothing is written.
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            // Every element is written whatever its Specified flag says, so an unset integer is
            // written as 0.
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
            // XmlConvert.ToString writes the value in invariant decimal form. A value of 16 is
            // written as "16" whatever text it was parsed from.
            writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, System.Xml.XmlConvert.ToString(this.BitSize));
            writer.WriteElementString(XML_ELEMENT_NAME_BITOFFS, System.Xml.XmlConvert.ToString(this.BitOffs));
            writer.WriteElementString(XML_ELEMENT_NAME_VARTYPE, System.Xml.XmlConvert.ToString(this.VarType));
            writer.WriteElementString(XML_ELEMENT_NAME_VARFLAGS, System.Xml.XmlConvert.ToString(this.VarFlags));

            // Write "Link" Objects.
            foreach (LinkInfoDataVar link in mLinkInfoDataVarList)
            {
                // The loop stops at the first link whose Write sets result.Failed, so the
                // remaining links are not written.
                link.Write(result, writer, version);
                if (result.Failed)
                {
                    return;
                }
            }

            writer.WriteEndElement();
        }
    }
}
