/*
 * Represents a UserFbPortRelation element made only of attributes: Id, BaseId and an optional
 * Name. Load clears the fields, checks the node and reads the three attributes in order, stopping
 * at the first one whose check leaves the shared ConversionMessages result failed. Write checks
 * the version and that Id and BaseId are set, and only then writes an element carrying just those
 * attributes. No child elements are read or written, and Children is always empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbPortRelation : SerializationIdElement
    {
        // XML-Elements
        public const string XML_NAME = "UserFbPortRelation";

        // Attributes
        private const string XML_ATTRIBUTE_NAME_ID = "Id";
        private const string XML_ATTRIBUTE_NAME_BASEID = "BaseId";
        private const string XML_ATTRIBUTE_NAME_NAME = "Name";


        #region Properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool BaseIdSpecified
        {
            get
            {
                // Unlike Name, BaseId uses IsNullOrEmpty, so a value of only spaces set through
                // the internal setter counts as specified; values from Load are trimmed first, so
                // whitespace-only text becomes empty and does not.
                return !string.IsNullOrEmpty(BaseId);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string BaseId
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// Not implementated
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                return new List<SerializationElement>();
            }
        }
        #endregion

        /// <summary>
        /// Represents the <UserFbPortRelation> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public UserFbPortRelation(UserFbPortRelations parent) : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Resets the inherited Id too, so a reload does not keep values from a previous node.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;
            this.BaseId = null;
            this.Name = null;
        }

        /// <summary>
        /// Checks and loads the element.
        /// </summary>
        /// <param name="node">Am XmlNode from XmlDocument.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is only reported; the Failed check must stop the method before
            // node.Attributes is read.
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            if (result.Failed)
            {
                return;
            }

            LoadAttributes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            XmlAttribute attr = null;

            // Attribute values are trimmed, so an Id of " a1 " is stored as "a1".
            attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attr != null)
            {
                this.Id = attr.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attr, false);
            if (result.Failed)
            {
                return;
            }

            attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_BASEID) as XmlAttribute;
            if (attr != null)
            {
                this.BaseId = attr.Value.Trim();
            }
            // The final flag is false for Id and BaseId, both of which Write also requires, and
            // true for Name, which Write treats as optional.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_BASEID, attr, false);
            if (result.Failed)
            {
                return;
            }

            attr = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_NAME) as XmlAttribute;
            if (attr != null)
            {
                this.Name = attr.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_NAME, attr, true);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Checks the loaded information and writes it to an XmlDocument
        /// </summary>
        /// <param name="result"></param>
        /// <param name="writer"></param>
        /// <param name="version"></param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // As in the other elements, 0.4 has minor 4 and compares below 0.30; the
            // missing-setting checks still run so all problems are reported together.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            }
            if (!this.BaseIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BASEID);
            }
            if (result.Failed)
            {
                return;
            }

            // Both required attributes are written before the optional Name, and WriteEndElement
            // closes the element with no content, which XmlTextWriter emits as a self-closing tag.
            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_BASEID, this.BaseId);
            // Name is written only when it holds non-whitespace text; an absent or blank Name
            // leaves the attribute out.
            if (this.NameSpecified)
            {
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_NAME, this.Name);
            }
            writer.WriteEndElement();
        }
    }
}
