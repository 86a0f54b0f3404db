/*
 * Holds one Mapping element of the XML: a source id, a target id, optional local and global
 * variable names and an optional Local flag, all carried as attributes. Mappings.LoadChildNodes
 * creates one instance per Mapping child node and calls Load on it. Load resets every value before
 * reading, so data from an earlier load cannot survive. Write reports an old version or a missing
 * id before writing anything. The element has no child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Mapping : SerializationElement
    {
        public const string XML_NAME = "Mapping";
        private const string XML_ATTRIBUTE_NAME_SOURCEID = "SourceId";
        private const string XML_ATTRIBUTE_NAME_TARGETID = "TargetId";
        private const string XML_ATTRIBUTE_NAME_LOCALVARNAME = "LocalVarName";
        private const string XML_ATTRIBUTE_NAME_GLOBALVARNAME = "GlobalVarName";
        private const string XML_ATTRIBUTE_NAME_LOCAL = "Local";


        /// <summary>
        /// Returns null when the parent is not a Mappings, because of the 'as' cast.
        /// </summary>
        public Mappings Mappings { get { return Parent as Mappings; } }
        /// <summary>
        /// An id of only whitespace counts as not specified, so Write rejects it just like a
        /// missing one.
        /// </summary>
        public bool SourceIdSpecified { get { return !string.IsNullOrWhiteSpace(SourceId); } }
        public string SourceId { get; internal set; }
        public bool TargetIdSpecified { get { return !string.IsNullOrWhiteSpace(TargetId); } }
        public string TargetId { get; internal set; }
        public bool LocalVarNameSpecified { get { return !string.IsNullOrWhiteSpace(LocalVarName); } }
        public string LocalVarName { get; internal set; }
        public bool GlobalVarNameSpecified { get { return !string.IsNullOrWhiteSpace(GlobalVarName); } }
        public string GlobalVarName { get; internal set; }
        /// <summary>
        /// Local is a bool? so that an absent attribute stays distinguishable from an explicit
        /// false.
        /// </summary>
        public bool LocalSpecified { get { return Local.HasValue; } }
        public bool? Local { get; internal set; }


        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Returns a new empty list on each call, so code walking the element tree finds
                // nothing to recurse into.
                return new List<SerializationElement>(); // no children
            }
        }


        public Mapping(Mappings parent)
            : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets every attribute-backed property to null. Load calls this first, before any
        /// checks.
        /// </summary>
        private void Initialize()
        {
            SourceId = null;
            TargetId = null;
            LocalVarName = null;
            GlobalVarName = null;
            this.Local = null;
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            // Returns when result already reports failure, for instance after the null-node
            // message, because LoadAttributes reads node.Attributes.
            if (result.Failed) { return; }

            LoadAttributes(result, node);

            #region Elements

            // no child elements

            #endregion

            if (result.Failed) { return; }
        }

        /// <summary>
        /// Reads each attribute by name and trims its value. CheckAttributeCount is told whether
        /// the attribute is optional: false for SourceId and TargetId, true for the other three.
        /// </summary>
        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            var attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_SOURCEID) as XmlAttribute;
            if (attribute != null)
            {
                // Trimming stores " A1 " as "A1". An attribute holding only spaces becomes an
                // empty string and counts as not specified.
                this.SourceId = attribute.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_SOURCEID, attribute, false);

            if (result.Failed) { return; }

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_TARGETID) as XmlAttribute;
            if (attribute != null)
            {
                this.TargetId = attribute.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_TARGETID, attribute, false);

            if (result.Failed) { return; }

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_LOCALVARNAME) as XmlAttribute;
            if (attribute != null)
            {
                this.LocalVarName = attribute.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_LOCALVARNAME, attribute, true);

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_GLOBALVARNAME) as XmlAttribute;
            if (attribute != null)
            {
                this.GlobalVarName = attribute.Value.Trim();
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_GLOBALVARNAME, attribute, true);

            if (result.Failed) { return; }

            attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_LOCAL) as XmlAttribute;
            bool localVal;
            // bool.TryParse accepts 'true' or 'false' in any letter case. Any other text, such as
            // '1', leaves Local null.
            if (attribute != null && bool.TryParse(attribute.Value.Trim(), out localVal))
            {
                this.Local = localVal;
            }
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_LOCAL, attribute, true);

            if (result.Failed) { return; }
        }

        /// <summary>
        /// Requires version 0.19 or later and both ids. Optional attributes are written only when
        /// specified.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // the Mapping element was added together with version 0.19
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!this.SourceIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_SOURCEID);
            }
            if (!this.TargetIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_TARGETID);
            }

            if (result.Failed) { return; }


            writer.WriteStartElement(XML_NAME);


            // TargetId is written before SourceId. XML attribute order has no meaning, but it is
            // the order output files will show.
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_TARGETID, this.TargetId);
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_SOURCEID, this.SourceId);
            if (this.LocalVarNameSpecified)
            {
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_LOCALVARNAME, this.LocalVarName);
            }
            if (this.GlobalVarNameSpecified)
            {
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_GLOBALVARNAME, this.GlobalVarName);
            }
            if (this.LocalSpecified)
            {
                // XmlConvert.ToString writes the lower-case 'true' or 'false' of XML Schema, which
                // bool.TryParse reads back on Load.
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_LOCAL, XmlConvert.ToString(this.Local.Value));
            }

            writer.WriteEndElement();
        }
    }
}
