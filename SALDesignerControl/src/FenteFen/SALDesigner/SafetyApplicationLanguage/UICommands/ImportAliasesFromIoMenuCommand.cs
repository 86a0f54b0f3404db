/*
 * Runs ImportFromIO on the selected folder node when that folder is of type FSOEDevices or
 * FSOEDevicesSubFolder. The command is hidden for every other selection.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class ImportAliasesFromIoMenuCommand : TcSelectionDependingOleMenuCommand
  {
    public ImportAliasesFromIoMenuCommand(SafetyApplicationLanguagePackage package): base(package, Constants.ImportAliasesFromIoCmdId)
    {
    }

    protected override void QueryStatus()
    {
      SafetyFolderNode fsoeGroupsNode = GetSelection() as SafetyFolderNode;

      // This is the same folder-type gate as the command that adds multiple standard aliases.
      // Either FSOE folder type shows and enables the command; anything else hides it.
      if ((fsoeGroupsNode != null) && (FolderType.FSOEDevices == fsoeGroupsNode.Type || FolderType.FSOEDevicesSubFolder == fsoeGroupsNode.Type))
      {
        this.Visible = true;
        this.Enabled = true;
        this.Supported = true;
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
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_ImportAliasDevices;
    }

    protected override void Invoke(System.EventArgs e)
    {
      SafetyFolderNode fsoeGroupsNode = GetSelection() as SafetyFolderNode;

      // All import work happens in ImportFromIO, and Invoke needs only a SafetyFolderNode
      // selection.
      if (fsoeGroupsNode != null)
      {
        fsoeGroupsNode.ImportFromIO();
      }
    }
  }
}
