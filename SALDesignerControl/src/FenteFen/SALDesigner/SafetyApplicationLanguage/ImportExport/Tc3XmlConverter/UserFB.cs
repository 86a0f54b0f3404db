/*
 * Reads and writes a UserFB element: an Id attribute, a required Name, an optional IconColor, a
 * required Application child and optional Comments. Load clears all fields, reads the attribute
 * and then each child in turn, building an Application or Comments object and handing it the
 * matching node so nested elements load into the same ConversionMessages result. Write first
 * checks the version and all required parts, and only if none failed opens the element, writes the
 * simple values and then lets Application and Comments write themselves inside it. Children
 * exposes the nested objects so generic code can walk the element tree.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFB : SerializationIdElement
    {
        // Parent
        public UserFBs UserFBs { get { return this.Parent as UserFBs; } }

        // XML-Elements
        public const string XML_NAME = "UserFB";

        // Attributes
        private const string XML_ATTRIBUTE_NAME_ID = "Id";

        // Sub-Nodes
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_ICONCOLOR = "IconColor";

        #region Properties
        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                // Name and IconColor are stored trimmed, so whitespace-only text counts as not
                // specified.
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
        public bool IconColorSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(IconColor);
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public string IconColor
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool ApplicationSpecified
        {
            get
            {
                // After Load this is non-null whenever an Application child was present, even if
                // loading its content reported errors; the same holds for Comments.
                return this.Application != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public Application Application
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public bool CommentsSpecified
        {
            get
            {
                return this.Comments != null;
            }
        }

        /// <summary>
        /// Only valid after successfull Check() method
        /// </summary>
        public Comments Comments
        {
            get;
            internal set;
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A fresh list is built on each read, with Application before Comments and null
                // members left out, so it holds zero, one or two entries.
                List<SerializationElement> list = new List<SerializationElement>();
                if (ApplicationSpecified) list.Add(this.Application);
                if (CommentsSpecified) list.Add(this.Comments);
                return list;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Represents the <UserFB> element.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        public UserFB(SerializationElement parent)
            : base(parent)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Clearing also resets the inherited Id, so reloading the same object starts from an empty
        /// state.
        /// </summary>
        private void Initialize()
        {
            Id = null;
            Name = null;
            IconColor = null;
            this.Application = null;
            this.Comments = null;
        }

        /// <summary>
        /// Checks and loads the element.
        /// </summary>
        /// <param name="node">Am XmlNode from XmlDocument.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is only reported; the Failed check below must stop the method before
            // node is dereferenced.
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

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList = null;
            // Only the first Name child is stored; a second one is reported by the count check
            // with bounds 1 and 1.
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (nodeList.Count > 0)
            {
                this.Name = nodeList[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes(XML_ELEMENT_NAME_ICONCOLOR);
            if (nodeList.Count > 0)
            {
                this.IconColor = nodeList[0].InnerText.Trim();
            }
            // IconColor has bounds 0 and 1, so when absent it stays null and Write omits it.
            CheckElementCount(result, node, XML_ELEMENT_NAME_ICONCOLOR, nodeList, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodeList = node.SelectNodes("Application");
            if (nodeList.Count > 0)
            {
                // The nested object is created and loaded before the count check, so its own
                // messages land in result ahead of any count report for Application.
                this.Application = new Application(this);
                this.Application.Load(result, nodeList[0]);
            }
            // Bounds 1 and 1: a UserFB without exactly one Application child fails to load.
            CheckElementCount(result, node, "Application", nodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            // Comments are optional with bounds 0 and 1; when present, the first node is loaded
            // the same way as Application.
            nodeList = node.SelectNodes("Comments");
            if (nodeList.Count > 0)
            {
                this.Comments = new global::FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.Comments(this);
                this.Comments.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, "Comments", nodeList, 0, 1);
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
            // All requirements are checked before any output, so a missing Id, Name or Application
            // leaves the writer untouched; IconColor and Comments are optional and not checked.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            }
            if (!this.NameSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            }
            if (!this.ApplicationSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "Application");
            }
            if (result.Failed)
            {
                return;
            }

            // The Id attribute is written before any child element, as XmlWriter requires
            // attributes to come before element content.
            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
            if (this.IconColorSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_ICONCOLOR, this.IconColor);
            }

            // Application writes its own element nested inside UserFB and reports into the same
            // result; a failure there returns before Comments and the end tag.
            this.Application.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }

            if (this.CommentsSpecified)
            {
                this.Comments.Write(result, writer, version);
            }
            if (result.Failed)
            {
                return;
            }
            // The UserFB element is closed only after all nested output succeeded.
            writer.WriteEndElement();
        }

    }
}
