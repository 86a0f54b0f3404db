// Stand-in for the configuration classes of the managed project framework
// (Microsoft.VisualStudio.Project): ConfigProvider (the configurations of a project, read from the
// Configuration/Platform conditions of the MSBuild file), ProjectConfig and BuildableProjectConfig.
// The shell's build manager drives builds; here the build entry points answer without building.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using MSBuild = Microsoft.Build.Evaluation;

namespace Microsoft.VisualStudio.Project
{
    public class ConfigProvider : IVsCfgProvider2
    {
        private readonly ProjectNode project;
        private readonly Dictionary<string, ProjectConfig> configurationsList = new Dictionary<string, ProjectConfig>();

        public ConfigProvider(ProjectNode manager)
        {
            project = manager;
        }

        public ProjectNode ProjectMgr => project;

        protected virtual ProjectConfig CreateProjectConfiguration(string configName, string platName)
            => new ProjectConfig(project, configName, platName);

        private ProjectConfig GetProjectConfiguration(string configName, string platName)
        {
            string key = configName + "|" + platName;
            if (!configurationsList.TryGetValue(key, out ProjectConfig config))
            {
                config = CreateProjectConfiguration(configName, platName);
                configurationsList[key] = config;
            }
            return config;
        }

        /// <summary>Configuration|Platform pairs named in the conditions of the project file.</summary>
        protected virtual IList<KeyValuePair<string, string>> GetConfigurationPairs()
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            if (project.BuildProject == null) return pairs;
            Regex pattern = new Regex(@"'\$\(Configuration\)\|\$\(Platform\)'\s*==\s*'([^|']*)\|([^']*)'");
            foreach (var group in project.BuildProject.Xml.PropertyGroups)
            {
                Match m = pattern.Match(group.Condition ?? string.Empty);
                if (m.Success) pairs.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
            }
            if (pairs.Count == 0)
            {
                string cfg = project.BuildProject.GetPropertyValue("Configuration");
                string plat = project.BuildProject.GetPropertyValue("Platform");
                pairs.Add(new KeyValuePair<string, string>(string.IsNullOrEmpty(cfg) ? "Debug" : cfg, string.IsNullOrEmpty(plat) ? "AnyCPU" : plat));
            }
            return pairs;
        }

        public virtual int GetCfgs(uint celt, IVsCfg[] a, uint[] actual, uint[] flags)
        {
            IList<KeyValuePair<string, string>> pairs = GetConfigurationPairs();
            if (a == null || celt == 0)
            {
                if (actual != null && actual.Length > 0) actual[0] = (uint)pairs.Count;
                return VSConstants.S_OK;
            }
            uint n = 0;
            foreach (var pair in pairs)
            {
                if (n >= celt) break;
                a[n++] = GetProjectConfiguration(pair.Key, pair.Value);
            }
            if (actual != null && actual.Length > 0) actual[0] = n;
            return VSConstants.S_OK;
        }

        public virtual int GetCfgOfName(string name, string platName, out IVsCfg cfg)
        {
            cfg = GetProjectConfiguration(name, platName);
            return VSConstants.S_OK;
        }

        /// <summary>The values the conditions of the project file give the property named by constant ("Configuration" or "Platform").</summary>
        protected virtual string[] GetPropertiesConditionedOn(string constant)
        {
            List<string> values = null;
            if (project.BuildProject != null)
            {
                project.BuildProject.ReevaluateIfNecessary();
                project.BuildProject.ConditionedProperties.TryGetValue(constant, out values);
            }
            return values == null ? new string[0] : values.ToArray();
        }

        public virtual int GetCfgNames(uint celt, string[] names, uint[] actual)
        {
            List<string> list = new List<string>(GetPropertiesConditionedOn("Configuration"));
            foreach (var pair in GetConfigurationPairs()) if (!list.Contains(pair.Key)) list.Add(pair.Key);
            return Fill(list, celt, names, actual);
        }

        public virtual int GetPlatformNames(uint celt, string[] names, uint[] actual)
        {
            List<string> list = new List<string>(GetPropertiesConditionedOn("Platform"));
            foreach (var pair in GetConfigurationPairs()) if (!list.Contains(pair.Value)) list.Add(pair.Value);
            return Fill(list, celt, names, actual);
        }

