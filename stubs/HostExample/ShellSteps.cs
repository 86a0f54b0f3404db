// Part of the host example: the steps that go through Visual Studio's shell (SVsShell: its
// install folder), solution (SVsSolution) and document services as the user's actions reach
// them. After the host nested a project, it prints what the package's solution listener did on
// the solution's OnAfterOpenProject (the initial process image update on the host's terminal,
// the online CRC fetch). It adds a group to the project through the project's
// AddItem with the add-group .vsz, whose wizard (part 015, from the layout's Wizards folder) is
// registered with the extensibility service as its COM registration registers it, and deletes it
// again through the project's delete handler, so that the next start finds the project as it was. In the
// software-PLC project it edits the lookup table file's open doc data, saves it through
// SaveDocData (the UI shell saves through its IPersistFileFormat) and reads the file back; then
// changes the file by hand: the file change service tells the running document table, which has
// the doc data reload. Last the host removes that project: the solution's closing events; then
// WinForms messages are pumped for 1.5 s, and the message boxes shown meanwhile and the project's
// documents the running document table still holds are counted. The software-PLC project is the
// new-project wizard's (Wizard.cs), written anew at each run.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using static HostExample.Loaded;

namespace HostExample
{
    internal static class ShellSteps
    {
        /// <summary>Prints what the solution's listeners did when the host opened (nested) the project.</summary>
        public static void Opened(Host.Solution solution, object project, Host.TreeItem terminal)
        {
            Console.WriteLine("Solution: {0} open; the package's listeners heard '{1}' open", string.Join(", ", solution.Projects.Select(p => Get(p, "Caption"))), Get(project, "Caption"));
            foreach (Exception failure in solution.SinkFailures)
                Console.WriteLine("Solution: a listener failed: {0}: {1}", failure.GetType().Name, failure.Message);
            solution.SinkFailures.Clear();
            if (terminal != null && terminal.ModuleInstanceXml != null)
            {
                var image = new XmlDocument();
                image.LoadXml(terminal.ModuleInstanceXml);
                Console.WriteLine("Solution: initial process image update: {0} holds {1}", terminal.Name, Names(image.SelectNodes("/TcModuleInstance/Module/DataAreas/DataArea"),
                    a => ((XmlNode)a).SelectSingleNode("Name").InnerText + " (" + Names(((XmlNode)a).SelectNodes("Symbol/Name"), s => ((XmlNode)s).InnerText) + ")"));
            }
            else
                Console.WriteLine("Solution: initial process image update: no process image on {0}", terminal != null ? terminal.Name : "the host");
            object config = Get(Get(project, "TargetSystemHandler"), "StoredTargetSystemConfig");
            int crc = Convert.ToInt32(Get(config, "OnlineProjectCRC"));
            Console.WriteLine("Solution: online project CRC: {0}", crc == -40000 ? "unavailable (-40000)" : crc.ToString());
        }

