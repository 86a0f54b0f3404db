// Stands in for Visual Studio (with the automation host) at the start of the editor: it
// answers the services Visual Studio offers every package (SDTE with a Version string, the host's
// remote manager with the base version, the activity log, the editor and project type
// registrations, the proffer service, file change, query edit/save, task list, status bar, the
// extensibility service, the UI shell with the Solution Explorer and printed message boxes, the
// task scheduler, the local registry), lays out what the package reads from Visual Studio's registry (the alias device
// item template folder), creates the package from the install layout beside this program, sites it,
// gives it the host version (which loads the editor, part 013, by file name and sites it) and opens
// a safety project below SAFETY of the host's tree, which nests it through the project factory the
// editor's package proffers. It prints what loaded (groups with their blocks and wired links,
// devices, offline CRC) and what a caller of the automation interface gets for a refused export.
// The project's group config, data type and lookup table files are opened through the editor
// factories the package registered for their extensions, and what their doc data hold is printed.
// Given --new-safety-c, the new-project wizard's generator first writes a Safety C project
// (Wizard.cs), which is opened instead of the example project.
// Then the toolbox is initialized (its UI context set) and the package puts its items into it
// (printed by tab, with the first items' names).
// Each step is printed; where a step fails the program prints where and why it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.Win32;
using TwinCAT.XAE.Automation;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace HostExample
{
    internal static class Program
    {
        /// <summary>The Visual Studio version the DTE reports (folder "v170" of the layout).</summary>
        private const string VsVersion = "17.0";
        /// <summary>The host's base version the remote manager reports (folder "Build_4026.5").</summary>
        private const string BaseVersion = "3.1.4026.5";
        private const string LoaderFile = "FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.dll";
        private const string LoaderType = "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage";
        /// <summary>The registration Guid of the safety project factory, which the editor's package proffers.</summary>
        private static readonly Guid ProjectFactoryGuid = new Guid("7341AC35-8B6F-4394-9326-9DD801D2AD8F");
        /// <summary>
        /// The key below Visual Studio's configuration where the package's registration names the
        /// item template folder of the alias devices (the FSoE device project type, the package).
        /// </summary>
        private const string AliasDeviceTemplateKey = @"Projects\{6a974e40-4af7-4d63-9a6b-32894bc485f2}\AddItemTemplates\TemplateDirs\{9d1c2038-1880-43d6-b49f-db604855f2a9}\1";

        private static int Main(string[] args)
        {
            string safetyFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Safety");
            var services = new Services();
            var sysMan = new Host.SystemManager();
            var log = new ActivityLog();
            var selection = new Host.MonitorSelection(log);
            services.Add(typeof(SDTE), Dte.Create(VsVersion, new RemoteManager(BaseVersion), selection));
            services.Add(typeof(Host.SystemManager), sysMan);
            services.Add(typeof(SVsActivityLog), log);
            services.Add(typeof(SVsShellMonitorSelection), selection);
            var toolbox = new Host.Toolbox();
            services.Add(typeof(System.Drawing.Design.IToolboxService), toolbox);
            var uiContexts = new Host.UIContextManager();
            services.Add(typeof(SVsUIContextManager), uiContexts);
            services.Add(typeof(SVsTaskSchedulerService), new Host.TaskSchedulerService());
            services.Add(typeof(SAsyncServiceProvider), new Host.AsyncServices(services));
            // The settings store the option pages read and write, the profile data manager and the options dialog they ask first.
            services.Add(typeof(Microsoft.Internal.VisualStudio.Shell.Interop.SVsSettingsPersistenceManager), new Host.SettingsStore());
            services.Add(typeof(SVsProfileDataManager), new Host.ProfileDataManager());
            services.Add(typeof(SVsToolsOptions), new Host.ToolsOptions());
            var fileChange = new Host.FileChangeService();
            services.Add(typeof(SVsFileChangeEx), fileChange);
            services.Add(typeof(SVsQueryEditQuerySave), new Host.QueryEditQuerySave());
            services.Add(typeof(SVsTaskList), new Host.TaskList());
            services.Add(typeof(SVsStatusbar), new Host.StatusBar());
            var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable(fileChange);
            services.Add(typeof(SVsRunningDocumentTable), documents);
            var extensibility = new Microsoft.VisualStudio.Project.StandIn.Extensibility();
            services.Add(typeof(EnvDTE.IVsExtensibility), extensibility);
            // Visual Studio's shell (its install folder: this program's) and solution, which the host adds its nested projects to.
            var shell = new Microsoft.VisualStudio.Project.StandIn.Shell();
            shell.SetProperty((int)__VSSPROPID.VSSPROPID_InstallDirectory, AppDomain.CurrentDomain.BaseDirectory);
            services.Add(typeof(SVsShell), shell);
            var solution = new Host.Solution(documents);
            services.Add(typeof(SVsSolution), solution);
            sysMan.Solution = solution;
            var uiShell = new UIShell { Documents = documents };
            services.Add(typeof(SVsUIShell), uiShell);
            var registry = new LocalRegistry(@"Software\Microsoft\VisualStudio\" + VsVersion);
            services.Add(typeof(SLocalRegistry), registry);

            string step = "set the global service provider";
            try
            {
                Console.WriteLine("Host: Visual Studio {0}, base {1}, layout {2}", VsVersion, BaseVersion, safetyFolder);
                // Visual Studio has its global service provider set before any package loads; the
                // setting is the VS Shell library's, and under Mono it already needs WPF: then the
                // example goes on, and the package's first global-service call stops in its own code.
                try
                {
                    ServiceProvider.CreateFromSetSite(services);
                }
                catch (FileNotFoundException ex)
                {
                    Console.WriteLine("Host: the VS Shell library could not set the global service provider ({0})", ex.Message);
                }

                step = "lay out Visual Studio's registry";
                string templates = Directory.CreateDirectory(Path.Combine(safetyFolder, "ItemTemplates")).FullName;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registry.RootOf(__VsLocalRegistryType.RegType_Configuration) + @"\" + AliasDeviceTemplateKey))
                    key.SetValue("TemplatesDir", templates);
                Console.WriteLine("Host: the alias device item templates go to {0}", templates);
                // The host's install holds the ESI files of its EtherCAT devices (the setting TC_ETHERCAT_INFO_DIR).
                if (Environment.GetEnvironmentVariable("TC_ETHERCAT_INFO_DIR") == null)
                    Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", Path.Combine(safetyFolder, "EtherCAT"));

                step = "load the loader package from " + Path.Combine(safetyFolder, "v170", LoaderFile);
                Assembly loader = Assembly.LoadFrom(Path.Combine(safetyFolder, "v170", LoaderFile));

                step = "create the loader package (it reads the install layout)";
                object package = Activator.CreateInstance(loader.GetType(LoaderType, true));
                Console.WriteLine("Host: created {0}", package.GetType().FullName);

                step = "site the loader package";
                ErrorHandler.ThrowOnFailure(((IVsPackage)package).SetSite(services));
                Console.WriteLine("Host: sited the package");

                step = "give the host version (loads the editor from the chosen version folder and sites it)";
                Version v = Version.Parse(BaseVersion);
                ((ITcInternalVersionInfo)package).SetVersion((uint)v.Major, (uint)v.Minor, (uint)v.Build, (uint)v.Revision);
                Console.WriteLine("Host: editor loaded; project template {0}", ((ITcNestedProjectTemplate)package).GetProjectTemplateGuid());

                foreach (object registered in services.Registered<object>())
                    Console.WriteLine("Host: the editor registered {0}", registered.GetType().FullName);

                step = "ask the editor's option pages for their automation objects (as Tools/Options and DTE.Properties do, through the loader)";
                foreach (string page in new[] { "Default Info Data", "Group Diagram Editor", "Safety C", "Alias Devices", "General", "Target System" })
                {
                    object options;
                    ErrorHandler.ThrowOnFailure(((IVsPackage)package).GetAutomationObject("TwinCAT\\TwinSAFE Environment." + page, out options));
                    Console.WriteLine("Host: option page '{0}': {1}", page, options.GetType().FullName);
                }

                step = "ask the editor's command \"verify project\" for its state (as the menus do, through the loader)";
                var verify = new[] { new OLECMD { cmdID = 769 } };
                Guid commandSet = new Guid("671064ea-efc6-41a9-9f05-94bed7cabae0");
                int hr = ((IOleCommandTarget)package).QueryStatus(ref commandSet, 1, verify, IntPtr.Zero);
                Console.WriteLine("Host: command 769 of the editor's command set: hr 0x{0:X8}, state {1}", hr, (OLECMDF)verify[0].cmdf);

                step = "open a safety project below SAFETY, nested through the project factory the editor's package proffers";
                string project = args.Length > 0 ? args[0] : Path.Combine(safetyFolder, "Example", "Example.splcproj");
                if (project == Wizard.NewSafetyCArgument)
                {
                    project = Wizard.NewSafetyCProject(safetyFolder, "SafetyCProject");
                    Console.WriteLine("Wizard: wrote {0} ({1} files)", project, Directory.GetFiles(Path.GetDirectoryName(project), "*", SearchOption.AllDirectories).Length);
                }
                object factory = services.Proffered(ProjectFactoryGuid);
                if (factory == null)
                    throw new InvalidOperationException("the editor proffered no project factory");
                Console.WriteLine("Host: the editor wrote {0} alias device item templates", Directory.GetFiles(templates, "*.sds", SearchOption.AllDirectories).Length);
                // The host's project lies beside the safety project's folder; its I/O tree holds the
                // safety logic's terminal, which the example project's target system names.
                sysMan.ProjectFile = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(project)), "Plant.tsproj");
                var terminal = (Host.TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Term 1 (EL6910)");
                // Its EtherCAT data, as the host reads it from the device: its address (the target's net id, port 1001) and the EL6910's vendor and product code.
                terminal.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + sysMan.TargetNetId + "</AmsNetId><AmsPort>1001</AmsPort></AmsAddress>" +
                    "<Slave><Info><VendorId>2</VendorId><ProductCode>#x1AFE3052</ProductCode></Info></Slave></EtherCAT></TreeItem>");
                object projectDir;
                ErrorHandler.ThrowOnFailure(sysMan.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out projectDir));
                Console.WriteLine("Host: host project folder {0}, terminal {1} (id {2})", projectDir, terminal.Name, terminal.TreeItemId);
                // The x86 hash server the alias device I/Os take their ids from is a COM server its
                // installer registers; COM activation does not exist here, so it is handed to the helper.
                Type helper = factory.GetType().Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.FunctionIdCalculationHelper", true);
                object hashes = helper.GetProperty("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                helper.GetField("mOutOfProcessX86Type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hashes, typeof(Host.X86HashCodeServer));
                helper.GetField("mOutOfProcessX86Object", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hashes, new Host.X86HashCodeServer());
                sysMan.NestedProjectFactory = (itemId, file) => (ITcHierarchyNode)factory.GetType().GetMethod("CreateProject").Invoke(factory, new object[] { sysMan, itemId, file });
                var nested = (Host.TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(Path.GetFileNameWithoutExtension(project), 0, null, project);
                object node = nested.NestedProject;
                if (node == null)
                    throw new InvalidOperationException("the project factory made no project of " + project);
                object name;
                ErrorHandler.ThrowOnFailure(((IVsHierarchy)node).GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_Name, out name));
                Console.WriteLine("Host: opened {0} as project '{1}' ({2})", project, name, node.GetType().FullName);
                uiShell.SolutionExplorer.AddUIHierarchy((IVsUIHierarchy)node, 0);
                ShellSteps.Opened(solution, node, terminal);

                step = "read what the project loaded";
                Loaded.Print(node);

                step = "add alias devices to the group from the package's item templates (new standard variables, Add New Item, import from the I/O tree)";
                AliasDevices.AddFromTemplates(node, sysMan, templates);

                step = "open the project's group config, data type and lookup table files through the editor factories registered for their extensions";
                Loaded.OpenDocuments(node, services.Registered<IVsEditorFactory>(), services, (IVsRunningDocumentTable)services.GetService(typeof(SVsRunningDocumentTable)));

                step = "add a group through the project's AddItem with the add-group .vsz";
                ShellSteps.AddGroup(node, extensibility, safetyFolder);

                step = "nest the software-PLC project, save its lookup table document and change it on disk, then remove the project";
                ShellSteps.SoftwarePlc(sysMan, solution, services, fileChange, safetyFolder);

                step = "export the project in an unknown format through the automation interface";
                ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^" + name);
                var xml = new System.Xml.XmlDocument();
                xml.LoadXml(item.ProduceXml(false));
                System.Xml.XmlNode export = xml.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/Export");
                export["Active"].InnerText = "true";
                export["File"].InnerText = Path.Combine(Path.GetTempPath(), "Example.export");
                export["Format"].InnerText = "NoSuchFormat";
                try
                {
                    item.ConsumeXml(xml.OuterXml);
                    Console.WriteLine("Automation: the export of an unknown format was taken");
                }
                catch (XmlAutomationException ex)
                {
                    Console.WriteLine("Automation: refused at {0}: {1}", ex.XPath, ex.InnerException != null ? ex.InnerException.Message : ex.Message);
                }

                step = "initialize the toolbox (the editor's package puts its items into it)";
                uiContexts.SetUIContextState(VSConstants.UICONTEXT.ToolboxInitialized_guid, true);
                ErrorHandler.ThrowOnFailure(((IVsPackage)package).ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXITEMS));
                Console.WriteLine("Host: the editor's package gave {0} toolbox items", toolbox.GetToolboxItems().Count);
                foreach (string tab in toolbox.CategoryNames)
                {
                    System.Drawing.Design.ToolboxItemCollection onTab = toolbox.GetToolboxItems(tab);
                    Console.WriteLine("  tab \"{0}\" ({1}): {2}", tab, onTab.Count, string.Join(", ", onTab.Cast<System.Drawing.Design.ToolboxItem>().Take(3).Select(i => "\"" + i.DisplayName + "\"")));
                }

                step = "run the safe motion wizard's finish on two drives and an EL6910 of the host's tree (SafeMotion.cs)";
                SafeMotion.Run(node, sysMan);

                if (!File.Exists(Path.Combine(Path.GetDirectoryName(project), "Group1", "Group1.sal")))
                {
                    Console.WriteLine("Host: {0} has no Group1.sal to open (a Safety C group holds C sources): done", Path.GetFileName(project));
                    return 0;
                }
                step = "open the group's .sal through the editor factory the package registered (a double-click), show its window and run the designer's commands";
                Designer.Open(services, package, (IVsHierarchy)node, Path.Combine(Path.GetDirectoryName(project), "Group1", "Group1.sal"), selection);
                return 0;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.WriteLine("Host: stopped where it tried to {0}:", step);
                Console.WriteLine("  {0}: {1}", inner.GetType().FullName, inner.Message);
                if (inner is TypeLoadException || (inner is FileNotFoundException && !Path.IsPathRooted(((FileNotFoundException)inner).FileName ?? string.Empty)) || inner is TypeInitializationException)
                    Console.WriteLine("  (the VS Shell library needs WPF/PresentationFramework, which Mono does not have)");
                Console.WriteLine(inner.StackTrace);
                return 1;
            }
        }
    }

    /// <summary>Visual Studio's service provider: the services by type, and the factories packages register.</summary>
    internal class Services : IOleServiceProvider, System.IServiceProvider, IVsRegisterProjectTypes, IVsRegisterEditors, IProfferService
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly List<object> registered = new List<object>();
        private readonly Dictionary<Guid, IOleServiceProvider> proffered = new Dictionary<Guid, IOleServiceProvider>();

        public Services()
        {
            Add(typeof(SVsRegisterProjectTypes), this);
            Add(typeof(SVsRegisterEditors), this);
            Add(typeof(SProfferService), this);
        }

        public void Add(Type serviceType, object service) { services[serviceType.GUID] = service; }

        public IEnumerable<T> Registered<T>() where T : class { return registered.FindAll(r => r is T).ConvertAll(r => (T)r); }

        /// <summary>The service a package proffered under the Guid, asked of that package as Visual Studio does.</summary>
        public object Proffered(Guid service)
        {
            IOleServiceProvider provider;
            if (!proffered.TryGetValue(service, out provider))
                return null;
            Guid unknown = VSConstants.IID_IUnknown;
            IntPtr pointer;
            ErrorHandler.ThrowOnFailure(provider.QueryService(ref service, ref unknown, out pointer));
            try
            {
                return Marshal.GetObjectForIUnknown(pointer);
            }
            finally
            {
                Marshal.Release(pointer);
            }
        }

        public object GetService(Type serviceType)
        {
            object service;
            return services.TryGetValue(serviceType.GUID, out service) ? service : null;
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service;
            ppvObject = IntPtr.Zero;
            if (!services.TryGetValue(guidService, out service))
            {
                IOleServiceProvider provider;
                return proffered.TryGetValue(guidService, out provider) ? provider.QueryService(ref guidService, ref riid, out ppvObject) : VSConstants.E_NOINTERFACE;
            }
            IntPtr unknown = Marshal.GetIUnknownForObject(service);
            try
            {
                return Marshal.QueryInterface(unknown, ref riid, out ppvObject);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        public int RegisterProjectType(ref Guid rguidProjType, IVsProjectFactory pVsPF, out uint pdwCookie)
        {
            registered.Add(pVsPF);
            pdwCookie = (uint)registered.Count;
            return VSConstants.S_OK;
        }

        public int UnregisterProjectType(uint dwCookie) { return VSConstants.S_OK; }

        public int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
        {
            registered.Add(pVsPF);
            pdwCookie = (uint)registered.Count;
            return VSConstants.S_OK;
        }

        public int UnregisterEditor(uint dwCookie) { return VSConstants.S_OK; }

        public int ProfferService(ref Guid rguidService, IOleServiceProvider psp, out uint pdwCookie)
        {
            proffered[rguidService] = psp;
            pdwCookie = (uint)proffered.Count;
            return VSConstants.S_OK;
        }

        public int RevokeService(uint dwCookie) { return VSConstants.S_OK; }
    }

    /// <summary>The host's remote manager: reports the base version the loader chooses the editor by.</summary>
    internal class RemoteManager : ITcRemoteManager
    {
        private readonly Dictionary<string, string> versions = new Dictionary<string, string>();

        public RemoteManager(string baseVersion) { versions["base"] = baseVersion; }

        public string GetComponentVersion(string bstrComponent)
        {
            string version;
            return versions.TryGetValue(bstrComponent, out version) ? version : null;
        }

        public void SetComponentVersion(string bstrComponent, string bstrVersion) { versions[bstrComponent] = bstrVersion; }
    }

    /// <summary>The DTE's open documents at the start: none (an empty collection).</summary>
    internal class NoDocuments : RealProxy
    {
        public NoDocuments() : base(typeof(Documents)) { }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            switch (call.MethodName)
            {
                case "get_Count":
                    return new ReturnMessage(0, null, 0, call.LogicalCallContext, call);
                case "GetEnumerator":
                    return new ReturnMessage(new Document[0].GetEnumerator(), null, 0, call.LogicalCallContext, call);
                default:
                    return new ReturnMessage(new NotSupportedException("DTE.Documents." + call.MethodName + " is not part of the start"), call);
            }
        }
    }

    /// <summary>The DTE: answers Version, Documents, ActiveDocument (the shown document) and GetObject (the host's named objects); other members are not called at the start.</summary>
    internal class Dte : RealProxy
    {
        private readonly string version;
        private readonly ITcRemoteManager remoteManager;
        private readonly IVsMonitorSelection selection;

        private Dte(string version, ITcRemoteManager remoteManager, IVsMonitorSelection selection) : base(typeof(DTE2))
        {
            this.version = version;
            this.remoteManager = remoteManager;
            this.selection = selection;
        }

        public static DTE2 Create(string version, ITcRemoteManager remoteManager, IVsMonitorSelection selection)
        {
            return (DTE2)new Dte(version, remoteManager, selection).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            switch (call.MethodName)
            {
                case "get_Version":
                    return new ReturnMessage(version, null, 0, call.LogicalCallContext, call);
                case "get_Documents":
                    return new ReturnMessage(new NoDocuments().GetTransparentProxy(), null, 0, call.LogicalCallContext, call);
                case "get_ActiveDocument":
                    return new ReturnMessage(ShownDocument.Active(selection), null, 0, call.LogicalCallContext, call);
                case "GetObject":
                    object named = (string)call.InArgs[0] == "TcRemoteManager" ? remoteManager : null;
                    return new ReturnMessage(named, null, 0, call.LogicalCallContext, call);
                default:
                    return new ReturnMessage(new NotSupportedException("DTE." + call.MethodName + " is not part of the start"), call);
            }
        }
    }
}
