/*
 * Holds shared logic for a process-image item that can nest. It reads BitOffset, BitSize, IdRef
 * and Name from the text of child elements, not from attributes, plus any number of SubElement
 * children, and writes them back in that order. Load resets through Initialize, then parses each
 * value in turn and checks result.Failed after each one, so later values are skipped after an
 * error. Each SubElement child becomes a TargetSystemProcessImagePdoSubItem whose parent is this
 * object. Because that class derives from this one, the same Load recurses into deeper SubElement
 * levels. Subclasses add only the element name through XmlName and a typed parent accessor.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class TargetSystemProcessImagePdoItemBase : SerializationElement
    {
        #region Enumerations, constants

        /// <summary>
        /// These are child element names, read from element text, unlike the attribute names used
        /// by the PDO.
        /// </summary>
        private const string XML_ELEMENT_NAME_BITOFFS = "BitOffset";
        private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
        private const string XML_ELEMENT_NAME_ID = "IdRef";
        private const string XML_ELEMENT_NAME_NAME = "Name";
        #endregion Enumerations, constants

        #region Class variables

        /// <summary>
        /// Holds nested sub-items; it is non-null after Initialize, so Write and Children can
        /// iterate it without a null check.
        /// </summary>
        private List<TargetSystemProcessImagePdoSubItem> mItems;
        /// <summary>
        /// Null means the element was absent or failed to parse. The getters then return 0, so use
        /// BitOffsSpecified and BitSizeSpecified to tell "missing" from an explicit 0.
        /// </summary>
        private int? mBitOffs;
        private int? mBitSize;

        #endregion Class variables

        #region Class properties

        protected abstract string XmlName { get; }

        /// <summary>
        /// XML element "BitOffset"
        /// </summary>
        public bool BitOffsSpecified { get { return mBitOffs.HasValue; } }

        public int BitOffs
        {
            get { return mBitOffs.HasValue ? mBitOffs.Value : 0; }
            internal set { mBitOffs = value; }
        }

        /// <summary>
        /// XML element "BitSize"
        /// </summary>
        public bool BitSizeSpecified { get { return mBitSize.HasValue; } }

        public int BitSize
        {
            get { return mBitSize.HasValue ? mBitSize.Value : 0; }
            internal set { mBitSize = value; }
        }

        /// <summary>
        /// XML element "IdRef"
        /// </summary>
        public bool IdSpecified { get { return !String.IsNullOrWhiteSpace(Id); } }

        public string Id { get; internal set; }

        /// <summary>
        /// XML element "Name"
        /// </summary>
        public bool NameSpecified { get { return !String.IsNullOrWhiteSpace(Name); } }

        public string Name { get; internal set; }

        /// <summary>
        /// XML collection "SubElement" (TargetSystemProcessImagePdoSubItem)
        /// </summary>
        public bool SubElementsSpecified { get { return mItems != null && mItems.Count > 0; } }

        /// <summary>
        /// Returns the live list, so changes affect what Write emits and what Children reports.
        /// </summary>
        public List<TargetSystemProcessImagePdoSubItem> SubElements { get { return mItems; } }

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
        protected TargetSystemProcessImagePdoItemBase(TargetSystemProcessImagePdo parent)
            : base(parent)
        {
            // One constructor takes a PDO, for top-level Element items, and the other takes
            // another item, for SubElement items; both start from the empty state set by
            // Initialize.
            Initialize();
        }

        /// <summary>
        /// Constructor for new instance
        /// </summary>
        /// <param name="parent">XML parent object</param>
        protected TargetSystemProcessImagePdoItemBase(TargetSystemProcessImagePdoItemBase parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion Class constructor

        #region Initialization, clearing

        /// <summary>
        /// Initialize instance
        /// </summary>
        private void Initialize()
        {
            mItems = new List<TargetSystemProcessImagePdoSubItem>();

            mBitOffs = null;
            mBitSize = null;

            Id = null;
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
            // Resets so that reloading does not append to sub-items from an earlier load.
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            // Relies on result.Failed to stop here before LoadChildNodes dereferences a null node.
            if (result.Failed) return;

            LoadChildNodes(result, node);

            if (result.Failed) return;
        }

        /// <summary>
        /// Load from child XML nodes
        /// </summary>
        /// <param name="result">Result collection to store error messages to</param>
        /// <param name="node">Configuration node to parse / import</param>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes;

            #region Number -> BitOffs

            // Relative XPath: matches only direct children named BitOffset, so values inside
            // nested SubElements are not picked up here.
            nodes = node.SelectNodes(XML_ELEMENT_NAME_BITOFFS);

            if (nodes.Count > 0)
            {
                int value;

                // Only the first match is trimmed and parsed, and extra matches are left to
                // CheckElementCount. On failure BitOffs stays null and BitOffsSpecified stays
                // false.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value)) BitOffs = value;
                else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITOFFS, nodes[0].InnerText.Trim(), typeof(int));
            }

            // The two numeric elements pass 1 and 1 here, while IdRef and Name pass 0 and 1 below.
            CheckElementCount(result, node, XML_ELEMENT_NAME_BITOFFS, nodes, 1, 1);

            if (result.Failed) return;

            #endregion Number -> BitOffs
            #region Number -> BitSize

            nodes = node.SelectNodes(XML_ELEMENT_NAME_BITSIZE);

            if (nodes.Count > 0)
            {
                int value;

                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value)) BitSize = value;
                else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, nodes[0].InnerText.Trim(), typeof(int));
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_BITSIZE, nodes, 1, 1);

            if (result.Failed) return;

            #endregion Number -> BitSize

            #region Id

            nodes = node.SelectNodes(XML_ELEMENT_NAME_ID);
            // Text is stored trimmed, so a whitespace-only IdRef becomes "" and is treated as not
            // specified.
            if (nodes.Count > 0) Id = nodes[0].InnerText.Trim();

            CheckElementCount(result, node, XML_ELEMENT_NAME_ID, nodes, 0, 1);

            if (result.Failed) return;

            #endregion Id

            #region Name

            nodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (nodes.Count > 0) Name = nodes[0].InnerText.Trim();

            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodes, 0, 1);

            if (result.Failed) return;

            #endregion Name

            #region SubElements

            // Only direct SubElement children are taken; their own SubElements are read when each
            // sub-item loads.
            nodes = node.SelectNodes("SubElement");

            foreach (XmlNode child in nodes)
            {
                TargetSystemProcessImagePdoSubItem item = null;
                // Checks the runtime type of this object so that the new sub-item's Parent is this
                // instance, whether it is an Element item or a SubElement item.
                if(this is TargetSystemProcessImagePdoItem)
                {
                    item = new TargetSystemProcessImagePdoSubItem(this as TargetSystemProcessImagePdoItem);
                }
                else if(this is TargetSystemProcessImagePdoSubItem)
                {
                    item = new TargetSystemProcessImagePdoSubItem(this as TargetSystemProcessImagePdoSubItem);
                }

                if(item == null)
                {
                    throw new Exception();
                }
                // As in the PDO loop, a failed sub-item Load does not stop the loop; the failure
                // is seen only after CheckElementCount.
                item.Load(result, child);
                mItems.Add(item);
            }

            CheckElementCount(result, node, "SubElement", nodes, 0);

            if (result.Failed) return;

            #endregion SubElements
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
            // Uses the same version gate as the PDO: below 0.19 is rejected. All checks record
            // their messages before the single result.Failed test, and nothing is written if it
            // fails.
            if (version < new Version(0, 19)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (!BitOffsSpecified) ExportMessages.MissingNonOptionalSetting(result, this, "BitOffs");
            if (!BitSizeSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_BITSIZE);

            if (result.Failed) return;

            // The element is named by XmlName, which is "Element" or "SubElement" depending on the
            // subclass.
            writer.WriteStartElement(XmlName);

            // Values are written in the fixed order BitOffset, BitSize, optional IdRef, optional
            // Name, then nested sub-items. Numbers are written as invariant decimal text through
            // XmlConvert.ToString.
            writer.WriteElementString(XML_ELEMENT_NAME_BITOFFS, XmlConvert.ToString(BitOffs));

            writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, XmlConvert.ToString(BitSize));

            // IdRef and Name are left out when null, empty or whitespace.
            if (IdSpecified) writer.WriteElementString(XML_ELEMENT_NAME_ID, Id);

            if (NameSpecified) writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            
            // Each sub-item writes itself the same way, recursing through deeper levels. A failure
            // returns before WriteEndElement.
            foreach (TargetSystemProcessImagePdoSubItem item in mItems)
            {
                item.Write(result, writer, version);
                if (result.Failed) return;
            }

            writer.WriteEndElement();
        }

        #endregion Export
    }
}
