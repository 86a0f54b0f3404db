/*
 * Holds one function block parameter: a BaseId attribute plus optional Name and Value child
 * elements, read by Load and written back by Write. Load resets all three values, reads the
 * attribute and then the two elements, and returns once the shared ConversionMessages reports
 * failure. Write requires a version of at least 0.30 and a BaseId. It then emits an FbParameter
 * element whose Name and Value children appear only when they hold non-blank text.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsFbParameter : SerializationIdElement
    {
        #region // Definitions

        public new const string XML_NAME = "FbParameter";

        private const string XML_ATTRIBUTE_NAME_BASEID = "BaseId";

        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_VALUE = "Value";


        #endregion // Definitions

        #region // Properties

        /// <summary>
        /// An 'as' cast, so this is null when the parent is not a Tc3XmlMsFbParameters, which the
        /// constructor's broader parameter type allows.
        /// </summary>
        public Tc3XmlMsFbParameters FbParameters { get { return Parent as Tc3XmlMsFbParameters; } }

        #region // BaseId

        #region // Read only

        /// <summary>
        /// An empty string counts as absent, but spaces alone count as present. Values read by Load
        /// are already trimmed.
        /// </summary>
        public bool BaseIdSpecified { get { return !String.IsNullOrEmpty(BaseId); } }

        #endregion // Read only
        public string BaseId { get; internal set; }

        #endregion // BaseId
        #region // Name

        #region // Read only

        /// <summary>
        /// Whitespace-only text counts as absent, so Write leaves such a Name out.
        /// </summary>
        public bool NameSpecified { get { return !String.IsNullOrWhiteSpace(Name); } }

        #endregion // Read only
        public string Name { get; internal set; }

        #endregion // Name
        #region // Value

        #region // Read only

        public bool ValueSpecified { get { return !String.IsNullOrWhiteSpace(Value); } }

        #endregion // Read only
        public string Value { get; internal set; }

        #endregion // Value

        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        #endregion // Properties

        #region // Constructor

        /// <summary>
        /// The parent is typed as SerializationElement, so any element can own this parameter.
        /// FbParameters is non-null only under a Tc3XmlMsFbParameters.
        /// </summary>
        public Tc3XmlMsFbParameter(SerializationElement parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        /// <summary>
        /// Resetting here keeps a reload from mixing values from two different nodes.
        /// </summary>
        private void Initialize()
        {
            BaseId = null;
            Name = null;
            Value = null;
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            if (result.Failed) return;

            #region // Attributes

            LoadAttributes(result, node);
            if (result.Failed) return;

            #endregion // Attributes

            #region // Load element node child nodes

            LoadChildNodes(result, node);
            if (result.Failed) return;

            #endregion // Load element node child nodes
        }

        #region // LoadAttributes

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            #region // BaseId

            // A missing attribute leaves BaseId null, and the count check is given that null.
            XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_BASEID) as XmlAttribute;
            if (attribute != null) BaseId = attribute.Value.Trim();
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_BASEID, attribute, false);
            if (result.Failed) return;

            #endregion // BaseId
        }

        #endregion // LoadAttributes

        #region // LoadChildNodes

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            #region // Name

            XmlNodeList innerNodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            // Only the first Name is taken. For example, <Name>  Speed  </Name> yields "Speed".
            // Any extra Name elements reach the count check with limits 0 and 1.
            if (innerNodes.Count > 0) Name = (innerNodes[0].InnerText.Trim());
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // Name

            #region // Value
            // Reuses innerNodes, since the Name list is no longer needed once its check has run.
            innerNodes = node.SelectNodes(XML_ELEMENT_NAME_VALUE);
            if (innerNodes.Count > 0) Value = (innerNodes[0].InnerText.Trim());
            CheckElementCount(result, node, XML_ELEMENT_NAME_VALUE, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // Value
        }

        #endregion // LoadChildNodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            // Both checks run before the early return, so one call can report a bad version and a
            // missing BaseId together.
            if (!BaseIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BASEID);
            if (result.Failed) return;

            writer.WriteStartElement(XML_NAME);
            #region // BaseId

            // Written with no check of its own. It relies on the missing-BaseId report above
            // having ended the call.
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_BASEID, BaseId);

            #endregion // BaseId
            #region // Name

            // A blank Name or Value is left out rather than written as an empty element. For
            // example, Value "   " produces no Value child, so a reload leaves Value null.
            if (NameSpecified) writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);

            #endregion // Name
            #region // Value

            if (ValueSpecified) writer.WriteElementString(XML_ELEMENT_NAME_VALUE, Value);

            #endregion // Value
            writer.WriteEndElement();
        }

        #endregion // Write
    }
}
