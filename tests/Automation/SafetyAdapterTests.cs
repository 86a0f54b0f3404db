using System;
using System.IO;
using System.Linq;
using System.Xml;
using Host;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TCatSysManagerLib;
using TwinCAT.XAE.Automation;
using Xunit;

namespace Tests.Automation
{
    // A caller of the automation interface gets the safety project's tree item from the host
    // by its path; the host nested the project at one of its items. Each node of the project hands
    // out the adapter that TcTreeItemSafetyAdapterFactory picks for its tree item type.
    public class SafetyAdapterTests : IDisposable
    {
        // Visual Studio's shell and extensibility service; the adapter's calls run in automation through the latter.
        private sealed class VsServices : IServiceProvider
        {
            private readonly object shell = new Microsoft.VisualStudio.Project.StandIn.Shell();
            private readonly object extensibility = new Microsoft.VisualStudio.Project.StandIn.Extensibility();

            public object GetService(Type serviceType) =>
                serviceType == typeof(SVsShell) ? shell : serviceType == typeof(EnvDTE.IVsExtensibility) ? extensibility : null;
        }

        private readonly string dir = Path.Combine(Path.GetTempPath(), "j33-" + Guid.NewGuid().ToString("N"));
        private readonly SystemManager sysMan = new SystemManager();
        private readonly SafetyProjectNode project;

        // The host's part: an item under SAFETY, the project created at it as SafetyProjectFactory
        // does (the package it sites the project on needs the VS Shell, so the project is sited on
        // Visual Studio's shell and extensibility services) and loaded from its project file.
        public SafetyAdapterTests()
        {
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Safety1.splcproj");
            File.WriteAllText(file, "<Project ToolsVersion=\"4.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
                "<PropertyGroup><Name>Safety1</Name><ProgrammingLanguage>Graphical Editor</ProgrammingLanguage></PropertyGroup>" +
                "<ItemGroup><Folder Include=\"Group1\\\" /></ItemGroup></Project>");
            var slot = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild("Safety1");
            project = new SafetyProjectNode(sysMan, (int)slot.TreeItemId);
            project.SetSite(new VsServices());
            Guid iid = typeof(IVsHierarchy).GUID;
            project.Load(file, dir, "Safety1", (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out int canceled);
            slot.NestedProject = project;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static XmlDocument Xml(ITcSmTreeItem item)
        {
            var doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml(false));
            return doc;
        }

        [Fact]
        public void ProjectItemFromTheHost_ProducesAndConsumesItsXml_GroupChildHasItsAdapter()
        {
            ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^Safety1");

            Assert.IsType<SafetyTreeItemProjectAdapter>(item);
            XmlDocument doc = Xml(item);
            Assert.Equal("TISC^Safety1", doc.SelectSingleNode("TreeItem/PathName").InnerText);
            Assert.Equal(((int)TREEITEMTYPES.TREEITEMTYPE_SAF_APP).ToString(), doc.SelectSingleNode("TreeItem/ItemType").InnerText);
            Assert.Equal("1", doc.SelectSingleNode("TreeItem/ChildCount").InnerText);
            XmlNode export = doc.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/Export");
            Assert.Equal("false", export.SelectSingleNode("Active").InnerText);
            Assert.Equal(project.GetSupportedExportFormats().First(), export.SelectSingleNode("Format").InnerText);

            // The commands come back inactive: consumed, they export nothing and are not refused.
            item.ConsumeXml(doc.OuterXml);

            ITcSmTreeItem group = item.LookupChild("Group1");
            Assert.IsType<SafetyTreeItemGroupAdapter>(group);
            Assert.Same(group, sysMan.LookupTreeItem("TISC^Safety1^Group1"));
            Assert.Same(item, group.Parent);
            XmlDocument groupDoc = Xml(group);
            Assert.Equal(((int)TREEITEMTYPES.TREEITEMTYPE_SAF_GROUP).ToString(), groupDoc.SelectSingleNode("TreeItem/ItemType").InnerText);
            Assert.NotNull(groupDoc.SelectSingleNode("TreeItem/SafetyGroupDef"));
        }

        // The project's Export command, made active with a file and the TC3 format, exports the
        // loaded project; the project factory opens the file with the same networks.
        [Fact]
        public void ActiveExportCommand_ExportsTheLoadedProject()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j33-" + Guid.NewGuid().ToString("N"))).FullName;
            var hostSysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode loaded = Tests.Io013.ProjectImportTests.LoadVerifiedProject(hostSysMan);
            try
            {
                ITcSmTreeItem item = hostSysMan.LookupTreeItem("TISC^Safety");
                XmlDocument doc = Xml(item);
                XmlNode export = doc.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/Export");
                export.SelectSingleNode("Active").InnerText = "true";
                export.SelectSingleNode("File").InnerText = Path.Combine(host, "Export.xml");
                export.SelectSingleNode("Format").InnerText = Tests.Io013.ProjectImportTests.Tc3;
                item.ConsumeXml(doc.OuterXml);

                SafetyProjectNode imported = Tests.Io013.ProjectImportTests.Import(loaded, hostSysMan, Path.Combine(host, "Export.xml"));
                Assert.Equal(Tests.Io013.ProjectImportTests.Describe(loaded), Tests.Io013.ProjectImportTests.Describe(imported));
            }
            finally
            {
                Directory.Delete(loaded.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        [Fact]
        public void ExportOfAnUnknownFormat_GroupsCustomXml_AndNewChildren_AreRefused()
        {
            ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^Safety1");
            XmlDocument doc = Xml(item);
            XmlNode export = doc.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/Export");
            export.SelectSingleNode("Active").InnerText = "true";
            export.SelectSingleNode("File").InnerText = Path.Combine(dir, "Safety1.xml");
            export.SelectSingleNode("Format").InnerText = "NoSuchFormat";

            // Under automation the project's message becomes the error of the command it failed on.
            var ex = Assert.Throws<XmlAutomationException>(() => item.ConsumeXml(doc.OuterXml));
            Assert.Equal("TreeItem/SafetyProjectDef/Commands/Export", ex.XPath);
            Assert.Contains("'NoSuchFormat'", ex.InnerException.Message);
            Assert.False(File.Exists(Path.Combine(dir, "Safety1.xml")));

            // A group takes no custom XML, so its own XML changes nothing and is refused.
            ITcSmTreeItem group = item.LookupChild("Group1");
            Assert.Throws<XmlAutomationException>(() => group.ConsumeXml(group.ProduceXml(false)));

            Assert.Throws<AutomationException>(() => item.CreateChild("Group2", 0, "", null));
            Assert.Equal(1, item.ChildCount);
        }
    }
}
