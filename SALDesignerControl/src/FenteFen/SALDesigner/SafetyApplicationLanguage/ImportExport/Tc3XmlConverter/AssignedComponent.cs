/*
 * Represents one Component element that refers to another object only through its IdRef attribute;
 * it has no child elements. Load reads and trims the attribute into Id, and Write requires an Id
 * and writes it back as a single empty element.
 */
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class AssignedComponent : SerializationIdElement
    {
        #region Members
        #region const members
        public const string XML_NAME = "Component";
        private const string XML_ATTRIBUTE_NAME_ID = "IdRef";
        #endregion

        #region parent relations
        public AssignedComponents AssignedComponents { get { return Parent as AssignedComponents; } }
        #endregion

        #region element collections
        public override System.Collections.Generic.IEnumerable<SerializationElement> Children
        {
            get { return new System.Collections.Generic.List<SerializationElement>(); }
        }
        #endregion
        #endregion

        #region initialization
        public AssignedComponent(AssignedComponents parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Clearing Id on each Load keeps an identifier from an earlier load from surviving when
        /// the new node lacks IdRef.
        /// </summary>
        private void Initialize()
        {
            Id = null;
        }
        #endregion

        #region serialization
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            { ImportMessages.InvalidArgumentNull(result, GetType().Name, "node"); }

            if (result.Failed)
            { return; }

            LoadAttributes(result, node);

            if (result.Failed)
            { return; }
        }
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // load base members at first
            XmlAttribute att = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (att != null)
            { Id = att.Value.Trim(); }
            // The count is checked after the value is taken, so a missing IdRef leaves Id null and
            // is then judged by CheckAttributeCount.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, att, false);
            if (result.Failed)
            { return; }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Export needs format 0.22 or later and a set Id. Both problems are collected before
            // the failure check, so one call can report both.
            if (version < new System.Version(0, 22))
            { ExportMessages.NotSupportedVersionNumber(result, this, version); }

            if (!IdSpecified)
            { ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID); }

            if (result.Failed)
            { return; }

            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
            writer.WriteEndElement(); // end element
        }
        #endregion
    }
}
