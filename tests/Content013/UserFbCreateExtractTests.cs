using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Tests.Editor013;
using Tests.Project013;
using Tests.Sal;
using Xunit;

namespace Tests.Content013
{
    // User FBs over a loaded project: the project's UserFbHandler holds the user FB file of its UserFBs
    // folder (its network reads A, B and writes Q); the group's
    // application opened as the editor opens it (doc data of the editor factory on the project's
    // file node); the add-user-FB command's handler puts an instance into its network (ports from
    // the FB's variables), the extract command's handler puts the FB's blocks back in its place.
    // A changed user FB is updated in its users; the create command's handler refuses blocks out
    // of the order of execution. Followed: creating a user FB from selected blocks past that check
    // (the port dialog is shown through the VS Shell, and its rows freeze WPF images with
    // Freezable.Freeze, which Mono's own WindowsBase does not implement), the update command's
    // selection (diagram views are WinForms controls) and the save of a .ufb in the open project
    // (its handler updates the toolbox through the VS Shell's UI context).
    public class UserFbCreateExtractTests
    {
        private static SafetyApplication Save(string file, string commands, Guid userFbId)
        {
            Store store = SalSerializationTests.NewStore();
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            SafetyApplication app;
            SafetyApplicationLanguageDiagram diagram;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                diagram = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(store.DefaultPartition, app);
                app.Networks.Add(new Network(store) { NetworkName = "Net1" });
                app.UserFbId = userFbId;
                t.Commit();
            }
            var handler = new CommandLineHandler(app);
            handler.AddCommandLine(new AddFunctionBlockCommandLine(handler));
            handler.AddCommandLine(new AddVariableMappingCommandLine(handler));
            Assert.True(handler.Execute(commands));
            var result = new SerializationResult();
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(result, app, file, diagram, file + ".diagram", Encoding.UTF8, false);
            Assert.False(result.Failed);
            return app;
        }

