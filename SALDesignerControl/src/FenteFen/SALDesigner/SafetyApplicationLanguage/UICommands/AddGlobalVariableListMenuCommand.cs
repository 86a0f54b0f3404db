/*
 * Adds a new, empty global variable list file to a safety project from a menu command on the
 * project node or on its global variable lists folder. QueryStatus decides visibility from the
 * current selection: the project must have a global variables directory and a stored target system
 * of type HSafetyPLC, and the command is disabled while the online view is active. Invoke resolves
 * the same selection, finds or creates the global variable lists folder, writes an empty
 * GlobalVariableList to a temporary file and adds it to the project under a unique name. It then
 * opens the new file in an editor and, outside automation, expands it in Solution Explorer.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using EnvDTE80;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using TargetSystemHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Menu command that adds a new global variable list to the safety project.
    /// </summary>
    internal class AddGlobalVariableListMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public AddGlobalVariableListMenuCommand(SafetyApplicationLanguagePackage package)
          : base(package, Constants.AddGlobalVariableListCmdId)
        {
        }

        protected override void QueryText()
        {
            this.Text = Resources.CommandText_AddGlobalVariableList;
        }

        protected override void QueryStatus()
        {
            var selectedNode = this.GetSelection() as SafetyFolderNode;
            // A selected folder yields its owning project through ProjectMgr; otherwise the
            // selection itself must be the project node, so any other node leaves both values
            // null.
            var selectedProjectNode = ((selectedNode != null) ? selectedNode.ProjectMgr as SafetyProjectNode : this.GetSelection() as SafetyProjectNode);
            if ((selectedProjectNode != null) && (selectedProjectNode.GlobalVariablesDirectory != null))
            {
                // Every link in the chain is null-checked, so a missing handler or config counts
                // as not selected and hides the command.
                var isSafetySystemSelected = ((selectedProjectNode.TargetSystemHandler != null) &&
                    (selectedProjectNode.TargetSystemHandler.StoredTargetSystemConfig != null) &&
                    (selectedProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemHandling.TargetSystemTypeEnum.HSafetyPLC));
                var isInOnlineView = (selectedProjectNode.TargetSystemHandler != null) && selectedProjectNode.TargetSystemHandler.IsOnlineViewActivated;
                
                if(isSafetySystemSelected)
                {
                    // A selected project node is accepted directly, because Invoke finds or
                    // creates the global variable lists folder itself.
                    if (selectedNode == null)
                    {
                        this.Visible = true;
                        this.Enabled = !isInOnlineView;
                        this.Supported = true;
                        return;
                    }
                    // A selected folder qualifies only if its Type is GlobalVariableLists; any
                    // other folder falls through to the hidden state below.
                    if ((selectedNode != null) && (selectedNode.Type == FolderType.GlobalVariableLists))
                    {
                        this.Visible = true;
                        this.Enabled = !isInOnlineView;
                        this.Supported = true;
                        return;
                    }
                }
            }   
            // Reached for every rejected case, so the command is hidden and unsupported rather
            // than just greyed out.
            this.Visible = false;         
            this.Enabled = false;
            this.Supported = false;
        }

        protected override void Invoke(EventArgs e)
        {
            var selectedNode = this.GetSelection() as SafetyFolderNode;
            var selectedProjectNode = ((selectedNode != null) ? selectedNode.ProjectMgr as SafetyProjectNode : this.GetSelection() as SafetyProjectNode);
            var gvlManager = (selectedProjectNode != null) ? selectedProjectNode.GlobalVariablesDirectory : null;
           
            // Invoke repeats the folder-type and project checks itself; it does not re-check the
            // target system type or the online view.
            if ((selectedNode != null) && (selectedNode.Type != FolderType.GlobalVariableLists))
            {
                return;
            }
            
            if ((selectedProjectNode == null) || (gvlManager == null))
            {
                return;
            }

            // If the project file cannot be made editable, the operation is reported as a
            // cancelled prompt-save through an exception built from OLE_E_PROMPTSAVECANCELLED.
            if (!selectedProjectNode.QueryEditProjectFile(false))
            {
                throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
            }

            var gvlNode = selectedNode;
            if (gvlNode == null)
            {
                // With a project node selected, the folder is looked up by its full path under the
                // project folder and created both as a node and on disk when absent.
                var folderName = Path.Combine(selectedProjectNode.ProjectFolder, Resources.FOLDER_GlobalVariableLists);
                gvlNode = selectedProjectNode.FindChild(folderName) as SafetyFolderNode;
                if (gvlNode == null)
                {
                    // create node and directory
                    gvlNode = selectedProjectNode.CreateFolderNodes(folderName) as SafetyFolderNode;
                    if (gvlNode != null)
                    {
                        gvlNode.CreateDirectory();
                    }
                }
            }

            // add file
            if (gvlNode != null)
            {
                // The empty list is first serialized to a temporary file, and AddItem then copies
                // it to the target name; the temporary file is removed in the finally block below.
                var sourceFilename = Path.GetTempFileName();
                FileModelSerializingHelper.Save(new GlobalVariableList(), sourceFilename);
                // The name is relative to the folder, while fullTargetFilename is the absolute
                // path used for the node lookup and for cleanup.
                var vsTargetFilename = gvlManager.CreateUniqueNewFilename(gvlNode);
                var fullTargetFilename = Path.Combine(gvlNode.GetMkDocument(), vsTargetFilename);
                SafetyFileNode gvlFileNode = null;
                try
                {
                    // AddItem reports per-file results in this one-element array, matching the
                    // count of 1 source file passed.
                    var addResult = new VSADDRESULT[1];
                    ErrorHandler.ThrowOnFailure(
                        selectedProjectNode.AddItem(
                        gvlNode.ID,
                        VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
                        vsTargetFilename,
                        1u,
                        new string[] { sourceFilename },
                        IntPtr.Zero,
                        addResult));
                    // Only on success is the new node looked up; it stays null otherwise, which
                    // skips opening the file below.
                    if (addResult[0] == VSADDRESULT.ADDRESULT_Success)
                    {
                        gvlFileNode = gvlNode.FindChild(fullTargetFilename) as SafetyFileNode;
                    }
                    else
                    {
                        // A failed add may still have left the copied file on disk, so it is
                        // deleted to avoid an orphan file outside the project.
                        if (File.Exists(fullTargetFilename))
                            File.Delete(fullTargetFilename);
                    }
                }
                catch
                {
                    // Exceptions from AddItem are swallowed after the same cleanup, so the command
                    // ends quietly with no file node.
                    if (File.Exists(fullTargetFilename))
                        File.Delete(fullTargetFilename);
                }
                finally
                {
                    if (File.Exists(sourceFilename))
                        File.Delete(sourceFilename);
                }

                // open target
                if (gvlFileNode != null)
                {
                    // Holds an optional COM pointer to doc data that is already open, so OpenItem
                    // can reuse it rather than load the file a second time.
                    var pDocDataExisting = IntPtr.Zero;
                    try
                    {
                        try
                        {
                            var mgr = gvlFileNode.GetDocumentManager();
                            if (mgr != null)
                            {
                                bool isOpen, isDirty, isOpenedByUs;
                                uint docCookie;
                                IVsPersistDocData pIVsPersistDocData;
                                mgr.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out pIVsPersistDocData);

                                // GetIUnknownForObject adds a reference, which is balanced by
                                // Marshal.Release in the outer finally.
                                if (pIVsPersistDocData != null)
                                  pDocDataExisting = Marshal.GetIUnknownForObject(pIVsPersistDocData);
                            }
                        }
                        catch
                        {
                        }

                        var logicalView = VSConstants.LOGVIEWID_Primary;
                        IVsWindowFrame ppWindowFrame;
                        // Any failure while opening is swallowed by the catch below; the file
                        // stays in the project even if no window appears.
                        ErrorHandler.ThrowOnFailure(selectedProjectNode.OpenItem(gvlFileNode.ID, ref logicalView, pDocDataExisting, out ppWindowFrame));
                        if (ppWindowFrame != null)
                        {
                            ppWindowFrame.Show();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs on every path, including when opening throws, so the reference
                        // taken above is released exactly once.
                        if (IntPtr.Zero != pDocDataExisting)
                        {
                            Marshal.Release(pDocDataExisting);
                        }
                    }

                    // Update node in tree
                    if (!(Utilities.IsInAutomationFunction(selectedProjectNode.Site)))
                    {
                        try
                        {
                            // Expands the new item's node in the Solution Explorer window so the
                            // added file becomes visible in the tree.
                            ErrorHandler.ThrowOnFailure(UIHierarchyUtilities.GetUIHierarchyWindow(selectedProjectNode.Site, HierarchyNode.SolutionExplorer)
                                .ExpandItem(selectedProjectNode, gvlFileNode.ID, EXPANDFLAGS.EXPF_ExpandFolder));
                            
                            IVsUIShell shell = selectedProjectNode.Site.GetService(typeof(SVsUIShell)) as IVsUIShell;
                            if (shell != null)
                            {
                                object commandPad = null;
                                Guid standardCommandSet = VsMenus.guidStandardCommandSet97;
                                // Posts command 150 of the standard command set asynchronously;
                                // errors here are swallowed like the expand step, since the file
                                // is already added.
                                ErrorHandler.ThrowOnFailure(shell.PostExecCommand(ref standardCommandSet, 150u, 0, ref commandPad));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
