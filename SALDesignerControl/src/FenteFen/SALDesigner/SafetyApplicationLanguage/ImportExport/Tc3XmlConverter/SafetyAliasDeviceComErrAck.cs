using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Represents the ComErrAck element of a safety alias device, carrying only an Id attribute and
    /// no child elements.
    /// </summary>
    public class SafetyAliasDeviceComErrAck : SerializationIdElement
    {
        #region Constants

        public const string XML_NAME = "ComErrAck";

        private const string XML_ATTRIBUTE_NAME_ID = "Id";

        #endregion

        #region Properties

        /// <summary>
        /// Yields null when the parent is not a SafetyAliasDevice.
        /// </summary>
        public SafetyAliasDevice SafetyAliasDevice { get { return Parent as SafetyAliasDevice; } }

        #endregion

        #region Children

        /// <summary>
        /// A new empty list is returned on every call, so callers that add to it never change this
        /// element.
        /// </summary>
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
        public SafetyAliasDeviceComErrAck(SafetyAliasDevice parent)
            : base(parent)
        {
            // Id starts as null, so IdSpecified stays false until Load finds the attribute or a
            // value is set.
            Initialize();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// (Re-)initializes this element
        /// </summary>
        private void Initialize()
        {
            // Called again at the start of every Load, so a failed or partial load never keeps the
            // Id from an earlier load.
            Id = null;
        }

        #endregion

        #region Serialization processing methods

        /// <summary>
        /// Load SafetyAliasDevice ComErrAck from xml node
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
        }

        /// <summary>
        /// Loads this object's attributes from a xml node
        /// </summary>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // Load attribute: id
            var attributeId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attributeId != null)
            {
                // The value is trimmed before it is stored, so surrounding whitespace in the file
                // never reaches Id.
                Id = attributeId.Value.Trim();
            }

            // Check attribute count
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attributeId, false);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Write SafetyAliasDevice ComErrAck to xml writer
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

            // Output status messages in log
            if (result.Failed)
                return;

            // Write xml element
            writer.WriteStartElement(XML_NAME);

            // Write attribute values
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);

            // Close xml element
            writer.WriteEndElement();
        }

        #endregion
    }
}
