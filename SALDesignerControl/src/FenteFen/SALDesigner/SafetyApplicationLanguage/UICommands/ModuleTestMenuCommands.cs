/*
 * Three context-menu commands build, debug and run the module tests of a selected test folder in a
 * safety project. Each command appears only when the selection is a SafetyFolderNode of type Test,
 * and each reads the shared ModuleTestStatus.Active flag when it decides whether it is enabled.
 * When invoked, a command picks an output window pane and builds a NonSafeModuleTestProcess from
 * the project instance and the package's toolset options. It then runs the matching build, debug
 * or run method on a BackgroundWorker. The worker sets the flag when its work starts and clears it
 * on completion, so all three commands see the same busy state.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.ComponentModel;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using VSLangProj;
using Microsoft.CSharp.RuntimeBinder;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Project;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.Ads;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using Microsoft.Build.Utilities;
using Microsoft.Build.Framework;
using Microsoft.Internal.VisualStudio.PlatformUI;
using EnvDTE80;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Static holder for the busy flag that the three QueryStatus methods read and their background
    /// workers write.
    /// </summary>
    public class ModuleTestStatus
    {
        /// <summary>
        /// True from the start of a worker's DoWork until its RunWorkerCompleted handler runs.
        /// Because it is static, it is one value for the whole process, shared across every project
        /// and test folder.
        /// </summary>
        public static bool Active = false;
    }

    /// <summary>
    /// This class implements the command for the build command for module tests
    /// </summary>
    internal class BuildModuleTestsMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Constructor of the command
        /// </summary>
        /// <param name="package">Instance of the package this command belongs to.</param>
        public BuildModuleTestsMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.BuildModuleTestsCmdId)
        {
        }

        /// <summary>
        /// Visual Studio calls this to refresh the menu item. An idle Test folder makes the item
        /// visible and enabled, and a busy Test folder makes it visible but disabled. Any other
        /// selection hides it and marks it unsupported.
        /// </summary>
        protected override void QueryStatus()
        {
            SafetyFolderNode selected = GetSelection() as SafetyFolderNode;

            if (selected != null &&
                FolderType.Test == selected.Type &&
                !ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = true;
                Supported = true;
            }
            else if (selected != null &&
                FolderType.Test == selected.Type &&
                ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = false;
                Supported = true;
            }
            else
            {
                // Hide/Disable the Build Option for the SafetyProject
                Visible = false;
                Enabled = false;
                Supported = false;
            }
        }

        /// <summary>
        /// The build runs on a background thread, so this method returns as soon as the worker has
        /// started, before the build finishes.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            HierarchyNode selectedNode = GetSelection();

            SafetyFolderNode selected = selectedNode as SafetyFolderNode;

            if (selected != null)
            {
                // Active window pane
                IVsOutputWindowPane outputWindowPane = null;

                // The service comes from the project's site; if it is not available,
                // outputWindowPane stays null and is passed on as null.
                IVsOutputWindow vsOutputWindow = selected.ProjectMgr.Site.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;

                if (vsOutputWindow != null)
                {
                    // The build pane is used here, while the debug and run commands write to the
                    // debug pane.
                    Guid paneGuid = VSConstants.GUID_BuildOutputWindowPane;
                    vsOutputWindow.GetPane(ref paneGuid, out outputWindowPane);
                    outputWindowPane.Activate();
                }

                // The casts assume the project manager is a SafetyProjectNode owned by a
                // SafetyApplicationLanguagePackage; any other type throws InvalidCastException.
                // The toolset version and the terminal window option are read once here, so option
                // changes made while the job runs are not seen by it.
                NonSafeModuleTestProcess nonSafeModuleTestProcess = new NonSafeModuleTestProcess(
                    selected.ProjectMgr, selected, outputWindowPane, ((SafetyProjectNode)selected.ProjectMgr).GetProjectInstance(),
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.ChosenToolsetVersion,
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.OpenTerminalWindowInDebugMode
                    );

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (object sender, DoWorkEventArgs ev) =>
                {
                    // This is set on the worker thread as the work begins, so every module test
                    // command shows as disabled on its next status query.
                    ModuleTestStatus.Active = true;
                    nonSafeModuleTestProcess.BuildASingleGroupModuleTests(selected);
                };
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs ev) =>
                {
                    // BackgroundWorker raises RunWorkerCompleted even when DoWork throws, so the
                    // flag is also cleared after a failed build and the commands become usable
                    // again.
                    ModuleTestStatus.Active = false;
                };
                worker.RunWorkerAsync();

            }
        }
    }

    /// <summary>
    /// This class implements the command for the debug command for module tests
    /// </summary>
    internal class DebugModuleTestsMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Constructor of the command
        /// </summary>
        /// <param name="package">Instance of the package this command belongs to.</param>
        public DebugModuleTestsMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.DebugModuleTestsCmdId)
        {
        }

        /// <summary>
        /// Uses the same visibility rules as the build command: enabled only for a Test folder
        /// while no module test job is active.
        /// </summary>
        protected override void QueryStatus()
        {
            SafetyFolderNode selected = GetSelection() as SafetyFolderNode;

            if (selected != null &&
                FolderType.Test == selected.Type &&
                !ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = true;
                Supported = true;
            }
            else if (selected != null &&
                FolderType.Test == selected.Type &&
                ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = false;
                Supported = true;
            }
            else
            {
                // Hide/Disable the Build Option for the SafetyProject
                Visible = false;
                Enabled = false;
                Supported = false;
            }
        }

        /// <summary>
        /// Follows the same flow as the build command, but writes to the debug pane and calls
        /// DebugASingleGroupModuleTests on the worker.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            HierarchyNode selectedNode = GetSelection();

            SafetyFolderNode selected = selectedNode as SafetyFolderNode;

            if (selected != null)
            {
                // Active window pane
                IVsOutputWindowPane outputWindowPane = null;

                IVsOutputWindow vsOutputWindow = selected.ProjectMgr.Site.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;

                if (vsOutputWindow != null)
                {
                    Guid paneGuid = VSConstants.GUID_OutWindowDebugPane;
                    vsOutputWindow.GetPane(ref paneGuid, out outputWindowPane);
                    outputWindowPane.Activate();
                }

                NonSafeModuleTestProcess nonSafeModuleTestProcess = new NonSafeModuleTestProcess(
                    selected.ProjectMgr, selected, outputWindowPane, ((SafetyProjectNode)selected.ProjectMgr).GetProjectInstance(),
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.ChosenToolsetVersion,
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.OpenTerminalWindowInDebugMode
                    );

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (object sender, DoWorkEventArgs ev) =>
                {
                    ModuleTestStatus.Active = true;
                    nonSafeModuleTestProcess.DebugASingleGroupModuleTests(selected);
                };
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs ev) =>
                {
                    // Cleared even if the debug job ended with an exception, because
                    // BackgroundWorker still raises RunWorkerCompleted.
                    ModuleTestStatus.Active = false;
                };
                worker.RunWorkerAsync();

            }
        }
    }

    /// <summary>
    /// This class implements the command for the run command for module tests
    /// </summary>
    internal class RunModuleTestsMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Constructor of the command
        /// </summary>
        /// <param name="package">Instance of the package this command belongs to.</param>
        public RunModuleTestsMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.RunModuleTestsCmdId)
        {
        }

        /// <summary>
        /// Unlike build and debug, both Test-folder branches here set Enabled to false. The item is
        /// therefore shown for a test folder but stays disabled whether or not a job is active.
        /// </summary>
        protected override void QueryStatus()
        {
            SafetyFolderNode selected = GetSelection() as SafetyFolderNode;

            if (selected != null &&
                FolderType.Test == selected.Type &&
                !ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = false;
                Supported = true;
            }
            else if (selected != null &&
                FolderType.Test == selected.Type &&
                ModuleTestStatus.Active)
            {
                // Build menu object states
                Visible = true;
                Enabled = false;
                Supported = true;
            }
            else
            {
                // Hide/Disable the Build Option for the SafetyProject
                Visible = false;
                Enabled = false;
                Supported = false;
            }
        }

        /// <summary>
        /// Follows the build and debug flow, writing to the debug pane and calling
        /// RunASingleGroupModuleTests on the worker thread.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            HierarchyNode selectedNode = GetSelection();

            SafetyFolderNode selected = selectedNode as SafetyFolderNode;

            if (selected != null)
            {
                // Active window pane
                IVsOutputWindowPane outputWindowPane = null;

                IVsOutputWindow vsOutputWindow = selected.ProjectMgr.Site.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;

                if (vsOutputWindow != null)
                {
                    Guid paneGuid = VSConstants.GUID_OutWindowDebugPane;
                    vsOutputWindow.GetPane(ref paneGuid, out outputWindowPane);
                    outputWindowPane.Activate();
                }

                NonSafeModuleTestProcess nonSafeModuleTestProcess = new NonSafeModuleTestProcess(
                    selected.ProjectMgr, selected, outputWindowPane, ((SafetyProjectNode)selected.ProjectMgr).GetProjectInstance(),
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.ChosenToolsetVersion,
                    ((SafetyApplicationLanguagePackage)((SafetyProjectNode)selected.ProjectMgr).Package).TwinSafeOptionsSafetyC.OpenTerminalWindowInDebugMode
                    );

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (object sender, DoWorkEventArgs ev) =>
                {
                    ModuleTestStatus.Active = true;
                    nonSafeModuleTestProcess.RunASingleGroupModuleTests(selected);
                };
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs ev) =>
                {
                    ModuleTestStatus.Active = false;
                };
                worker.RunWorkerAsync();

            }
        }
    }
}
