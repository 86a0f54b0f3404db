using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Tests.Io013;
using Xunit;
using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Tests.Editor013
{
    // Diagram commands on a group opened as the editor opens it (the editor factory's doc data over a saved group:
    // two networks of two wired AND blocks). The commands' dialogs are WPF (followed); the tests start
    // at the classes the commands hand the work to.
    [Collection("Sal store")]
    public class DiagramCommandTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "j18-" + Guid.NewGuid().ToString("N"));

        public DiagramCommandTests() { Directory.CreateDirectory(this.dir); }

        public void Dispose() { Directory.Delete(this.dir, true); }

        private SafetyApplicationLanguageDocData Open()
        {
            SafetyApplication built = PrintDocumentTests.BuildGroup(out Store store);
            string file = Path.Combine(this.dir, "Group1.sal");
            var saved = new SerializationResult();
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, built, file,
                store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().Single(), file + ".diagram", Encoding.UTF8, false);
            store.Dispose();
            var docData = (SafetyApplicationLanguageDocData)new SafetyApplicationLanguageEditorFactory(new EditorDocumentTests.Shell()).CreateDocData(file, null, VSConstants.VSITEMID_NIL);
            Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(file));
            return docData;
        }

        // The clipboard command set's copy on the doc view and its context menu's paste: the copy
        // puts two wired blocks selected in the view (their execution order changed as the order
        // dialog writes it) on the clipboard, the paste merges them into another network's lane in
        // the paste transaction; the copies keep their wire and run after the network's blocks in
        // their originals' order.
        [Fact]
        public void CopiedBlocksArePastedIntoANetworkInTheirExecutionOrder()
        {
            SafetyApplicationLanguageDocData docData = Open();
            var app = (SafetyApplication)docData.RootElement;
            Store store = docData.Store;
            Network source = app.Networks.First(), target = app.Networks.Last();
            FunctionBlockBase first = source.FunctionBlockBases.Single(f => f.OutPorts.First().TargetFunctionBlockPorts.Any());
            FunctionBlockBase second = source.FunctionBlockBases.Single(f => f != first);
            using (Transaction t = store.TransactionManager.BeginTransaction("Change Execution Order of FBs"))
            {
                long order = first.OrderOfExecution;
                first.OrderOfExecution = second.OrderOfExecution;
                second.OrderOfExecution = order;
                t.Commit();
            }
            SafetyApplicationLanguageDiagram diagram = store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().Single();

            // The copy command of the clipboard command set, on the two blocks selected in the view (its window shown).
            var services = new ServiceContainer();
            var shell = new Host.MonitorSelection();
            services.AddService(typeof(SVsShellMonitorSelection), shell);
            services.AddService(typeof(IMonitorSelectionService), new MonitorSelectionService(services));
            var menus = new MenuCommandService(services);
            services.AddService(typeof(IMenuCommandService), menus);
            string caption;
            var view = (DiagramDocView)new SafetyApplicationLanguageEditorFactory(services).CreateEditor(docData.FileName, null, VSConstants.VSITEMID_NIL, docData, "Design", out caption);
            new Host.WindowFrame(shell, view, docData, docData.FileName, caption).Show();
            view.SelectObjects(2, new object[] { first, second }, 0);
            new SafetyApplicationLanguageClipboardCommandSet(services).Initialize();
            menus.FindCommand(StandardCommands.Copy).Invoke();
            IDataObject data = Clipboard.GetDataObject();
            NetworkSwimLane lane = PresentationViewsSubject.GetPresentation(target).OfType<NetworkSwimLane>().Single();
            Assert.True(diagram.ElementOperations.CanMerge(lane, data));
            List<FunctionBlockBase> before = target.FunctionBlockBases.ToList();
            using (Transaction t = store.TransactionManager.BeginTransaction(TwinSafeResources.Dsl_Transaction_Paste))
            {
                diagram.ElementOperations.Merge(lane, data, new PointF(1, 1));
                t.Commit();
            }

            List<FunctionBlockBase> pasted = target.FunctionBlockBases.Except(before).ToList();
            Assert.Equal(2, pasted.Count);
            FunctionBlockBase firstCopy = pasted.Single(f => f.OutPorts.First().TargetFunctionBlockPorts.Any());
            FunctionBlockBase secondCopy = pasted.Single(f => f != firstCopy);
            Assert.Equal(secondCopy, firstCopy.OutPorts.First().TargetFunctionBlockPorts.Single().FbBase);
            Assert.Equal(4, target.FunctionBlockBases.Select(f => f.InstanceName).Distinct().Count());
            Assert.Same(lane, PresentationViewsSubject.GetPresentation(firstCopy).OfType<NodeShape>().Single().ParentShape);
            long last = app.Networks.SelectMany(n => n.FunctionBlockBases).Except(pasted).Max(f => f.OrderOfExecution);
            Assert.Equal(new[] { last + 1, last + 2 }, new[] { secondCopy.OrderOfExecution, firstCopy.OrderOfExecution });
        }

        // The doc data renumbers the execution order when a block is deleted (cut, delete): no hole.
        [Fact]
        public void DeletedBlockLeavesNoHoleInTheExecutionOrder()
        {
            SafetyApplicationLanguageDocData docData = Open();
            var app = (SafetyApplication)docData.RootElement;
            List<FunctionBlockBase> blocks = app.Networks.SelectMany(n => n.FunctionBlockBases).OrderBy(f => f.OrderOfExecution).ToList();
            Assert.Equal(new long[] { 1, 2, 3, 4 }, blocks.Select(f => f.OrderOfExecution));
            using (Transaction t = docData.Store.TransactionManager.BeginTransaction("Delete"))
            {
                blocks[1].Delete();
                t.Commit();
            }
            Assert.Equal(new long[] { 1, 2, 3 }, new[] { blocks[0], blocks[2], blocks[3] }.Select(f => f.OrderOfExecution));
        }

        // The references command hands the application to the references view model: a row for the
        // variable with the port that writes it and the port that reads it, and a row for each wire.
        [Fact]
        public void ReferencesListVariableUsagesAndWires()
        {
            SafetyApplicationLanguageDocData docData = Open();
            var app = (SafetyApplication)docData.RootElement;
            Network net = app.Networks.First();
            FunctionBlockBase first = net.FunctionBlockBases.Single(f => f.OutPorts.First().TargetFunctionBlockPorts.Any());
            FunctionBlockBase second = net.FunctionBlockBases.Single(f => f != first);
            using (Transaction t = docData.Store.TransactionManager.BeginTransaction("map"))
            {
                app.AddVariableUsage("DoorClosed", (InPort)first.InPorts.First());
                app.AddVariableUsage("DoorClosed", (OutPort)second.OutPorts.First());
                t.Commit();
            }

            var references = new ShowReferencesDialogViewModel(app, null, docData);

            ShowReferencesDialogModelRow variable = references.ReferencesList.Single(r => r.Type == VariableType.LocalVariable);
            Assert.Equal("DoorClosed", variable.VariableName.Value);
            Assert.Equal(second.OutPorts.First(), ((FbPortUsage)variable.Assignment.Single().Item).FunctionBlockPort);
            Assert.Equal(first.InPorts.First(), ((FbPortUsage)variable.Usage.Single().Item).FunctionBlockPort);
            List<ShowReferencesDialogModelRow> wires = references.ReferencesList.Where(r => r.Type == VariableType.WiredLink).ToList();
            Assert.Equal(2, wires.Count);
            ShowReferencesDialogModelRow wire = wires.Single(r => r.Assignment.Single().Item == first.OutPorts.First());
            Assert.Equal(second.InPorts.First(), wire.Usage.Single().Item);
        }
    }
}
