/*
 * Reads and writes an element that holds free text plus one DataType child, kept under a
 * Connection. Load resets the object, loads the first DataType child and takes the element's own
 * text. Write emits the text first and then the DataType element.
 */
using System.Collections.Generic;
using System.Xml;
using T = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class LinkedInVar : SerializationElement
    {
        public const string XML_NAME = "LinkedInVar";
        #region XML Element names
        private const string XML_ELEMENT_NAME_DATATYPE = "DataType";
        #endregion XML Element names
        #region private member variables
        DataType mDataType;
        #endregion private member variables

        #region Overriden
        public Connection Connection
        {
            get
            {
                return Parent as Connection;
            }
        }
        #endregion Overriden

        #region Public Properties
        public bool TextSpecified
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Text);
            }
        }
        public string Text { get; internal set; }

        #region DataType
        /// <summary>
        /// Set only through the setter. Initialize creates a DataType without marking it specified,
        /// so this becomes true only when Load finds a DataType element.
        /// </summary>
        public bool DataTypeSpecified { get; private set; }
        public DataType DataType
        {
            get
            {
                return mDataType;
            }
            internal set
            {
                this.mDataType = value;
                this.DataTypeSpecified = true;
            }
        }
        #endregion DataType
        #endregion Public Properties

        #region SerializationElement overrides
        /// <summary>
        /// Initialize always creates a DataType, so it is normally the single child.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> mChildren = new List<SerializationElement>();
                if (DataType != null)
                    mChildren.Add(DataType);
                return mChildren;
            }
        }
        #endregion SerializationElement overrides

        #region Construction and disposal
        public LinkedInVar(Connection parent)
            : base(parent)
        {
            Initialize();
        }
        private void Initialize()
        {
            Text = null;
            mDataType = new DataType(this);
        }
        #endregion Construction and disposal

        #region Tc2Xml import and export
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            if (result.Failed)
                return; // sanity check

            LoadChildNodes(result, node);

            if (result.Failed)
                return; // sanity check
        }
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Only the first DataType is loaded. Any others are ignored, since there is no count
            // check.
            XmlNodeList nodes = node.SelectNodes(XML_ELEMENT_NAME_DATATYPE);
            if (nodes.Count > 0)
            {
                this.DataType = new DataType(this);
                this.DataType.Load(result, nodes[0]);
            }

            // Takes the text of the first own text node, not trimmed. An element without text
            // leaves Text null.
            XmlNode textNode = node.SelectSingleNode("text()");
            Text = textNode != null ? textNode.InnerText : null;

            if (result.Failed)
                return; // sanity check
        }
        /// <summary>
        /// The text is written before the DataType child, so it becomes the element's first text
        /// node, which is what Load reads back with text().
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            if (version < new System.Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            writer.WriteStartElement(XML_NAME);
            
            writer.WriteString(Text);

            // Runs even when Load found no DataType element, in which case the instance created by
            // Initialize is written.
            DataType.Write(result, writer, version);

            writer.WriteEndElement(); // LinkedInVar
        }
        #endregion Tc2Xml import and export
    }
}
