using System;
using System.IO;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using System.Windows.Forms;


using TCatSysManagerLib;
using TwinCAT.XAE.Automation;
using Privalix.SALDesigner.Automation;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    internal class SafetyDependentFileNode : DependentFileNode, ITcTreeItemSafety
    {
        /// <summary>
        /// Nodes start hidden or visible as the base constructor decides, unless the item carries
        /// "Visible" metadata.
        /// </summary>
        public SafetyDependentFileNode(ProjectNode node, ProjectElement element) : base(node, element)
        {
            // Without a backing MSBuild item there is no metadata to read, so the node is forced
            // visible.
            if (ItemNode == null || ItemNode.Item == null)
            {
                IsHidden = false;
                return;
            }

            string visible = (ItemNode).Item.GetMetadataValue("Visible");

            if (!string.IsNullOrEmpty(visible))
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case; any other
                // non-empty metadata value throws here.
                this.IsHidden = !Convert.ToBoolean(visible);
            }
        }

        public override int ImageIndex
        {
            get
            {
                // The default icon and the image index are inverse choices: with the default icon
                // shown the index is None, and GetIconHandle uses the safety image handler
                // instead.
                if (!this.CanShowDefaultIcon())
                    return (int)SafetyProjectNode.ProjectImageIndex.File;
                else
                    return (int)SafetyProjectNode.DependentFileSafetyProjectImageIndex.None;
            }
        }

        protected override NodeProperties CreatePropertiesObject()
        {
            return new SafetyDependentFileNodeProperties(this);
        }

        public override object GetIconHandle(bool open)
        {
            if (this.CanShowDefaultIcon())
            {
                var imagehandler = ((SafetyProjectNode)this.ProjectMgr).SafetyProjectImageHandler;

                return imagehandler.GetIconHandle((int)SafetyProjectNode.DependentFileSafetyProjectImageIndex.SafeA);
            }
            else
            {
                int imageIndex = this.ImageIndex;
                return this.ProjectMgr.ImageHandler.GetIconHandle(imageIndex);
            }
        }

        /// <summary>
        /// Sets the edit label.
        /// </summary>
        /// <param name="label">The edited label.</param>
        /// <returns></returns>
        public override int SetEditLabel(string label)
        {
            // Renames are refused while the online view is active; E_ABORT tells the shell to keep
            // the old label after the message box.
            if (((SafetyProjectNode)this.ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
            {
                MessageBox.Show(Resources.Error_UnallowedRenamingFilesInOnlineView_Message,
                    Resources.Error_UnallowedRenamingFilesInOnlineView_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return VSConstants.E_ABORT;
            }

            return base.SetEditLabel(label);
        }

        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            // Diagram dependents cannot be copied, cut or deleted; all other commands and file
            // types go to the base handling.
            if (cmdGroup == Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97 && Path.GetExtension(this.FileName).ToUpper() == ".DIAGRAM")
            {
                VSConstants.VSStd97CmdID command = (VSConstants.VSStd97CmdID)cmd;
                switch (command)
                {
                    case VSConstants.VSStd97CmdID.Copy:
                    case VSConstants.VSStd97CmdID.Cut:
                    case VSConstants.VSStd97CmdID.Delete:
                        result |= QueryStatusResult.NOTSUPPORTED;
                        return VSConstants.S_OK;

                    default:
                        return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
                }
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        /// <summary>
        /// Rename the item. 
        /// </summary>
        /// <param name="oldName">Old Name.</param>
        /// <param name="newName">New Name.</param>
        /// <returns>Result.</returns>
        public override QueryRenameItemResult QueryRenameItem(string oldName, string newName)
        {
            if (!NativeMethods.IsSamePath(oldName, newName))
            {
                // The length limit applies unless the target already exists and either the current
                // file is on disk or the file name part differs case-sensitively.
                if (!(this.IsFileOnDisk(newName) && (this.IsFileOnDisk(this.Url)
                || string.Compare(Path.GetFileName(newName), Path.GetFileName(this.Url), StringComparison.Ordinal) != 0)))
                {
                    // We check to see if length of the filename is less than the max allowed filename length.
                    if (newName.Length >= 260)
                    {
                        // 260 is the classic Windows MAX_PATH, so any full path of 260 characters
                        // or more is refused.
                        throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, SR.GetString(SR.PathTooLong, System.Globalization.CultureInfo.CurrentUICulture), newName));
                    }
                }
            }

            return base.QueryRenameItem(oldName, newName);
        }

        #region TWINSAFE2-50
        /// <summary>
        /// Called when we need to rename the child node due to a extension
        /// change or a file move.
        /// </summary>
        /// <param name="newFilename">The new file name of the parent node.</param>
        /// <returns>Returns QueryRenameResult.</returns>

        protected override QueryRenameItemResult QueryRenameChildNodes(string newFilename)
        {
            // The first child reporting anything other than Continue or Discarded stops the walk
            // and becomes the result for the whole rename.
            for (HierarchyNode child = this.FirstChild; child != null; child = child.NextSibling)
            {
                FileNode n = child as FileNode;
                if (n != null)
                {
                    string oldChildMk = n.GetMkDocument();
                    string newChildMk;

                    if (n.HasParentNodeNameRelation)
                    {
                        // Compute the new Url for the child node which includes the extension
                        string fileName = Path.GetFileName(newFilename).Split(new string[] { this.NameRelationSeparator }, StringSplitOptions.None)[0];
                        string extension = n.GetRelationNameExtension();

                        string newFileName = fileName + extension;
                        newChildMk = Path.Combine(Path.GetDirectoryName(newFilename), newFileName);

                        // if it is a dependent is the same name as the parent node really a node
                        // with the same Url. If so return an error.
                        if (NativeMethods.IsSamePath(oldChildMk, newChildMk) && string.Compare(Path.GetFileName(oldChildMk), Path.GetFileName(newFilename), StringComparison.Ordinal) != 0)
                        {
                            // Represents an error code for when a call to rename a file has conflicting file name with an existing file.
                            return QueryRenameItemResult.InvalidNewName;
                        }
                    }
                    else
                    {
                        // Children without a name relation keep their caption and only follow the
                        // parent into its new folder.
                        string newName = n.Caption;
                        newChildMk = Path.Combine(Path.GetDirectoryName(newFilename), newName);
                    }

                    QueryRenameItemResult qri = n.QueryRenameItem(oldChildMk, newChildMk);

                    if (qri != QueryRenameItemResult.Continue && qri != QueryRenameItemResult.Discarded)
                    {
                        return qri;
                    }
                }
            }

            return QueryRenameItemResult.Continue;
        }
        #endregion

        #region ITcHierarchyNode Members
        /// <summary>
        /// For implementation of ITcHierarchyNode interface in ProjectMgr of
        /// DependentFileNode due to an system manager entry is created.
        /// </summary>
        ITcSmTreeItem8 _sysManAdapter;
        /// <summary>
        /// Returns the ITcSmTreeItem if created, otherwise creates the
        /// adapter synchronously.
        /// </summary>
        public ITcSmTreeItem8 SysManTreeItem
        {
            get
            {
                // The adapter is created lazily on first access and cached;
                // IsSysManTreeItemCreated reads the cache without creating it.
                if (_sysManAdapter == null)
                {
                    var factory = new TcTreeItemSafetyAdapterFactory();
                    _sysManAdapter = factory.Create(this, TcItemType) as ITcSmTreeItem8;
                }
                return _sysManAdapter;
            }
        }
        #endregion

        #region ITcHierarchyNode Members

        /// <summary>
        /// Returns the specific SAFETY TreeItemType.
        /// </summary>
        public TREEITEMTYPES TcItemType { get { return TREEITEMTYPES.TREEITEMTYPE_SAF_DEPENDENTFILE; } }
        #endregion
        #region ITcCreateItem Members
        /// <summary>
        /// Should not be used for DependentFileNode
        /// </summary>
        /// <param name="childName"></param>
        /// <param name="itemType"></param>
        /// <param name="previousSibling"></param>
        /// <param name="vInfo"></param>
        /// <returns></returns>
        public ITcSmTreeItem8 OnCreateChild(string childName, TREEITEMTYPES itemType, 
            HierarchyNode previousSibling, object vInfo)
        {
            throw new System.NotImplementedException();
        }
        #endregion
        #region ITcTreeItemSafety Members
        /// <summary>
        /// Indicated whether the ITcSmTreeItem adapter is created and
        /// bound to this ProjectNode instance
        /// </summary>
        public bool IsSysManTreeItemCreated
        {
            get
            {
                return (this._sysManAdapter != null);
            }
        }

        /// <summary>
        /// Returns the SM3 root item of current safety nested project instance.
        /// </summary>
        public ITcSmTreeItem8 NestedProjectRoot { get { return ((SafetyProjectNode)this.ProjectMgr).NestedProjectRoot; } }
        #endregion

        #region HierarchyNode implementation

        /// <summary>
        /// Deletes the physical file and nested files.
        /// </summary>

        public override void OnItemDeleted()
        {
            // The system manager entry is removed only when an adapter exists, so deleting never
            // creates one just to tear it down.
            if (this.IsSysManTreeItemCreated)
            {
                ((SafetyProjectNode)ProjectMgr).OnDeleteSysManItem(this.SysManTreeItem);
            }
            base.OnItemDeleted();
        }
        #endregion

        #region ITcHierarchyNode Members

        bool ITcHierarchyNode.IsDisposed
        {
            get { return IsDisposed; }
        }
        #endregion
    }

    /// <summary>
    /// Defines a safety dependent file paricularly for extending dependent
    /// node properties of the safety project.
    /// </summary>
    internal class SafetyDependentFileNodeProperties : DependentFileNodeProperties
    {
        public SafetyDependentFileNodeProperties(HierarchyNode node) : base(node)
        {

        }

        public bool IsCustomToolOutput
        {
            get
            {
                // Always false: safety dependent files are never reported as custom tool output.
                return false;
            }
        }
    }
}