        /// <summary>Adds a group to the project as the Add Item dialog does with the add-group .vsz (the first free name GroupN), then deletes it again.</summary>
        public static void AddGroup(object project, Microsoft.VisualStudio.Project.StandIn.Extensibility extensibility, string safetyFolder)
        {
            string wizards = Path.Combine(safetyFolder, "Wizards");
            extensibility.Register(Assembly.LoadFrom(Path.Combine(wizards, "TcTwinSafeGroupWizard.dll")).GetType("TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass", true));
            // The .vsz as the setup writes it: the wizard's ProgID, then target, language and generator config of each kind of group.
            string vsz = Path.Combine(wizards, "TwinSafeGroup.vsz");
            File.WriteAllText(vsz, "VSWIZARD 7.0\nWizard=TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass\n" +
                "Param=HSafetyPLC\nParam=GraphicalEditor\nParam=" + Path.Combine(wizards, "TcTwinSafeGroupWizard", "GraphicalEditor.xml") + "\n" +
                "Param=TSafetyPLC\nParam=SafetyC\nParam=" + Path.Combine(wizards, "TcTwinSafeGroupWizard", "SafetyC.xml") + "\n");
            string folder = (string)Get(project, "ProjectFolder");
            int number = 2;
            while (Directory.Exists(Path.Combine(folder, "Group" + number)))
                number++;
            string group = "Group" + number;
            var result = new VSADDRESULT[1];
            int hr = ((IVsProject)project).AddItem(VSConstants.VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD, group, 1, new[] { vsz }, IntPtr.Zero, result);
            // A graphical project's language holds the group's model; a Safety C group is C sources.
            object language = Get(Get(project, "ApplicationLanguageHandler"), "ApplicationLanguage");
            MethodInfo modelByName = language.GetType().GetMethod("GetModelByGroupName");
            object model = modelByName?.Invoke(language, new object[] { group });
            var groups = new System.Collections.Generic.List<string>();
            object added = null;
            for (object node = Get(project, "FirstChild"); node != null; node = Get(node, "NextSibling"))
                if (Convert.ToString(Get(node, "Type")) == "TwinSafeGroup")
                {
                    groups.Add((string)Get(node, "Caption"));
                    if ((string)Get(node, "Caption") == group)
                        added = node;
                }
            Console.WriteLine("Host: added {0} through AddItem with {1}: hr 0x{2:X8}, {3}; groups {4}; {0}'s {5}", group, Path.GetFileName(vsz), hr, result[0],
                string.Join(", ", groups), modelByName == null ? "C sources" : model == null ? "model not loaded" : "model loaded, networks: " + (((ICollection)Get(model, "Networks")).Count == 0 ? "none" : Names(Get(model, "Networks"), n => (string)Get(n, "NetworkName"))));
            // The user deletes the group again (its node's Delete), so that the next start finds the example project as it was.
            if (added != null)
                ErrorHandler.ThrowOnFailure(((IVsHierarchyDeleteHandler)project).DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage, (uint)Get(added, "ID")));
        }

