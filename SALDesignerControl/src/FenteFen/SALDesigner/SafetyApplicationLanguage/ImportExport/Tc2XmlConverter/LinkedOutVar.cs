/*
 * Handles a <LinkedOutVar> element with mixed content: a leading text value plus a nested DataType
 * child, which the DataType class loads and writes itself. Load reads the DataType child if
 * present and takes Text only from the element's first node. Write emits the text before the
 * DataType, so the text stays the first node on a later load.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class LinkedOutVar : SerializationElement
    {
        public const string XML_NAME = @"LinkedOutVar";

        private const string XML_ELEMENT_NAME_DATATYPE = "DataType";

        private DataType mDataType;

        public Connection Connection
        {
            get { return Parent as Connection; }
        }

        public bool TextSpecified
        {
            get { return !String.IsNullOrWhiteSpace(Text); }
        }

        public string Text { get; internal set; }

        /// <summary>
        /// Becomes true only when the DataType setter runs, as Load does when a DataType element
        /// exists. Initialize assigns the field directly and does not set this flag.
        /// </summary>
        public bool DataTypeSpecified { get; private set; }

        public DataType DataType
        {
            get { return mDataType; }
            internal set
            {
                mDataType = value;
                DataTypeSpecified = true;
            }
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                var items = new List<SerializationElement>();
                // Initialize creates a DataType, so the list holds it unless a caller later sets
                // DataType to null.
                if (DataType != null)
                    items.Add(DataType);
                return items;
            }
        }

        public LinkedOutVar(Connection parent) : base(parent)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.Text = null;
            this.mDataType = new DataType(this);
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            if (result.Failed)
                return;

            this.LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList subNodes;

            subNodes = node.SelectNodes(LinkedOutVar.XML_ELEMENT_NAME_DATATYPE);
            if (subNodes.Count > 0)
            {
                // A fresh DataType replaces the default one from Initialize, and its Load reports
                // into the same result.
                this.DataType = new DataType(this);
                this.DataType.Load(result, subNodes[0]);
            }

            // Text is taken only when the first child node is text or CDATA. If the DataType
            // element comes first, Text stays null.
            XmlNode firstChild = node.FirstChild;
            if (firstChild != null && (firstChild.NodeType == XmlNodeType.Text || firstChild.NodeType == XmlNodeType.CDATA))
                this.Text = firstChild.InnerText;

            if (result.Failed)
                return;
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(1204, 0))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            writer.WriteStartElement(XML_NAME);

            // Text is written first, matching the first-child rule used when loading.
            writer.WriteString(this.Text);
            this.DataType.Write(result, writer, version);

            writer.WriteEndElement();
        }
    }
}
