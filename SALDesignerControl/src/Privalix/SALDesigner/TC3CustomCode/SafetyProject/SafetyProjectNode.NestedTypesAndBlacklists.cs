using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

using TCatSysManagerLib;
using TwinCAT.XAE.Automation;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public partial class SafetyProjectNode : ProjectNode, IVsProjectUpgrade, ISafetyProjectNode, ISafetyHierarchyNode, TCatSysManagerLib.ITcNestedProject, TCatSysManagerLib.ITcNestedProjectAO, IVsProjectTextImageProvider, IComparer<HierarchyNode>
    {

        #region Nested types
        /// <summary>
        /// Raised when the project CRC changes; carries no data, so handlers must read the new CRC
        /// from the project node itself.
        /// </summary>
        public delegate void ProjectCrcChangeEvent(object sender, EventArgs e);
        public delegate void SafeAddressChangeEvent(object sender, EventArgs e);
        /// <summary>
        /// Handler signatures for hierarchy changes; each one pairs with an event-args class below
        /// that carries the item ids involved.
        /// </summary>
        public delegate void OnItemAddedHandler(object sender, ItemAddedEventArgs e);
        public delegate void OnItemDeletedHandler(object sender, ItemDeletedEventArgs e);
        public delegate void OnItemRenamedHandler(object sender, ItemRenamedEventArgs e);
        /// <summary>
        /// Edit Target System Config - Xml undo pending changes
        /// </summary>
        public delegate void TargetSystemConfigXmlUndoPendingChange(object sender, EventArgs e);
        /// <summary>
        /// Informs that the backup and restore mode has to be undone (has to be called before enable editing)
        /// </summary>
        public delegate void BackupRestoreUndoPendingChange();

        /// <summary>
        /// Item ids of a node added to the hierarchy, with its parent and the sibling it was placed
        /// after.
        /// </summary>
        public class ItemAddedEventArgs : EventArgs
        {
            public uint itemidParent { get; private set; }
            public uint itemidSiblingPrev { get; private set; }
            public uint itemidAdded { get; private set; }

            /// <summary>
            /// Properties have private setters, so the ids are fixed at construction and handlers
            /// cannot change them.
            /// </summary>
            public ItemAddedEventArgs(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
            {
                this.itemidParent = itemidParent;
                this.itemidSiblingPrev = itemidSiblingPrev;
                this.itemidAdded = itemidAdded;
            }
        }

        /// <summary>
        /// Carries only the id of the removed item; by the time handlers run, other details about
        /// the node may no longer be available.
        /// </summary>
        public class ItemDeletedEventArgs : EventArgs
        {
            public uint itemid { get; private set; }

            public ItemDeletedEventArgs(uint itemid)
            {
                this.itemid = itemid;
            }
        }

        /// <summary>
        /// Keeps both the old and new name so handlers can update anything that is keyed by the
        /// previous name.
        /// </summary>
        public class ItemRenamedEventArgs : EventArgs
        {
            public uint ItemId { get; private set; }
            public string OldName { get; private set; }
            public string NewName { get; private set; }

            public ItemRenamedEventArgs(uint itemid, string oldName, string newName)
            {
                ItemId = itemid;
                OldName = oldName;
                NewName = newName;
            }
        }
        /// <summary>
        /// Image index of a plain file in the project framework's image list (ProjectMgr.ImageHandler).
        /// </summary>
        public enum ProjectImageIndex
        {
            File = 0
        }

        /// <summary>
        /// Image indices of dependent files: none, or the diagram icon of SafetyProjectImageHandler.
        /// </summary>
        public enum DependentFileSafetyProjectImageIndex
        {
            None = HierarchyNode.NoImage,
            SafeA = SafetyProjectIcons.TS_SE_groupDiagram_16x16
        }
        #endregion Nested types

        /// <summary>
        /// Raised when TargetSystemConfig.xml was reloaded from disk (an undo of pending changes):
        /// the open target property pages read their values again.
        /// </summary>
        public event TargetSystemConfigXmlUndoPendingChange tscUndoPendingChange;
        public event ProjectCrcChangeEvent projectCrcChanged;
        public event SafeAddressChangeEvent safeAddressChanged;

        internal void ProjectCrcChanged()
        {
            projectCrcChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void SafeAddressChanged()
        {
            safeAddressChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void TscUndoPendingChangePageOpen()
        {
            tscUndoPendingChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// After the reload, the pages showing the project CRC or the safe address are told when
        /// the reloaded configuration holds another value than the one before.
        /// </summary>
        internal void TscUndoPendingChangePageClosed(TargetSystemHandling.TargetSystemConfig oldTargetSystemConfig)
        {
            TargetSystemHandling.TargetSystemConfig newTargetSystemConfig = TargetSystemHandler.StoredTargetSystemConfig;
            if (oldTargetSystemConfig == null || oldTargetSystemConfig.ProjectCrc != newTargetSystemConfig.ProjectCrc)
            {
                ProjectCrcChanged();
            }
            if (oldTargetSystemConfig == null || oldTargetSystemConfig.FsoeAddress != newTargetSystemConfig.FsoeAddress)
            {
                SafeAddressChanged();
            }
        }

        /// <summary>
        /// Suffix for the ProcessImage names.
        /// A TwinSAFE IoData pane will be generated by default, e. g. TcSafetyDebug.IoData
        /// </summary>
        public static string SAFETYC_IODATA_NAME_EXTENSION = "IoData";

        /// <summary>
        /// Safety project icons indices
        /// </summary>
        public enum SafetyProjectIcons
        {
            /// <summary>
            /// The numeric order of these members is used as an image index, so inserting or
            /// reordering entries shifts every icon after that point.
            /// </summary>
            Project,
            Project_Error,
            UserFbFolderOpen,
            UserFbFolderClosed,
            GroupFolderOpen,
            GroupFolderClosed,
            AliasFolderOpen,
            AliasFolderClosed,
            GvlFolderOpen,
            GvlFolderClosed,
            TS_SE_xxxx_16x16_unknown,
            TS_SE_groupFile_16x16,
            TS_SE_groupFile_Error_16x16,
            TS_SE_generatedCode_16x16,
            TS_SE_groupDiagram_16x16,
            TS_SE_LUTSFile_16x16,
            TS_SE_LUTSFile_error_16x16,
            TS_SE_DTSFile_16x16,
            TS_SE_DTSFile_error_16x16,
            MapIcon,
            MapErrorIcon,
            TS_SE_UserFbFile_16x16,
            TS_SE_UserFbFile_error_16x16,
            Gvl,
            Gvl_Error,
            MultiSetting,
            MultiSetting_Error,
            /// <summary>
            /// Add new icons at the end to keep existing indices stable.
            /// </summary>
            TS_SE_HashValuesDefsFile_16x16,

            // The names the folder node uses for the folder icons (same indices).
            FolderUserFB = UserFbFolderOpen,
            FolderClosedUserFB = UserFbFolderClosed,
            FolderGroup = GroupFolderOpen,
            FolderClosedGroup = GroupFolderClosed,
            FolderFSoEDevices = AliasFolderOpen,
            FolderClosedFSoEDevices = AliasFolderClosed,
            FolderGlobalVariableLists = GvlFolderOpen,
            FolderClosedGlobalVariableLists = GvlFolderClosed,
        }

        /// <summary>
        /// Projects stored with a lower version than this are candidates for the IVsProjectUpgrade
        /// path.
        /// </summary>
        internal static readonly System.Version LatestSafetyProjectVersion = new System.Version(1, 8, 0, 0);
        /// <summary>
        /// Static, so the setting is shared by every safety project in the session.
        /// </summary>
        internal static bool IsShowProcessImageUpdate_WarningError_Dialog = false;

        /// <summary>
        /// Fixed ids used as property keys for "do not show again in this session" choices;
        /// changing a GUID silently resets the user's choice.
        /// </summary>
        internal static readonly Guid DoNotShowAgainMessageInThisSession_ProcessImage_Error_PropertyId =
            new Guid("3F641E10-5BCE-4984-A7CF-DB6EC3D7CC22");
        internal static readonly Guid DoNotShowAgainMessageInThisSession_ProcessImage_Warning_PropertyId =
            new Guid("8F1E1784-A24B-4F3D-887B-9EC758DDF835");
        internal static readonly Guid DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning_PropertyId =
            new Guid("9652D385-DC84-464B-B98A-CD017776C05B");

        #region IVsHierarchy member implementations
        /// <summary>
        /// Explicit interface implementation that forwards to the base node's disposed state.
        /// </summary>
        bool ITcHierarchyNode.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }
        #endregion IVsHierarchy member implementations

        #region Menu members

        #region Context Menu Blacklist
        /// <summary>
        /// Black list contains the ID's of all menu-items
        /// which have to disabled because the options are not valid
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListProjGeneral = new List<KeyValuePair<Guid, uint>>
        {
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 244),
            /* Set StartupProject */
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 245),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 16),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 413),
            /* Debug Context Menu */
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 246),
            /* Tab section start */
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 356),
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 357),
            new KeyValuePair<Guid, uint>(new Guid("5bf14e63-e267-4787-b20b-b814fd043b38"), 21016),
            new KeyValuePair<Guid, uint>(new Guid("79989dd6-4c13-4d10-9872-73538668d037"), 768),
            new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 32769),
            new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 256),
            /* Tab section end */
        };

        /// <summary>
        /// Commands in this list are disabled while the project cannot be compiled; each entry is a
        /// command set GUID plus a command id.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListProjUncompilable = new List<KeyValuePair<Guid, uint>>
        {
            //Backup and Restore of Cuses: Import CurrentExport
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 892),
            //Backup and Restore of Cuses: Undo
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 886),
            //Backup and Restore of Cuses: Import From XmlFile
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 893),
            //Edit Target System Configuration
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 887),
            //Edit User Variables
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 895),
            //Edit Safe Address Calculation
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 889),
        };

        /// <summary>
        /// Command 244 also appears in blackListProjGeneral, so it stays disabled whether or not
        /// online view mode is active.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListProjOnlineViewMode = new List<KeyValuePair<Guid, uint>>
        {
            // Compile, Check Console
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 220),
            // Remove and Run Code
            new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 244),
        };
        #endregion Context Menu Blacklist        
        #endregion
    }
}
