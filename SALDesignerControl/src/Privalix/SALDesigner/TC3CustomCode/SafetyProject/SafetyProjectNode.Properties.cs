/*
 * Acts as the root node of a safety project nested inside a TwinCAT system manager hierarchy,
 * built on the Visual Studio managed project framework. It decides whether items may be pasted or
 * dropped on a node, and runs deletion, context menus, property pages and folder creation for the
 * project tree. It reads typed settings from the MSBuild project properties and keeps per-session
 * flags whose changes reach listeners through a single custom event. The constructor links the
 * node to its parent hierarchy, and SetSite then hands the site to the error list handler. Loading
 * and reloading read the project file through delegates that route every read through a
 * CRC-checking function bound to this node.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.BinaryConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;

#endregion

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public partial class SafetyProjectNode : ProjectNode, IVsProjectUpgrade, ISafetyProjectNode, ISafetyHierarchyNode, ITcNestedProject, ITcNestedProjectAO, IVsProjectTextImageProvider, IComparer<HierarchyNode>
    {
        #region properties

        #region overrides
        /// <summary>
        /// Decides in a fixed order of checks: the online view or a reference target rejects at
        /// once; a non-folder target accepts only if it is a UserFB file; a folder must be an FSOE
        /// devices folder, an FSOE devices subfolder or the UserFBs folder. With nothing dragged,
        /// cut or copied, only the UserFBs folder accepts. Otherwise the items are walked in order:
        /// device-structure files are checked and skipped, and the first item of any other kind
        /// settles the result. Items after it are not examined.
        /// </summary>
        private bool CanTargetNodeAcceptPaste(HierarchyNode targetNode)
        {
            if (null != TargetSystemHandler &&
                TargetSystemHandler.IsOnlineViewActivated)
            {
                return false;
            }

            if (targetNode is ReferenceContainerNode || targetNode is ReferenceNode)
            {
                return false;
            }

            if (!(targetNode is SafetyFolderNode))
            {
                return (targetNode is SafetyFileNode && (targetNode as SafetyFileNode).Type == SafetyFileType.UserFB);
            }

            SafetyFolderNode safetyFolderNode = (targetNode as SafetyFolderNode);
            if (safetyFolderNode.Type != FolderType.FSOEDevices && safetyFolderNode.Type != FolderType.FSOEDevicesSubFolder && safetyFolderNode.Type != FolderType.UserFBs)
            {
                return false;
            }

            // An empty or missing item list still allows a paste into the UserFBs folder but
            // rejects the two FSOE device folder types.
            if (ItemsDraggedOrCutOrCopied == null || ItemsDraggedOrCutOrCopied.Count <= 0)
            {
                return (safetyFolderNode.Type == FolderType.UserFBs);
            }

            foreach (HierarchyNode node in ItemsDraggedOrCutOrCopied)
            {
                if (node is SafetyFileNode && ((SafetyFileNode)node).Type == SafetyFileType.DeviceStructure)
                {
                    // The file name without extension is what must not clash with an alias device
                    // name in the target group, e.g. "Sensor1.sds" is compared as "Sensor1".
                    string fileCaption = System.IO.Path.GetFileNameWithoutExtension(node.Url);
                    SafetyFolderNode sourceGroupNode = (node as SafetyFileNode).GroupNode;
                    SafetyFolderNode destGroupNode = safetyFolderNode.GroupNode;

                    // Both the item and the target folder must belong to a group; if either has
                    // none, the whole paste is refused.
                    if (sourceGroupNode == null || destGroupNode == null)
                    {
                        return false;
                    }

                    // The item passes when it stays in its own group, when there is no alias
                    // device directory to check against, or when no alias device in the
                    // destination group has the same name. In every other case the user is told
                    // and the paste fails.
                    if (sourceGroupNode == destGroupNode ||
                        AliasDeviceDirectory == null ||
                        !AliasDeviceDirectory.GetAliasDevices(destGroupNode).Any(ad => ad.Name == fileCaption))
                    {
                        continue;
                    }

                    MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_InvalidAliasDeviceNamePerGroup_Message, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_UnallowedWhitespacesInFileName_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                if (node is SafetyFileNode && ((SafetyFileNode)node).Type == SafetyFileType.UserFB)
                {
                    // A UserFB that is being moved (dragged or cut) into the directory it already
                    // sits in is refused. Copying it into the same directory is accepted.
                    if (System.IO.Path.GetDirectoryName(node.Url) == System.IO.Path.GetDirectoryName(targetNode.Url) && SourceDraggedOrCut)
                    {
                        return false;
                    }
                    return true;
                }

                // Any item that is neither a device-structure file nor a UserFB file rejects the
                // paste outright.
                return false;
            }

            return true;
        }

        #endregion
        internal Version SavedSafetyProjectVersion
        {
            get
            {
                string version = GetProjectProperty("SPlcProjVersion");
                if (string.IsNullOrWhiteSpace(version))
                {
                    return new Version(1, 0, 0, 0);
                }

                Version tmpVersion = null;
                if (!Version.TryParse(version, out tmpVersion))
                {
                    tmpVersion = null;
                }
                return tmpVersion;
            }
            set
            {
                // Writes only a non-null value that differs from what the getter returns now, so
                // an unparsable stored value (getter null) is always overwritten. ToString(4)
                // throws ArgumentException if the version has fewer than four components, e.g. new
                // Version(1, 2), so the value must have all four parts set.
                if (null != value && value != this.SavedSafetyProjectVersion)
                {
                    SetProjectProperty("SPlcProjVersion", value.ToString(4));
                }
            }
        }

        /// <summary>
        /// This handler and the ones below have private setters, so only code of this class assigns
        /// them.
        /// </summary>
        public MultiSettingHandler MultiSettingHandler
        {
            get;
            private set;
        }
        public TargetSystemHandling.TargetSystemHandler TargetSystemHandler
        {
            get;
            private set;
        }
        internal UserFbLibraryHandling.UserFbLibraryHandler UserFbLibraryHandler
        {
            get;
            private set;
        }
        internal UserFbHandling.UserFbHandler UserFbHandler
        {
            get;
            private set;
        }
        public ApplicationLanguageHandling.ApplicationLanguageHandler ApplicationLanguageHandler
        {
            get;
            private set;
        }

        internal DocumentationHandler DocumentationHandler
        {
            get;
            private set;
        }
        #endregion

        #region SafetyProjectNode events
        public event OnItemAddedHandler ItemAdded;
        public event OnItemDeletedHandler ItemDeleted;
        public event OnItemRenamedHandler ItemRenamed;
        #endregion

        #region session properties
        /// <summary>
        /// Write-once: the first non-empty Guid assigned is kept and later assignments are ignored.
        /// Assigning Guid.Empty while still empty changes nothing, so a later real Guid is still
        /// accepted.
        /// </summary>
        internal Guid SessionProjectGuid
        {
            get
            {
                return this.mSessionProjectGuid;
            }
            set
            {
                if (this.mSessionProjectGuid == Guid.Empty)
                {
                    this.mSessionProjectGuid = value;
                }
            }
        }

        /// <summary>
        /// Falls back to ProjectFolder when nothing was stored yet or when the stored directory no
        /// longer exists on disk, and caches that fallback. The setter keeps only paths that exist;
        /// Directory.Exists returns false for null, so null is ignored too.
        /// </summary>
        internal string LastSaveOpenDirectory
        {
            get
            {
                if (null == this.mLastSaveOpenDirectory)
                {
                    this.mLastSaveOpenDirectory = this.ProjectFolder;                    
                }
                else
                {
                    if (!Directory.Exists(this.mLastSaveOpenDirectory))
                    {
                        this.mLastSaveOpenDirectory = ProjectFolder;
                    }
                }
                return this.mLastSaveOpenDirectory;
            }
            set
            {
                if (Directory.Exists(value))
                {
                    this.mLastSaveOpenDirectory = value;
                }
            }
        }

        internal bool DoNotShowAgainMessageInThisSession_ProcessImage_Error
        {
            get
            {
                return this.mDoNotShowAgainMessageInThisSession_ProcessImage_Error;
            }
            set
            {
                // Listeners are notified only on an actual change. Because the value is a bool
                // that just flipped, the old value passed on is always the negation of the new
                // one.
                if (value != this.mDoNotShowAgainMessageInThisSession_ProcessImage_Error)
                {
                    this.mDoNotShowAgainMessageInThisSession_ProcessImage_Error = value;
                    this.RaiseSessionProjectPropertyChanged(DoNotShowAgainMessageInThisSession_ProcessImage_Error_PropertyId, !value, value);
                }
            }
        }

        internal bool DoNotShowAgainMessageInThisSession_ProcessImage_Warning
        {
            get
            {
                return this.mDoNotShowAgainMessageInThisSession_ProcessImage_Warning;
            }
            set
            {
                if (value != this.mDoNotShowAgainMessageInThisSession_ProcessImage_Warning)
                {
                    this.mDoNotShowAgainMessageInThisSession_ProcessImage_Warning = value;
                    this.RaiseSessionProjectPropertyChanged(DoNotShowAgainMessageInThisSession_ProcessImage_Warning_PropertyId, !value, value);
                }
            }
        }

        internal bool DoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result
        {
            get
            {
                return this.mDoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result;
            }
            set
            {
                // Unlike the neighbouring flags, this one is stored on every assignment and raises
                // no change notification.
                this.mDoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result = value;
            }
        }

        internal bool DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning
        {
            get
            {
                return this.mDoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning;
            }
            set
            {
                if (value != this.mDoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning)
                {
                    this.mDoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning = value;
                    this.RaiseSessionProjectPropertyChanged(DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning_PropertyId, !value, value);
                }
            }
        }
        #endregion

        #region delegates
        /// <summary>
        /// Custom accessors keep subscribers in the private delegate field, which
        /// RaiseSessionProjectPropertyChanged invokes. Adding the same handler twice makes it run
        /// twice.
        /// </summary>
        internal event EventHandler<SessionProjectPropertyChangedArgs> OnSessionProjectPropertyChanged
        {
            add
            {
                this.mSessionProjectPropertiesListeners += value;
            }
            remove
            {
                this.mSessionProjectPropertiesListeners -= value;
            }
        }
        #endregion

        protected virtual void RaiseSessionProjectPropertyChanged(Guid propertyId, object oldValue, object newValue)
        {
            // Copying the delegate into a local first means a handler removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<SessionProjectPropertyChangedArgs> onSessionProjectPropertyChanged = mSessionProjectPropertiesListeners;
            if (null != onSessionProjectPropertyChanged)
            {
                onSessionProjectPropertyChanged(this, new SessionProjectPropertyChangedArgs(propertyId, oldValue, newValue));
            }
        }

        /// <summary>
        /// Builds the image list lazily on first access and reuses it afterwards. Images are
        /// appended in the order listed, so each image's position follows from its place here; any
        /// code that picks images by index depends on this order, and inserting one shifts every
        /// later position.
        /// </summary>
        public ImageHandler SafetyProjectImageHandler
        {
            get
            {
                if (null == this.mSafetyProjectImageHandler)
                {
                    this.mSafetyProjectImageHandler = new ImageHandler();
                    this.mSafetyProjectImageHandler.AddImage(Images.ProjectNode);
                    this.mSafetyProjectImageHandler.AddImage(Images.ProjectNode_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_UserFb_Open);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_UserFb_Closed);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_Group_Open);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_Group_Closed);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_AliasDevice_Open);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_AliasDevice_Closed);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_Gvl_Open);
                    this.mSafetyProjectImageHandler.AddImage(Images.Folder_Gvl_Closed);
                    this.mSafetyProjectImageHandler.AddImage(Images.AliasDevice_Icon_Base_Unknown);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Group_Sal);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Group_Sal_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_GeneratedCode);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Group_Sal_Diagram);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Luts);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Luts_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Dts);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Dts_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.Mapping_Map);
                    this.mSafetyProjectImageHandler.AddImage(Images.Mapping_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_UserFb);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_UserFb_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Gvl);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_Gvl_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_MultiSetting);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_MultiSetting_Error);
                    this.mSafetyProjectImageHandler.AddImage(Images.FileNode_HashValuesDefinition);
                }
                return mSafetyProjectImageHandler;
            }
        }

        #region project properties
        /// <summary>
        /// Reads "SafeAddressVerification" from the project file. A missing property gives
        /// ProjectWideUnique. Any other string goes through Enum.TryParse, and a failed parse (e.g.
        /// an empty string) also keeps ProjectWideUnique. TryParse also accepts numeric strings
        /// such as "7", even if no member has that value.
        /// </summary>
        public SafeAddressVerificationType SafeAddressVerificationSetting
        {
            get
            {
                SafeAddressVerificationType res = SafeAddressVerificationType.ProjectWideUnique;
                string setting = this.GetProjectProperty("SafeAddressVerification");
                if (null == setting)
                {
                    return res;
                }
                SafeAddressVerificationType tmp = SafeAddressVerificationType.ProjectWideUnique;
                if (Enum.TryParse<SafeAddressVerificationType>(setting, out tmp))
                {
                    res = tmp;
                }
                return res;
            }
            set
            {
                // Stored as the enum member name, which is the form the getter parses back.
                SetProjectProperty("SafeAddressVerification", value.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the setting above, with Strict as the default for a missing or
        /// unparsable "FbInPortActivationVerification" value.
        /// </summary>
        public FbInPortActivationVerificationType FbInPortActivationVerificationSetting
        {
            get
            {
                FbInPortActivationVerificationType res = FbInPortActivationVerificationType.Strict;
                string setting = this.GetProjectProperty("FbInPortActivationVerification");
                if (null == setting)
                {
                    return res;
                }
                FbInPortActivationVerificationType tmp = FbInPortActivationVerificationType.Strict;
                if (Enum.TryParse<FbInPortActivationVerificationType>(setting, out tmp))
                {
                    res = tmp;
                }
                return res;
            }
            set
            {
                this.SetProjectProperty("FbInPortActivationVerification", value.ToString());
            }
        }

        /// <summary>
        /// Same pattern again, with MismatchAsError as the default for a missing or unparsable
        /// "AliasDeviceAutoLinkingVerification" value.
        /// </summary>
        public AliasDeviceAutoLinkingVerificationType AliasDeviceAutoLinkingVerificationSetting
        {
            get
            {
                AliasDeviceAutoLinkingVerificationType res = AliasDeviceAutoLinkingVerificationType.MismatchAsError;
                string setting = this.GetProjectProperty("AliasDeviceAutoLinkingVerification");
                if (null == setting)
                {
                    return res;
                }
                AliasDeviceAutoLinkingVerificationType tmp = AliasDeviceAutoLinkingVerificationType.MismatchAsError;
                if (Enum.TryParse<AliasDeviceAutoLinkingVerificationType>(setting, out tmp))
                {
                    res = tmp;
                }
                return res;
            }
            set
            {
                this.SetProjectProperty("AliasDeviceAutoLinkingVerification", value.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Asks QueryDeleteItem for each of the first cItems ids and writes true into pfCanDelete
        /// only when it reports exactly 1. A failing HRESULT does not stop the loop; the last
        /// failure is returned. Both arrays must hold at least cItems entries.
        /// </summary>
        public override int QueryDeleteItems(uint cItems, uint dwDelItemOp, uint[] itemid, bool[] pfCanDelete)
        {
            int returnValue = VSConstants.S_OK;
            uint i = 0;
            while (i < cItems)
            {
                int candelete = 0;
                int tmp = this.QueryDeleteItem(dwDelItemOp, itemid[i], out candelete);
                if (tmp != VSConstants.S_OK)
                {
                    returnValue = tmp;
                }
                if (1 == candelete)
                {
                    pfCanDelete[i] = true;
                }
                else
                {
                    pfCanDelete[i] = false;
                }
                ++i;
            }
            return returnValue;
        }
        /// <summary>
        /// Runs the deletions with the target system handler's ActivateUpdate switched off and
        /// calls Update once after the last item. As in QueryDeleteItems, a failure on one item
        /// does not stop the others, and the last failing HRESULT is returned.
        /// </summary>
        public override int DeleteItems(uint cItems, uint dwDelItemOp, uint[] itemid, uint dwFlags)
        {
            int returnValue = VSConstants.S_OK;
            TargetSystemHandler.ActivateUpdate = false;
            uint i = 0;
            while (i < cItems)
            {
                int tmp = this.DeleteItem(dwDelItemOp, itemid[i]);
                if (tmp != VSConstants.S_OK)
                {
                    returnValue = tmp;
                }
                ++i;
            }
            TargetSystemHandler.Update();
            return returnValue;
        }
        /// <summary>
        /// Returns OLECMDERR_E_NOTSUPPORTED for an empty selection or a missing point variant.
        /// Otherwise it picks one menu id for the whole selection and shows that menu at the point
        /// packed in the variant.
        /// </summary>
        protected override int DisplayContextMenu(IList<HierarchyNode> selectedNodes, IntPtr pointerToVariant)
        {
            if (null == selectedNodes ||
                0 == selectedNodes.Count ||
                IntPtr.Zero == pointerToVariant)
            {
                return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
            }
            int menuId = 0;

            bool isReferenceContainerNode = false;
            foreach (HierarchyNode node in selectedNodes)
            {
                // The first node sets the menu id. A later node with a different id switches to
                // the cross-project menu: the project-item variant when that node is the project
                // node, otherwise the multi-item variant. Later nodes are then compared against
                // the switched id.
                if (0 == menuId)
                {
                    menuId = node.MenuCommandId;
                    if (3584 == menuId && node is SafetyReferenceContainerNode)
                    {
                        isReferenceContainerNode = true;
                    }
                }
                else if (menuId != node.MenuCommandId)
                {
                    if (VsMenus.IDM_VS_CTXT_PROJNODE == node.MenuCommandId)
                    {
                        menuId = VsMenus.IDM_VS_CTXT_XPROJ_PROJITEM;
                    }
                    else
                    {
                        menuId = VsMenus.IDM_VS_CTXT_XPROJ_MULTIITEM;
                    }
                }
            }
            // The variant holds both screen coordinates in one 32-bit value: the low 16 bits are x
            // and the high 16 bits are y. For example, 0x00C80064 gives x = 100 and y = 200. The
            // casts to short read each half as signed, so 0xFFFF becomes -1.
            uint pt = (uint)Marshal.GetObjectForNativeVariant(pointerToVariant);
            short x = (short)(pt & 0xFFFF);
            short y = (short)((pt & 0xFFFF0000) / 0x10000);
            Microsoft.VisualStudio.Shell.Interop.POINTS pnts = new Microsoft.VisualStudio.Shell.Interop.POINTS();
            pnts.x = x;
            pnts.y = y;
            Guid guidMenu = VsMenus.guidSHLMainMenu;
            // The separate menu group is used only when exactly one node is selected and it is the
            // reference container detected above. Any other selection uses the shell's main menu
            // group.
            if (isReferenceContainerNode && null != selectedNodes && selectedNodes.Count == 1)
            {
                guidMenu = new Guid("671064ea-efc6-41a9-9f05-94bed7cabae0");
            }
            return this.ShowContextMenu(menuId, guidMenu, pnts);
        }
        public override int QueryDeleteItem(uint delItemOp, uint itemId, out int candelete)
        {
            return base.QueryDeleteItem(delItemOp, itemId, out candelete);
        }
        /// <summary>
        /// Deletes one node by id. The selection pseudo-id is rejected because only single ids are
        /// handled here. Folders get BeforeDeleting before removal, and the project is saved
        /// afterwards even if no node was found and E_FAIL is returned.
        /// </summary>
        public override int DeleteItem(uint delItemOp, uint itemId)
        {
            if (itemId == VSConstants.VSITEMID_SELECTION)
            {
                return VSConstants.E_INVALIDARG;
            }

            IVsUIShell shell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (shell != null)
            {
                shell.SetWaitCursor();
            }

            int returnValue = VSConstants.E_FAIL;
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemId);
            if (node != null)
            {
                SafetyFolderNode folderNode = node as SafetyFolderNode;
                if (folderNode != null)
                {
                    folderNode.BeforeDeleting();
                }
                // The neighbour to select is taken before Remove because the sibling links no
                // longer lead anywhere once the node is gone. The order is next sibling, then
                // previous sibling, then parent.
                HierarchyNode selectableNode = node.NextVisibleSibling ?? node.PreviousVisibleSibling ?? node.Parent;
                bool nodeIsSingleChild = (null == node.NextVisibleSibling && null == node.PreviousVisibleSibling && selectableNode == node.Parent);
                // Bit 0 of delItemOp (DELITEMOP_DeleteFromStorage) becomes Remove's flag for also
                // deleting the item from storage. A plain remove-from-project request leaves that
                // bit clear.
                node.Remove((1 == (delItemOp & 1)) ? true : false);
                // The Solution Explorer is not touched during automation calls.
                if (null != selectableNode && !Utilities.IsInAutomationFunction(ProjectMgr.Site))
                {
                    //Refresh the effect part of the hierarchy
                    IVsUIHierarchyWindow w = UIHierarchyUtilities.GetUIHierarchyWindow(ProjectMgr.Site, HierarchyNode.SolutionExplorer);
                    w.ExpandItem(ProjectMgr, selectableNode.ID, EXPANDFLAGS.EXPF_SelectItem); //This should let the solution expolorer setting focus to an existing item which is close to the removed one.
                    // If the removed node was its parent's only visible child, the parent is
                    // selected and then expanded again.
                    if (nodeIsSingleChild)
                    {
                        w.ExpandItem(ProjectMgr, selectableNode.ID, EXPANDFLAGS.EXPF_ExpandFolder);
                    }
                }                
                returnValue = VSConstants.S_OK;
            }
            SaveFromSolution();

            return returnValue;
        }

        public Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.ErrorListHandler ErrorListHandler
        {
            get
            {
                return this.mErrorListHandler;
            }
            set
            {
                this.mErrorListHandler = value;
            }
        }

        /// <summary>
        /// After the base class copies the template, targets with an ".sds" extension (compared
        /// case-insensitively, so "Device.SDS" matches) are handed to the alias device directory to
        /// adapt the new file.
        /// </summary>
        public override void AddFileFromTemplate(string source, string target)
        {
            base.AddFileFromTemplate(source, target);
            //Update file in the Project System
            if (String.Compare(Path.GetExtension(target), ".sds", StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.AliasDeviceDirectory.AdaptTemplate(target);
            }
        }

        protected override ConfigProvider CreateConfigProvider()
        {
            return new SafetyConfigProvider(this);
        }

        protected override NodeProperties CreatePropertiesObject()
        {
            return new SafetyProjectNodeProperties(this);
        }

        /// <summary>
        /// Builds the list in a fixed order: the target system page always comes first and the
        /// project settings page always comes last. The pages in between depend on the stored
        /// target system config. With no stored config the list holds just those two pages.
        /// Backup/restore appears only for the HSafetyPLC config, other configs that enable it get
        /// the CRC distribution page instead, and documentation needs both its flag and the
        /// HSafetyPLC config.
        /// </summary>
        protected override Guid[] GetConfigurationIndependentPropertyPages()
        {
            List<Guid> lstSafetyPropertyPages = new List<Guid>();

            TargetSystemHandling.TargetSystemConfig targetSystemConfig = null;
            if (null != this.TargetSystemHandler && null != this.TargetSystemHandler.StoredTargetSystemConfig)
            {
                targetSystemConfig = this.TargetSystemHandler.StoredTargetSystemConfig;
            }

            lstSafetyPropertyPages.Add(typeof(TargetSystemPropertyPage).GUID);
            if (null != targetSystemConfig)
            {
                if (targetSystemConfig.ShowUserAdministrationPropertyPage)
                {
                    lstSafetyPropertyPages.Add(typeof(UserAdministrationPropertyPage).GUID);
                }
                if (targetSystemConfig.ShowBackupRestorePropertyPage)
                {
                    if (targetSystemConfig is TargetSystemHandling.TargetSystemConfigHSafetyPLC)
                    {
                        lstSafetyPropertyPages.Add(typeof(BackupRestorePropertyPage).GUID);
                    }
                    else
                    {
                        lstSafetyPropertyPages.Add(typeof(CRCDistributionPropertyPage).GUID);
                    }
                }
                if (targetSystemConfig.ShowDocumentationPropertyPage && targetSystemConfig is TargetSystemHandling.TargetSystemConfigHSafetyPLC)
                {
                    lstSafetyPropertyPages.Add(typeof(ProjectDocumentationPropertyPage).GUID);
                }
            }
            lstSafetyPropertyPages.Add(typeof(ProjectSettingsPropertyPage).GUID);

            return lstSafetyPropertyPages.ToArray();
        }

        /// <summary>
        /// Returning null means the project has no configuration-dependent pages.
        /// </summary>
        protected override Guid[] GetConfigurationDependentPropertyPages()
        {
            return null;
        }

        /// <summary>
        /// The project designer shows the same pages, in the same order, as the
        /// configuration-independent list.
        /// </summary>
        protected override Guid[] GetPriorityProjectDesignerPages()
        {
            return GetConfigurationIndependentPropertyPages();
        }

        internal bool OpenPropertyPage()
        {
            return this.OpenPropertyPage(Guid.Empty);
        }

        /// <summary>
        /// Opens the project designer and switches it to the requested page. Guid.Empty means the
        /// first page of the independent list, which as built above is the target system page.
        /// Every step in the chain (designer editor guid, reopening the designer, showing the
        /// frame, getting its view, activating the logical view) must succeed, and any failure
        /// returns false without an error being shown.
        /// </summary>
        internal bool OpenPropertyPage(Guid guidPropertyPage)
        {
            Guid projectInstanceId = Guid.Empty;

            if (Guid.Empty == guidPropertyPage)
            {
                Guid[] lstIndependent = this.GetConfigurationIndependentPropertyPages();
                if (0 == lstIndependent.Length)
                {
                    return false;
                }

                guidPropertyPage = lstIndependent[0];
            }

            if (ErrorHandler.Failed(((HierarchyNode)ProjectMgr).GetGuidProperty((int)__VSHPROPID2.VSHPROPID_ProjectDesignerEditor, out projectInstanceId))
                || Guid.Empty == projectInstanceId)
            {
                return false;
            }

            IntPtr punkDocView = new IntPtr(-1);
            IVsWindowFrame ppWindowFrame = null;            
            if(ErrorHandler.Failed(ProjectMgr.ReopenItem(uint.MaxValue - 1, ref projectInstanceId, null, ref guidPropertyPage, punkDocView, out ppWindowFrame))
                || null == ppWindowFrame)
            {
                return false;
            }

            if (ErrorHandler.Failed(ppWindowFrame.Show()))
            {
                return false;
            }

            object instance;
            if (ErrorHandler.Failed(ppWindowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out instance))
                || null == instance)
            {
                return false;
            }

            IVsMultiViewDocumentView docView = (instance as IVsMultiViewDocumentView);
            if (null == docView)
            {
                return false;
            }

            // The page's logical view is activated only when it is not already active, so an open
            // designer already showing the page just comes to the front.
            int viewActive = 0;
            if (ErrorHandler.Failed(docView.IsLogicalViewActive(ref guidPropertyPage, out viewActive)))
            {
                return false;
            }
            if (0 == viewActive && ErrorHandler.Failed(docView.ActivateLogicalView(ref guidPropertyPage)))
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Returns the folder node for a project-relative path, creating it when needed. An
        /// existing node is found through its canonical URL; uint.MaxValue from ParseCanonicalName
        /// means no node has that name.
        /// </summary>
        protected override FolderNode VerifySubFolderExists(string path, HierarchyNode parent)
        {
            FolderNode folderNode = null;
            uint folderId;
            String strFullPath = new Microsoft.VisualStudio.Shell.Url(BaseURI, path).AbsoluteUrl;

            ParseCanonicalName(strFullPath, out folderId);

            //We have worked with this folder before
            if (folderId != uint.MaxValue)
            {
                folderNode = (FolderNode)NodeFromItemId(folderId);
            }

            // With a null path or parent nothing is created and null is returned for an unknown
            // folder.
            if (folderNode == null && path != null && parent != null)
            {
                ProjectElement element = null;
                foreach (Microsoft.Build.Evaluation.ProjectItem item in BuildProject.GetItems(ProjectFileConstants.Folder))
                {
                    // MSBuild Folder items are matched case-insensitively with trailing
                    // backslashes ignored, e.g. "Group1\" matches "group1". A match is reused so
                    // the project file does not get a duplicate Folder item.
                    if (String.Compare(item.EvaluatedInclude.TrimEnd('\\'), path.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        element = new ProjectElement(this, item, false);
                        break;
                    }
                }

                if (element == null)
                {
                    element = AddFolderToMsBuild(path.TrimEnd('\\'));
                }

                //Create a new FolderNode/HierarchyNode
                folderNode = CreateFolderNode(path, element);
                parent.AddChild(folderNode);
            }
            return folderNode;
        }

        /// <summary>
        /// Sets up the exporters (binary, TwinCAT 2 XML, TwinCAT 3 XML, in that order) and allows
        /// file nodes to have children. It also registers the hierarchy with the type system and
        /// nests this node under the parent hierarchy item idNestedNode. The hierarchy must
        /// implement ITcSysManager5, or the cast throws InvalidCastException. The error list
        /// handler created here gets its site later in SetSite.
        /// </summary>
        public SafetyProjectNode(IVsHierarchy sysmanHierachy, int idNestedNode)
        {
            mExporters = new List<ISafetyProjectExporter>(new ISafetyProjectExporter[]
                        {
                            new BinaryExporter(),
                            new Tc2XmlExporter(),
                            new Tc3XmlExporter()
                        });

            this.CanFileNodesHaveChilds = true;
            this.SupportsProjectDesigner = true;
            _sysmanHierachy = sysmanHierachy;
            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem.TypeSystem.SetSysManagerInterface((ITcSysManager5)_sysmanHierachy);
            this.SetProperty((int)__VSHPROPID.VSHPROPID_ParentHierarchy, sysmanHierachy);
            this.SetProperty((int)__VSHPROPID.VSHPROPID_ParentHierarchyItemid, idNestedNode);
            this.mErrorListHandler = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.ErrorListHandler();
        }

        public override int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            // The site goes to the error list handler only after the base call succeeds, and only
            // if the handler still exists and is not disposed.
            int result = base.SetSite(site);
            if (result == VSConstants.S_OK)
            {
                if (null != this.mErrorListHandler && !this.mErrorListHandler.IsDisposed)
                {
                    this.mErrorListHandler.UpdateSite(this.Site);
                }
            }
            return result;
        }

        public override void Load(string fileName, string location, string name, uint flags, ref Guid iidProject, out int canceled)
        {

            // Loading always goes through the CRC-checking reader bound to this project node
            // instead of the plain fallback reader.
            ProjectNode.GetProjectMemoryStream delGetProjectMemoryStream = CreateGetProjectMemoryStream(this);
            this.Load(fileName, location, name, flags, ref iidProject, out canceled, delGetProjectMemoryStream);
        }

        protected override void Reload()
        {
            // The flag is cleared before reloading and tested afterwards. If the reload left it
            // false, the CRC-checking reader is run once more directly on the project file, so
            // every reload reads the file through that check at least once.
            this.mIsProjectFileCrcVerifiedInReloading = false;

            ProjectNode.GetProjectMemoryStream delGetProjectMemoryStream = CreateGetProjectMemoryStream(this);
            this.Reload(delGetProjectMemoryStream);
            if (null != delGetProjectMemoryStream && !this.mIsProjectFileCrcVerifiedInReloading)
            {
                delGetProjectMemoryStream(this.FileName);
            }
        }

        protected override void Reload(ProjectNode.GetProjectMemoryStream delGetProjectMemoryStream)
        {
            // The group sort mode is cleared before the base reload so that no value from the
            // previous load is carried over.
            mGroupSortMode = null;
            base.Reload(delGetProjectMemoryStream);
        }

        internal static ProjectNode.GetProjectMemoryStream CreateGetProjectMemoryStream()
        {
            // Returns a plain reader that wraps GetProjectMemoryStreamFallback without any project
            // node. The CRC-checking reader below uses it as its inner reader.
            return new ProjectNode.GetProjectMemoryStream(GetProjectMemoryStreamFallback);
        }

        /// <summary>
        /// The writer of a project file held in memory: it stores the stream's bytes as the file.
        /// </summary>
        internal static ProjectNode.SetProjectMemoryStream CreateSetProjectMemoryStream(SafetyProjectNode projectNode)
        {
            return delegate (string fileName, MemoryStream stream)
            {
                // ToArray takes every byte of the stream whatever its current Position, and
                // WriteAllBytes creates the file or overwrites an existing one.
                File.WriteAllBytes(fileName, stream.ToArray());
            };
        }

        private static ProjectNode.GetProjectMemoryStream CreateGetProjectMemoryStream(SafetyProjectNode projectNode)
        {
            // The plain reader is created once and captured, together with the project node, by
            // the returned closure. Each read passes the file name, that reader and the node to
            // GetProjectMemoryStreamCrcChecking.
            ProjectNode.GetProjectMemoryStream loadingProjectFileGetProjectMemoryStream = CreateGetProjectMemoryStream();
            ProjectNode.GetProjectMemoryStream delGetProjectMemoryStream = delegate (string s)
            {
                return GetProjectMemoryStreamCrcChecking(s, loadingProjectFileGetProjectMemoryStream, projectNode);
            };
            return delGetProjectMemoryStream;
        }
    }
}
