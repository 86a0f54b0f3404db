/*
 * Holds one alias device entry: a BaseId read from an attribute and an optional IoPath read from a
 * child element. Load resets both values, reads the attribute and then the child element, and
 * stops as soon as the shared ConversionMessages reports failure. Subclasses can extend how child
 * elements are read by overriding LoadChildNodes. Write here only adds messages, for a version
 * below 0.30 or a missing BaseId.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class Tc3XmlMsAliasDevice : SerializationIdElement
    {
        #region // Definitions

        protected const string XML_ATTRIBUTE_NAME_BASEID = "BaseId";

        protected const string XML_ELEMENT_NAME_IOPATH = "IoPath";

        #endregion // Definitions

        #region // Properties

        /// <summary>
        /// Uses an 'as' cast, so it yields null rather than throwing when Parent is of some other
        /// type.
        /// </summary>
        public Tc3XmlMsAliasDevices AliasDevices { get { return Parent as Tc3XmlMsAliasDevices; } }

        #region // BaseId

        #region // Read only

        /// <summary>
        /// An empty string counts as absent, but a value of only spaces counts as present. Load
        /// trims the values it reads, so for loaded data this check and the IoPath check agree.
        /// </summary>
        public bool BaseIdSpecified { get { return !String.IsNullOrEmpty(BaseId); } }

        #endregion // Read only
        public string BaseId { get; internal set; }

        #endregion // BaseId

        #region // IoPath

        #region // Read only

        /// <summary>
        /// Blank or whitespace-only text counts as absent, unlike BaseIdSpecified, which accepts
        /// spaces.
        /// </summary>
        public bool IoPathSpecified { get { return !String.IsNullOrWhiteSpace(IoPath); } }

        #endregion // Read only
        public string IoPath { get; internal set; }

        #endregion // IoPath

        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        #endregion // Properties

        #region // Constructor

        public Tc3XmlMsAliasDevice(Tc3XmlMsAliasDevices parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        /// <summary>
        /// Clears both values, so a second Load on the same object does not keep data from an
        /// earlier node.
        /// </summary>
        private void Initialize()
        {
            BaseId = null;
            IoPath = null;
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is reported to result rather than thrown. The Failed test that follows
            // keeps node from being dereferenced.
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

        protected void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            #region // BaseId

            // GetNamedItem returns null when the attribute is missing. BaseId then stays null, and
            // the count check is given that null attribute.
            XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_BASEID) as XmlAttribute;
            if (attribute != null) BaseId = attribute.Value.Trim();
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_BASEID, attribute, false);
            if (result.Failed) return;

            #endregion // BaseId
        }

        #endregion // LoadAttributes

        #region // LoadChildNodes

        /// <summary>
        /// Only the first IoPath element supplies the value. With two IoPath children, the first
        /// one's trimmed text is kept, and the count check with limits 0 and 1 receives the whole
        /// list of two.
        /// </summary>
        protected virtual void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            #region // IoPath

            XmlNodeList innerNodes = node.SelectNodes(XML_ELEMENT_NAME_IOPATH);

            if (innerNodes.Count > 0)
            {
                IoPath = (innerNodes[0].InnerText.Trim());
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_IOPATH, innerNodes, 0, 1);
            if (result.Failed) return;

            #endregion // IoPath
        }

        #endregion // LoadChildNodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Version compares each part numerically, so 0.5 is below 0.30 (5 < 30) while 0.30 and
            // 1.0 are not. Both checks only add messages, and neither returns early.
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (!BaseIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BASEID);
        }

        #endregion // Write
    }
}
