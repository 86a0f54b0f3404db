/*
 * Holds one Var entry of the XML import and export: Load fills it from an XmlNode, and Write emits
 * it again through an XmlTextWriter. Which child elements are read or written depends on the owner
 * two levels up, Parent.Parent. Group and Connection owners get Name, Id and Active; FB owners
 * also get Mode and DiscTime. Integer settings sit in nullable fields, so each *Specified flag
 * tells an absent element from an explicit 0. Both directions report problems to the shared
 * ConversionMessages and stop at points where result.Failed is true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// A leaf in the serialization tree; its Parent is expected to be a Vars collection.
    /// </summary>
    public class Var : SerializationElement
    {
        /// <summary>
        /// Evaluates to null when Parent is not a Vars, because the cast uses as.
        /// </summary>
        public Vars Vars
        {
            get
            { return Parent as Vars; }
        }

        public SafetyApplication SafetyApplication { get; internal set; }

        public const string XML_NAME = "Var";

        public string Alias { get; internal set; }

        private const string XML_ELEMENT_NAME_NAME = "Name";
        /// <summary>
        /// Whitespace-only names count as unspecified, so a Name of "  " fails the required-setting
        /// check in Write.
        /// </summary>
        public bool NameSpecified
        { get { return !String.IsNullOrWhiteSpace(Name); } }

        public string Name { get; internal set; }

        private const string XML_ELEMENT_NAME_ID = "Id";

        private int? mId;
        public bool IdSpecified
        { get { return mId.HasValue; } }

        /// <summary>
        /// Reads 0 when no Id was loaded or set. Use IdSpecified to tell that case apart from a
        /// real Id of 0.
        /// </summary>
        public int Id
        {
            get
            {
                if (!mId.HasValue)
                    return 0;
                return mId.Value;
            }
            internal set
            { mId = value; }
        }

        private const string XML_ELEMENT_NAME_ACTIVE = "Active";

        private int? mActive;

        public bool ActiveSpecified { get { return mActive.HasValue; } }

        public int Active
        {
            get
            {
                if (!mActive.HasValue)
                    return 0;
                return mActive.Value;
            }
            internal set
            { mActive = value; }
        }

        private const string XML_ELEMENT_NAME_MODE = "Mode";

        public bool ModeSpecified
        {
            get { return !String.IsNullOrWhiteSpace(Mode); }
        }

        public string Mode { get; internal set; }

        private const string XML_ELEMENT_NAME_DISCTIME = "DiscTime";

        private int? mDiscTime;

        public bool DiscTimeSpecified
        {
            get { return mDiscTime.HasValue; }
        }

        public int DiscTime
        {
            get {
                if (!mDiscTime.HasValue)
                    return 0;
                return mDiscTime.Value;
            }
            internal set
            {
                mDiscTime = value;
            }
        }


        /// <summary>
        /// A new empty list on each call, since Var has no child serialization elements.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        public Var(Vars parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Clears every loaded setting back to unspecified. Alias and SafetyApplication are left as
        /// they are.
        /// </summary>
        private void Initialize()
        {
            Name = null;
            mId = null;
            mActive = null;
            Mode = null;
            mDiscTime = null;
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resetting first keeps values from an earlier Load from surviving on a reused
            // instance when the new node lacks those elements.
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            // Stops before any node access when an earlier step, or the null-node report just
            // above, has marked the result as failed.
            if (result.Failed)
                return;

            LoadChildNodes(result, node);
        }

        /// <summary>
        /// Branches on the owning element's type (Parent.Parent). For an owner that is neither
        /// Group, Connection nor FB, no elements are read and every setting stays unspecified.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes;

            if (Parent.Parent is Group || Parent.Parent is Connection)
            {

                // Only the first matching child is used. The count check afterwards decides
                // whether extra or missing elements are reported.
                nodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
                if (nodes.Count > 0)
                    this.Name = nodes[0].InnerText.Trim();
                CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodes, 0, 1);

                if (result.Failed)
                    return;
                nodes = node.SelectNodes(XML_ELEMENT_NAME_ID);
                if (nodes.Count > 0)
                {
                    int parseResult;
                    // On a parse failure a message is added and Id stays unspecified. The count
                    // check still runs before the failure stops the load.
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out parseResult))
                        Id = parseResult;

                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID, nodes[0].InnerText.Trim(), typeof(Int32));
                }
                // Id is passed a lower bound of 1, where Name and Active get 0.
                CheckElementCount(result, node, XML_ELEMENT_NAME_ID, nodes, 1, 1);

                if (result.Failed)
                    return;

                nodes = node.SelectNodes(XML_ELEMENT_NAME_ACTIVE);
                if (nodes.Count > 0)
                {
                    int parseResult;
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out parseResult))
                        Active = parseResult;

                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ACTIVE, nodes[0].InnerText.Trim(), typeof(Int32));
                }
                // No result.Failed test follows, because this is the last element read for Group
                // and Connection owners.
                CheckElementCount(result, node, XML_ELEMENT_NAME_ACTIVE, nodes, 0, 1);
            }
            else if (Parent.Parent is FB)
            {
                nodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
                if (nodes.Count > 0)
                    this.Name = nodes[0].InnerText.Trim();
                CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodes, 0, 1);

                if (result.Failed)
                    return;
                nodes = node.SelectNodes(XML_ELEMENT_NAME_ID);
                if (nodes.Count > 0)
                {
                    int parseResult;
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out parseResult))
                        Id = parseResult;

                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID, nodes[0].InnerText.Trim(), typeof(Int32));
                }
                CheckElementCount(result, node, XML_ELEMENT_NAME_ID, nodes, 1, 1);

                if (result.Failed)
                    return;

                nodes = node.SelectNodes(XML_ELEMENT_NAME_ACTIVE);
                if (nodes.Count > 0)
                {
                    int parseResult;
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out parseResult))
                        Active = parseResult;

                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ACTIVE, nodes[0].InnerText.Trim(), typeof(Int32));
                }
                CheckElementCount(result, node, XML_ELEMENT_NAME_ACTIVE, nodes, 0, 1);

                if (result.Failed)
                    return;

                // Unlike the earlier elements, Mode and DiscTime get no count check and no failure
                // test before them. Only the first occurrence of each is used.
                nodes = node.SelectNodes(XML_ELEMENT_NAME_MODE);
                if (nodes.Count > 0)
                {
                   this.Mode = nodes[0].InnerText.Trim();
                }

                nodes = node.SelectNodes(XML_ELEMENT_NAME_DISCTIME);
                if (nodes.Count > 0)
                {
                    int parseResult;
                    // A failed parse here adds a message and leaves DiscTime unspecified, so the
                    // property reads 0.
                    if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out parseResult))
                        DiscTime = parseResult;

                    else
                        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DISCTIME, nodes[0].InnerText.Trim(), typeof(Int32));
                }
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Version compares component by component. For example, 1203.9 is below 1204.0 and
            // gets reported, while 1204.0 and 1205.1 do not. Execution goes on either way, and the
            // result.Failed tests in the branches decide whether anything is written.
            if (version < new Version(1204, 00))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            if (Parent.Parent is Group || Parent.Parent is Connection)
            {
                // All required settings are checked before the test, so every missing one is
                // reported, not just the first.
                if (!NameSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
                if (!IdSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);
                if (!ActiveSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ACTIVE);

                if (result.Failed)
                    return;

                writer.WriteStartElement(XML_NAME);
                writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
                // XmlConvert gives culture-invariant decimal text. An Id loaded from any accepted
                // notation is therefore written back in decimal, for example 255 as "255".
                writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));
                writer.WriteElementString(XML_ELEMENT_NAME_ACTIVE, XmlConvert.ToString(Active));                
            }
            else if (Parent.Parent is FB)
            {
                if (!NameSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
                if (!IdSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);
                if (!ActiveSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ACTIVE);
                if (!ActiveSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_MODE);
                if (!ActiveSpecified)
                    ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_DISCTIME);

                if (result.Failed)
                    return;

                

                // Elements are written in the same order that Load reads them: Name, Id, Active,
                // then the optional pair.
                writer.WriteStartElement(XML_NAME);
                writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
                writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));
                writer.WriteElementString(XML_ELEMENT_NAME_ACTIVE, XmlConvert.ToString(Active));
                // Mode and DiscTime go out as a pair, and only when Mode has text. If DiscTime was
                // never set, it is written as its default of 0.
                if (!String.IsNullOrEmpty(Mode))
                {
                    writer.WriteElementString(XML_ELEMENT_NAME_MODE, Mode);
                    writer.WriteElementString(XML_ELEMENT_NAME_DISCTIME, XmlConvert.ToString(DiscTime));
                }
            }
            // Closes the Var element on the branches that opened it. The early returns on failure
            // skip both the start and the end element.
            writer.WriteEndElement();
        }
    }
}
