using System;
using System.Collections.Generic;
using System.Xml;
using Utils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// One safety parameter with optional OrderId and Name attributes; its data is the element's
    /// own text content.
    /// </summary>
    public class SafetyParameter : SerializationElement
    {
        #region Constants

        public const string XML_NAME = "SafetyParameter";

        private const string XML_ATTRIBUTE_NAME_ORDERID = "OrderId";
        private const string XML_ATTRIBUTE_NAME_NAME = "Name";

        #endregion

        #region Properties

        public SafetyParameters SafetyParameters { get { return Parent as SafetyParameters; } }

        /// <summary>
        /// Null means the attribute was absent, which is kept apart from an explicit value of 0.
        /// </summary>
        private int? mOrderId;
        /// <summary>
        /// OrderId of this safety parameter
        /// </summary>
        public bool OrderIdSpecified { get { return mOrderId.HasValue; } }
        /// <summary>
        /// Reads as 0 when no value was set, so check OrderIdSpecified to tell "absent" from a real
        /// 0.
        /// </summary>
        public int OrderId { get { return mOrderId ?? 0; } internal set { mOrderId = value; } }
        /// <summary>
        /// Name of this safety parameter
        /// </summary>
        public bool NameSpecified { get { return !string.IsNullOrWhiteSpace(Name); } }
        /// <summary>
        /// NameSpecified treats whitespace-only text as unset, so Write leaves the Name attribute
        /// out in that case.
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Data of this safety parameter
        /// </summary>
        public bool DataSpecified { get { return !string.IsNullOrEmpty(Data); } }
        /// <summary>
        /// Only an empty or null value counts as unset here; whitespace-only data would still be
        /// written.
        /// </summary>
        public string Data { get; internal set; }

        #endregion

        #region Children

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // No children to return
                var children = new List<SerializationElement>();

                return children;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with parent as argument
        /// </summary>
        /// <param name="parent">Parent of this element</param>
        public SafetyParameter(SafetyParameters parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// (Re-)initializes this element
        /// </summary>
        private void Initialize()
        {
            // Resets all three values so that a repeated Load starts from an unset state.
            mOrderId = null;
            Name = null;
            Data = null;
        }

        #endregion

        #region Serialization processing methods

        /// <summary>
        /// Load SafetyParameter from xml node
        /// </summary>
        /// <param name="result">Conversion messages (log)</param>
        /// <param name="node">Xml node to load from</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            // (Re-)Initialize this structure
            Initialize();

            // Sanity check: node may not be null
            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            // Stop here if we had invalid (null) input
            if (result.Failed)
                return;

            // Load attributes and child nodes
            LoadAttributes(result, node);

            // Stop here if loading failed
            if (result.Failed)
                return;

            //
            // Load element value
            //
            Data = node.InnerText.Trim();
        }

        /// <summary>
        /// Loads this object's attributes from a xml node
        /// </summary>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // Load attribute: orderid
            var attributeOrderId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
            // A missing OrderId is not an error; a value that does not parse is logged and
            // mOrderId stays null.
            if (attributeOrderId != null)
            {
                int tmpValue;
                // TryParseHexDecValue is given the trimmed text, so padded values such as " 5 "
                // still parse.
                if (Utils.TryParseHexDecValue(attributeOrderId.Value.Trim(), out tmpValue))
                {
                    OrderId = tmpValue;
                }
                else
                {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId.Value.Trim(), typeof(int));
                }
            }

            // Check attribute count
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId, true);

            // Stop here if loading failed
            if (result.Failed)
                return;

            // Load attribute: Name
            var attributeName = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_NAME) as XmlAttribute;
            // A missing Name is not an error; the Name stays null and NameSpecified is false.
            if (attributeName != null)
            {
                Name = attributeName.Value.Trim();
            }

            // Check attribute count
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_NAME, attributeName, true);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Write SafetyParameter to xml writer
        /// </summary>
        /// <param name="writer">XmlWriter to use</param>
        /// <param name="result">Conversion messages in case error occurred</param>
        /// <param name="version">Version to use for writing</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Sanity check: version number must be greater or equal than..
            if (version < new Version(0, 22))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            // Output status messages in log
            if (result.Failed)
                return;

            // Write xml element
            writer.WriteStartElement(XML_NAME);

            // Write attribute values
            if (OrderIdSpecified)
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ORDERID, XmlConvert.ToString(OrderId));
            // Written only when set, so loading and then writing an element without a Name
            // produces the same output.
            if (NameSpecified)
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_NAME, Name);

            // Write element value (must immediately written after the opening tag and must not use any
            // other forms of indentation or additional new lines)
            if (DataSpecified)
                writer.WriteValue(Data);

            // Close xml element
            writer.WriteEndElement();
        }

        #endregion
    }
}
