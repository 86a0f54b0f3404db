using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.Build.Framework;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Builds a target of the safety project for one configuration and platform in the
    /// background (a Safety C project through its target system, others through the MSBuild
    /// file), writing the build's messages to the output pane, and reports the result when the
    /// build has ended.
    /// </summary>
    internal class SafetyProjectBuilder
    {
        private readonly SafetyProjectNode mProject;

        public SafetyProjectBuilder(SafetyProjectNode project)
        {
            mProject = project;
        }

        public void BuildAsync(IVsOutputWindowPane output, string target, Action<MSBuildResult, string> onCompleted, string configName, string platformName)
        {
            // A Safety C project is built and cleaned by its target system, which supplements the
            // project system's build (the project file has no targets of its own).
            var safetyPlc = mProject.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigTSafetyPLC;
            if (safetyPlc != null && mProject.ApplicationLanguageHandler.ApplicationLanguage is SafetyC)
            {
                Task.Run(() =>
                {
                    MSBuildResult result = MSBuildResult.Failed;
                    try
                    {
                        result = target == "Clean" ? safetyPlc.Clean(output, target, configName, platformName) : safetyPlc.Build(output, target, configName, platformName);
                    }
                    catch (Exception e)
                    {
                        output?.OutputStringThreadSafe(e.Message + "\n");
                    }
                    onCompleted(result, target);
                });
                return;
            }
            string projectFile = mProject.BuildProject.FullPath;
            var globalProperties = new Dictionary<string, string>
            {
                { "Configuration", configName },
                { "Platform", platformName },
            };
            Task.Run(() =>
            {
                MSBuildResult result = MSBuildResult.Failed;
                try
                {
                    var parameters = new BuildParameters(new ProjectCollection())
                    {
                        Loggers = new ILogger[] { new OutputPaneLogger(output) },
                    };
                    var request = new BuildRequestData(projectFile, globalProperties, null, new[] { target }, null);
                    BuildResult buildResult = BuildManager.DefaultBuildManager.Build(parameters, request);
                    if (buildResult.OverallResult == BuildResultCode.Success)
                    {
                        result = MSBuildResult.Successful;
                    }
                }
                catch (Exception e)
                {
                    output?.OutputStringThreadSafe(e.Message + "\n");
                }
                onCompleted(result, target);
            });
        }

        /// <summary>
        /// Writes the errors, warnings and messages of normal importance of a build to an output
        /// pane.
        /// </summary>
        private class OutputPaneLogger : ILogger
        {
            private readonly IVsOutputWindowPane mOutput;

            public OutputPaneLogger(IVsOutputWindowPane output)
            {
                mOutput = output;
            }

            public LoggerVerbosity Verbosity { get; set; } = LoggerVerbosity.Normal;

            public string Parameters { get; set; }

            public void Initialize(IEventSource eventSource)
            {
                eventSource.ErrorRaised += (sender, e) => Write(string.Format("{0}({1},{2}): error {3}: {4}", e.File, e.LineNumber, e.ColumnNumber, e.Code, e.Message));
                eventSource.WarningRaised += (sender, e) => Write(string.Format("{0}({1},{2}): warning {3}: {4}", e.File, e.LineNumber, e.ColumnNumber, e.Code, e.Message));
                eventSource.MessageRaised += (sender, e) =>
                {
                    if (e.Importance != MessageImportance.Low)
                    {
                        Write(e.Message);
                    }
                };
            }

            public void Shutdown()
            {
            }

            private void Write(string text)
            {
                if (mOutput != null)
                {
                    mOutput.OutputStringThreadSafe(text + "\n");
                }
            }
        }
    }
}
