/*
 * Reads an XML generator configuration into a list of FileDescription objects and a map from
 * symbol names to values. The constructor that takes a path calls Init to create the empty list
 * and then Parse. Parse loads the document and reads the root useProjectInterface attribute. It
 * then builds one FileDescription per FileDescription child of the root, and finally fills Symbols
 * from the Symbols/Symbol pairs. Each FileDescription holds per-file settings such as the
 * copy-only, open, render-only, precompiled-header and build-exclusion settings, and
 * CheckExcludeFileFromBuild answers the exclusion question for a given configuration name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace WizardToolLibrary
{
    public class ProjectFileGeneratorConfig
    {
        /// <summary>
        /// Element and attribute names as they appear in the configuration XML; Parse looks names
        /// up through these constants, except for the symbol paths, which it writes as literals.
        /// </summary>
        private class NodeNames
        {
            public const string useProjectInterface = "useProjectInterface";
            public const string symbolName = "symbolName";
            public const string ProjectFileGeneratorConfig = "ProjectFileGeneratorConfig";
            public const string FileDescription = "FileDescription";
            public const string copyOnly = "copyOnly";
            public const string openFile = "openFile";
            public const string renderOnly = "renderOnly";
            public const string usePrecompiledHeader = "usePrecompiledHeader";
            public const string useTempDirectory = "useTempDirectory";
            public const string SourceFile = "SourceFile";
            public const string TargetFile = "TargetFile";
            public const string Filter = "Filter";
            public const string Symbols = "Symbols";
            public const string Symbol = "Symbol";
            public const string Name = "Name";
            public const string Value = "Value";
            public const string ExcludeFromBuild = "ExcludeFromBuild";
            public const string Configuration = "Configuration";
            public const string ParentProjectItem = "ParentProjectItem";
        }

        /// <summary>
        /// Closed set of precompiled-header modes, each wrapping a VCProjectEngine pchOption; the
        /// private constructor means only Create, NotUsing and Use exist, so comparing two values
        /// reduces to comparing the wrapped option.
        /// </summary>
        public class PrecompiledHeaderValues
        {
            const string strCreate = "Create";
            const string strNotUsing = "NotUsing";
            const string strUse = "Use";

            public static readonly PrecompiledHeaderValues Create = new PrecompiledHeaderValues(Microsoft.VisualStudio.VCProjectEngine.pchOption.pchCreateUsingSpecific);
            public static readonly PrecompiledHeaderValues NotUsing = new PrecompiledHeaderValues(Microsoft.VisualStudio.VCProjectEngine.pchOption.pchNone);
            public static readonly PrecompiledHeaderValues Use = new PrecompiledHeaderValues(Microsoft.VisualStudio.VCProjectEngine.pchOption.pchUseUsingSpecific);

            Microsoft.VisualStudio.VCProjectEngine.pchOption _pch;

            private PrecompiledHeaderValues(Microsoft.VisualStudio.VCProjectEngine.pchOption pch)
            {
                _pch = pch;
            }

            public Microsoft.VisualStudio.VCProjectEngine.pchOption PchOption
            {
                get { return _pch; }
            }

            /// <summary>
            /// Two instances are equal when they wrap the same pchOption, and anything that is not
            /// a PrecompiledHeaderValues compares unequal; casting to object keeps the null check
            /// from calling the overloaded == operator.
            /// </summary>
            public override bool Equals(object obj)
            {
                PrecompiledHeaderValues pch = obj as PrecompiledHeaderValues;
                if ((object)pch != null)
                {
                    return pch._pch == _pch;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return _pch.GetHashCode();
            }

            public static bool operator ==(PrecompiledHeaderValues v1, PrecompiledHeaderValues v2)
            {
                return v1._pch == v2._pch;
            }

            public static bool operator !=(PrecompiledHeaderValues v1, PrecompiledHeaderValues v2)
            {
                return v1._pch != v2._pch;
            }

            /// <summary>
            /// Matches the XML text exactly and case-sensitively, so "use" or " Use" is rejected
            /// with an ArgumentException that lists the three accepted words.
            /// </summary>
            public static PrecompiledHeaderValues Parse(string value)
            {
                if (value.Equals(strCreate))
                {
                    return Create;
                }
                if (value.Equals(strNotUsing))
                {
                    return NotUsing;
                }
                if (value.Equals(strUse))
                {
                    return Use;
                }
                throw new ArgumentException(string.Format("{0} is not a valid precompiled header use. Use either {1}, {2} or {3}.",
                    value, strCreate, strNotUsing, strUse));
            }
        }

        /// <summary>
        /// Settings for one generated file, filled by Parse from one FileDescription element; when
        /// no usePrecompiledHeader attribute is given, the mode stays Use, which both constructors
        /// set.
        /// </summary>
        public class FileDescription
        {
            string _sourceFile;
            string _targetFile;
            string _targetFileSymbol;
            string _filter;
            bool _copyOnly;
            bool _openFile;
            bool _renderOnly;

            bool _excludeFileFromBuild;
            string[] _excludeFromConfigurations;

            PrecompiledHeaderValues _precompiledHeader;

            string _parentProjectItem;

            /// <summary>
            /// One shared instance with null source and target paths; its setters are public, so
            /// every user of Empty sees the same object.
            /// </summary>
            public static readonly FileDescription Empty = new FileDescription(null, null);

            public FileDescription()
            {
                _precompiledHeader = PrecompiledHeaderValues.Use;
            }

            public FileDescription(string sourceFile, string targetFile)
            {
                _sourceFile = sourceFile;
                _targetFile = targetFile;
                _filter = null;
                _copyOnly = false;
                _openFile = false;
                _renderOnly = false;

                _excludeFileFromBuild = false;
                _excludeFromConfigurations = null;

                _precompiledHeader = PrecompiledHeaderValues.Use;
                _targetFileSymbol = null;

                _parentProjectItem = null;
            }

            /// <summary>
            /// Clears the paths, filter, copy-only and open flags only; render-only, build
            /// exclusion, precompiled-header mode, target symbol and parent item keep their current
            /// values.
            /// </summary>
            public void Init()
            {
                _sourceFile = null;
                _targetFile = null;
                _filter = null;
                _copyOnly = false;
                _openFile = false;
            }

            /// <summary>
            /// Returns true only when exclusion is switched on and either no configuration list was
            /// given or the name matches an entry; a null or blank name throws ArgumentException.
            /// </summary>
            public bool CheckExcludeFileFromBuild(string configurationName)
            {
                if (string.IsNullOrWhiteSpace(configurationName))
                {
                    throw new ArgumentException("Parameter configurationName is invalid.");
                }
                if (_excludeFileFromBuild)
                {
                    if (_excludeFromConfigurations != null)
                    {
                        // Configuration names may carry a platform after '|', and only the part
                        // before it is compared, e.g. "Release|x64" becomes "Release".
                        int n = configurationName.IndexOf('|');
                        if (n >= 0)
                        {
                            configurationName = configurationName.Substring(0, n);
                        }
                        // The comparison is ordinal and case-sensitive against entries that Parse
                        // already trimmed, so "debug" does not match "Debug".
                        for (int i = 0; i < _excludeFromConfigurations.Length; ++i)
                        {
                            if (configurationName.Equals(_excludeFromConfigurations[i]))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // An ExcludeFromBuild element without Configuration children excludes the
                        // file from every configuration.
                        return true;
                    }
                }
                return false;
            }

            public string SourceFile
            {
                get { return _sourceFile; }
                set { _sourceFile = value; }
            }

            public string TargetFile
            {
                get { return _targetFile; }
                set { _targetFile = value; }
            }

            /// <summary>
            /// True only when a symbolName attribute with non-blank text was read from TargetFile.
            /// </summary>
            public bool IsTargetFileSymbolDefined
            {
                get { return !string.IsNullOrWhiteSpace(_targetFileSymbol); }
            }

            public string TargetFileSymbol
            {
                get { return _targetFileSymbol; }
                set { _targetFileSymbol = value; }
            }

            public string Filter
            {
                get { return _filter; }
                set { _filter = value; }
            }

            public bool IsCopyOnlyFlagSet
            {
                get { return _copyOnly; }
                set { _copyOnly = value; }
            }

            public bool IsOpenFileFlagSet
            {
                get { return _openFile; }
                set { _openFile = value; }
            }

            public bool ExcludeFileFromBuild
            {
                get { return _excludeFileFromBuild; }
                set { _excludeFileFromBuild = value; }
            }

            public string[] ExcludeFromConfigurations
            {
                get { return _excludeFromConfigurations; }
                set { _excludeFromConfigurations = value; }
            }

            public PrecompiledHeaderValues UsePrecompiledHeader
            {
                get { return _precompiledHeader; }
                set { _precompiledHeader = value; }
            }

            /// <summary>
            /// Set only from a useTempDirectory attribute on TargetFile that parses as a boolean;
            /// otherwise it stays false.
            /// </summary>
            public bool UseTempDirectory { get; set; }

            public string ParentProjectItem
            {
                get { return _parentProjectItem; }
                set { _parentProjectItem = value; }
            }

            public bool RenderOnly
            {
                get { return _renderOnly; }
                set { _renderOnly = value; }
            }
        }

        /// <summary>
        /// Stays true unless the root element's useProjectInterface attribute says otherwise.
        /// </summary>
        bool _useProjectInterface = true;
        List<FileDescription> _fileDescriptions = null;
        /// <summary>
        /// Remains null after the parameterless constructor; Parse replaces it with a new
        /// dictionary.
        /// </summary>
        Dictionary<string, string> _symbols = null;

        public ProjectFileGeneratorConfig()
        {
            Init();
        }

        /// <summary>
        /// Init must run before Parse because Parse appends to the list that Init creates.
        /// </summary>
        public ProjectFileGeneratorConfig(string fileName)
        {
            Init();
            Parse(fileName);
        }

        public bool UseProjectInterface
        {
            get { return _useProjectInterface; }
        }

        public int FileDescriptionCount
        {
            get { return _fileDescriptions.Count; }
        }

        public IEnumerable<FileDescription> FileDescriptions
        {
            get { return _fileDescriptions; }
        }

        public Dictionary<string, string> Symbols
        {
            get { return _symbols; }
        }

        private void Init()
        {
            _fileDescriptions = new List<FileDescription>();
        }

        private void Parse(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlNode attUseInterface = doc.DocumentElement.Attributes.GetNamedItem(NodeNames.useProjectInterface);
            if (attUseInterface != null)
            {
                // bool.Parse accepts only true or false text (any case, surrounding whitespace
                // allowed) and throws FormatException otherwise; the same holds for the per-file
                // flags below.
                _useProjectInterface = bool.Parse(attUseInterface.InnerText);
            }

            // Only direct FileDescription children of the root are read, in document order, and
            // FileDescriptions later yields them in that same order.
            XmlNodeList fileNodes = doc.DocumentElement.SelectNodes(NodeNames.FileDescription);
            foreach (XmlNode fileNode in fileNodes)
            {
                FileDescription desc = new FileDescription();

                var attCopyOnly = fileNode.Attributes.GetNamedItem(NodeNames.copyOnly);
                var attOpenFile = fileNode.Attributes.GetNamedItem(NodeNames.openFile);
                var attRenderOnly = fileNode.Attributes.GetNamedItem(NodeNames.renderOnly);
                var attPch = fileNode.Attributes.GetNamedItem(NodeNames.usePrecompiledHeader);

                XmlNode nodeSource = fileNode.SelectSingleNode(NodeNames.SourceFile);

                XmlNode nodeTarget = fileNode.SelectSingleNode(NodeNames.TargetFile);
                // A TargetFile element is expected in every FileDescription; its symbolName and
                // useTempDirectory attributes are read here, and its text is used further down.
                XmlNode attTargetSymbol = nodeTarget.Attributes.GetNamedItem(NodeNames.symbolName);
                XmlNode attUseTempDir = nodeTarget.Attributes.GetNamedItem(NodeNames.useTempDirectory);
                if (attUseTempDir != null)
                {
                    bool useTempDir;
                    // Unlike the other flags, an unreadable value is ignored here instead of
                    // throwing, which leaves UseTempDirectory false.
                    if(bool.TryParse(attUseTempDir.Value, out useTempDir))
                    {
                        desc.UseTempDirectory = useTempDir;
                    }
                }

                XmlNode nodeFilter = fileNode.SelectSingleNode(NodeNames.Filter);

                XmlNode nodeExcludeFromBuild = fileNode.SelectSingleNode(NodeNames.ExcludeFromBuild);
                XmlNode nodeParentProjectItem = fileNode.SelectSingleNode(NodeNames.ParentProjectItem);

                if (attCopyOnly != null)
                {
                    desc.IsCopyOnlyFlagSet = bool.Parse(attCopyOnly.InnerText);
                }

                if (attOpenFile != null)
                {
                    desc.IsOpenFileFlagSet = bool.Parse(attOpenFile.InnerText);
                }

                if (attRenderOnly != null)
                {
                    desc.RenderOnly = bool.Parse(attRenderOnly.InnerText);
                }

                if (attPch != null)
                {
                    desc.UsePrecompiledHeader = PrecompiledHeaderValues.Parse(attPch.InnerText);
                }

                // SourceFile is optional and becomes null when its element is absent.
                desc.SourceFile = nodeSource == null ? null : nodeSource.InnerText;
                desc.TargetFile = nodeTarget.InnerText;
                if (attTargetSymbol != null)
                {
                    desc.TargetFileSymbol = attTargetSymbol.InnerText;
                }
                if (nodeFilter != null)
                {
                    desc.Filter = nodeFilter.InnerText;
                }
                if (nodeExcludeFromBuild != null)
                {
                    // The element's presence alone turns exclusion on; Configuration children
                    // narrow it to the named configurations.
                    desc.ExcludeFileFromBuild = true;
                    XmlNodeList nodeConfigs = nodeExcludeFromBuild.SelectNodes(NodeNames.Configuration);
                    if (nodeConfigs != null && nodeConfigs.Count > 0)
                    {
                        string[] configs = new string[nodeConfigs.Count];
                        for (int i = 0; i < nodeConfigs.Count; ++i)
                        {
                            // Trimmed so that whitespace around the text in the XML does not
                            // defeat the exact match in CheckExcludeFileFromBuild.
                            configs[i] = nodeConfigs[i].InnerText.Trim();
                        }
                        desc.ExcludeFromConfigurations = configs;
                    }
                }

                if (nodeParentProjectItem != null)
                    desc.ParentProjectItem = nodeParentProjectItem.InnerText;


                _fileDescriptions.Add(desc);
            }

            XmlNodeList symbolNodes = doc.DocumentElement.SelectNodes("Symbols/Symbol");
            if (symbolNodes != null)
            {
                // The map is created whenever a node list comes back, so a file with no symbols
                // gets an empty dictionary rather than null.
                _symbols = new Dictionary<string, string>(symbolNodes.Count);

                foreach (XmlNode symbolNode in symbolNodes)
                {
                    XmlNode nodeName = symbolNode.SelectSingleNode("Name");
                    XmlNode nodeValue = symbolNode.SelectSingleNode("Value");
                    // The Name text is the key, so a repeated name makes Dictionary.Add throw
                    // ArgumentException.
                    _symbols.Add(nodeName.InnerText, nodeValue.InnerText);
                }
            }
        }
    }
}