        // A loaded project: group Group1 (its application holds Or1 in Net1) and the user FB Ufb1
        // in its UserFBs folder (its network reads A, B and writes Q).
        private static SafetyProjectNode LoadWithUserFb(out string sal, out Guid userFbId)
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            sal = Path.Combine(dir, "Group1", "Group1.sal");
            Save(sal, "safeOr Or1 Net1", Guid.Empty);
            userFbId = Guid.NewGuid();
            string folderName = TwinSafeResources.Folder_UserFBs;
            Directory.CreateDirectory(Path.Combine(dir, folderName));
            Save(Path.Combine(dir, folderName, "Ufb1.ufb"), "safeAnd And1 Net1; And1->AndIn1 = A; And1->AndIn2 = B; And1->AndOut = Q", userFbId);
            File.WriteAllText(file, File.ReadAllText(file).Replace("<ItemGroup>", "<ItemGroup>\n    <Folder Include=\"" + folderName + "\" />\n    <None Include=\"" + folderName + "\\Ufb1.ufb\" />"));
            return SafetyProjects.Load(file);
        }

        // The group's application as the editor opens it: the editor factory's doc data, loaded.
        private static ModelingDocData Open(SafetyProjectNode project, string sal)
        {
            ModelingDocData docData = new SafetyApplicationLanguageEditorFactory(new EditorDocumentTests.Shell()).CreateDocData(sal, project, project.FindChild(sal).ID);
            Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(sal));
            return docData;
        }

        [Fact]
        public void UserFbOfTheProjectIsPlacedInANetworkAndExtracted()
        {
            string sal;
            Guid userFbId;
            SafetyProjectNode project = LoadWithUserFb(out sal, out userFbId);
            try
            {
                // the project's UserFbHandler holds the user FB of its UserFBs folder
                SafetyApplication definition = project.UserFbHandler.GetModel(userFbId);
                Assert.Equal("And1", definition.Functionblocks.Single().InstanceName);
                Assert.Equal(project.UserFbsFolder, project.UserFbHandler.GetSafetyFileNodeByGuid(userFbId).Parent);

                ModelingDocData docData = Open(project, sal);
                var app = (SafetyApplication)docData.RootElement;
                Network net = app.Networks.Single();

                // the add-user-FB command's handler
                string message = null;
                Assert.True(new UserFunctionBlockHandler(app, null, project).AddUserFunctionBlock(net, definition, null, ref message), message);
                UserFunctionBlock ufb = net.UserFunctionBlocks.Single();
                Assert.Equal(userFbId, ufb.SchematicGuid);
                Assert.Equal(new[] { "A", "B" }, ufb.InPorts.Select(p => p.PortName));
                Assert.Equal(new[] { "Q" }, ufb.OutPorts.Select(p => p.PortName));

                // the extract command's handler
                message = null;
                Assert.True(new UserFunctionBlockHandler(app, ufb, project).ExtractUserFunctionBlock(new[] { ufb }, ref message), message);
                Assert.Empty(net.UserFunctionBlocks);
                Assert.Equal(new[] { "And1", "Or1" }, net.FunctionBlockBases.Select(f => f.InstanceName).OrderBy(n => n));
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
            }
        }

        // The create command's handler refuses selected blocks that do not follow each other
        // in the order of execution (Or1, And2 without And1 between them): nothing changes.
        [Fact]
        public void UserFbIsNotCreatedFromBlocksOutOfExecutionOrder()
        {
            string sal;
            Guid userFbId;
            SafetyProjectNode project = LoadWithUserFb(out sal, out userFbId);
            try
            {
                ModelingDocData docData = Open(project, sal);
                var app = (SafetyApplication)docData.RootElement;
                var commandLine = new CommandLineHandler(app);
                commandLine.AddCommandLine(new AddFunctionBlockCommandLine(commandLine));
                Assert.True(commandLine.Execute("safeAnd And1 Net1; safeAnd And2 Net1"));
                Network net = app.Networks.Single();

                var handler = new UserFunctionBlockHandler(app, null, project);
                handler.FunctionBlockBases = net.FunctionBlockBases.Where(f => f.InstanceName != "And1").ToList();
                string message = null;
                Assert.False(handler.CreateUserFunctionBlock(new bool[2], ref message));
                Assert.Equal(ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockIsOrderOfExecutionInSequence, message);
                Assert.Equal(3, net.FunctionBlockBases.Count);
                Assert.Empty(net.UserFunctionBlocks);
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
            }
        }

        // A changed user FB is updated in its users by the update command's handler on a
        // user's block: the group's application loaded by the editor and entered in Visual
        // Studio's running document table (which makes it a document of the project); the handler
        // opens the users through the shell; the user's block gets the ports of the changed
        // definition and its CRC.
        [Fact]
        public void ChangedUserFbIsUpdatedInItsUsers()
        {
            string sal;
            Guid userFbId;
            SafetyProjectNode project = LoadWithUserFb(out sal, out userFbId);
            try
            {
                var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable();
                ((IServiceContainer)project.Package).AddService(typeof(SVsRunningDocumentTable), documents);
                var salNode = (SafetyFileNode)project.FindChild(sal);
                ModelingDocData docData = Open(project, sal);
                uint cookie;
                Assert.Equal(VSConstants.S_OK, documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, sal, project, salNode.ID, System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData), out cookie));
                SafetyFileNode ufbNode = project.UserFbHandler.GetSafetyFileNodeByGuid(userFbId);
                bool crcNeeded;
                uint crc;
                Assert.True(project.UserFbHandler.IsCrcCheckNeeded(ufbNode.Url, out crcNeeded, out crc) && crcNeeded);

                // the user FB placed in the application and saved: the block keeps the definition's CRC
                var app = (SafetyApplication)docData.RootElement;
                string message = null;
                Assert.True(new UserFunctionBlockHandler(app, null, project).AddUserFunctionBlock(app.Networks.Single(), project.UserFbHandler.GetModel(userFbId), null, ref message), message);
                UserFunctionBlock invoker = app.Networks.Single().UserFunctionBlocks.Single();
                Assert.Equal(crc, invoker.UfbDefCrc);
                string saved;
                int cancelled;
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out saved, out cancelled));

                // the definition changed and saved: it reads C too and writes R
                SafetyApplication changed = Save(ufbNode.Url, "safeAnd And1 Net1; And1->AndIn1 = A; And1->AndIn2 = B; And1->AndOut = Q; safeOr Or2 Net1; Or2->OrIn1 = C; Or2->OrIn2 = A; Or2->OrOut = R", userFbId);
                Assert.True(project.UserFbHandler.IsCrcCheckNeeded(ufbNode.Url, out crcNeeded, out crc) && crcNeeded);
                Assert.NotEqual(crc, invoker.UfbDefCrc);

                // the update command's handler on the user's block
                Assert.True(new UserFunctionBlockHandler(changed, invoker, project).UpdateUserFunctionBlock(ref message), message);
                UserFunctionBlock ufb = app.Networks.Single().UserFunctionBlocks.Single();
                Assert.Equal(new[] { "A", "B", "C" }, ufb.InPorts.Select(p => p.PortName));
                Assert.Equal(new[] { "Q", "R" }, ufb.OutPorts.Select(p => p.PortName));
                Assert.Equal(crc, ufb.UfbDefCrc);
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
            }
        }
    }
}
