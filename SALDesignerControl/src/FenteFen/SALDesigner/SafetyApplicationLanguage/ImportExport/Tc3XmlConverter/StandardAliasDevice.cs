using System;
using System.Collections.Generic;
using System.Xml;
using Utils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// An alias device for a standard device, adding an OrderId, an optional VariableName and any
    /// number of IoPath entries to the base AliasDevice.
    /// </summary>
    public class StandardAliasDevice : AliasDevice
    {
        #region Constants

        public const string XML_NAME = "StandardAliasDevice";

        private const string XML_ATTRIBUTE_NAME_ORDERID = "OrderId";
        private const string XML_ELEMENT_NAME_VARIABLENAME = "VariableName";

        #endregion

        #region Properties

        /// <summary>
        /// Null means the attribute was absent, which is kept apart from an explicit value of 0.
        /// </summary>
        private uint? mOrderId;
        /// <summary>
        /// OrderId of this alias device
        /// </summary>
        public bool OrderIdSpecified { get { return mOrderId.HasValue; } }
        /// <summary>
        /// Reads as 0 when no value was set, so check OrderIdSpecified to tell "absent" from a real
        /// 0.
        /// </summary>
        public uint OrderId { get { return mOrderId ?? 0; } internal set { mOrderId = value; } }
        /// <summary>
        /// Variable name of this alias device
        /// </summary>
        public bool VariableNameSpecified { get { return !string.IsNullOrWhiteSpace(VariableName); } }
        public string VariableName { get; protected set; }

        /// <summary>
        /// An empty list counts as unset, so no IoPath element is written for it.
        /// </summary>
        public bool IoPathSpecified { get { return IoPath != null && IoPath.Count > 0; } }
        public List<string> IoPath { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with parent as argument
        /// </summary>
        /// <param name="parent">Parent of this element</param>
        public StandardAliasDevice(AliasDevices parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// (Re-)initializes this element
        /// </summary>
        protected override void Initialize()
        {
            // Initialize base properties
            base.Initialize();
            // Initialize public properties
            mOrderId = null;
            VariableName = null;
            // A fresh list on every Initialize, so a repeated Load does not add IoPath entries to
            // those from an earlier load.
            IoPath = new List<string>();
        }

        #endregion

        #region Serialization processing methods

        /// <summary>
        /// Load Standard Alias Device from xml node
        /// </summary>
        /// <param name="result">Conversion messages (log)</param>
        /// <param name="node">Xml node to load from</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            //
            // Load base attributes and child nodes
            //
            base.Load(result, node);

            // Stop here if loading failed
            if (result.Failed)
                return;

            // Load attributes
            LoadAttributes(result, node);

            // Stop here if loading failed
            if (result.Failed)
                return;

            // Load child nodes
            LoadChildNodes(result, node);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Loads this object's attributes from a xml node
        /// </summary>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // Load attribute: OrderId
            var attributeOrderId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
            // A missing OrderId is not an error; a value that does not parse is logged and
            // mOrderId stays null.
            if (attributeOrderId != null)
            {
                uint tmpValue;
                // Parsed as uint, so a negative value fails to parse and is logged.
                if (Utils.TryParseHexDecValue(attributeOrderId.Value.Trim(), out tmpValue))
                {
                    OrderId = tmpValue;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId.Value.Trim(), typeof(uint));
                }
            }
            // Check attribute count
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId, true);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Loads this object's child nodes from a xml node (despite child nodes (of child elements) which are parsed inside their respective element class
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Load variable name (optional)
            var variableNameNodes = node.SelectNodes(XML_ELEMENT_NAME_VARIABLENAME);
            // At most one VariableName element is allowed; only the first is read, and the count
            // check that follows reports any extras.
            if (variableNameNodes.Count > 0)
            {
                VariableName = variableNameNodes[0].InnerText.Trim();
            }

            // Check child element count
            CheckElementCount(result, node, XML_ELEMENT_NAME_VARIABLENAME, variableNameNodes, 0, 1);

            // Stop here if loading failed
            if (result.Failed)
                return;

            // Load IoPath (optional)
            var ioPathNodes = node.SelectNodes(XML_ELEMENT_NAME_IOPATH);
            // Any number of IoPath elements is allowed, including none, and they are kept in
            // document order.
            if (ioPathNodes.Count > 0)
            {
                foreach (XmlNode ioPathNode in ioPathNodes)
                {
                    // Added to the existing list, so this depends on Initialize having cleared it
                    // earlier in the Load.
                    IoPath.Add(ioPathNode.InnerText.Trim());
                }
            }
            // Check child element count
            CheckElementCount(result, node, XML_ELEMENT_NAME_IOPATH, ioPathNodes, 0);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Write Standard Alias Device to xml writer
        /// </summary>
        /// <param name="writer">XmlWriter to use</param>
        /// <param name="result">Conversion messages in case error occurred</param>
        /// <param name="version">Version to use for writing</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Sanity check: version number must be greater or equal than..
            if (version < new Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            // Check mandatory settings
            if (!IdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            // Name
            if (!AliasNameSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ALIASNAME);

            // Output status messages in log
            if (result.Failed)
                return;

            // Write xml element
            writer.WriteStartElement(XML_NAME);

            // Write attributes
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
            // OrderId is optional and is written only when set, while Id is always written because
            // it was checked above.
            if (OrderIdSpecified)
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ORDERID, XmlConvert.ToString(OrderId));

            // Write child elements
            if (VariableNameSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_VARIABLENAME, VariableName);
            // AliasName is always written, since Write has already returned if it was missing.
            writer.WriteElementString(XML_ELEMENT_NAME_ALIASNAME, AliasName);

            // Elements are written in a fixed order: VariableName, AliasName, IoPath entries, then
            // TxPdos and RxPdos.
            if (IoPathSpecified)
            {
                foreach (var ioPath in IoPath)
                {
                    writer.WriteElementString(XML_ELEMENT_NAME_IOPATH, ioPath);
                }
            }

            // Each PDO writes itself and logs its own errors to result, and writing continues
            // after such an error.
            if (TxPdosSpecified)
            {
                foreach (var txPdo in TxPdos)
                {
                    txPdo.Write(result, writer, version);
                }
            }

            if (RxPdosSpecified)
            {
                foreach (var rxPdo in RxPdos)
                {
                    rxPdo.Write(result, writer, version);
                }
            }

            // Close xml element
            writer.WriteEndElement();
        }

        #endregion
    }
}
