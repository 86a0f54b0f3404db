using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Host;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;
using Tests.Project013;
using Xunit;

namespace Tests.Io013
{
    // J20: a project on an EL6910 exported through the automation interface's Export command
    // (TwinCAT 3 XML) and opened back by the project factory, which hands the XML file to the
    // importer, holds the same networks, blocks and links.
    public class ProjectExportTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "j20-" + Guid.NewGuid().ToString("N"));
        private readonly SystemManager sysMan = new SystemManager();
        private readonly SafetyProjectFactory factory;

        // The package as Visual Studio's shell would hold it: its file services, and the alias
        // device templates and target system settings made by the code its Initialize calls.
        public ProjectExportTests()
        {
            Directory.CreateDirectory(dir);
            Type packageType = typeof(SafetyProjectFactory).Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true);
            var package = (Microsoft.VisualStudio.Shell.Package)Activator.CreateInstance(packageType, true);
            ((IServiceContainer)package).AddService(typeof(SVsFileChangeEx), new FileChangeService());
            ((IServiceContainer)package).AddService(typeof(SVsQueryEditQuerySave), new QueryEditQuerySave());
            packageType.GetMethod("InitializeAliasDevicePrototypeDirectory", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(package, null);
            packageType.GetField("mTargetSystemTemplateSettings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, new TargetSystemTemplateSettings(package));
            factory = new SafetyProjectFactory(package);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private SafetyProjectNode Open(string name, string file)
        {
            var slot = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(name);
            SafetyProjectNode project = factory.CreateProject(sysMan, (int)slot.TreeItemId, file);
            slot.NestedProject = project;
            return project;
        }

        private static string[] Describe(SafetyProjectNode project)
        {
            SafetyApplication app = ((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group1");
            var blocks = app.Networks.SelectMany(n => n.FunctionBlocks).ToList();
            return app.Networks.Select(n => "network " + n.Name + ": " + string.Join(", ", n.FunctionBlocks.Select(b => b.GetType().Name + " " + b.Name)))
                .Concat(app.Store.ElementDirectory.FindElements<WiredLink>().Select(l =>
                    blocks.First(b => b.OutPorts.Contains(l.OutPort)).Name + "." + l.OutPort.PortName + " -> " +
                    blocks.First(b => b.InPorts.Contains(l.InPort)).Name + "." + l.InPort.PortName))
                .ToArray();
        }

        // A project folder with one group whose network holds two AND blocks, the first wired to
        // the second, and the target system file of an EL6910 (a format without file CRC).
        private string WriteProject()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            File.WriteAllText(file, File.ReadAllText(file).Replace(">Graphical<", ">Graphical Editor<"));
            Store store = Tests.Sal.SalSerializationTests.NewStore();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                var network = new Network(store);
                network.Name = "Net1";
                app.Networks.Add(network);
                var initializer = new FunctionBlockInitializer();
                var first = (FBAnd)initializer.createBlock(new FBAnd(store));
                var second = (FBAnd)initializer.createBlock(new FBAnd(store));
                first.Name = "And1";
                second.Name = "And2";
                network.FunctionBlocks.Add(first);
                network.FunctionBlocks.Add(second);
                WiredLinkConnectionBuilder.Connect(first.OutPorts.First(), second.InPorts.First(p => p.PortName == "AndIn1"));
                t.Commit();
            }
            var saved = new SerializationResult();
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(saved, app, Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), Encoding.UTF8, false);
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(file), "TargetSystemConfig.xml"),
                "<TargetSystemConfig Version=\"1.2\"><TargetSystemType>HSafetyPLC</TargetSystemType><TargetSystemSubType>EL6910</TargetSystemSubType>" +
                "<IsExternalDevice>false</IsExternalDevice><TargetSystemObjectId></TargetSystemObjectId><TargetSystemObjectName></TargetSystemObjectName>" +
                "<SoftwareVersion></SoftwareVersion><SerialNumber></SerialNumber><ProjectCRC></ProjectCRC><MapProjectCRC>false</MapProjectCRC>" +
                "<MapSerialNumber>false</MapSerialNumber><VersionNumber></VersionNumber><FSOEAddress>21</FSOEAddress><DipSwitch></DipSwitch>" +
                "<AmsNetID></AmsNetID><AmsPort></AmsPort></TargetSystemConfig>");
            return file;
        }

        // Runs through InitializeForOuter up to the offline project CRC, whose verification lists
        // its messages through the VS error list (ErrorListHandler finds no ErrorListProvider
        // without the shell's SVsErrorList service): not run yet.
        [Fact(Skip = "InitializeForOuter stops at ErrorListHandler: no error list service without the VS shell")]
        public void Tc3XmlExportImportsBackToTheSameNetworksBlocksAndLinks()
        {
            string file = WriteProject();
            try
            {
                SafetyProjectNode project = Open("Safety", file);
                string[] before = Describe(project);
                Assert.Equal(2, before.Length);

                string export = Path.Combine(dir, "Export.xml");
                ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^Safety");
                var doc = new XmlDocument();
                doc.LoadXml(item.ProduceXml(false));
                XmlNode cmd = doc.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/Export");
                cmd.SelectSingleNode("Active").InnerText = "true";
                cmd.SelectSingleNode("File").InnerText = export;
                cmd.SelectSingleNode("Format").InnerText = "TwinCAT 3 Xml Export Format";
                item.ConsumeXml(doc.OuterXml);
                Assert.Equal("TwinCATExport", XmlReader.Create(export).ReadToFollowing("TwinCATExport") ? "TwinCATExport" : null);

                SafetyProjectNode imported = Open("Imported", export);
                Assert.NotNull(imported);
                Assert.Equal(before, Describe(imported));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
