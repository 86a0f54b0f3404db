using System;
using System.Xml.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The editor versions a base version accepts, read from the Version.xml of a Build_ folder:
    /// <code>
    /// &lt;versions&gt;
    ///   &lt;default&gt;1.2.0&lt;/default&gt;
    ///   &lt;versions_override allow_prerelease="true"&gt;[1.2.0,2.0.0)&lt;/versions_override&gt;
    /// &lt;/versions&gt;
    /// </code>
    /// The default version is required; the override range and its pre-release flag are optional.
    /// </summary>
    internal class VersionInfo
    {
        private const string XML_ELEMENT_VERSIONS = "versions";
        private const string XML_ELEMENT_DEFAULT = "default";
        private const string XML_ELEMENT_OVERRIDE = "versions_override";
        private const string XML_ATTRIBUTE_ALLOW_PRERELEASE = "allow_prerelease";

        /// <summary>The version used when no override is given or none of its range is installed.</summary>
        internal SemanticVersion VersionDefault { get; private set; }
        /// <summary>The range of versions preferred over the default; null when there is none.</summary>
        internal SemanticVersionRange VersionOverride { get; private set; }
        /// <summary>Whether pre-release versions in the override range may be chosen.</summary>
        internal bool AllowPreReleaseVersions { get; private set; }

        public VersionInfo(SemanticVersion versionDefault, SemanticVersionRange versionOverride, bool allowPreReleaseVersions)
        {
            if (versionDefault == null)
                throw new ArgumentNullException("versionDefault");
            VersionDefault = versionDefault;
            VersionOverride = versionOverride;
            AllowPreReleaseVersions = allowPreReleaseVersions;
        }

        /// <summary>Reads a Version.xml; throws when the file or its default version is missing or malformed.</summary>
        public VersionInfo(string uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            XElement versions = XDocument.Load(uri).Element(XML_ELEMENT_VERSIONS);
            VersionDefault = SemanticVersion.Parse(versions.Element(XML_ELEMENT_DEFAULT).Value.Trim());
            XElement versionOverride = versions.Element(XML_ELEMENT_OVERRIDE);
            if (versionOverride != null)
            {
                VersionOverride = SemanticVersionRange.Parse(versionOverride.Value.Trim());
                XAttribute allowPreRelease = versionOverride.Attribute(XML_ATTRIBUTE_ALLOW_PRERELEASE);
                AllowPreReleaseVersions = allowPreRelease != null && bool.Parse(allowPreRelease.Value);
            }
        }
    }
}
