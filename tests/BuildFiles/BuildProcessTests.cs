using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using TcSafePlcWizard;
using Tests.Trafo;
using WizardToolLibrary;
using Xunit;

namespace Tests.BuildFiles
{
    // J09/J10 joined: TSafetyPLCBuildProcess builds a SafetyC group (build files, then the
    // transformation into the coded pair). The transformation's module table is static.
    [Collection("Pipeline")]
    public class BuildProcessTests
    {
        private sealed class SafetyProject : ProjectNode
        {
            public override Guid ProjectGuid => Guid.Empty;
        }

        private sealed class GroupFolder : FolderNode
        {
            private readonly string mUrl;
            public GroupFolder(ProjectNode root, string dir) : base(root, Path.GetFileName(dir), new ProjectElement(root, null, true)) { mUrl = dir + Path.DirectorySeparatorChar; }
            public override string Url => mUrl;
        }

        private static FileNode File(ProjectNode project, string path)
        {
            var element = new ProjectElement(project, null, true);
            element.SetMetadata(ProjectFileConstants.Include, path);
            return new FileNode(project, element);
        }

        [Fact]
        public void GroupIsTransformedIntoCodedPairAndRejectedSourceFailsTheBuild()
        {
            string toolset = "J10-" + Guid.NewGuid().ToString("N");
            string libs = BuildFilesTests.MakeToolset(toolset);
            string root = Path.Combine(Path.GetTempPath(), "buildproc-" + Guid.NewGuid());
            string groupDir = Path.Combine(root, "Solution", "Safety", "Demo");
            Directory.CreateDirectory(Path.Combine(groupDir, "Header Files"));
            Directory.CreateDirectory(Path.Combine(groupDir, "Source Files"));
            string cppPath = Path.Combine(groupDir, "Source Files", "Demo.cpp");
            string hPath = Path.Combine(groupDir, "Header Files", "Demo.h");
            System.IO.File.WriteAllText(cppPath, TrafoPipelineTests.Cpp);
            System.IO.File.WriteAllText(hPath, TrafoPipelineTests.H);
            try
            {
                var project = new SafetyProject();
                var group = new BuildGroupInfoCollection
                {
                    FolderNode = new GroupFolder(project, groupDir),
                    ListOfTransformationBundles = new List<TransformationBundle> { new TransformationBundle
                    {
                        HeaderFileTuple = new Tuple<FileNode, uint>(File(project, hPath), 0x1A2Bu),
                        SourceFileTuple = new Tuple<FileNode, uint>(File(project, cppPath), 0xBEEF01u)
                    } },
                    ListOfAliasDeviceStandardInExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceStandardOutExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceSafetyInExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceSafetyOutExchangeData = new List<IoDeviceExchangeData>()
                };
                var data = new ExtendedSafetyProjectBuildProcessExchangeData
                {
                    BuildType = BuildType.SafeBuild,
                    ConfigName = "Release",
                    ConfigPlatForm = "TwinCAT UM (x64)",
                    ProjectCRC = 0x1234,
                    BuildGroupInfoCollection = new List<BuildGroupInfoCollection> { group }
                };

                var result = new TSafetyPLCBuildProcess(data, new List<Toolset>(), "Current", toolset, false).Build();

                Assert.Equal(MSBuildResult.Successful, result.BuildResult);
                string build = Path.Combine(groupDir, "Build");
                foreach (string file in new[] { "Demo.vcxproj", "DemoCoded.vcxproj", "DemoIoDataCoded.h", "SafeModuleBase.h", "SafeModuleCodedBase.h", "CodedType.h", "ExtDepend.h", "ExtDepend.cpp", "CodingHandler.h", "ProjectDTSCoded.h", "ProjectLUTSCoded.h" })
                    Assert.True(System.IO.File.Exists(Path.Combine(build, file)), file);
                Assert.Contains("VOID CDemoCoded::CycleUpdateCoded(){FPRO(0);", System.IO.File.ReadAllText(Path.Combine(build, "DemoCoded.cpp")));
                Assert.Contains("CCodedType<UINT16> _u16Counter_;", System.IO.File.ReadAllText(Path.Combine(build, "DemoCoded.h")));
                Assert.True(group.WithSafetyWarnings);
                Assert.NotEmpty(group.ListOfTransformationBundles[0].CodingTransformationObject.mModuleVariables);

                // a data type the transformation does not allow
                System.IO.File.WriteAllText(cppPath, TrafoPipelineTests.Cpp.Replace("\t\tBOOL bResult = true;", "\t\tdouble fTmp;\n\t\tBOOL bResult = true;"));
                result = new TSafetyPLCBuildProcess(data, new List<Toolset>(), "Current", toolset, false).Build();

                Assert.Equal(MSBuildResult.Failed, result.BuildResult);
                Assert.Equal(MSBuildResult.Successful, group.PreBuildResult.StepResult);
                Assert.Equal(MSBuildResult.Failed, group.TrafoResult.StepResult);
                Assert.Contains("T2002 at line 32: not allowed data type 'double'", (List<string>)group.TrafoResult.ReturnCollection);
                Assert.False(System.IO.File.Exists(Path.Combine(build, "DemoCoded.cpp")));
            }
            finally
            {
                Directory.Delete(libs, true);
                Directory.Delete(root, true);
            }
        }

