/*
 * Reads and writes the general-information block of an export: a required project name plus an
 * optional CRC, author and internal project name, each kept as a child element. Load clears all
 * four values, then LoadChildNodes reads the elements in a fixed order and stops at the first step
 * that leaves the shared ConversionMessages failed. Write checks the version and the project name
 * first and emits XML only once nothing has failed. Optional values are written only when their
 * Specified property is true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class GeneralInformation : SerializationElement
    {
        public const String XML_NAME = "GeneralInformation";
        private const String XML_ELEMENT_NAME_PROJECT_NAME = "ProjectName";
        private const String XML_ELEMENT_NAME_PROJECT_CRC = "ProjectCRC";
        private const String XML_ELEMENT_NAME_AUTHOR = "Author";
        private const String XML_ELEMENT_NAME_PROJECT_NAME_INTERNAL = "InternalProjectName";

        public TwinCATExport TwinCATExport
        {
            get { return this.Parent as TwinCATExport; }
        }

        /// <summary>
        /// Empty counts as missing, so a ProjectName loaded from an empty element passes the load
        /// count check but still makes Write report the name as missing.
        /// </summary>
        public bool ProjectNameSpecified
        {
            get { return !String.IsNullOrEmpty(this.ProjectName); }
        }
        public String ProjectName { get; internal set; }

        public bool ProjectCrcSpecified
        {
            get { return mProjectCrc.HasValue; }
        }
        /// <summary>
        /// Backed by a nullable, so a CRC of 0 still counts as specified; reading it while unset
        /// returns 0.
        /// </summary>
        public uint ProjectCrc
        {
            get { return mProjectCrc.GetValueOrDefault(); }
            internal set { mProjectCrc = value; }
        }
        private uint? mProjectCrc;

        /// <summary>
        /// An empty Author read on load is not written back, because Write emits the element only
        /// when this is true.
        /// </summary>
        public bool AuthorSpecified
        {
            get { return !String.IsNullOrEmpty(this.Author); }
        }
        public String Author { get; internal set; }

        public bool ProjectNameInternalSpecified
        {
            get { return !String.IsNullOrEmpty(this.ProjectNameInternal); }
        }
        public String ProjectNameInternal { get; internal set; }

        public GeneralInformation(TwinCATExport parent) : base(parent)
        {
            //Explicitly Initialize() this type
            this.Initialize();
        }

        /// <summary>
        /// Clearing every value lets Load run again on the same object without values from an
        /// earlier node surviving when the new node lacks an element.
        /// </summary>
        private void Initialize()
        {
            ProjectName = null;
            this.mProjectCrc = null;
            this.Author = null;
            this.ProjectNameInternal = null;
        }

        /// <summary>
        /// A leaf element: a new empty list is returned on each call.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get { return new List<SerializationElement>(); }
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Explicitly Initialize() this type
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            // The result passed in may already carry failures from earlier elements, and any of
            // them stops parsing here as well.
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
        /// Reads each known child in turn and uses only the first match of a name. The count check
        /// after each read gets the bounds 1 and 1 for ProjectName and 0 and 1 for the elements
        /// Write treats as optional.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes = node.SelectNodes(XML_ELEMENT_NAME_PROJECT_NAME);
            if (nodes.Count > 0)
            {
                // Taken untrimmed, unlike the CRC text, which is trimmed before parsing.
                ProjectName = nodes[0].InnerText;
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PROJECT_NAME, nodes, 1, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_PROJECT_CRC);
            if (nodes.Count > 0)
            {
                // This local shadows the ProjectCrc property, which is why the assignment below
                // goes through this.
                UInt32 ProjectCrc;
                //Do not use XmlConvert class here, it will fail only numbers with complete hex-prefix, not numbers starting with $
                if (StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out ProjectCrc))
                {
                    this.ProjectCrc = ProjectCrc;
                }
                else
                {
                    // On a parse failure nothing is stored, so ProjectCrcSpecified stays false;
                    // the count check still runs, and the Failed check after it ends loading.
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PROJECT_CRC, nodes[0].InnerText, typeof(UInt32));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PROJECT_CRC, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_AUTHOR);
            if (nodes.Count > 0)
            {
                Author = nodes[0].InnerText;
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_AUTHOR, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            nodes = node.SelectNodes(XML_ELEMENT_NAME_PROJECT_NAME_INTERNAL);
            if (nodes.Count > 0)
            {
                ProjectNameInternal = nodes[0].InnerText;
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_PROJECT_NAME_INTERNAL, nodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// The version message and the missing-name message are both recorded before the single
        /// Failed check, so one call can report both.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!ProjectNameSpecified)
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_PROJECT_NAME);

            if (result.Failed)
                return;

            writer.WriteStartElement(XML_NAME);
            writer.WriteElementString(XML_ELEMENT_NAME_PROJECT_NAME, ProjectName);
            if (ProjectCrcSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_PROJECT_CRC, String.Format("0x{0:X}", ProjectCrc));
            if (AuthorSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_AUTHOR, Author);
            if (ProjectNameInternalSpecified)
                writer.WriteElementString(XML_ELEMENT_NAME_PROJECT_NAME_INTERNAL, ProjectNameInternal);
            writer.WriteEndElement();
        }
    }
}
