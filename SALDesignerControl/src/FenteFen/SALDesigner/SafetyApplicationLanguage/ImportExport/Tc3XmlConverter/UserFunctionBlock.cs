/*
 * Maps a user function block of a network to its XML element, adding order ids, definition and
 * library references and three optional port lists to what FunctionBlockBase handles. Loading runs
 * in two steps that each call the base first. LoadAttributes parses MinOrderId and MaxOrderId.
 * LoadChildNodes then reads the reference elements, the ParameterPorts, Inports and Outports
 * children and the comment, stopping as soon as result is failed. The library reference elements
 * depend on UserFbLibId, so it is read before them. Write checks the required settings before
 * opening the element and then writes the children in a fixed order, delegating each port list to
 * its own Write.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFunctionBlock : FunctionBlockBase
    {
        #region Definitions

        #region XML-Tags

        public const string XML_NAME = "UserFunctionBlock";

        private const string XML_ATTRIBUTE_NAME_MINORDERID = "MinOrderId";
        private const string XML_ATTRIBUTE_NAME_MAXORDERID = "MaxOrderId";
        private const string XML_ELEMENT_NAME_USERFBDEFID = "UserFbDefId";
        private const string XML_ELEMENT_NAME_USERFBLIBID = "UserFbLibId";
        private const string XML_ELEMENT_NAME_USERFBDEFIDFROMLIB = "UserFbDefIdFromLib";
        private const string XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB = "UserFbDefCrcFromLib";

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Null means never set; the public getters turn that into 0, so use the Specified flags to
        /// tell a missing value from a real 0.
        /// </summary>
        private uint?                           mMinOrderId;
        private uint?                           mMaxOrderId;
        private UserFbParameterPorts            mParameterPorts;
        private UserFbInports                   mInports;
        private UserFbOutports                  mOutports;

        #endregion

        #region Properties

        public bool MinOrderIdSpecified {
            get { return mMinOrderId != null; }
        }

        public uint MinOrderId
        {
            get { return mMinOrderId == null ? 0 : mMinOrderId.Value; }
            internal set { mMinOrderId = value; }
        }

        public bool MaxOrderIdSpecified {
            get { return mMaxOrderId != null; }
        }

        public uint MaxOrderId
        {
            get { return mMaxOrderId == null ? 0 : mMaxOrderId.Value; }
            internal set { mMaxOrderId = value; }
        }

        /// <summary>
        /// The generic order id follows only the minimum; MaxOrderId plays no part in it.
        /// </summary>
        public override bool OrderIdSpecified {
            get { return MinOrderIdSpecified; }
        }

        public override int OrderId
        {
            // Unchecked casts keep the bit pattern: a MinOrderId of 4294967295 reads as -1, and
            // setting -1 stores 4294967295.
            get { return unchecked((int)MinOrderId); }
            internal set { MinOrderId = unchecked((uint)value); }
        }

        public bool UserFbDefIdSpecified {
            // IsNullOrWhiteSpace means an id made only of spaces counts as unspecified and is
            // reported as missing on export.
            get { return !string.IsNullOrWhiteSpace(UserFbDefId); }
        }

        public string UserFbDefId { get; internal set; }

        public bool UserFbLibIdSpecified {
            // Whitespace-only counts as absent; this flag decides whether the two library elements
            // are required on load and on export.
            get { return !string.IsNullOrWhiteSpace(UserFbLibId); }
        }

        public string UserFbLibId { get; internal set; }

        public bool UserFbDefIdFromLibSpecified {
            get { return UserFbDefIdFromLib != null; }
        }

        public Guid? UserFbDefIdFromLib { get; internal set; }

        public bool UserFbDefCrcFromLibSpecified {
            get { return UserFbDefCrcFromLib != null; }
        }

        public uint? UserFbDefCrcFromLib { get; internal set; }

        /// <summary>
        /// The port lists stay null until a matching child is loaded or a caller assigns one; the
        /// public setters also accept null, which makes the flag false again.
        /// </summary>
        public bool ParameterPortsSpecified {
            get { return mParameterPorts != null; }
        }

        public UserFbParameterPorts ParameterPorts {
            get { return mParameterPorts; }
            set { mParameterPorts = value; }
        }

        public bool InportsSpecified {
            get { return mInports != null; }
        }

        public UserFbInports Inports {
            get { return mInports; }
            set { mInports = value; }
        }

        public bool OutportsSpecified {
            get { return mOutports != null; }
        }

        public UserFbOutports Outports {
            get { return mOutports; }
            set { mOutports = value; }
        }

        public override IEnumerable<SerializationElement> Children 
        {
            get
            {
                // Lists only the port collections that are present, in parameter, input, output
                // order, as a new list on each read.
                List<SerializationElement> children = new List<SerializationElement>();

                if (ParameterPortsSpecified) {
                    children.Add(ParameterPorts);
                }

                if (InportsSpecified) {
                    children.Add(Inports);
                }

                if (OutportsSpecified) {
                    children.Add(Outports);
                }

                return children;
            }
        }

        #endregion

        #region Constructors

        public UserFunctionBlock(Network parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Member-Functions

        #region Functions

        #region Initialization

        private void Initialize()
        {
            // Every field starts as null, including Id and Name, so a freshly built block reports
            // nothing as specified.
            Id = null;
            mMinOrderId = null;
            mMaxOrderId = null;
            Name = null;
            UserFbDefId = null;
            UserFbLibId = null;
            UserFbDefIdFromLib = null;
            UserFbDefCrcFromLib = null;
            mParameterPorts = null;
            mInports = null;
            mOutports = null;
        }

        #endregion

        # region Load-/Write-Functions

        protected override void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // Call-Implementation in the class FunctionBlockBase
            base.LoadAttributes(result, node);
            // Base attributes are read first; if they already failed, the order ids are not
            // parsed.
            if (result.Failed) { return; }

            XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_MINORDERID) as XmlAttribute;
            if (attribute != null) {
                try {
                    // XmlConvert.ToUInt32 accepts text such as "42" but throws for "-1",
                    // "4294967296" or "abc"; the catch turns any exception into a parse message
                    // and leaves MinOrderId null.
                    MinOrderId = XmlConvert.ToUInt32(attribute.Value.Trim());
                } catch {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_MINORDERID, attribute.Value.Trim(), typeof(UInt32));
                }
            }
            // The presence check runs whether or not parsing succeeded; the failed test after it
            // decides whether MaxOrderId is read at all.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_MINORDERID, attribute, false);
            if (result.Failed) { return; }

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_MAXORDERID) as XmlAttribute;
            if (attribute != null) {
                try {
                    // Parsed the same way as MinOrderId; the two values are not compared, so a
                    // minimum above the maximum loads without a message.
                    MaxOrderId = XmlConvert.ToUInt32(attribute.Value.Trim());
                } catch {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_MAXORDERID, attribute.Value.Trim(), typeof(UInt32));
                }
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_MAXORDERID, attribute, false);
        }

        protected override void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Call-Implementation in the class FunctionBlockBase
            base.LoadChildNodes(result, node);
            // The base child nodes come first; nothing of this class is read once they have
            // failed.
            if (result.Failed) { return; }

            // UserFbDefId-Node
            XmlNodeList childNodes = node.SelectNodes(XML_ELEMENT_NAME_USERFBDEFID);
            if (childNodes.Count > 0) {
                // Only the first matching element is used; any others are left for the count check
                // to report.
                UserFbDefId = childNodes[0].InnerText.Trim();
            }
            // Passes the bounds 1 and 1, against 0 and 1 for the optional elements that follow.
            CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFID, childNodes, 1, 1);
            if (result.Failed) { return; }

            // UserFbLibId-Node
            childNodes = node.SelectNodes(XML_ELEMENT_NAME_USERFBLIBID);
            if (childNodes.Count > 0) {
                UserFbLibId = childNodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBLIBID, childNodes, 0, 1);
            if (result.Failed) { return; }

            // UserFbDefIdFromLib-Node
            childNodes = node.SelectNodes(XML_ELEMENT_NAME_USERFBDEFIDFROMLIB);
            if (childNodes.Count > 0) {
                try {
                    // On a parse failure the property stays null and the message carries the
                    // trimmed text.
                    UserFbDefIdFromLib = XmlConvert.ToGuid(childNodes[0].InnerText.Trim());
                } catch {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_USERFBDEFIDFROMLIB, childNodes[0].InnerText.Trim(), typeof(Guid));
                }
            }
            // Relies on UserFbLibId read just above: with a library id the bounds are 1 and 1,
            // without one they are 0 and 1.
            if (UserFbLibIdSpecified) {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFIDFROMLIB, childNodes, 1, 1);
            } else {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFIDFROMLIB, childNodes, 0, 1);
            }
            if (result.Failed) { return; }

            // UserFbDefCrcFromLib-Node
            childNodes = node.SelectNodes(XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB);
            if (childNodes.Count > 0) {
                try {
                    // Same parsing as the order ids, e.g. "305419896" loads, "-5" is reported and
                    // leaves the CRC null.
                    UserFbDefCrcFromLib = XmlConvert.ToUInt32(childNodes[0].InnerText.Trim());
                } catch {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB, childNodes[0].InnerText.Trim(), typeof(UInt32));
                }
            }
            // The CRC follows the same library-dependent bounds as the definition id.
            if (UserFbLibIdSpecified) {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB, childNodes, 1, 1);
            } else {
                CheckElementCount(result, node, XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB, childNodes, 0, 1);
            }
            if (result.Failed) { return; }
            
            // ParameterPorts-Node
            childNodes = node.SelectNodes(UserFbParameterPorts.XML_NAME);
            if (childNodes.Count > 0) {
                // Only the first ParameterPorts child is loaded, into a new list parented to this
                // block; its Load reports into the same result.
                ParameterPorts = new UserFbParameterPorts(this);
                ParameterPorts.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, UserFbParameterPorts.XML_NAME, childNodes, 0, 1);
            if (result.Failed) { return; }

            // Inports-Node
            childNodes = node.SelectNodes("Inports");
            if (childNodes.Count > 0) {
                // Inports and Outports are matched by literal tag names; only the first of each is
                // loaded.
                Inports = new UserFbInports(this);
                Inports.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, "Inports", childNodes, 0, 1);
            if (result.Failed) { return; }

            // Outports-Node
            childNodes = node.SelectNodes("Outports");
            if (childNodes.Count > 0) {
                Outports = new UserFbOutports(this);
                Outports.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, "Outports", childNodes, 0, 1);
            if (result.Failed) { return; }

            // Comment-Node
            childNodes = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            if (childNodes.Count > 0) {
                // The comment is optional and read last.
                Comment = childNodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, childNodes, 0, 1);
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Call-Implementation in the class FunctionBlockBase
            base.Write(result, writer, version);
            // The base Write runs before anything here; if it leaves result failed, this element
            // is not started.
            if (result.Failed) { return; }

            // All three required settings are checked before returning, so a single export reports
            // every missing one at once.
            if (!MinOrderIdSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_MINORDERID);
            }
            if (!MaxOrderIdSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_MAXORDERID);
            }
            if (!UserFbDefIdSpecified) {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFID);
            }
            if (result.Failed) { return; }

            // Start-Element
            writer.WriteStartElement(XML_NAME);

            // Attributes
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
            // Reached only when the checks above left result unfailed, i.e. after both order ids
            // were found to be set.
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_MINORDERID, XmlConvert.ToString(MinOrderId));
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_MAXORDERID, XmlConvert.ToString(MaxOrderId));

            // Child-Nodes
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFID, UserFbDefId);
            // With a library id, both library fields become required and are written right after
            // it.
            if (UserFbLibIdSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBLIBID, UserFbLibId);
                if (!UserFbDefIdFromLibSpecified) {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFIDFROMLIB);
                }
                if (!UserFbDefCrcFromLibSpecified) {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB);
                }
                if (result.Failed) { return; }
                // The .Value reads come after the return above, which runs when the checks left
                // result failed.
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFIDFROMLIB, XmlConvert.ToString(UserFbDefIdFromLib.Value));
                writer.WriteElementString(XML_ELEMENT_NAME_USERFBDEFCRCFROMLIB, XmlConvert.ToString(UserFbDefCrcFromLib.Value));
            } else {
                // Library fields without a library id are reported against UserFbLibId and are not
                // written.
                if (UserFbDefIdFromLibSpecified || UserFbDefCrcFromLibSpecified) {
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_USERFBLIBID);
                }
                if (result.Failed) { return; }
            }
            // The port lists are written in parameter, input, output order, each with its own
            // version check, stopping after any failure.
            if (ParameterPortsSpecified) {
                ParameterPorts.Write(result, writer, version);
            }
            if (result.Failed) { return; }
            if (InportsSpecified) {
                Inports.Write(result, writer, version);
            }
            if (result.Failed) { return; }
            if (OutportsSpecified) {
                Outports.Write(result, writer, version);
            }
            if (result.Failed) { return; }
            // The comment is written last and only when it is set.
            if (CommentSpecified) {
                writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, Comment);
            }

            // End-Element
            writer.WriteEndElement();
        }

        #endregion

        #endregion

        #endregion
    }
}
