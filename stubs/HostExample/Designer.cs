// Part of the host example (Visual Studio's part): opens a group's .sal in the graphical editor as
// Visual Studio does on a double-click: the .sal editor factory the package registered makes
// the doc view and doc data, the doc data is registered in the running document table, and the
// document's window frame is shown, which makes it the active window and document frame of the
// selection monitor (the package's handlers of that change run; one that throws is logged and the
// shell goes on). It prints the diagram the window holds, then, with the view active, selects the
// group's wired blocks in it and runs Copy through the package's command set, printing what the
// clipboard holds, and asks the package for the state of the designer's commands. Then the user
// renames a block (a store transaction) and saves (SaveDocData); the file change service, told of
// the files, reloads nothing, as the editor's own save is no change on disk; the files are put back.
// Then Group1.sal is changed on disk (a variable renamed) and the file change service told: the
// running document table has the open doc data reload, and the editor's model and diagram show the
// file as it now is; the file is put back and the service told again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using static HostExample.Loaded;

namespace HostExample
{
    internal static class Designer
    {
        /// <summary>The designer's command set and its commands whose state is printed: user FB add, create, extract, update, execution order, references.</summary>
        private static readonly Guid CommandSet = new Guid("671064ea-efc6-41a9-9f05-94bed7cabae0");
        private static readonly uint[] Commands = { 266, 267, 268, 270, 272, 289 };

        public static void Open(Services services, object package, IVsHierarchy project, string sal, Host.MonitorSelection selection)
        {
            uint itemId, cookie;
            int found, flags;
            IntPtr docView, docData;
            string caption;
            Guid commandUi;
            ErrorHandler.ThrowOnFailure(((IVsProject)project).IsDocumentInProject(sal, out found, new VSDOCUMENTPRIORITY[1], out itemId));
            ErrorHandler.ThrowOnFailure(services.Registered<IVsEditorFactory>().First().CreateEditorInstance((uint)__VSCREATEEDITORFLAGS.CEF_OPENFILE, sal, "Design", project, itemId, IntPtr.Zero, out docView, out docData, out caption, out commandUi, out flags));
            var documents = (IVsRunningDocumentTable)services.GetService(typeof(SVsRunningDocumentTable));
            ErrorHandler.ThrowOnFailure(documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, sal, project, itemId, docData, out cookie));
            object view = Marshal.GetObjectForIUnknown(docView), data = Marshal.GetObjectForIUnknown(docData);
            Console.WriteLine("Host: {0} through the editor factory: view {1}, doc data {2}", Path.GetFileName(sal), view.GetType().Name, data.GetType().Name);

            // The shell shows the document's window frame, which activates it.
            ErrorHandler.ThrowOnFailure(new Host.WindowFrame(selection, view, data, sal, caption).Show());
            object window = Get(view, "Window");
            object designer = ((IEnumerable)Get(window, "Controls")).Cast<object>().First(c => c.GetType().GetProperty("Diagram") != null);
            Console.WriteLine("Host: opened {0} in the editor ({1}): {2}; DTE.ActiveDocument {3}", Path.GetFileName(sal), window.GetType().Name,
                Shapes(Get(designer, "Diagram")), ((DTE)services.GetService(typeof(SDTE))).ActiveDocument?.Name);

            // The user selects the wired blocks in the view and copies them (Edit.Copy, routed to the package);
            // with nothing selected, Copy is disabled.
            var target = (IOleCommandTarget)package;
            Guid std97 = VSConstants.GUID_VSStandardCommandSet97;
            var copy = new[] { new OLECMD { cmdID = (uint)VSConstants.VSStd97CmdID.Copy } };
            ErrorHandler.ThrowOnFailure(target.QueryStatus(ref std97, 1, copy, IntPtr.Zero));
            Console.WriteLine("Host: Copy with nothing selected: {0}", (OLECMDF)copy[0].cmdf);
            var blocks = ((IEnumerable)Get(Get(data, "RootElement"), "Networks")).Cast<object>().SelectMany(n => ((IEnumerable)Get(n, "FunctionBlocks")).Cast<object>()).ToArray();
            view.GetType().GetMethod("SelectObjects").Invoke(view, new object[] { (uint)blocks.Length, blocks, 0u });
            ErrorHandler.ThrowOnFailure(target.QueryStatus(ref std97, 1, copy, IntPtr.Zero));
            int hr = target.Exec(ref std97, copy[0].cmdID, 0, IntPtr.Zero, IntPtr.Zero);
            object prototype = System.Windows.Forms.Clipboard.GetDataObject()?.GetData("Microsoft.VisualStudio.Modeling.ElementGroupPrototype");
            Console.WriteLine("Host: Copy of {0} selected blocks ({1}): hr 0x{2:X8}; the clipboard holds {3} root elements, {4} elements, {5} links",
                blocks.Length, (OLECMDF)copy[0].cmdf, hr, Count(prototype, "RootProtoElements"), Count(prototype, "ProtoElements"), Count(prototype, "ProtoLinks"));

            Guid commandSet = CommandSet;
            OLECMD[] states = Commands.Select(id => new OLECMD { cmdID = id }).ToArray();
            ErrorHandler.ThrowOnFailure(target.QueryStatus(ref commandSet, (uint)states.Length, states, IntPtr.Zero));
            Console.WriteLine("Host: designer commands with the view active: {0}", string.Join(", ", states.Select(s => s.cmdID + " " + (OLECMDF)s.cmdf)));

