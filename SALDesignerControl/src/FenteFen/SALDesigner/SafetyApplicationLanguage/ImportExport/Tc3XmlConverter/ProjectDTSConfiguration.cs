/*
 * Keeps a list of ProjectDTGeneralConfig entries, each a GUID, a comment and an XML description,
 * and converts it to and from nested ProjectDT and General elements. Load clears the list and
 * builds one entry per ProjectDT child, reading the General block's children by name. Unknown
 * names, unparsable GUIDs and empty XML text are reported to the shared ConversionMessages. Write,
 * for format version 0.22 and later, opens its own ProjectDTSConfiguration element and writes
 * every entry with all three values, and the entries are not exposed through Children.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class ProjectDTSConfiguration:
        SerializationElement

    {
        public const string XML_NAME = "ProjectDTSConfiguration";
        private const string XML_DT = "ProjectDT";
        private const string XML_GENERAL = "General";
        private const string XML_DTGUID = "GUID";
        private const string XML_DTCOMMENT = "Comment";
        private const string XML_DTXML = "XML";

        #region properties

        /// <summary>
        /// The setter is public and Load replaces the list as well, so a reference taken before a
        /// Load no longer reflects the loaded entries.
        /// </summary>
        public List<ProjectDTGeneralConfig> ListOfProjectDTS { get; set; }

        public override IEnumerable<SerializationElement> Children => new List<SerializationElement>();

        #endregion

        #region constructors

        /// <summary>
        /// Constructor for a new project dt  configuration
        /// </summary>
        /// <param name="parent"></param>
        public ProjectDTSConfiguration(TargetSystemConfiguration parent): base(parent)
        {
            Initialize();
        }

        #endregion

        #region initialize

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            ListOfProjectDTS = new List<ProjectDTGeneralConfig>();
        }

        #endregion

        #region load

        /// <summary>
        /// Loads the specified results.
        /// </summary>
        /// <param name="result">The results.</param>
        /// <param name="node">The node.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            if (result.Failed) return;

            LoadChildNodes(result, node);
            if (result.Failed) return;
        }

        /// <summary>
        /// Loads the child nodes.
        /// </summary>
        /// <param name="result">The results.</param>
        /// <param name="node">The node.</param>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Replaces the list again, so only entries from this node remain.
            ListOfProjectDTS = new List<ProjectDTGeneralConfig>();

            // Matches only direct ProjectDT children of the node passed to Load.
            XmlNodeList listNodesProjectDT = node.SelectNodes(XML_DT);

            foreach (XmlNode childNode in listNodesProjectDT)
            {
                // An entry is created and added for every ProjectDT, even when its first child is
                // not General or its values fail to parse.
                ProjectDTGeneralConfig projectDT = new ProjectDTGeneralConfig();

                // Only the first child is inspected; a ProjectDT whose first child is not General
                // yields an entry with default values.
                if (childNode.FirstChild.Name == XML_GENERAL)
                {
                    foreach (XmlNode general in childNode.FirstChild.ChildNodes)
                    {
                        // The switch matches names exactly and case-sensitively, and a repeated
                        // name overwrites the earlier value.
                        switch (general.Name)
                        {
                            case XML_DTGUID:

                                System.Guid dtGuid = new System.Guid();
                                // On a parse failure dtGuid stays Guid.Empty and is still stored,
                                // so the entry is kept with a reported error.
                                if (!System.Guid.TryParse(general.InnerText, out dtGuid))
                                {
                                    ImportMessages.ParsingAttributeValueFailed(result,
                                        XML_DTGUID, general.InnerText,typeof(System.Guid));
                                }

                                projectDT.GUID = dtGuid;

                                break;

                            case XML_DTCOMMENT:

                                // Taken as-is, untrimmed, and empty text is accepted.
                                projectDT.Comment = general.InnerText;

                                break;

                            case XML_DTXML:

                                projectDT.XMLDescription = general.InnerText;
                                // An empty description is reported, but the entry keeps the empty
                                // string.
                                if (projectDT.XMLDescription == null || projectDT.XMLDescription == string.Empty)
                                {
                                    ImportMessages.InvalidSetting(result, XML_DTXML, string.Empty);
                                }

                                break;

                            default:

                                // Any other child of General is reported and otherwise ignored.
                                ImportMessages.InvalidSetting(result, general.Name, string.Empty);

                                break;
                        }
                    }
                }

                ListOfProjectDTS.Add(projectDT);
            }
        }

        #endregion

        #region write

        public override void Write(ConversionMessages result, XmlTextWriter writer,System.Version version)
        {
            // Requires version 0.22, a higher floor than the 0.19 used by the PDO classes.
            if (version < new System.Version(0, 22))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed) return;

            // Writes its own wrapper element, while Load reads only the ProjectDT children of
            // whatever node it is given.
            writer.WriteStartElement(XML_NAME);

            foreach (ProjectDTGeneralConfig projectDT in ListOfProjectDTS)
            {
                writer.WriteStartElement(XML_DT);

                writer.WriteStartElement(XML_GENERAL);

                // Guid.ToString() gives the hyphenated 36-character form, which Guid.TryParse
                // accepts on load.
                writer.WriteElementString(XML_DTGUID, projectDT.GUID.ToString());
                writer.WriteElementString(XML_DTCOMMENT, projectDT.Comment);
                // Comment and XML are written even when empty, so each General block always holds
                // GUID, Comment and XML in this order.
                writer.WriteElementString(XML_DTXML, projectDT.XMLDescription);

                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

        }

        #endregion
    }
}
