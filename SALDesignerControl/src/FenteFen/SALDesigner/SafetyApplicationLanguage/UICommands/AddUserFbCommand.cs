/*
 * Adds a new user function block to a hardware safety PLC project, reachable from the project node
 * or from its UserFBs folder. QueryStatus and Invoke resolve the project the same way: a selected
 * folder yields its ProjectMgr, and any other selection is cast to a project node. When the
 * project itself was selected, Invoke has the UserFbHandler create the UserFBs folder. It then
 * asks the handler for the new file node. The new node is opened in its primary view, selected in
 * Solution Explorer, and the Rename command is queued for it.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class AddUserFbCommand : TcSelectionDependingOleMenuCommand
  {
    public AddUserFbCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.AddUserFbCmdId)
    {
    }

    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.CommandText_UserFB;
    }

    protected override void QueryStatus()
    {
      HierarchyNode selectedNode = GetSelection();
      SafetyFolderNode userFBsFolderNode = selectedNode as SafetyFolderNode;
      // For a folder selection the project comes from ProjectMgr. For a file or any other node the
      // cast yields null, and the command is hidden.
      SafetyProjectNode safetyProject = (userFBsFolderNode != null) ? userFBsFolderNode.ProjectMgr as SafetyProjectNode : selectedNode as SafetyProjectNode;

      if (safetyProject != null)
      {
        if (safetyProject.UserFbHandler != null)
        {
          bool isLogicAProject = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC;
          bool isOnlineView = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.IsOnlineViewActivated;

          if (isLogicAProject)
          {
            // A project selection and a UserFBs folder selection both show the command. It is
            // greyed out only while online view is active.
            if (userFBsFolderNode == null)
            {
              this.Visible = true;
              this.Enabled = isOnlineView ? false : true;
              this.Supported = true;
              return;
            }
            else if (userFBsFolderNode != null && FolderType.UserFBs == userFBsFolderNode.Type)  // only allowed for folder elements
            {
              this.Visible = true;
              this.Enabled = isOnlineView ? false : true;
              this.Supported = true;
              return;
            }
          }
        }
      }

      this.Visible = false;
      this.Enabled = false;
      this.Supported = false;
    }

    protected override void Invoke(EventArgs e)
    {
      HierarchyNode selectedNode = GetSelection();
      SafetyFolderNode userFBsFolderNode = selectedNode as SafetyFolderNode;
      SafetyProjectNode safetyProject = (userFBsFolderNode != null) ? userFBsFolderNode.ProjectMgr as SafetyProjectNode : selectedNode as SafetyProjectNode;
      UserFbHandler userFbHandler = (safetyProject != null) ? safetyProject.UserFbHandler : null;
      
      // A folder of any other type ends the command before the project file is queried or anything
      // is created.
      if (userFBsFolderNode != null && userFBsFolderNode.Type != FolderType.UserFBs)
      {
        return;
      }

      if (safetyProject == null || userFbHandler == null)
      {
        return;
      }

      // A refusal to edit the project file throws the COM exception for a cancelled save prompt,
      // so no folder or user FB is created.
      if (!safetyProject.QueryEditProjectFile(false))
      {
        throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
      }

      // With the project itself selected, CreateUserFBsFolderNode supplies the folder. A null
      // folder ends the command without adding a user FB.
      SafetyFolderNode folderNode = userFBsFolderNode;
      if (folderNode == null)
      {
        folderNode = safetyProject.UserFbHandler.CreateUserFBsFolderNode();
      }
      
      if (folderNode != null)
      {
        // CreateNewUserFb takes no arguments, so the folder found above only decides whether this
        // call happens.
        SafetyFileNode newFileNode = userFbHandler.CreateNewUserFb();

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
                  // An already loaded document's doc data is passed to OpenItem so that instance
                  // is reused. GetIUnknownForObject adds a reference, which the finally block
                  // releases.
                  docDataPointer = Marshal.GetIUnknownForObject(ppIVsPersistDocData);
                }
              }
            }
            catch { }

            // Open a view
            Guid viewGuid = VSConstants.LOGVIEWID_Primary;
            IVsWindowFrame windowFrame;

            // Errors while reading doc info, opening or showing the frame are all swallowed. The
            // new node then stays in the project without an open editor.
            ErrorHandler.ThrowOnFailure(safetyProject.OpenItem(newFileNode.ID, ref viewGuid, docDataPointer, out windowFrame));
            if (windowFrame != null)
            {
              windowFrame.Show();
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

              // Selects the new node so that the Rename command queued next through
              // PostExecCommand applies to it once this handler has returned. Any failure in this
              // block is ignored.
              ErrorHandler.ThrowOnFailure(uiWindow.ExpandItem(safetyProject, (uint)newFileNode.ID, EXPANDFLAGS.EXPF_SelectItem));
              // Using this because of refresh. Hacky!
              IVsUIShell uiShell = safetyProject.Site.GetService(typeof(SVsUIShell)) as IVsUIShell;
              if (uiShell != null)
              {
                object nothing = null;
                Guid cmdId = VsMenus.guidStandardCommandSet97;
                ErrorHandler.ThrowOnFailure(uiShell.PostExecCommand(ref cmdId, (uint)VSConstants.VSStd97CmdID.Rename, 0, ref nothing));
              }
            }
            catch { }
          }
        }
      }
    }
  }
}
