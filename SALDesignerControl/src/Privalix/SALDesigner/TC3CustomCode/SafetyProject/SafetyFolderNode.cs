/*
 * Represents a folder in the safety project hierarchy and derives the folder's role from its
 * position and name in the backslash-separated project path. That role then drives most behaviour:
 * whether the label can be edited, which icon is shown, which commands are hidden, which
 * properties object is created, whether the folder can be deleted, and what add-item dialog is
 * offered. Renaming a group folder is checked and run in two phases, QueryRenameItem and then
 * RenameItem. Both phases walk the subtree and rename files whose names are tied to the group
 * name. Alias-device folders also import devices from the I/O tree, bulk-create standard alias
 * devices and keep their children sorted by a mode stored in the project item metadata.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    using TCatSysManagerLib;
    using TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
    using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
    using TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Project.Automation;
    using Microsoft.VisualStudio.Shell.Interop;

    using Dispatcher = System.Windows.Threading.Dispatcher;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters;
    using EnvDTE;
    using Exception = System.Exception;
    using Microsoft.VisualStudio.Modeling;

    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using System.Text.RegularExpressions;
    using System.Diagnostics.CodeAnalysis;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
    using Privalix.SALDesigner.Automation;

    using VsCommands = Microsoft.VisualStudio.VSConstants.VSStd97CmdID;

    public partial class SafetyFolderNode : FolderNode, ISafetyHierarchyNode
    {
        /// <summary>
        /// Set once in the constructor from the folder path and never changed afterwards. It is
        /// only assigned when one of the recognised path patterns matches; otherwise it keeps the
        /// enum's default value.
        /// </summary>
        private FolderType _folderType;
        /// <summary>
        /// Only meaningful for the FolderType.FSOEDevices folder. It is read from the "SortMode"
        /// item metadata at construction and written back by the AliasDeviceSortMode setter.
        /// </summary>
        private AliasDeviceSortMode _aliasDeviceSortMode;

        public FolderType Type { get { return _folderType; } }

        /// <summary>
        /// Classifies the folder from its relative path name. For example, "G1" (depth 1) becomes a
        /// group folder. "G1\&lt;FSOEDevices name&gt;" (depth 2) becomes FSOEDevices, and one level
        /// deeper it becomes FSOEDevicesSubFolder. For the generated-code, header, source, test and
        /// analysis names, only the last segment is compared, and the type is set only at the
        /// allowed depths.
        /// </summary>
        public SafetyFolderNode(ProjectNode node, string name, ProjectElement elem)
            : base(node, name, elem)
        {
            // RemoveEmptyEntries makes a trailing backslash harmless: "G1\Src\" yields two parts,
            // so its depth is 2.
            string[] folderTreeParts = name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            var depth = folderTreeParts.Length;

            // The order of the tests matters. The user-FB and global-variable-list names are
            // checked before the depth-1 group fallback, so those two top-level folders never
            // become group folders. The FSOE test looks at the second segment, so it takes
            // precedence over the last-segment name tests below it.
            if (depth == 1 && Resources.Folder_UserFBs == folderTreeParts[0])
                this._folderType = FolderType.UserFBs;
            else if (depth >= 1 && Resources.FOLDER_GlobalVariableLists == folderTreeParts[0])
                this._folderType = FolderType.GlobalVariableLists;
            else if (depth == 1)
                this._folderType = FolderType.TwinSafeGroup;
            else if (depth >= 2 && Resources.FOLDER_FSOEDevices == folderTreeParts[1])
            {
                if (depth == 2)
                    this._folderType = FolderType.FSOEDevices;
                else
                    this._folderType = FolderType.FSOEDevicesSubFolder;
            }
            else if (Resources.FOLDER_GeneratedSafetyCFiles == folderTreeParts[depth - 1])
            {
                // A generated-code folder name at any depth other than 2 leaves the type at its
                // default and does not fall through to the later name tests.
                if (depth == 2)
                    this._folderType = FolderType.GeneratedCode;
            }
            else if (Resources.FOLDER_Headerfiles == folderTreeParts[depth - 1])
            {
                if (depth == 2 || depth == 3)
                    this._folderType = FolderType.Header;
            }
            else if (Resources.FOLDER_Sourcefiles == folderTreeParts[depth - 1])
            {
                if (depth == 2 || depth == 3)
                    this._folderType = FolderType.Source;
            }
            else if (Resources.FOLDER_Testfiles == folderTreeParts[depth - 1])
            {
                if (depth == 2 || depth == 3)
                    this._folderType = FolderType.Test;
            }
            else if (Resources.FOLDER_Analysis == folderTreeParts[depth - 1])
            {
                if (depth == 2 || depth == 3)
                {
                    this._folderType = FolderType.Analysis;
                    // Analysis folders are additionally flagged so that they are left out of
                    // source control.
                    ExcludeNodeFromScc = true;
                }
            }

            // The sort mode is only restored for the top-level alias-device folder. Sub-folders
            // are sorted through their parent and keep the default mode.
            if (FolderType.FSOEDevices == this._folderType)
            {
                if (null != base.ItemNode)
                {
                    try
                    {
                        AliasDeviceSortMode tmp;
                        // Enum.TryParse accepts both member names and numeric strings. The setter
                        // stores the numeric form, for example "1", so a value written by this
                        // class round-trips. Missing, unparsable or throwing metadata leaves the
                        // default sort mode in place.
                        if (Enum.TryParse<AliasDeviceSortMode>(
                            base.ItemNode.GetMetadata("SortMode"),
                            out tmp))
                        {
                            this._aliasDeviceSortMode = tmp;
                        }
                    }
                    catch (Exception)
                    {
                        // Silently ignore this exception
                        // We leave the sort mode on the default instead
                    }
                }
            }
        }

        /// <summary>
        /// Walks from this node up through its parents, this node included, and returns the first
        /// folder whose type is TwinSafeGroup. For a file folder two levels under a group, that
        /// group is returned. It returns null when no ancestor is a group folder.
        /// </summary>
        public SafetyFolderNode GroupNode
        {
            get
            {
                SafetyFolderNode ret = null;
                HierarchyNode current = this;
                while (null != current && null == ret)
                {
                    SafetyFolderNode groupNode = current as SafetyFolderNode;
                    if (null != groupNode && FolderType.TwinSafeGroup == groupNode.Type)
                        ret = groupNode;
                    current = current.Parent;
                }
                return ret;
            }
        }

        /// <summary>
        /// Names a group folder may not take; QueryRenameItem and SetEditLabel check against it. A
        /// new array is built on every call, and the last two entries are the localized names of
        /// the user-FB and global-variable-list folders.
        /// </summary>
        internal static IEnumerable<string> ReservedGroupNames
        {
            get
            {
                return new[]
                {
                    "SafeModuleHelper",
                    "SafeModuleBase",
                    "ModuleTests",
                    "Build",
                    "bin",
                    "html",
                    "latex",
                    "rtf",
                    "man",
                    "xml",
                    Resources.Folder_UserFBs,
                    Resources.FOLDER_GlobalVariableLists,
                };
            }
        }

        /// <summary>
        /// Returning null makes the label read-only. Only normal, group and FSOE sub-folders can be
        /// edited, and even those cannot be edited while the target system's online view is active.
        /// </summary>
        public override string GetEditLabel()
        {
            switch (_folderType)
            {
                case FolderType.Normal:
                case FolderType.TwinSafeGroup:
                case FolderType.FSOEDevicesSubFolder:
                    // When the project manager is not a SafetyProjectNode, no online state can be
                    // checked, so the base label is returned.
                    if (null != ProjectMgr && ProjectMgr is SafetyProjectNode)
                    {
                        if (((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                            return null;

                        return base.GetEditLabel();
                    }
                    return base.GetEditLabel();

                // Every other folder type has a name the classification depends on, so its label
                // cannot be edited.
                default:
                    return null;
            }
        }

        /// <summary>
        /// After the base rename, the folder is re-selected and expanded in Solution Explorer. If
        /// the base call returned the specific HRESULT tested below, that code is replaced with
        /// S_OK for the listed label conditions, and the possibly rewritten code is returned.
        /// </summary>
        public override int SetEditLabel(string label)
        {
            int ret = base.SetEditLabel(label);
            // The window lookup can return null, for example when Solution Explorer is not
            // available; in that case the selection step is skipped.
            IVsUIHierarchyWindow w = UIHierarchyUtilities.GetUIHierarchyWindow(ProjectMgr.Site, HierarchyNode.SolutionExplorer);
            if (w != null)
                w.ExpandItem((IVsUIHierarchy)ProjectMgr, this.ID, EXPANDFLAGS.EXPF_SelectItem);

            // special handling to ensure reserved FolderNames can't be used
            if (unchecked((int)0x80044001) == ret)
            {
                if (!StringValidation.IsCCompliant(label))
                    ret = Microsoft.VisualStudio.VSConstants.S_OK;

                // The reserved-name and case-only-change conditions apply only to group folders,
                // matching the group-only checks in QueryRenameItem.
                if (Type == FolderType.TwinSafeGroup)
                {
                    if (ReservedGroupNames.Contains(label))
                        ret = Microsoft.VisualStudio.VSConstants.S_OK;

                    // The current folder name is taken from the document path with the trailing
                    // separator removed. For "C:\P\G1\" this gives "G1", which is then compared
                    // with the label, for example "g1": equal ignoring case, different ordinally.
                    string currentName = Path.GetFileName(GetMkDocument().TrimEnd(Path.DirectorySeparatorChar));
                    if (string.Compare(currentName, label, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(currentName, label, StringComparison.Ordinal) != 0)
                        ret = Microsoft.VisualStudio.VSConstants.S_OK;
                }
            }

            return ret;
        }

        /// <summary>
        /// Validates a folder rename before anything is touched, and returns Error after showing a
        /// message box on the first failed rule. The order is: path length, surrounding whitespace,
        /// the group-only rules (no dot, C-compliant name, no case-only change, not reserved), the
        /// group renaming helper, the base checks, and finally the group-dependent files in the
        /// subtree.
        /// </summary>
        public override QueryRenameItemResult QueryRenameItem(string oldFolderPath, string newFolderPath)
        {
            oldFolderPath = oldFolderPath.TrimEnd(Path.DirectorySeparatorChar);
            newFolderPath = newFolderPath.TrimEnd(Path.DirectorySeparatorChar);

            // Renaming to the same path is allowed even if that path is too long, so only a real
            // change of path is limited to MAX_PATH characters.
            if (!NativeMethods.IsSamePath(oldFolderPath, newFolderPath) && newFolderPath.Length >= NativeMethods.MAX_PATH)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, SR.GetString(SR.PathTooLong, CultureInfo.CurrentUICulture), newFolderPath));

            // Both paths were trimmed above, so Path.GetFileName returns the last folder segment,
            // for example "G2" for "C:\P\G2".
            string newName = Path.GetFileName(newFolderPath).TrimEnd(Path.DirectorySeparatorChar);

            // not allow leading whitespaces in regard of SCP_002361
            if (newName != newName.Trim())
            {
                MessageBox.Show(Resources.Error_UnallowedWhitespacesInFileName_Message, Resources.Error_UnallowedWhitespacesInFileName_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return QueryRenameItemResult.Error;
            }

            if (Type == FolderType.TwinSafeGroup)
            {
                // A dot is rejected because group names must stay plain identifiers. The
                // C-compliance check that follows enforces the same rule more broadly.
                if (newName.Contains('.'))
                {
                    MessageBox.Show(Resources.Error_GroupNameContainsDot_Message, Resources.Error_GroupNameContainsDot_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return QueryRenameItemResult.Error;
                }

                if (!StringValidation.IsCCompliant(newName))
                {
                    MessageBox.Show(string.Format(Resources.Error_NotCCompliantFormatted_Message, newName), Resources.Error_NotCCompliantFormatted_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return QueryRenameItemResult.Error;
                }
                
				// Don't allow to rename the group folder for only case change for windows file systems see SCP_335550
				if (Type == FolderType.TwinSafeGroup && Directory.Exists(oldFolderPath) && NativeMethods.IsSamePath(oldFolderPath, newFolderPath))
				{
					// IsSamePath treats the two paths as the same location, so only the case can
					// differ. string.Compare without options compares case-sensitively, so
					// renaming "Group1" to "group1" is rejected here.
					if (string.Compare(Path.GetFileName(oldFolderPath), newName) != 0)
					{
						MessageBox.Show(Resources.Error_GroupNameCaseChangeOnlyRenaming_Message, Resources.Error_GroupNameCaseChangeOnlyRenaming_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return QueryRenameItemResult.Error;
					}
				}
                
                if (ReservedGroupNames.Contains(newName))
                {
                    MessageBox.Show(string.Format(Resources.Error_GroupNameIsReserved_Message, newName), Resources.Error_GroupNameIsReserved_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return QueryRenameItemResult.Error;
                }
            }

            if (Type == FolderType.TwinSafeGroup)
            {
                // Gives the helper a chance to veto the rename for the group's dependent data. A
                // false return stops the rename without a message from this method.
                var helper = new PreVariableSafetyApplicationRenamingHelper(this.ProjectMgr as SafetyProjectNode);
                string oldName = Path.GetFileName(oldFolderPath);
                string newGroupName = newName;
                if (!helper.QueryRename(this, oldName, newGroupName))
                    return QueryRenameItemResult.Error;
            }

            // Continue and NotRenamed both let validation go on; any other result from the base
            // class is returned unchanged.
            QueryRenameItemResult result = base.QueryRenameItem(oldFolderPath, newFolderPath);
            if (result != QueryRenameItemResult.Continue
                && result != QueryRenameItemResult.NotRenamed)
                return result;

            if (Type == FolderType.TwinSafeGroup)
            {
                string oldGroupName = Path.GetFileName(oldFolderPath);
                string newGroupName = newName;
                // The dependent files only need checking when the name really changes, compared
                // ordinally, so "G1" to "G1" skips the subtree walk.
                if (string.Compare(oldGroupName, newGroupName, StringComparison.Ordinal) != 0)
                {
                    result = this.QueryRenameGroupDependentItems(oldFolderPath, newFolderPath, oldGroupName, newGroupName);
                    if (result != QueryRenameItemResult.Continue
                        && result != QueryRenameItemResult.NotRenamed)
                        return result;
                }
            }

            // All checks passed, so Continue is returned even when the base or the subtree
            // reported NotRenamed.
            return QueryRenameItemResult.Continue;
        }

        /// <summary>
        /// Maps a path inside the old folder onto the new folder. With old "C:\P\G1", new "C:\P\G2"
        /// and child "C:\P\G1\G1.sal", removing the old prefix leaves "\G1.sal"; trimming gives
        /// "G1.sal", and the result is "C:\P\G2\G1.sal". The child path must start with the old
        /// folder path.
        /// </summary>
        private static string GetNewFilepath(string oldFolderPath, string newFolderPath, string oldChildpath)
        {
            oldFolderPath = oldFolderPath.TrimEnd(Path.DirectorySeparatorChar);
            newFolderPath = newFolderPath.TrimEnd(Path.DirectorySeparatorChar);

            string oldRelativeChildpath = oldChildpath.Remove(0, oldFolderPath.Length).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(newFolderPath, oldRelativeChildpath);
        }

        /// <summary>
        /// Carries out a rename that QueryRenameItem has accepted. It stops the online view,
        /// renames the group-dependent files, renames the directory, updates the node name and the
        /// project item, moves each child node, raises one tracker event for the directory,
        /// notifies the language handler and renaming helper, and re-sorts the affected list.
        /// </summary>
        public override void RenameItem(string oldFolderPath, string newFolderPath)
        {
            SafetyProjectNode projectMgr = this.ProjectMgr as SafetyProjectNode;
            // The project manager is cast without a null check here and used throughout, so this
            // method requires a SafetyProjectNode.
            if (projectMgr.TargetSystemHandler.IsOnlineViewActivated)
                projectMgr.TargetSystemHandler.StopOnlineView();

            oldFolderPath = oldFolderPath.TrimEnd(Path.DirectorySeparatorChar);
            newFolderPath = newFolderPath.TrimEnd(Path.DirectorySeparatorChar);

            var oldName = Path.GetFileName(oldFolderPath);
            var newName = Path.GetFileName(newFolderPath);

            if (Type == FolderType.TwinSafeGroup)
            {
                // The group-dependent files are renamed inside the old directory first, because
                // the directory itself is moved right after.
                this.RenameGroupDependentItems(oldFolderPath, newFolderPath, oldName, newName);
            }

            // Moves the folder on disk before the node and the project item are renamed, so both
            // refer to a directory that already exists.
            this.RenameDirectory(newFolderPath);
            // The relative item path is the new path minus the directory of the project file plus
            // one separator. For a project in "C:\P" and a new path "C:\P\G2", this gives "G2".
            string relativeParentOldFolderPath = new DirectoryInfo(ProjectMgr.Url).Parent.FullName;
            string relativeOldFolderPath = newFolderPath.Remove(0, relativeParentOldFolderPath.Length + 1);
            this.OnSetVirtualNodeName(relativeOldFolderPath);
            this.ItemNode.Rename(relativeOldFolderPath);

            var originalState = this.ProjectMgr.EventTriggeringFlag;
            try
            {
                // Per-child tracker events are suppressed while the children are moved, so
                // listeners see only the single directory event raised after the loop.
                this.ProjectMgr.EventTriggeringFlag = ProjectNode.EventTriggering.DoNotTriggerTrackerEvents;
                for (var child = this.FirstChild; child != null; child = child.NextSibling)
                {
                    string oldChildpath = child.GetMkDocument().TrimEnd(Path.DirectorySeparatorChar);
                    string newChildpath = GetNewFilepath(oldFolderPath, newFolderPath, oldChildpath);
                    child.RenameItem(oldChildpath, newChildpath);
                }
            }
            finally
            {
                // Restored in finally so that a failing child rename cannot leave tracker events
                // switched off for the whole project.
                this.ProjectMgr.EventTriggeringFlag = originalState;
            }

            // Let the project know
            this.ProjectMgr.Tracker.OnItemRenamed(oldFolderPath, newFolderPath, VSRENAMEFILEFLAGS.VSRENAMEFILEFLAGS_Directory);

            // Only a real name change needs the designer and helper notifications; a rename that
            // changes only the path segments above this folder skips them.
            if (oldName != newName)
            {
                // And the designer if required
                string relativeOldFolderUrl = string.Empty;

                // Builds the folder path relative to the project by prepending each ancestor
                // folder's caption. For a folder "G1" under "A", the prefix is "A\", giving old
                // "A\G1" and new "A\G2".
                for (var parent = this.Parent; null != parent && parent is FolderNode; parent = parent.Parent)
                    relativeOldFolderUrl = Path.Combine(parent.Caption, relativeOldFolderUrl);

                this.AfterRenaming(Path.Combine(relativeOldFolderUrl, oldName), Path.Combine(relativeOldFolderUrl, newName));
            }

            if (Type == FolderType.TwinSafeGroup && projectMgr != null)
            {
                // Group folders are re-sorted after a rename unless the mode is IdAscending,
                // presumably because the ID does not depend on the name.
                if (projectMgr.GroupSortMode != GroupSortMode.IdAscending)
                {
                    projectMgr.SortGroupFolders(false);
                }
            }
            else if (Type == FolderType.FSOEDevicesSubFolder)
            {
                // A renamed FSOE sub-folder can change its position among its siblings, so the
                // parent folder is re-sorted without recursion while keeping the expand states.
                SafetyFolderNode parentFolder = this.Parent as SafetyFolderNode;
                if (null != parentFolder)
                {
                    parentFolder.SortAliasDevices(false, true);
                }
            }
        }

        /// <summary>
        /// Removal runs inside the parent's keep-expand-state context, so the remaining siblings
        /// keep their expanded or collapsed state in the tree.
        /// </summary>
        public override void Remove(bool removeFromStorage)
        {
            using (this.Parent.CreateKeepExpandStateContext(true))
            {
                base.Remove(removeFromStorage);
            }
        }

        /// <summary>
        /// Recursive counterpart of the subtree check in QueryRenameItem. Sub-folders are descended
        /// into with their own mapped paths. Each file tied to the old group name has its new name
        /// built as new group name plus the file's suffix, and the file's own rename query is
        /// called. The first result other than Continue or NotRenamed is returned at once.
        /// </summary>
        internal QueryRenameItemResult QueryRenameGroupDependentItems(string oldFolderPath, string newFolderPath, string oldGroupName, string newGroupName)
        {
            QueryRenameItemResult result = QueryRenameItemResult.Continue;

            for (var child = this.FirstChild; child != null; child = child.NextSibling)
            {
                string currentMkDoc = child.GetMkDocument().TrimEnd(Path.DirectorySeparatorChar);
                string newMkDoc = GetNewFilepath(oldFolderPath, newFolderPath, currentMkDoc);

                // Nested folders get their current and mapped paths passed down, so files at any
                // depth below the group are checked.
                if (child is SafetyFolderNode)
                {
                    result = ((SafetyFolderNode)child).QueryRenameGroupDependentItems(currentMkDoc, newMkDoc, oldGroupName, newGroupName);
                    if (result != QueryRenameItemResult.Continue
                        && result != QueryRenameItemResult.NotRenamed)
                        return result;
                }
                else if (child is SafetyFileNode)
                {
                    SafetyFileNode safetyFileNode = child as SafetyFileNode;
                    if (safetyFileNode.HasGroupNodeNameRelation(oldGroupName))
                    {
                        // The suffix is the part of the file name after the group name, as
                        // reported by the file node. For "G1.sal" renamed to group "G2", the new
                        // file name would be "G2" plus that suffix.
                        string suffix = safetyFileNode.GetGroupRelationalSuffix(oldGroupName);
                        string newName = newGroupName + suffix;
                        string nestedOldName = Path.Combine(oldFolderPath, newName);
                        string nestedNewName = Path.Combine(newFolderPath, newName);

                        // Both queries on the file must succeed or return NotRenamed before the
                        // folder rename can go ahead.
                        result = safetyFileNode.QueryRenameItem(currentMkDoc, nestedOldName);
                        if (result != QueryRenameItemResult.Continue
                            && result != QueryRenameItemResult.NotRenamed)
                            return result;

                        result = safetyFileNode.QueryRenameItem(currentMkDoc, nestedNewName);
                        if (result != QueryRenameItemResult.Continue
                            && result != QueryRenameItemResult.NotRenamed)
                            return result;
                    }
                }
            }

            return QueryRenameItemResult.Continue;
        }

        /// <summary>
        /// Recursive counterpart of QueryRenameGroupDependentItems that performs the renames. Each
        /// file tied to the old group name gets the new group name plus its suffix, while
        /// sub-folders are walked with their mapped paths. Nothing is returned; failures surface as
        /// exceptions from the file node.
        /// </summary>
        internal void RenameGroupDependentItems(string oldFolderPath, string newFolderPath, string oldGroupName, string newGroupName)
        {
            for (var child = this.FirstChild; child != null; child = child.NextSibling)
            {
                string currentMkDoc = child.GetMkDocument().TrimEnd(Path.DirectorySeparatorChar);
                string newMkDoc = GetNewFilepath(oldFolderPath, newFolderPath, currentMkDoc);

                if (child is SafetyFolderNode)
                {
                    ((SafetyFolderNode)child).RenameGroupDependentItems(currentMkDoc, newMkDoc, oldGroupName, newGroupName);
                }
                else if (child is SafetyFileNode)
                {
                    SafetyFileNode safetyFileNode = child as SafetyFileNode;
                    if (safetyFileNode.HasGroupNodeNameRelation(oldGroupName))
                    {
                        string suffix = safetyFileNode.GetGroupRelationalSuffix(oldGroupName);
                        string newName = newGroupName + suffix;
                        // The target stays in the old folder path because RenameItem calls this
                        // before the directory is renamed. The later child pass then moves the
                        // file together with the folder.
                        string nestedName = Path.Combine(oldFolderPath, newName);

                        safetyFileNode.RenameItem(currentMkDoc, nestedName);
                    }
                }
            }
        }

        /// <summary>
        /// Selects which template set the add-item dialog shows for this folder. Only the FSOE
        /// device folders and the user-FB folder get a dedicated set; every other type uses
        /// Guid.Empty.
        /// </summary>
        private Guid VirtualProjectGuid
        {
            get
            {
                switch (this._folderType)
                {
                    case FolderType.Normal:
                    case FolderType.TwinSafeGroup:
                    case FolderType.GlobalVariableLists:
                        return Guid.Empty;

                    case FolderType.FSOEDevices:
                    case FolderType.FSOEDevicesSubFolder:
                        return VirtualProjectGuids.guidFSOEDevice;

                    case FolderType.GeneratedCode:
                    case FolderType.Header:
                    case FolderType.Source:
                        return Guid.Empty;

                    case FolderType.UserFBs:
                        return VirtualProjectGuids.guidUserFB;

                    default:
                        return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Only FSOE device folders and their sub-folders support new sub-folders; every other type
        /// returns 1, the value of S_FALSE. The new folder gets a unique name, its nodes and
        /// directory are created, and outside automation it is selected and the shell's Rename
        /// command is posted so the user can type the name. A COMException becomes the returned
        /// error code.
        /// </summary>
        protected override int AddNewFolder()
        {
            var ErrorCode = (int)Microsoft.VisualStudio.VSConstants.S_OK;
            switch (this.Type)
            {
                case FolderType.FSOEDevices:
                case FolderType.FSOEDevicesSubFolder:
                    break;
                default:
                    return 1;
            }

            // The project file has to be editable, which may involve a checkout, before a folder
            // entry is added. A refusal surfaces as a COM exception for OLE_E_PROMPTSAVECANCELLED,
            // which is then caught below and returned.
            if (!this.ProjectMgr.QueryEditProjectFile(false))
                throw Marshal.GetExceptionForHR((int)Microsoft.VisualStudio.VSConstants.OLE_E_PROMPTSAVECANCELLED);

            try
            {
                string folderName;
                ErrorHandler.ThrowOnFailure(this.ProjectMgr.GenerateUniqueItemName(this.ID, string.Empty, string.Empty, out folderName));

                // The new folder path is relative to this folder's virtual node name, so the
                // folder is created under this FSOE folder and not at the project root.
                HierarchyNode virtualFolder = this.ProjectMgr.CreateFolderNodes(Path.Combine(virtualNodeName, folderName));
                FolderNode newFolderNode = virtualFolder as FolderNode;
                if (newFolderNode != null)
                {
                    try
                    {
                        newFolderNode.CreateDirectory();
                    }
                    catch (Exception)
                    {
                        // When the directory cannot be created on disk, the node that was just
                        // added is removed from the project again before the exception is
                        // rethrown, so no folder entry exists without its directory.
                        virtualFolder.DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject, virtualFolder.ID);
                        throw;
                    }
                }

                // If not in automation function, perform followup actions and refresh the solution explorer.
                if (!Utilities.IsInAutomationFunction(this.ProjectMgr.Site))
                {
                    // Selecting the new node first makes the Rename command posted below apply to
                    // it.
                    ErrorHandler.ThrowOnFailure(UIHierarchyUtilities.GetUIHierarchyWindow(this.ProjectMgr.Site, HierarchyNode.SolutionExplorer).ExpandItem(this.ProjectMgr, virtualFolder.ID, EXPANDFLAGS.EXPF_SelectItem));

                    // Now trigger the rename event in the shell.
                    object folderNode = null;
                    IVsUIShell shell = (IVsUIShell)this.ProjectMgr.Site.GetService(typeof(SVsUIShell));
                    if (shell == null)
                        return (int)VSConstants.E_FAIL;
                    Guid cmdGroup = VsMenus.guidStandardCommandSet97;

                    // PostExecCommand queues the command, so the in-place rename starts after this
                    // method returns.
                    ErrorHandler.ThrowOnFailure(shell.PostExecCommand(ref cmdGroup, (uint)VsCommands.Rename, 0, ref folderNode));
                }
            }
            catch (COMException ex)
            {
                Trace.WriteLine("Exception : " + ex.Message);
                ErrorCode = ex.ErrorCode;
            }
            return ErrorCode;
        }

        /// <summary>
        /// Opens the standard add-item dialog at this folder, filtered by VirtualProjectGuid. It
        /// starts in the directory of the project file and uses one set of dialog flags for
        /// AddNewItem and another for every other add type. The dialog's outcome is not inspected:
        /// once the dialog call succeeds, S_OK is returned.
        /// </summary>
        protected override int AddItemToHierarchy(HierarchyAddType addType)
        {
            string filename = string.Empty;
            int ignoreCancel;

            IVsProject3 project = ProjectMgr as IVsProject3;
            string strStartupDIrectory = System.IO.Path.GetDirectoryName(this.ProjectMgr.BaseURI.Uri.LocalPath);

            Guid virtualProjectGuid = VirtualProjectGuid;

            IVsAddProjectItemDlg dlg = this.GetService(typeof(IVsAddProjectItemDlg)) as IVsAddProjectItemDlg;

            uint dwFlags = 0x2000000;
            uint enabledFiles;
            if (addType == HierarchyAddType.AddNewItem)
            {
                enabledFiles = 0x20108;
                enabledFiles |= dwFlags;
            }
            else
            {
                enabledFiles = 0x281;
            }

            ErrorHandler.ThrowOnFailure(dlg.AddProjectItemDlg(this.ID, ref virtualProjectGuid, project, enabledFiles, string.Empty, string.Empty, ref strStartupDIrectory, ref filename, out ignoreCancel));

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only deleting from storage is ever allowed, and only while the online view is off and
        /// the folder is not one of the fixed FSOE root, generated-code, header or source folders.
        /// Removing from the project without deleting returns false for every folder.
        /// </summary>
        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
        {
            if (deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage
                && !(((SafetyProjectNode)this.ProjectMgr).TargetSystemHandler.IsOnlineViewActivated
                || this._folderType == FolderType.FSOEDevices
                || this._folderType == FolderType.GeneratedCode
                || this._folderType == FolderType.Header
                || this._folderType == FolderType.Source))
                return true;

            return false;
        }

        /// <summary>
        /// Folder types with a dedicated icon pair choose the open or closed variant from the
        /// project's image handler; all other types use the base folder icons.
        /// </summary>
        public override object GetIconHandle(bool open)
        {
            SafetyProjectNode projectMgr = (SafetyProjectNode)this.ProjectMgr;
            switch (this._folderType)
            {
                case FolderType.UserFBs:
                    if (open)
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderUserFB);
                    else
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderClosedUserFB);

                case FolderType.TwinSafeGroup:
                    if (open)
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderGroup);
                    else
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderClosedGroup);

                case FolderType.FSOEDevices:
                case FolderType.FSOEDevicesSubFolder:
                    if (open)
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderFSoEDevices);
                    else
                        return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)SafetyProjectNode.SafetyProjectIcons.FolderClosedFSoEDevices);

                case FolderType.GlobalVariableLists:
                    var safetyprojectIcon = open ?
                        SafetyProjectNode.SafetyProjectIcons.FolderGlobalVariableLists :
                        SafetyProjectNode.SafetyProjectIcons.FolderClosedGlobalVariableLists;

                    return projectMgr.SafetyProjectImageHandler.GetIconHandle((int)safetyprojectIcon);

                default:
                    return base.GetIconHandle(open);
            }
        }

        /// <summary>
        /// Hides commands per folder type by reporting them as supported but invisible. The fixed
        /// list for the type is checked first. For user-FB, FSOE and global-variable-list folders,
        /// a second list is also checked while the online view is active. Commands found in neither
        /// list are passed to the base class.
        /// </summary>
        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            List<KeyValuePair<Guid, uint>> blacklist = null;
            List<KeyValuePair<Guid, uint>> onlineViewBlacklist = null;

            // Normal folders and any unlisted type leave both lists null and go straight to the
            // base handling.
            switch (Type)
            {
                case FolderType.UserFBs:
                    blacklist = blackListUserFbs;
                    if ((this.ProjectMgr as SafetyProjectNode) != null
                        && (this.ProjectMgr as SafetyProjectNode).TargetSystemHandler.IsOnlineViewActivated)
                        onlineViewBlacklist = blackListUserFbsOnlineView;
                    break;
                case FolderType.TwinSafeGroup:
                    blacklist = blackListTwinSafeGroup;
                    break;
                case FolderType.FSOEDevices:
                case FolderType.FSOEDevicesSubFolder:
                    blacklist = blackListFsoEDevices;
                    if ((this.ProjectMgr as SafetyProjectNode) != null
                        && (this.ProjectMgr as SafetyProjectNode).TargetSystemHandler.IsOnlineViewActivated)
                        onlineViewBlacklist = blackListFsoeDevicesOnlineView;
                    break;
                case FolderType.GlobalVariableLists:
                    blacklist = blackListGlobalVariableLists;
                        if ((this.ProjectMgr as SafetyProjectNode) != null
                            && (this.ProjectMgr as SafetyProjectNode).TargetSystemHandler.IsOnlineViewActivated)
                            onlineViewBlacklist = blackListGlobalVariableListsOnlineView;
                    break;
                case FolderType.GeneratedCode:
                case FolderType.Header:
                case FolderType.Source:
                case FolderType.Test:
                case FolderType.Analysis:
                    blacklist = blackListGeneratedCode;
                    break;
            }

            // KeyValuePair compares by value, so a command matches an entry when both its group
            // GUID and its ID are equal.
            if (blacklist != null && blacklist.Contains(new KeyValuePair<Guid, uint>(cmdGroup, cmd)))
            {
                result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                return VSConstants.S_OK;
            }

            if (onlineViewBlacklist != null && onlineViewBlacklist.Contains(new KeyValuePair<Guid, uint>(cmdGroup, cmd)))
            {
                result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                return VSConstants.S_OK;
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        /// <summary>
        /// Commands hidden on group folders at all times: adding items or folders, cut, copy and
        /// the other listed command IDs.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListTwinSafeGroup = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddNewItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddExistingItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Cut),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Copy),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),

            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 0x8001),

            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 0x100)
        });

        private static List<KeyValuePair<Guid, uint>> blackListTwinSafeGroupOnlineView = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Rename)

        });

        /// <summary>
        /// Commands hidden on FSOE device folders at all times. New items and new folders stay
        /// available here unless the online view is active.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListFsoEDevices = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddExistingItem),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Cut),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Copy),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 397),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),

            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 0x8001),

            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 0x100)
        });

        /// <summary>
        /// Extra commands hidden on FSOE device folders while the online view is active, including
        /// two commands from the language package's own command set.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListFsoeDevicesOnlineView = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddNewItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder),

            new KeyValuePair<Guid, uint>(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.CommandSetId, 0x802),
            new KeyValuePair<Guid, uint>(FenteFen.SALDesigner.SafetyApplicationLanguage.Constants.CommandSetId, 0x801),
            
        });

        /// <summary>
        /// Shared by the generated-code, header, source, test and analysis folders, whose contents
        /// cannot be added to, moved or copied by the user.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListGeneratedCode = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddNewItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddExistingItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Cut),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Copy),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 397),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),

            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 0x8001),

            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 0x100)
        });

        /// <summary>
        /// Commands hidden on the user-FB folder at all times. Adding existing items stays allowed
        /// except while the online view is active.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListUserFbs = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddNewItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Cut),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Copy),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 397),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),

            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 0x8001),

            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 0x100)
        });

        private static List<KeyValuePair<Guid, uint>> blackListUserFbsOnlineView = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddExistingItem),
        });

        /// <summary>
        /// The global-variable-list folder hides paste as well as the commands hidden in the other
        /// lists.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListGlobalVariableLists = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddNewItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.AddExistingItem),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Cut),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Copy),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.Paste),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 397),

            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),

            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 0x8001),

            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 0x100)
        });

        /// <summary>
        /// Only NewFolder is additionally hidden for global variable lists while the online view is
        /// active, since that list already hides the other add commands.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListGlobalVariableListsOnlineView = new List<KeyValuePair<Guid, uint>>(new[]
        {
            // Command group, command
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, (uint)VsCommands.NewFolder)
        });

        /// <summary>
        /// Group folders get their own properties type, the fixed folder types share the FSOE
        /// device folder properties, and normal, test and analysis folders get the generic folder
        /// properties.
        /// </summary>
        protected override NodeProperties CreatePropertiesObject()
        {
            switch (this._folderType)
            {
                case FolderType.FSOEDevices:
                case FolderType.GeneratedCode:
                case FolderType.Header:
                case FolderType.Source:
                case FolderType.FSOEDevicesSubFolder:
                case FolderType.UserFBs:
                case FolderType.GlobalVariableLists:
                    return new FSOEDevicesFolderNodeProperties(this);
                case FolderType.TwinSafeGroup:
                    return new TwinSafeGroupFolderNodeProperties(this);
                default:
                    return new FolderNodeProperties(this);
            }
        }

        /// <summary>
        /// The user-FB and global-variable-list folders share the same fixed priority, so their
        /// order relative to other nodes comes from this value rather than the base default.
        /// </summary>
        public override int SortPriority
        {
            get
            {
                switch (this._folderType)
                {
                    case FolderType.UserFBs:
                        return 400;
                    case FolderType.GlobalVariableLists:
                        return 400;
                    default:
                        return base.SortPriority;
                }
            }
        }

        /// <summary>
        /// Lets the user pick devices in the I/O tree and creates one alias-device file per
        /// selected item in this folder. Alias devices that are already manually linked, in this
        /// project or in all projects if the option says so, are passed to the selection filter.
        /// Each file is cloned from a template matched to the item's type and filled from the
        /// item's XML. A summary dialog then groups the files by import result.
        /// </summary>
        internal void ImportFromIO()
        {
            // Every missing prerequisite below (project type, alias directory, I/O tree root) ends
            // the method silently without showing anything.
            var uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            var safetyProject = ProjectMgr as SafetyProjectNode;
            if (safetyProject == null)
                return;
            var adoptionSalDirectory = safetyProject.AliasDeviceDirectory;
            if (adoptionSalDirectory == null)
                return;
            var root = safetyProject.GetSysManagerHierarchy();
            if (root == null)
                return;
            // The dialog only offers item types for which the alias prototype directory has a
            // template.
            var filter = new SelectFromlOTreeFilter();
            var list = adoptionSalDirectory.AliasDevicePrototypeDirectory
                .GetSupportedAliasDeviceTypes()
                .ToList();
            filter.AllowedTypes = list;

            var safetyProjectList = new List<SafetyProjectNode>();
            var optionsAmlias =
                safetyProject.Package as SafetyApplicationLanguagePackage
                ;
            // When the options say to filter over all safety projects, the package's project list
            // is used; otherwise only this project is considered.
            if (optionsAmlias != null && optionsAmlias.TwinSafeOptionsAliasDevices != null &&
                optionsAmlias.TwinSafeOptionsAliasDevices.FilterAllSafetyProjects && optionsAmlias.Projects != null)
            {
                safetyProjectList.AddRange(optionsAmlias.Projects);
            }
            else
            {
                safetyProjectList.Add(safetyProject);
            }

            // Collects the alias devices already linked to an I/O item; entries with ObjectId 0
            // are treated as unlinked and left out.
            var safetyAliasDevices = new List<SafetyAliasDevice>();
            foreach (var project in safetyProjectList)
            {
                if (project != null && project.AliasDeviceDirectory != null && project.AliasDeviceDirectory.AliasDevices != null)
                {
                    safetyAliasDevices.AddRange(
                        project.AliasDeviceDirectory.AliasDevices.OfType<SafetyAliasDevice>()
                            .Where(alias => alias.LinkingMode == LinkingModeEnum.Manual && alias.ObjectId != 0));

                    if (project.MultiSettingHandler != null)
                    {
                        // Multi-setting entries are only considered when there are at least two
                        // project data sets; a single set adds nothing beyond the devices
                        // collected above.
                        var multiSetting = project.MultiSettingHandler.GetMultiSetting(false);
                        if (multiSetting != null && multiSetting.ProjectDataList != null &&
                            multiSetting.ProjectDataList.Count > 1)
                        {
                            foreach (var projectData in multiSetting.ProjectDataList)
                            {
                                if (projectData.SafetyAliasDevices != null)
                                {
                                    foreach (var msSad in projectData.SafetyAliasDevices)
                                    {
                                        // Each multi-setting device with an object ID that is
                                        // non-zero and not yet collected is represented by a clone
                                        // of the alias device it maps to, with its ObjectId
                                        // replaced. The project's own alias device keeps its
                                        // original ID.
                                        if (msSad.SdsId != null && msSad.ObjectId != null)
                                            if (msSad.ObjectId != 0 &&
                                                !safetyAliasDevices.Any(i => i.ObjectId == msSad.ObjectId))
                                            {
                                                var mappedTemplatedAlias =
                                                    project.AliasDeviceDirectory.GetAliasDevice(msSad.SdsId.Value)
                                                    as SafetyAliasDevice;
                                                if (mappedTemplatedAlias != null)
                                                {
                                                    var deepCopyAlias = mappedTemplatedAlias.Clone() as SafetyAliasDevice;
                                                    if (deepCopyAlias != null)
                                                    {
                                                        deepCopyAlias.ObjectId = msSad.ObjectId.Value;
                                                        safetyAliasDevices.Add(deepCopyAlias);
                                                    }
                                                }
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The collected devices are handed to the filter before the dialog opens, so the
            // dialog is built with that filter in place.
            filter.SetAliasDevicesFilter(safetyAliasDevices);
            List<ITcSmTreeItem> selection = null;
            var dlg = new SelectFromIOTreeDialog(root, filter);
            dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
            if (dlg.DialogResult != null && dlg.DialogResult.Value)
            {
                selection = dlg.ResultCollection;
            }
            if (selection == null || selection.Count == 0)
                return;
            List<string> failedImports = new List<string>();
            // One bucket per import result, created in descending order of the enum values. The
            // summary below lists the groups in this same order.
            var results = Enum.GetValues(typeof(ImportFromIoTreeResult)).Cast<ImportFromIoTreeResult>()
                .OrderByDescending(v => (int)v).ToList();
            var dict = new Dictionary<ImportFromIoTreeResult, List<string>>();
            foreach (ImportFromIoTreeResult result in results)
            {
                dict.Add(result, new List<string>());
            }
            try
            {
                // Updates of the target system are paused while the files are added, and a single
                // Update runs in finally even if the loop throws.
                safetyProject.TargetSystemHandler.ActivateUpdate = false;
                foreach (ITcSmTreeItem file in selection)
                {
                    if (uiShell != null)
                    {
                        uiShell.SetWaitCursor();
                    }

                    // The file name is "<parent name> - <item name>", turned into a valid file
                    // part with underscores when it is not a valid file name.
                    var filename = file.Parent.Name + " - " + file.Name;
                    if (Utilities.IsFileNameInvalid(filename))
                    {
                        filename = StringValidation.MakeValidFilePart(filename, "_", true);
                    }

                    // Ensures the name is unique on disk. If "Box - T1.sds" exists, "Box -
                    // T1_1.sds" is tried next, then "_2" and so on, and the first free suffix is
                    // appended to the name.
                    var fi = new FileInfo(Path.Combine(this.Url, filename + ".sds"));
                    int suffix = 0;
                    while (fi.Exists)
                    {
                        suffix++;
                        fi = new FileInfo(Path.Combine(this.Url, filename + "_" + suffix + ".sds"));
                    }
                    if (suffix > 0)
                        filename += "_" + suffix;
                    filename += ".sds";
                    try
                    {
                        var clone =
                            SafetyProject.AliasDeviceHandling.AliasDeviceType.FromITcSmTreeItem(file);
                        var template = adoptionSalDirectory.AliasDevicePrototypeDirectory.GetTemplateFilename(clone);
                        var tempList = new[] {template};
                        VSADDRESULT[] result = new VSADDRESULT[1];
                        result[0] = VSADDRESULT.ADDRESULT_Failure;
                        // The template is cloned under the new name into this folder. The import
                        // only runs when both the call's HRESULT and the per-item result report
                        // success.
                        if (safetyProject.AddItem(ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, filename, 0, tempList,
                            IntPtr.Zero, result) == VSConstants.S_OK &&
                            result[0] == VSADDRESULT.ADDRESULT_Success)
                        {
                            // The cloned file is found again by its full path so the import can
                            // fill it from the I/O item's XML. The file name is then filed under
                            // the returned result.
                            var safetyFileNode = FindChild(fi.FullName) as SafetyFileNode;
                            var res = adoptionSalDirectory.ImportFromIoTree(safetyFileNode, file.ProduceXml(true));
                            dict[res].Add(filename);
                        }
                    }
                    catch
                    {
                        // Any exception while cloning or importing records the item's path as a
                        // failed import. If reading the path also fails, or the item is null,
                        // "????" is recorded instead.
                        try
                        {
                            if (file == null) failedImports.Add("????");
                            else failedImports.Add(file.PathName);
                        }
                        catch
                        {
                            failedImports.Add("????");
                        }
                    }
                }
            }
            finally
            {
                safetyProject.TargetSystemHandler.Update();
            }

            // The dialog caption includes the number of selected items, not the number of files
            // that were created.
            string strCaption = string.Format(Resources.AliasDeviceImportMessage_Title, selection.Count);
            var heads = new List<string>();
            var texts = new List<string>();
            var icons = new List<MessageBoxIcon>();
            int count = 0;
            bool containsFailedEntries = false;
            // Exceptions appear as the first section. Each non-empty result bucket then adds a
            // header with its count, a bulleted list of file names and an icon.
            if (failedImports.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string s in failedImports)
                {
                    sb.AppendLine("- " + s);
                }

                heads.Add(string.Format(Resources.AliasDeviceImportMessage_FailedHeader, failedImports.Count));
                texts.Add(sb.ToString().TrimEnd());
                icons.Add(MessageBoxIcon.Error);
                count++;
                containsFailedEntries = true;
            }
            // Ok is reported as information and GetSafeAddressFailed as a warning.
            // CreateMappingFailed and any other result count as failures and switch the dialog to
            // the overload used for failures.
            foreach (var result in results)
            {
                var l = dict[result];
                if (l.Count > 0)
                {
                    var icon = MessageBoxIcon.None;
                    var head = string.Empty;
                    switch (result)
                    {
                        case ImportFromIoTreeResult.Ok:
                            icon = MessageBoxIcon.Information;
                            head = Resources.AliasDeviceImportMessage_SucceededHeader;
                            break;
                        case ImportFromIoTreeResult.CreateMappingFailed:
                            icon = MessageBoxIcon.Error;
                            head = Resources.AliasDeviceImportMessage_FailedMappingHeader;
                            containsFailedEntries = true;
                            break;
                        case ImportFromIoTreeResult.GetSafeAddressFailed:
                            icon = MessageBoxIcon.Warning;
                            head = Resources.AliasDeviceImportMessage_FailedGetHardwareAddressHeader;
                            break;
                        default:
                            icon = MessageBoxIcon.Error;
                            head = Resources.AliasDeviceImportMessage_FailedHeader;
                            containsFailedEntries = true;
                            break;
                    }

                    StringBuilder sb = new StringBuilder();
                    foreach (string s in l)
                    {
                        sb.AppendLine("- " + s);
                    }

                    heads.Add(string.Format(head, l.Count));
                    texts.Add(sb.ToString().TrimEnd());
                    icons.Add(icon);
                    count++;
                }
            }

            MessageBoxButtons b =  MessageBoxButtons.OK;
            MessageBoxDefaultButton defaultB = MessageBoxDefaultButton.Button1;
            // The two ShowModal calls differ only in the extra DialogResult.OK argument, which is
            // passed only when nothing failed.
            if (containsFailedEntries)
            {
                TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.MultiMessageDialog.ShowModal(safetyProject.Site, strCaption,  count, texts.ToArray(), heads.ToArray(), icons.ToArray(), b, defaultB);
            }
            else
            {
                TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.MultiMessageDialog.ShowModal(safetyProject.Site, strCaption, count, texts.ToArray(), heads.ToArray(), icons.ToArray(), b, defaultB, System.Windows.Forms.DialogResult.OK);
            }
        }
        /// <summary>
        /// Asks the user for input and output settings and creates both batches of standard alias
        /// devices in this folder. The input batch is created first, then the output batch, each
        /// from the template that matches its chosen type. Cancelling or closing the dialog creates
        /// nothing.
        /// </summary>
        internal void AddMultipleNewStandardAliasDevices()
        {
            ISafetyProjectNode safetyProject = ISafetyProjectNode;
            if (safetyProject == null)
                return;
            var adoptionSalDirectory = safetyProject.AliasDeviceDirectory;
            if (adoptionSalDirectory == null)
                return;

            NewStandardVarsDlg dlg = new NewStandardVarsDlg();
            dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
            if (dlg.DialogResult != null)
            {
                if (dlg.DialogResult.Value)
                {
                    // The chosen input type is cast to int to build the alias device type used for
                    // the template lookup; the trailing 0 is passed unchanged for both batches.
                    SafetyProject.AliasDeviceHandling.AliasDeviceType clone = new SafetyProject.AliasDeviceHandling.AliasDeviceType(SafetyProject.AliasDeviceHandling.AliasDeviceTypeEnum.Standard, (int)dlg.InputType, 0);
                    var template = adoptionSalDirectory.AliasDevicePrototypeDirectory.GetTemplateFilename(clone);
                    this.AddMultipleNewStandardAliasDevices(template, dlg.InputsBaseName,
                        dlg.SelectedInputDataType, dlg.InputsNumber);
                    clone = new SafetyProject.AliasDeviceHandling.AliasDeviceType(SafetyProject.AliasDeviceHandling.AliasDeviceTypeEnum.Standard, (int)dlg.OutputType, 0);
                    template = adoptionSalDirectory.AliasDevicePrototypeDirectory.GetTemplateFilename(clone);
                    this.AddMultipleNewStandardAliasDevices(template, dlg.OutputsBaseName,
                        dlg.SelectedOutputDataType, dlg.OutputsNumber);
                }
            }
        }

        /// <summary>
        /// Creates count files named from a base name and a running number by cloning the template
        /// into this folder, then sets every IO of each new standard alias device to dataType and
        /// saves it. A count of 0 does nothing, more than 128 throws, and an empty template or name
        /// throws ArgumentNullException.
        /// </summary>
        private void AddMultipleNewStandardAliasDevices(String template, String name, string dataType, uint count)
        {
            if(String.IsNullOrWhiteSpace(template))
                throw new ArgumentNullException("template");
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");
            if (count == 0)
                return;
            if(count > 128)
                throw new Exception("Too many " + name + "(s) are configured. \n The maximum number is 128.");
            String name2 = name;
            int zaehler = 1;
            // Trailing digits on the name become the start number. For example, "Input5" gives
            // files "Input 5.sds", "Input 6.sds" and so on. Without digits the counter starts at
            // 1. If the digits overflow Int32, TryParse fails, the counter becomes 0 and the whole
            // name is kept.
            var match = Regex.Match(name, @"\d+$").Value;
            if (!String.IsNullOrWhiteSpace(match) && Int32.TryParse(match, out zaehler))
            {
                name2 = name2.Substring(0, name2.Length - match.Length);
            }

            // When the name consists only of digits, nothing is left before the number, so the
            // format drops the separating space.
            var format = "{0} {1}.sds";
            if (string.IsNullOrEmpty(name2))
            {
                format = "{0}{1}.sds";
            }

            // The base name is turned into a full path inside this folder so that FindChild and
            // AddItem can work with full paths.
            name2 = System.IO.Path.Combine(this.Url, name2.TrimEnd());
            var safetyProject = this.ProjectMgr as SafetyProjectNode;
            if (safetyProject != null)
            {
                if (safetyProject.TargetSystemHandler != null)
                {
                    try
                    {
                        // If the project or its target-system handler is missing, nothing is
                        // created. Otherwise updates are paused for the whole batch, with one
                        // Update in finally.
                        safetyProject.TargetSystemHandler.ActivateUpdate = false;
                        for (int i = 0; i < (int)count; i++)
                        {
                            string n = String.Format(format, name2, zaehler++);
                            // Numbers that already have a file in the project are skipped. If
                            // "Input 6.sds" exists, the next file becomes "Input 7.sds" and the
                            // counter continues from there.
                            while (this.ProjectMgr.FindChild(n) != null)
                            {
                                n = String.Format(format, name2, zaehler++);
                            }
                            string[] tempList = {
                        template
                    };

                            // The result array passed to AddItem is not read afterwards; success
                            // is judged by whether FindChild then finds the new file node.
                            this.ProjectMgr.AddItem(this.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, n, 1, tempList,
                           IntPtr.Zero, new VSADDRESULT[1]);
                            var file = this.ProjectMgr.FindChild(n) as SafetyFileNode;
                            if (file != null)
                            {
                                if (safetyProject != null)
                                {
                                    if (safetyProject.AliasDeviceDirectory != null)
                                    {
                                        // The alias device is fetched for the new file, which is
                                        // what the true argument is passed for. Its IOs get the
                                        // chosen data type before it is saved.
                                        var standardAlias = safetyProject.AliasDeviceDirectory.GetAliasDevice(file, true) as StandardAliasDevice;
                                        if (standardAlias != null)
                                        {
                                            foreach (IAliasDeviceIO stio in standardAlias.IOs)
                                            {
                                                (stio as StandardAliasDeviceIO).SetDataType(dataType);
                                            }
                                            standardAlias.Save();
                                        }
                                    }
                                }
                            }

                        }
                    }
                    finally
                    {
                        safetyProject.TargetSystemHandler.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the project before this folder is deleted. It collects the directories of open
        /// diagram windows of this project whose model is a safety application. It then loads every
        /// ".sal" file of each other top-level group folder that has no open diagram into a
        /// temporary store. For a group folder, it finally tells the application language handler
        /// that the model was removed.
        /// </summary>
        internal void BeforeDeleting()
        {
            List<string> opendModelsDirs = new List<string>();
            string relativeOldFolderUrl = this.Caption;
            var parent = this.Parent;
            while (parent is FolderNode)
            {
                relativeOldFolderUrl = Path.Combine(parent.Caption, relativeOldFolderUrl);
                parent = parent.Parent;
            }

            // The documents are enumerated through DTE. Only windows whose project is this project
            // manager count, and only diagrams whose model element is a SafetyApplication.
            foreach (Document document in ((DTE)(((SafetyProjectNode)this.ProjectMgr).GetService(typeof(DTE)))).Documents)
            {
                foreach (EnvDTE.Window window in document.Windows)
				{
					if (window.Project is OAProject)
					{
						var prj = ((OAProject) window.Project).Project;
						if (prj != null)
						{
							if (prj == this.ProjectMgr)
							{
								var diagram = window.Object as SafetyApplicationLanguageDiagram;
								if (diagram != null && diagram.ModelElement is SafetyApplication)
								{
	                                opendModelsDirs.Add(Path.GetDirectoryName(document.Path));
								}
							}
						}
					}
				}
            }

            // Only direct children of the project node are visited, so group folders are expected
            // at the top level, as the depth-1 classification in the constructor gives.
            for (HierarchyNode child = this.ProjectMgr.FirstChild; child != null; child = child.NextSibling)
            {
                var f = child as SafetyFolderNode;
                if (f != null && f != this)
                {
                    // Groups whose directory already has an open diagram are skipped. The folder's
                    // Url is trimmed of its trailing backslash to match the directory paths taken
                    // from the open documents.
                    if (f.Type == FolderType.TwinSafeGroup && !opendModelsDirs.Contains(child.Url.TrimEnd('\\')))
                    {
                        for (HierarchyNode fileChild = f.FirstChild; fileChild != null; fileChild = fileChild.NextSibling)
                        {
                            if (Path.GetExtension(fileChild.Url).ToLower() == ".sal")
                            {
                                // Each model is loaded into a new store inside a committed
                                // transaction, and the store is disposed right after. The
                                // extension check is case-insensitive because the extension is
                                // lowered first.
                                using (Store store = new Store())
                                {
                                    store.LoadDomainModels(typeof(SafetyApplicationLanguageDomainModel));
                                    using (Transaction transaction = store.TransactionManager.BeginTransaction("Load domain model", true))
                                    {
                                        SafetyApplicationLanguageSerializationHelper.Instance.LoadModel(new SerializationResult(), store.DefaultPartition, fileChild.Url, null, null, null);

                                        transaction.Commit();
                                    }
                                }

                            }
                        }
                    }
                }
            }
            if (Type == FolderType.TwinSafeGroup)
            {
                ApplicationLanguageHandler alh = ((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler;
                string modelPath = string.Empty;
                // The path reported to the handler depends on the language. The graphical editor
                // asks its DSL for the model path, while the other language uses the folder
                // caption. Any other language sends an empty path.
                switch (alh.ApplicationLanguage.Name)
                {
                    case ApplicationLanguageEnum.GraphicalEditor:
                        modelPath = ((SafetyDsl)alh.ApplicationLanguage).GetModelPath(this);
                        break;
                    case ApplicationLanguageEnum.SafetyC:
                        modelPath = this.Caption;
                        break;
                }
                alh.OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangRemoved, modelPath);
            }
        }

        /// <summary>
        /// Runs after a successful rename with project-relative old and new paths. A group folder
        /// first notifies the application language handler with its new model path and both names.
        /// Every folder type then lets the renaming helper update the data that depends on the old
        /// name.
        /// </summary>
        internal void AfterRenaming(string oldName, string newName)
        {
            if (Type == FolderType.TwinSafeGroup)
            {
                string newModelPath = string.Empty;
                switch (((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler.ApplicationLanguage.Name)
                {
                    case ApplicationLanguageEnum.GraphicalEditor:
                        newModelPath = ((SafetyDsl)((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler.ApplicationLanguage).GetModelPath(this);
                        break;
                    case ApplicationLanguageEnum.SafetyC:
                        newModelPath = this.Caption;
                        break;
                }
                ((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler.OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangRenamed, newModelPath, oldName, newName);
            }

            // Same helper as the one QueryRenameItem asks for permission, now applying the rename
            // it approved.
            var helper = new PreVariableSafetyApplicationRenamingHelper(this.ProjectMgr as SafetyProjectNode);
            helper.Rename(this, oldName, newName);
        }

        /// <summary>
        /// Cached adapter that presents this folder as a system manager tree item. It stays null
        /// until SysManTreeItem is first read.
        /// </summary>
        TCatSysManagerLib.ITcSmTreeItem8 _sysManAdapter;

        /// <summary>
        /// Creates the adapter on first access using this folder's tree item type, then returns the
        /// same instance on every later read.
        /// </summary>
        public TCatSysManagerLib.ITcSmTreeItem8 SysManTreeItem
        {
            get
            {
                if (_sysManAdapter == null)
                {
                    TcTreeItemSafetyAdapterFactory factory = new TcTreeItemSafetyAdapterFactory();
                    _sysManAdapter = factory.Create(this, TcItemType, 0);
                }
                return _sysManAdapter;
            }
        }

        /// <summary>
        /// Derived from the folder type on every read, so the value follows the classification made
        /// in the constructor.
        /// </summary>
        public TCatSysManagerLib.TREEITEMTYPES TcItemType
        {
            get { return FolderTypeConverter.ToTreeItemType(_folderType); }
        }

        /// <summary>
        /// Creating child items through the tree item interface is not supported for folders and
        /// always throws.
        /// </summary>
        public TCatSysManagerLib.ITcSmTreeItem8 OnCreateChild(string childName,
            TCatSysManagerLib.TREEITEMTYPES subType,
            HierarchyNode previousSibling, object vInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lets callers check for the adapter without creating it, as OnItemDeleted does.
        /// </summary>
        public bool IsSysManTreeItemCreated
        {
            get { return _sysManAdapter != null; }
        }

        public TCatSysManagerLib.ITcSmTreeItem8 NestedProjectRoot
        {
            get { return ((SafetyProjectNode)this.ProjectMgr).NestedProjectRoot; }
        }

        /// <summary>
        /// Only an adapter that was actually created is reported to the project for deletion, so
        /// deleting a folder never creates one just to remove it.
        /// </summary>
        public override void OnItemDeleted()
        {
            if (this.IsSysManTreeItemCreated)
                ((SafetyProjectNode)ProjectMgr).OnDeleteSysManItem(SysManTreeItem);
            base.OnItemDeleted();
        }

        public ISafetyProjectNode ISafetyProjectNode
        {
            get
            {
                return this.ProjectMgr as ISafetyProjectNode;
            }
        }

        /// <summary>
        /// Returns null once the project is closed or missing. Otherwise the automation item wraps
        /// this folder together with the project's automation object.
        /// </summary>
        public override object GetAutomationObject()
        {
            if (this.ProjectMgr == null
                || this.ProjectMgr.IsClosed)
                return null;

            return new OASafetyFolderItem((this.ProjectMgr.GetAutomationObject() as OASafetyProject), this);
        }

        /// <summary>
        /// The setter acts only when the value changes, the folder is the FSOEDevices root and the
        /// project file can be edited. Then it stores the mode as a numeric string, which the
        /// constructor parses back, and re-sorts the whole subtree. In every other case the
        /// assignment is ignored.
        /// </summary>
        internal AliasDeviceSortMode AliasDeviceSortMode
        {
            get
            {
                return this._aliasDeviceSortMode;
            }
            set
            {
                if (this._aliasDeviceSortMode != value
                    && this._folderType == FolderType.FSOEDevices
                    && ((SafetyProjectNode)ProjectMgr).CanEditFile(ProjectMgr.Url))
                {
                    this._aliasDeviceSortMode = value;

                    base.ItemNode.SetMetadata("SortMode", ((UInt16)this._aliasDeviceSortMode).ToString());

                    this.SortAliasDevices(true, true);
                }
            }
        }

        /// <summary>
        /// True for the FSOEDevices root and its sub-folders, the only folders the sort methods act
        /// on.
        /// </summary>
        internal bool IsAliasDeviceFolder()
        {
            return this.Type == FolderType.FSOEDevices
                || this.Type == FolderType.FSOEDevicesSubFolder;
        }

        /// <summary>
        /// Sorts this alias-device folder and, if recursive, every alias-device sub-folder below
        /// it. The result is true only if all sorts succeed. Any exception, or a folder that is not
        /// an alias-device folder, gives false.
        /// </summary>
        internal bool SortAliasDevices(bool recursive, bool keepExpandStates = true)
        {
            try
            {
                if (!IsAliasDeviceFolder())
                {
                    return false;
                }
                // The expand states are kept only at the outermost call. Nested calls pass false
                // because this context already covers their nodes.
                using (this.CreateKeepExpandStateContext(keepExpandStates))
                {
                    bool ret = SortAliasDevicesImpl();

                    if (recursive)
                    {
                        for (var child = this.FirstChild; child != null; child = child.NextSibling)
                        {
                            SafetyFolderNode childFolder = child as SafetyFolderNode;
                            if (childFolder != null
                                && childFolder.IsAliasDeviceFolder())
                            {
                                // The &= keeps a failure from any sub-folder in the result while
                                // the remaining sub-folders are still sorted.
                                ret &= childFolder.SortAliasDevices(recursive, false);
                            }
                        }
                    }
                    return ret;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sorts this folder's alias-device files and FSOE sub-folders with the project node as the
        /// comparer, then invalidates the items so Solution Explorer redraws them. It returns false
        /// for folders that are not alias-device folders, for a project of another type, or on any
        /// exception.
        /// </summary>
        private bool SortAliasDevicesImpl()
        {
            try
            {
                if(!IsAliasDeviceFolder())
                {
                    return false;
                }

                SafetyProjectNode projectNode = this.ProjectMgr as SafetyProjectNode;
                if(null == projectNode)
                {
                    return false;
                }

                IComparer<HierarchyNode> comparer = projectNode;
                // Selects the device-structure files and the FSOE sub-folders to be sorted. Other
                // children, such as other file types, are not selected by this predicate.
                Predicate<HierarchyNode> valueSelector = (node) =>
                    (node is SafetyFileNode
                    && SafetyFileType.DeviceStructure == ((SafetyFileNode)node).Type)
                    || (node is SafetyFolderNode
                    && FolderType.FSOEDevicesSubFolder == ((SafetyFolderNode)node).Type);

                this.Sort(valueSelector, comparer);

                // Update solution explorer
                this.OnInvalidateItems(this, true);

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Forwards the interface's disposed state to the base node's IsDisposed.
        /// </summary>
        bool global::TwinCAT.XAE.Automation.ITcHierarchyNode.IsDisposed
        {
            get { return base.IsDisposed; }
        }
    }
}
