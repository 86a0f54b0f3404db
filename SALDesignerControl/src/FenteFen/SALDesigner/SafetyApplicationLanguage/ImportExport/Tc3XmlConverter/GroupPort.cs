/*
 * Holds one port entry of a group's input or output list: an Id attribute, a required numeric
 * PortId, and optional Alias and Active values. Load clears all values, reads the attribute and
 * then the child elements, and returns at the first point where the shared result has failed.
 * Whether the port counts as an input or an output follows only from the type of its parent list.
 * The Is flags compare PortId against fixed group constants. Write emits nothing unless both Id
 * and PortId are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Xml.Serialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class GroupPort : SerializationIdElement
    {
        public const String XML_NAME = "Element";
        private const String XML_ATTRIBUTE_NAME_ID = "Id";
        private const String XML_ELEMENT_NAME_PORTID = "PortId";
        private const String XML_ELEMENT_NAME_ALIAS = "Alias";
        private const String XML_ELEMENT_NAME_ACTIVE = "Active";
        private const String XML_ELEMENT_NAME_SUBSTITUTIONVALUE = "SubstituteValue";

        //Bit pattern used for "internal" port groupings within the Safety Editor
        public const UInt32 PORTID_GROUP_RUNSTOP = 16842752;
        public const UInt32 PORTID_GROUP_ERRACK = 16908288;
        public const UInt32 PORTID_GROUP_MODULEFAULT = 16973824;
        public const UInt32 PORTID_GROUP_FBERR = 33619968;
        public const UInt32 PORTID_GROUP_COMERR = 33685504;
        public const UInt32 PORTID_GROUP_OUTERR = 33751040;
        public const UInt32 PORTID_GROUP_OTHERERR = 33816576;
        public const UInt32 PORTID_GROUP_COMSTARTUP = 33882112;
        public const UInt32 PORTID_GROUP_FBDEACTIVE = 33947648;
        public const UInt32 PORTID_GROUP_FBRUN = 34013184;
        public const UInt32 PORTID_GROUP_INRUN = 34078720;

        public GroupPorts GroupPorts
        {
            get { return this.Parent as GroupPorts; }
        }

        public GroupInputs GroupInputs
        {
            get { return this.GroupPorts as GroupInputs; }
        }

        public GroupOutputs GroupOutputs
        {
            get { return this.GroupPorts as GroupOutputs; }
        }

        /// <summary>
        /// True only when the parent list is a GroupInputs; a port whose parent is another
        /// GroupPorts subclass is neither an input nor an output.
        /// </summary>
        public Boolean IsInPort
        {
            get { return (this.GroupInputs != null); }
        }

        public Boolean IsOutPort
        {
            get { return (this.GroupOutputs != null); }
        }

        public bool PortIdSpecified
        {
            get { return this.mPortId.HasValue; }
        }
        /// <summary>
        /// Stored as a nullable so that an unset id can be told apart. While unset it reads 0, and
        /// since none of the group constants is 0, every Is flag below is then false.
        /// </summary>
        public UInt32 PortId
        {
            get { return mPortId.GetValueOrDefault(); }
            internal set { mPortId = value; }
        }
        private UInt32? mPortId;

        /// <summary>
        /// Each flag is an exact equality test against one constant, and the constants all differ,
        /// so a PortId matches at most one flag.
        /// </summary>
        public bool IsRunStop
        {
            get { return (PORTID_GROUP_RUNSTOP == this.PortId); }
        }
        public bool IsErrAck
        {
            get { return (PORTID_GROUP_ERRACK == this.PortId); }
        }
        public bool IsModuleFault
        {
            get { return (PORTID_GROUP_MODULEFAULT == this.PortId); }
        }
        public bool IsFbErr
        {
            get { return (PORTID_GROUP_FBERR == this.PortId); }
        }
        public bool IsComErr
        {
            get { return (PORTID_GROUP_COMERR == this.PortId); }
        }
        public bool IsOutErr
        {
            get { return (PORTID_GROUP_OUTERR == this.PortId); }
        }
        public bool IsOtherErr
        {
            get { return (PORTID_GROUP_OTHERERR == this.PortId); }
        }
        public bool IsComStartup
        {
            get { return (PORTID_GROUP_COMSTARTUP == this.PortId); }
        }
        public bool IsFbDeactive
        {
            get { return (PORTID_GROUP_FBDEACTIVE == this.PortId); }
        }
        public bool IsFbRun
        {
            get { return (PORTID_GROUP_FBRUN == this.PortId); }
        }
        public bool IsInRun
        {
            get { return (PORTID_GROUP_INRUN == this.PortId); }
        }

        public bool AliasSpecified
        {
            get { return !String.IsNullOrEmpty(this.Alias); }
        }
        /// <summary>
        /// Trimmed on load, so surrounding white space in the XML is not kept; an alias that is
        /// empty after trimming counts as unspecified and is not written.
        /// </summary>
        public String Alias { get; internal set; }

        public bool ActiveSpecified
        {
            get { return mActive.HasValue; }
        }
        public Boolean Active
        {
            get { return mActive.GetValueOrDefault(); }
            internal set { mActive = value; }
        }
        /// <summary>
        /// Nullable so that an explicit false is still written back; while unset it reads false.
        /// </summary>
        private Boolean? mActive;

        public GroupPort(GroupPorts parent) : base(parent)
        {
            //Explicitly Initialize() this type
            this.Initialize();
        }

        /// <summary>
        /// Resets the inherited Id too, so a reused instance does not keep an old id when the new
        /// node has no Id attribute.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;
            this.mPortId = null;
            this.Alias = null;
            this.mActive = null;
        }

        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            if (result.Failed)
                return;

            LoadAttributes(result, node);
            if (result.Failed)
                return;

            LoadChildNodes(result, node);
            if (result.Failed)
                return;
        }

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // GetNamedItem returns null when the attribute is absent, which leaves Id as cleared
            // by Initialize; a present value is trimmed before it is stored.
            XmlAttribute xmlAttribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (xmlAttribute != null)
            {
                this.Id = xmlAttribute.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, xmlAttribute, false);
            if (result.Failed)
            {
                return;
            }
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes = node.SelectNodes(XML_ELEMENT_NAME_PORTID);
            if (0 < nodes.Count)
            {
                UInt32 value;
                // On a parse failure PortId stays unset and a parsing message is added; the count
                // check below still runs before the Failed check stops loading.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value)) //Do not use XmlConvert class here, it will fail only numbers with complete hex-prefix, not numbers starting with $
                    this.PortId = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PORTID, nodes[0].InnerText.Trim(), typeof(UInt32));
            }
            // Bounds 1 and 1 here, matching Write, which requires PortId; Alias and Active get 0
            // and 1.
            CheckElementCount(result, node, XML_ELEMENT_NAME_PORTID, nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_ALIAS);
            if (0 < nodes.Count)
                this.Alias = nodes[0].InnerText.Trim();
            CheckElementCount(result, node, XML_ELEMENT_NAME_ALIAS, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_ACTIVE);
            if (0 < nodes.Count)
            {
                bool value;
                // A value that TryParseBool rejects leaves Active unset and records a parsing
                // message against the Active element.
                if (StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out value))
                    this.Active = value;
                else
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ACTIVE, nodes[0].InnerText.Trim(), typeof(bool));
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_ACTIVE, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Id and PortId are both checked before the single Failed check, so a port missing both
        /// gets two messages.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (!this.IdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            if (!this.PortIdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PORTID);

            if (result.Failed)
                return;

            //Element
            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);
            // XmlConvert writes the id in plain decimal, unlike the 0x hex form GeneralInformation
            // uses for the project CRC.
            writer.WriteElementString(XML_ELEMENT_NAME_PORTID, XmlConvert.ToString(this.PortId));
            if (this.AliasSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_ALIAS, this.Alias);
            if (this.ActiveSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_ACTIVE, XmlConvert.ToString(this.Active));
            //->Element
            writer.WriteEndElement();
        }
    }
}
