/*
 * Represents the root TwinCATExport element of the exchange XML and reads or writes it together
 * with its sections. Loading goes from a file name to an XmlDocument, then to the root node, then
 * to Load(result, node), which resets all parts, parses the Version attribute and then reads the
 * child sections in a fixed order. Loading stops as soon as the ConversionMessages report failure.
 * Write checks the target version and the required sections before emitting anything, then writes
 * the sections in the same order. Children lists the sections that are present, and ResolveRefId
 * hands reference lookups to FindSuccessorRefId.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TwinCATExport : SerializationElement
    {
        public const string XML_NAME = "TwinCATExport";

        #region Schema

        private const string XML_ATTRIBUTE_NAME_VERSION = "Version";

        #endregion

        #region Deserialized Properties

        public bool VersionSpecified
        {
            // Version 0.0 is the placeholder that Initialize sets, so a file whose Version
            // attribute reads "0.0" also counts as unspecified.
            get { return new Version(0, 0) != this.Version; }
        }

        public Version Version
        {
            get;
            internal set;
        }

        // GeneralInformation
        public bool GeneralInformationSpecified
        {
            get { return this.GeneralInformation != null; }
        }
        public GeneralInformation GeneralInformation
        {
            get;
            internal set;
        }

        // References
        public bool ReferencesSpecified
        {
            get { return this.References != null; }
        }
        public References References
        {
            get;
            internal set;
        }

        // TargetSystemConfiguration
        public bool TargetSystemConfigurationSpecified
        {
            get { return this.TargetSystemConfiguration != null; }
        }
        public TargetSystemConfiguration TargetSystemConfiguration
        {
            get;
            internal set;
        }

        // ApplicationConfiguration
        public bool ApplicationConfigurationSpecified
        {
            get { return this.ApplicationConfiguration != null; }
        }
        public ApplicationConfiguration ApplicationConfiguration
        {
            get;
            internal set;
        }

        // TargetSystemProcessImage
        public bool TargetSystemProcessImageSpecified
        {
            get { return this.TargetSystemProcessImage != null; }
        }
        public TargetSystemProcessImage TargetSystemProcessImage
        {
            get;
            internal set;
        }

        // MultiSetting
        public bool MultiSettingSpecified
        {
            get { return this.MultiSetting != null; }
        }
        public Tc3XmlMultiSetting MultiSetting
        {
            get;
            internal set;
        }
        #endregion
        #region Constructor
        public TwinCATExport()
            : base(null)
        {
            Initialize();
        }
        #endregion
        #region Load/Write
        private void Initialize()
        {
            // Resets every part so a reload does not keep elements from an earlier load.
            this.Version = new Version(0, 0);
            this.GeneralInformation = null;
            this.References = null;
            this.TargetSystemConfiguration = null;
            this.ApplicationConfiguration = null;
            this.TargetSystemProcessImage = null;
            this.MultiSetting = null;
        }
        /// <summary>
        /// Loads and writes Tc3Xml to this object.
        /// </summary>
        /// <param name="result">Conversion messages object.</param>
        /// <param name="node">An XML node containing Tc3Xml.</param>
        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            this.Initialize();

            // A null node is reported through ImportMessages rather than thrown; the Failed check
            // below decides whether loading goes on.
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            // If the messages report failure, including failure recorded before this call, loading
            // returns right after the reset, with every section left null.
            if (result.Failed)
            {
                return;
            }

            // Version is read before any child, so a missing or malformed attribute is reported
            // before any section is touched.
            this.LoadVersion(result, node);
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
        /// <summary>
        /// Loads and writes Tc3Xml to this object.
        /// </summary>
        /// <param name="result">Conversion messages object.</param>
        /// <param name="xmlDoc">Is an Xml document containing Tc3Xml.</param>
        public void Load(ConversionMessages result, System.Xml.XmlDocument xmlDoc)
        {
            // SelectSingleNode with the bare name finds the root only when the document element is
            // named TwinCATExport; otherwise node is null and the null-node message is reported.
            System.Xml.XmlNode node = xmlDoc.SelectSingleNode(XML_NAME);
            this.Load(result, node);
        }
        /// <summary>
        /// Loads and writes a Tc3Xml file to this object.
        /// </summary>
        /// <param name="result">Conversion messages object.</param>
        /// <param name="fileName">Is a string containing the path to a Tc3Xml file.</param>
        public void Load(ConversionMessages result, string fileName)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver set, external DTDs and entities are not fetched during loading.
            // File or parse errors from Load are thrown rather than turned into messages.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fileName);

            this.Load(result, xmlDoc);
        }
        /// <summary>
        /// Parses Tc3XmlExchange version (attribute "Version").
        /// </summary>
        /// <param name="result">Conversion messages object.</param>
        /// <param name="node">Is a Tc3Xml node of node type "TwinCATExport".</param>
        private void LoadVersion(ConversionMessages result, System.Xml.XmlNode node)
        {
            Version version;
            System.Xml.XmlAttribute attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_VERSION) as System.Xml.XmlAttribute;
            // Version.TryParse needs two to four numeric components, so "1" or "v1.0" is reported
            // as missing, while "0.22" parses.
            if (attribute != null && Version.TryParse(attribute.Value, out version))
            {
                Version = version;
            }
            else
            {
                ImportMessages.VersionNumberMissing(result, XML_ATTRIBUTE_NAME_VERSION);
            }
        }
        /// <summary>
        /// Parses child nodes of a Tc3Xml node of node type "TwinCATExport".
        /// </summary>
        /// <param name="result">Conversion messages object.</param>
        /// <param name="node">Is a Tc3Xml node of node type "TwinCATExport".</param>
        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Each section is loaded from its first matching direct child and then counted against
            // its allowed range: GeneralInformation, TargetSystemConfiguration and
            // ApplicationConfiguration need exactly one, while References,
            // TargetSystemProcessImage and MultiSetting allow at most one.
            System.Xml.XmlNodeList nodes = node.SelectNodes("GeneralInformation");
            if (nodes.Count > 0)
            {
                this.GeneralInformation = new GeneralInformation(this);
                this.GeneralInformation.Load(result, nodes[0]);
            }
            // The count is checked after loading, so a duplicate is reported even though only its
            // first copy was read, and a missing required section is reported here.
            CheckElementCount(result, node, "GeneralInformation", nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            nodes = node.SelectNodes("References");
            if (nodes.Count > 0)
            {
                this.References = new References(this);
                this.References.Load(result, nodes[0]);
            }
            CheckElementCount(result, node, "References", nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
            nodes = node.SelectNodes("TargetSystemConfiguration");
            if (nodes.Count > 0)
            {
                this.TargetSystemConfiguration = new TargetSystemConfiguration(this);
                this.TargetSystemConfiguration.Load(result, nodes[0]);
            }
            CheckElementCount(result, node, "TargetSystemConfiguration", nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            nodes = node.SelectNodes("ApplicationConfiguration");
            if (nodes.Count > 0)
            {
                this.ApplicationConfiguration = new ApplicationConfiguration(this);
                this.ApplicationConfiguration.Load(result, nodes[0]);
            }
            CheckElementCount(result, node, "ApplicationConfiguration", nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }
            nodes = node.SelectNodes("TargetSystemProcessImage");
            if (nodes.Count > 0)
            {
                this.TargetSystemProcessImage = new TargetSystemProcessImage(this);
                this.TargetSystemProcessImage.Load(result, nodes[0]);
            }
            CheckElementCount(result, node, "TargetSystemProcessImage", nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
            nodes = node.SelectNodes("MultiSetting");
            if (nodes.Count > 0)
            {
                this.MultiSetting = new Tc3XmlMultiSetting(this);
                this.MultiSetting.Load(result, nodes[0]);
            }
            CheckElementCount(result, node, "MultiSetting", nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }
        /// <summary>
        /// Writes <see cref="TwinCATExport"/> to an xml string ready to be saved as .tsproj file.
        /// </summary>
        /// <param name="result"><see cref="ConversionMessages"/> object.</param>
        /// <param name="writer"><see cref="System.Xml.XmlTextWriter"/> instance to write to.</param>
        /// <param name="version"><see cref="Version"/> of the target file.</param>
        public override void Write(ConversionMessages result, System.Xml.XmlTextWriter writer, Version version)
        {
            // Versions below 0.22 are rejected: 0.21 is reported, while 0.22 and 1.0 pass. Every
            // check runs before anything is written, so a failure here leaves the writer
            // untouched.
            if (version < new Version(0, 22))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (!GeneralInformationSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "GeneralInformation");
            }
            if (!TargetSystemConfigurationSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "TargetSystemConfiguration");
            }
            if (!ApplicationConfigurationSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, "ApplicationConfiguration");
            }
            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);
            // The attribute carries the requested target version rather than the loaded Version,
            // cut to two parts, so 0.22.3 becomes "0.22".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_VERSION, version.ToString(2));

            this.GeneralInformation.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }
            // Optional sections are written only when present, in the same order in which
            // LoadChildNodes reads them.
            if (ReferencesSpecified)
            {
                this.References.Write(result, writer, version);
                if (result.Failed)
                {
                    return;
                }
            }
            this.TargetSystemConfiguration.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }
            this.ApplicationConfiguration.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }
            if (TargetSystemProcessImageSpecified)
            {
                this.TargetSystemProcessImage.Write(result, writer, version);
            }
            if (result.Failed)
            {
                return;
            }
            if (MultiSettingSpecified)
            {
                MultiSetting.Write(result, writer, version);
                if (result.Failed)
                {
                    return;
                }
            }

            writer.WriteEndElement();
            return;
        }
        #endregion
        #region Finalize
        /// <summary>
        /// Resolves a serialization ID element.
        /// </summary>
        /// <param name="refId">Reference ID of the requested element.</param>
        /// <returns>A <see cref="SerializationIdElement" /> object containing the resolved element.</returns>
        /// <remarks>References will only be resolved in upper elements.</remarks>
        public SerializationIdElement ResolveRefId(string refId)
        {
            return this.FindSuccessorRefId(refId);
        }
        #endregion
        /// <summary>
        /// Gets all direct children of the <see cref="TwinCATExport"/> instance.
        /// </summary>
        /// <value>All direct children.</value>
        public override System.Collections.Generic.IEnumerable<SerializationElement> Children
        {
            get { 
                // A new list is built on every access and holds only the sections that are
                // present, in load and write order.
                System.Collections.Generic.List<SerializationElement> children = new System.Collections.Generic.List<SerializationElement>();;
                {
                    if (GeneralInformationSpecified)
                    {
                        children.Add(GeneralInformation);
                    }
                    if (ReferencesSpecified)
                    {
                        children.Add(References);
                    }
                    if (TargetSystemConfigurationSpecified)
                    {
                        children.Add(TargetSystemConfiguration);
                    }
                    if (ApplicationConfigurationSpecified)
                    {
                        children.Add(ApplicationConfiguration);
                    }
                    if (TargetSystemProcessImageSpecified)
                    {
                        children.Add(TargetSystemProcessImage);
                    }
                    if (MultiSettingSpecified)
                    {
                        children.Add(MultiSetting);
                    }
                    return children;
                }
            }
        }
    }
}