        private static int Fill(List<string> list, uint celt, string[] names, uint[] actual)
        {
            if (names == null || celt == 0)
            {
                if (actual != null && actual.Length > 0) actual[0] = (uint)list.Count;
                return VSConstants.S_OK;
            }
            int n = Math.Min((int)celt, list.Count);
            for (int i = 0; i < n; i++) names[i] = list[i];
            if (actual != null && actual.Length > 0) actual[0] = (uint)n;
            return VSConstants.S_OK;
        }

        public virtual int GetCfgProviderProperty(int propid, out object var)
        {
            // Answers false to every property asked, where the framework's provider answers true
            // to those on adding, deleting and renaming configurations and platforms.
            var = false;
            return VSConstants.S_OK;
        }

        public virtual int GetSupportedPlatformNames(uint celt, string[] names, uint[] actual) => GetPlatformNames(celt, names, actual);
        /// <summary>
        /// These edits of configurations and platforms are not carried out here, where the
        /// framework rewrites the project file's property groups.
        /// </summary>
        public virtual int AddCfgsOfCfgName(string name, string cloneName, int fPrivate) => VSConstants.E_NOTIMPL;
        public virtual int DeleteCfgsOfCfgName(string name) => VSConstants.E_NOTIMPL;
        public virtual int RenameCfgsOfCfgName(string old, string newName) => VSConstants.E_NOTIMPL;
        public virtual int AddCfgsOfPlatformName(string platformName, string clonePlatformName) => VSConstants.E_NOTIMPL;
        public virtual int DeleteCfgsOfPlatformName(string platName) => VSConstants.E_NOTIMPL;
        /// <summary>
        /// The sink is not kept, so no configuration events are sent; the framework keeps the sinks
        /// and returns a cookie for each.
        /// </summary>
        public virtual int AdviseCfgProviderEvents(IVsCfgProviderEvents sink, out uint cookie) { cookie = 0; return VSConstants.S_OK; }
        public virtual int UnadviseCfgProviderEvents(uint cookie) => VSConstants.S_OK;
    }

    public class ProjectConfig : IVsCfg, IVsProjectCfg
    {
        private readonly ProjectNode project;
        private BuildableProjectConfig buildableCfg;

        public ProjectConfig(ProjectNode project, string configuration, string platform)
        {
            this.project = project;
            ConfigName = configuration;
            PlatformName = platform;
        }

        public ProjectNode ProjectMgr => project;
        public string ConfigName { get; set; }
        public string PlatformName { get; set; }

        /// <summary>A property value of the project evaluated for this configuration and platform.</summary>
        public virtual string GetConfigurationProperty(string propertyName, bool resetCache)
        {
            // resetCache is ignored: each call evaluates the project file anew in a new project
            // collection, where the framework reuses its cached evaluation unless resetCache asks
            // for another.
            if (project.BuildProject == null) return null;
            var globals = new Dictionary<string, string> { { "Configuration", ConfigName }, { "Platform", PlatformName } };
            MSBuild.Project evaluated = new MSBuild.Project(project.BuildProject.Xml, globals, null, new MSBuild.ProjectCollection());
            return evaluated.GetPropertyValue(propertyName);
        }

        protected virtual BuildableProjectConfig CreateBuildableProjectConfig() => new BuildableProjectConfig(this);

        /// <summary>Sets the project's build project to this configuration and platform before a build or clean.</summary>
        public virtual void PrepareBuild(bool cleanBuild)
        {
            if (project.BuildProject == null) return;
            project.BuildProject.SetGlobalProperty("Configuration", ConfigName);
            project.BuildProject.SetGlobalProperty("Platform", PlatformName);
            project.BuildProject.ReevaluateIfNecessary();
        }

        public virtual int get_DisplayName(out string name)
        {
            name = ConfigName + "|" + PlatformName;
            return VSConstants.S_OK;
        }

        public virtual int get_IsDebugOnly(out int fDebug) { fDebug = 0; return VSConstants.S_OK; }
        public virtual int get_IsReleaseOnly(out int fRelease) { fRelease = 0; return VSConstants.S_OK; }
        /// <summary>
        /// No outputs are listed here, where the framework enumerates the project's output groups.
        /// </summary>
        public virtual int EnumOutputs(out IVsEnumOutputs eo) { eo = null; return VSConstants.E_NOTIMPL; }
        public virtual int get_BuildableProjectCfg(out IVsBuildableProjectCfg pb)
        {
            if (buildableCfg == null) buildableCfg = CreateBuildableProjectConfig();
            pb = buildableCfg;
            return VSConstants.S_OK;
        }
        public virtual int get_CanonicalName(out string name) => get_DisplayName(out name);
        public virtual int get_IsPackaged(out int pkgd) { pkgd = 0; return VSConstants.S_OK; }
        public virtual int get_IsSpecifyingOutputSupported(out int f) { f = 0; return VSConstants.S_OK; }
        public virtual int get_Platform(out Guid platform) { platform = Guid.Empty; return VSConstants.E_NOTIMPL; }
        public virtual int get_ProjectCfgProvider(out IVsProjectCfgProvider p) { p = null; return VSConstants.E_NOTIMPL; }
        public virtual int get_RootURL(out string root) { root = project.ProjectFolder; return VSConstants.S_OK; }
        public virtual int get_TargetCodePage(out uint target) { target = 1252; return VSConstants.S_OK; }
        public virtual int get_UpdateSequenceNumber(ULARGE_INTEGER[] li) => VSConstants.E_NOTIMPL;
        public virtual int OpenOutput(string name, out IVsOutput output) { output = null; return VSConstants.E_NOTIMPL; }
    }

    public class BuildableProjectConfig : IVsBuildableProjectCfg
    {
        private readonly ProjectConfig config;
        private readonly EventSinkCollection callbacks = new EventSinkCollection();

        public BuildableProjectConfig(ProjectConfig config)
        {
            this.config = config;
        }

        protected ProjectConfig Config => config;

        public virtual int AdviseBuildStatusCallback(IVsBuildStatusCallback callback, out uint cookie)
        {
            cookie = callbacks.Add(callback);
            return VSConstants.S_OK;
        }

        public virtual int UnadviseBuildStatusCallback(uint cookie)
        {
            callbacks.RemoveAt(cookie);
            return VSConstants.S_OK;
        }

        public virtual int get_ProjectCfg(out IVsProjectCfg p)
        {
            p = config;
            return VSConstants.S_OK;
        }

        public virtual int QueryStartBuild(uint options, int[] supported, int[] ready) => Answer(supported, ready);
        public virtual int QueryStartClean(uint options, int[] supported, int[] ready) => Answer(supported, ready);
        public virtual int QueryStartUpToDateCheck(uint options, int[] supported, int[] ready) => Answer(supported, ready);

        private static int Answer(int[] supported, int[] ready)
        {
            if (supported != null && supported.Length > 0) supported[0] = 1;
            // Ready is always reported, where the framework answers not ready while a build of the
            // project is in progress.
            if (ready != null && ready.Length > 0) ready[0] = 1;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Always reports done, where the framework reports not done while a build is in progress.
        /// </summary>
        public virtual int QueryStatus(out int done) { done = 1; return VSConstants.S_OK; }
        /// <summary>
        /// No build, clean or check is run and E_NOTIMPL is returned, where the framework runs the
        /// MSBuild targets and reports to the callbacks.
        /// </summary>
        public virtual int StartBuild(IVsOutputWindowPane pane, uint options) => VSConstants.E_NOTIMPL;
        public virtual int StartClean(IVsOutputWindowPane pane, uint options) => VSConstants.E_NOTIMPL;
        public virtual int StartUpToDateCheck(IVsOutputWindowPane pane, uint options) => VSConstants.E_NOTIMPL;
        public virtual int Stop(int fsync) => VSConstants.S_OK;
        public virtual int Wait(uint ms, int fTickWhenMessageQNotEmpty) => VSConstants.E_NOTIMPL;
    }
}
