/*
 * Acts as a Visual Studio package proxy. At runtime it picks one of several installed copies of
 * SALDesignerControl.dll, loads it, and forwards package, command, tool window, property page and
 * settings calls to the type named SafetyApplicationLanguagePackage inside that assembly. The
 * constructor scans the install folder for Build_ folders (a legacy dll or Version.xml) and for
 * semantic-version folders that hold Manifest.xml. SetVersion stores the requested version, and
 * CheckTcVersionLoaded loads it once; any later request for a different version throws. Which
 * folder is chosen depends on the "base" component version reported by TcRemoteManager. An
 * AssemblyResolve handler then serves dependencies from the chosen folder.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Resources;

using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using FenteFen.SALDesigner.SafetyApplicationLanguage.Properties;
using EnvDTE;
using EnvDTE80;
using TCatSysManagerLib;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The SafetyApplicationLanguagePackage can switch between different versions of the editor.
    /// </summary>
    [ProvideMenuResource("1000.ctmenu", 15)]
    [PackageRegistration(RegisterUsing = RegistrationMethod.Assembly, UseManagedResourcesOnly = true)]
    [Guid("9d1c2038-1880-43d6-b49f-db604855f2a9")]
    [ComVisible(true)]
    public class SafetyApplicationLanguagePackage : Package, IVsToolWindowFactory, IVsPackage, IOleCommandTarget, ITcInternalVersionInfo, ITcNestedProjectTemplate, IVsInstalledProduct, IVsUserSettings, System.IServiceProvider, IVsToolboxItemProvider
    {
        /// <summary>
        /// Last constructed instance. The constructor sets it and GetInstance returns it, so a
        /// second construction replaces the first.
        /// </summary>
        private static SafetyApplicationLanguagePackage _Singleton;
        /// <summary>
        /// Loaded from &lt;assembly directory&gt;\&lt;VS version folder&gt;\. Its presence is also
        /// the test for whether a candidate folder holds a usable build.
        /// </summary>
        private const string PROJECT_ASSEMBLY_NAME = "SALDesignerControl.dll";
        private const string PACKAGE_TYPE_NAME = "SafetyApplicationLanguagePackage";
        /// <summary>
        /// Legacy folder names carry this prefix plus build and revision; EnumerateBuildVersions
        /// maps Build_4024.11 to version 3.1.4024.11.
        /// </summary>
        private const string VERSION_PREFIX = "Build_";

        /// <summary>
        /// Second dependency search folder, tried after the VS-version subfolder in
        /// CurrentDomain_AssemblyResolve.
        /// </summary>
        private const string VSVERSION_INDEPENDENT_FOLDER = "Common";
        private const string MANIFEST_FILE = "Manifest.xml";
        private const string VERSIONS_FILE = "Version.xml";

        /// <summary>
        /// Serializes the TcVersionToUse setter with InitTcVersion, so a version is not replaced
        /// while it is being loaded.
        /// </summary>
        private object _Lock = new object();

        /// <summary>
        /// Version actually loaded. It stays null until LoadVersion has finished; after that only
        /// this version is accepted for the life of the process.
        /// </summary>
        private Version _InitializedTcVersion;
        /// <summary>
        /// Requested version, set through TcVersionToUse by SetVersion; InitTcVersion refuses to
        /// load while it is null.
        /// </summary>
        private Version _TcVersionToUse;
        /// <summary>
        /// Subfolder name derived from the IDE major version by GetVsVersionFolder, e.g. "v150". It
        /// is filled lazily by whichever method needs it first.
        /// </summary>
        private string _VsVersionFolder;

        /// <summary>
        /// The dynamically loaded control assembly; ProductID reads its version attributes.
        /// </summary>
        private Assembly _TcAssembly;
        /// <summary>
        /// Root folder of the chosen build. It stays null until an InitAssemblyDirectory* method
        /// succeeds, and those methods return early once it is set.
        /// </summary>
        private string _TcAssemblyDirectory;
        /// <summary>
        /// Types of the loaded assembly. Entries may be null when some types failed to load, which
        /// is why GetClassInstance checks each type for null.
        /// </summary>
        private IEnumerable<Type> _AssemblyTypes;
        /// <summary>
        /// Package object created inside the loaded assembly. Most interface members forward to it,
        /// and while it is null they answer with not-supported or S_FALSE.
        /// </summary>
        private IVsPackage _AssemblyPackage;
        /// <summary>
        /// Set once QueryClose has agreed to close; ExportSettings does nothing after that.
        /// </summary>
        private bool _IsClosing;

        /// <summary>
        /// Placeholder property pages keyed by page guid. Created on first use, reused for repeated
        /// requests, disposed in Dispose.
        /// </summary>
        private Dictionary<Guid, DialogPageNotSupported> _dialogPagesNotSupported;
        /// <summary>
        /// Keys are 3.1.build.revision from Build_ folder names. The value is null for legacy
        /// folders that hold the dll directly; otherwise it is the parsed Version.xml.
        /// </summary>
        private SortedDictionary<Version, VersionInfo> _BuildVersions;
        /// <summary>
        /// Semantic-version folders that contain Manifest.xml, sorted so that the last key is the
        /// highest version.
        /// </summary>
        private SortedDictionary<SemanticVersion, ManifestInfo> _SafetyVersions;

        /// <summary>
        /// Build_ folder version chosen by the last selection. It is reset at the start of each
        /// InitAssemblyDirectory* call.
        /// </summary>
        private Version _UsingVersionPrefixedFolder;
        private VersionInfo _UsingVersionInfo;
        private SemanticVersion _UsingSafetyVersion;
        /// <summary>
        /// Stays Guid.Empty until the legacy path maps a build to a template guid or
        /// GetProjectTemplateGuid asks the loaded package.
        /// </summary>
        private Guid _UsingProjectTemplatesVirtualProjectGuid;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyApplicationLanguagePackage"/> class.
        /// </summary>
        public SafetyApplicationLanguagePackage()
        {
            // The handler is registered before anything is loaded, so dependencies of the dll
            // loaded later can be resolved; Dispose unregisters it.
            _Singleton = this;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Both scans run in the constructor and need DTE to name the VS-version folder. The
            // folder lists therefore reflect the disk at package creation only.
            EnumerateBuildVersions();
            EnumerateSafetyVersions();
        }

        private void SetWaitCusor()
        {
            // Shows the IDE wait cursor when the UI shell service is available, and does nothing
            // otherwise.
            if (GetService(typeof(SVsUIShell)) is IVsUIShell uiShell)
                uiShell.SetWaitCursor();
        }

        public bool IsTcVersionLoaded()
        {
            // True once LoadVersion has completed, because _InitializedTcVersion is assigned as
            // its last step.
            if (_InitializedTcVersion is null)
                return false;
            return true;
        }

        internal static SafetyApplicationLanguagePackage GetInstance()
        {
            return _Singleton;
        }

        /// <summary>
        /// Checks whether the required version is loaded already.
        /// If not already loaded it will load the version to use.
        /// </summary>
        public void CheckTcVersionLoaded()
        {
            // The first call loads the requested version. Later calls only compare against what is
            // loaded, since an assembly cannot be unloaded from the AppDomain.
            if (_InitializedTcVersion is null)
            {
                InitTcVersion();
            }
            else
            {
                // If TcVersionToUse is still null after a load, Equals returns false and this
                // branch throws as well.
                if (!_InitializedTcVersion.Equals(TcVersionToUse))
                {
                    // Another version is already loaded. It is not possible to switch versions now. Restart VS instead!
                    throw new NotSupportedException(Resources.Another_Version_already_initialized);
                }
            }
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args.Name);
            string dllFileName = name.Name;
            string dllName = dllFileName + ".dll";

            List<string> searchFolders = new List<string>();
            if (!string.IsNullOrWhiteSpace(_TcAssemblyDirectory) && !string.IsNullOrWhiteSpace(_VsVersionFolder))
                searchFolders.Add(Path.Combine(_TcAssemblyDirectory, _VsVersionFolder));
            if (!string.IsNullOrWhiteSpace(_TcAssemblyDirectory))
                searchFolders.Add(Path.Combine(_TcAssemblyDirectory, VSVERSION_INDEPENDENT_FOLDER));

            foreach (string dir in searchFolders)
            {
                string pathAssemblyFile = Path.Combine(dir, dllName);
                if (File.Exists(pathAssemblyFile))
                    return Assembly.LoadFile(pathAssemblyFile);
            }
            return null;
        }

        /// <summary>
        /// Inits the TC version.
        /// </summary>
        private void InitTcVersion()
        {
            // Throws when no version has been requested. Otherwise it loads under the lock so
            // TcVersionToUse cannot change mid-load.
            lock (_Lock)
            {
                if (_TcVersionToUse != null)
                {
                    LoadVersion(_TcVersionToUse);
                }
                else throw new Exception(Resources.No_Version_set);
            }
        }

        /// <summary>
        /// Asks the remote manager to switch the "base" component to "default" before property
        /// pages are built. It does nothing when DTE or the manager is not available.
        /// </summary>
        private void SetTcDefaultVersion()
        {
            try
            {
                DTE2 appDte2 = GetGlobalService(typeof(SDTE)) as DTE2;
                if (appDte2 != null)
                {
                    ITcRemoteManager _Manager = appDte2.GetObject("TcRemoteManager") as ITcRemoteManager;

                    if (_Manager != null)
                        _Manager.SetComponentVersion("base", "default");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The order matters: load the assembly, read its types, create the inner package, then
        /// site it with this package's OLE service provider. _InitializedTcVersion is set last, so
        /// an exception at any step leaves the package counted as not loaded.
        /// </summary>
        private void LoadVersion(Version version)
        {
            _TcAssembly = LoadAssembly(version);
            _AssemblyTypes = GetTypesSafely(_TcAssembly);
            // ignoreInitCheck is true here because CheckTcVersionLoaded would call back into
            // InitTcVersion while the load is still running.
            _AssemblyPackage = GetClassInstance(PACKAGE_TYPE_NAME, null, true) as IVsPackage;
            _AssemblyPackage.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)((System.IServiceProvider)this).GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)));
            _InitializedTcVersion = version;
        }

        /// <summary>
        /// Searches the installation directory of the package and loads the correct DLL for a version Build_latest.Revision
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The DLL of the selected safety version (e.g. "3.0.78.0").</returns>
        private Assembly LoadAssembly(Version version)
        {
            // Starts from the folder that holds this package's own assembly.
            string tcSplcProjectFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // TcPkg: Versions are now lying in the file system based on the current VS version (e.g. ..\Safety\v15\SALDesignerControl.dll)
            if (string.IsNullOrEmpty(_VsVersionFolder))
                _VsVersionFolder = GetVsVersionFolder();
            // If this assembly sits inside the VS-version subfolder, the subfolder is stripped so
            // that the root holding the version folders is scanned. For example, ...\Safety\v150
            // becomes ...\Safety.
            string safetyVsVersionFolder = Path.GetFileName(tcSplcProjectFolder);
            if (string.Compare(safetyVsVersionFolder, _VsVersionFolder, StringComparison.OrdinalIgnoreCase) == 0)
            {
                tcSplcProjectFolder = tcSplcProjectFolder.Substring(0, tcSplcProjectFolder.Length - safetyVsVersionFolder.Length);
                tcSplcProjectFolder = tcSplcProjectFolder.TrimEnd(Path.DirectorySeparatorChar);
            }
            // The boolean result is not checked. If no directory was chosen, _TcAssemblyDirectory
            // is still null, the Path.Combine below throws, and LoadVersion stops before marking
            // anything as loaded.
            InitAssemblyDirectory(tcSplcProjectFolder, version);

            return Assembly.LoadFile(Path.Combine(_TcAssemblyDirectory, _VsVersionFolder, PROJECT_ASSEMBLY_NAME));
        }

        /// <summary>
        /// Takes the integer part of DTE.Version and multiplies it by ten. For example, "15.0"
        /// gives 15, then 150, then "v150". It returns null when DTE or its version is not
        /// available.
        /// </summary>
        private string GetVsVersionFolder()
        {
            string versionFolder = null;
            DTE2 appDte2 = GetGlobalService(typeof(SDTE)) as DTE2;
            float majorVersion;
            if (appDte2 != null && !string.IsNullOrWhiteSpace(appDte2.Version) && Single.TryParse(appDte2.Version.Split('.')[0], out majorVersion))
                versionFolder = string.Format("v{0}", (int)(majorVersion * 10));
            return versionFolder;
        }

        // Uses reflection to create an instance of classname in the loaded assembly
        // and gets an IVsInterface out of that instance.
        internal object GetClassInstance(string typeName, object[] ctorParameter, bool ignoreInitCheck = false)
        {
            if (!ignoreInitCheck)
                CheckTcVersionLoaded();
            // Create an instance of the wrapper class using reflection.
            foreach (Type type in _AssemblyTypes)
            {
                if (null != type && type.Name.Equals(typeName))
                {
                    if (ctorParameter != null)
                        return Activator.CreateInstance(type, ctorParameter);
                    else
                        return Activator.CreateInstance(type);
                }
            }
            throw new Exception(Resources.Type_not_found);
        }

        /// <summary>
        /// A partial load still yields the types that did load; failed slots come back as null
        /// entries instead of the whole list being lost.
        /// </summary>
        private static IEnumerable<Type> GetTypesSafely(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:Directory"/> of Safety version resources.
        /// </summary>
        private bool InitAssemblyDirectory(string safetyFolder, Version requestedVersion)
        {
            // Chooses the strategy from the reported base version, and returns false when it
            // cannot be parsed (no manager means null, then empty string). For example,
            // 3.1.4024.10 takes the MSI path, 3.1.4024.11 takes the TcPkg path without
            // pre-releases, and 3.1.4025.12 or higher takes the TcPkg path with pre-releases
            // allowed.
            Version loadedSysManVersion = null;
            if (Version.TryParse(GetLoadedSysManVersion() ?? string.Empty, out loadedSysManVersion))
            {
                if (loadedSysManVersion < new Version(3, 1, 4024, 11))
                    return InitAssemblyDirectoryMsi(safetyFolder, requestedVersion, loadedSysManVersion);
                else
                {
                    // For newer versions => versions.xml and TcPkg
                    bool allowPreReleaseVersion = loadedSysManVersion >= new Version(3, 1, 4025, 12); // 3.1.4025.12 is the first build with support for versions.xml version ordering according to semantic versioning
                    return InitAssemblyDirectoryTcPkg(safetyFolder, requestedVersion, loadedSysManVersion, allowPreReleaseVersion);
                }
            }
            return false;
        }

        /// <summary>
        /// An exact key match wins. Otherwise it takes the highest revision of the same
        /// major.minor.build, and failing that the highest build found at all. For example, for
        /// request 3.1.4022.5 with keys 3.1.4022.2, 3.1.4022.30 and 3.1.4024.0, the window
        /// [3.1.4022.0, 3.1.4023.0) yields 3.1.4022.30.
        /// </summary>
        private bool InitAssemblyDirectoryMsi(string safetyFolder, Version requestedVersion, Version loadedSysManVersion)
        {
            if (_TcAssemblyDirectory != null)
                return true;

            _UsingVersionPrefixedFolder = null;
            _UsingVersionInfo = null;
            _UsingSafetyVersion = null;
            if (_BuildVersions.ContainsKey(requestedVersion))
            {
                _UsingVersionPrefixedFolder = requestedVersion;
            }
            else
            {
                Version min = new Version(requestedVersion.Major, requestedVersion.Minor, requestedVersion.Build, 0);
                Version max = new Version(requestedVersion.Major, requestedVersion.Minor, requestedVersion.Build + 1, 0);
                SortedSet<Version> partialMatches = new SortedSet<Version>(_BuildVersions.Keys.Where(v => (min <= v) && (v < max)));
                _UsingVersionPrefixedFolder = partialMatches.LastOrDefault();

                if (_UsingVersionPrefixedFolder == null)
                    _UsingVersionPrefixedFolder = _BuildVersions.Keys.LastOrDefault();
            }

            // Reached only when no Build_ folder was found at all.
            if (_UsingVersionPrefixedFolder == null)
                return false;

            // Rebuilds the folder name from the chosen key; for example, 3.1.4022.30 gives
            // Build_4022.30.
            string versionPrefix = string.Format("{0}{1}.{2}", VERSION_PREFIX, _UsingVersionPrefixedFolder.Build, _UsingVersionPrefixedFolder.Revision);
            string safetyFolderUsingVersionPrefix = Path.Combine(safetyFolder, versionPrefix);

            // for TcPlcVersion < 3.1.4019.118 aka < GUID_TcSPlcProject_ProjectTemplates_1_1_0_0 && Version.xml is not available
            if (File.Exists(Path.Combine(safetyFolderUsingVersionPrefix, _VsVersionFolder, PROJECT_ASSEMBLY_NAME)))
            {
                _TcAssemblyDirectory = safetyFolderUsingVersionPrefix;

                if (_UsingVersionPrefixedFolder < new Version(3, 1, 4019, 118))
                    _UsingProjectTemplatesVirtualProjectGuid = GuidList.GUID_TcSPlcProject_ProjectTemplates_1_0_0_0;
                else if (new Version(3, 1, 4019, 118) <= _UsingVersionPrefixedFolder && _UsingVersionPrefixedFolder < new Version(3, 1, 4021, 78))
                    _UsingProjectTemplatesVirtualProjectGuid = GuidList.GUID_TcSPlcProject_ProjectTemplates_1_1_0_0;
                else if (new Version(3, 1, 4021, 78) <= _UsingVersionPrefixedFolder && _UsingVersionPrefixedFolder < new Version(3, 1, 4022, 3))
                    _UsingProjectTemplatesVirtualProjectGuid = GuidList.GUID_TcSPlcProject_ProjectTemplates_1_2_0_0;
                else if (new Version(3, 1, 4022, 3) <= _UsingVersionPrefixedFolder) 
                    _UsingProjectTemplatesVirtualProjectGuid = GuidList.GUID_TcSPlcProject_ProjectTemplates_1_3_0_0;
                return true;
            }

            // The indexer cannot miss here because the key came from _BuildVersions. A legacy
            // entry has a null value, so it ends with false.
            string pathVersionInfoXml = Path.Combine(safetyFolderUsingVersionPrefix, VERSIONS_FILE);
            VersionInfo versionInfo = _BuildVersions[_UsingVersionPrefixedFolder];
            // We know that versions.xml has been installed together with TcBase
            if (File.Exists(pathVersionInfoXml) && versionInfo != null)
            {
                _UsingVersionInfo = versionInfo;
                _UsingSafetyVersion = GetMatchingSafetyVersion(versionInfo, loadedSysManVersion);

                if (_UsingSafetyVersion != null)
                {
                    // The lookup cannot miss, since GetMatchingSafetyVersion only returns keys of
                    // _SafetyVersions.
                    ManifestInfo safetyManifest = _SafetyVersions[_UsingSafetyVersion];
                    if (safetyManifest != null)
                    {
                        _TcAssemblyDirectory = safetyManifest.AssembliesDirectory;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the Build_ folder by the reported base version itself, not by requestedVersion,
        /// and uses its Version.xml when one was parsed.
        /// </summary>
        private bool InitAssemblyDirectoryTcPkg(string safetyFolder, Version requestedVersion, Version loadedSysManVersion, bool allowPreReleaseVersion)
        {
            if (_TcAssemblyDirectory != null)
                return true;

            _UsingVersionPrefixedFolder = null;
            _UsingVersionInfo = null;
            _UsingSafetyVersion = null;

            VersionInfo versionInfo = null;
            if (_BuildVersions.ContainsKey(loadedSysManVersion))
            {
                versionInfo = _BuildVersions[loadedSysManVersion];
                if (versionInfo != null)
                    _UsingVersionPrefixedFolder = loadedSysManVersion;
            }

            // If no versions.xml could be found in the same location as TcBaseLib, we expect the new tccom versions (e.g. with IxxxAdapter interfaces)
            if (versionInfo == null)
            {
                // With no matching Version.xml, a built-in VersionInfo is used: default version
                // 1.0.0, and a range built from 1.0.0 as its override.
                var v = new SemanticVersion(1, 0, 0);
                versionInfo = new VersionInfo(v, new SemanticVersionRange(new SemanticVersion(1, 0, 0), null, false, true), allowPreReleaseVersion);
            }

            // Recorded even when no manifest matches, so the selection state reflects the
            // attempted VersionInfo.
            _UsingVersionInfo = versionInfo;
            _UsingSafetyVersion = GetMatchingSafetyVersion(versionInfo, loadedSysManVersion);
            if (_UsingSafetyVersion != null)
            {
                ManifestInfo safetyManifest = _SafetyVersions[_UsingSafetyVersion];
                if (safetyManifest != null)
                {
                    _TcAssemblyDirectory = safetyManifest.AssembliesDirectory;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Registers every Build_&lt;build&gt;.&lt;revision&gt; subfolder as version
        /// 3.1.build.revision. A legacy dll takes precedence over Version.xml, and folders with
        /// neither are skipped. Per-folder errors, such as an unreadable Version.xml, drop only
        /// that folder. A failure to list the root itself propagates out of the constructor.
        /// </summary>
        private void EnumerateBuildVersions()
        {
            _BuildVersions = new SortedDictionary<Version, VersionInfo>();

            // TcPkg: Versions are now lying in the file system based on the current VS version (e.g. ..\Safety\v15\SALDesignerControl.dll)
            if (string.IsNullOrEmpty(_VsVersionFolder))
                _VsVersionFolder = GetVsVersionFolder();
            string safetyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string safetyVsVersionFolder = Path.GetFileName(safetyFolder);
            if (string.Compare(safetyVsVersionFolder, _VsVersionFolder, StringComparison.OrdinalIgnoreCase) == 0)
            {
                safetyFolder = safetyFolder.Substring(0, safetyFolder.Length - safetyVsVersionFolder.Length);
                safetyFolder = safetyFolder.TrimEnd(Path.DirectorySeparatorChar);
            }

            // Only folder names that match fully are used, and both numbers must fit in an int.
            Regex r = new Regex("^Build_(?<Build>[0-9]+).(?<Revision>[0-9]+)$");
            foreach (string safetyItem in Directory.EnumerateDirectories(safetyFolder))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(safetyItem);
                    Match m = r.Match(di.Name);
                    int build, revision;
                    if (m.Success && m.Groups["Build"].Success && m.Groups["Revision"].Success
                        && int.TryParse(m.Groups["Build"].Value, out build) && int.TryParse(m.Groups["Revision"].Value, out revision))
                    {
                        Version version = new Version(3, 1, build, revision);
                        string pathLegacyAssembly = Path.Combine(safetyItem, _VsVersionFolder, PROJECT_ASSEMBLY_NAME);

                        string pathVersionInfoXml = Path.Combine(safetyItem, VERSIONS_FILE);

                        if (File.Exists(pathLegacyAssembly)) // for TcPlcVersion < 3.1.4019.118
                            _BuildVersions[version] = null;
                        else if (File.Exists(pathVersionInfoXml))
                        {
                            VersionInfo safetyVersionInfo = new VersionInfo(pathVersionInfoXml);
                            _BuildVersions[version] = safetyVersionInfo;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Registers each subfolder whose name parses as a semantic version and that contains
        /// Manifest.xml. When a key already exists, the new folder replaces it only if its own
        /// Build part is empty; otherwise the first folder enumerated stays. As with the Build_
        /// scan, per-folder errors are swallowed.
        /// </summary>
        private void EnumerateSafetyVersions()
        {
            _SafetyVersions = new SortedDictionary<SemanticVersion, ManifestInfo>();

            // TcPkg: Versions are now lying in the file system based on the current VS version (e.g. ..\Safety\v15\SALDesignerControl.dll)
            if (string.IsNullOrEmpty(_VsVersionFolder))
                _VsVersionFolder = GetVsVersionFolder();
            string safetyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string safetyVsVersionFolder = Path.GetFileName(safetyFolder);
            if (string.Compare(safetyVsVersionFolder, _VsVersionFolder, StringComparison.OrdinalIgnoreCase) == 0)
            {
                safetyFolder = safetyFolder.Substring(0, safetyFolder.Length - safetyVsVersionFolder.Length);
                safetyFolder = safetyFolder.TrimEnd(Path.DirectorySeparatorChar);
            }

            foreach (string safetyItem in Directory.EnumerateDirectories(safetyFolder))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(safetyItem);
                    SemanticVersion semAssemblyVersion = null;
                    if (SemanticVersion.TryParse(di.Name, out semAssemblyVersion) && semAssemblyVersion != null)
                    {
                        string pathManifest = Path.Combine(safetyItem, MANIFEST_FILE);
                        if (File.Exists(pathManifest))
                        {
                            ManifestInfo info = new ManifestInfo(pathManifest);

                            if (info != null)
                            {
                                if (!_SafetyVersions.ContainsKey(semAssemblyVersion))
                                { // add entry for assembly version found in XML
                                    _SafetyVersions.Add(semAssemblyVersion, info);
                                }
                                else if (string.IsNullOrEmpty(semAssemblyVersion.Build))
                                { // replace entry for assembly version found in directory name by version found in XML
                                    _SafetyVersions.Remove(semAssemblyVersion);
                                    _SafetyVersions.Add(semAssemblyVersion, info);
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns the "base" component version string, or null when DTE, the manager or the call
        /// fails.
        /// </summary>
        private string GetLoadedSysManVersion()
        {
            try
            {
                string version = null;

                DTE2 appDte2 = GetGlobalService(typeof(SDTE)) as DTE2;
                if (appDte2 != null)
                {
                    ITcRemoteManager _Manager = appDte2.GetObject("TcRemoteManager") as ITcRemoteManager;
                    if (_Manager != null)
                        version = _Manager.GetComponentVersion("base");
                }

                return version;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Tries the override range first. Pre-releases are allowed there when the VersionInfo
        /// allows them or when the range pins a single pre-release version. If nothing matches, it
        /// falls back to exactly the default version, which is accepted as a pre-release only if it
        /// is one itself.
        /// </summary>
        private SemanticVersion GetMatchingSafetyVersion(VersionInfo versionInfo, Version loadedSysManVersion)
        {
            SemanticVersion matchingSafetyVersion = null;

            // use version range from "versions_override" section (if present)
            SemanticVersionRange safetyVersionRange = versionInfo.VersionOverride;
            if (safetyVersionRange != null)
            {
                bool allowPreReleases = versionInfo.AllowPreReleaseVersions || (safetyVersionRange.VersionMin == safetyVersionRange.VersionMax && safetyVersionRange.VersionMin.IsPreRelease);
                matchingSafetyVersion = GetMatchingSafetyVersion(safetyVersionRange, allowPreReleases, loadedSysManVersion);
            }

            // fallback to default version range
            if (matchingSafetyVersion == null)
            {
                matchingSafetyVersion = GetMatchingSafetyVersion(new SemanticVersionRange(versionInfo.VersionDefault), versionInfo.VersionDefault.IsPreRelease, loadedSysManVersion);
            }

            return matchingSafetyVersion;
        }

        /// <summary>
        /// A manifest qualifies when it is not a pre-release (unless allowed), lies in the range,
        /// has SysManMinVersion no higher than the reported version (this check is skipped when
        /// that is null), and has the dll in its VS-version subfolder. For example, if 1.1.0 and
        /// 1.2.0 both qualify, 1.2.0 is returned; it returns null when none qualify.
        /// </summary>
        private SemanticVersion GetMatchingSafetyVersion(SemanticVersionRange versionRange, bool allowPreReleases, Version loadedSysManVersion)
        {
            SortedSet<SemanticVersion> matchingSafetyVersions = new SortedSet<SemanticVersion>();
            foreach (SemanticVersion semSafetyVersion in _SafetyVersions.Keys)
            {
                if ((!semSafetyVersion.IsPreRelease || allowPreReleases) && versionRange.Contains(semSafetyVersion))
                {
                    if (loadedSysManVersion == null || _SafetyVersions[semSafetyVersion].SysManMinVersion <= loadedSysManVersion)
                    {
                        string pathTcSplcProjectDll = Path.Combine(_SafetyVersions[semSafetyVersion].AssembliesDirectory, _VsVersionFolder, PROJECT_ASSEMBLY_NAME);
                        bool exists = File.Exists(pathTcSplcProjectDll);
                        if (exists)
                            matchingSafetyVersions.Add(semSafetyVersion);
                    }
                }
            }

            // max => latest
            return matchingSafetyVersions.LastOrDefault();
        }

        #region Datamembers
        /// <summary>
        /// Only the setter takes the lock. Once a version is loaded, setting a different value
        /// makes the next CheckTcVersionLoaded throw.
        /// </summary>
        internal Version TcVersionToUse
        {
            get { return _TcVersionToUse; }
            set { lock (_Lock) { _TcVersionToUse = value; } }
        }
        #endregion
        #region Package Members
        /// <summary>
        /// The dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Closes the inner package, unhooks the resolver, and disposes each placeholder page
            // in its own try so that one failure does not skip the rest. base.Dispose runs even if
            // these steps throw.
            try
            {
                if (_AssemblyPackage != null)
                    _AssemblyPackage.Close();
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;

                if (_dialogPagesNotSupported != null)
                {
                    foreach (DialogPageNotSupported dialogPage in _dialogPagesNotSupported.Values)
                    {
                        if (dialogPage != null)
                        {
                            try
                            {
                                dialogPage.Dispose();
                            }
                            catch { }
                        }
                    }
                    _dialogPagesNotSupported.Clear();
                    _dialogPagesNotSupported = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The inner package is asked only when the base allowed closing with a zero result. Its
        /// int flag 1 means it may close, and the outcome is remembered in _IsClosing.
        /// </summary>
        protected override int QueryClose(out bool canClose)
        {
            int result = base.QueryClose(out canClose);
            if ((result == 0) & canClose && (_AssemblyPackage != null))
            {
                int canclose = 1;
                result = _AssemblyPackage.QueryClose(out canclose);
                if (result == 0)
                {
                    canClose = canclose == 1;
                    _IsClosing = canClose;
                }
            }
            return result;
        }

        /// <summary>
        /// Forwards only when a version is already loaded and does not trigger a load; otherwise it
        /// returns S_FALSE.
        /// </summary>
        int IVsToolWindowFactory.CreateToolWindow(ref Guid rguidPersistenceSlot, uint dwToolWindowId)
        {
            if (_AssemblyPackage != null)
                return ((IVsToolWindowFactory)_AssemblyPackage).CreateToolWindow(ref rguidPersistenceSlot, dwToolWindowId);

            return VSConstants.S_FALSE;
        }

        /// <summary>
        /// Loads the requested version first, so this throws when none was set. An empty guid
        /// returns S_OK without reaching the inner package.
        /// </summary>
        int IVsPackage.CreateTool(ref Guid rguidPersistenceSlot)
        {
            CheckTcVersionLoaded();
            if (rguidPersistenceSlot == System.Guid.Empty)
                return VSConstants.S_OK;
            else
                return _AssemblyPackage.CreateTool(ref rguidPersistenceSlot);
        }

        /// <summary>
        /// Reports not supported until a version is loaded, and never loads one itself.
        /// </summary>
        int IVsPackage.GetAutomationObject(string pszPropName, out object ppDisp)
        {
            if (_AssemblyPackage == null)
            {
                ppDisp = null;
                return unchecked((int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED);
            }
            return _AssemblyPackage.GetAutomationObject(pszPropName, out ppDisp);
        }

        /// <summary>
        /// Resets the base component to default and loads before asking the inner package. Load
        /// errors propagate directly. If the inner package throws, a placeholder page is returned
        /// instead; if that also fails, the original exception is rethrown.
        /// </summary>
        int IVsPackage.GetPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage)
        {
            SetWaitCusor();
            SetTcDefaultVersion();
            this.CheckTcVersionLoaded();
            try
            {
                return _AssemblyPackage.GetPropertyPage(ref rguidPage, ppage);
            }
            catch (Exception ex)
            {
                try
                {
                    int gppp = GetNotSupportedPropertyPage(ref rguidPage, ppage);
                    if (gppp != VSConstants.S_OK)
                    {
                        throw ex;
                    }
                    return gppp;
                }
                catch
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Rejects an empty array and a zombied package. It creates one placeholder page per guid
        /// and reuses it, then fills the first entry with that page's window handle and zeros all
        /// other fields. Any error while doing so returns E_UNEXPECTED.
        /// </summary>
        private int GetNotSupportedPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage)
        {
            if (ppage == null || ppage.Length < 1)
                return VSConstants.E_INVALIDARG;
            if (Zombied)
                return VSConstants.E_UNEXPECTED;

            if (_dialogPagesNotSupported == null)
                _dialogPagesNotSupported = new Dictionary<Guid, DialogPageNotSupported>();
            if (!_dialogPagesNotSupported.ContainsKey(rguidPage))
                _dialogPagesNotSupported.Add(rguidPage, new DialogPageNotSupported(this));
            try
            {
                IWin32Window dialogPage = _dialogPagesNotSupported[rguidPage];
                // dwSize must equal the marshalled struct size for the shell to accept the entry.
                ppage[0].dwSize = (uint)Marshal.SizeOf(typeof(VSPROPSHEETPAGE));
                ppage[0].hwndDlg = dialogPage.Handle;
                ppage[0].dwFlags = 0;
                ppage[0].HINSTANCE = IntPtr.Zero;
                ppage[0].dwTemplateSize = 0;
                ppage[0].pTemplate = IntPtr.Zero;
                ppage[0].pfnDlgProc = IntPtr.Zero;
                ppage[0].lParam = IntPtr.Zero;
                ppage[0].pfnCallback = IntPtr.Zero;
                ppage[0].pcRefParent = IntPtr.Zero;
                ppage[0].dwReserved = 0;
                ppage[0].wTemplateId = 0;
                return VSConstants.S_OK;
            }
            catch
            {
                return VSConstants.E_UNEXPECTED;
            }
        }

        /// <summary>
        /// Like the other forwarders, it returns not supported while no inner package exists.
        /// </summary>
        int IVsPackage.ResetDefaults(uint grfFlags)
        {
            if (_AssemblyPackage == null)
            {
                return unchecked((int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED);
            }
            return _AssemblyPackage.ResetDefaults(grfFlags);
        }

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (_AssemblyPackage == null)
                return unchecked((int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED);
            // The guid is copied so that the inner call receives its own ref; any change the inner
            // package makes to it does not reach the caller.
            Guid cmdGroup = pguidCmdGroup;
            return ((IOleCommandTarget)_AssemblyPackage).Exec(ref cmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if (_AssemblyPackage == null)
                return unchecked((int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED);
            Guid cmdGroup = pguidCmdGroup;
            return ((IOleCommandTarget)_AssemblyPackage).QueryStatus(ref cmdGroup, cCmds, prgCmds, pCmdText);
        }

        #endregion

        #region ITcInternalVersionInfo Members

        /// <summary>
        /// Records the requested version and loads it at once. A second call with different numbers
        /// throws NotSupportedException from CheckTcVersionLoaded.
        /// </summary>
        public void SetVersion(uint major, uint minor, uint build, uint revision)
        {
            this.TcVersionToUse = new Version((int)major, (int)minor, (int)build, (int)revision);
            this.CheckTcVersionLoaded();
        }

        #endregion

        #region ITcNestedProjectTemplate Members

        /// <summary>
        /// Returns the cached guid when it is set. Otherwise it asks the loaded package once per
        /// call, keeps any answer, and returns Guid.Empty on error or when nothing is loaded.
        /// </summary>
        public Guid GetProjectTemplateGuid()
        {
            // if not configured yet, ask the loaded package
            Guid nullGuid = Guid.Empty;
            if (nullGuid.Equals(_UsingProjectTemplatesVirtualProjectGuid))
            {
                try
                {
                    if (_AssemblyPackage != null && _AssemblyPackage is ITcNestedProjectTemplate)
                        _UsingProjectTemplatesVirtualProjectGuid = ((ITcNestedProjectTemplate)_AssemblyPackage).GetProjectTemplateGuid();
                }
                catch (Exception)
                {

                }
            }
            return _UsingProjectTemplatesVirtualProjectGuid;
        }
        #endregion

        #region IVsUserSettings Members

        /// <summary>
        /// Does nothing once closing has begun. Otherwise it loads the version before forwarding.
        /// If the load throws, a warning is written to the settings writer. It returns E_FAIL
        /// unless the inner package handled the export.
        /// </summary>
        int IVsUserSettings.ExportSettings(string pszCategoryGUID, IVsSettingsWriter pSettings)
        {
            if (!_IsClosing)
            {
                try
                {
                    this.CheckTcVersionLoaded();
                    if (IsTcVersionLoaded())
                    {
                        if (_AssemblyPackage is IVsUserSettings)
                            return ((IVsUserSettings)_AssemblyPackage).ExportSettings(pszCategoryGUID, pSettings);
                    }
                    else
                        pSettings.ReportError(Resources.No_Version_set, (uint)__VSSETTINGSERRORTYPES.vsSettingsErrorTypeWarning);
                }
                catch (Exception)
                {
                    pSettings.ReportError(Resources.No_Version_set + " " + Resources.PleaseOpenProjectBeforeExportSettings, (uint)__VSSETTINGSERRORTYPES.vsSettingsErrorTypeWarning);
                }
            }
            return VSConstants.E_FAIL;
        }

        /// <summary>
        /// Unlike export, this does not load a version. It forwards only when one is already
        /// loaded, and otherwise warns and returns E_FAIL.
        /// </summary>
        int IVsUserSettings.ImportSettings(string pszCategoryGUID, IVsSettingsReader pSettings, uint flags, ref int pfRestartRequired)
        {
            if (IsTcVersionLoaded())
            {
                if (_AssemblyPackage is IVsUserSettings)
                    return ((IVsUserSettings)_AssemblyPackage).ImportSettings(pszCategoryGUID, pSettings, flags, ref pfRestartRequired);
            }
            else
                pSettings.ReportError(Resources.No_Version_set, (uint)__VSSETTINGSERRORTYPES.vsSettingsErrorTypeWarning);
            return VSConstants.E_FAIL;
        }

        #endregion

        #region IVsInstalledProduct Members

        int IVsInstalledProduct.IdBmpSplash(out uint pIdBmp)
        {
            // There is no splash bitmap, so the id is zeroed and E_NOTIMPL returned.
            pIdBmp = 0;
            return VSConstants.E_NOTIMPL;
        }

        int IVsInstalledProduct.OfficialName(out string pbstrName)
        {
            pbstrName = Resources.InstalledProduct_OfficialName;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Reports the loaded assembly's version. A single informational version attribute replaces
        /// it, and when that attribute parses as a semantic version its build metadata is dropped,
        /// e.g. "1.2.3-beta+abc" becomes "1.2.3-beta". If nothing is loaded, a not-loaded text is
        /// returned; any exception gives a failure text and E_FAIL.
        /// </summary>
        int IVsInstalledProduct.ProductID(out string pbstrPID)
        {
            try
            {
                Func<Assembly, string> getAssemblyInformationalVersion = (assembly) =>
                {
                    if (assembly == null)
                        return null;

                    string assemblyVersion = assembly.GetName().Version.ToString();
                    var informationalVersionAttributes = assembly.GetCustomAttributes<AssemblyInformationalVersionAttribute>();
                    if (informationalVersionAttributes.Count() == 1)
                    {
                        string informationalVersion = informationalVersionAttributes.First()?.InformationalVersion?.Trim();
                        if (!string.IsNullOrWhiteSpace(informationalVersion))
                        {
                            // With removeSourceHash false, the else branch runs, so the
                            // informational version replaces the assembly version instead of being
                            // combined with it.
                            bool removeSourceHash = false;
                            int removeBuildmetaData = 0;
                            SemanticVersion semInformationalVersion = null;
                            if (removeBuildmetaData == 0 && SemanticVersion.TryParse(informationalVersion, out semInformationalVersion))
                            {
                                semInformationalVersion = new SemanticVersion(semInformationalVersion.Major, semInformationalVersion.Minor, semInformationalVersion.Patch, semInformationalVersion.PreRelease); // clear build metadata
                                informationalVersion = semInformationalVersion.ToString();
                            }
                            if (removeSourceHash)
                            { // clear +{hash} for product catalog
                                if (!assemblyVersion.Equals(informationalVersion))
                                    assemblyVersion = string.Format("{0} [{1}]", informationalVersion, assemblyVersion);
                            }
                            else
                            {
                                assemblyVersion = informationalVersion;
                            }
                        }
                    }
                    return assemblyVersion;
                };

                // The lambda returns null for a null assembly, so before any load the resource
                // text is used.
                pbstrPID = getAssemblyInformationalVersion(_TcAssembly) ?? Resources.InstalledProduct_NotLoadedYet;
                return VSConstants.S_OK;
            }
            catch (Exception )
            {
                pbstrPID = Resources.InstalledProduct_VersionInfoLoadFailure;
                return VSConstants.E_FAIL;
            }
        }

        int IVsInstalledProduct.ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = Resources.InstalledProduct_ProductDetails;
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.IdIcoLogoForAboutbox(out uint pIdIco)
        {
            pIdIco = 400;
            return VSConstants.S_OK;
        }

        #endregion
    }
}
