/*
 * Reads and writes one TwinSAFEGroup XML element: its Id, OrderId, optional CRC and name, plus at
 * most one each of the options, outputs, inputs, alias-devices, application and comments child
 * elements. Load resets every member through Initialize, reads the attributes, then reads the
 * child elements. Each child is built with this group as its parent and fills itself through its
 * own Load. Write checks the required values first, then emits the attributes and has each child
 * write itself. Both paths share one ConversionMessages object and give up once it reports Failed.
 * Each optional value has a Specified property that tells whether it was present or set.
 */
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TwinSafeGroup : SerializationIdElement
    {
        public const string XML_NAME = "TwinSAFEGroup";

        private const string XML_ATTRIBUTE_NAME_ID       = "Id";
        private const string XML_ATTRIBUTE_NAME_ORDERID  = "OrderId";
        private const string XML_ATTRIBUTE_NAME_GROUPCRC = "TwinSAFEGroupCRC";

        private const string XML_ELEMENT_NAME_NAME = "Name";


        /// <summary>
        /// Null means the attribute was absent. The public getters turn null into 0, so only the
        /// Specified properties tell an absent value from a real 0.
        /// </summary>
        private int? mOrderId;
        private int? mGroupCrc;

        private TwinSafeGroupOptions mTwinSafeGroupOptions;


        /// <summary>
        /// Parent element
        /// </summary>
        public TwinSafeGroups TwinSafeGroups
        {
            // Cast with as, so this is null when the parent given to the constructor is some other
            // element type.
            get { return Parent as TwinSafeGroups; }
        }

        public bool OrderIdSpecified
        {
            get { return mOrderId != null; }
        }
        /// <summary>
        /// Order ID of group
        /// </summary>
        public int OrderId
        {
            get { return mOrderId != null ? mOrderId.Value : 0; }
            internal set { mOrderId = value; }
        }

        public bool GroupCrcSpecified
        {
            get { return mGroupCrc != null; }
        }
        public int GroupCrc
        {
            get { return mGroupCrc != null ? mGroupCrc.Value : 0; }
            private set { mGroupCrc = value; }
        }

        /// <summary>
        /// Load trims the text, so a Name element holding only spaces is stored as an empty string.
        /// This property reports that as unspecified, and Write then leaves the name out.
        /// </summary>
        public bool NameSpecified
        {
            get { return !string.IsNullOrWhiteSpace(Name); }
        }
        /// <summary>
        /// User defined name
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only the TwinSafeGroupOptions setter sets this to true. The default options object
        /// created in Initialize therefore stays unspecified until Load finds the element or other
        /// code assigns options.
        /// </summary>
        public bool TwinSafeGroupOptionsSpecified
        {
            get;
            private set;
        }
        public TwinSafeGroupOptions TwinSafeGroupOptions
        { // is always set
            get { return mTwinSafeGroupOptions; }
            internal set
            {
                mTwinSafeGroupOptions = value;
                TwinSafeGroupOptionsSpecified = true;
            }
        }

        public bool GroupOutputsSpecified
        {
            get { return GroupOutputs != null; }
        }
        public GroupOutputs GroupOutputs
        {
            get;
            internal set;
        }

        public bool GroupInputsSpecified
        {
            get { return GroupInputs != null; }
        }
        public GroupInputs GroupInputs
        {
            get;
            internal set;
        }

        public bool AliasDevicesSpecified
        {
            get { return AliasDevices != null; }
        }
        public AliasDevices AliasDevices
        {
            get;
            internal set;
        }

        public bool ApplicationSpecified
        {
            get { return Application != null; }
        }
        public Application Application
        {
            get;
            internal set;
        }

        public bool CommentsSpecified
        {
            get { return Comments != null; }
        }
        public Comments Comments
        {
            get;
            internal set;
        }

        /// <summary>
        /// Builds a new list on each call, in the same order Write emits the children. The options
        /// object is included whenever it is non-null, which after Initialize holds even when
        /// TwinSafeGroupOptionsSpecified is false. The other children appear only when present.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();
                
                if (TwinSafeGroupOptions != null)
                    children.Add(TwinSafeGroupOptions);

                if (this.GroupOutputsSpecified)
                    children.Add(GroupOutputs);

                if (this.GroupInputsSpecified)
                    children.Add(GroupInputs);

                if (this.AliasDevicesSpecified)
                    children.Add(AliasDevices);

                if (this.ApplicationSpecified)
                    children.Add(Application);
                
                if (this.CommentsSpecified)
                    children.Add(Comments);
                return children;
            }
        }


        public TwinSafeGroup(SerializationElement parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Resets every member to its absent state, and Load calls it first so nothing from an
        /// earlier load survives. The options object is recreated rather than nulled, and its
        /// Specified flag is cleared directly, because the field is assigned without going through
        /// the property setter.
        /// </summary>
        private void Initialize()
        {
            Id = null;
            mOrderId = null;
            mGroupCrc = null;
            
            Name = null;

            TwinSafeGroupOptionsSpecified = false;
            mTwinSafeGroupOptions = new TwinSafeGroupOptions(this);
            GroupOutputs = null;
            GroupInputs = null;
            AliasDevices = null;
            Application = null;
            Comments = null;
        }



        /// <summary>
        /// Attributes are read before child elements, and child loading is skipped once an
        /// attribute problem has failed the result.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            /*
              <xs:attribute name="Id" type="tGuid" use="required" />
              <xs:complexType name="TwinSAFEGroup">
                <xs:all>
                  <xs:element name="TwinSAFEGroupOptions" type="TwinSAFEGroupOptions" minOccurs="0" maxOccurs="1" />
                  <xs:element name="GroupOutputs"         type="GroupOutputs"         minOccurs="0" maxOccurs="1" />
                  <xs:element name="GroupInputs"          type="GroupInputs"          minOccurs="0" maxOccurs="1" />
                  <xs:element name="AliasDevices"         type="AliasDevices"         minOccurs="1" maxOccurs="1" />
                  <xs:element name="Application"          type="GroupApplication"     minOccurs="1" maxOccurs="1" />
                  <xs:element name="Comments"             type="Comments"             minOccurs="0" maxOccurs="1" />
                </xs:all>
              </xs:complexType>
            */

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            // If reporting the null node failed the result, this returns before LoadAttributes
            // reads node.Attributes.
            if (result.Failed)
                return;

            LoadAttributes(result, node);
            if (result.Failed)
                return;
            LoadChildNodes(result, node);
        }


        /// <summary>
        /// Reads Id, OrderId and TwinSAFEGroupCRC in that order. CheckAttributeCount runs for each
        /// one whether or not the attribute was found, and the method returns after the first one
        /// that leaves the result failed.
        /// </summary>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            XmlAttribute attribute;

            // Id is stored as trimmed text, with no format check here.
            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attribute != null)
                this.Id = attribute.Value.Trim();
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attribute, false);

            if (result.Failed)
                return;

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
            if (attribute != null)
            {
                try
                {
                    // XmlConvert.ToInt32 accepts only decimal integer text in the Int32 range. For
                    // example, "12" gives 12, while "0x0C" or "3000000000" throw and reach the
                    // catch below, which leaves OrderId unset.
                    int orderId = XmlConvert.ToInt32(attribute.Value.Trim());
                    this.OrderId = orderId;
                }
                catch
                {
                    // The catch takes every exception from the conversion, format and overflow
                    // alike, and turns it into a parse message instead of letting it propagate.
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, attribute.Value.Trim(), typeof(int));
                }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ORDERID, attribute, false);

            if (result.Failed)
                return;

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_GROUPCRC) as XmlAttribute;
            if (attribute != null)
            {
                int groupCrc;
                // Unlike OrderId, the CRC goes through StringParsing.TryParseHexDecValue rather
                // than XmlConvert. On failure the field stays null, so GroupCrcSpecified remains
                // false.
                if (StringParsing.TryParseHexDecValue(attribute.Value.Trim(), out groupCrc))
                {
                    this.GroupCrc = groupCrc;
                }
                else
                {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_GROUPCRC, attribute.Value.Trim(), typeof(int));
                }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_GROUPCRC, attribute, true);

            if (result.Failed)
                return;
        }

        /// <summary>
        /// For each child, this selects the direct children of node by element name and loads only
        /// the first match. CheckElementCount then compares the match count with the allowed
        /// minimum and maximum, so a duplicate is loaded once and reported afterwards. Name,
        /// options, outputs, inputs and comments allow 0 to 1 occurrences; AliasDevices and
        /// Application allow exactly 1.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList;

            // Name is not in the schema excerpt in Load but is read here as an optional element.
            nodeList = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            if (nodeList.Count > 0)
                Name = nodeList[0].InnerText.Trim();
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodeList, 0, 1);

            if (result.Failed)
                return;

            // Inside this class, TwinSafeGroupOptions.XML_NAME resolves to the constant on the
            // type. The property and its type share a name, and C# picks the type for a static
            // member access.
            nodeList = node.SelectNodes(TwinSafeGroupOptions.XML_NAME);
            if (nodeList.Count > 0)
            {
                // Assigning through the property setter marks the options as specified, which
                // makes Write emit them.
                TwinSafeGroupOptions = new TwinSafeGroupOptions(this);
                TwinSafeGroupOptions.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, TwinSafeGroupOptions.XML_NAME, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(GroupOutputs.XML_NAME);
            if (nodeList.Count > 0)
            {
                GroupOutputs = new GroupOutputs(this);
                GroupOutputs.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, GroupOutputs.XML_NAME, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(GroupInputs.XML_NAME);
            if (nodeList.Count > 0)
            {
                GroupInputs = new GroupInputs(this);
                GroupInputs.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, GroupInputs.XML_NAME, nodeList, 0, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(AliasDevices.XML_NAME);
            if (nodeList.Count > 0)
            {
                AliasDevices = new AliasDevices(this);
                AliasDevices.Load(result, nodeList[0]);
            }
            // A minimum and maximum of 1 make a missing AliasDevices element an error; the same
            // holds for Application below.
            CheckElementCount(result, node, AliasDevices.XML_NAME, nodeList, 1, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(Application.XML_NAME);
            if (nodeList.Count > 0)
            {
                Application = new Application(this);
                Application.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, Application.XML_NAME, nodeList, 1, 1);

            if (result.Failed)
                return;

            nodeList = node.SelectNodes(Comments.XML_NAME);
            if (nodeList.Count > 0)
            {
                Comments = new Comments(this);
                Comments.Load(result, nodeList[0]);
            }
            CheckElementCount(result, node, Comments.XML_NAME, nodeList, 0, 1);

            if (result.Failed)
                return;
        }

        /// <summary>
        /// Validates before writing anything. A version below 0.19 and each missing required value
        /// (Id, OrderId, Application, AliasDevices) is reported, and all of them are checked before
        /// the single Failed check, so several problems can be reported in one pass.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            /*
              <xs:attribute name="Id" type="tGuid" use="required" />
              <xs:complexType name="TwinSAFEGroup">
                <xs:all>
                  <xs:element name="TwinSAFEGroupOptions" type="TwinSAFEGroupOptions" minOccurs="0" maxOccurs="1" />
                  <xs:element name="GroupOutputs"         type="GroupOutputs"         minOccurs="0" maxOccurs="1" />
                  <xs:element name="GroupInputs"          type="GroupInputs"          minOccurs="0" maxOccurs="1" />
                  <xs:element name="AliasDevices"         type="AliasDevices"         minOccurs="1" maxOccurs="1" />
                  <xs:element name="Application"          type="GroupApplication"     minOccurs="1" maxOccurs="1" />
                  <xs:element name="Comments"             type="Comments"             minOccurs="0" maxOccurs="1" />
                </xs:all>
              </xs:complexType>
            */

            if (version < new System.Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            if (!IdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);

            // OrderId counts as missing only when it was never loaded or set; a set value of 0
            // still makes OrderIdSpecified true.
            if (!OrderIdSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ORDERID);

            if (!ApplicationSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, Application.XML_NAME);

            if (!AliasDevicesSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, AliasDevices.XML_NAME);


            if (result.Failed)
                return;


            // Children are emitted as options, outputs, inputs, alias devices, application,
            // comments, which matches Children. The xs:all in the schema excerpt allows any order.
            writer.WriteStartElement(XML_NAME);

            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);

            writer.WriteStartAttribute(XML_ATTRIBUTE_NAME_ORDERID);
            // WriteValue with an int writes its decimal form; for example, OrderId 7 becomes
            // OrderId="7".
            writer.WriteValue(OrderId);
            writer.WriteEndAttribute();

            // The CRC is optional. It is written in decimal by WriteValue, whatever text form it
            // was read from.
            if (GroupCrcSpecified)
            {
                writer.WriteStartAttribute(XML_ATTRIBUTE_NAME_GROUPCRC);
                writer.WriteValue(GroupCrc);
                writer.WriteEndAttribute();
            }

            if (NameSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);

            // Uses the flag rather than a null check, so the default options object from
            // Initialize is written only if options were loaded or assigned.
            if (TwinSafeGroupOptionsSpecified)
                TwinSafeGroupOptions.Write(result, writer, version);
            // Each child write is followed by a Failed check, so writing stops at the first child
            // that fails.
            if (result.Failed)
                return;
            if (GroupOutputsSpecified)
                GroupOutputs.Write(result, writer, version);
            if (result.Failed)
                return;
            if (GroupInputsSpecified)
                GroupInputs.Write(result, writer, version);
            if (result.Failed)
                return;
            // AliasDevices was checked before writing started, so it is written without a further
            // null check.
            AliasDevices.Write(result, writer, version);
            if (result.Failed)
                return;
            Application.Write(result, writer, version);
            if (result.Failed)
                return;
            if (CommentsSpecified)
                Comments.Write(result, writer, version);
            if (result.Failed)
                return;

            writer.WriteEndElement();
        }
    }
}
