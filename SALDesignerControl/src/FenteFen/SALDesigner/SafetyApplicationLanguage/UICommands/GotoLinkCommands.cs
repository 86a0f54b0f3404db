/*
 * Three menu commands react when a standard alias device file is selected in a safety project, and
 * they jump to the variables linked to that device's first I/O in the target system's process
 * image. QueryStatus decides which commands appear by counting the linked names: exactly one name
 * enables the single-link command, while two to 128 names show the menu entry and the per-index
 * commands instead. Invoke runs the same selection lookup again, fetches the linked tree items,
 * picks one, and expands and selects it in the Solution Explorer hierarchy window. It then
 * activates a window through DTE. Any exception during navigation is reported in an error box
 * saying the linked variable no longer exists. Each class carries the same IsTargetSystemMapped
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Command "Goto Link Variable" for linked alias devices with only one linked variable.
    /// If one mapped I/O at the alias device is linked to more than one variable, this command will be hidden.
    /// </summary>
    internal class GotoStandardSingleLinkVariableCommand : TcSelectionDependingOleMenuCommand
    {
        public GotoStandardSingleLinkVariableCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.GotoStandardSingleLinkVariableCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // All three flags are cleared first, so every early return below leaves the command
            // hidden, disabled and unsupported.
            Visible = false;
            Enabled = false;
            Supported = false;

            HierarchyNode selectedNode = this.GetSelection();
            var selectedFile = selectedNode as SafetyFileNode;
            if (selectedFile == null)
                return;

            var projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return;

            // The alias device is matched by comparing the ID of its SafetyFileNode with the
            // selected file's ID. FirstOrDefault yields null when the selection is not a standard
            // alias device, and then the command stays hidden.
            var aliasdevice = projectNode.AliasDeviceDirectory.StandardAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
            if (aliasdevice != null)
            {
                // Once the selection is a standard alias device, the command is visible even if it
                // later stays disabled because the target system is not mapped or the I/O has no
                // link.
                Visible = true;
                Supported = true;

                if (IsTargetSystemMapped())
                {
                    TargetSystemProcessImage targetSystemProcessImage = projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                    // Without an object node the process image cannot resolve links, so the
                    // command is left visible but disabled.
                    if (targetSystemProcessImage.TargetSystemObjectNode == null)
                        return;

                    List<string> connectors;
                    // Only the first I/O of the alias device is examined. A false result or an
                    // empty list leaves the command visible but disabled.
                    if (targetSystemProcessImage.GetLinkedToNames(aliasdevice.IOs[0], out connectors)
                    && connectors.Count > 0)
                    {
                        // For example, one linked name enables this command. Three linked names
                        // hide it, and the multi-link menu commands handle that case.
                        if (connectors.Count == 1)
                        {
                            Enabled = true;
                        }
                        else
                        {
                            // If one output signal of alias device is connected to more than one safety variable, 
                            // this command is hidden. Use command "Goto Link Variable" instead.
                            Visible = false;
                            Supported = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caption is a fixed resource string, shared with the multi-link commands.
        /// </summary>
        protected override void QueryText()
        {
            this.Text = Resources.Command_Text_GotoLinkVariable;
        }

        /// <summary>
        /// Nothing is cached from QueryStatus, so the selected file, project and alias device are
        /// resolved again here.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            HierarchyNode selectedNode = this.GetSelection();
            var selectedFile = selectedNode as SafetyFileNode;
            if (selectedFile == null)
                return;

            var projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return;

            var aliasdevice = projectNode.AliasDeviceDirectory.StandardAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
            if (aliasdevice != null)
            {
                TargetSystemProcessImage targetSystemProcessImage = projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                if (targetSystemProcessImage.TargetSystemObjectNode == null)
                    return;

                List<ITcSmTreeItem> tcSmTreeItems;
                // Navigation happens only when exactly one linked tree item is returned. Any other
                // count does nothing and shows no message.
                if (targetSystemProcessImage.GetLinkedToVariables(aliasdevice.IOs[0], out tcSmTreeItems)
                    && tcSmTreeItems.Count == 1)
                {
                    // The message strings are read before the try block so the catch handler can
                    // use them.
                    string errorBoxText = Resources.Error_LinkedVariableDoesNotExistAnymore;
                    string errorBoxCaption = Resources.Command_Text_GotoLinkVariable;

                    // Any exception in the steps below is caught, including an
                    // InvalidCastException if an item does not implement ITcSmTreeItem8, and it
                    // results in the critical error box. A null at any step returns silently
                    // instead.
                    try
                    {
                        var item = tcSmTreeItems.FirstOrDefault();
                        if (item == null)
                            return;

                        // TreeItemId serves as the item identifier inside the project hierarchy
                        // passed to ExpandItem.
                        var itemId = ((ITcSmTreeItem8)item).TreeItemId;
                        if (itemId == null)
                            return;

                        var project = ((ITcSmTreeItem8)item).Project;
                        if (project == null)
                            return;

                        var hier = project as IVsUIHierarchy;
                        if (hier == null)
                            return;

                        IVsUIHierarchyWindow UIWindow = UIHierarchyUtilities.GetUIHierarchyWindow(projectNode.Site, HierarchyNode.SolutionExplorer);
                        if (UIWindow == null)
                            return;

                        // EXPF_SelectItem makes the hierarchy window select the linked variable's
                        // node.
                        UIWindow.ExpandItem(hier, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                        // If the DTE service is unavailable, the window activation is skipped and
                        // the selection still stands.
                        DTE dte = (DTE)GetService(typeof(DTE));
                        if (dte != null)
                            dte.Windows.Item("{3AE79031-E1BC-11D0-8F78-00A0C9110057}").Activate();
                    }
                    catch
                    {
                        MessageBoxHelper.ShowMessageBox(projectNode.Site, errorBoxText, errorBoxCaption,
                            OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                    }
                }
            }
        }
        #region Helpers
        /// <summary>
        /// Returns true for a TSafetyPLC target regardless of its other fields. For an Unspecific
        /// target it returns true only when the object ID is not -1 and the config is not external.
        /// Every other type, or no selected safety project, gives false. The check reads the latest
        /// config, whereas the process image above comes from the stored config.
        /// </summary>
        private bool IsTargetSystemMapped()
        {
            bool value = false;

            SafetyProjectNode projectNode = this.GetSelectedSafetyProject(true);
            if (projectNode != null)
            {
                TargetSystemConfig targetSystemConfig = projectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
                if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.Unspecific)
                {
                    if (targetSystemConfig.TargetSystemObjectId != -1
                        && targetSystemConfig.IsExternal == false)
                    {
                        value = true;
                    }
                }
                else if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    value = true;
                }
            }
            return value;
        }
        #endregion
    }

    /// <summary>
    /// Command "Goto Link Variable" for linked alias devices with multiple linked variable.
    /// If no mapped I/O at the alias device is linked to more than one variable, this command will be hidden.
    /// </summary>
    internal class GotoStandardLinkVariableMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public GotoStandardLinkVariableMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.GotoStandardLinkVariableMenuCmdId)
        {
        }

        /// <summary>
        /// The menu entry is shown only for two to 128 linked names. For example, 2 names show it,
        /// 1 name leaves it to the single-link command, and 129 names hide it.
        /// </summary>
        protected override void QueryStatus()
        {
            Visible = false;
            Enabled = false;
            Supported = false;

            HierarchyNode selectedNode = this.GetSelection();
            var selectedFile = selectedNode as SafetyFileNode;
            if (selectedFile == null)
                return;

            var projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return;

            var aliasdevice = projectNode.AliasDeviceDirectory.StandardAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
            // Unlike the single-link command, this entry stays fully hidden when the target system
            // is not mapped.
            if (aliasdevice != null
                && IsTargetSystemMapped())
            {
                TargetSystemProcessImage targetSystemProcessImage = projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                if (targetSystemProcessImage.TargetSystemObjectNode == null)
                    return;

                List<string> connectors;
                // When the count is within range, the three flags are all set together, so the
                // entry is never shown while disabled.
                if (targetSystemProcessImage.GetLinkedToNames(aliasdevice.IOs[0], out connectors)
                && connectors.Count > 1 && connectors.Count < 129)
                {
                    Enabled = true;
                    Visible = true;
                    Supported = true;
                }
            }
        }

        /// <summary>
        /// The caption matches the single-link command, so the user sees one "Goto Link Variable"
        /// label whichever variant applies.
        /// </summary>
        protected override void QueryText()
        {
            this.Text = Resources.Command_Text_GotoLinkVariable;
        }

        protected override void Invoke(EventArgs e)
        {
        }
        #region Helpers
        /// <summary>
        /// Same rule as in the single-link command: TSafetyPLC always counts as mapped, and
        /// Unspecific counts only with an object ID other than -1 and a non-external config.
        /// </summary>
        private bool IsTargetSystemMapped()
        {
            bool value = false;

            SafetyProjectNode projectNode = this.GetSelectedSafetyProject(true);
            if (projectNode != null)
            {
                TargetSystemConfig targetSystemConfig = projectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
                if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.Unspecific)
                {
                    if (targetSystemConfig.TargetSystemObjectId != -1
                        && targetSystemConfig.IsExternal == false)
                    {
                        value = true;
                    }
                }
                else if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    value = true;
                }
            }
            return value;
        }
        #endregion
    }

    /// <summary>
    /// Command "Goto Link Variable" for linked alias devices with multiple linked variable.
    /// If no mapped I/O at the alias device is linked to more than one variable, this command won't be matched.
    /// </summary>
    internal class GotoStandardLinkVariableCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// The command ID is 2570 plus the offset. For example, offset 0 gives ID 2570 and index 0,
        /// and offset 5 gives ID 2575 and index 5.
        /// </summary>
        public GotoStandardLinkVariableCommand(SafetyApplicationLanguagePackage package, int cmdIdOffset)
            : base(package, Constants.CommandSetId, 2570 + cmdIdOffset)
        {
        }

        protected override void QueryStatus()
        {
            Visible = false;
            Enabled = false;
            Supported = false;

            // IDs above 2698, which means offsets above 128, are never shown whatever the link
            // count.
            if (this.CommandID.ID > 2698)
                return;

            HierarchyNode selectedNode = this.GetSelection();
            var selectedFile = selectedNode as SafetyFileNode;
            if (selectedFile == null)
                return;

            var projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return;

            var aliasdevice = projectNode.AliasDeviceDirectory.StandardAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
            if (aliasdevice != null
                && IsTargetSystemMapped())
            {
                TargetSystemProcessImage targetSystemProcessImage = projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                if (targetSystemProcessImage.TargetSystemObjectNode == null)
                    return;

                List<string> connectors;
                if (targetSystemProcessImage.GetLinkedToNames(aliasdevice.IOs[0], out connectors)
                && connectors.Count > 1 && connectors.Count < 129)
                {
                    // The index is the distance from the base ID. For example, ID 2572 gives index
                    // 2, which is shown only when at least 3 names exist.
                    int linkedVarIndex = this.CommandID.ID - 2570;  

                    if (linkedVarIndex > connectors.Count - 1)
                        return;

                    // The caption is the linked name at this command's index, so the menu lists
                    // one entry per linked variable.
                    Text = connectors[linkedVarIndex];

                    Enabled = true;
                    Visible = true;
                    Supported = true;
                }
            }
        }

        /// <summary>
        /// The same index derivation as QueryStatus chooses which linked tree item to navigate to.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            HierarchyNode selectedNode = this.GetSelection();
            var selectedFile = selectedNode as SafetyFileNode;
            if (selectedFile == null)
                return;

            var projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return;

            var aliasdevice = projectNode.AliasDeviceDirectory.StandardAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
            if (aliasdevice != null)
            {
                TargetSystemProcessImage targetSystemProcessImage = projectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                if (targetSystemProcessImage.TargetSystemObjectNode == null)
                    return;

                List<ITcSmTreeItem> tcSmTreeItems;
                // At least one linked item is required here. Whether the index fits is checked
                // inside the try block.
                if (targetSystemProcessImage.GetLinkedToVariables(aliasdevice.IOs[0], out tcSmTreeItems)
                && tcSmTreeItems.Count > 0)
                {
                    string errorBoxText = Resources.Error_LinkedVariableDoesNotExistAnymore;
                    string errorBoxCaption = Resources.Command_Text_GotoLinkVariable;


                    try
                    {
                        int linkedVarIndex = this.CommandID.ID - 2570;

                        // An index past the end of the item list returns silently, without the
                        // error box.
                        if (linkedVarIndex > tcSmTreeItems.Count - 1)
                            return;

                        var item = tcSmTreeItems[linkedVarIndex];
                        if (item == null)
                            return;

                        var itemId = ((ITcSmTreeItem8)item).TreeItemId;
                        if (itemId == null)
                            return;

                        var project = ((ITcSmTreeItem8)item).Project;
                        if (project == null)
                            return;

                        var hier = project as IVsUIHierarchy;
                        if (hier == null)
                            return;

                        IVsUIHierarchyWindow UIWindow = UIHierarchyUtilities.GetUIHierarchyWindow(projectNode.Site, HierarchyNode.SolutionExplorer);
                        if (UIWindow == null)
                            return;

                        // EXPF_SelectItem selects the chosen linked variable's node in the
                        // hierarchy window.
                        UIWindow.ExpandItem(hier, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                        DTE dte = (DTE)GetService(typeof(DTE));
                        if (dte != null)
                            dte.Windows.Item("{3AE79031-E1BC-11D0-8F78-00A0C9110057}").Activate();
                    }
                    catch
                    {
                        MessageBoxHelper.ShowMessageBox(projectNode.Site, errorBoxText, errorBoxCaption,
                            OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                    }
                }
            }
        }
        #region Helpers
        /// <summary>
        /// Identical rules to the other two classes: TSafetyPLC is mapped, and Unspecific is mapped
        /// only with an object ID other than -1 and a non-external config.
        /// </summary>
        private bool IsTargetSystemMapped()
        {
            bool value = false;

            SafetyProjectNode projectNode = this.GetSelectedSafetyProject(true);
            if (projectNode != null)
            {
                TargetSystemConfig targetSystemConfig = projectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
                if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.Unspecific)
                {
                    if (targetSystemConfig.TargetSystemObjectId != -1
                        && targetSystemConfig.IsExternal == false)
                    {
                        value = true;
                    }
                }
                else if (targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC)
                {
                    value = true;
                }
            }
            return value;
        }
        #endregion
    }
}
