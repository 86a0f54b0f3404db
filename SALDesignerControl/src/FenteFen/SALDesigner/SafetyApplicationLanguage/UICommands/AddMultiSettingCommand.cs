/*
 * Creates the multi-setting file of a hardware safety PLC project through the project's
 * MultiSettingHandler, opens it, saves the handler and selects the new node. QueryStatus offers
 * the command only for a selected project node that has a MultiSettingHandler and an HSafetyPLC
 * stored target. The command is enabled only outside online view, when the stored configuration
 * can save a bin file, and when no child exists at the expected multi-setting path. Invoke leaves
 * building the item to the handler and then runs the same open-and-select sequence as the other
 * add commands.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class AddMultiSettingCommand : TcSelectionDependingOleMenuCommand
  {
    public AddMultiSettingCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.AddMultiSettingCmdId)
    {
    }

    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_MultiSetting;
    }

    protected override void QueryStatus()
    {
      SafetyProjectNode safetyProject = GetSelection() as SafetyProjectNode;

      if (safetyProject != null)
      {
        if (safetyProject.MultiSettingHandler != null)
        {
          // Visibility needs both the handler and the hardware safety PLC target. Any other
          // selection falls through to the hidden state at the end.
          bool isLogicAProject = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC;
          bool isOnlineView = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.IsOnlineViewActivated;

          if (isLogicAProject)
          {
            this.Visible = true;
            this.Supported = true;

            // StoredTargetSystemConfig is known to be non-null here because isLogicAProject
            // required it.
            if (isOnlineView || !safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile)
            {
              this.Enabled = false;
            }
            else
            {
              this.Enabled = false;
              // The expected path is the project file's directory, a backslash and
              // MultiSetting.FILE_NAME_EXTENSION. If FindChild finds a file node at that path, the
              // file is already in the project and the command stays disabled.
              string multiSettingFilePath = Path.GetDirectoryName(safetyProject.Url) + "\\" + MultiSetting.FILE_NAME_EXTENSION;
              if (safetyProject.FindChild(multiSettingFilePath) as SafetyFileNode != null)
              {
                this.Enabled = false;
              }
              else
              {
                this.Enabled = true;
              }
            }
            return;
          }
        }
      }

      this.Visible = false;
      this.Enabled = false;
      this.Supported = false;
    }

    protected override void Invoke(EventArgs e)
    {
      // Unlike QueryStatus, this takes the project from GetSelectedSafetyProject(true). A missing
      // project or handler means nothing happens.
      SafetyProjectNode safetyProject = GetSelectedSafetyProject(true);
      MultiSettingHandler multiSettingHandler = (safetyProject != null) ? safetyProject.MultiSettingHandler : null;

      if (safetyProject == null || multiSettingHandler == null)
      {
        return;
      }
      
      // A refusal to edit the project file aborts with the COM exception for a cancelled save
      // prompt before anything is created.
      if (!safetyProject.QueryEditProjectFile(false))
      {
        throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
      }

      // A null result ends the command without opening or selecting anything.
      SafetyFileNode newFileNode = multiSettingHandler.CreateMultiSettingItem();

      if (newFileNode != null)
      {
        IntPtr docDataPointer = IntPtr.Zero;
        try
        {
          try
          {
            DocumentManager documentManager = newFileNode.GetDocumentManager();
            if (documentManager != null)
            {
              bool isDirty;
              bool isOpen;
              bool isOpenedByUs;
              uint itemId;
              IVsPersistDocData ppIVsPersistDocData;
              documentManager.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out itemId, out ppIVsPersistDocData);

              if (ppIVsPersistDocData != null)
              {
                // An already loaded document's doc data is handed to OpenItem so it is reused. The
                // reference added here is released in the finally block.
                docDataPointer = Marshal.GetIUnknownForObject(ppIVsPersistDocData);
              }
            }
          }
          catch { }

          // Open a view
          Guid viewGuid = VSConstants.LOGVIEWID_Primary;
          IVsWindowFrame windowFrame;

          ErrorHandler.ThrowOnFailure(safetyProject.OpenItem(newFileNode.ID, ref viewGuid, docDataPointer, out windowFrame));
          if (windowFrame != null)
          {
            windowFrame.Show();

            // The handler is saved only once an editor frame was obtained and shown. If OpenItem
            // throws or returns no frame, the catch or the null check skips the save.
            multiSettingHandler.Save();
          }
        }
        catch { }
        finally
        {
          if (IntPtr.Zero != docDataPointer)
          {
            Marshal.Release(docDataPointer);
          }
        }

        //First check if we are in an automation function. Automation functions should not try to set the focus.
        if (!Utilities.IsInAutomationFunction(safetyProject.Site))
        {
          try
          {
            // Make sure that the new item is selected and visible in the UI.
            IVsUIHierarchyWindow uiWindow = UIHierarchyUtilities.GetUIHierarchyWindow(safetyProject.Site, HierarchyNode.SolutionExplorer);

            // Selects the new node in Solution Explorer. Unlike the hash and user FB commands, no
            // Rename command is queued, and failures are ignored.
            ErrorHandler.ThrowOnFailure(uiWindow.ExpandItem(safetyProject, (uint)newFileNode.ID, EXPANDFLAGS.EXPF_SelectItem));
          }
          catch { }
        }
      }
    }
  }
}
