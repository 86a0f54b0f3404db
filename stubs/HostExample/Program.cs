// Stands in for Visual Studio (with the automation host) at the start of the editor (J01): it
// answers the services the loader package of part 012 asks for (SDTE with a Version string and
// the host's remote manager with the base version), creates the package from the install layout
// beside this program, sites it, gives it the host version (which loads the editor, part 013, by
// file name and sites it) and asks it to open a safety project. Each step is printed; where a step
// fails the program prints where and why it stops (the VS Shell library needs WPF, which Mono
// does not have).
using System;
using System.Collections.Generic;
using System.IO;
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

        private static int Main(string[] args)
        {
            string safetyFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Safety");
            var services = new Services();
            services.Add(typeof(SDTE), Dte.Create(VsVersion, new RemoteManager(BaseVersion)));
            services.Add(typeof(Host.SystemManager), new Host.SystemManager());
            services.Add(typeof(SVsActivityLog), new ActivityLog());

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

                step = "open a safety project through the package's project factory";
                string project = args.Length > 0 ? args[0] : Path.Combine(safetyFolder, "Example", "Example.splcproj");
                var factory = services.Registered<IVsProjectFactory>();
                if (factory == null)
                    throw new InvalidOperationException("the editor registered no project factory");
                IntPtr hierarchy;
                int canceled;
                Guid iid = typeof(IVsHierarchy).GUID;
                ErrorHandler.ThrowOnFailure(factory.CreateProject(project, null, null, (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out hierarchy, out canceled));
                Console.WriteLine("Host: opened {0}", project);
                return 0;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.WriteLine("Host: stopped where it tried to {0}:", step);
                Console.WriteLine("  {0}: {1}", inner.GetType().FullName, inner.Message);
                if (inner is TypeLoadException || inner is FileNotFoundException || inner is TypeInitializationException)
                    Console.WriteLine("  (the VS Shell library needs WPF/PresentationFramework, which Mono does not have)");
                Console.WriteLine(inner.StackTrace);
                return 1;
            }
        }
    }

    /// <summary>Visual Studio's service provider: the services by type, and the factories packages register.</summary>
    internal class Services : IOleServiceProvider, System.IServiceProvider, IVsRegisterProjectTypes, IVsRegisterEditors
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly List<object> registered = new List<object>();

        public Services()
        {
            Add(typeof(SVsRegisterProjectTypes), this);
            Add(typeof(SVsRegisterEditors), this);
        }

        public void Add(Type serviceType, object service) { services[serviceType.GUID] = service; }

        public T Registered<T>() where T : class { return registered.Find(r => r is T) as T; }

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
                return VSConstants.E_NOINTERFACE;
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

    /// <summary>The DTE: answers Version and GetObject (the host's named objects); other members are not called at the start.</summary>
    internal class Dte : RealProxy
    {
        private readonly string version;
        private readonly ITcRemoteManager remoteManager;

        private Dte(string version, ITcRemoteManager remoteManager) : base(typeof(DTE2))
        {
            this.version = version;
            this.remoteManager = remoteManager;
        }

        public static DTE2 Create(string version, ITcRemoteManager remoteManager)
        {
            return (DTE2)new Dte(version, remoteManager).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            switch (call.MethodName)
            {
                case "get_Version":
                    return new ReturnMessage(version, null, 0, call.LogicalCallContext, call);
                case "GetObject":
                    object named = (string)call.InArgs[0] == "TcRemoteManager" ? remoteManager : null;
                    return new ReturnMessage(named, null, 0, call.LogicalCallContext, call);
                default:
                    return new ReturnMessage(new NotSupportedException("DTE." + call.MethodName + " is not part of the start"), call);
            }
        }
    }
}
