/*
 * Holds one parameter port element read from XML: an Id attribute plus Name, PortName, Value and
 * an optional Comment child, each stored trimmed. Load resets every field and checks the node,
 * then reads attributes and then child elements, stopping at the first step that leaves the shared
 * ConversionMessages result failed. Write here only checks the version and the required settings
 * and emits no XML; a derived class calls it first and then writes the element itself.
 * LoadChildNodes is virtual so a derived port can read these base children and then add its own.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FbParameterPort : SerializationIdElement
    {
        // XML-Elements
        protected const string XML_NAME = "Element";

        // Attributes
        protected const string XML_ATTRIBUTE_NAME_ID = "Id";

        // Sub-Nodes
        protected const string XML_ELEMENT_NAME_NAME = "Name";
        protected const string XML_ELEMENT_NAME_PORTNAME = "PortName";
        protected const string XML_ELEMENT_NAME_VALUE = "Value";
        protected const string XML_ELEMENT_NAME_COMMENT = "Comment";

        #region Properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                // Load stores trimmed text, so an element holding only spaces leaves an empty
                // string and counts as not specified; the other Specified checks in this class
                // follow the same rule.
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
        /// Only valid after successfull Check() method
        /// </summary>
        public bool PortNameSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(PortName);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string PortName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool ValueSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Value);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string Value
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool CommentSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.Comment);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string Comment
        {
            get;
            internal set;
        }

        /// <summary>
        /// Not implementated
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            // A new empty list is returned on each read, so code walking the element tree finds
            // nothing below a parameter port.
            get { return new List<SerializationElement>(); }
        }

        public int Index
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Represents the <Element> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public FbParameterPort(SerializationElement parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Clearing includes the inherited Id, so a second Load on the same object cannot keep
        /// values from an earlier node.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;
            this.Name = null;
            this.PortName = null;
            this.Value = null;
            this.Comment = null;
        }

        /// <summary>
        /// Checks and loads the element.
        /// </summary>
        /// <param name="node">Am XmlNode from XmlDocument.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is reported into result rather than thrown; the Failed check below must
            // stop the method before node is dereferenced.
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

            LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            XmlAttribute attr = null;

            // GetNamedItem returns null when the attribute is absent; the count check receives
            // that null and decides whether the absence is an error.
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
        }

        protected virtual void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList = null;
            // SelectNodes with a bare name matches only direct child elements of that name. The
            // first match is stored before the count is checked, so with two Name children the
            // first one's text is kept while CheckElementCount reports the duplicate.
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (nodeList.Count > 0)
            {
                this.Name = nodeList[0].InnerText.Trim();
            }
            // Bounds 1 and 1 make Name required; PortName and Value below use the same bounds,
            // while Comment uses 0 and 1.
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_PORTNAME);
            if (nodeList.Count > 0)
            {
                this.PortName = nodeList[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PORTNAME, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_VALUE);
            if (nodeList.Count > 0)
            {
                this.Value = nodeList[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_VALUE, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            if (nodeList.Count > 0)
            {
                this.Comment = nodeList[0].InnerText.Trim();
            }
            // When Comment is absent it stays null from Initialize and CommentSpecified is false.
            CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, nodeList, 0, 1);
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
            // Version compares component by component, so 0.4 has minor 4 and counts as below
            // 0.30, while 0.31 passes. The version report does not return at once, so the
            // missing-setting reports below are gathered in the same pass.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            }
            // Comment is not checked here because it is optional; the derived Write decides
            // whether to emit it.
            if (!this.NameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            }
            if (!this.PortNameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PORTNAME);
            }
            if (!this.ValueSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_VALUE);
            }
            // Nothing is written on success; the caller continues with the element output.
            if (result.Failed)
            {
                return;
            }
        }
    }
}
