// Part of the host example (Visual Studio's part at the start): prints what the opened safety
// project loaded, read from the project node as the editor's windows read it (its group folders,
// each group's networks with their blocks and wired links, the GVLs, the alias devices and the
// offline CRC of the target system), and opens its group config, data type and lookup table
// files as the shell does, printing what their doc data hold. The example loads the editor by file name, as Visual Studio
// does, so it reads the editor's objects by member name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace HostExample
{
    internal static class Loaded
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static object Get(object target, string member, params object[] args)
        {
            PropertyInfo property = args.Length == 0 ? target.GetType().GetProperties(Members).FirstOrDefault(p => p.Name == member) : null;
            MethodInfo method = property == null ? target.GetType().GetMethod(member, Members) : null;
            return property != null ? property.GetValue(target) : method != null ? method.Invoke(target, args) : null;
        }

        internal static string Names(object items, Func<object, string> name)
        {
            return string.Join(", ", ((IEnumerable)items).Cast<object>().Select(name));
        }

        public static void Print(object project)
        {
            object language = Get(Get(project, "ApplicationLanguageHandler"), "ApplicationLanguage");
            for (object node = Get(project, "FirstChild"); node != null; node = Get(node, "NextSibling"))
            {
                if (Convert.ToString(Get(node, "Type")) != "TwinSafeGroup")
                    continue;
                string group = (string)Get(node, "Caption");
                object model = Get(language, "GetModelByGroupName", group);
                if (model == null)
                {
                    // A Safety C group holds C sources, not a model.
                    Console.WriteLine("Project: group {0} ({1})", group, language.GetType().Name);
                    continue;
                }
                Console.WriteLine("Project: group {0}, variables {1}", group, Names(Get(model, "Variables"), v => (string)Get(v, "Name")));
                foreach (object network in (IEnumerable)Get(model, "Networks"))
                {
                    IEnumerable blocks = (IEnumerable)Get(network, "FunctionBlocks");
                    Console.WriteLine("Project:   network {0}: {1}", Get(network, "NetworkName"), Names(blocks, b => b.GetType().Name + " " + Get(b, "InstanceName")));
                    foreach (object block in blocks)
                    {
                        foreach (object port in (IEnumerable)Get(block, "OutPorts"))
                        {
                            // The wired links of the domain model, found from their source port.
                            Type wiredLink = port.GetType().Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink", true);
                            foreach (object link in (IEnumerable)wiredLink.GetMethod("GetLinksToTargetFunctionBlockPorts").Invoke(null, new[] { port }))
                            {
                                object target = Get(link, "TargetFunctionBlockPort");
                                Console.WriteLine("Project:     wired {0}.{1} -> {2}.{3}", Get(block, "InstanceName"), Get(port, "PortName"),
                                    Get(Get(target, "FunctionBlockBase"), "InstanceName"), Get(target, "PortName"));
                            }
                        }
                    }
                }
            }
            object gvls = Get(project, "GlobalVariablesDirectory");
            Console.WriteLine("Project: GVLs {0}", Names(Get(gvls, "GlobalVariableLists"), l => "(" + Names(l, v => (string)Get(v, "Name")) + ")"));
            Console.WriteLine("Project: alias devices {0}", Names(Get(Get(project, "AliasDeviceDirectory"), "AliasDevices"),
                d => string.Format("{0} (SdsId {1}, {2})", Get(d, "Name"), Get(d, "SdsId"), Get(Get(d, "Type"), "Type"))));
            object config = Get(Get(project, "TargetSystemHandler"), "ActiveTargetSystemConfig");
            Console.WriteLine("Project: target system {0}, offline CRC {1}", config.GetType().Name, Get(config, "OfflineProjectCRC"));
        }

        /// <summary>
        /// Opens the project's group config, data type and lookup table files as the shell opens a
        /// project item: the editor factory registered for the file's extension (sited by the shell)
        /// makes the doc data, which is registered in the running document table and loads the file; prints what each holds.
        /// </summary>
        public static void OpenDocuments(object project, IEnumerable<IVsEditorFactory> factories, IOleServiceProvider shell, IVsRunningDocumentTable documents)
        {
            var hierarchy = (IVsHierarchy)project;
            object folder;
            ErrorHandler.ThrowOnFailure(hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out folder));
            foreach (IVsEditorFactory factory in factories)
            {
                string extension = factory.GetType().GetField("Extension", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string;
                if (!new[] { ".grp", ".pdts", ".pluts" }.Contains(extension))
                    continue;
                ErrorHandler.ThrowOnFailure(factory.SetSite(shell));
                foreach (string file in Directory.GetFiles((string)folder, "*" + extension, SearchOption.AllDirectories))
                {
                    IntPtr view, data;
                    string caption;
                    Guid commandUi;
                    int flags;
                    uint itemId, cookie;
                    ErrorHandler.ThrowOnFailure(hierarchy.ParseCanonicalName(file, out itemId));
                    ErrorHandler.ThrowOnFailure(factory.CreateEditorInstance(VSConstants.CEF_OPENFILE, file, null, hierarchy, itemId, IntPtr.Zero, out view, out data, out caption, out commandUi, out flags));
                    ErrorHandler.ThrowOnFailure(documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, file, hierarchy, itemId, data, out cookie));
                    object docData = Marshal.GetObjectForIUnknown(data);
                    ErrorHandler.ThrowOnFailure(((IVsPersistDocData)docData).LoadDocData(file));
                    object config = Get(docData, "ProjectDTSConfig");
                    if (config != null)
                        Console.WriteLine("Document: {0} ({1}): base data types {2}; project data types {3}", Path.GetFileName(file), docData.GetType().Name,
                            Names(Get(config, "ProjectBaseDTSList"), t => (string)Get(t, "Name")), ((ICollection)Get(config, "ProjectDTSList")).Count);
                    else if ((config = Get(docData, "ProjectLUTSConfig")) != null)
                        Console.WriteLine("Document: {0} ({1}): lookup tables {2}; CRC mismatch {3}", Path.GetFileName(file), docData.GetType().Name,
                            Names(Get(config, "ProjectLUTS"), t => Get(t, "Name") + "[" + Names(Get(t, "DataElements"), e => Convert.ToString(e)) + "]"), Get(config, "FileCrcMismatch"));
                    else if ((config = Get(docData, "GroupConfig")) != null)
                        Console.WriteLine("Document: {0} ({1}): group ports {2}; CRC mismatch {3}", Path.GetFileName(file), docData.GetType().Name,
                            Names(Get(config, "GroupPortsConfig"), p => (string)Get(p, "GroupPortName")), Get(config, "FileCrcMismatch"));
                }
            }
        }
    }
}
