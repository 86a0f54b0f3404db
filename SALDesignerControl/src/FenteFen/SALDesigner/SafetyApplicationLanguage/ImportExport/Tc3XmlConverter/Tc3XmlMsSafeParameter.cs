/*
 * Reads and writes one parameter element holding a Name child and an optional Value child, both
 * kept as trimmed text. Load clears both fields and then reads the children. Write needs format
 * version 0.30 or later and a non-blank Name, then emits Name and, if present, Value. The element
 * has no child serialization elements, so Children is always empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsSafeParameter : SerializationIdElement
    {
        #region Xml names
        public const string XML_NAME = "SafeParameter";
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_VALUE = "Value";
        #endregion // Xml names

        /// <summary>
        /// Null when the parent is not a Tc3XmlMsSafeParameters.
        /// </summary>
        public Tc3XmlMsSafeParameters SafeParameters
        {
            get
            {
                return this.Parent as Tc3XmlMsSafeParameters;
            }
        }

        public bool NameSpecified
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(this.Name));
            }
        }

        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// Blank or whitespace-only values count as absent, so Write leaves the Value element out.
        /// </summary>
        public bool ValueSpecified
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(this.Value));
            }
        }

        public string Value
        {
            get;
            internal set;
        }

        #region SerializationElement
        /// <summary>
        /// Returns a new empty list each time because the parameter is a leaf in the element tree.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                return new List<SerializationElement>();
            }
        }

        public Tc3XmlMsSafeParameter(SerializationElement parent) : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Clearing both fields lets a repeated Load start from nothing, so an absent Value does
        /// not keep an earlier one.
        /// </summary>
        private void Initialize()
        {
            this.Name = null;
            this.Value = null;
        }

        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }

            this.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            System.Xml.XmlNodeList childNodes;
            
            // Name
            childNodes = node.SelectNodes(Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_NAME);
            if (childNodes.Count > 0)
            {
                this.Name = childNodes[0].InnerText.Trim();
            }
            // Name is checked with bounds 1 and 1, while Value below uses 0 and 1; when Name is
            // missing, it stays null.
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_NAME, childNodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            // Value
            childNodes = node.SelectNodes(Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_VALUE);
            // Only the first Value is taken, trimmed, e.g. " 10 " is stored as "10".
            if (childNodes.Count > 0)
            {
                this.Value = childNodes[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_VALUE, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Below 0.30 the version is reported, and the Name check still runs, so both messages
            // can be recorded before the failure test.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // mandatory settings
            if (!this.NameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(Tc3XmlMsSafeParameter.XML_NAME);

            // Name is written without a check because Write has already refused a blank Name.
            writer.WriteElementString(Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_NAME, this.Name);

            if (this.ValueSpecified)
            {
                writer.WriteElementString(Tc3XmlMsSafeParameter.XML_ELEMENT_NAME_VALUE, this.Value);
            }

            writer.WriteEndElement();
        }
        #endregion // SerializationElement
    }
}
