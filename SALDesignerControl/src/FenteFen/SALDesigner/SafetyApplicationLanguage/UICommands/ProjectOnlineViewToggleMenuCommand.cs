/*
 * Implements a checkable toggle that starts or stops the online view of the selected safety
 * project. QueryStatus disables it while the debugger view is active and shows it checked only
 * when online view is on and the debugger view is off. Invoke saves the project before starting
 * the online view, but stops it without saving. SetOnlineViewState lets other code push the
 * checked state for a given project node.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class ProjectOnlineViewToggleMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public ProjectOnlineViewToggleMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.OnlineViewToggleCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // go through the extended path: new projects only after load
            var safetyProject = GetSelectedSafetyProject(true);

            // Example: online on and debugger on gives Enabled false and Checked false; online on
            // and debugger off gives Enabled true and Checked true; no project gives both false.
            Enabled = safetyProject != null && !safetyProject.TargetSystemHandler.IsDebuggerViewActivated;
            Visible = true;
            Checked = safetyProject != null &&
                      safetyProject.TargetSystemHandler.IsOnlineViewActivated &&
                      !safetyProject.TargetSystemHandler.IsDebuggerViewActivated;
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.Command_Text_OnlineView;
        }

        protected override void Invoke(EventArgs e)
        {
            IVsUIShell uiShell = null;
                 // The wait cursor is requested first, so it also shows when the command then ends
                 // with a message box; if the shell service is missing this step is skipped.
                 uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (uiShell != null)
            {
                uiShell.SetWaitCursor();
            }

            // go through the extended path: new projects only after load
            var safetyProject = GetSelectedSafetyProject(true);

            // occurs when no safetyproject selected.
            // menuitems should be deactivated automatically
            if (safetyProject == null)
            {
                MessageBox.Show(Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }

            // online view handling
            if (!safetyProject.TargetSystemHandler.IsOnlineViewActivated)
            {
                // force save
                if (!safetyProject.SaveFromSolution(true))
                {
                    // Starting requires a successful save; on failure the error is shown and the
                    // online view stays off.
                    MessageBox.Show(Resources.Properties.Resources.Error_SaveAll_BeforeOnlineView_Message);
                    return;
                }

                // activate project
                safetyProject.TargetSystemHandler.StartOnlineView();
            }
            else
            {
                // Stopping needs no save and no further checks.
                safetyProject.TargetSystemHandler.StopOnlineView();
            }
        }

        /// <summary>
        /// Applies the pushed state only when the node has the same ID as the currently selected
        /// project; updates for other projects leave Checked unchanged.
        /// </summary>
        internal void SetOnlineViewState(SafetyProjectNode safetyProjectNode, bool onlineViewState)
        {
            var safetyProject = GetSelectedSafetyProject(true);
            if (safetyProject != null && safetyProject.ID == safetyProjectNode.ID)
            {
                Checked = onlineViewState;
            }
        }
    }
}
