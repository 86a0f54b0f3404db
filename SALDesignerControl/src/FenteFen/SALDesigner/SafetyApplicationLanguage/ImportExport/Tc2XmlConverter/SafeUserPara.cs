/*
 * Reads and writes a <SafeUserPara> element carrying an integer Size and a Data string. Load
 * resets both, parses the first Size element with StringParsing.TryParseHexDecValue and takes the
 * first Data element's trimmed text. Write emits both elements with no Specified checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class SafeUserPara : SerializationElement
    {
        public const string XML_NAME = @"SafeUserPara";

        private const string XML_ELEMENT_NAME_SIZE = "Size";
        private const string XML_ELEMENT_NAME_DATA = "Data";

        /// <summary>
        /// Null until a Size is loaded or set; until then the Size getter returns 0.
        /// </summary>
        private int? mSize;

        public Connection Connection
        {
            get { return Parent as Connection; }
        }

        public bool SizeSpecified
        {
            get { return mSize.HasValue; }
        }

        public int Size
        {
            get { return mSize ?? 0; }
            internal set { mSize = value; }
        }

        public bool DataSpecified
        {
            get { return !String.IsNullOrWhiteSpace(Data); }
        }

        public string Data { get; internal set; }

        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        public SafeUserPara(Connection parent) : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.mSize = null;
            this.Data = null;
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

            // Neither element gets a count check: a missing one stays unset, and only the first of
            // several is read.
            subNodes = node.SelectNodes(SafeUserPara.XML_ELEMENT_NAME_SIZE);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.Size = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SIZE, subNodes[0].InnerText.Trim(), typeof(int));
            }

            // Data is read even if Size failed to parse, since there is no failure return between
            // the two steps.
            subNodes = node.SelectNodes(SafeUserPara.XML_ELEMENT_NAME_DATA);
            if (subNodes.Count > 0)
                this.Data = subNodes[0].InnerText.Trim();
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(1204, 0))
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (result.Failed)
                return;

            writer.WriteStartElement(XML_NAME);

            // An unset Size is written as 0, and Data is written as stored.
            writer.WriteElementString(
                SafeUserPara.XML_ELEMENT_NAME_SIZE,
                XmlConvert.ToString(this.Size));
            writer.WriteElementString(
                SafeUserPara.XML_ELEMENT_NAME_DATA, 
                this.Data);

            writer.WriteEndElement();
        }
    }
}
