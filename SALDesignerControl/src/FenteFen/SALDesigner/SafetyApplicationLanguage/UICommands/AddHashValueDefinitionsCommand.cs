/*
 * Adds one hash value definitions file (.shv) to a safety project whose stored target system is a
 * hardware safety PLC, and offers the command only while no file of that kind exists anywhere in
 * the project tree. QueryStatus and Invoke apply the same two checks, a target-type test and a
 * recursive tree search, so the menu state and the action agree. Invoke writes an empty
 * HashValueDefinitions document to a temporary file and picks a name that clashes with nothing in
 * the project root. The project then copies the temporary file in through AddItem. The new node is
 * opened in its primary view, selected in Solution Explorer, and the Rename command is queued for
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
  internal class AddHashValueDefinitionsCommand : TcSelectionDependingOleMenuCommand
  {
    public AddHashValueDefinitionsCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.AddHashValueDefinitionsCmdId)
    {
    }

    protected override void QueryText()
    {
      this.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.CommandText_AddHashDefinitions;
    }

    /// <summary>
    /// Visibility depends only on the target type. An existing hash file keeps the entry visible
    /// but greyed out. Any other selection, including nodes below the project root, hides the
    /// command and marks it unsupported.
    /// </summary>
    protected override void QueryStatus()
    {
      SafetyProjectNode safetyProject = GetSelection() as SafetyProjectNode;

      if (safetyProject != null)
      {
        bool isHardwareSafetyPlcProject = IsHardwareSafetyPlcProject(safetyProject);
        bool hasAlreadyHashValueDefinitionsFile = HasAlreadyHashValueDefinitionsFile(safetyProject);

        if (isHardwareSafetyPlcProject)
        {
          this.Visible = true;
          this.Enabled = !hasAlreadyHashValueDefinitionsFile;
          this.Supported = true;

          return;
        }
      }

      this.Visible = false;
      this.Enabled = false;
      this.Supported = false;
    }

    protected override void Invoke(System.EventArgs e)
    {
      SafetyProjectNode safetyProject = GetSelection() as SafetyProjectNode;

      if (safetyProject != null)
      {
        // Both checks are repeated here because the project can have changed since the menu was
        // last queried. If either check fails, the command does nothing.
        if (IsHardwareSafetyPlcProject(safetyProject) && !HasAlreadyHashValueDefinitionsFile(safetyProject))
        {
          // Asks for permission to edit the project file. A refusal becomes the COM exception for
          // a cancelled save prompt, which aborts the command before any file is written.
          if (!safetyProject.QueryEditProjectFile(false))
          {
            throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
          }

          // The empty definitions document goes into a fresh temporary file that serves only as
          // the copy source for AddItem. The finally block deletes it whether or not the add
          // succeeds.
          string projectFolderFilePath = Path.GetTempFileName();
          FileModelSerializingHelper.Save(new HashValueDefinitions(), projectFolderFilePath);
          // Collects every path the new file name must avoid: project children, reserved group
          // folders and entries already on disk in the project folder. Paths are compared through
          // PathEqualityComparer.
          HashSet<string> entitiesInRootFolder = new HashSet<string>(new PathEqualityComparer());
          for (HierarchyNode siblingNode = safetyProject.FirstChild; siblingNode != null; siblingNode = siblingNode.NextSibling)
          {
            entitiesInRootFolder.Add(siblingNode.GetMkDocument());
          }
          
          foreach (string reservedGroupName in SafetyFolderNode.ReservedGroupNames)
          {
            entitiesInRootFolder.Add(Path.Combine(safetyProject.ProjectFolder, reservedGroupName));
          }
          
          // Disk entries are added as well, so a name already used on disk but not in the project
          // is also skipped.
          foreach (string entityInRootFolder in Directory.EnumerateFileSystemEntries(safetyProject.ProjectFolder))
          {
            entitiesInRootFolder.Add(entityInRootFolder);
          }

          string hashValueFileBaseName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.HashDefinitions_DefaultBaseFileName;
          string hashValueFileNameWithExtension = string.Format("{0}{1}", hashValueFileBaseName, ".shv");
          string hashValueFilePath = Path.Combine(safetyProject.ProjectFolder, hashValueFileNameWithExtension);

          // Tries the plain name first, then base_1.shv, base_2.shv and so on. For a base name
          // Defs where Defs.shv and Defs_1.shv are taken, the loop stops at Defs_2.shv. The bound
          // 1 << 10 = 1024 limits suffixes to 1023. If every candidate is taken, the last one
          // tried, base_1023.shv, is kept.
          const int maxNumber = 1 << 10;
          for (int i = 1; i < maxNumber && entitiesInRootFolder.Contains(hashValueFilePath); i++)
          {
            // Format index 2 is the counter and index 1 the extension, so the suffix lands before
            // .shv.
            hashValueFileNameWithExtension = String.Format("{0}_{2}{1}", hashValueFileBaseName, ".shv", i);
            hashValueFilePath = Path.Combine(safetyProject.ProjectFolder, hashValueFileNameWithExtension);
          }

          SafetyFileNode newFileNode = null;
          try
          {
            VSADDRESULT[] result = new VSADDRESULT[1];
            // Adds one file (count 1) under the project root node by copying the temporary file
            // under the chosen name. A failing HRESULT throws into the catch below.
            ErrorHandler.ThrowOnFailure(safetyProject.AddItem(safetyProject.ID, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, hashValueFileNameWithExtension, 1, new string[] { projectFolderFilePath }, IntPtr.Zero, result));

            // The node is looked up by its full path because AddItem reports only a status in
            // result. Any other status removes a file that may already sit at the target path.
            if (result[0] == VSADDRESULT.ADDRESULT_Success)
            {
              newFileNode = safetyProject.FindChild(hashValueFilePath) as SafetyFileNode;
            }
            else
            {
              if (File.Exists(hashValueFilePath))
              {
                File.Delete(hashValueFilePath);
              }
            }
          }
          catch
          {
            // An exception during the add is swallowed after any target file is removed.
            // newFileNode stays null, so nothing is opened or selected.
            if (File.Exists(hashValueFilePath))
            {
              File.Delete(hashValueFilePath);
            }
          }
          finally
          {
            // Runs on every path, so the temporary source file never outlives the command.
            if (File.Exists(projectFolderFilePath))
            {
              File.Delete(projectFolderFilePath);
            }
          }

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
                  Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData ppIVsPersistDocData;
                  documentManager.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out itemId, out ppIVsPersistDocData);

                  if (ppIVsPersistDocData != null)
                  {
                    // If the document is already loaded, its doc data is passed to OpenItem as an
                    // IUnknown pointer so the existing instance is reused. GetIUnknownForObject
                    // adds a reference, which the finally block releases.
                    docDataPointer = Marshal.GetIUnknownForObject(ppIVsPersistDocData);
                  }
                }
              }
              catch { }

              // Open a view
              Guid viewGuid = VSConstants.LOGVIEWID_Primary;
              IVsWindowFrame windowFrame;

              // If reading the doc info fails, the pointer stays zero and OpenItem loads the
              // document itself. Failures from OpenItem or Show fall into the outer catch, which
              // leaves the file added but not opened.
              ErrorHandler.ThrowOnFailure(safetyProject.OpenItem(newFileNode.ID, ref viewGuid, docDataPointer, out windowFrame));
              if(windowFrame != null)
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

                // EXPF_SelectItem expands the path to the new node and selects it.
                ErrorHandler.ThrowOnFailure(uiWindow.ExpandItem(safetyProject, (uint) newFileNode.ID, EXPANDFLAGS.EXPF_SelectItem));

                // Using this because of refresh. Hacky!
                IVsUIShell uiShell = safetyProject.Site.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                  object nothing = null;
                  Guid cmdId = VsMenus.guidStandardCommandSet97;
                  // PostExecCommand queues the standard Rename command to run after this handler
                  // returns, acting on the item selected just above. Errors here are swallowed
                  // like the others.
                  ErrorHandler.ThrowOnFailure(uiShell.PostExecCommand(ref cmdId, (uint)VSConstants.VSStd97CmdID.Rename, 0, ref nothing));
                }
              }
              catch { }
            }
          }
        }
      }
    }

    /// <summary>
    /// Check whether the project targets a hardware safety PLC
    /// </summary>
    private bool IsHardwareSafetyPlcProject(SafetyProjectNode projectNode)
    {
      // Each link short-circuits, so a missing handler or stored configuration counts as not a
      // hardware safety PLC project.
      return projectNode != null && projectNode.TargetSystemHandler != null && projectNode.TargetSystemHandler.StoredTargetSystemConfig != null && projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC;
    }

    /// <summary>
    /// Check if the project already contains such a file
    /// </summary>
    private bool HasAlreadyHashValueDefinitionsFile(Microsoft.VisualStudio.Project.HierarchyNode node)
    {
      // Depth-first search. A null node yields false. The node itself is tested for the
      // HashValueCalculator file type, then each child subtree is searched in sibling order,
      // returning at the first match.
      if (node == null)
      {
        return false;
      }
      else
      {
        SafetyFileNode file = node as SafetyFileNode;

        if (file != null && SafetyFileType.HashValueCalculator == file.Type)
        {
          return true;
        }

        for (HierarchyNode child = node.FirstChild; child != null; child = child.NextSibling)
        {
          if (HasAlreadyHashValueDefinitionsFile(child))
          {
            return true;
          }
        }

        return false;
      }
    }

  }
}
