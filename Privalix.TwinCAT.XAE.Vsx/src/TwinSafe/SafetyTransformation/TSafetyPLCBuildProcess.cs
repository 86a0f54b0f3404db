/*
 * Builds each group of a safety project in three steps: GenerateBuildFiles writes the temporary
 * files, Transform runs the static transformation pipeline, and BuildProjects runs MSBuild on the
 * uncoded and coded projects. Transform and BuildProjects both work on the one shared
 * CodingTransformationObject.Instance. Transform clears it for each group, and BuildProjects
 * stores the DLL checksum in it. BuildGroup then clones it into the group's bundle, so the clone
 * has to be taken after both steps. Results go into the shared exchange data that Build and Clean
 * return, and the static CancelledAsync lets other code stop the loop between groups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.FenraVik.SafetyTransformation.Templating;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Process = System.Diagnostics.Process;
#pragma warning disable VSTHRD010 // Invoke single-threaded types on Main thread

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Builds the SafetyC groups of a safety project. Per group the temporary build files are written
    /// into the group's build folder, the group's .cpp/.h pair is transformed into the coded pair
    /// there, and, when asked, the uncoded and the coded build project are built by MSBuild.
    /// The transformation pipeline is static, so groups are built one after the other.
    /// </summary>
    public class TSafetyPLCBuildProcess
    {
        /// <summary>
        /// Folder in each group folder holding the temporary build files.
        /// </summary>
        private const string BuildFolderName = "Build";

        /// <summary>
        /// Set to stop a running build; checked before each group.
        /// </summary>
        public static bool CancelledAsync = false;

        /// <summary>
        /// Files, relative to a group folder, that are written before the build and must be
        /// writable (besides the group's IO header).
        /// </summary>
        public static List<string> FileListBuildProcessAccessibilityNeeded
        {
            get
            {
                // Each get builds a new list, so a caller can change the list it receives without
                // affecting later callers.
                return new List<string>
                {
                    Path.Combine("Header Files", "ProjectLUTS.h"),
                    Path.Combine("Header Files", "ProjectDTS.h")
                };
            }
        }

        /// <summary>
        /// Both the input and the output of the build: Build and Clean write BuildResult into it
        /// and return this same instance.
        /// </summary>
        private ExtendedSafetyProjectBuildProcessExchangeData mExchangeData;
        private List<Toolset> mListOfToolsets;
        private string mToolsVersion;
        private string mChosenToolsetVersion;
        /// <summary>
        /// When false, only the pre-build and the transformation run, and each group's BuildResult
        /// copies its transformation result.
        /// </summary>
        private bool mPerformBuildOperation;

        public TSafetyPLCBuildProcess(ExtendedSafetyProjectBuildProcessExchangeData exchangeData, List<Toolset> listOfToolsets, string toolsVersion, string chosenToolsetVersion, bool performBuildOperation)
        {
            mExchangeData = exchangeData;
            mListOfToolsets = listOfToolsets;
            mToolsVersion = toolsVersion;
            mChosenToolsetVersion = chosenToolsetVersion;
            mPerformBuildOperation = performBuildOperation;
        }

        /// <summary>
        /// Builds every group; the overall result fails when one group fails. With
        /// StopOnBuildGroupError the remaining groups are skipped after the first failure.
        /// </summary>
        public ExtendedSafetyProjectBuildProcessExchangeData Build()
        {
            // Both flags are reset so that a cancel left over from an earlier run does not stop
            // this build at once. The pipeline keeps its own flag apart from this one.
            CancelledAsync = false;
            PipelineModuleBase.CancelledAsync = false;
            // The result starts as Successful, and only failures overwrite it, so a single failing
            // group leaves the whole build Failed.
            mExchangeData.BuildResult = MSBuildResult.Successful;

            foreach (BuildGroupInfoCollection group in mExchangeData.BuildGroupInfoCollection)
            {
                // This flag is read only here, so a group that is already building runs to its
                // end.
                if (CancelledAsync)
                {
                    Output("Build cancelled.");
                    mExchangeData.BuildResult = MSBuildResult.Failed;
                    break;
                }

                Output("------ Build started: " + group.FolderNode.Caption + " (" + mExchangeData.ConfigPlatForm + ") ------");
                if (!BuildGroup(group))
                {
                    mExchangeData.BuildResult = MSBuildResult.Failed;
                    // Without this setting the loop goes on with the next group, but the overall
                    // result stays Failed.
                    if (mExchangeData.StopOnBuildGroupError)
                    {
                        break;
                    }
                }
            }

            return mExchangeData;
        }

        /// <summary>
        /// Removes the build folder of every group.
        /// </summary>
        public ExtendedSafetyProjectBuildProcessExchangeData Clean()
        {
            // A failed delete is reported and the loop goes on with the other groups. A folder
            // that does not exist still counts as cleaned.
            mExchangeData.BuildResult = MSBuildResult.Successful;
            foreach (BuildGroupInfoCollection group in mExchangeData.BuildGroupInfoCollection)
            {
                string buildFolder = Path.Combine(group.FolderNode.Url, BuildFolderName);
                try
                {
                    if (Directory.Exists(buildFolder))
                    {
                        Directory.Delete(buildFolder, true);
                    }
                    Output("Cleaned " + buildFolder);
                }
                catch (Exception e)
                {
                    Output("Clean of " + buildFolder + " failed: " + e.Message);
                    mExchangeData.BuildResult = MSBuildResult.Failed;
                }
            }
            return mExchangeData;
        }

        private bool BuildGroup(BuildGroupInfoCollection group)
        {
            string groupName = group.FolderNode.Caption;
            // This is the same folder Clean deletes, so a clean removes everything generated here.
            string buildFolder = Path.Combine(group.FolderNode.Url, BuildFolderName);

            // Pre-build: the temporary build files
            group.PreBuildResult.StepResult = GenerateBuildFiles(group, buildFolder) ? MSBuildResult.Successful : MSBuildResult.Failed;
            // An early return skips the transformation and the clone at the end, so the bundle
            // keeps its earlier CodingTransformationObject.
            if (group.PreBuildResult.StepResult == MSBuildResult.Failed)
            {
                Output(groupName + ": generation of the build files failed.");
                return false;
            }

            // Transformation of the .cpp/.h pair into the coded pair
            TransformationBundle bundle = group.ListOfTransformationBundles[0];
            List<string> report;
            // Only the first bundle of the group is transformed.
            group.TrafoResult.StepResult = Transform(group, bundle, buildFolder, out report) ? MSBuildResult.Successful : MSBuildResult.Failed;
            group.TrafoResult.ReturnCollection = report;
            // MSBuild runs only after a successful transformation, and only when building was
            // asked for.
            if (group.TrafoResult.StepResult == MSBuildResult.Successful && mPerformBuildOperation)
            {
                group.BuildResult.StepResult = BuildProjects(group, buildFolder) ? MSBuildResult.Successful : MSBuildResult.Failed;
            }
            else
            {
                // For example, a Successful transformation with building turned off gives a
                // Successful BuildResult, and a Failed transformation gives a Failed one.
                group.BuildResult.StepResult = group.TrafoResult.StepResult;
            }

            // The bundle keeps the state of this group's transformation (and the DLL checksum).
            bundle.CodingTransformationObject = (CodingTransformationObject)CodingTransformationObject.Instance.Clone();
            // A clone is needed because the next group's Transform clears the shared instance. It
            // is taken after BuildProjects so that it includes the DLL checksum.
            return group.BuildResult.StepResult == MSBuildResult.Successful;
        }

        private bool GenerateBuildFiles(BuildGroupInfoCollection group, string buildFolder)
        {
            string groupName = group.FolderNode.Caption;
            try
            {
                // CreateDirectory does nothing when the folder already exists. CodedType.h is
                // written before the generators run.
                Directory.CreateDirectory(buildFolder);
                File.WriteAllText(Path.Combine(buildFolder, "CodedType.h"), CodedTypeH.mContent);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error creating the build folder: " + e.Message);
                return false;
            }

            // The && chain stops at the first generator that returns false, so the files after it
            // are not written and the group fails.
            return TemporaryBuildFilesGeneration.GenerateUncodedBuildProjectFile(group, Path.Combine(buildFolder, groupName + ".vcxproj"), mExchangeData.ConfigPlatForm, mExchangeData.ConfigName, mChosenToolsetVersion, mExchangeData.ProjectCRC)
                && TemporaryBuildFilesGeneration.GenerateCodedBuildProjectFile(group, Path.Combine(buildFolder, groupName + "Coded.vcxproj"), mExchangeData.ConfigPlatForm, mExchangeData.ConfigName, mChosenToolsetVersion, mExchangeData.ProjectCRC)
                && TemporaryBuildFilesGeneration.GenerateIoDataHeaderCoded(group, Path.Combine(buildFolder, groupName + "IoDataCoded.h"))
                && TemporaryBuildFilesGeneration.GenerateSafeModuleBaseUncoded(Path.Combine(buildFolder, "SafeModuleBase.h"))
                && TemporaryBuildFilesGeneration.GenerateSafeModuleBaseCoded(Path.Combine(buildFolder, "SafeModuleCodedBase.h"))
                && TemporaryBuildFilesGeneration.GenerateExtDependH(Path.Combine(buildFolder, "ExtDepend.h"))
                && TemporaryBuildFilesGeneration.GenerateExtDependCpp(Path.Combine(buildFolder, "ExtDepend.cpp"))
                && TemporaryBuildFilesGeneration.GenerateCodingHandlerHeaderFile(Path.Combine(buildFolder, "CodingHandler.h"))
                && TemporaryBuildFilesGeneration.GenerateProjectDTSCodedHeaderFile(Path.Combine(buildFolder, "ProjectDTSCoded.h"))
                && TemporaryBuildFilesGeneration.GenerateProjectLUTSCodedHeaderFile(group.ListOfLuts ?? new List<ProjectLUTConfig>(), Path.Combine(buildFolder, "ProjectLUTSCoded.h"));
        }

        private bool Transform(BuildGroupInfoCollection group, TransformationBundle bundle, string buildFolder, out List<string> report)
        {
            // The report starts empty so that the catch block can add to it even when DoReportAll
            // never ran.
            report = new List<string>();
            // The trailing separator makes the first GetDirectoryName below return the build
            // folder itself.
            string relPath = buildFolder + Path.DirectorySeparatorChar;
            string cpp = Path.GetFileName(bundle.SourceFileTuple.Item1.Url);
            string h = Path.GetFileName(bundle.HeaderFileTuple.Item1.Url);
            // For example, "Group1.cpp" gives "Group1Coded.cpp".
            string codedCpp = Path.GetFileNameWithoutExtension(cpp) + "Coded.cpp";
            string codedH = Path.GetFileNameWithoutExtension(h) + "Coded.h";

            CodingTransformationObject trafoObject = CodingTransformationObject.Instance;
            // Clearing removes the state the previous group left in the shared instance.
            trafoObject.Clear();
            trafoObject.mModuleName = group.FolderNode.Caption;
            trafoObject.currModuleDatabaseRef = XDocument.Parse(SafeModuleDatabaseTemplate.FileContent);
            // The checksum stays null until BuildProjects hashes the DLL.
            trafoObject.mDllSha256Checksum = null;
            trafoObject.MSBuildProc = new Process();
            trafoObject.MSBuildProc.StartInfo.FileName = MSBuildPath();
            trafoObject.PlatformToolsetSelected = mChosenToolsetVersion;

            PipelineModuleBase.PipelineState executed = PipelineModuleBase.PipelineState.Failed;
            try
            {
                File.Copy(bundle.SourceFileTuple.Item1.Url, Path.Combine(buildFolder, cpp), true);
                File.Copy(bundle.HeaderFileTuple.Item1.Url, Path.Combine(buildFolder, h), true);
                // The coded outputs of an earlier run are removed so that stale files cannot be
                // mistaken for new output. File.Delete does not throw when a file is missing.
                File.Delete(Path.Combine(buildFolder, codedCpp));
                File.Delete(Path.Combine(buildFolder, codedH));

                // The float-literal conversion of the transformation builds its project four
                // folder levels above the transformation folder.
                string fplConv = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(relPath)))), "Build", "FPLConv");
                Directory.CreateDirectory(fplConv);
                File.WriteAllText(Path.Combine(fplConv, "FloatLiterals.vcxproj"), FPLiteralConversionTemplate.ProjectFileContent);
                File.WriteAllText(Path.Combine(fplConv, "FloatLiterals.cpp"), FPLiteralConversionTemplate.CppFileContent);
                File.WriteAllText(Path.Combine(fplConv, "PreBuild.bat"), FPLiteralConversionTemplate.PreBuildBatchFileContent);
                File.WriteAllText(Path.Combine(fplConv, "PostBuild.bat"), FPLiteralConversionTemplate.PostBuildBatchFileContent);

                // Scheduling runs only when both setup and init succeed. Otherwise executed stays
                // Failed.
                if (TrafoPipeline.Setup(false, cpp, codedCpp, h, codedH, relPath)
                    && PipelineModuleBase.DoInitAll() == PipelineModuleBase.PipelineState.Initialized)
                {
                    executed = PipelineModuleBase.DoScheduleAll();
                }
                // The report is collected even when setup or init failed.
                PipelineModuleBase.DoReportAll(out report);
            }
            catch (Exception e)
            {
                report.Add("Transformation failed: " + e.Message);
                executed = PipelineModuleBase.PipelineState.Failed;
            }
            finally
            {
                // Cleanup runs even after an exception, so the static pipeline is reset before the
                // next group.
                PipelineModuleBase.DoCleanupAll();
            }

            // The user report is judged separately from the pipeline state, and both must pass for
            // the method to return true.
            TransformationSuccess success = trafoObject.Success();
            // Warnings still count as success here. They are only flagged on the group.
            group.WithSafetyWarnings = success == TransformationSuccess.Warnings;
            ReportToErrorList(trafoObject);
            foreach (string line in report)
            {
                Output(line);
            }
            return executed == PipelineModuleBase.PipelineState.Executed && success != TransformationSuccess.Errors;
        }

        /// <summary>
        /// Builds the uncoded project (the objects the coded one links), then the coded project into
        /// the group's DLL.
        /// </summary>
        private bool BuildProjects(BuildGroupInfoCollection group, string buildFolder)
        {
            string groupName = group.FolderNode.Caption;
            // Configuration is always Release. For example, a ConfigPlatForm ending in "(x64)"
            // gives x64, and any other value gives Win32.
            var properties = new Dictionary<string, string>
            {
                { "Configuration", "Release" },
                { "Platform", mExchangeData.ConfigPlatForm.EndsWith("(x64)") ? "x64" : "Win32" },
                { "PlatformToolset", mChosenToolsetVersion }
            };

            try
            {
                ProjectInstance coded = null;
                // The uncoded project is built first. A failure returns at once, so the coded
                // project is never built. After the loop, coded holds the instance of the second
                // project.
                foreach (string projectFile in new[] { groupName + ".vcxproj", groupName + "Coded.vcxproj" })
                {
                    // Each project is evaluated in its own ProjectCollection, which is disposed
                    // after its build.
                    using (var collection = new ProjectCollection())
                    {
                        coded = new ProjectInstance(Path.Combine(buildFolder, projectFile), properties, mToolsVersion, collection);
                        BuildResult result = BuildManager.DefaultBuildManager.Build(new BuildParameters(collection), new BuildRequestData(coded, new[] { "Build" }));
                        Output(projectFile + ": " + result.OverallResult);
                        if (result.OverallResult != BuildResultCode.Success)
                        {
                            return false;
                        }
                    }
                }

                // This line is reached only when both builds succeeded. The TargetPath of the
                // coded project is taken as the group's DLL.
                group.DLLPath = coded.GetPropertyValue("TargetPath");
                using (SHA256 sha = SHA256.Create())
                {
                    // The checksum is stored in the shared instance, and BuildGroup then clones it
                    // into the bundle.
                    CodingTransformationObject.Instance.mDllSha256Checksum = sha.ComputeHash(File.ReadAllBytes(group.DLLPath));
                }
                return true;
            }
            catch (Exception e)
            {
                Output(groupName + ": build failed: " + e.Message);
                return false;
            }
        }

        private string MSBuildPath()
        {
            // A toolset with the matching ToolsVersion is preferred, otherwise the first toolset
            // is used. A null or empty list gives an empty path.
            Toolset toolset = mListOfToolsets?.Find(t => t.ToolsVersion == mToolsVersion) ?? mListOfToolsets?.FirstOrDefault();
            return toolset == null ? string.Empty : Path.Combine(toolset.ToolsPath, "MSBuild.exe");
        }

        private void ReportToErrorList(CodingTransformationObject trafoObject)
        {
            // Without a handler nothing goes to the error list, although Transform still writes
            // the report lines to the output.
            if (mExchangeData.ErrorListHandler == null)
            {
                return;
            }
            foreach (ReportItem item in trafoObject.mUserReport)
            {
                // Only Error and Warning items are listed, for example as "Group1.cpp(12):
                // message". Items of any other level are skipped.
                if (item.mLevel == ReportItemLevel.Error || item.mLevel == ReportItemLevel.Warning)
                {
                    string text = item.mFile + "(" + item.mLine + "): " + item.mMessage;
                    mExchangeData.ErrorListHandler.AddErrorTask(new GeneralErrorTask(text, item.mLevel == ReportItemLevel.Error ? TaskErrorCategory.Error : TaskErrorCategory.Warning, "SafetyCTransformation", mExchangeData.Hierarchy));
                }
            }
        }

        private void Output(string line)
        {
            Trace.WriteLine(line);
            // When there is no output pane, the line goes only to the trace.
            mExchangeData.OutputPane?.OutputStringThreadSafe(line + "\n");
        }
    }
}
