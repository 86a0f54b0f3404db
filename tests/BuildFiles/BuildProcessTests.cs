/*
 * Runs TSafetyPLCBuildProcess end to end in two ways. The first test writes a Demo group folder
 * with the pipeline tests' sources and builds it with a fresh toolset. It checks the files in the
 * group's Build folder and the coded output, then adds a disallowed double variable and expects
 * only the transformation step to fail. The second test generates the wizard's project, loads it
 * and walks the configuration interfaces to its buildable Debug configuration. It then builds and
 * cleans through Shell, which blocks until BuildEnd.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Tests.Trafo;
using Xunit;

namespace Tests.BuildFiles
{
    // Build files and transformation joined: TSafetyPLCBuildProcess builds a SafetyC group (build files, then the
    // transformation into the coded pair). The transformation's module table is static.
    [Collection("Pipeline")]
    public class BuildProcessTests
    {
        /// <summary>
        /// Minimal project node used as the root of the group folder and file nodes.
        /// </summary>
        private sealed class SafetyProject : ProjectNode
        {
            public override Guid ProjectGuid => Guid.Empty;
        }

        /// <summary>
        /// Folder node whose Url is the given directory plus a trailing separator; its caption is
        /// the directory's last segment, Demo, and the build is expected to put its Build folder
        /// inside it.
        /// </summary>
        private sealed class GroupFolder : FolderNode
        {
            private readonly string mUrl;
            public GroupFolder(ProjectNode root, string dir) : base(root, Path.GetFileName(dir), new ProjectElement(root, null, true)) { mUrl = dir + Path.DirectorySeparatorChar; }
            public override string Url => mUrl;
        }

        /// <summary>
        /// Wraps a path as a file node by setting the Include metadata of a new project element.
        /// Because this method is named File, the class spells out System.IO.File wherever it means
        /// the type.
        /// </summary>
        private static FileNode File(ProjectNode project, string path)
        {
            var element = new ProjectElement(project, null, true);
            element.SetMetadata(ProjectFileConstants.Include, path);
            return new FileNode(project, element);
        }

        [Fact]
        public void GroupIsTransformedIntoCodedPairAndRejectedSourceFailsTheBuild()
        {
            string toolset = "BuildFilesTest-" + Guid.NewGuid().ToString("N");
            string libs = BuildFilesTests.MakeToolset(toolset);
            string root = Path.Combine(Path.GetTempPath(), "buildproc-" + Guid.NewGuid());
            // The group folder's last segment, Demo, is the group name, which gives Demo.vcxproj,
            // DemoCoded.vcxproj and the other expected file names.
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
                        // The real header and source files are given with the same CRCs as in
                        // BuildFilesTests.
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

                // The build gets an empty toolset list, Current and the unique toolset name; Build
                // returns once it is done, and the result is read directly.
                var result = new TSafetyPLCBuildProcess(data, new List<Toolset>(), "Current", toolset, false).Build();

                Assert.Equal(MSBuildResult.Successful, result.BuildResult);
                string build = Path.Combine(groupDir, "Build");
                // Every generated build file must exist in groupDir/Build; the file name is the
                // assert message, so a failure names the missing file.
                foreach (string file in new[] { "Demo.vcxproj", "DemoCoded.vcxproj", "DemoIoDataCoded.h", "SafeModuleBase.h", "SafeModuleCodedBase.h", "CodedType.h", "ExtDepend.h", "ExtDepend.cpp", "CodingHandler.h", "ProjectDTSCoded.h", "ProjectLUTSCoded.h" })
                    Assert.True(System.IO.File.Exists(Path.Combine(build, file)), file);
                // The coded source is expected to begin the coded cycle update with FPRO(0),
                // checked as an exact string.
                Assert.Contains("VOID CDemoCoded::CycleUpdateCoded(){FPRO(0);", System.IO.File.ReadAllText(Path.Combine(build, "DemoCoded.cpp")));
                Assert.Contains("CCodedType<UINT16> _u16Counter_;", System.IO.File.ReadAllText(Path.Combine(build, "DemoCoded.h")));
                // Building these sources sets the group's safety-warning flag, and the
                // transformation object left on the bundle holds module variables.
                Assert.True(group.WithSafetyWarnings);
                Assert.NotEmpty(group.ListOfTransformationBundles[0].CodingTransformationObject.mModuleVariables);

                // a data type the transformation does not allow
                System.IO.File.WriteAllText(cppPath, TrafoPipelineTests.Cpp.Replace("\t\tBOOL bResult = true;", "\t\tdouble fTmp;\n\t\tBOOL bResult = true;"));
                // The same data and group objects are built again, so the step results read below
                // come from this second run.
                result = new TSafetyPLCBuildProcess(data, new List<Toolset>(), "Current", toolset, false).Build();

                Assert.Equal(MSBuildResult.Failed, result.BuildResult);
                // The pre-build step still succeeds; only the transformation step fails, and its
                // messages include the T2002 text with the type and line.
                Assert.Equal(MSBuildResult.Successful, group.PreBuildResult.StepResult);
                Assert.Equal(MSBuildResult.Failed, group.TrafoResult.StepResult);
                Assert.Contains("T2002 at line 32: not allowed data type 'double'", (List<string>)group.TrafoResult.ReturnCollection);
                // DemoCoded.cpp, which the first run wrote, is expected to be absent after the
                // failed run.
                Assert.False(System.IO.File.Exists(Path.Combine(build, "DemoCoded.cpp")));
            }
            finally
            {
                Directory.Delete(libs, true);
                Directory.Delete(root, true);
            }
        }

        // The Safety C project that the new-project wizard writes, loaded through the
        // factory and built as the shell builds it: the buildable configuration of Debug|TwinCAT UM
        // (x64), StartBuild with an output pane and a build status callback, until BuildEnd. Its
        // target system builds the group into the build files (the MSBuild of the generated
        // projects needs MSVC), the x64 coded project linking the objects where the uncoded one
        // puts them; StartClean removes them.
        [Fact]
        public void WizardsSafetyCProjectBuildsAndCleansFromTheBuildCommand()
        {
            // the libraries of the options page's default toolset, as the installation holds them
            string libs = BuildFilesTests.MakeToolset("v140");
            // A fresh temp root per run; the project is generated in its Plant folder.
            string root = Path.Combine(Path.GetTempPath(), "buildproc-" + Guid.NewGuid());
            string projectDir = Path.Combine(root, "Plant");
            try
            {
                // Writes the wizard's project into Plant as Plant.splcproj, which is then loaded.
                Tests.Project013.NewProjectLoadTests.GenerateSafetyCProject(projectDir);
                var project = Tests.Project013.SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                // Each call starts from the interface the previous call returned: the
                // configuration provider, the Debug configuration for the x64 platform, then its
                // buildable configuration. ThrowOnFailure turns any failing HRESULT into an
                // exception.
                ErrorHandler.ThrowOnFailure(project.GetCfgProvider(out IVsCfgProvider provider));
                ErrorHandler.ThrowOnFailure(((IVsCfgProvider2)provider).GetCfgOfName("Debug", "TwinCAT UM (x64)", out IVsCfg cfg));
                ErrorHandler.ThrowOnFailure(((IVsProjectCfg)cfg).get_BuildableProjectCfg(out IVsBuildableProjectCfg buildable));
                var shell = new Shell();
                // Shell is advised as the status callback before StartBuild, so it receives
                // BuildEnd for this build.
                ErrorHandler.ThrowOnFailure(buildable.AdviseBuildStatusCallback(shell, out uint cookie));

                // Run returns the fSuccess that BuildEnd passed, and 1 is expected for a
                // successful build.
                Assert.Equal(1, shell.Run(() => buildable.StartBuild(shell, 0)));
                string build = Path.Combine(projectDir, "TwinSafeGroup1", "Build");
                Assert.Contains("VOID CTwinSafeGroup1Coded::CycleUpdateCoded()", System.IO.File.ReadAllText(Path.Combine(build, "TwinSafeGroup1Coded.cpp")));
                XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
                // The uncoded project must contain exactly one IntDir, which is the folder its
                // objects go to.
                string objects = XDocument.Load(Path.Combine(build, "TwinSafeGroup1.vcxproj")).Descendants(ns + "IntDir").Single().Value;
                string[] link = XDocument.Load(Path.Combine(build, "TwinSafeGroup1Coded.vcxproj")).Descendants(ns + "AdditionalDependencies").First().Value.Split(';');
                // Link entries are split on ';' and must contain IntDir joined directly to each
                // object name, so IntDir has to end with a separator. For example, IntDir obj\
                // gives obj\TwinSafeGroup1.obj.
                Assert.Contains(objects + "TwinSafeGroup1.obj", link);
                Assert.Contains(objects + "ExtDepend.obj", link);

                // Clean runs through the same callback and must end successfully, removing the
                // generated sources and projects.
                Assert.Equal(1, shell.Run(() => buildable.StartClean(shell, 0)));
                Assert.False(System.IO.File.Exists(Path.Combine(build, "TwinSafeGroup1Coded.cpp")));
                Assert.False(System.IO.File.Exists(Path.Combine(build, "TwinSafeGroup1.vcxproj")));
            }
            finally
            {
                Directory.Delete(libs, true);
                Directory.Delete(root, true);
            }
        }

        /// <summary>The shell's output pane and build status callback: logs what it is told, tells when the build has ended.</summary>
        private sealed class Shell : IVsOutputWindowPane, IVsBuildStatusCallback
        {
            /// <summary>
            /// Set by BuildEnd and waited on by Run; Run resets it first so a signal left from an
            /// earlier build cannot end the wait.
            /// </summary>
            private readonly System.Threading.ManualResetEventSlim mEnded = new System.Threading.ManualResetEventSlim();
            /// <summary>
            /// The fSuccess value from the most recent BuildEnd.
            /// </summary>
            private int mSuccess;

            /// <summary>
            /// start must return a success HRESULT. Run then waits up to two minutes for BuildEnd,
            /// fails the test with no BuildEnd if it does not come, and otherwise returns the
            /// success flag.
            /// </summary>
            public int Run(Func<int> start)
            {
                mEnded.Reset();
                ErrorHandler.ThrowOnFailure(start());
                Assert.True(mEnded.Wait(TimeSpan.FromMinutes(2)), "no BuildEnd");
                return mSuccess;
            }

            /// <summary>
            /// pfContinue is left as passed, so the build is not cancelled.
            /// </summary>
            public int BuildBegin(ref int pfContinue) { Console.WriteLine("BuildBegin"); return VSConstants.S_OK; }
            public int BuildEnd(int fSuccess) { Console.WriteLine("BuildEnd " + fSuccess); mSuccess = fSuccess; mEnded.Set(); return VSConstants.S_OK; }
            public int Tick(ref int pfContinue) => VSConstants.S_OK;
            /// <summary>
            /// Everything written to the pane goes to the console without any added line break.
            /// </summary>
            public int OutputString(string pszOutputString) { Console.Write(pszOutputString); return VSConstants.S_OK; }
            /// <summary>
            /// The thread-safe and task-item variants all log through OutputString; their extra
            /// arguments are ignored.
            /// </summary>
            public int OutputStringThreadSafe(string pszOutputString) => OutputString(pszOutputString);
            public int OutputTaskItemString(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText) => OutputString(pszOutputString);
            public int OutputTaskItemStringEx(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText, string pszLookupKwd) => OutputString(pszOutputString);
            public int FlushToTaskList() => VSConstants.S_OK;
            public int Activate() => VSConstants.S_OK;
            public int Hide() => VSConstants.S_OK;
            public int Clear() => VSConstants.S_OK;
            /// <summary>
            /// The pane reports its name as Build.
            /// </summary>
            public int GetName(ref string pbstrPaneName) { pbstrPaneName = "Build"; return VSConstants.S_OK; }
            public int SetName(string pszPaneName) => VSConstants.S_OK;
        }
    }
}
