/*
 * Pauses the running logic in the debugger of the selected safety project. The command is always
 * visible and never checked. It is enabled only while the debugger view is active, the stored
 * configuration can save a bin file and the debugger reports the logic as running.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using System;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class DebuggerPauseCommand : TcSelectionDependingOleMenuCommand
  {
    public DebuggerPauseCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.DebuggerPauseCmdId)
    {
    }

    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_DebugPause;
    }


    protected override void Invoke(EventArgs e)
    {
      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);
      if (safetyProject == null)
      {
        MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
        return;
      }
      else
      {
        if (safetyProject.TargetSystemHandler.IsDebuggerViewActivated == true)
        {
          // The pause goes to the Debugger of ActiveTargetSystemConfig, not of the stored
          // configuration that QueryStatus checks. With the debugger view inactive, nothing
          // happens.
          safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.DebuggerPause();
        }
      }

    }

    protected override void QueryStatus()
    {
      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);

      this.Enabled = ((safetyProject != null)
        && (safetyProject.TargetSystemHandler != null)
        && (safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null) && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile
        && safetyProject.TargetSystemHandler.IsDebuggerViewActivated && safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning);

      this.Visible = true;
      // Pausing has no toggled state, so every query clears the check mark.
      this.Checked = (false);
    }
  }
}
