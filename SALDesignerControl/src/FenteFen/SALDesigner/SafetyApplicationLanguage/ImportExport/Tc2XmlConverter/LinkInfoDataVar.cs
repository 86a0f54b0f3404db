/*
 * Reads and writes a <Link> element holding a name and three integers: a local offset, a remote
 * offset and a size. Load resets the fields, reads Name as optional and requires OffsLocal,
 * OffsRemote and Size exactly once each. The integers are parsed with
 * StringParsing.TryParseHexDecValue, and loading stops at the first failure recorded in the shared
 * ConversionMessages. Write needs only a supported version and then emits all four elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class LinkInfoDataVar : SerializationElement
    {
        /// <summary>
        /// Same element name as the Link class; which class handles a given &lt;Link&gt; element
        /// depends on the parent that creates it.
        /// </summary>
        public const string XML_NAME = @"Link";

        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_OFFSLOCAL = "OffsLocal";
        private const string XML_ELEMENT_NAME_OFFSREMOTE = "OffsRemote";
        private const string XML_ELEMENT_NAME_SIZE = "Size";

        private int? mOffsLocal;
        private int? mOffsRemote;
        private int? mSize;

        /// <summary>
        /// Null when the instance was created with a SubVar parent, since the as cast fails.
        /// </summary>
        public InfoDataVar InfoDataVar
        {
            get { return Parent as InfoDataVar; }
        }

        public bool NameSpecified
        {
            get { return !String.IsNullOrWhiteSpace(Name); }
        }

        public string Name { get; internal set; }

        public bool OffsLocalSpecified
        {
            get { return mOffsLocal.HasValue; }
        }

        public int OffsLocal
        {
            // Unset offsets and size read as 0; the Specified properties tell an absent value from
            // a real 0.
            get { return mOffsLocal ?? 0; }
            internal set { mOffsLocal = value; }
        }

        public bool OffsRemoteSpecified
        {
            get { return mOffsRemote.HasValue; }
        }

        public int OffsRemote
        {
            get { return mOffsRemote ?? 0; }
            internal set { mOffsRemote = value; }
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

        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        public LinkInfoDataVar(InfoDataVar parent) : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// This second constructor lets a SubVar own the element; both constructors reset the same
        /// fields.
        /// </summary>
        public LinkInfoDataVar(SubVar parent) : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Clears all four values so that a reload starts from an unset state.
        /// </summary>
        private void Initialize()
        {
            this.Name = null;
            this.mOffsLocal = null;
            this.mOffsRemote = null;
            this.mSize = null;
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

            // Name is optional (limits 0 and 1) and trimmed. The first match is stored before the
            // count check runs.
            subNodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (subNodes.Count > 0)
            {
                this.Name = subNodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, subNodes, 0, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(XML_ELEMENT_NAME_OFFSLOCAL);
            if (subNodes.Count > 0)
            {
                int output;
                // A value that does not parse is reported and the field stays unset, so its
                // Specified property remains false.
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.OffsLocal = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OFFSLOCAL, subNodes[0].InnerText.Trim(), typeof(int));
            }
            // Limits 1 and 1 make each integer element required exactly once.
            CheckElementCount(result, node, XML_ELEMENT_NAME_OFFSLOCAL, subNodes, 1, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(XML_ELEMENT_NAME_OFFSREMOTE);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.OffsRemote = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OFFSREMOTE, subNodes[0].InnerText.Trim(), typeof(int));
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_OFFSREMOTE, subNodes, 1, 1);
            if (result.Failed)
                return;


            subNodes = node.SelectNodes(XML_ELEMENT_NAME_SIZE);
            if (subNodes.Count > 0)
            {
                int output;
                if (StringParsing.TryParseHexDecValue(subNodes[0].InnerText.Trim(), out output))
                    this.Size = output;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SIZE, subNodes[0].InnerText.Trim(), typeof(int));
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SIZE, subNodes, 1, 1);
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Unlike Link.Write, this makes no Specified checks: unset integers are written as 0 and
        /// Name is written as stored.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(1204, 0))
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (result.Failed)
                return;

            writer.WriteStartElement(XML_NAME);

            writer.WriteElementString(LinkInfoDataVar.XML_ELEMENT_NAME_NAME, this.Name);
            writer.WriteElementString(LinkInfoDataVar.XML_ELEMENT_NAME_OFFSLOCAL, XmlConvert.ToString(this.OffsLocal));
            writer.WriteElementString(LinkInfoDataVar.XML_ELEMENT_NAME_OFFSREMOTE, XmlConvert.ToString(this.OffsRemote));
            writer.WriteElementString(LinkInfoDataVar.XML_ELEMENT_NAME_SIZE, XmlConvert.ToString(this.Size));

            writer.WriteEndElement();
        }
    }
}
