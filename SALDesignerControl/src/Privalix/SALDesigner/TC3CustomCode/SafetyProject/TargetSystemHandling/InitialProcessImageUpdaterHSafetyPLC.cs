/*
 * Keeps the links on TwinSAFE group info data variables when the target system's process image is
 * rebuilt. The updater is a three-step state machine. AnalyzeCurrentProcessImage runs first and,
 * if any group model maps state or diagnostics, snapshots the info data container into a
 * GroupInfoDataBackupCollection. UpdateLinks runs second: it builds a second collection from the
 * rebuilt image and compares it with the snapshot. For each variable whose data type name differs,
 * it shows a modal dialog and restores only the links the user selects.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal class InitialProcessImageUpdaterHSafetyPLC : InitialProcessImageUpdater
    {
        private const string groupInfoDataContainerName = "TwinSAFE Group Info Data";

        /// <summary>
        /// Moves AnalyzeCurrentProcessImage, then UpdateLinks, then End; each public method checks
        /// it and advances it before any early return, so a method that exits early still cannot
        /// run twice.
        /// </summary>
        private States mState;
        private SafetyProjectNode mSafetyProjectNode;
        private TargetSystemProcessImage mTargetSystemProcessImage;
        private ApplicationLanguageHandling.SafetyDsl mSafetyDsl;
        /// <summary>
        /// Snapshot from the first phase; it stays null when there is no target node, no relevant
        /// group model, or a missing or empty container, and UpdateLinks treats null as nothing to
        /// restore.
        /// </summary>
        private GroupInfoDataBackupCollection mGroupInfoDataLinkBackups;

        public TargetSystemProcessImage TargetSystemProcessImage
        {
            get { return this.mTargetSystemProcessImage; }
        }

        public ApplicationLanguageHandling.SafetyDsl SafetyDsl
        {
            get { return this.mSafetyDsl; }
        }

        public InitialProcessImageUpdaterHSafetyPLC(SafetyProjectNode safetyProjectNode, TargetSystemProcessImage targetSystemProcessImage, ApplicationLanguageHandling.SafetyDsl safetyDsl)
        {
            this.mSafetyProjectNode = safetyProjectNode;
            this.mTargetSystemProcessImage = targetSystemProcessImage;
            this.mSafetyDsl = safetyDsl;
            this.mState = States.AnalyzeCurrentProcessImage;
        }

        public override void AnalyzeCurrentProcessImage()
        {
            if (States.AnalyzeCurrentProcessImage != this.mState)
            {
                throw new InvalidOperationException(
                    string.Format("AnalyzeCurrentProcessImage() is not a valid operation in the current state ('{0}')",
                        this.mState));
            }

            // Advanced before the early returns so that UpdateLinks is allowed next even when
            // nothing gets backed up.
            this.mState = States.UpdateLinks;

            // Validate that the current process image of the Target System object is not empty.
            TCatSysManagerLib.ITcSmTreeItem targetSystemObjectNode = this.TargetSystemProcessImage.TargetSystemObjectNode;
            if (targetSystemObjectNode == null)
            {
                // Target System object node has not been found.
                return;
            }

            // Nothing to back up if no group maps state or diagnostic info.
            var isAnyModelWithDiagnosticOrIec61508Mapping = this.SafetyDsl.GetAllModels().Any(sa => { return sa.MapDiag || sa.MapState; });
            if (!isAnyModelWithDiagnosticOrIec61508Mapping)
            {
                return;
            }

            // Lookup InfoData container
            try
            {
                TCatSysManagerLib.ITcSmTreeItem infoDataContainer = targetSystemObjectNode.LookupChild(groupInfoDataContainerName);
                if (infoDataContainer == null || infoDataContainer.ChildCount <= 0)
                {
                    // Link info is missing or empty.
                    return;
                }

                // Backup the links of this container.
                this.mGroupInfoDataLinkBackups = new GroupInfoDataBackupCollection(infoDataContainer, this.mSafetyDsl);
            }
            catch (Exception)
            {
                // Exceptions are swallowed so the update can go on; any snapshot held is emptied,
                // so UpdateLinks sees Count 0 and restores nothing.
                if (this.mGroupInfoDataLinkBackups != null)
                {
                    this.mGroupInfoDataLinkBackups.Clear();
                }
            }
        }

        public override void UpdateLinks()
        {
            if (States.UpdateLinks != this.mState)
            {
                throw new InvalidOperationException(
                    string.Format("UpdateLinks() is not a valid operation in the current state ('{0}')",
                        this.mState));
            }

            // From End, any further call to either phase throws.
            this.mState = States.End;

            // Validate that the process image update of the Target System object is not empty.
            TCatSysManagerLib.ITcSmTreeItem targetSystemObjectNode = this.TargetSystemProcessImage.TargetSystemObjectNode;
            if (targetSystemObjectNode == null)
            {
                // Target System object node has not been found.
                return;
            }

            // Restoring goes ahead only when the snapshot exists, matched the project and is
            // non-empty, and at least one old variable had the expected layout but a type name
            // other than INFODATA_GRP_n.
            if (this.mGroupInfoDataLinkBackups == null || !this.mGroupInfoDataLinkBackups.InfoDatasMatchedSafetyProject || this.mGroupInfoDataLinkBackups.Count <= 0 || !this.mGroupInfoDataLinkBackups.HasAnyDataTypeChangedToCompatibleType())
            {
                return;
            }

            // Restore the link of the InfoData container again.
            try
            {
                TCatSysManagerLib.ITcSmTreeItem infoDataContainer = targetSystemObjectNode.LookupChild(groupInfoDataContainerName);
                if (infoDataContainer != null)
                {
                    // The initial true is overwritten at once by the full test below.
                    var newLayoutIsCompatible = true;
                    GroupInfoDataBackupCollection newInfoDataBackupCollection = new GroupInfoDataBackupCollection(infoDataContainer, this.mSafetyDsl);
                    // The new layout qualifies only if it matched the project and matches the
                    // snapshot element by element. None of its variables may differ from the
                    // INFODATA_GRP_n naming; only in that case can old links be mapped onto the
                    // new variables.
                    newLayoutIsCompatible = (newInfoDataBackupCollection.InfoDatasMatchedSafetyProject && this.mGroupInfoDataLinkBackups.Match(newInfoDataBackupCollection) && (false == newInfoDataBackupCollection.HasAnyDataTypeChangedToCompatibleType()));

                    if (newLayoutIsCompatible)
                    {
                        var restoreItems = new List<RestoreLinksDialogItem>();
                        // Proceed with Target->PLC link restorage
                        for (int i = 1; i <= infoDataContainer.ChildCount; ++i)
                        {
                            GroupInfoDataBackup prevDataBackup = this.mGroupInfoDataLinkBackups[i - 1];
                            GroupInfoDataBackup newDataBackup = newInfoDataBackupCollection[i - 1];

                            // Only variables whose type name changed are offered; for example, an
                            // old custom name paired with a new "INFODATA_GRP_3" yields items,
                            // while equal names are skipped.
                            if (prevDataBackup.DataType != newDataBackup.DataType)
                            {
                                ITcVariable2 variable = infoDataContainer[i] as ITcVariable2;
                                restoreItems.AddRange(ToRestoreGroupInfoDataLinksDialogItem(infoDataContainer, variable, prevDataBackup));
                            }
                        }

                        if (restoreItems.Count > 0)
                        {
                            string message = string.Format(
                                "The DataTypes of the following group info data variables at{0}'{1}'{0}corresponding to SafetyProject '{2}' have been changed to a compatible type.{0}{0}Select the links to restore:",
                                Environment.NewLine,
                                infoDataContainer.PathName,
                                this.mSafetyProjectNode != null ? this.mSafetyProjectNode.Caption : string.Empty);

                            var dialog = new RestoreLinksDialog(restoreItems, message);
                            // ShowModal blocks until the dialog closes; a null or false result, or
                            // a null selection, restores nothing.
                            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dialog);
                            if (dialog.DialogResult.HasValue)
                            {
                                if (dialog.DialogResult.Value && dialog.SelectedLinksToRestore != null)
                                {
                                    foreach (var item in dialog.SelectedLinksToRestore)
                                    {
                                        item.Restore();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Collects dialog items recursively. It first adds one item per link backup of the
        /// variable itself, then walks its child variables and pairs each with the sub-backup whose
        /// Position equals the 1-based child index. Children without a matching backup, or that are
        /// not variables, are skipped along with their subtrees.
        /// </summary>
        private IEnumerable<RestoreLinksDialogItem> ToRestoreGroupInfoDataLinksDialogItem(TCatSysManagerLib.ITcSmTreeItem groupInfoDataContainerTreeItem, ITcVariable2 variable, VarBackup varBackup)
        {
            var itemsToRestore = new List<RestoreLinksDialogItem>();
            foreach (var linkBackup in varBackup.LinkBackups)
            {
                itemsToRestore.Add(new VarBackupRestoreDialogItem(groupInfoDataContainerTreeItem, variable, linkBackup));
            }

            ITcSmTreeItem leafVariable = variable as ITcSmTreeItem;
            for (int i = 1; i <= leafVariable.ChildCount; ++i)
            {
                VarBackup backup = varBackup.SubVars.FirstOrDefault(s => s.Position == i);
                ITcVariable2 childVariable = leafVariable[i] as ITcVariable2;
                if (null != childVariable && null != backup)
                {
                    itemsToRestore.AddRange(ToRestoreGroupInfoDataLinksDialogItem(groupInfoDataContainerTreeItem, childVariable, backup));
                }
            }

            return itemsToRestore;
        }


        /// <summary>
        /// Declared in the order in which the phases must run.
        /// </summary>
        private enum States
        {
            AnalyzeCurrentProcessImage,
            UpdateLinks,
            End
        }

        #region Helper classes

        /// <summary>
        /// Holds one backup per group that maps state or diagnostics, in model order. After
        /// construction it is either fully filled with InfoDatasMatchedSafetyProject true or empty
        /// with it false.
        /// </summary>
        private class GroupInfoDataBackupCollection : List<GroupInfoDataBackup>
        {
            public bool InfoDatasMatchedSafetyProject { get; private set; }

            public GroupInfoDataBackupCollection(TCatSysManagerLib.ITcSmTreeItem infoDataContainer, ApplicationLanguageHandling.SafetyDsl groupModelContainer)
            {
                // Determine all groups, which are relevant for the INFODATA container
                var relevantModels = groupModelContainer.GetAllModels().Where(s => { return s.MapState || s.MapDiag; }).ToList();
                // Returning here leaves the property at its default false and the list empty.
                if (relevantModels.Count != infoDataContainer.ChildCount)
                {
                    // Number of groups does not match the number of InfoData vars.
                    return;
                }

                // Validate that all INFODATA variables have layouts which match the given Safety Project.
                bool infoDatasMatchedSafetyProject = true;
                // The flag is reset to false on each pass, so only an explicit success keeps the
                // loop going; it stops at the first child that fails.
                for (int i = 1; (i <= infoDataContainer.ChildCount) && infoDatasMatchedSafetyProject; ++i)
                {
                    infoDatasMatchedSafetyProject = false;
                    // The i-th child is paired with the i-th relevant model, so the container's
                    // order must follow the order of GetAllModels.
                    var correspondingSafetyApplication = relevantModels[i - 1];

                    ITcSmTreeItem child = infoDataContainer[i];
                    ITcVariable2 variable = child as ITcVariable2;
                    if (null != variable)
                    {
                        string groupName = groupModelContainer.GetModelName(correspondingSafetyApplication);
                        // The child must be named after its group, for example group "Door"
                        // requires "Door Info Data".
                        if (child.Name.Equals(groupName + " Info Data"))
                        {
                            // The InfoData variable name does match the group's name
                            var newInfoDataVarBackup = new GroupInfoDataBackup(variable, i, correspondingSafetyApplication);
                            // A child is accepted if both layout and type name fit, or if the
                            // layout fits but the type name differs.
                            if (newInfoDataVarBackup.MatchesSafetyApplication(true))
                            {
                                this.Add(newInfoDataVarBackup);
                                infoDatasMatchedSafetyProject = true;
                            }
                            else if (newInfoDataVarBackup.MatchesSafetyApplication(false) && newInfoDataVarBackup.DataTypeHasChangedToCompatibleType())
                            {
                                this.Add(newInfoDataVarBackup);
                                infoDatasMatchedSafetyProject = true;
                            }
                        }
                    }
                }

                this.InfoDatasMatchedSafetyProject = infoDatasMatchedSafetyProject;
                // Clearing on failure keeps a partly filled list from ever being used.
                if (false == infoDatasMatchedSafetyProject)
                {
                    this.Clear();
                }
            }

            /// <summary>
            /// Compares position, name, size, sub-variable count and group for each pair; the data
            /// type is not compared, so differing type names still match.
            /// </summary>
            public bool Match(GroupInfoDataBackupCollection newLayout)
            {
                if (newLayout.Count != this.Count)
                {
                    return false;
                }

                if (false == this.InfoDatasMatchedSafetyProject)
                {
                    return false;
                }

                if (false == newLayout.InfoDatasMatchedSafetyProject)
                {
                    return false;
                }

                for (int i = 0; i < this.Count; ++i)
                {
                    GroupInfoDataBackup current = this[i];
                    GroupInfoDataBackup replacement = newLayout[i];

                    if (current.Position != replacement.Position)
                    {
                        return false;
                    }

                    if (current.Name != replacement.Name)
                    {
                        return false;
                    }

                    if (current.Size != replacement.Size)
                    {
                        return false;
                    }

                    if (current.SubVars.Count != replacement.SubVars.Count)
                    {
                        return false;
                    }
                    
                    if (current.SafetyApplication != replacement.SafetyApplication)
                    {
                        return false;
                    }
                }

                return true;
            }

            public bool HasAnyDataTypeChangedToCompatibleType()
            {
                return this.Any(b => { return b.DataTypeHasChangedToCompatibleType(); });
            }
        }

        private class GroupInfoDataBackup : VarBackup
        {
            public SafetyApplication SafetyApplication { get; private set; }

            public GroupInfoDataBackup(TCatSysManagerLib.ITcVariable2 tcVariable, int position, SafetyApplication group)
                : base(tcVariable, position)
            {
                this.SafetyApplication = group;
            }

            /// <summary>
            /// Checks the variable's shape against the group's flags. The byte count is the number
            /// of mapped flags, and diagFlags sets bit 0 for state and bit 1 for diagnostics. With
            /// both mapped, bytes is 2 and diagFlags is 3, so the expected type is "INFODATA_GRP_3"
            /// with Size 16 and two sub-variables of size 8. With only diagnostics mapped, the
            /// expected type is "INFODATA_GRP_2" with Size 8 and one sub-variable.
            /// </summary>
            public bool MatchesSafetyApplication(bool checkDataTypeName)
            {
                var returnValue = false;
                if (null != this.SafetyApplication)
                {
                    var bytes = (this.SafetyApplication.MapState ? 1 : 0) + (this.SafetyApplication.MapDiag ? 1 : 0);
                    var diagFlags = (this.SafetyApplication.MapState ? 1 : 0) | (this.SafetyApplication.MapDiag ? 2 : 0);
                    string infoDataType = checkDataTypeName ? string.Format("{0}{1}", "INFODATA_GRP_", diagFlags) : null;

                    // When checkDataTypeName is false, the name test is skipped and only the
                    // layout is checked.
                    returnValue = (checkDataTypeName ? infoDataType == this.DataType : true)
                                  && (this.Size == bytes * 8)
                                  && (this.SubVars.Count == bytes)
                                  && this.SubVars.All(s => s.Size == 8);
                }
                return returnValue;
            }

            public bool DataTypeHasChangedToCompatibleType()
            {
                // Throws when the backup has no group, because the expected layout cannot be
                // derived.
                if (null == this.SafetyApplication)
                {
                    throw new InvalidOperationException("Cannot be called, if the group's InfoData variable cannot be assigned to a group model");
                }

                // True exactly when the layout fits the group but the type name does not.
                if (MatchesSafetyApplication(false) && !MatchesSafetyApplication(true))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Dialog item for one backed-up link of one info data variable or sub-variable.
        /// </summary>
        private class VarBackupRestoreDialogItem : RestoreLinksDialogItem
        {
            private TCatSysManagerLib.ITcSmTreeItem mGroupInfoDataContainerTreeItem;
            private TCatSysManagerLib.ITcVariable2 mVariable;
            private LinkBackup mLinkBackup;

            private string mVariableName;

            public VarBackupRestoreDialogItem(TCatSysManagerLib.ITcSmTreeItem groupInfoDataContainerTreeItem, TCatSysManagerLib.ITcVariable2 variable, LinkBackup linkBackup)
            {
                this.mGroupInfoDataContainerTreeItem = groupInfoDataContainerTreeItem;
                this.mVariable = variable;
                this.mLinkBackup = linkBackup;
            }

            public override string VariableName
            {
                get
                {
                    // Computed once and cached. The path is shown relative to the container: with
                    // a container path "A^B" and a variable path "A^B^X Info Data^Sub", the prefix
                    // is cut and the leading '^' trimmed, giving "X Info Data^Sub". A path that
                    // does not start with the container path is kept whole.
                    if (null == this.mVariableName && null != this.mGroupInfoDataContainerTreeItem && null != this.mVariable)
                    {
                        this.mVariableName = ((TCatSysManagerLib.ITcSmTreeItem)this.mVariable).PathName;
                        if (this.mVariableName.StartsWith(this.mGroupInfoDataContainerTreeItem.PathName))
                        {
                            this.mVariableName = this.mVariableName.Substring(this.mGroupInfoDataContainerTreeItem.PathName.Length).TrimStart(new char[] { '^' });
                        }
                    }

                    // When the container or variable is missing, nothing is cached and an empty
                    // name is returned, so the next read tries again.
                    if (null == this.mVariableName)
                    {
                        return string.Empty;
                    }

                    return this.mVariableName;
                }
            }

            public override string LinkTo
            {
                get
                {
                    if (null == this.mLinkBackup)
                    {
                        return string.Empty;
                    }

                    // Shows the backed-up link target path.
                    return this.mLinkBackup.Path;
                }
            }

            protected override void RestoreImpl()
            {
                // Does nothing unless both the variable and its link backup are present.
                if (null != this.mVariable && null != this.mLinkBackup)
                {
                    this.mLinkBackup.Restore(this.mVariable);
                }
            }
        }

        #endregion
    }
}