        // J02 -> J10: the group of the Safety C project that the new-project wizard writes, handed
        // to the build process as TargetSystemConfigTSafetyPLC.Build hands it (the project's Build
        // command reaches that through SafetyProjectBuilder; a Safety C project's load needs the
        // package's Safety C options page, a VS Shell dialog page that cannot be made under Mono,
        // so the group is given as the SafetyC handler lists it from the header and source
        // folders). For x64 the coded project links the objects where the uncoded one puts them.
        [Fact]
        public void GroupOfTheWizardsSafetyCProjectBuildsIntoItsBuildFiles()
        {
            string toolset = "J10-" + Guid.NewGuid().ToString("N");
            string libs = BuildFilesTests.MakeToolset(toolset);
            string root = Path.Combine(Path.GetTempPath(), "buildproc-" + Guid.NewGuid());
            string projectDir = Path.Combine(root, "Plant");
            object[] context = { WizardContextParameters.vsWizardNewProject, "Plant", projectDir, "inst", false, "", true };
            object[] custom = { "TSafetyPLC", "SafetyC", "TSafetyPLC", "SafetyC", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcSafePlcWizard", "SafetyC.xml") };
            var customParameters = new TcSafePlcWizardCustomParameters(ref custom);
            customParameters.SelectedTargetSystem = Resource.TSafetyPLC;
            customParameters.SelectedProgLanguage = Resource.SafetyC;
            try
            {
                new TcSafePlcProjectGenerator(null, new WizardContextParameters(ref context), customParameters, "TSafetyPLC", "SafetyC", "Tester", "PlantInt").GenerateProject();
                string groupDir = Path.Combine(projectDir, "TwinSafeGroup1");
                Assert.True(System.IO.File.Exists(Path.Combine(groupDir, "Header Files", "TwinSafeGroup1IoData.h")));
                Assert.True(System.IO.File.Exists(Path.Combine(groupDir, "Header Files", "SafeModuleHelper.h")));

                var project = new SafetyProject();
                var group = new BuildGroupInfoCollection
                {
                    FolderNode = new GroupFolder(project, groupDir),
                    ListOfTransformationBundles = new List<TransformationBundle> { new TransformationBundle
                    {
                        HeaderFileTuple = new Tuple<FileNode, uint>(File(project, Path.Combine(groupDir, "Header Files", "TwinSafeGroup1.h")), 1u),
                        SourceFileTuple = new Tuple<FileNode, uint>(File(project, Path.Combine(groupDir, "Source Files", "TwinSafeGroup1.cpp")), 2u)
                    } },
                    ListOfAliasDeviceStandardInExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceStandardOutExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceSafetyInExchangeData = new List<IoDeviceExchangeData>(),
                    ListOfAliasDeviceSafetyOutExchangeData = new List<IoDeviceExchangeData>()
                };
                var data = new ExtendedSafetyProjectBuildProcessExchangeData
                {
                    BuildType = BuildType.SafeBuild,
                    ConfigName = "Debug",
                    ConfigPlatForm = "TwinCAT UM (x64)",
                    BuildGroupInfoCollection = new List<BuildGroupInfoCollection> { group }
                };

                Assert.Equal(MSBuildResult.Successful, new TSafetyPLCBuildProcess(data, new List<Toolset>(), "Current", toolset, false).Build().BuildResult);
                string build = Path.Combine(groupDir, "Build");
                Assert.Contains("VOID CTwinSafeGroup1Coded::CycleUpdateCoded()", System.IO.File.ReadAllText(Path.Combine(build, "TwinSafeGroup1Coded.cpp")));
                XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
                string objects = XDocument.Load(Path.Combine(build, "TwinSafeGroup1.vcxproj")).Descendants(ns + "IntDir").Single().Value;
                string[] link = XDocument.Load(Path.Combine(build, "TwinSafeGroup1Coded.vcxproj")).Descendants(ns + "AdditionalDependencies").First().Value.Split(';');
                Assert.Contains(objects + "TwinSafeGroup1.obj", link);
                Assert.Contains(objects + "ExtDepend.obj", link);
            }
            finally
            {
                Directory.Delete(libs, true);
                Directory.Delete(root, true);
            }
        }
    }
}
