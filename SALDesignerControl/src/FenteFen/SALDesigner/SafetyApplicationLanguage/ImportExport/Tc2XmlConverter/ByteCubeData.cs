/*
 * Reads and writes a ByteCubeData XML element that holds one required Index and an optional Data
 * child. Loading and writing of the Data child are handed to a Data object created with this
 * element as its parent. Load resets the index, parses the Index element, checks element counts,
 * stops once the shared ConversionMessages reports failure, and then loads Data. Write checks the
 * target version and whether an index is present before emitting anything, producing
 * <ByteCubeData><Index>n</Index> followed by whatever Data writes.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System.Collections.Generic;
    using System.Xml;

    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    public class ByteCubeData : SerializationElement
    {
        public const string XML_NAME = "ByteCubeData";

        private const string XML_ELEMENT_NAME_INDEX = "Index";

        private Data mData;

        /// <summary>
        /// Null until an Index element is parsed or the setter runs. Index reads 0 while this is
        /// unset, so only IndexSpecified tells an unset index apart from an index of 0.
        /// </summary>
        private int? mIndex;

        /// <summary>
        /// Gets a value indicating whether the <see cref="Index"/> is specified (in Xml).
        /// </summary>
        public bool IndexSpecified
        {
            get
            {
                return this.mIndex.HasValue;
            }
        }

        /// <summary>
        /// Gets the index of the byte cube data.
        /// </summary>
        public int Index
        {
            get
            {
                if (!this.mIndex.HasValue)
                {
                    return default(int);
                }

                return this.mIndex.Value;
            }

            internal set
            {
                this.mIndex = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Data"/> element is specified.
        /// </summary>
        public bool DataSpecified { get; private set; }

        /// <summary>
        /// Gets the Data object.
        /// </summary>
        public Data Data
        {
            get
            {
                return this.mData;
            }

            internal set
            {
                this.mData = value;
                DataSpecified = true;
            }
        }

        /// <summary>
        /// Gets the children of this serialization object.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list is built on each read and holds Data only when it is set, so callers
                // walking the children see zero or one element.
                List<SerializationElement> children = new List<SerializationElement>();
                if (this.Data != null)
                {
                    children.Add(this.Data);
                }

                return children;
            }
        }

        #region ctor

        public ByteCubeData(FB parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            mIndex = null;
        }

        #endregion

        #region Load methods

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clearing the index first stops a reused object from writing an index left over from
            // a node loaded earlier.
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
            // Only the first Index match is parsed, after trimming its text. Surplus or missing
            // elements are left to the count check below, which runs even when parsing has added a
            // message.
            var xmlNodeList = node.SelectNodes(XML_ELEMENT_NAME_INDEX);
            if (xmlNodeList.Count > 0)
            {
                int indx;
                if (StringParsing.TryParseHexDecValue(xmlNodeList[0].InnerText.Trim(), out indx))
                {
                    this.Index = indx;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_INDEX, xmlNodeList[0].InnerText.Trim(), typeof(int));
                }
            }

            // Index is checked with 1 and 1 and Data with 0 and 1. This matches Write, which
            // requires an index but writes Data only when it is present.
            CheckElementCount(result, node, XML_ELEMENT_NAME_INDEX, xmlNodeList, 1, 1);
            if (result.Failed)
            {
                return;
            }

            xmlNodeList = node.SelectNodes("Data");
            if (xmlNodeList.Count > 0)
            {
                // The new Data gets this object as its parent, and the internal setter sets
                // DataSpecified before the child's own Load runs.
                this.Data = new Data(this);
                this.Data.Load(result, xmlNodeList[0]);
            }

            CheckElementCount(result, node, "Data", xmlNodeList, 0, 1);
        }
        #endregion

        #region Write methods

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Both checks run before the failure test, so an old version and a missing index are
            // reported together in one pass. Versions from 1204.0 upward pass.
            if (version < new System.Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.IndexSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_INDEX);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            // XmlConvert writes the index in invariant decimal form, so an index of 26 becomes
            // <Index>26</Index>.
            writer.WriteElementString(XML_ELEMENT_NAME_INDEX, System.Xml.XmlConvert.ToString(this.Index));
            if (this.Data != null)
            {
                this.Data.Write(result, writer, version);
            }

            writer.WriteEndElement();
        }
        #endregion
    }
}
