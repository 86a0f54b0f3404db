/*
 * Runs the safe address check for the selected safety project in a new CheckSafeAddressesDialog.
 * The command shows for any project returned by GetSelectedSafetyProject(true). It is enabled only
 * when the alias device directory holds at least one safety alias device, a target system handler
 * exists and online view is off.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CheckSafeAddresses;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class CheckSafeAddressesCommand : TcSelectionDependingOleMenuCommand
  {
    public CheckSafeAddressesCommand(SafetyApplicationLanguagePackage package): base(package, Constants.CheckSafeAddressesCmdId)
    {
    }

    protected override void QueryStatus()
    {
      SafetyProjectNode safetyProjectNode = GetSelectedSafetyProject(true);

      if (safetyProjectNode != null)
      {
        this.Visible = true;
        this.Supported = true;

        // The chain short-circuits, so a missing directory, device list or handler disables the
        // command instead of throwing. An empty device list (Count 0) also disables it.
        this.Enabled = safetyProjectNode.AliasDeviceDirectory != null && safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices != null && safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Count > 0 
          && safetyProjectNode.TargetSystemHandler != null && !safetyProjectNode.TargetSystemHandler.IsOnlineViewActivated;
      }
      else
      {
        this.Visible = false;
        this.Enabled = false;
        this.Supported = false;
      }
    }

    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_CheckSafeAddresses;
    }

    protected override void Invoke(System.EventArgs e)
    {
      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);

      if (safetyProject != null)
      {
        // Each invocation creates its own dialog, and CheckSafeAddresses receives the project to
        // check.
        CheckSafeAddressesDialog checkSafeAddressesDialog = new CheckSafeAddressesDialog();

        checkSafeAddressesDialog.CheckSafeAddresses(safetyProject);
      }
    }
  }
}
