/*
 * Represents one file in the safety project's Visual Studio hierarchy and tailors the standard
 * file-node behaviour to the file's kind, which is worked out once from the extension. The
 * constructor reads visibility from item metadata and attaches a file-change listener. C source
 * and header files also get a save listener, whose CRC events are raised again from this node.
 * Shell callbacks for command status, execution, icons, reload, rename and removal branch on the
 * type or extension and call project-level handlers reached by casting ProjectMgr to
 * SafetyProjectNode. Many of these callbacks hide or refuse actions while the target system's
 * online view is active. Renames pass through QueryRenameItem and QueryRenameChildNodes before
 * RenameItem runs; removal runs OnRemoving first, which can veto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TreeItemAdapters;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project.Automation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Node for a single safety project file; the SafetyFileType held in _type decides which
    /// handler, icon, properties object and command filter apply.
    /// </summary>
    public class SafetyFileNode : FileNode, ISafetyHierarchyNode, IVsFileUpgrade
    {     

        #region Private members
        /// <summary>
        /// HRESULT returned by ExecCommandOnNode when there is no project manager or the project is
        /// closed, so no command runs on a node whose project is gone.
        /// </summary>
        private const int OLECMDERR_E_NOTSUPPORTED = unchecked((int)0x80040100);

        /// <summary>
        /// Set once in the constructor from the file extension and never reassigned, so a rename
        /// cannot change it; the rename checks refuse any change of extension.
        /// </summary>
        private SafetyFileType _type;
        /// <summary>
        /// Created in the constructor for every node. IgnoreItemFileChanges and RenameItem call it
        /// without a null check, so it must exist until Dispose releases it and sets it to null.
        /// </summary>
        private FileChangedListener mFileChangedListener = null;
        /// <summary>
        /// Stays null unless the file is C source or a C header and the running document table
        /// service could be obtained; RenameItem and Dispose check for null before using it.
        /// </summary>
        private SourceFileSaveListener mSourceFileSaveListener = null;
        /// <summary>
        /// Created on first use by the Renovator property and then reused for both upgrade calls.
        /// </summary>
        private SafetyFileNodeRenovator mRenovator = null;
        /// <summary>
        /// Command group and command id pairs that QueryStatusOnNode reports as supported but
        /// invisible for .sds files, which hides them in menus. A pair matches only if both the
        /// Guid and the id are equal.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListSDS = new List<KeyValuePair<Guid, uint>>(
            new KeyValuePair<Guid, uint>[]
            {
                new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 199),
                new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 333),
                new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 15),
                new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),
                new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1117),
                new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 32769),
                new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 256)
            });

        /// <summary>
        /// Hidden commands for .cpp, .sal and .h files; it shares some pairs with blackListSDS but
        /// not all.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListSAL = new List<KeyValuePair<Guid, uint>>(
            new KeyValuePair<Guid, uint>[]
                {
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 16),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 15),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1117),
                    new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 32769),
                    new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 256)
                });

        /// <summary>
        /// Extra list checked only while the target system's online view is active. It applies to
        /// every extension that has a base list, on top of that base list.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> mBlackListOnlineView = new List<KeyValuePair<Guid, uint>>(
            new KeyValuePair<Guid, uint>[]
                {
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 16),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 15)
                }
            );

        /// <summary>
        /// Hidden commands for .grp, .sms, .pluts, .pdts and .sgvl files; it contains every pair
        /// found in blackListSDS and blackListSAL.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListPLUTS_PDTS_GRP = new List<KeyValuePair<Guid, uint>>(
            new KeyValuePair<Guid, uint>[]
                {
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 16),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 199),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 333),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet97, 15),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110),
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1117),
                    new KeyValuePair<Guid, uint>(new Guid("40ee08e0-8fb4-46e9-baab-100e60019b7b"), 32769),
                    new KeyValuePair<Guid, uint>(new Guid("de684335-5026-45eb-bfbe-7d5a7be5fdfd"), 256)
                });

        /// <summary>
        /// .ufb files hide only this one command, so most standard file commands stay visible for
        /// them.
        /// </summary>
        private static List<KeyValuePair<Guid, uint>> blackListUFB = new List<KeyValuePair<Guid, uint>>(
            new KeyValuePair<Guid, uint>[]
                {
                    new KeyValuePair<Guid, uint>(VsMenus.guidStandardCommandSet2K, 1110)
                });
        #endregion

        #region Properties
        /// <summary>
        /// Read-only view of the type chosen from the extension in the constructor.
        /// </summary>
        internal SafetyFileType Type
        {
            get { return _type; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The order of steps matters: visibility comes first, then the type, because the type
        /// decides source control exclusion and whether a save listener is needed.
        /// </summary>
        public SafetyFileNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
            // A node without a backing project item is always shown.
            if (this.ItemNode == null || this.ItemNode.Item == null)
            {
                this.IsHidden = false;
            }
            else
            {
                // An empty or missing "Visible" value leaves IsHidden at the base default. Any
                // other value goes through bool.Parse, so "False" hides the node, "true" shows it,
                // and a value that is neither throws FormatException.
                string visible = this.ItemNode.Item.GetMetadataValue("Visible");
                if (!string.IsNullOrEmpty(visible))
                {
                    this.IsHidden = !bool.Parse(visible);
                }
            }

            // Unlike GetIconHandle and QueryStatusOnNode, which switch on the raw extension,
            // everything keyed on Type depends on this conversion.
            _type = SafteyFileTypeConverter.FromExtension(Path.GetExtension(this.FileName));
            if (_type == SafetyFileType.ModuleDB)
            {
                // Module database files are kept out of source control.
                this.ExcludeNodeFromScc = true;
            }
            // The listener receives the owning package and this node, so file changes on disk can
            // be routed back to the node.
            mFileChangedListener = new FileChangedListener(root.Package, this);
            if (this.Type == SafetyFileType.CSource || this.Type == SafetyFileType.CHeader)
            {
                // If the running document table service is missing, the constructor returns early
                // and mSourceFileSaveListener stays null; code after this point depends on that
                // null.
                IVsRunningDocumentTable rdt = this.ProjectMgr.Site.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                if (rdt == null)
                { return; }

                // The listener is keyed on the node's current Url; RenameItem later moves it to
                // the new name.
                mSourceFileSaveListener = new SourceFileSaveListener(rdt, this.Url);
                // This subscription is how a saved C file's new CRC reaches the node's own
                // CRCChanged subscribers.
                mSourceFileSaveListener.CRCChanged += Listener_CRCChanged;
            }
        }
        #endregion

        /// <summary>
        /// Raised with this node as sender whenever the C source save listener reports a CRC
        /// change; it is never raised for other file types.
        /// </summary>
        public event CRCChangedHandler CRCChanged;

        /// <summary>
        /// Replaces the listener with this node as the sender and passes the event arguments on
        /// unchanged; nothing is raised when there are no subscribers.
        /// </summary>
        private void Listener_CRCChanged(object saveListener, CRCChangedEventArgs fileInformation)
        {
            if(CRCChanged != null)
            {
                CRCChanged(this, fileInformation);
            }
        }

        #region Dispose
        /// <summary>
        /// Managed listeners are released only when disposing is true. The base class is always
        /// disposed, even if releasing a listener throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The IsDisposed check stops a second dispose of the listener, and setting the
                    // field to null marks it as released.
                    if (mFileChangedListener != null && !mFileChangedListener.IsDisposed)
                    {
                        mFileChangedListener.Dispose();
                        mFileChangedListener = null;
                    }
                    if(mSourceFileSaveListener != null)
                    {
                        // Stops the save listener from receiving running document table
                        // notifications for this file.
                        mSourceFileSaveListener.UnAdvise();
                    }
                }
            }
            finally
            {
                // Placed in finally so the base node's resources are released even when listener
                // cleanup fails.
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Delegated methods
        /// <summary>
        /// Suspends/Resumes file change events
        /// </summary>
        /// <param name="ignoreFlag">Suspend (true) or Resume (false)</param>
        public override void IgnoreItemFileChanges(bool ignoreFlag)
        {
            // The base class suspends its own file watching; the custom listener is then told the
            // same state as an integer, 1 for suspend and 0 for resume.
            base.IgnoreItemFileChanges(ignoreFlag);
            mFileChangedListener.IgnoreFileChanges(ignoreFlag ? 1 : 0);
        }

        /// <summary>
        /// Reloads the file, stops any active online view, tells the handler that owns this file
        /// type to refresh its in-memory model, then redraws. The redraw comes last so that icons
        /// built from CRC mismatch state reflect the reloaded data.
        /// </summary>
        public override void ReloadItem(uint reserved)
        {
            base.ReloadItem(reserved);

            SafetyProjectNode safetyProject = this.ProjectMgr as SafetyProjectNode;
            if (safetyProject != null)
            {
                // A reloaded file can change what is on the target, so an active online view is
                // stopped before any model reloads.
                if (safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.IsOnlineViewActivated)
                {
                    safetyProject.TargetSystemHandler.StopOnlineView();
                }
            }

            // Only one branch runs, chosen by Type; types not listed here reload without notifying
            // any handler.
            if (Type == SafetyFileType.DeviceStructure)
            {
                // Alias device, global variable, group config, LUTS and DTS reloads go through the
                // ISafetyProjectNode view of the project; the other branches cast ProjectMgr
                // directly.
                ISafetyProjectNode.AliasDeviceDirectory.Reload(this);
            }
            else if (Type == SafetyFileType.GlobalVariableList)
            {
                ISafetyProjectNode.GlobalVariablesDirectory.Reload(this);
            }
            else if (Type == SafetyFileType.ApplicationLanguage)
            {
                (((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler).OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangChanged, Url);
            }
            else if (Type == SafetyFileType.CHeader || Type == SafetyFileType.CSource)
            {
                // Changes to C files normally count as an application language change. Three kinds
                // are excluded: SafeModuleHelper.h, the group's IoData header (for group caption
                // "G1" that is "G1IoData.h"), and any file whose parent folder caption is "Test
                // Files".
                if (FileName != "SafeModuleHelper.h" &&
                    FileName != GroupNode.Caption + "IoData.h" &&
                    ((SafetyFolderNode)Parent).Caption != "Test Files")
                {
                    (((SafetyProjectNode)ProjectMgr).ApplicationLanguageHandler).OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangChanged, Url);
                }
            }
            else if (Type == SafetyFileType.TargetSystemConfig)
            {
                // The stored configuration is captured before it is refreshed from disk. The
                // open/closed pair of undo calls then receives the old value to set against the
                // freshly loaded one; refreshing first would lose the old value.
                TargetSystemConfig oldTargetSystemConfig = ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.StoredTargetSystemConfig;
                ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.RefreshStoredTargetSystemConfigFromHardDisk();
                ((SafetyProjectNode)ProjectMgr).TscUndoPendingChangePageOpen();
                ((SafetyProjectNode)ProjectMgr).TscUndoPendingChangePageClosed(oldTargetSystemConfig);

            }
            else if(Type == SafetyFileType.GroupConfig)
            {
                // The handler is passed this node so it can locate the group configuration that
                // belongs to this file.
                ISafetyProjectNode.GroupConfigHandler.Reload(this);
            }
            else if(Type == SafetyFileType.ProjectLUTSConfig)
            {
                ISafetyProjectNode.ProjectLUTSConfigHandler.Reload(this);
            }
            else if (Type == SafetyFileType.ProjectDTSConfig)
            {
                ISafetyProjectNode.ProjectDTSConfigHandler.Reload(this);
            }
            else if (Type == SafetyFileType.UserFB)
            {
                (((SafetyProjectNode)ProjectMgr).UserFbHandler).OnUserFbHandlerChanged(UserFbChangedType.UserFbChanged, Url);
            }
            else if(Type == SafetyFileType.MultiSetting)
            {
                // The multi-setting handler may be absent, and in that case the reload notifies
                // nothing.
                if(((SafetyProjectNode)ProjectMgr).MultiSettingHandler != null)
                {
                    ((SafetyProjectNode)ProjectMgr).MultiSettingHandler.Reload(this);
                }
            }
            // Icon and source control state are both redrawn because GetIconHandle picks different
            // images depending on whether the reloaded model shows a CRC mismatch.
            this.ReDraw(UIHierarchyElement.Icon | UIHierarchyElement.SccState);
        }

        /// <summary>
        /// Fixed priorities place MultiSetting at 1, GroupConfig at 3, and both project DTS and
        /// LUTS configs at 4; every other type keeps the base priority.
        /// </summary>
        public override int SortPriority
        {
            get
            {
                switch (Type)
                {
                    case SafetyFileType.GroupConfig:
                        return 3;
                    case SafetyFileType.ProjectDTSConfig:
                    case SafetyFileType.ProjectLUTSConfig:
                        return 4;
                    case SafetyFileType.MultiSetting:
                        return 1;
                    default:
                        return base.SortPriority;
                }
            }
        }

        #endregion

        /// <summary>
        /// Walks up from the parent and returns the nearest ancestor that is a SafetyFolderNode of
        /// type TwinSafeGroup, or null if no such ancestor exists up to the root.
        /// </summary>
        public SafetyFolderNode GroupNode
        {
            get
            {
                SafetyFolderNode groupNode = null;
                // The loop stops as soon as a group folder is found, so a nested group returns the
                // innermost one.
                for (HierarchyNode node = Parent; node != null && groupNode == null; node = node.Parent)
                {
                    SafetyFolderNode folder = node as SafetyFolderNode;
                    if (folder != null && folder.Type == FolderType.TwinSafeGroup)
                    {
                        groupNode = folder;
                    }
                }

                return groupNode;
            }
        }

        #region Overridden methods

        /// <summary>
        /// Only removal from the project can be allowed; any other delete operation, such as
        /// deleting from storage, is always refused.
        /// </summary>
        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
        {
            if (deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject)
            {
                // Nothing can be removed while the online view is active.
                if (((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                {
                    return false;
                }

                // ToUpper makes the check case-insensitive. Application language, C header and
                // source, group config, LUTS and DTS files can never be removed individually, so
                // "Main.sal" is refused while "Dev.sds" is allowed.
                string extension = Path.GetExtension(this.FileName).ToUpper();
                if (extension == ".SAL" || extension == ".H" || extension == ".CPP" || extension == ".GRP" || extension == ".PLUTS" || extension == ".PDTS")
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Call the appropiriate defaultcommand on doubleclick.
        /// </summary>
        protected override int ExecCommandOnNode(Guid cmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // A missing or closed project rejects every command before any dispatch.
            if (ProjectMgr == null || ProjectMgr.IsClosed)
            {
                return OLECMDERR_E_NOTSUPPORTED;
            }

            // Double-click and the Enter key in the hierarchy window both run the node's default
            // action; S_FALSE is returned instead of falling through to the base handler.
            if (cmdGroup == Microsoft.VisualStudio.Shell.VsMenus.guidVsUIHierarchyWindowCmds && ((uint)VSConstants.VsUIHierarchyWindowCmdIds.UIHWCMDID_DoubleClick == cmd || (uint)VSConstants.VsUIHierarchyWindowCmdIds.UIHWCMDID_EnterKey == cmd))
            {
                DoDefaultAction();
                return VSConstants.S_FALSE;
            }

            // Every other command keeps the standard file-node handling.
            return base.ExecCommandOnNode(cmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);
        }

        /// <summary>
        /// Most safety types share one properties object; device structure and user FB files get
        /// the SDS variant; all other types use the base file properties.
        /// </summary>
        protected override NodeProperties CreatePropertiesObject()
        {
            switch (this.Type)
            {
                case SafetyFileType.ApplicationLanguage:
                case SafetyFileType.CSource:
                case SafetyFileType.CHeader:
                case SafetyFileType.ProjectLUTSConfig:
                case SafetyFileType.ProjectDTSConfig:
                case SafetyFileType.GroupConfig:
                case SafetyFileType.GlobalVariableList:
                case SafetyFileType.HashValueCalculator:
                case SafetyFileType.MultiSetting:
                    return new SafetyFileNodeProperties(this);
                case SafetyFileType.DeviceStructure:
                case SafetyFileType.UserFB:
                    return new SafetySdsFileNodeProperties(this);
                default:
                    return base.CreatePropertiesObject();
            }
        }

        /// <summary>
        /// A multi-setting file always shows the localized resource name plus the multi-setting
        /// extension, whatever its name on disk.
        /// </summary>
        public override string Caption
        {
            get
            {
                // Other types show the base caption, which comes from the file name.
                if(Type == SafetyFileType.MultiSetting)
                {
                    return Resources.MultiSetting_MultiSetting + MultiSetting.FILE_EXTENSION;
                }
                else
                {
                    return base.Caption;
                }
            }
        }

        /// <summary>
        /// Returning null turns off in-place renaming for the node. The types listed first can
        /// never be renamed inline; device structure and user FB files can, except while the online
        /// view is active.
        /// </summary>
        public override string GetEditLabel()
        {
            switch (this.Type)
            {
                case SafetyFileType.ApplicationLanguage:
                case SafetyFileType.CSource:
                case SafetyFileType.CHeader:
                case SafetyFileType.ProjectLUTSConfig:
                case SafetyFileType.ProjectDTSConfig:
                case SafetyFileType.GroupConfig:
                case SafetyFileType.MultiSetting:
                    return null;
                case SafetyFileType.DeviceStructure:
                case SafetyFileType.UserFB:
                {
                    // When ProjectMgr is not a SafetyProjectNode, the online view cannot be
                    // checked, so the base label is used.
                    if (this.ProjectMgr != null && this.ProjectMgr is SafetyProjectNode)
                    {
                        if (((SafetyProjectNode)this.ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                        {
                            return null;
                        }
                        else
                        {
                            return base.GetEditLabel();
                        }
                    }
                    else
                    {
                        return base.GetEditLabel();
                    }                    
                }
                default:
                    return base.GetEditLabel();
            }
        }

        /// <summary>
        /// Retrieves the IconHandle to the icon that is diplayed in the tree view.
        /// </summary>
        /// <returns>An IntPtr representing the Icon.</returns>
        public override object GetIconHandle(bool open)
        {
            // Direct cast: icon lookup assumes the node always belongs to a SafetyProjectNode.
            SafetyProjectNode project = (SafetyProjectNode)this.ProjectMgr;

            // Chooses the icon from the upper-cased extension rather than from Type, so extensions
            // not listed here, whatever their Type, fall back to the base icon.
            string ext = Path.GetExtension(this.FileName).ToUpper();
            switch (ext)
            {
                case ".SDS":
                {
                    // An alias device found for this node supplies its own icon; when none is
                    // registered, a fixed image from the safety image list is used instead.
                    AliasDevice aliasDevice = project.AliasDeviceDirectory.GetAliasDevice(this);
                    if (aliasDevice == null)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(10);
                    }
                    return aliasDevice.GetIconHandle();
                }
                case ".UFB":
                {
                    // The user FB model is looked up by this node's ID. A missing model and a
                    // model whose files have mismatched CRCs both get the second image.
                    SafetyApplication safetyApplication = project.UserFbHandler.GetModel(this.ID);
                    if (safetyApplication != null && !safetyApplication.FilesCrcsMismatch)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(21);
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(22);
                    }
                }
                case ".SAL":
                    // Application language files use the same pair of images as group configs, but
                    // take the model from the project's application language, which is expected to
                    // be a SafetyDsl here.
                    SafetyApplication safetyApp = ((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModel(this.ID);
                    if(safetyApp != null && !safetyApp.FilesCrcsMismatch)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(11);
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(12);
                    }
                case ".GRP":
                {
                    SafetyC safetyC = (SafetyC)project.ApplicationLanguageHandler.ApplicationLanguage;
                    GroupConfig groupConfig;
                    // The group configuration is keyed by the parent folder's ID, not this file's
                    // ID. A missing config shows the same image as a CRC mismatch.
                    if (project.GroupConfigHandler.TryGetGroupConfig(Parent.ID, out groupConfig))
                    {
                        if (!groupConfig.FileCrcMismatch)
                        {
                            return project.SafetyProjectImageHandler.GetIconHandle(11);
                        }
                        else
                        {
                            return project.SafetyProjectImageHandler.GetIconHandle(12);
                        }
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(12);
                    }
                }
                case ".PLUTS":
                    // The project LUTS config is fetched with false as its argument; its CRC
                    // mismatch flag picks between the two LUTS images.
                    if (!project.ProjectLUTSConfigHandler.GetProjectLUTSConfig(false).FileCrcMismatch)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(15);
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(16);
                    }
                case ".PDTS":
                    // When the DTS handler is null, the mismatch image is shown, so a missing
                    // handler looks the same as a mismatch.
                    if (project.ProjectDTSConfigHandler != null && !project.ProjectDTSConfigHandler.GetProjectDTSConfig(false).FileCrcMismatch)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(17);
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(18);
                    }
                case ".SAXML":
                    // This is the only case that uses the project's general image list rather than
                    // the safety image list.
                    return project.ImageHandler.GetIconHandle(47);
                case ".SHV":
                    return project.SafetyProjectImageHandler.GetIconHandle(27);
                case ".SGVL":
                {
                    // A node whose ImageIndex is 13 keeps the base icon, and the global variable
                    // model is not consulted.
                    if (this.ImageIndex == 13)
                    {
                        return base.GetIconHandle(open);
                    }

                    // When there is no global variables directory, the normal image is shown. When
                    // the directory exists but has no model for this ID, or the model has a CRC
                    // mismatch, the mismatch image is shown.
                    if (project.GlobalVariablesDirectory != null)
                    {
                        GlobalVariableList docData = project.GlobalVariablesDirectory.GetFileModel(this.ID);
                        if (docData == null || docData.FileCrcMismatch)
                        {
                            return project.SafetyProjectImageHandler.GetIconHandle(24);
                        }
                    }

                    return project.SafetyProjectImageHandler.GetIconHandle(23);
                }
                case ".SMS":
                {
                    if(this.ImageIndex == 13)
                    {
                        return base.GetIconHandle(open);
                    }
                    // MultiSettingHandler is used without a null check here; a null multi-setting
                    // from the handler gets the mismatch image.
                    MultiSetting ms = project.MultiSettingHandler.GetMultiSetting(false);
                    if(ms != null && !ms.FileCrcMismatch)
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(25);
                    }
                    else
                    {
                        return project.SafetyProjectImageHandler.GetIconHandle(26);
                    }
                }
                default:
                    return base.GetIconHandle(open);
            }
        }

        /// <summary>
        /// Hides commands that do not apply to a safety file by matching the command against
        /// per-extension lists. A match is reported as supported and invisible, so the shell hides
        /// the command instead of showing it disabled; anything not matched goes to the base
        /// handler.
        /// </summary>
        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            List<KeyValuePair<Guid, UInt32>> blackList = null;
            List<KeyValuePair<Guid, UInt32>> blackListRunMode = null;
            // Extensions without a case leave both lists null, so their commands always reach the
            // base handler.
            switch (Path.GetExtension(this.FileName).ToUpper())
            {
                case ".SDS":
                    blackList = SafetyFileNode.blackListSDS;
                    // For each listed extension the online view list is added only when the
                    // project is a SafetyProjectNode with an active online view.
                    if (ProjectMgr is SafetyProjectNode && ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                    {
                        blackListRunMode = SafetyFileNode.mBlackListOnlineView;
                    }
                    break;
                case ".CPP":
                case ".SAL":
                case ".H":
                    blackList = SafetyFileNode.blackListSAL;
                    if (ProjectMgr is SafetyProjectNode && ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                    {
                        blackListRunMode = SafetyFileNode.mBlackListOnlineView;
                    }
                    break;
                case ".GRP":
                case ".SMS":
                case ".PLUTS":
                case ".PDTS":
                case ".SGVL":
                    blackList = SafetyFileNode.blackListPLUTS_PDTS_GRP;
                    if (ProjectMgr is SafetyProjectNode && ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                    {
                        blackListRunMode = SafetyFileNode.mBlackListOnlineView;
                    }
                    break;
                case ".UFB":
                    blackList = SafetyFileNode.blackListUFB;
                    if (ProjectMgr is SafetyProjectNode && ((SafetyProjectNode)ProjectMgr).TargetSystemHandler.IsOnlineViewActivated)
                    {
                        blackListRunMode = SafetyFileNode.mBlackListOnlineView;
                    }
                    break;
            }

            // Contains uses the default equality for KeyValuePair, which compares both the group
            // Guid and the command id; a command id from another group does not match.
            if(blackList != null && blackList.Contains(new KeyValuePair<Guid, UInt32>(cmdGroup, cmd)) )
            {
                // OR-ing the flags into result keeps any bits the caller already set.
                result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                return VSConstants.S_OK;
            }
            else if (blackListRunMode != null && blackListRunMode.Contains(new KeyValuePair<Guid, UInt32>(cmdGroup, cmd)))
            {
                result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                return VSConstants.S_OK;
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }


        /// <summary>
        /// Runs the clean-up each file type needs before it leaves the project, and returns false
        /// only to veto the removal. Error list entries for this node are always cleared first,
        /// whatever the outcome.
        /// </summary>
        private bool OnRemoving()
        {
            bool itemCanBeDeleted = true;
            SafetyProjectNode project = this.ProjectMgr as SafetyProjectNode;
            if (project != null && project.ErrorListHandler != null)
            {
                project.ErrorListHandler.Remove(new IVsHierarchy[] { this });
            }

            // Extensions are compared case-insensitively against the Url, so "Dev.SDS" and
            // "dev.sds" take the same branch.
            if (string.Compare(Path.GetExtension(this.Url), ".sds", StringComparison.OrdinalIgnoreCase) == 0)
            {
                OnRemovingSds();
            }
            else if (string.Compare(Path.GetExtension(this.Url), ".grp", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if(project.GroupConfigHandler != null)
                {
                    project.GroupConfigHandler.Remove(this);
                }
            }
            else if (string.Compare(Path.GetExtension(this.Url), ".ufb", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Only a user FB can block removal. When the handler allows it, the handler is
                // told the FB is being removed; when it refuses, nothing is changed and Remove
                // returns without removing anything.
                bool canRemoveUserFb = ((SafetyProjectNode)ProjectMgr).UserFbHandler.CanRemoveUserFb(this);
                if(canRemoveUserFb)
                {
                    (((SafetyProjectNode)ProjectMgr).UserFbHandler).OnUserFbHandlerChanged(UserFbChangedType.UserFbRemoved, Url);
                }
                itemCanBeDeleted = canRemoveUserFb;
            }
            else if (string.Compare(Path.GetExtension(this.Url), ".sgvl", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (project != null)
                {
                    if (project.GlobalVariablesDirectory != null)
                    {
                        project.GlobalVariablesDirectory.Remove(this);
                    }
                }
            }
            else if (string.Compare(Path.GetExtension(this.Url), ".sms", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if(project != null && project.MultiSettingHandler != null)
                {
                    // The multi-setting handler's Remove takes no argument, so it clears the
                    // project's multi-setting without reference to this node.
                    project.MultiSettingHandler.Remove();
                }
            }

            return itemCanBeDeleted;
        }

        /// <summary>
        /// Takes this node's alias device out of the project's alias device directory.
        /// </summary>
        private void OnRemovingSds()
        {
            ((SafetyProjectNode)ProjectMgr).AliasDeviceDirectory.Remove(this);
        }

        /// <summary>
        /// Removal goes ahead only if OnRemoving allows it; a veto returns silently and the node
        /// stays.
        /// </summary>
        public override void Remove(bool removeFromStorage)
        {
            if (!OnRemoving())
            { return; }

            // The parent's keep-expand-state context wraps the base removal so that removing a
            // child does not change whether the parent folder is expanded.
            using (this.Parent.CreateKeepExpandStateContext(true))
            {
                base.Remove(removeFromStorage);
            }
        }

        /// <summary>
        /// Set the edit label for the node. Delegates the work to the LabelEditControl on the UIHierarchyWindow.
        /// </summary>
        /// <param name="label">new label</param>
        /// <returns>A success or failure value.</returns>
        public override int SetEditLabel(string label)
        {
            // The base class renames first. The item is then expanded into view in Solution
            // Explorer so the renamed node stays visible, and the base result is returned
            // unchanged.
            int retValue = base.SetEditLabel(label);

            IVsUIHierarchyWindow uiWindow = UIHierarchyUtilities.GetUIHierarchyWindow(this.ProjectMgr.Site, SolutionExplorer);
            if (uiWindow != null)
            {
                uiWindow.ExpandItem(this.ProjectMgr, this.ID, EXPANDFLAGS.EXPF_ExpandParentsToShowItem);
            }

            return retValue;
        }

        /// <summary>
        /// Runs before a rename and can cancel it. It checks path length, refuses any change of
        /// extension, refuses leading or trailing whitespace in application language names, and
        /// refuses an alias device name already used in the same group. If all checks pass, the
        /// base rules decide.
        /// </summary>
        public override QueryRenameItemResult QueryRenameItem(string oldName, string newName)
        {
            // Check for invalid path situations
            if (!NativeMethods.IsSamePath(oldName, newName))
            {
                // watch out for length limitations of MAX_PATH (260) in MoveFileRenameFile(Win API)
                // every path starting with \\?\C:\[dir]*255_char[/dir]\[fileName] is valid
                // just check length of filaName
                if (!(IsFileOnDisk(newName) && (IsFileOnDisk(this.Url) || string.Compare(Path.GetFileName(newName), Path.GetFileName(this.Url), StringComparison.Ordinal) != 0))
                    && newName.Length >= NativeMethods.MAX_PATH)
                {
                    // Raised only when the new path is not already the same path and reaches
                    // MAX_PATH characters. The message comes from the project framework's
                    // localized string resources.
                    throw new InvalidOperationException(
                               string.Format(
                                       CultureInfo.CurrentCulture,
                                       SR.GetString(SR.PathTooLong, CultureInfo.CurrentUICulture),
                                       newName));
                }
            }

            // new extension must be the same as the old one
            string oldExt = Path.GetExtension(Url);
            // Extensions are compared ignoring case, so "Main.sal" to "Main.SAL" passes while
            // "Main.sal" to "Main.h" shows a message box and is cancelled.
            string newExt = Path.GetExtension(newName);
            if (String.Compare(oldExt, newExt, StringComparison.OrdinalIgnoreCase) != 0)
            {
                MessageBox.Show(Resources.Error_UnallowedExtensionChange_Message, Resources.Error_UnallowedExtensionChange_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return QueryRenameItemResult.Cancel;
            }

            GetRelationNameExtension();
            string nameExt = String.Empty;
            if (Path.GetFileName(newName).Contains('.'))
            {
                nameExt = Path.GetFileName(newName).Substring(Path.GetFileName(newName).IndexOf(NameRelationSeparator, StringComparison.Ordinal));
            }
            // The caption under test is the part of the new file name before the first
            // NameRelationSeparator.
            string newCaption = Path.GetFileName(newName).Substring(0, Path.GetFileName(newName).IndexOf(NameRelationSeparator, StringComparison.Ordinal));
            if(this.Type == SafetyFileType.ApplicationLanguage)
            {
                // For a caption such as " Main", Trim changes the text, so the rename is cancelled
                // with a message.
                if(newCaption != newCaption.Trim())
                {
                    MessageBox.Show(Resources.Error_UnallowedWhitespacesInFileName_Message, Resources.Error_UnallowedWhitespacesInFileName_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return QueryRenameItemResult.Cancel;
                }
            }            
            // Device structure names are compared without their extension. A rename is refused
            // only when the name actually changes, a group folder exists, and another alias device
            // in that group already has the new name.
            if (this.Type == SafetyFileType.DeviceStructure)
            {
                string newfileCaption = Path.GetFileNameWithoutExtension(newName);
                string oldFileCaption = Path.GetFileNameWithoutExtension(oldName);
                if (!newfileCaption.Equals(oldFileCaption) && ((SafetyProjectNode)ProjectMgr).AliasDeviceDirectory != null &&
                    GroupNode != null && ((SafetyProjectNode)ProjectMgr).AliasDeviceDirectory.GetAliasDevices(GroupNode).Any(ad => ad.Name == newfileCaption))
                {
                    MessageBox.Show(Resources.Error_InvalidAliasDeviceNamePerGroup_Message, Resources.Error_UnallowedWhitespacesInFileName_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return QueryRenameItemResult.Cancel;
                }
            }
            return base.QueryRenameItem(oldName, newName);
        }


        /// <summary>
        /// Asks each FileNode child whether it can follow this file's rename and returns the first
        /// answer other than CanRename or Ignored. If no child objects, it returns CanRename;
        /// children that are not FileNodes are skipped.
        /// </summary>
        protected override QueryRenameItemResult QueryRenameChildNodes(string newFilename)
        {
            HierarchyNode child = this.FirstChild;
            while (child != null)
            {
                FileNode childNode = child as FileNode;
                if(childNode != null)
                {
                    string oldChildName = childNode.GetMkDocument();
                    string newChildName;
                    if (childNode.HasParentNodeNameRelation)
                    {
                        // A name-related child keeps its own relation suffix and takes the new
                        // base name, meaning the new file name up to the first separator. It stays
                        // in the same directory as the new file name.
                        string baseName = Path.GetFileName(newFilename).Split(new string[] { NameRelationSeparator }, StringSplitOptions.None)[0];
                        string ext = childNode.GetRelationNameExtension();
                        newChildName = baseName + ext;
                        newChildName = Path.Combine(Path.GetDirectoryName(newFilename), newChildName);
                        // Cancels when the computed child path is the same as the child's current
                        // path but the child's file name differs from the new parent file name, so
                        // the child would not actually move.
                        if (NativeMethods.IsSamePath(oldChildName, newChildName) && string.Compare(Path.GetFileName(oldChildName), Path.GetFileName(newFilename), StringComparison.Ordinal) != 0)
                        {
                            return QueryRenameItemResult.Cancel;
                        }
                    }
                    else
                    {
                        // A child with no name relation keeps its caption and only moves to the
                        // new directory.
                        newChildName = Path.Combine(Path.GetDirectoryName(newFilename), childNode.Caption);
                    }
                    QueryRenameItemResult childNodeRenameResult = childNode.QueryRenameItem(oldChildName, newChildName);
    
                    if (childNodeRenameResult != QueryRenameItemResult.CanRename && childNodeRenameResult != QueryRenameItemResult.Ignored)
                    {
                        return childNodeRenameResult;
                    }
                }
                
                child = child.NextSibling;
            }
            return QueryRenameItemResult.CanRename;
        }

        /// <summary>
        /// The order matters. The online view is stopped, the user FB handler gets both names
        /// before the base rename moves the file, and then both listeners are moved to the new
        /// name.
        /// </summary>
        public override void RenameItem(string oldFileName, string newFileName)
        {
            //This overload always deactivates the OnlineView.
            SafetyProjectNode safetyProject = ProjectMgr as SafetyProjectNode;
            if (safetyProject.TargetSystemHandler.IsOnlineViewActivated)
            {
                safetyProject.TargetSystemHandler.StopOnlineView();
            }

            if (Type == SafetyFileType.UserFB)
            {
                // The handler receives the Url from before the base rename, along with the old and
                // new names.
                safetyProject.UserFbHandler.OnUserFbHandlerChanged(UserFbChangedType.UserFbRenamed, Url, oldFileName, newFileName);
            }

            base.RenameItem(oldFileName, newFileName);
            // The change listener must follow the new path, or later disk changes to the renamed
            // file would not be seen.
            mFileChangedListener.RenameItem(oldFileName, newFileName);
            if(mSourceFileSaveListener != null)
            {
                mSourceFileSaveListener.RenameItem(oldFileName, newFileName);
            }
            if(Type == SafetyFileType.DeviceStructure)
            {
                SafetyFolderNode projectFolder = this.Parent as SafetyFolderNode;
                if(projectFolder != null && projectFolder.IsAliasDeviceFolder())
                {
                    var baseAdFolderNode = safetyProject.GetBaseAliasDeviceFolderNode(projectFolder);
                    // Alias devices are re-sorted after a rename only when the base alias folder
                    // is of type FSOEDevices and is not sorted by process image position; that
                    // order does not depend on names.
                    if(baseAdFolderNode != null && FolderType.FSOEDevices == baseAdFolderNode.Type && AliasDeviceSortMode.ProcessImagePosition != baseAdFolderNode.AliasDeviceSortMode)
                    {
                        projectFolder.SortAliasDevices(false, true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// True exactly when GetGroupRelationalSuffix finds a suffix for the given group name.
        /// </summary>
        public bool HasGroupNodeNameRelation(string groupName)
        {
            return GetGroupRelationalSuffix(groupName) != null;
        }

        /// <summary>
        /// Returns the suffix that links this file to a group of the given name, or null. Group
        /// configs always give "Config.grp" and application language files ".sal", whatever the
        /// group name. For group "G1", "g1.cpp" under "Source Files" gives ".cpp" because case is
        /// ignored. For headers under "Header Files", "G1.h" gives ".h" and the IoData-named header
        /// gives "IoData.h".
        /// </summary>
        public string GetGroupRelationalSuffix(string groupName)
        {
            switch(Type)
            {
                case SafetyFileType.GroupConfig:
                    return "Config.grp";
                case SafetyFileType.ApplicationLanguage:
                    return ".sal";
                case SafetyFileType.CHeader:
                {
                    // Headers count only when the parent caption is exactly "Header Files"; the
                    // same file in any other folder has no group relation.
                    if(Parent != null && Parent.Caption == "Header Files" &&
                        FileName != null && groupName != null)
                    {
                        if(String.Compare(groupName, System.IO.Path.GetFileNameWithoutExtension(FileName), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return ".h";
                        }
                        else if(String.Compare(groupName + SafetyProjectNode.SAFETYC_IODATA_NAME_EXTENSION + ".h", System.IO.Path.GetFileName(FileName), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return "IoData.h";
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }                    
                }
                case SafetyFileType.CSource:
                {
                    if (Parent != null && Parent.Caption == "Source Files" &&
                        FileName != null && groupName != null &&
                        String.Compare(groupName, System.IO.Path.GetFileNameWithoutExtension(FileName), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return ".cpp";
                    }
                    else
                    {
                        return null;
                    }
                }                    
                default:
                    return null;
            }
        }

        #region ISafetyHierarchyNode Members

        /// <summary>
        /// Created once on first access to SysManTreeItem and kept for the node's lifetime;
        /// IsSysManTreeItemCreated reports whether that has happened.
        /// </summary>
        private TCatSysManagerLib.ITcSmTreeItem8 _sysManAdapter;
        /// <summary>
        /// Returns the corresponding TcSmTreeItem object from the TcSysManager of TwinCAT.
        /// </summary>
        public TCatSysManagerLib.ITcSmTreeItem8 SysManTreeItem
        {
            get
            {
                if (_sysManAdapter == null)
                {
                    Privalix.SALDesigner.Automation.TcTreeItemSafetyAdapterFactory factory = new Privalix.SALDesigner.Automation.TcTreeItemSafetyAdapterFactory();
                    // The adapter is built from this node and its mapped tree item type, with 0 as
                    // the third argument.
                    _sysManAdapter = factory.Create(this, this.TcItemType, 0);
                }
                return _sysManAdapter;
            }
        }

        public TCatSysManagerLib.TREEITEMTYPES TcItemType
        {
            get
            {
                // Mapped from the stored file type each time it is read, so it always matches
                // Type.
                return SafteyFileTypeConverter.ToTreeItemType(_type);
            }
        }

        /// <summary>
        /// Lets callers check for an adapter without the side effect of creating one through
        /// SysManTreeItem.
        /// </summary>
        public bool IsSysManTreeItemCreated
        {
            get
            {
                return _sysManAdapter != null;
            }
        }

        public TCatSysManagerLib.ITcSmTreeItem8 NestedProjectRoot
        {
            get
            {
                // Direct cast: the nested project root always comes from the owning
                // SafetyProjectNode.
                return ((SafetyProjectNode)this.ProjectMgr).NestedProjectRoot;
            }
        }

        /// <summary>
        /// The project is told about the system manager item only if an adapter was already
        /// created; otherwise reading SysManTreeItem here would create one just to delete it.
        /// </summary>
        public override void OnItemDeleted()
        {
            if (IsSysManTreeItemCreated)
            {
                ((SafetyProjectNode)this.ProjectMgr).OnDeleteSysManItem(this.SysManTreeItem);
            }

            base.OnItemDeleted();
        }

        public ISafetyProjectNode ISafetyProjectNode
        {
            // Null when the owning project does not implement ISafetyProjectNode.
            get { return ProjectMgr as ISafetyProjectNode; }
        }

        /// <summary>
        /// Explicit interface member that returns the base node's disposed state, so both views of
        /// the node agree.
        /// </summary>
        bool global::TwinCAT.XAE.Automation.ITcHierarchyNode.IsDisposed
        {
            get { return base.IsDisposed; }
        }
        #endregion

        /// <summary>
        /// Both upgrade entry points pass their arguments to the lazily created renovator and
        /// return its HRESULT and required flag.
        /// </summary>
        public int UpgradeFile_CheckOnly(string bstrProjectName, string bstrFileName, int bNoBackup, IVsUpgradeLogger pLogger, out int pUpgradeRequired)
        {
            return Renovator.UpgradeFile_CheckOnly(bstrFileName, bstrFileName, bNoBackup, pLogger, out pUpgradeRequired);
        }

        public int UpgradeFile(string bstrProjectName, string bstrFileName, int bNoBackup, IVsUpgradeLogger pLogger, out int pUpgradeRequired)
        {
            return Renovator.UpgradeFile(bstrProjectName, bstrFileName, bNoBackup, pLogger, out pUpgradeRequired);
        }

        /// <summary>
        /// The first access creates a renovator bound to this node; later accesses reuse it.
        /// </summary>
        private SafetyFileNodeRenovator Renovator
        {
            get
            {
                if(mRenovator == null)
                {
                    mRenovator = new SafetyFileNodeRenovator(this);
                }
                return mRenovator;
            }
        }

        /// <summary>
        /// Returns null for a missing or closed project. Otherwise it wraps the project's
        /// automation object, cast to OASafetyProject, together with this node, and builds a new
        /// wrapper on every call.
        /// </summary>
        public override object GetAutomationObject()
        {
            if (ProjectMgr == null || ProjectMgr.IsClosed)
            {
                return null;
            }
            return new OASafetyFileItem(((OASafetyProject)ProjectMgr.GetAutomationObject()), this);
        }
    }
}
