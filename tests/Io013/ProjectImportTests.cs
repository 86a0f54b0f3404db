using System;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Tests.Project013;
using Xunit;

namespace Tests.Io013
{
    // J20: a loaded project handed to its own exporters (SafetyProjectNode.Export with the
    // format's automation identifier); the project factory hands an XML file to the importer, and
    // a file whose root names neither export format gives no project.
    [Collection("Sal store")]
    public class ProjectImportTests
    {
        internal const string Tc3 = "TwinCAT 3 Xml Export Format";

        // A project on an EL6910 whose group holds two networks of two wired AND blocks and a variable.
        internal static string WriteProject()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            SafetyApplication app = PrintDocumentTests.BuildGroup(out Store store);
            using (Transaction t = store.TransactionManager.BeginTransaction("variable"))
            {
                app.Variables.Add(new Variable(store) { Name = "DoorClosed" });
                t.Commit();
            }
            string group = Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal");
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(new SerializationResult(), app, group,
                store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().Single(), group + ".diagram", Encoding.UTF8, false);
            store.Dispose();
            return file;
        }

        // The group's networks with their blocks, its variables and its wired links.
        internal static string[] Describe(SafetyProjectNode project)
        {
            SafetyApplication app = ((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group1");
            var blocks = app.Networks.SelectMany(n => n.FunctionBlocks.Select(b => Tuple.Create(n.NetworkName + "." + b.Name, b))).ToList();
            return app.Networks.Select(n => "network " + n.NetworkName + ": " + string.Join(", ", n.FunctionBlocks.Select(b => b.GetType().Name + " " + b.Name)))
                .Concat(app.Variables.Select(v => "variable " + v.Name))
                .Concat(app.Store.ElementDirectory.FindElements<WiredLink>().Where(l => blocks.Any(b => b.Item2.OutPorts.Contains(l.OutPort))).Select(l =>
                    blocks.First(b => b.Item2.OutPorts.Contains(l.OutPort)).Item1 + "." + l.OutPort.PortName + " -> " +
                    blocks.First(b => b.Item2.InPorts.Contains(l.InPort)).Item1 + "." + l.InPort.PortName))
                .ToArray();
        }

        // The exporters the project offers refuse this EL6910 project, which does not verify (no
        // version number, no standard input, group ports and AND inputs unconnected); the TC2
        // exporter takes EL6900/EL6930 projects only. The message comes back from the export and
        // no file is written.
        [Fact]
        public void ExportersRefuseAProjectThatDoesNotVerify()
        {
            string file = WriteProject();
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                Assert.Equal(new[] { "network DoorGuard: FBAnd FBAnd1, FBAnd FBAnd2", "network EStop: FBAnd FBAnd1, FBAnd FBAnd2", "variable DoorClosed",
                    "DoorGuard.FBAnd1.AndOut -> DoorGuard.FBAnd2.AndIn1", "EStop.FBAnd1.AndOut -> EStop.FBAnd2.AndIn1" }, Describe(project));
                Assert.False(project.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile);
                Assert.Equal(new[] { "Target System Binary File", "TwinCAT 2 Xml Export Format", Tc3 }, project.GetSupportedExportFormats());

                foreach (var format in new[] { Tuple.Create(Tc3, "Tc 3 xml exporter export cannot export not valid"),
                    Tuple.Create("TwinCAT 2 Xml Export Format", "Tc 2 xml exporter export not supported target types"), Tuple.Create("Target System Binary File", "Binary exporter export") })
                {
                    string export = Path.Combine(dir, "Export.out");
                    Exception ex = Assert.ThrowsAny<Exception>(() => project.Export(export, format.Item1));
                    Assert.Contains(format.Item2, ex.Message);
                    Assert.False(File.Exists(export));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FactoryCreatesNoProjectFromXmlOfUnknownFormat()
        {
            string dir = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "Export.xml");
                File.WriteAllText(file, "<Other/>");
                Assert.Null(new SafetyProjectFactory(null).CreateProject(null, 1, file));
                Assert.Single(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
