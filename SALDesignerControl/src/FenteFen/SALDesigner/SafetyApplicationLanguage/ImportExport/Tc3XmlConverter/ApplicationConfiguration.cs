/*
 * Represents the ApplicationConfiguration element, which groups up to four child sections: user
 * function blocks, TwinSafeGroups, user function block port relations, and mappings. Load reads
 * them in that order and creates each section object only when its element exists. Write emits
 * them in the same order after checking that the two required sections are present. Each
 * *Specified property is just a null test on its section, and those tests decide Children, the
 * export checks and which sections are written.
 */
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// definition of ApplicationConfiguration element
    /// </summary>
    public class ApplicationConfiguration : SerializationElement
    {
        #region Members
        #region const member
        public const string XML_NAME = "ApplicationConfiguration";
        #endregion

        #region parent relations
        public TwinCATExport TwinCATExport { get { return Parent as TwinCATExport; } }
        #endregion

        #region attribute members
        public bool UserFBsSpecified { get { return UserFBs != null; } }
        public UserFBs UserFBs { get; internal set; }
        public bool TwinSafeGroupsSpecified { get { return TwinSafeGroups != null; } }
        public TwinSafeGroups TwinSafeGroups { get; internal set; }
        public bool UserFbPortRelationsSpecified { get { return UserFbPortRelations != null; } }
        public UserFbPortRelations UserFbPortRelations { get; internal set; }
        public bool MappingsSpecified { get { return Mappings != null; } }
        public Mappings Mappings { get; internal set; }
        #endregion
        #endregion

        #region element collections
        /// <summary>
        /// Gets the child Objects.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> elems = new List<SerializationElement>();
                
                if (UserFBsSpecified)
                { elems.Add(UserFBs); }

                if (TwinSafeGroupsSpecified)
                { elems.Add(TwinSafeGroups); }

                if (UserFbPortRelationsSpecified)
                { elems.Add(UserFbPortRelations); }

                if (MappingsSpecified)
                { elems.Add(Mappings); }

                return elems;
            }
        }
        #endregion

        #region initialization
        public ApplicationConfiguration(TwinCATExport parent)
            : base(parent)
        {
            Initialize();
        }
        /// <summary>
        /// Null marks a section as absent. Load calls this first so that sections from an earlier
        /// load do not survive a reload of a node that lacks them.
        /// </summary>
        private void Initialize()
        {
            UserFBs = null;
            TwinSafeGroups = null;
            UserFbPortRelations = null;
            Mappings = null;
        }
        #endregion

        #region serialization
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            { ImportMessages.InvalidArgumentNull(result, GetType().Name, "node"); }

            if (result.Failed)
            { return; }

            LoadChildNodes(result, node);

            if (result.Failed)
            { return; }
        }
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // UserFBs.XML_NAME resolves to the UserFBs type's constant even though a property of
            // the same name exists, by the C# rule for a member named like its type. The same
            // holds for UserFbPortRelations and Mappings below.
            XmlNodeList childNodes = node.SelectNodes(UserFBs.XML_NAME);
            if (childNodes.Count > 0)
            {
                UserFBs = new UserFBs(this);
                UserFBs.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, UserFBs.XML_NAME, childNodes, 0, 1);
            if (result.Failed)
            { return; }

            // TwinSafeGroups is matched by a literal name and checked with the bounds 1 and 1.
            // When several occur, only the first is loaded and the count check sees the rest.
            childNodes = node.SelectNodes("TwinSAFEGroups");
            if (childNodes.Count > 0)
            {
                TwinSafeGroups = new TwinSafeGroups(this);
                TwinSafeGroups.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, "TwinSAFEGroups", childNodes, 1, 1);
            if (result.Failed)
            { return; }

            childNodes = node.SelectNodes(UserFbPortRelations.XML_NAME);
            if (childNodes.Count > 0)
            { 
                UserFbPortRelations = new UserFbPortRelations(this);
                UserFbPortRelations.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, UserFbPortRelations.XML_NAME, childNodes, 0, 1);
            if (result.Failed)
            { return; }

            // Mappings is also checked with the bounds 1 and 1. When none is present, Mappings
            // stays null and the count check is left to report it.
            childNodes = node.SelectNodes(Mappings.XML_NAME);
            if (childNodes.Count > 0)
            {
                Mappings = new Mappings(this);
                Mappings.Load(result, childNodes[0]);
            }
            CheckElementCount(result, node, Mappings.XML_NAME, childNodes, 1, 1);

            if (result.Failed)
            { return; }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            if (version < new System.Version(0, 30))
            { ExportMessages.NotSupportedVersionNumber(result, this, version); }

            // Both required sections are checked before anything is written, so a configuration
            // lacking TwinSafeGroups or Mappings produces no partial element. Unlike the optional
            // sections, these two are then written without a further test.
            if (!TwinSafeGroupsSpecified)
            { ExportMessages.MissingNonOptionalSetting(result, this, "TwinSafeGroups"); }

            if (!MappingsSpecified)
            { ExportMessages.MissingNonOptionalSetting(result, this, "Mappings"); }

            if (result.Failed)
            { return; }

            writer.WriteStartElement(XML_NAME);

            // Output order matches the load order and the Children order: UserFBs, TwinSafeGroups,
            // UserFbPortRelations, Mappings.
            if (UserFBsSpecified)
            {
                UserFBs.Write(result, writer, version);
                if (result.Failed)
                { return; }
            }

            TwinSafeGroups.Write(result, writer, version);
            if (result.Failed)
            { return; }

            if (UserFbPortRelationsSpecified)
            {
                UserFbPortRelations.Write(result, writer, version);
                if (result.Failed)
                { return; }
            }

            Mappings.Write(result, writer, version);
            if (result.Failed)
            { return; }

            writer.WriteEndElement(); // end element
        }
        #endregion
    }
}
