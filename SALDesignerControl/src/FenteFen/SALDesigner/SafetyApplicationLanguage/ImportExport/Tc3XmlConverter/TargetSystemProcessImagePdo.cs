/*
 * Represents one process-data object of a process image as a node in a SerializationElement tree.
 * It reads the BitSize, OrderId and Name attributes and any number of "Element" children from an
 * XML node, and writes them back. Load resets state through Initialize, then parses attributes,
 * then child nodes, and checks result.Failed between stages so later stages are skipped once an
 * error is recorded. Each Element child becomes a TargetSystemProcessImagePdoItem whose parent is
 * this object, and Children hands those items to the tree. Write checks the version and the
 * required attributes before writing anything, then writes the element under the name each
 * subclass gives through XmlName, as RxPdo and TxPdo do.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Process data object of the XML process image information
    /// </summary>
    public abstract class TargetSystemProcessImagePdo : SerializationElement
    {
        #region Enumerations, constants

        /// <summary>
        /// Attribute names are shared by LoadAttributes and Write, so import and export use the
        /// same spelling.
        /// </summary>
        public const string XML_ATTRIBUTE_NAME_BITSIZE = "BitSize";
        public const string XML_ATTRIBUTE_NAME_ORDERID = "OrderId";
        public const string XML_ATTRIBUTE_NAME_NAME = "Name";

        #endregion Enumerations, constants

        #region Class variables

        /// <summary>
        /// Holds the items loaded from Element children. Initialize replaces it with an empty list,
        /// so it is non-null after construction and after each Load.
        /// </summary>
        private List<TargetSystemProcessImagePdoItem> mItems;
        /// <summary>
        /// Nullable backing fields keep "attribute absent" apart from an explicit 0. The BitSize
        /// and OrderId getters return 0 in both cases, so callers must use the Specified flags to
        /// tell them apart.
        /// </summary>
        private int? mBitSize;
        private int? mOrderId;

        #endregion Class variables

        #region Class properties

        /// <summary>
        /// Element name used by Write; each subclass supplies it, for example "RxPdo" or "TxPdo".
        /// </summary>
        protected abstract string XmlName { get; }

        /// <summary>
        /// XML parent object
        /// </summary>
        public TargetSystemProcessImage TargetSystemProcessImage
        {
            // The "as" cast yields null if Parent is not a TargetSystemProcessImage.
            get { return Parent as TargetSystemProcessImage; }
        }

        /// <summary>
        /// XML attribute "BitSize"
        /// </summary>
        public bool BitSizeSpecified { get { return mBitSize.HasValue; } }

        public int BitSize
        {
            // Example: with no BitSize attribute, BitSizeSpecified is false and BitSize is 0; with
            // BitSize="0", BitSizeSpecified is true and BitSize is still 0.
            get { return mBitSize.HasValue ? mBitSize.Value : 0; }
            internal set { mBitSize = value; }
        }

        /// <summary>
        /// XML attribute "OrderId"
        /// </summary>
        public bool OrderIdSpecified { get { return mOrderId.HasValue; } }

        public int OrderId
        {
            get { return mOrderId.HasValue ? mOrderId.Value : 0; }
            internal set { mOrderId = value; }
        }

        /// <summary>
        /// XML attribute "Name"
        /// </summary>
        public bool NameSpecified { get { return !String.IsNullOrWhiteSpace(Name); } }

        /// <summary>
        /// NameSpecified is false for null, empty or whitespace-only text, so a Name that trims to
        /// "" is not written back.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// XML collection "Element" (TargetSystemProcessImagePdoItem)
        /// </summary>
        public bool ElementsSpecified
        {
            get { return mItems != null && mItems.Count > 0; }
        }

        public List<TargetSystemProcessImagePdoItem> Elements
        {
            // Returns the live list, so callers that add or remove items change what Write emits
            // and what Children reports.
            get { return mItems; }
        }

        #endregion Class properties

        #region Base class overrides

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list is built on each call, so changing it does not affect mItems.
                List<SerializationElement> children = new List<SerializationElement>();
                if (mItems != null) children.AddRange(mItems);
                return children;
            }
        }

        #endregion Base class overrides

        #region Class constructor

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        public TargetSystemProcessImagePdo(TargetSystemProcessImage parent)
            : base(parent)
        {
            // Starts with an empty item list and no specified values until Load or the internal
            // setters fill them.
            Initialize();
        }

        #endregion Class constructor

        #region Initialization, clearing

        /// <summary>
        /// Initialize instance
        /// </summary>
        private void Initialize()
        {
            mItems = new List<TargetSystemProcessImagePdoItem>();

            mBitSize = null;
            mOrderId = null;

            Name = null;
        }

        #endregion Initialization, clearing

        #region Import

        /// <summary>
        /// Load from XML node.
        /// </summary>
        /// <param name="result">Result collection to store error messages to</param>
        /// <param name="node">Configuration node to parse / import</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resets first, so a second Load on the same instance starts from empty state instead
            // of appending items to those of an earlier load.
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            // Relies on result.Failed to stop here before LoadAttributes dereferences a null node.
            if (result.Failed) return;

            LoadAttributes(result, node);

            if (result.Failed) return;

            // Child nodes are read only after the attributes passed, so an attribute error leaves
            // the item list empty.
            LoadChildNodes(result, node);

            if (result.Failed) return;
        }

        /// <summary>
        /// Load from XML attributes
        /// </summary>
        /// <param name="result">Result collection to store error messages to</param>
        /// <param name="node">Configuration node to parse / import</param>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            XmlAttribute attribute;

            #region Number -> BitSize

            // GetNamedItem gives null when the attribute is absent, and attribute then stays null
            // for the CheckAttributeCount call below.
            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_BITSIZE) as XmlAttribute;
            if (attribute != null)
            {
                int value;

                // The value is trimmed before parsing. On failure the field stays null and an
                // error is recorded, so BitSizeSpecified remains false.
                if (StringParsing.TryParseHexDecValue(attribute.Value.Trim(), out value)) BitSize = value;
                else ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_BITSIZE, attribute.Value, typeof(int));
            }

            // Runs whether or not the attribute was found. BitSize and OrderId pass false as the
            // last argument and Name passes true.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_BITSIZE, attribute, false);

            if (result.Failed) return;

            #endregion Number -> BitSize

            #region Number -> OrderId

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
            if (attribute != null)
            {
                int value;

                if (StringParsing.TryParseHexDecValue(attribute.Value.Trim(), out value)) OrderId = value;
                else ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, attribute.Value, typeof(int));
            }

            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ORDERID, attribute, false);

            if (result.Failed) return;

            #endregion Number -> OrderId

            #region Name

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_NAME) as XmlAttribute;
            // Stored trimmed, so an attribute of only whitespace becomes "" and counts as not
            // specified.
            if (attribute != null) Name = attribute.Value.Trim();

            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_NAME, attribute, true);

            if (result.Failed) return;

            #endregion Name
        }

        /// <summary>
        /// Load from child XML nodes
        /// </summary>
        /// <param name="result">Result collection to store error messages to</param>
        /// <param name="node">Configuration node to parse / import</param>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes;

            #region Elements

            // Relative XPath: selects only direct child elements named "Element", not deeper
            // descendants.
            nodes = node.SelectNodes("Element");

            // The loop does not stop when an item's Load fails. Every Element is loaded and added,
            // and result.Failed is checked only after the count check.
            foreach (XmlNode child in nodes)
            {
                TargetSystemProcessImagePdoItem item = new TargetSystemProcessImagePdoItem(this);
                item.Load(result, child);
                mItems.Add(item);
            }

            CheckElementCount(result, node, "Element", nodes, 0);

            if (result.Failed) return;

            #endregion Elements
        }

        #endregion Import

        #region Export

        /// <summary>
        /// Write to XML writer
        /// </summary>
        /// <param name="result">Conversion result collection to store error messages to</param>
        /// <param name="writer">XML writer</param>
        /// <param name="version">Version of export data format</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Example: version 0.18 is below 0.19 and is rejected, while 0.19 and 1.0 pass. All
            // three checks run before the single result.Failed test, so each applicable message is
            // recorded together.
            if (version < new Version(0, 19)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (!BitSizeSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BITSIZE);
            if (!OrderIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ORDERID);

            if (result.Failed) return;

            // Nothing has been written up to here, so a failed check leaves the writer untouched.
            writer.WriteStartElement(XmlName);

            // XmlConvert.ToString writes the value as invariant-culture decimal digits, so the
            // original attribute text is not kept; for example, 16 is written as "16".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_BITSIZE, XmlConvert.ToString(BitSize));

            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ORDERID, XmlConvert.ToString(OrderId));

            // Name is optional and is left out when null, empty or whitespace.
            if (NameSpecified) writer.WriteAttributeString(XML_ATTRIBUTE_NAME_NAME, Name);

            // Items are written in list order. A failing item ends the method before
            // WriteEndElement.
            foreach (TargetSystemProcessImagePdoItem item in mItems)
            {
                item.Write(result, writer, version);
                if (result.Failed) return;
            }

            writer.WriteEndElement();
        }

        #endregion Export
    }
}
