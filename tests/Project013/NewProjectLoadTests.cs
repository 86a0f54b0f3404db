using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TcSafePlcWizard;
using WizardToolLibrary;
using Xunit;

namespace Tests.Project013
{
    // The project the new-project wizard writes loads in the editor, with the target
    // system the wizard was given and no upgrade needed, and its target system configuration saves
    // as a project item.
    public class NewProjectLoadTests
    {
        [Fact]
        public void ProjectFromTheWizardLoadsWithTheTargetSystemItWasGiven()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            object[] context = { WizardContextParameters.vsWizardNewProject, "Plant", projectDir, "inst", false, "", true };
            object[] custom = { "HSafetyPLC", "GraphicalEditor",
                "HSafetyPLC", "GraphicalEditor", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcSafePlcWizard", "GraphicalEditor.xml") };
            var customParameters = new TcSafePlcWizardCustomParameters(ref custom);
            customParameters.SelectedTargetSystem = Resource.HSafetyPLC;
            customParameters.SelectedProgLanguage = Resource.GraphicalEditor;
            try
            {
                new TcSafePlcProjectGenerator(null, new WizardContextParameters(ref context), customParameters, "HSafetyPLC", "GraphicalEditor", "Tester", "PlantInt").GenerateProject();

                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                var group = Assert.IsType<SafetyFolderNode>(project.FirstChild);
                Assert.Equal("TwinSafeGroup1", group.Caption);
                // A hardware logic's new project gets no data type file (nor lookup table file).
                Assert.Empty(Directory.GetFiles(projectDir, "*.pdts"));
                TargetSystemHandler handler = project.TargetSystemHandler;
                Assert.Equal(TargetSystemTypeEnum.HSafetyPLC, handler.StoredTargetSystemConfig.TargetSystemType);
                Assert.IsType<TargetSystemConfigEL6900>(handler.StoredTargetSystemConfig);
                Assert.Equal("EL6900", handler.StoredTargetSystemConfig.TargetSystemSubType);
                // Its files are in the current formats with valid CRCs: the project opens without an upgrade.
                Assert.False(handler.FileCrcMismatch);
                Assert.False(Assert.Single(((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetAllModels()).FilesCrcsMismatch);
                Assert.Equal(VSConstants.S_OK, new SafetyProjectNodeRenovator(project).UpgradeProject_CheckOnly(out int upgradeRequired));
                Assert.Equal(0, upgradeRequired);

                ((TargetSystemConfigHSafetyPLC)handler.CloneOfStoredTargetSystemConfigForEdit).MapProjectCrc = true;
                handler.SaveTscEditAndRefreshTscStoredObject();
                Assert.Contains("<MapProjectCRC>true</MapProjectCRC>", File.ReadAllText(Path.Combine(projectDir, "TargetSystemConfig.xml")));
                Assert.True(handler.StoredTargetSystemConfig.MapProjectCrc);
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        /// <summary>The new-project wizard's T safety PLC Safety C project "Plant", written by its generator.</summary>
        internal static void GenerateSafetyCProject(string projectDir)
        {
            object[] context = { WizardContextParameters.vsWizardNewProject, "Plant", projectDir, "inst", false, "", true };
            object[] custom = { "TSafetyPLC", "SafetyC", "TSafetyPLC", "SafetyC", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcSafePlcWizard", "SafetyC.xml") };
            var customParameters = new TcSafePlcWizardCustomParameters(ref custom);
            customParameters.SelectedTargetSystem = Resource.TSafetyPLC;
            customParameters.SelectedProgLanguage = Resource.SafetyC;
            new TcSafePlcProjectGenerator(null, new WizardContextParameters(ref context), customParameters, "TSafetyPLC", "SafetyC", "Tester", "PlantInt").GenerateProject();
        }

        // The T safety PLC with Safety C: the project the wizard writes loads through the project
        // factory (its Safety C handler reads the package's Safety C options page) with its group, and
        // the wizard's target configuration is read by the T safety PLC's configuration.
        [Fact]
        public void SafetyCProjectFromTheWizardLoadsWithATSafetyPlcConfiguration()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            string other = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                GenerateSafetyCProject(projectDir);
                Assert.Contains(@"<None Include=""TargetSystemConfig.xml"">", File.ReadAllText(Path.Combine(projectDir, "Plant.splcproj")));
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                // Below the project: the references first, and the group with its sources and configuration.
                Assert.IsType<SafetyReferenceContainerNode>(project.FirstChild);
                var group = Assert.Single(new Microsoft.VisualStudio.Project.HierarchyNodeChildIterator(project).OfType<SafetyFolderNode>());
                Assert.Equal("TwinSafeGroup1", group.Caption);
                Assert.Equal(FolderType.TwinSafeGroup, group.Type);
                Assert.IsType<TargetSystemConfigTSafetyPLC>(project.TargetSystemHandler.StoredTargetSystemConfig);

                string config = Path.Combine(projectDir, "TargetSystemConfig.xml");
                var document = new XmlDocument();
                document.Load(config);
                var tsc = new TargetSystemConfigTSafetyPLC(config, document, SafetyProjects.Load(other));
                Assert.Equal(TargetSystemTypeEnum.TSafetyPLC, tsc.TargetSystemType);
                Assert.Equal(-1, tsc.TaskId);
                Assert.False(tsc.MapProjectCrc);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(other), true);
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        // The add-group wizard on a Safety C project: the add-group wizard's Safety C group, added through the .vsz
        // while the project verifies its groups on each file the wizard adds (a group whose
        // configuration is not there yet is an error task, not a failure of the add).
        [Fact]
        public void SafetyCGroupIsAddedThroughTheGroupWizard()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                GenerateSafetyCProject(projectDir);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                var extensibility = new Microsoft.VisualStudio.Project.StandIn.Extensibility();
                extensibility.Register(typeof(TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass));
                var shell = new Microsoft.VisualStudio.Project.StandIn.Shell();
                shell.SetProperty((int)__VSSPROPID.VSSPROPID_InstallDirectory, projectDir);
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(EnvDTE.IVsExtensibility), extensibility);
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(IVsShell), shell);
                string vsz = Path.Combine(solutionDir, "Group.vsz");
                File.WriteAllText(vsz, "VSWIZARD 7.0\nWizard=TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass\nParam=TSafetyPLC\nParam=SafetyC\nParam=" +
                    Path.GetFullPath("TcTwinSafeGroupWizard/SafetyC.xml") + "\n");

                var result = new VSADDRESULT[1];
                Assert.Equal(VSConstants.S_OK, project.AddItem(VSConstants.VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD, "Group2", 1, new[] { vsz }, IntPtr.Zero, result));
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                Assert.NotNull(project.FindChild(Path.Combine(projectDir, "Group2", "Group2Config.grp")));
                Assert.NotNull(project.FindChild(Path.Combine(projectDir, "Group2", "Source Files", "Group2.cpp")));
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        // The wizard's Safety C project gets its data type and lookup table files on its
        // first open through the factory (as a new project, not upgraded), listed in the saved
        // project file; they open as the shell opens them, through the editor factories the package
        // registers (CreateEditorInstance, then the doc data's LoadDocData, with Visual Studio's
        // running document table): the data type file (over the host's base types), a lookup table
        // file written by ProjectLUTSConfig, the group's configuration; the lookup table document
        // edited and saved through SaveDocData (the shell saves it through its IPersistFileFormat)
        // reads back from its file; changed on disk while open (the file change service tells the
        // running document table), it reloads marked: its CRC no longer matches.
        [Fact]
        public void SoftwarePlcFilesOpenThroughTheirEditorFactories()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                GenerateSafetyCProject(projectDir);
                var fileChange = new Host.FileChangeService();
                var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable(fileChange);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"), documents: documents);
                string projectFile = File.ReadAllText(Path.Combine(projectDir, "Plant.splcproj"));
                Assert.Contains(@"<None Include=""DataTypes.pdts"" />", projectFile);
                Assert.Contains(@"<None Include=""LookUpTables.pluts"" />", projectFile);
                string luts = WriteRamp(project, projectDir);

                var types = (ProjectDTSConfigDocData)Open(documents, new ProjectDTSConfigEditorFactory(), project, Path.Combine(projectDir, "DataTypes.pdts"));
                Assert.Equal(new[] { "BOOL", "USINT", "SINT", "UINT", "INT", "UDINT", "DINT", "REAL" }, types.ProjectDTSConfig.ProjectBaseDTSList.Select(t => t.Name));
                Assert.Empty(types.ProjectDTSConfig.ProjectDTSList);
                var tables = (ProjectLUTSConfigDocData)Open(documents, new ProjectLUTSConfigEditorFactory(), project, luts);
                Assert.False(tables.ProjectLUTSConfig.FileCrcMismatch);
                Assert.Equal(Real, Assert.Single(tables.ProjectLUTSConfig.ProjectLUTS).DataTypeGuid);
                var group = (GroupConfigDocData)Open(documents, new GroupConfigEditorFactory(), project, Path.Combine(projectDir, "TwinSafeGroup1", "TwinSafeGroup1Config.grp"));
                Assert.Equal(5, group.GroupConfig.GroupPortsConfig.Count);
                Assert.False(group.GroupConfig.FileCrcMismatch);

                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(SVsUIShell), new Tests.Project013.MessageBoxes(documents).GetTransparentProxy());
                tables.ProjectLUTSConfig.ProjectLUTS[0].DataElements[1] = "3";
                tables.OnChanged();
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)tables).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out string saved, out int canceled));
                Assert.Equal(luts, saved);
                Assert.False(tables.IsDirty);
                var doc = new XmlDocument();
                doc.Load(luts);
                Assert.True(ProjectLUTSConfig.TryLoadCoreSettings(doc, out Version version));
                var read = new ProjectLUTSConfig();
                read.Load(version, doc, null);
                Assert.False(read.FileCrcMismatch);
                Assert.Equal(new object[] { "0", "3", "5" }, read.ProjectLUTS[0].DataElements);

                doc.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem")[1].InnerText = "4";
                doc.Save(luts);
                File.SetLastWriteTimeUtc(luts, File.GetLastWriteTimeUtc(luts).AddSeconds(2)); // a later edit, on any file system's clock
                fileChange.CheckFiles();
                Assert.True(tables.ProjectLUTSConfig.FileCrcMismatch);
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        // The project removed from the host's solution with its lookup table and group
        // configuration open: the running document table holds none of its documents, and its
        // lookup table file changed on disk afterwards shows no message while WinForms messages are
        // pumped for longer than its file node's listener waits (one second) before it reloads.
        [Fact]
        public void RemovedProjectLeavesNoDocumentOpenNorFileWatched()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                GenerateSafetyCProject(projectDir);
                var fileChange = new Host.FileChangeService();
                var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable(fileChange);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"), documents: documents, fileChange: fileChange);
                string luts = WriteRamp(project, projectDir);
                string group = Path.Combine(projectDir, "TwinSafeGroup1", "TwinSafeGroup1Config.grp");
                Open(documents, new ProjectLUTSConfigEditorFactory(), project, luts);
                Open(documents, new GroupConfigEditorFactory(), project, group);
                var messages = new MessageBoxes(documents);
                var solution = new Host.Solution(documents);
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(SVsUIShell), messages.GetTransparentProxy());
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(SVsSolution), solution);
                // (no message is shown in an automation function: the shell's extensibility tells)
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(EnvDTE.IVsExtensibility), new Microsoft.VisualStudio.Project.StandIn.Extensibility());
                Assert.Equal(VSConstants.S_OK, solution.AddVirtualProject(project, 0));

                Assert.Equal(VSConstants.S_OK, solution.RemoveVirtualProject(project, (uint)__VSREMOVEVPFLAGS.REMOVEVP_DontSaveHierarchy));

                foreach (string file in new[] { luts, group })
                    Assert.True(documents.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, file, out _, out _, out _, out _) == VSConstants.S_FALSE, file + " is still in the running document table");
                var doc = new XmlDocument();
                doc.Load(luts);
                doc.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem")[1].InnerText = "4";
                doc.Save(luts);
                File.SetLastWriteTimeUtc(luts, File.GetLastWriteTimeUtc(luts).AddSeconds(2));
                fileChange.CheckFiles();
                for (DateTime end = DateTime.UtcNow.AddSeconds(1.5); DateTime.UtcNow < end; System.Threading.Thread.Sleep(20))
                    System.Windows.Forms.Application.DoEvents();
                Assert.Empty(messages.Texts);
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        /// <summary>The REAL data type's id.</summary>
        private static readonly Guid Real = new Guid("18071995-0000-0000-0000-00000000000d");

        /// <summary>The lookup table Ramp (REAL: 0, 2.5, 5) written by ProjectLUTSConfig over the project's lookup table file and read by its handler; returns the file.</summary>
        private static string WriteRamp(SafetyProjectNode project, string projectDir)
        {
            new ProjectLUTSConfig { ProjectLUTS = new List<ProjectLUTConfig> { new ProjectLUTConfig { Name = "Ramp", Comment = string.Empty, LUTID = 1, NumberOfElemsDim1 = 3, DataTypeGuid = Real, DataElements = new List<object> { 0f, 2.5f, 5f } } } }.CreateTemplate(projectDir, out string luts);
            project.ProjectLUTSConfigHandler.Initialize();
            return luts;
        }

        /// <summary>
        /// The file's doc data as the shell opens a project item: made by the factory (sited by the
        /// package), registered in the running document table, then loaded.
        /// </summary>
        private static object Open(IVsRunningDocumentTable documents, IVsEditorFactory factory, SafetyProjectNode project, string file)
        {
            Assert.Equal(VSConstants.S_OK, factory.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)project.Package));
            IntPtr view, data;
            uint itemId = project.FindChild(file).ID;
            Assert.Equal(VSConstants.S_OK, factory.CreateEditorInstance(VSConstants.CEF_OPENFILE, file, null, project, itemId, IntPtr.Zero, out view, out data, out string caption, out Guid commandUi, out int flags));
            Assert.Equal(VSConstants.S_OK, documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, file, project, itemId, data, out uint cookie));
            object docData = Marshal.GetObjectForIUnknown(data);
            Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(file));
            return docData;
        }
    }
}
