using System;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TcSafePlcWizard;
using WizardToolLibrary;
using Xunit;

namespace Tests.Project013
{
    // J02 -> J21: the project the new-project wizard writes loads in the editor, with the target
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

        // The T safety PLC with Safety C: the project the wizard writes loads through the project
        // factory (its Safety C handler reads the package's Safety C options page) with its group, and
        // the wizard's target configuration is read by the T safety PLC's configuration.
        [Fact]
        public void SafetyCProjectFromTheWizardLoadsWithATSafetyPlcConfiguration()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            object[] context = { WizardContextParameters.vsWizardNewProject, "Plant", projectDir, "inst", false, "", true };
            object[] custom = { "TSafetyPLC", "SafetyC",
                "TSafetyPLC", "SafetyC", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcSafePlcWizard", "SafetyC.xml") };
            var customParameters = new TcSafePlcWizardCustomParameters(ref custom);
            customParameters.SelectedTargetSystem = Resource.TSafetyPLC;
            customParameters.SelectedProgLanguage = Resource.SafetyC;
            string other = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                new TcSafePlcProjectGenerator(null, new WizardContextParameters(ref context), customParameters, "TSafetyPLC", "SafetyC", "Tester", "PlantInt").GenerateProject();
                Assert.Contains(@"<None Include=""TargetSystemConfig.xml"">", File.ReadAllText(Path.Combine(projectDir, "Plant.splcproj")));
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                // Below the project: the references, then the group with its sources and configuration.
                var group = Assert.IsType<SafetyFolderNode>(Assert.IsType<SafetyReferenceContainerNode>(project.FirstChild).NextSibling);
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
    }
}
