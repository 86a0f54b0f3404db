using System;
using System.Collections.Concurrent;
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
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using TCatSysManagerLib;
using Tests.Project013;
using TwinCAT.XAE.Automation;
using Xunit;

namespace Tests.Io013
{
    // The documentation of a loaded safety project printed to PDF by its command: the
    // project's automation XML (GenerateDocumentation under Commands, SafetyTreeItemProjectAdapter)
    // hands it to SafetyProjectNode.OnGenerateDocumentation, which builds the document over the
    // active target configuration, its chapters (title, contents, target system, variables,
    // function blocks with group, network, block and reference pages), links it and saves it to the
    // command's File, read back with PDFsharp. The chapters set the WinForms wait cursor, which
    // needs an X display under Mono (the tests run under xvfb-run).
    [Collection("Sal store")]
    public class GenerateDocumentationTests
    {
        [Fact]
        public void ProjectDocumentationIsGeneratedLinkedAndSaved()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                // The group as the editor saves it: two networks of two wired blocks, with its diagram.
                SafetyApplication app = PrintDocumentTests.BuildGroup(out Store store);
                string group = Path.Combine(dir, "Group1", "Group1.sal");
                using (Transaction t = store.TransactionManager.BeginTransaction("variable"))
                {
                    app.Variables.Add(new Variable(store) { Name = "DoorClosed" });
                    t.Commit();
                }
                var saved = new SerializationResult();
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, app, group,
                    store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().Single(), group + ".diagram", Encoding.UTF8, false);
                store.Dispose();
                var config = new MemoryStream();
                using (var writer = new TargetSystemConfigXmlCrcWriter(config))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("TargetSystemConfig");
                    writer.WriteAttributeString("Version", "1.5");
                    // The elements the target configuration's Save writes for a hardware safety logic.
                    foreach (string[] e in new[] { new[] { "TargetSystemType", "HSafetyPLC" }, new[] { "TargetSystemSubType", "EL6910" },
                        new[] { "IsExternalDevice", "false" }, new[] { "TargetSystemObjectId", "" }, new[] { "TargetSystemObjectName", "" },
                        new[] { "SoftwareVersion", "" }, new[] { "SerialNumber", "" }, new[] { "ProjectCRC", "" }, new[] { "MapProjectCRC", "false" },
                        new[] { "MapSerialNumber", "false" }, new[] { "VersionNumber", "" }, new[] { "FSOEAddress", "21" }, new[] { "DipSwitch", "" },
                        new[] { "AmsNetID", "" }, new[] { "AmsPort", "" } })
                        writer.WriteElementString(e[0], e[1]);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    File.WriteAllBytes(Path.Combine(dir, "TargetSystemConfig.xml"), config.ToArray());
                }
                // As SafetyProjectFactory.CreateProject makes it: nested under the host's node, sited
                // on the package, initialized from its file (handlers, target configuration).
                var sysMan = new SystemManager();
                sysMan.ProjectFile = Path.Combine(dir, "Plant.tsproj");
                var nested = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild("Safety");
                var package = (Microsoft.VisualStudio.Shell.Package)Activator.CreateInstance(typeof(SafetyProjectFactory).Assembly.GetType(
                    "FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true), true);
                ((IServiceContainer)package).AddService(typeof(SVsFileChangeEx), new FileChangeService());
                ((IServiceContainer)package).AddService(typeof(SVsQueryEditQuerySave), new QueryEditQuerySave());
                ((IServiceContainer)package).AddService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider), package);
                // What the package's Initialize makes after the VS shell's part (not run under Mono).
                Type packageType = package.GetType();
                packageType.GetField("mProjects", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, new ConcurrentDictionary<SafetyProjectNode, SafetyProjectNode>());
                packageType.GetField("mTargetSystemTemplateSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, new TargetSystemTemplateSettings(package));
                var project = new SafetyProjectNode(sysMan, (int)nested.TreeItemId);
                project.Package = package;
                project.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)package);
                nested.NestedProject = project;
                Guid iid = typeof(IVsHierarchy).GUID;
                IntPtr pointer;
                int canceled;
                Assert.Equal(0, project.InitializeForOuter(file, dir, "Safety", (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iid, out pointer, out canceled));
                // The documentation command in the host's XML of the project: the adapter hands it to
                // OnGenerateDocumentation, which reads its settings, makes the document over the active
                // target configuration (all chapters), links it and saves it to the command's File.
                ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^Safety");
                var xml = new XmlDocument();
                xml.LoadXml(item.ProduceXml(false));
                XmlNode command = xml.SelectSingleNode("TreeItem/SafetyProjectDef/Commands").AppendChild(xml.CreateElement("GenerateDocumentation"));
                string pdf = Path.Combine(dir, "Cmd.pdf");
                foreach (string[] e in new[] { new[] { "DocuEditor", "Tester" }, new[] { "PlotDate", "2026-01-02" }, new[] { "CompanyName", "ACME" },
                    new[] { "CompanyLogo", "" }, new[] { "FbPerPage", "4" }, new[] { "AddUserAdministrationPages", "false" },
                    new[] { "AddProjectVersionHistoryPages", "false" }, new[] { "AddCustomPages", "false" }, new[] { "TextBox", "" },
                    new[] { "AddMultiSettingDocuments", "false" }, new[] { "AddHashValueTablePages", "false" }, new[] { "File", pdf } })
                    command.AppendChild(xml.CreateElement(e[0])).InnerText = e[1];
                item.ConsumeXml(xml.OuterXml);

                PdfDocument read = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
                string[] pages = read.Pages.Cast<PdfPage>().Select(PrintDocumentTests.PageText).ToArray();
                Assert.Equal(18, pages.Length);
                Assert.Contains("target system: EL6910", pages[0]);
                Assert.Contains("(ACME)", pages[0]);
                Assert.Contains("(DoorClosed)", pages[5]);
                Assert.Contains("(FBAnd4)", pages[6]);
                Assert.Contains("(FBAnd1.AndOut)", pages[17]);
                Assert.Contains("(FBAnd2.AndIn1)", pages[17]);

                // A plot date not in the yyyy-MM-dd form is the command's error.
                command.SelectSingleNode("PlotDate").InnerText = "2.1.2026";
                Exception ex = Assert.ThrowsAny<Exception>(() => item.ConsumeXml(xml.OuterXml));
                var first = (XmlAutomationException)((ex as XmlAutomationCollectionException)?.Errors[0] ?? ex);
                Assert.Equal("TreeItem/SafetyProjectDef/Commands/GenerateDocumentation", first.XPath);
                Assert.IsType<FormatException>(first.InnerException);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