            // The user renames the first block and saves (File.Save: SaveDocData); told of the file, the file change service reloads nothing.
            var fileChange = (Host.FileChangeService)services.GetService(typeof(SVsFileChangeEx));
            var files = new[] { sal, sal + ".diagram" }.ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);
            int reloaded = 0;
            Func<int> dirty = () => { ErrorHandler.ThrowOnFailure(((IVsPersistDocData)data).IsDocDataDirty(out int d)); return d; };
            data.GetType().GetEvent("DocumentReloaded").AddEventHandler(data, (EventHandler)((s, e) => reloaded++));
            try
            {
                object transactions = Get(Get(data, "Store"), "TransactionManager");
                using (var rename = (IDisposable)transactions.GetType().GetMethod("BeginTransaction", new[] { typeof(string) }).Invoke(transactions, new object[] { "Rename" }))
                {
                    blocks[0].GetType().GetProperty("InstanceName").SetValue(blocks[0], "And1Renamed");
                    rename.GetType().GetMethod("Commit").Invoke(rename, null);
                }
                Console.Write("Host: {0} renamed to And1Renamed in a transaction, dirty {1}; ", blocks[0].GetType().Name, dirty());
                hr = ((IVsPersistDocData)data).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out string saved, out int canceled);
                Console.Write("SaveDocData hr 0x{0:X8}, saved {1} (holds And1Renamed: {2}), canceled {3}, dirty {4}; ", hr, Path.GetFileName(saved), File.ReadAllText(sal).Contains("\"And1Renamed\""), canceled, dirty());
                fileChange.CheckFiles();
                Console.WriteLine("file changes checked: reloaded {0} times, dirty {1}", reloaded, dirty());
            }
            finally
            {
                foreach (var file in files)
                    if (file.Value != null) File.WriteAllBytes(file.Key, file.Value); else File.Delete(file.Key);
            }

            // Group1.sal changed on disk (the variable Door renamed), the file change service told: the
            // running document table has the doc data reload (the group's CRC, not updated by the hand edit, no longer
            // matches: a message box); then the file is put back and the service told again.
            byte[] original = File.ReadAllBytes(sal);
            File.WriteAllText(sal, File.ReadAllText(sal).Replace("name=\"Door\"", "name=\"DoorOpen\""));
            fileChange.CheckFiles();
            Console.WriteLine("Host: {0} changed on disk (Door renamed DoorOpen), reloaded: variables {1}; the editor shows {2} (of the reloaded store: {3})", Path.GetFileName(sal), Variables(data),
                Shapes(Get(designer, "Diagram")), Get(Get(designer, "Diagram"), "Store") == Get(data, "Store"));
            File.WriteAllBytes(sal, original);
            fileChange.CheckFiles();
            Console.WriteLine("Host: {0} put back, reloaded: variables {1}", Path.GetFileName(sal), Variables(data));
        }

        /// <summary>The names of the variables of the doc data's model.</summary>
        private static string Variables(object docData)
        {
            return string.Join(", ", ((IEnumerable)Get(Get(docData, "RootElement"), "Variables")).Cast<object>().Select(v => Get(v, "Name")));
        }

        /// <summary>The shapes a shape nests, each by its type and its subject's instance or network name.</summary>
        private static string Shapes(object shape)
        {
            object subject = Get(shape, "ModelElement");
            object name = subject?.GetType().GetProperty("InstanceName")?.GetValue(subject) ?? subject?.GetType().GetProperty("NetworkName")?.GetValue(subject);
            string nested = string.Join(", ", ((IEnumerable)Get(shape, "NestedChildShapes")).Cast<object>().Select(Shapes));
            return shape.GetType().Name + (name != null ? " " + name : "") + (nested.Length > 0 ? " [" + nested + "]" : "");
        }

        private static int Count(object target, string property)
        {
            return target == null ? 0 : ((ICollection)Get(target, property)).Count;
        }
    }

    /// <summary>A document of the DTE (DTE.ActiveDocument): its file's full path and name; one object per file.</summary>
    internal class ShownDocument : RealProxy
    {
        private static readonly Dictionary<string, Document> Shown = new Dictionary<string, Document>(StringComparer.OrdinalIgnoreCase);
        private readonly string fullName;

        private ShownDocument(string fullName) : base(typeof(Document)) { this.fullName = fullName; }

        /// <summary>The document of the active document frame of the selection monitor; null when none is active.</summary>
        public static Document Active(IVsMonitorSelection selection)
        {
            object frame, moniker = null;
            ErrorHandler.ThrowOnFailure(selection.GetCurrentElementValue((uint)VSConstants.VSSELELEMID.SEID_DocumentFrame, out frame));
            if (frame == null || ErrorHandler.Failed(((IVsWindowFrame)frame).GetProperty((int)__VSFPROPID.VSFPROPID_pszMkDocument, out moniker)))
                return null;
            Document document;
            if (!Shown.TryGetValue((string)moniker, out document))
                Shown[(string)moniker] = document = (Document)new ShownDocument((string)moniker).GetTransparentProxy();
            return document;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            switch (call.MethodName)
            {
                case "get_FullName":
                    return new ReturnMessage(fullName, null, 0, call.LogicalCallContext, call);
                case "get_Name":
                    return new ReturnMessage(Path.GetFileName(fullName), null, 0, call.LogicalCallContext, call);
                default:
                    return new ReturnMessage(new NotSupportedException("Document." + call.MethodName + " is not part of the start"), call);
            }
        }
    }
}
