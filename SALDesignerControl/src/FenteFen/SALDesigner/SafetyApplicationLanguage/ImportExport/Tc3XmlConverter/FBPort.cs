/*
 * Common load and save logic for one function block port: an Id attribute, a required PortId and a
 * set of optional settings such as name, alias, type, negation, activity, substitute values and
 * times. Each optional setting lives in a nullable field, so the code can tell a value absent from
 * the XML from one equal to its default; Specified properties expose that, and Write emits an
 * element only when its field is set. Load resets everything, reads the Id attribute, then the
 * port-type-specific elements, then the common ones. Subclasses open and close the XML element
 * themselves and call Write in between, and expose the protected settings they need as public
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class FBPort : SerializationIdElement
    {
        #region Constants

        private const string XML_ATTRIBUTE_NAME_ID = "Id";
        private const string XML_ELEMENT_NAME_PORTID = "PortId";
        private const string XML_ELEMENT_NAME_PORTNAME = "PortName";
        private const string XML_ELEMENT_NAME_ALIAS = "Alias";
        private const string XML_ELEMENT_NAME_TYPE = "Type";
        private const string XML_ELEMENT_NAME_NEGATED = "Negated";
        private const string XML_ELEMENT_NAME_ACTIVE = "Active";
        private const string XML_ELEMENT_NAME_SUBSTITUTEVALUE = "SubstituteValue";
        private const string XML_ELEMENT_NAME_DISCTIME = "DiscTime";
        private const string XML_ELEMENT_NAME_MAXDEVIATION = "MaxDeviation";
        private const string XML_ELEMENT_NAME_SUBSTITUTEVALUEGROUPNOTINRUN = "SubstituteValueNotInRun";
        private const string XML_ELEMENT_NAME_RESETTIME = "ResetTime";
        private const string XML_ELEMENT_NAME_COMMENT = "Comment";
        #endregion

        #region Internal member vars
        /// <summary>
        /// Null means the element was absent; the getters below return the type default instead,
        /// and the Specified checks look at these fields rather than at the returned values.
        /// </summary>
        private uint? mPortId = null;
        /// <summary>
        /// Unknown stands for not set; it is never written, while the Type getter reports BIT in
        /// its place.
        /// </summary>
        private TypeEnum mType = TypeEnum.Unknown;
        private bool? mNegated = null;
        private bool? mActive = null;
        private long? mSubstituteValue = null;
        private long? mSubstituteValueGroupNotInRun = null;
        private int? mDiscTime = null;
        private long? mMaxDeviation = null;
        private ushort? mResetTime = null;
        #endregion

        #region Additional public properties

        public bool PortIdSpecified { get { return this.mPortId != null; } }

        /// <summary>
        /// Returns 0 when unset, so check PortIdSpecified before trusting a 0.
        /// </summary>
        public uint PortId
        {
            get {
                if (this.mPortId == null)
                {
                    return default(uint);
                }
                return this.mPortId.Value;
            }
            internal set
            {
                this.mPortId = value;
            }
        }


        /// <summary>
        /// Whitespace-only names count as absent and are skipped by Write; Load trims them to an
        /// empty string in any case.
        /// </summary>
        public bool PortNameSpecified { get { return !String.IsNullOrWhiteSpace(this.PortName); } }

        public string PortName { get; internal set; }


        public bool AliasSpecified { get { return !String.IsNullOrWhiteSpace(this.Alias); } }

        public string Alias { get; internal set; }


        public bool TypeSpecified { get { return this.mType != TypeEnum.Unknown; } }

        /// <summary>
        /// Falls back to BIT when no type was read, but TypeSpecified stays false, so a port loaded
        /// without Type reads as BIT yet is written back without a Type element.
        /// </summary>
        public TypeEnum Type
        {
            get {
                if (this.mType == TypeEnum.Unknown)
                {
                    return TypeEnum.BIT;
                }
                return this.mType;
            }
            internal set {
                this.mType = value;
            }
        }


        /// <summary>
        /// The protected Internal pairs are shared storage: InPort and OutPort publish only the
        /// subset they need, while Load and Write in this class handle all of them for every port.
        /// </summary>
        protected bool NegatedSpecifiedInternal { get { return this.mNegated != null; } }

        protected bool NegatedInternal
        {
            get {
                if (this.mNegated == null)
                {
                    return default(bool);
                }
                return this.mNegated.Value;
            }
            set
            {
                this.mNegated = value;
            }
        }


        protected bool ActiveSpecifiedInternal { get { return this.mActive != null; } }

        protected bool ActiveInternal
        {
            get {
                if (this.mActive == null)
                {
                    return default(bool);
                }
                return this.mActive.Value;
            }
            set
            {
                this.mActive = value;
            }
        }


        protected bool SubstituteValueSpecifiedInternal { get { return this.mSubstituteValue != null; } }

        protected long SubstituteValueInternal
        {
            get {
                if (this.mSubstituteValue == null)
                {
                    return default(long);
                }
                return this.mSubstituteValue.Value;
            }
            set
            {
                this.mSubstituteValue = value;
            }
        }


        protected bool DiscTimeSpecifiedInternal { get { return this.mDiscTime != null; } }

        protected int DiscTimeInternal
        {
            get {
                if (this.mDiscTime == null)
                {
                    return default(int);
                }
                return this.mDiscTime.Value;
            }
            set
            {
                this.mDiscTime = value;
            }
        }


        protected bool MaxDeviationSpecifiedInternal { get { return this.mMaxDeviation != null; } }

        /// <summary>
        /// Returns 0 when unset; the int default is widened to long.
        /// </summary>
        protected long MaxDeviationInternal
        {
            get {
                if (this.mMaxDeviation == null)
                {
                    return default(int);
                }
                return this.mMaxDeviation.Value;
            }
            set
            {
                this.mMaxDeviation = value;
            }
        }


        protected bool ResetTimeSpecifiedInternal { get { return this.mResetTime != null; } }

        protected ushort ResetTimeInternal
        {
            get {
                if (this.mResetTime == null)
                {
                    return default(ushort);
                }
                return this.mResetTime.Value;
            }
            set
            {
                this.mResetTime = value;
            }
        }


        protected bool SubstituteValueGroupNotInRunSpecifiedInternal { get { return this.mSubstituteValueGroupNotInRun != null; } }

        protected long SubstituteValueGroupNotInRunInternal
        {
            get {
                if (this.mSubstituteValueGroupNotInRun == null)
                {
                    return default(long);
                }
                return this.mSubstituteValueGroupNotInRun.Value;
            }
            set
            {
                this.mSubstituteValueGroupNotInRun = value;
            }
        }

        public bool CommentSpecified { get { return !String.IsNullOrWhiteSpace(this.Comment); } }

        public string Comment { get; internal set; }


        #endregion


        #region Additional SerializationElement properties

        /// <summary>
        /// Ports have no nested SerializationElement children; a new empty list is returned on each
        /// get.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get {
                var children = new List<SerializationElement>();
                return children;
            }
        }
        #endregion


        #region Constructors

        protected FBPort(SerializationElement parent)
          : base(parent)
        {
            this.Initialize();
        }


        #endregion


        #region Public methods

        #region Implementation of SerializationElement

        #region Load from XML node

        /// <summary>
        /// Id belongs to the base class; it is reset here together with every setting so a reload
        /// starts from nothing.
        /// </summary>
        private void Initialize()
        {
            this.Id = null;

            this.mPortId = default(uint?);
            this.PortName = null;
            this.Alias = null;
            this.mType = TypeEnum.Unknown;
            this.mNegated = default(bool?);
            this.mActive = default(bool?);
            this.mSubstituteValue = default(long?);
            this.mDiscTime = default(int?);
            this.mMaxDeviation = default(long?);
            this.mSubstituteValueGroupNotInRun = default(long?);
            this.mResetTime = default(ushort?);
            this.Comment = null;
        }


        /// <summary>
        /// Steps run in a fixed order and each is skipped once result.Failed is set, so a rejected
        /// Id attribute leaves all child settings unset.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            // node
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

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


        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            // GetNamedItem returns null when there is no Id attribute and the as cast keeps that
            // null, so Id simply stays unset here; Write still demands it later.
            XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attribute != null)
            {
                this.Id = attribute.Value.Trim();
            }

            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attribute, false);
            if (result.Failed)
            {
                return;
            }
        }


        /// <summary>
        /// Each element is looked up by name among direct children, so their order in the XML does
        /// not matter; each may appear at most once and only the first is parsed. A value that
        /// fails to parse is reported and its field stays null, then the count check still runs
        /// before the Failed check ends loading.
        /// </summary>
        protected virtual void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // PortID is defined in subclasses of Port, so load PortSpecific stuff first
            this.LoadPortTypeSpecificElements(result, node);
            if (result.Failed)
            {
                return;
            }

            var nodes = node.SelectNodes(XML_ELEMENT_NAME_PORTNAME);
            if (nodes.Count > 0)
            {
                // Text is trimmed, so an empty <PortName /> becomes "" and is treated as not
                // specified.
                this.PortName = nodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PORTNAME, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_ALIAS);
            if (nodes.Count > 0)
            {
                this.Alias = nodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_ALIAS, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
            if (nodes.Count > 0)
            {
                TypeEnum type;
                // Enum.TryParse here is case-sensitive, so "bit" is rejected while "BIT" is
                // accepted; numeric text is accepted as well.
                if (Enum.TryParse(nodes[0].InnerText.Trim(), out type))
                {
                    this.Type = type;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TYPE, nodes[0].InnerText.Trim(), typeof(TypeEnum));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_NEGATED);
            if (nodes.Count > 0)
            {
                bool b;
                // On failure the message carries the trimmed text and bool as the expected type,
                // and NegatedSpecified stays false.
                if (StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out b))
                {
                    this.NegatedInternal = b;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_NEGATED, nodes[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_NEGATED, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_ACTIVE);
            if (nodes.Count > 0)
            {
                bool b;
                if (StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out b))
                {
                    this.ActiveInternal = b;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ACTIVE, nodes[0].InnerText.Trim(), typeof(bool));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_ACTIVE, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_SUBSTITUTEVALUE);
            if (nodes.Count > 0)
            {
                bool b;
                int value;
                // The numeric parse runs first; only text it rejects is tried as a bool, where
                // true stores 1 and false stores 0. The result is an int that is widened into the
                // long field.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value))
                {
                    this.SubstituteValueInternal = value;
                }
                else if (StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out b))
                {
                    this.SubstituteValueInternal = (b) ? (int)1 : (int)0;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SUBSTITUTEVALUE, nodes[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SUBSTITUTEVALUE, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_DISCTIME);
            if (nodes.Count > 0)
            {
                int value;
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value))
                {
                    // Stored as int; Write emits it back in decimal whatever text form was read.
                    this.DiscTimeInternal = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DISCTIME, nodes[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_DISCTIME, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_RESETTIME);
            if (nodes.Count > 0)
            {
                ushort value;
                // Uses the ushort overload, so a stored value always lies between 0 and 65535.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value))
                {
                    this.ResetTimeInternal = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_RESETTIME, nodes[0].InnerText.Trim(), typeof(ushort));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_RESETTIME, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_MAXDEVIATION);
            if (nodes.Count > 0)
            {
                try
                {
                    // Unlike the other numbers this uses XmlConvert.ToInt64, which takes only
                    // plain decimal text such as -5 or 120 and throws on anything else, including
                    // values beyond the long range; the catch turns every such exception into a
                    // parse message.
                    long value = XmlConvert.ToInt64(nodes[0].InnerText.Trim());
                    this.MaxDeviationInternal = value;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXDEVIATION, nodes[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_MAXDEVIATION, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_SUBSTITUTEVALUEGROUPNOTINRUN);
            if (nodes.Count > 0)
            {
                bool b;
                int value;
                // Same rule as SubstituteValue, numeric first and then bool as 1 or 0; the element
                // read is SubstituteValueNotInRun, whose name differs from the field name.
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value))
                {
                    this.SubstituteValueGroupNotInRunInternal = value;
                }
                else if (StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out b))
                {
                    this.SubstituteValueGroupNotInRunInternal = (b) ? (int)1 : (int)0;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SUBSTITUTEVALUEGROUPNOTINRUN, nodes[0].InnerText.Trim(), typeof(int));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_SUBSTITUTEVALUEGROUPNOTINRUN, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            if (nodes.Count > 0)
            {
                // The port comment is plain text, unlike the Comment class with its
                // AssignedComponents.
                this.Comment = nodes[0].InnerText.Trim();
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }


#pragma warning disable 1591

        /// <summary>
        /// Base version reads PortId, required exactly once, and its result is checked right after
        /// it returns, before any common element is read; an override replaces this whole step,
        /// count check included.
        /// </summary>
        protected virtual void LoadPortTypeSpecificElements(ConversionMessages result, XmlNode node)
        {
            var nodes = node.SelectNodes(XML_ELEMENT_NAME_PORTID);
            if (nodes.Count > 0)
            {
                uint value;
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out value))
                {
                    // Stored only after a successful parse, so a bad PortId leaves PortIdSpecified
                    // false and Write will demand it.
                    this.PortId = value;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PORTID, nodes[0].InnerText.Trim(), typeof(uint));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PORTID, nodes, 1, 1);
        }
#pragma warning restore 1591

        #endregion


        #region Write to XML node

        /// <summary>
        /// Writes only attributes and child elements into the element the subclass has already
        /// opened, never its own start or end tag. Id and PortId are required; every other setting
        /// is emitted only when set, in a fixed order that need not match the input.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // version number
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // Both checks run before returning, so a low version and a missing Id are reported
            // together.
            if (!this.IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
            }

            // The writer is first touched after this check, and the Id attribute has to come
            // first, since XmlTextWriter accepts attributes only right after the start tag and
            // before any child element.
            if (result.Failed)
            {
                return;
            }

            // write port attributes
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, this.Id);

            // write port type specific stuff first
            this.WritePortTypeSpecificElements(result, writer);
            // A failure in the port-type-specific part leaves only the Id attribute written.
            if (result.Failed)
            {
                return;
            }

            if (this.PortNameSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_PORTNAME, this.PortName);
            }

            if (this.AliasSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_ALIAS, this.Alias);
            }

            if (this.TypeSpecified)
            {
                // Written as the member name through ToString, the form Enum.TryParse accepts
                // again on load.
                writer.WriteElementString(XML_ELEMENT_NAME_TYPE, this.Type.ToString());
            }

            if (this.NegatedSpecifiedInternal)
            {
                // XmlConvert writes booleans as lowercase true or false, which may differ from the
                // text that was loaded.
                writer.WriteElementString(XML_ELEMENT_NAME_NEGATED, XmlConvert.ToString(this.NegatedInternal));
            }

            if (this.ActiveSpecifiedInternal)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_ACTIVE, XmlConvert.ToString(this.ActiveInternal));
            }

            if (this.SubstituteValueSpecifiedInternal)
            {
                // Numbers are written in invariant decimal form whatever text form was read, so a
                // SubstituteValue read from true is written back as 1.
                writer.WriteElementString(XML_ELEMENT_NAME_SUBSTITUTEVALUE, XmlConvert.ToString(this.SubstituteValueInternal));
            }

            if (this.DiscTimeSpecifiedInternal)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_DISCTIME, XmlConvert.ToString(this.DiscTimeInternal));
            }

            if (this.ResetTimeSpecifiedInternal)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_RESETTIME, XmlConvert.ToString(this.ResetTimeInternal));
            }

            if (this.MaxDeviationSpecifiedInternal)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_MAXDEVIATION, XmlConvert.ToString(this.MaxDeviationInternal));
            }

            if (this.SubstituteValueGroupNotInRunSpecifiedInternal)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_SUBSTITUTEVALUEGROUPNOTINRUN, XmlConvert.ToString(this.SubstituteValueGroupNotInRunInternal));
            }

            if (this.CommentSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, this.Comment.ToString());
            }
        }


#pragma warning disable 1591

        /// <summary>
        /// Base version demands PortId and writes it in decimal; it runs before the common
        /// elements, so PortId is the first child of the port element.
        /// </summary>
        protected virtual void WritePortTypeSpecificElements(ConversionMessages result, XmlTextWriter writer)
        {
            // sanity check
            if (!this.PortIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PORTID);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteElementString(XML_ELEMENT_NAME_PORTID, XmlConvert.ToString(this.PortId));
        }
#pragma warning restore 1591

        #endregion
        #endregion
        #endregion
    }
}
