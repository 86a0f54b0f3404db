/*
 * Tests the .sal editor factory end to end. Each test first builds an application through the
 * command line (block And1 in network Net1, with diagram rules on) and saves it with its diagram
 * into a per-test temp folder. It then opens the saved file the way the shell does: CreateDocData
 * plus LoadDocData, CreateEditor plus Load, or CreateEditorInstance. Shell acts as both service
 * provider and selection service. Setting its Document is what makes the designer's commands see a
 * current document, so tests set it before they expect commands to be enabled or to run.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Tests.Sal;
using Xunit;

namespace Tests.Editor013
{
    // The editor factory's doc data loads a .sal and its diagram from disk as the shell loads
    // it (IVsPersistDocData.LoadDocData). The designer's command set runs a command line on the
    // application of the current document. The shell's selection here names the document without a view.
    [Collection("Sal store")]
    public class EditorDocumentTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens. xUnit creates a new class instance
        /// for each test, so each test writes into a folder of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));

        public EditorDocumentTests() { Directory.CreateDirectory(this.dir); }

        /// <summary>
        /// The recursive delete also removes the saved model and diagram files and any other files
        /// a test wrote there.
        /// </summary>
        public void Dispose() { Directory.Delete(this.dir, true); }

        // The shell's part: the menu command service and the current document.
        internal sealed class Shell : IServiceProvider, IMonitorSelectionService
        {
            /// <summary>
            /// The command service is given this Shell as its service provider, so services it asks
            /// for are answered by GetService below.
            /// </summary>
            public readonly MenuCommandService Menus;
            /// <summary>
            /// Null until a test assigns it; CurrentDocument returns this field, and the command
            /// set decides command status and the command line's target from it.
            /// </summary>
            public ModelingDocData Document;
            public Shell() { this.Menus = new MenuCommandService(this); }
            /// <summary>
            /// Only the selection service (this object) and the menu command service are answered;
            /// any other type yields null.
            /// </summary>
            public object GetService(Type type) { return type == typeof(IMonitorSelectionService) ? this : type == typeof(IMenuCommandService) ? (object)this.Menus : null; }
            public object CurrentWindow { get { return null; } }
            public object CurrentDocument { get { return this.Document; } }
            /// <summary>
            /// No view is ever current here, so commands see only a document, never a view.
            /// </summary>
            public object CurrentDocumentView { get { return null; } }
            public ICollection CurrentSelection { get { return new object[0]; } }
            public event EventHandler<MonitorSelectionEventArgs> DocumentWindowChanged;
            public event EventHandler<MonitorSelectionEventArgs> WindowChanged;
            public event EventHandler<MonitorSelectionEventArgs> SelectionChanged;
        }

        // An application with block And1 in network Net1, saved with its diagram.
        private string SaveApplication(out RectangleD bounds, string name)
        {
            // The name chooses the extension, and with it the kind of file: "App.sal", "View.sal"
            // or "Lib.ufb".
            string model = Path.Combine(this.dir, name);
            SafetyApplication app;
            Network network;
            // The third argument creates the diagram and turns the diagram rules on, so the block
            // added next gets a shape whose bounds can be read.
            CommandLineHandler handler = CommandLineTests.NewHandler(out app, out network, true);
            Assert.True(handler.Execute("safeAnd And1 Net1"));
            // The shape's bounds are captured before saving; the tests compare them after
            // reopening to show the diagram came back unchanged.
            bounds = PresentationViewsSubject.GetPresentation(network.FunctionBlocks.Single()).OfType<NodeShape>().Single().AbsoluteBounds;
            SafetyApplicationLanguageDiagram diagram = app.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().Single();
            SerializationResult saved = new SerializationResult();
            // The diagram goes next to the model as the model path plus ".diagram", for example
            // App.sal.diagram, written in UTF-8.
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, app, model, diagram, model + ".diagram", Encoding.UTF8, false);
            // On a failed save, the assertion message joins every serialization message with "; "
            // so the cause is visible.
            Assert.False(saved.Failed, string.Join("; ", saved.Select(m => m.Message)));
            return model;
        }

        private ModelingDocData Open(Shell shell, out RectangleD bounds, string name = "App.sal")
        {
            string model = SaveApplication(out bounds, name);
            SafetyApplicationLanguageEditorFactory factory = new SafetyApplicationLanguageEditorFactory(shell);
            Guid primary = VSConstants.LOGVIEWID_Primary;
            string physicalView;
            // The primary logical view must map successfully before any doc data is created.
            Assert.Equal(VSConstants.S_OK, ((IVsEditorFactory)factory).MapLogicalView(ref primary, out physicalView));
            // CreateDocData only makes the object; nothing is read until LoadDocData, and until
            // then the root stays null (compare the broken-file test).
            ModelingDocData docData = factory.CreateDocData(model, null, VSConstants.VSITEMID_NIL);
            Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(model));
            return docData;
        }

        [Fact]
        public void EditorFactoryDocDataLoadsApplicationAndDiagram()
        {
            RectangleD bounds;
            ModelingDocData docData = Open(new Shell(), out bounds);

            SafetyApplication app = Assert.IsType<SafetyApplication>(docData.RootElement);
            FunctionBlockBase block = app.Networks.Single(n => n.NetworkName == "Net1").FunctionBlocks.Single();
            Assert.Equal("And1", block.InstanceName);
            Assert.NotEmpty(block.InPorts);
            NodeShape shape = PresentationViewsSubject.GetPresentation(block).OfType<NodeShape>().Single();
            // Equal bounds show that the shape's position and size were read from the saved
            // diagram.
            Assert.Equal(bounds, shape.AbsoluteBounds);
            int dirty;
            // A freshly loaded document must report clean: IsDirty writes 0.
            Assert.Equal(VSConstants.S_OK, docData.IsDirty(out dirty));
            Assert.Equal(0, dirty);
            // An application file opens editable, unlike the .ufb opened outside a project further
            // down.
            Assert.True(((SafetyApplicationLanguageDocData)docData).CanEdit);
        }

        // The factory makes the diagram view over the loaded doc data (as the shell's
        // CreateEditorInstance does); loaded, it shows the document's diagram in its window.
        [Fact]
        public void EditorFactoryMakesViewShowingDiagram()
        {
            RectangleD bounds;
            string model = SaveApplication(out bounds, "View.sal");
            string caption;
            // With no existing doc data passed in, the factory creates its own; the file is read
            // only when Load runs.
            ModelingDocView view = new SafetyApplicationLanguageEditorFactory(new Shell()).CreateEditor(model, null, VSConstants.VSITEMID_NIL, null, "Design", out caption);

            Assert.True(view.Load());
            SafetyApplicationLanguageDocView diagramView = Assert.IsType<SafetyApplicationLanguageDocView>(view);
            Assert.Same(view.DocData.Store, diagramView.Diagram.Store);
            FunctionBlockBase block = ((SafetyApplication)view.DocData.RootElement).Networks.Single().FunctionBlocks.Single();
            // Only the shape on the view's own diagram is compared.
            Assert.Equal(bounds, PresentationViewsSubject.GetPresentation(block).OfType<NodeShape>().Single(s => s.Diagram == diagramView.Diagram).AbsoluteBounds);
            CustomDocView window = Assert.IsType<CustomDocView>(view.Window);
            // The designer control must be hosted among the window's controls for the diagram to
            // be shown.
            Assert.Contains(diagramView.CurrentDesigner, window.Controls.Cast<System.Windows.Forms.Control>());
        }

        // The shell opens a .sal through the editor factory (CreateEditorInstance): the view over
        // the loaded doc data; the view becomes the current one when the shell shows its window frame,
        // and then the designer's execution-order and references commands are enabled.
        [Fact]
        public void EditorFactoryOpensViewThatItsShownWindowActivates()
        {
            RectangleD bounds;
            string model = SaveApplication(out bounds, "Open.sal");
            var services = new ServiceContainer();
            // The environment's selection monitor is registered under its service type, and
            // MonitorSelectionService reads from it through the same container.
            var shell = new Host.MonitorSelection();
            services.AddService(typeof(SVsShellMonitorSelection), shell);
            var monitor = new MonitorSelectionService(services);
            services.AddService(typeof(IMonitorSelectionService), monitor);
            var menus = new MenuCommandService(services);
            services.AddService(typeof(IMenuCommandService), menus);
            // The command set registers its commands in the menu service before the editor exists,
            // so their status can be checked before and after the window is shown.
            new SafetyApplicationLanguageCommandSet(services).Initialize();
            IntPtr view, data;
            string caption;
            Guid commandUi;
            int flags;

            // CEF_OPENFILE with IntPtr.Zero for the existing doc data makes the factory create and
            // load the doc data itself; view and data come back as IUnknown pointers.
            Assert.Equal(VSConstants.S_OK, ((IVsEditorFactory)new SafetyApplicationLanguageEditorFactory(services)).CreateEditorInstance(VSConstants.CEF_OPENFILE, model, "Design", null, VSConstants.VSITEMID_NIL, IntPtr.Zero, out view, out data, out caption, out commandUi, out flags));
            // GetObjectForIUnknown turns the returned pointers back into the managed view and doc
            // data.
            var docView = Assert.IsType<SafetyApplicationLanguageDocView>(Marshal.GetObjectForIUnknown(view));
            var docData = Assert.IsType<SafetyApplicationLanguageDocData>(Marshal.GetObjectForIUnknown(data));
            Assert.Same(docData, docView.DocData);
            Assert.Equal("And1", ((SafetyApplication)docData.RootElement).Networks.Single().FunctionBlocks.Single().InstanceName);
            Assert.Same(docData.Store, docView.Diagram.Store);
            var order = (OleMenuCommand)menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.ChangeExecutionOrderFBsCmdId);
            var references = (OleMenuCommand)menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.ShowReferencesCmdId);
            // Before the frame is shown, nothing is the current view and the order command stays
            // disabled.
            Assert.Equal(0, order.OleStatus & (int)Microsoft.VisualStudio.OLE.Interop.OLECMDF.OLECMDF_ENABLED);
            Assert.Null(monitor.CurrentDocumentView);

            // Showing the frame tells the selection monitor the view is active; that switch alone
            // enables the commands checked below.
            new Host.WindowFrame(shell, docView, docData, model, caption).Show();

            Assert.Same(docView, monitor.CurrentDocumentView);
            Assert.Same(docData, monitor.CurrentDocument);
            Assert.NotEqual(0, order.OleStatus & (int)Microsoft.VisualStudio.OLE.Interop.OLECMDF.OLECMDF_ENABLED);
            Assert.NotEqual(0, references.OleStatus & (int)Microsoft.VisualStudio.OLE.Interop.OLECMDF.OLECMDF_ENABLED);
        }

        // A project's Group1.sal open as the shell opens it (through the .sal editor factory
        // the package registers, in the running document table, whose file change service watches
        // it): edited in the editor's store and saved through SaveDocData (the UI shell saves it),
        // its own save is no change on disk; changed on disk (a variable renamed), it reloads and
        // the editor's model shows the new name.
        [Fact]
        public void OpenApplicationReloadsAChangeOnDiskButNotItsOwnSave()
        {
            // Write returns the project file's path, and the group's .sal lies in a Group1
            // subfolder beside it.
            string file = Tests.Project013.SafetyProjects.Write("1.8.0.0", "Group1");
            string sal = Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal");
            try
            {
                var fileChange = new Host.FileChangeService();
                var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable(fileChange);
                // The running document table and the project share one file change service, so
                // CheckFiles reports on the files the table watches.
                var project = Tests.Project013.SafetyProjects.Load(file, documents: documents, fileChange: fileChange);
                var package = (IServiceContainer)project.Package;
                package.AddService(typeof(SVsUIShell), new Tests.Project013.MessageBoxes(documents).GetTransparentProxy());
                package.AddService(typeof(IMonitorSelectionService), new MonitorSelectionService(null)); // as the package's Initialize offers it
                // The item id of the .sal in the project is needed both to create the editor and
                // to register the document.
                uint itemId = project.FindChild(sal).ID;
                IntPtr view, data;
                Assert.Equal(VSConstants.S_OK, ((IVsEditorFactory)new SafetyApplicationLanguageEditorFactory(project.Package)).CreateEditorInstance(VSConstants.CEF_OPENFILE, sal, "Design", project, itemId, IntPtr.Zero, out view, out data, out string caption, out Guid commandUi, out int flags));
                Assert.Equal(VSConstants.S_OK, documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, sal, project, itemId, data, out uint cookie));
                var docData = (SafetyApplicationLanguageDocData)Marshal.GetObjectForIUnknown(data);
                int reloads = 0;
                // Each reload the doc data raises is counted, so the own-save and outside-change
                // cases can be told apart.
                docData.DocumentReloaded += (sender, e) => reloads++;
                using (Transaction transaction = docData.Store.TransactionManager.BeginTransaction("Add variable"))
                {
                    ((SafetyApplication)docData.RootElement).Variables.Add(new Variable(docData.Store) { Name = "Ack" });
                    transaction.Commit();
                }

                // The save writes the added variable to disk, and the following CheckFiles must
                // not treat that write as an outside change: the count stays 0.
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out string saved, out int canceled));
                Assert.Contains("name=\"Ack\"", File.ReadAllText(sal));
                fileChange.CheckFiles();
                Assert.Equal(0, reloads);

                var xml = new XmlDocument();
                xml.Load(sal);
                // The first variable element is renamed; after the reload, Single checks that the
                // model holds exactly one variable, now named Reset.
                xml.GetElementsByTagName("variable")[0].Attributes["name"].Value = "Reset";
                xml.Save(sal);
                File.SetLastWriteTimeUtc(sal, File.GetLastWriteTimeUtc(sal).AddSeconds(2)); // a later edit, on any file system's clock
                fileChange.CheckFiles();
                Assert.Equal(1, reloads);
                Assert.Equal("Reset", Assert.Single(((SafetyApplication)docData.RootElement).Variables).Name);
            }
            finally
            {
                // In finally, so the project folder is removed even when an assertion fails.
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // The command line's search ("<type> <name>") selects the block's shape in the open view.
        [Fact]
        public void CommandLineSearchSelectsBlockInView()
        {
            Shell shell = new Shell();
            RectangleD bounds;
            string caption;
            ModelingDocView view = new SafetyApplicationLanguageEditorFactory(shell).CreateEditor(SaveApplication(out bounds, "Find.sal"), null, VSConstants.VSITEMID_NIL, null, "Design", out caption);
            Assert.True(view.Load());
            // Document is set before the command set is initialized, so the command line has a
            // document to search.
            shell.Document = view.DocData;
            new SafetyApplicationLanguageCommandSet(shell).Initialize();
            FunctionBlockBase and1 = ((SafetyApplication)view.DocData.RootElement).Networks.Single().FunctionBlocks.Single();
            Assert.Empty(view.SelectedElements);

            // The argument is the command-line text: the block's function name, a space, then the
            // instance name.
            shell.Menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.CommandLineCmdId).Invoke(and1.FunctionBlock.FunctionName + " And1");

            // The primary selection is a shape, and its model element must be the block found by
            // the search.
            Assert.Same(and1, ((ShapeElement)view.PrimarySelection).ModelElement);
        }

        // A user FB file opened outside a project (from a library) is read-only: edits are refused.
        [Fact]
        public void UserFbFileOutsideAProjectOpensReadOnly()
        {
            RectangleD bounds;
            // The .ufb is saved the same way as the .sal files but opened with no project
            // hierarchy.
            SafetyApplicationLanguageDocData docData = (SafetyApplicationLanguageDocData)Open(new Shell(), out bounds, "Lib.ufb");
            Assert.NotNull(docData.RootElement);
            Assert.False(docData.CanEdit);
            // QueryEditFile refuses the edit even when in-memory edits are allowed.
            Assert.Equal(tagVSQueryEditResult.QER_EditNotOK, docData.QueryEditFile(docData.FileName, tagVSQueryEditFlags.QEF_AllowInMemoryEdits).Result);
        }

        [Fact]
        public void UnreadableFileIsRefusedWithoutRoot()
        {
            string model = Path.Combine(this.dir, "Broken.sal");
            // The start tag is never closed, so the XML cannot be parsed.
            File.WriteAllText(model, "<safetyApplication");
            ModelingDocData docData = new SafetyApplicationLanguageEditorFactory(new Shell()).CreateDocData(model, null, VSConstants.VSITEMID_NIL);
            // Loading throws InvalidOperationException and leaves the root null rather than half
            // built.
            Assert.Throws<InvalidOperationException>(() => ((IVsPersistDocData)docData).LoadDocData(model));
            Assert.Null(docData.RootElement);
        }

        // The designer's commands answer the shell's status query on the current document only (the
        // execution order and references commands); an edit through the command line makes the
        // document dirty.
        [Fact]
        public void CommandSetRunsCommandLineOnCurrentDocument()
        {
            Shell shell = new Shell();
            RectangleD bounds;
            ModelingDocData docData = Open(shell, out bounds);
            // The command set is initialized while Document is still null.
            new SafetyApplicationLanguageCommandSet(shell).Initialize();
            const int Enabled = (int)Microsoft.VisualStudio.OLE.Interop.OLECMDF.OLECMDF_ENABLED;
            MenuCommand[] statusCommands = { shell.Menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.ChangeExecutionOrderFBsCmdId), shell.Menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.ShowReferencesCmdId) };
            // With no current document, both commands report disabled.
            Assert.All(statusCommands, c => Assert.Equal(0, c.OleStatus & Enabled));
            shell.Document = docData;
            // No event is raised when Document is set, yet querying OleStatus now reports enabled,
            // so status is worked out when it is queried.
            Assert.All(statusCommands, c => Assert.NotEqual(0, c.OleStatus & Enabled));
            Assert.All(statusCommands, c => Assert.True(c.Visible));
            MenuCommand commandLine = shell.Menus.FindCommand(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.CommandLineCmdId);
            Network network = ((SafetyApplication)shell.Document.RootElement).Networks.Single();
            FunctionBlockBase and1 = network.FunctionBlocks.Single();

            // And2 is a safeAnd like And1, so And1's first in port name also names And2's first in
            // port; one line adds And2 and wires And1's out port to it.
            commandLine.Invoke("safeAnd And2 Net1; And1->" + and1.OutPorts.First().PortName + " = And2->" + and1.InPorts.First().PortName);

            FunctionBlockBase and2 = network.FunctionBlocks.Single(f => f.InstanceName == "And2");
            Assert.True(and2.InPorts.First().IsConnected);
            // The block added through the command line also gets a shape on the loaded diagram.
            Assert.NotEmpty(PresentationViewsSubject.GetPresentation(and2).OfType<NodeShape>());
            int dirty;
            // The command-line edit marks the document dirty, so IsDirty writes 1.
            docData.IsDirty(out dirty);
            Assert.Equal(1, dirty);
        }
    }
}
