/*
 * Builds and debugs C++ module tests for a group folder by driving MSBuild.exe and the Visual
 * Studio debugger. The constructor finds the automation object of the current Visual Studio
 * process, picks an MSBuild toolset and runs a version check through the shared mBuildProc.
 * BuildASingleGroupModuleTests reuses that process's executable path and environment to write
 * template files into the group's "Test Files" folder and rebuild them.
 * DebugASingleGroupModuleTests starts the built ModuleTests.exe and attaches the debugger.
 * Progress and errors go to the output pane, and exceptions are caught and reported rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using EnvDTE;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Process = System.Diagnostics.Process;
using Thread = System.Threading.Thread;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class NonSafeModuleTestProcess
    {
        /// <summary>
        /// Created and configured in the constructor, then restarted by
        /// BuildASingleGroupModuleTests with new arguments but the same FileName and environment.
        /// </summary>
        private Process mBuildProc;
        private bool mReadyToDebug;
        private ProjectNode mProjectNode;
        /// <summary>
        /// Stays null when TryGetVsInstance finds no match, and DebugASingleGroupModuleTests needs
        /// it to attach the debugger.
        /// </summary>
        private _DTE mVsInstance;
        private IVsOutputWindowPane mOutputPane;
        public List<Toolset> mListOfToolsets;

        public string mSelectedToolset;
        public string mChosenToolsetOption;
        public bool mOpenTerminalWindowOption;

        public string mPlatform;

        /// <summary>
        /// Walks every moniker in the Running Object Table and returns the first entry that is a
        /// _DTE, whose display name starts with "!VisualStudio" and whose process id matches. It
        /// returns false with a null instance when none matches.
        /// </summary>
        public static bool TryGetVsInstance(int processId, out _DTE instance)
        {
            IntPtr numFetched = IntPtr.Zero;
            IRunningObjectTable runningObjectTable;
            IEnumMoniker monikerEnumerator;
            IMoniker[] monikers = new IMoniker[1];

            NativeMethods.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();

            while (monikerEnumerator.Next(1, monikers, numFetched) == 0)
            {
                IBindCtx ctx;
                NativeMethods.CreateBindCtx(0, out ctx);

                string runningObjectName;
                monikers[0].GetDisplayName(ctx, null, out runningObjectName);

                object runningObjectVal;
                runningObjectTable.GetObject(monikers[0], out runningObjectVal);

                if (runningObjectVal is _DTE && runningObjectName.StartsWith("!VisualStudio"))
                {
                    // The process id is the text between the first and second colon of the display
                    // name, so a name ending in ":4711" yields 4711.
                    int currentProcessId = Int32.Parse(runningObjectName.Split(':')[1]);

                    if (currentProcessId == processId)
                    {
                        instance = (_DTE)runningObjectVal;
                        return true;
                    }
                }
            }
            instance = null;
            return false;
        }

        private Dictionary<string, string> mToolsVersionToPlatformToolset = new Dictionary<string, string>()
        {
            { "4.0", "v100" },
            { "11.0", "v110" },
            { "12.0", "v120" },
            { "14.0", "v140" },
            { "15.0", "v141" },
        };

        public NonSafeModuleTestProcess(ProjectNode project, FolderNode folder, IVsOutputWindowPane pane, ProjectInstance projInstance, string chosenToolsetOption, bool openTerminalWindowOption)
        {
            mChosenToolsetOption = chosenToolsetOption;
            mOpenTerminalWindowOption = openTerminalWindowOption;

            mProjectNode = project;
            // Looks up the automation object of the Visual Studio process hosting this code, which
            // the debugger attach step uses later.
            mReadyToDebug = TryGetVsInstance(Process.GetCurrentProcess().Id, out mVsInstance);
            mOutputPane = pane;
            mListOfToolsets = (List<Toolset>)mProjectNode.BuildEngine.Toolsets;

            try
            {
                // The platform is fixed to Win32; the project's Platform global property is read
                // but does not change mPlatform.
                string platform = projInstance.GlobalProperties["Platform"];
                mPlatform = "Win32";
                mBuildProc = new Process();
                // Removes these Visual Studio variables from the environment the child MSBuild
                // inherits. Because the same process object is reused for the module test build,
                // that build runs without them as well.
                mBuildProc.StartInfo.EnvironmentVariables.Remove("VisualStudioDir");
                mBuildProc.StartInfo.EnvironmentVariables.Remove("VisualStudioEdition");
                mBuildProc.StartInfo.EnvironmentVariables.Remove("VisualStudioVersion");
                mBuildProc.StartInfo.EnvironmentVariables.Remove("PkgDefApplicationConfigFile");
                mBuildProc.StartInfo.EnvironmentVariables.Remove("XTC_IDE");
                // Only a version query, so a working MSBuild.exe exits quickly with code 0.
                mBuildProc.StartInfo.Arguments = "/version /nologo";
                mBuildProc.StartInfo.RedirectStandardOutput = true;
                mBuildProc.StartInfo.UseShellExecute = false;
                mBuildProc.StartInfo.CreateNoWindow = true;

                Toolset toolset = null;

                string searchString = string.Empty;

                // Maps the platform toolset name to an MSBuild ToolsVersion. Unknown options fall
                // back to "14.0". Note that "v100" looks for "4.0", as in the dictionary above.
                if (mChosenToolsetOption.Equals("v100"))
                {
                    searchString = "4.0";
                }
                else if (mChosenToolsetOption.Equals("v110"))
                {
                    searchString = "11.0";
                }
                else if (mChosenToolsetOption.Equals("v120"))
                {
                    searchString = "12.0";
                }
                else if (mChosenToolsetOption.Equals("v140"))
                {
                    searchString = "14.0";
                }
                else if (mChosenToolsetOption.Equals("v141"))
                {
                    searchString = "15.0";
                }
                else
                {
                    searchString = "14.0";
                }

                // If no installed toolset has the wanted ToolsVersion, toolset stays null and the
                // exception below is raised.
                toolset = mListOfToolsets.Find(t => t.ToolsVersion.Equals(searchString)) ?? toolset;

                // The chosen option is kept as the platform toolset even when it was unknown and
                // the lookup fell back to "14.0".
                mSelectedToolset = mChosenToolsetOption;

                if (toolset != null)
                {
                    mOutputPane.OutputStringThreadSafe("Checking " + mChosenToolsetOption + " platform toolset... ");

                    // After a failure in this try block, FileName is never set, so the later Start
                    // in BuildASingleGroupModuleTests throws and is reported as a build failure.
                    mBuildProc.StartInfo.FileName = toolset.ToolsPath + Path.DirectorySeparatorChar + "MSBuild.exe";
                }
                else
                {
                    throw new Exception("Unable to detect Microsoft build tools!");
                }

                // Start the child process.
                mBuildProc.Start();
                // Wait at most 5 seconds for the toolset check.
                if (!mBuildProc.WaitForExit(5000))
                {
                    throw new Exception("MSBuild.exe timed out!");
                }

                if (mBuildProc.ExitCode == 0)
                {
                    mOutputPane.OutputStringThreadSafe("OK!" + "\n");
                }
                else
                {
                    mOutputPane.OutputStringThreadSafe("failed!" + "\n");

                    // Output is read only after exit and only on failure; it is split on both
                    // Windows and Unix line endings.
                    string[] buildMessages = mBuildProc.StandardOutput.ReadToEnd().Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                    foreach (var message in buildMessages)
                    {
                        mOutputPane.OutputStringThreadSafe(message + "\n");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only reported here, so the object is still constructed and callers
                // get no exception.
                mOutputPane.OutputStringThreadSafe("Non-safe build process failure: " + e.Message + "\n");
            }
        }

        /// <summary>
        /// Writes the module test project and sources into the parent folder's "Test Files"
        /// directory, then runs a Debug Rebuild of ModuleTests.vcxproj for Win32 with the selected
        /// toolset. It returns true only when MSBuild exits with code 0 and no exception occurs.
        /// </summary>
        public bool BuildASingleGroupModuleTests(FolderNode folder)
        {
            try
            {
                string testFilesPath = System.IO.Path.Combine(((FolderNode)folder.Parent).Url, "Test Files");
                mOutputPane.OutputStringThreadSafe("\n" + "------ Build started: Module Tests: " + ((FolderNode)folder.Parent).Caption + " (" + mPlatform + ") ------" + "\n");

                // Setup MSBuild start information arguments
                string arguments = String.Empty;
                string buildMode = "Debug";
                arguments = "/nologo";
                arguments += " /verbosity:m";

                // Walks two levels up from the executing assembly's file to its grandparent folder
                // and appends Common\Toolsets\<toolset>. For example, X\Ext\a.dll gives
                // X\Common\Toolsets\v140; this path is passed into the project template.
                string toolsetPath = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).Path));
                toolsetPath = System.IO.Path.GetDirectoryName(toolsetPath);
                toolsetPath = System.IO.Path.Combine(toolsetPath, "Common", "Toolsets", mSelectedToolset);
                
                string projFilePath = System.IO.Path.Combine(testFilesPath, "ModuleTests.vcxproj");

                // Replaces the "/version /nologo" arguments left over from the constructor's
                // toolset check.
                mBuildProc.StartInfo.Arguments = arguments;
                mBuildProc.StartInfo.Arguments += " /target:Rebuild";
                mBuildProc.StartInfo.Arguments += " /property:Configuration=" + buildMode;
                mBuildProc.StartInfo.Arguments += " /property:Platform=" + mPlatform;
                mBuildProc.StartInfo.Arguments += " /property:PlatformToolset=" + mSelectedToolset;
                mBuildProc.StartInfo.Arguments += " /property:TC3SafetyEditor=true";
                mBuildProc.StartInfo.Arguments += " \"" + projFilePath + "\"";

                // Unless write-protected, create Module Tests project file with user file out of template
                if (!File.Exists(projFilePath) || !new FileInfo(projFilePath).IsReadOnly)
                {
                    // Both template names come from the folder tree: the grandparent folder's
                    // caption and the parent folder's caption.
                    File.WriteAllText(projFilePath, ModuleTestsTemplate.GetProjFileContent(toolsetPath, "", folder.Parent.Parent.Caption, folder.Parent.Caption));
                }
                if (!File.Exists(projFilePath + ".user") || !new FileInfo(projFilePath + ".user").IsReadOnly)
                {
                    File.WriteAllText(projFilePath + ".user", ModuleTestsTemplate.mContentModuleTestProjUser);
                }

                // Unless write-protected, create Main.cpp file out of template
                string mainCppPath = System.IO.Path.Combine(testFilesPath, "main.cpp");
                if (!File.Exists(mainCppPath) || !new FileInfo(mainCppPath).IsReadOnly)
                {
                    File.WriteAllText(mainCppPath, ModuleTestsTemplate.mContentMainCppFile);
                }

                // Unless write-protected, create ModuleTests.h file out of template
                string moduleTestsHPath = System.IO.Path.Combine(testFilesPath, "ModuleTests.h");
                if (!File.Exists(moduleTestsHPath) || !new FileInfo(moduleTestsHPath).IsReadOnly)
                {
                    File.WriteAllText(moduleTestsHPath, ModuleTestsTemplate.mContentModuleTestHFile);
                }

                // Start the child process.
                mBuildProc.Start();

                string buildOutput = "";
                // ReadToEnd blocks until the child closes its output, and the read after the loop
                // picks up anything left once the process has exited. Reading before checking
                // ExitCode also keeps a full pipe from stalling the child.
                while (!mBuildProc.HasExited)
                {
                    buildOutput += mBuildProc.StandardOutput.ReadToEnd();
                }
                buildOutput += mBuildProc.StandardOutput.ReadToEnd();

                string[] buildMessages = buildOutput.ToString().Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                foreach (var message in buildMessages)
                {
                    mOutputPane.OutputStringThreadSafe(message + "\n");
                }

                if (mBuildProc.ExitCode == 0)
                {
                    mOutputPane.OutputStringThreadSafe("Module Tests build succeeded!" + "\n");
                }
                else
                {
                    mOutputPane.OutputStringThreadSafe("Module Tests build failed with errors!" + "\n");
                    return false;
                }
            }
            catch (Exception e)
            {
                mOutputPane.OutputStringThreadSafe("Non-safe build process failure: " + e.Message + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts ModuleTests.exe with the argument "Debug" and attaches this Visual Studio
        /// instance's debugger to it. It returns false only when an exception is thrown; a missing
        /// executable or a failed attach is reported to the pane but still returns true.
        /// </summary>
        public bool DebugASingleGroupModuleTests(FolderNode folder)
        {
            try
            {
                string moduleTestsPath = System.IO.Path.Combine(System.IO.Path.Combine(((FolderNode)folder.Parent).Url, "Test Files"), "ModuleTests.exe");
                if (File.Exists(moduleTestsPath))
                {
                    Process debugProc = new Process();
                    debugProc.StartInfo.FileName = moduleTestsPath;
                    debugProc.StartInfo.Arguments = "Debug";
                    // Without a terminal window, output is redirected and forwarded line by line
                    // to the pane through DebugProc_OutputDataReceived. With a terminal window,
                    // the child writes to its own console.
                    debugProc.StartInfo.RedirectStandardOutput = !mOpenTerminalWindowOption;
                    debugProc.StartInfo.UseShellExecute = false;
                    debugProc.StartInfo.CreateNoWindow = !mOpenTerminalWindowOption;
                    if (!mOpenTerminalWindowOption)
                    {
                        debugProc.OutputDataReceived += DebugProc_OutputDataReceived;
                    }

                    // Start the child process.
                    if (debugProc.Start())
                    {
                        // The half-second pause gives the new process time to appear in the
                        // debugger's local process list before the id is matched.
                        Thread.Sleep(500);
                        if (!mOpenTerminalWindowOption)
                        {
                            debugProc.BeginOutputReadLine();
                        }

                        bool attached = false;
                        // If mVsInstance is null because no automation object was found, this
                        // access throws and the catch reports a debugging failure.
                        foreach (EnvDTE.Process proc in mVsInstance.Debugger.LocalProcesses)
                        {
                            if (proc.ProcessID == debugProc.Id)
                            {
                                proc.Attach();
                                attached = true;
                                break;
                            }
                        }
                        if (!attached)
                        {
                            mOutputPane.OutputStringThreadSafe("Unable to attach to ModuleTests.exe for debugging!" + "\n");
                        }
                        else
                        {
                            // Blocks the caller until the debugged program exits, which happens
                            // only when the attach succeeded.
                            debugProc.WaitForExit();
                        }
                    }
                    else
                    {
                        mOutputPane.OutputStringThreadSafe("Unable to start ModuleTests.exe for debugging!" + "\n");
                    }
                }
                else
                {
                    mOutputPane.OutputStringThreadSafe("ModuleTests.exe does not exist! Try Module Test Build." + "\n");
                }
            }
            catch (Exception e)
            {
                mOutputPane.OutputStringThreadSafe("Module Tests debugging failure: " + e.Message + "\n");
                return false;
            }
            return true;

        }

        private void DebugProc_OutputDataReceived(Object sender, DataReceivedEventArgs e)
        {
            // At end of stream e.Data is null, so only a newline is written.
            mOutputPane.OutputStringThreadSafe(e.Data + "\n");
        }

        public bool RunASingleGroupModuleTests(FolderNode folder)
        {
            return false;
        }
    }
}
