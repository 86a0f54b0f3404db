/*
 * Reads and writes the Data element under a ByteCubeData, whose only content is one integer kept
 * in a CDATA section. Load resets the value and reads it from the element's first child node, and
 * Write emits it back the same way. So <Data><![CDATA[42]]></Data> loads as 42 and is written out
 * identically.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System.Collections.Generic;
    using System.Xml;

    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    public class Data : SerializationElement
    {
        public const string XML_NAME = "Data";

        #region member fields

        private int? mDataVal;

        #endregion

        public ByteCubeData DataType
        {
            // Returns the owning element; the cast yields null when Parent is not a ByteCubeData.
            get { return this.Parent as ByteCubeData; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="DataVal"/> is specified (in Xml).
        /// </summary>
        public bool DataValSpecified
        {
            get
            {
                return this.mDataVal.HasValue;
            }
        }

        public int DataVal
        {
            get
            {
                if (!this.mDataVal.HasValue)
                {
                    return default(int);
                }

                return this.mDataVal.Value;
            }

            internal set
            {
                this.mDataVal = value;
            }
        }

        #region Children

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A fresh empty list, since Data has no child serialization elements.
                return new List<SerializationElement>();
            }
        }

        #endregion

        #region constructor / destructor

        public Data(ByteCubeData parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            mDataVal = null;
        }

        #endregion

        #region Load methods
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }

            LoadChildNodes(result, node);
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Only the first child node counts. <Data>42</Data>, or whitespace before the CDATA,
            // leaves DataVal unset, and Write later reports it as missing. An empty element has no
            // first node, so the indexer gives null and nothing is read.
            var childNode = node.ChildNodes[0];
            if (childNode is XmlCDataSection)
            {
                var data = childNode as XmlCDataSection;
                // XmlConvert.ToInt32 reads invariant-culture decimal text. Text it cannot parse,
                // such as 0x2A, raises a FormatException out of Load.
                this.DataVal = System.Xml.XmlConvert.ToInt32(data.Value);
            }
        }

        #endregion

        #region Write methods

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // As in ByteCubeData, the version check and the missing-value check both run before
            // one failure test, so both messages can appear together.
            if (version < new System.Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.DataValSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "DataVal");
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            writer.WriteCData(System.Xml.XmlConvert.ToString(this.DataVal));

            writer.WriteEndElement();
        }

        #endregion
    }
}
