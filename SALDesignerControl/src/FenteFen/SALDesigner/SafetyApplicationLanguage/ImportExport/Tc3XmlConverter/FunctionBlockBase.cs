/*
 * Supplies the Id, Name and Comment handling shared by function blocks in the Tc3 XML converter.
 * Load resets these values, then reads the Id attribute and the Name and Comment child elements,
 * stopping once the shared ConversionMessages result reports failure. Derived classes can extend
 * this through LoadAttributes and LoadChildNodes. Write only checks the export version and that Id
 * and Name are present.
 */
using System;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class FunctionBlockBase : SerializationIdElement
    {
        #region data

        protected const string XML_ATTRIBUTE_NAME_ID = "Id";
        protected const string XML_ELEMENT_NAME_NAME = "Name";
        protected const string XML_ELEMENT_NAME_COMMENT = "Comment";

        #endregion // data

        #region dependendSetting

        /// <summary>
        /// Each concrete block supplies its own ordering ID and flag. The setter is internal to
        /// this assembly.
        /// </summary>
        public abstract bool OrderIdSpecified { get; }
        public abstract int OrderId { get; internal set; }

        #endregion // dependendSetting

        #region public properties/getters

        /// <summary>
        /// This is null when the parent is not a Network, because of the as cast.
        /// </summary>
        public Network Network { get { return this.Parent as Network; } }

        /// <summary>
        /// Whitespace counts as missing; for example, a Name of "  " gives false.
        /// </summary>
        public bool NameSpecified { get { return !String.IsNullOrWhiteSpace(this.Name); } }

        public string Name { get; internal set; }

        public bool CommentSpecified { get { return !String.IsNullOrWhiteSpace(this.Comment); } }

        public string Comment
        {
            get;
            internal set;
        }

        #endregion // public properties/getters

        #region standard

        protected FunctionBlockBase(Network parent)
            : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Load also runs this, so reloading an object clears any values left from an earlier load
        /// before new ones are read.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;
            this.Name = null;
            this.Comment = null;
        }

        #endregion // standard

        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            // The method also returns at once if the result had already failed before this call,
            // leaving the block cleared but not loaded.
            if (result.Failed)
            {
                return;
            }

            this.LoadAttributes(result, node);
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

        protected virtual void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // The Id is trimmed and stored before the count check, so it stays set even if that
            // check then records a failure.
            XmlAttribute xmlAttribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (xmlAttribute != null)
            {
                this.Id = xmlAttribute.Value.Trim();
            }
            SerializationElement.CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, xmlAttribute, false);
            if (result.Failed)
            {
                return;
            }
        }

        protected virtual void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList childNodeList = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            // When several Name elements appear, the first one's trimmed text is kept, and it is
            // set before CheckElementCount runs. The bounds passed are 1 and 1 for Name, and 0 and
            // 1 for Comment.
            if (childNodeList.Count > 0)
            {
                this.Name = childNodeList[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, childNodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            childNodeList = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            if (childNodeList.Count > 0)
            {
                this.Comment = childNodeList[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, childNodeList, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Version compares component by component, so 0.3 is below 0.30 and is reported, while
            // 0.30 and 1.0 pass.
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
            // All three checks run before this single test, so one call can record several
            // messages. The method writes nothing to the writer itself.
            if (result.Failed)
            {
                return;
            }
        }
    }
}
