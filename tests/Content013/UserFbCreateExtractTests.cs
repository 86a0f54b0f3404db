using System;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Tests.Editor013;
using Tests.Project013;
using Tests.Sal;
using Xunit;

namespace Tests.Content013
{
    // J32 over a loaded project: the project's UserFbHandler holds the user FB file of its UserFBs
    // folder (its network reads A, B and writes Q); the group's
    // application opened as the editor opens it (doc data of the editor factory on the project's
    // file node); the add-user-FB command's handler puts an instance into its network (ports from
    // the FB's variables), the extract command's handler puts the FB's blocks back in its place.
    // Followed: creating a user FB from selected blocks (the port dialog's rows load WPF images,
    // which Mono's WindowsBase cannot freeze) and a .ufb added to the open project (its handler
    // adds a toolbox item through the VS Shell's UI context).
    public class UserFbCreateExtractTests
    {
        private static void Save(string file, string commands, Guid userFbId)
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
        }

        [Fact]
        public void UserFbOfTheProjectIsPlacedInANetworkAndExtracted()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                string sal = Path.Combine(dir, "Group1", "Group1.sal");
                Save(sal, "safeOr Or1 Net1", Guid.Empty);
                var userFbId = Guid.NewGuid();
                string folderName = TwinSafeResources.Folder_UserFBs;
                Directory.CreateDirectory(Path.Combine(dir, folderName));
                Save(Path.Combine(dir, folderName, "Ufb1.ufb"), "safeAnd And1 Net1; And1->AndIn1 = A; And1->AndIn2 = B; And1->AndOut = Q", userFbId);
                File.WriteAllText(file, File.ReadAllText(file).Replace("<ItemGroup>", "<ItemGroup>\n    <Folder Include=\"" + folderName + "\" />\n    <None Include=\"" + folderName + "\\Ufb1.ufb\" />"));
                SafetyProjectNode project = SafetyProjects.Load(file);

                // the project's UserFbHandler holds the user FB of its UserFBs folder
                SafetyApplication definition = project.UserFbHandler.GetModel(userFbId);
                Assert.Equal("And1", definition.Functionblocks.Single().InstanceName);
                Assert.Equal(project.UserFbsFolder, project.UserFbHandler.GetSafetyFileNodeByGuid(userFbId).Parent);

                var salNode = (SafetyFileNode)project.FindChild(sal);
                ModelingDocData docData = new SafetyApplicationLanguageEditorFactory(new EditorDocumentTests.Shell()).CreateDocData(sal, project, salNode.ID);
                Assert.Equal(0, ((IVsPersistDocData)docData).LoadDocData(sal));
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
                Directory.Delete(dir, true);
            }
        }
    }
}
