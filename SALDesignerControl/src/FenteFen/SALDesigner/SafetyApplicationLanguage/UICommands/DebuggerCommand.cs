/*
 * Toggles the debugger view of the selected safety project: Invoke stops an active debugger, or
 * saves the solution and starts one. QueryStatus enables the toggle only when the stored
 * configuration is a TargetSystemConfigEL6910 that can save a bin file. It also requires online
 * view to be off or the debugger view itself to be active, so an active debugger can always be
 * stopped. SetDebuggerState lets other code push a debugger state into the check mark, but only
 * for the currently selected project.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class DebuggerCommand : TcSelectionDependingOleMenuCommand
  {
    public DebuggerCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.DebuggerProjectCmdId)
    {
    }

    protected override void QueryStatus()
    {
      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);

      this.Enabled = ((safetyProject != null)
        && (safetyProject.TargetSystemHandler != null)
        && (safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null) && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile
        && (safetyProject.TargetSystemHandler.IsOnlineViewActivated == false || safetyProject.TargetSystemHandler.IsDebuggerViewActivated)
        && safetyProject.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigEL6910);

      // The command stays visible even with no project selected; it is only disabled then.
      this.Visible = true;
      // TargetSystemHandler is null-checked here, as in the Enabled expression.
      this.Checked = (safetyProject != null) && (safetyProject.TargetSystemHandler != null) && safetyProject.TargetSystemHandler.IsDebuggerViewActivated;
    }


    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_DebugProject;
    }


    protected override void Invoke(EventArgs e)
    {
      // The wait cursor is set first, before the project lookup and the save.
      IVsUIShell vsUiShell = null;
      vsUiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
      if (null != vsUiShell)
      {
        vsUiShell.SetWaitCursor();
      }

      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);
      if (safetyProject == null)
      {
        MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
        return;
      }
      else
      {
        // The current debugger view state decides the direction of the toggle.
        if (safetyProject.TargetSystemHandler.IsDebuggerViewActivated == true)
        {
          safetyProject.TargetSystemHandler.StopDebugger();
        }
        else
        {
          // SaveFromSolution(true) must succeed before StartDebugger is called. Otherwise the
          // debugger is not started, and a message asks the user to save everything first.
          if (safetyProject.SaveFromSolution(true))
          {
            safetyProject.TargetSystemHandler.StartDebugger();
          }
          else
          {
            MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_SaveAll_BeforeOnlineView_Message);
            return;
          }
        }
      }

    }

    internal void SetDebuggerState(SafetyProjectNode safetyProjectNode, bool debuggerState)
    {
      SafetyProjectNode selectedSafetyProject = GetSelectedSafetyProject(true);
      // Only the selected project's state is shown, so updates for other projects are ignored.
      // Nodes are compared by ID. safetyProjectNode is dereferenced whenever a project is
      // selected, so callers must pass a non-null node.
      if ((selectedSafetyProject != null) && (selectedSafetyProject.ID == safetyProjectNode.ID))
      {
        Checked = debuggerState;
      }
    }
  }
}