        /// <summary>
        /// The host nests the software-PLC project (the new-project wizard's Safety C project, written
        /// at run time, with the data type and lookup table files its first open adds; the lookup
        /// tables Ramp and Steps written by the project's own writer), whose group config, data type
        /// and lookup table files are opened; its lookup table document is edited, saved and changed
        /// on disk; then the host removes the project, and WinForms messages are pumped.
        /// </summary>
        public static void SoftwarePlc(Host.SystemManager sysMan, Host.Solution solution, Services services, Host.FileChangeService fileChange, string safetyFolder)
        {
            string projectFile = Wizard.NewSafetyCProject(safetyFolder, "SoftwarePlc");
            object project = ((Host.TreeItem)sysMan.LookupTreeItem("TISC").CreateChild("SoftwarePlc", 0, null, projectFile)).NestedProject;
            Opened(solution, project, null);
            string file = WriteLookUpTables(project);
            var documents = (IVsRunningDocumentTable)services.GetService(typeof(SVsRunningDocumentTable));
            Loaded.OpenDocuments(project, services.Registered<IVsEditorFactory>(), services, documents);
            SaveAndReload(project, documents, fileChange, file);
            sysMan.LookupTreeItem("TISC").DeleteChild("SoftwarePlc");
            Console.WriteLine("Solution: the host removed 'SoftwarePlc': closing events told, project closed {0}; open {1}", Get(project, "IsClosed"),
                string.Join(", ", solution.Projects.Select(p => Get(p, "Caption"))));
            // The host's UI goes on: WinForms messages pumped for 1.5 s (the timers of file watchers tick).
            var shell = (UIShell)services.GetService(typeof(SVsUIShell));
            int boxes = shell.MessageBoxes;
            for (DateTime end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; System.Threading.Thread.Sleep(50))
                System.Windows.Forms.Application.DoEvents();
            int open = 0;
            foreach (string f in Directory.GetFiles(Path.GetDirectoryName(projectFile), "*", SearchOption.AllDirectories))
                if (documents.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, f, out _, out _, out IntPtr data, out _) == VSConstants.S_OK)
                {
                    open++;
                    if (data != IntPtr.Zero) Marshal.Release(data);
                }
            Console.WriteLine("Solution: 1.5 s of WinForms messages later: {0} message box(es); the running document table holds {1} of SoftwarePlc's documents", shell.MessageBoxes - boxes, open);
        }

        /// <summary>
        /// Writes the lookup tables Ramp (REAL: 0, 2.5, 5) and Steps (10, 20) over the empty lookup
        /// table file the project's first open added, through the project's lookup table writer
        /// (ProjectLUTSConfig.CreateTemplate), and has the project's handler read it again; returns the file.
        /// </summary>
        private static string WriteLookUpTables(object project)
        {
            Type type = project.GetType().Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ProjectLUTSConfig", true);
            object config = Activator.CreateInstance(type);
            PropertyInfo tables = type.GetProperty("ProjectLUTS");
            tables.SetValue(config, Activator.CreateInstance(tables.PropertyType));
            Type tableType = tables.PropertyType.GetGenericArguments()[0];
            foreach (var lut in new[] { ("Ramp", "18071995-0000-0000-0000-00000000000d", new object[] { "0", "2.5", "5" }), ("Steps", "18071995-0000-0000-0000-000000000009", new object[] { "10", "20" }) })
            {
                object table = Activator.CreateInstance(tableType);
                tableType.GetProperty("Name").SetValue(table, lut.Item1);
                tableType.GetProperty("LUTID").SetValue(table, (uint)((IList)tables.GetValue(config)).Count + 1);
                tableType.GetProperty("NumberOfElemsDim1").SetValue(table, (uint)lut.Item3.Length);
                tableType.GetProperty("DataTypeGuid").SetValue(table, new Guid(lut.Item2));
                tableType.GetProperty("DataElements").SetValue(table, lut.Item3.ToList());
                ((IList)tables.GetValue(config)).Add(table);
            }
            var args = new object[] { (string)Get(project, "ProjectFolder"), null };
            ErrorHandler.ThrowOnFailure((int)type.GetMethod("CreateTemplate").Invoke(config, args));
            object handler = Get(project, "ProjectLUTSConfigHandler");
            handler.GetType().GetMethod("Initialize").Invoke(handler, null);
            return (string)args[1];
        }

        /// <summary>
        /// The open lookup table document of the project edited, saved through SaveDocData and read
        /// back from its file; then the file changed by hand, the file change service told.
        /// </summary>
        private static void SaveAndReload(object project, IVsRunningDocumentTable documents, Host.FileChangeService fileChange, string file)
        {
            IntPtr data;
            ErrorHandler.ThrowOnFailure(documents.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, file, out _, out _, out data, out _));
            object docData = Marshal.GetObjectForIUnknown(data);
            Marshal.Release(data);
            Func<object, string> tables = config => Names(Get(config, "ProjectLUTS"), t => Get(t, "Name") + "[" + Names(Get(t, "DataElements"), e => Convert.ToString(e)) + "]");

            // The editor's view changes an element and reports the change to its doc data.
            object table = ((IEnumerable)Get(Get(docData, "ProjectLUTSConfig"), "ProjectLUTS")).Cast<object>().First();
            ((IList)Get(table, "DataElements"))[1] = "3";
            docData.GetType().GetMethod("OnChanged").Invoke(docData, null);
            Console.WriteLine("Document: {0} edited ({1}), dirty {2}", Path.GetFileName(file), tables(Get(docData, "ProjectLUTSConfig")), Get(docData, "IsDirty"));
            int hr = ((IVsPersistDocData)docData).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out string saved, out int canceled);
            Console.WriteLine("Document: SaveDocData hr 0x{0:X8}, saved as {1}, canceled {2}, dirty {3}", hr, Path.GetFileName(saved), canceled, Get(docData, "IsDirty"));

            // Read back from the file, as the lookup table configuration loads it.
            Type type = Get(docData, "ProjectLUTSConfig").GetType();
            var xml = new XmlDocument();
            xml.Load(file);
            var core = new object[] { xml, null };
            type.GetMethod("TryLoadCoreSettings").Invoke(null, core);
            object read = Activator.CreateInstance(type);
            type.GetMethod("Load").Invoke(read, new[] { core[1], xml, null });
            Console.WriteLine("Document: {0} read back: lookup tables {1}; CRC mismatch {2}", Path.GetFileName(file), tables(read), Get(read, "FileCrcMismatch"));

            // Changed by hand while open: the file change service tells the running document table.
            xml.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem")[1].InnerText = "4";
            xml.Save(file);
            fileChange.CheckFiles();
            Console.WriteLine("Document: {0} changed on disk, reloaded: lookup tables {1}; CRC mismatch {2}", Path.GetFileName(file), tables(Get(docData, "ProjectLUTSConfig")),
                Get(Get(docData, "ProjectLUTSConfig"), "FileCrcMismatch"));
        }
    }
}
