/*
 * One entry of the project version history, with a date, a version, an editor and a description.
 * Load rebuilds an entry from an XML element by the position of its children. Write emits the same
 * four children in the same order, so the two must change together.
 */
using System;
using System.Xml;
using System.Xml.Schema;



namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class ProjectVersionHistory
    {
        /// <summary>
        /// Element names used by Write; Load reads children by position and does not check these
        /// names.
        /// </summary>
        public const string XML_PROJECT_VERSION_HISTORY = "ProjectVersionHistory";
        public const string XML_HISTORY_DATE            = "HistoryDate";
        public const string XML_VERSION                 = "Version";
        public const string XML_HISTORY_EDITOR          = "HistoryEditor";
        public const string XML_DESCRIPTION             = "Description";


        #region Properties
        /// <summary>
        /// Gets or sets the <see cref="ProjectVersionHistoryList"/>.
        /// </summary>
        public ProjectVersionHistoryList ProjectVersionHistoryList { get; internal set; }
        /// <summary>
        /// Gets or sets the DateTime of the project history.
        /// </summary>
        public DateTime HistoryDate { get; internal set; }
        /// <summary>
        /// Gets or sets the version of the project history.
        /// </summary>
        public string Version { get; internal set; }
        /// <summary>
        /// Gets or sets the editor of the project history.
        /// </summary>
        public string HistoryEditor { get; internal set; }
        /// <summary>
        /// Gets or sets the description of the project history.
        /// </summary>
        public string Description { get; internal set; }
        #endregion Properties

        XmlNamespaceManager mNamespaces = null;

        #region Constructor
        /// <summary>
        /// The parent argument is not stored, so ProjectVersionHistoryList stays null on entries
        /// built here.
        /// </summary>
        public ProjectVersionHistory(ProjectVersionHistoryList parent, System.Xml.XmlNamespaceManager namespaces)
        {
            this.mNamespaces = namespaces;
            //Default initialize
            this.Initialize();
        }

        public ProjectVersionHistory(DateTime historyDate, string version, string historyEditor, string description)
        {
            HistoryDate = historyDate;
            Version = version;
            HistoryEditor = historyEditor;
            Description = description;
        }
        private void Initialize()
        {
            this.HistoryDate = DateTime.Now;
            this.Version = string.Empty;
            this.HistoryEditor = string.Empty;
            this.Description = string.Empty;
        }
        #endregion Constructor
        public void Load(XmlNode node)
        {
            // Resets every field first, so an entry that is loaded again keeps nothing from its
            // earlier state.
            this.Initialize();
            this.LoadChildNodes(node);
        }

        private void LoadChildNodes(XmlNode node)
        {
            // Indexes 0 to 3 match the order used in Write; a node with fewer than four children
            // makes the read throw.
            this.HistoryDate = Convert.ToDateTime((node.ChildNodes[0]).InnerText.Trim());
            this.Version = node.ChildNodes[1].InnerText.Trim();
            this.HistoryEditor = node.ChildNodes[2].InnerText.Trim();
            this.Description = node.ChildNodes[3].InnerText.Trim();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XML_PROJECT_VERSION_HISTORY);
            // Only the day is written, so any time of day in HistoryDate is lost after a write and
            // reload.
            writer.WriteElementString(XML_HISTORY_DATE, this.HistoryDate.ToString("yyyy-MM-dd"));
            writer.WriteElementString(XML_VERSION, this.Version);
            writer.WriteElementString(XML_HISTORY_EDITOR, this.HistoryEditor);
            writer.WriteElementString(XML_DESCRIPTION, this.Description);
            writer.WriteEndElement();
        }
    }
}
