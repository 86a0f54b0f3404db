using System;
using System.Diagnostics;
using System.Xml.Linq;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shows the directory and minimum version while debugging without expanding the loaded
    /// document.
    /// </summary>
    [DebuggerDisplay("{GetType().Name} (AssembliesDirectory = '{AssembliesDirectory}', SysManMinVersion = '{SysManMinVersion}')")]
    internal class ManifestInfo
    {
        /// <summary>
        /// Expected root xml element containing the version information
        /// </summary>
        private const string XML_ELEMENT_VERSIONS = "VersionInformation";
        /// <summary>
        /// Expected xml element containing the min version of TwinCAT
        /// </summary>
        private const string XML_ELEMENT_MINVERSION = "MinVersion";

        #region properties
        internal XDocument XDocument { get; private set; }
        internal string AssembliesDirectory { get; private set; }
        internal Version SysManMinVersion { get; private set; }
        #endregion   

        /// <summary>
        /// Constructor for the ManifestInfo class
        /// </summary>
        /// <param name="uri">The path to the loaded assembly file</param>
        public ManifestInfo(string uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // The manifest's own folder is taken as the folder the assemblies are loaded from.
            AssembliesDirectory = System.IO.Path.GetDirectoryName(uri);
            XDocument = System.Xml.Linq.XDocument.Load(uri);

            // Throws NullReferenceException when either element is missing, and both names are
            // case-sensitive.
            XElement versionInformation = XDocument.Element(XML_ELEMENT_VERSIONS).Element(XML_ELEMENT_MINVERSION);
            // The value needs two to four numeric parts, so "3.1" parses but "3" throws a
            // FormatException.
            SysManMinVersion = Version.Parse(versionInformation.Value.Trim());
        }
    }
}
