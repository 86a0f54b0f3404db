/*
 * Defines two menu commands that verify the selected safety project and differ only in the
 * verification level passed: VerifyProjectMenuCommand uses CompleteLogic and
 * VerifyProjectAndHardwareMenuCommand uses Complete. Each is enabled when a project is selected.
 * On invocation each sets the wait cursor, reads the selection again, forces a save, and only then
 * calls Verify on the active target system config with true as the second argument.
 */
#region using

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Windows.Forms;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
#endregion using

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    class VerifyProjectMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public VerifyProjectMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.VerificationProjectCmdId)
        {
        }

        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);

            // Only the selection decides Enabled; Visible is always true, so without a project the
            // item is shown greyed out.
            Enabled = safetyProject != null;
            Visible = true;
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.Command_Text_VerifyProject;
        }

        protected override void Invoke(EventArgs e)
        {
            IVsUIShell uiShell = null;
                 // The wait cursor is requested before the lookup and save, so it also shows when
                 // the command ends with a message box.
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
            // force save
            if (!safetyProject.SaveFromSolution(true))
            {
                // Verification runs only on a saved project; if SaveFromSolution(true) returns
                // false the error is shown and Verify is never called.
                MessageBox.Show(Resources.Properties.Resources.Error_SaveAll_BeforeVerification_Message);
                return;
            }

            // CompleteLogic is the level of this command; the hardware variant below passes
            // Complete instead.
            safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Verify(VerificationLevel.CompleteLogic, true);
        }
    }

    /// <summary>
    /// Same flow as VerifyProjectMenuCommand; only the command id, the text resource and the
    /// verification level differ.
    /// </summary>
    class VerifyProjectAndHardwareMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public VerifyProjectAndHardwareMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.VerificationProjectAndHardwareCmdId)
        {
        }

        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);

            Enabled = safetyProject != null;
            Visible = true;
        }

        protected override void QueryText()
        {
            Text = Resources.Properties.Resources.Command_Text_VerifyCompleteProject;
        }

        protected override void Invoke(EventArgs e)
        {
            IVsUIShell uiShell = null;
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
            // force save
            if (!safetyProject.SaveFromSolution(true))
            {
                // Shares the save error message with the logic-only command, so both report a
                // failed save the same way.
                MessageBox.Show(Resources.Properties.Resources.Error_SaveAll_BeforeVerification_Message);
                return;
            }

            // VerificationLevel.Complete is what sets this command apart from the logic-only
            // verification.
            safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Verify(VerificationLevel.Complete, true);
        }
    }
}
