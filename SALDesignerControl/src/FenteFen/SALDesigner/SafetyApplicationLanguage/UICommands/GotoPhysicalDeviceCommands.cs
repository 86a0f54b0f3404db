/*
 * Navigates from a safety project, or from one of its alias devices, to the matching item of the
 * host system manager tree shown in Solution Explorer. The project command reads the latest target
 * system config; it is enabled only when that config has a positive object id and is not external,
 * and it is labelled Goto Task for a TSafetyPLC target and Goto Physical Device otherwise. The
 * alias device command finds the alias device whose file node has the selected file's id and is
 * enabled only when that device's object id is nonzero. Both pass the id to one shared helper,
 * which resolves it in the system manager hierarchy, selects the item and brings Solution Explorer
 * to the front.
 */
using System;
using System.Linq;
using EnvDTE;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Command "Goto Physical Device" / "Goto Task" of a safety project: selects in Solution
    /// Explorer the host tree item the target system is mapped to (the safety logic device, or
    /// the task for a TSafetyPLC target).
    /// </summary>
    internal class GotoTargetSystemPhysicalDeviceTaskCommand : TcSelectionDependingOleMenuCommand
    {
        public GotoTargetSystemPhysicalDeviceTaskCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.GotoTargetSystemPhysicalDeviceTaskCmdId)
        {
        }

        protected override void QueryStatus()
        {
            // All three flags are reset first, so the command stays hidden when no safety project
            // or no target system handler is selected.
            Visible = false;
            Enabled = false;
            Supported = false;

            var projectNode = GetSelectedSafetyProject(true);
            if (projectNode == null || projectNode.TargetSystemHandler == null)
                return;

            // From here on the command is visible and only its enabled state depends on the
            // config; an external config with object id 5, for example, shows greyed out.
            Visible = true;
            Supported = true;
            TargetSystemConfig targetSystemConfig = projectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
            Enabled = targetSystemConfig != null && targetSystemConfig.TargetSystemObjectId > 0 && !targetSystemConfig.IsExternal;
        }

        protected override void QueryText()
        {
            var projectNode = GetSelectedSafetyProject(true);
            // With no project or no handler the chain yields null and the text falls back to Goto
            // Physical Device.
            TargetSystemConfig targetSystemConfig = projectNode?.TargetSystemHandler?.GetLatestTargetSystemConfig();
            Text = targetSystemConfig != null && targetSystemConfig.TargetSystemType == TargetSystemTypeEnum.TSafetyPLC
                ? Resources.Command_Text_GotoTask
                : Resources.Command_Text_GotoPhysicalDevice;
        }

        protected override void Invoke(EventArgs e)
        {
            var projectNode = GetSelectedSafetyProject(true);
            TargetSystemConfig targetSystemConfig = projectNode?.TargetSystemHandler?.GetLatestTargetSystemConfig();
            // Invoke re-reads the selection and checks only for a null config; the id and external
            // checks live in QueryStatus alone.
            if (targetSystemConfig == null)
                return;

            // If no DTE service is returned the cast passes null, and the helper then skips
            // activating the window.
            PhysicalDeviceNavigation.Goto(projectNode, targetSystemConfig.TargetSystemObjectId, (DTE)GetService(typeof(DTE)));
        }
    }

    /// <summary>
    /// Command "Goto Physical Device" of a safety alias device (connection): selects in Solution
    /// Explorer the host tree item (I/O terminal) the alias device is automatically linked to.
    /// </summary>
    internal class GotoConnectionPhysicalDeviceCommand : TcSelectionDependingOleMenuCommand
    {
        public GotoConnectionPhysicalDeviceCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.GotoConnectionPhysicalDeviceCmdId)
        {
        }

        /// <summary>
        /// The safety alias device of the selected file, or null.
        /// </summary>
        private SafetyAliasDevice GetSelectedAliasDevice(out SafetyProjectNode projectNode)
        {
            // The out value is set before any return, so callers get null for it whenever the
            // selection is not a safety file.
            projectNode = null;
            var selectedFile = this.GetSelection() as SafetyFileNode;
            if (selectedFile == null)
                return null;

            projectNode = selectedFile.ProjectMgr as SafetyProjectNode;
            if (projectNode == null)
                return null;

            // Matching is by the file node's ID; FirstOrDefault gives null when no alias device
            // owns the selected file, which hides the command.
            return projectNode.AliasDeviceDirectory.SafetyAliasDevices.FirstOrDefault(i => i.SafetyFileNode.ID == selectedFile.ID);
        }

        protected override void QueryStatus()
        {
            SafetyProjectNode projectNode;
            var aliasDevice = GetSelectedAliasDevice(out projectNode);
            Visible = aliasDevice != null;
            Supported = aliasDevice != null;
            // An alias device with object id 0 is shown but disabled, and Invoke ignores it as
            // well.
            Enabled = aliasDevice != null && aliasDevice.ObjectId != 0;
        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_GotoPhysicalDevice;
        }

        protected override void Invoke(EventArgs e)
        {
            SafetyProjectNode projectNode;
            var aliasDevice = GetSelectedAliasDevice(out projectNode);
            if (aliasDevice == null || aliasDevice.ObjectId == 0)
                return;

            PhysicalDeviceNavigation.Goto(projectNode, (int)aliasDevice.ObjectId, (DTE)GetService(typeof(DTE)));
        }
    }

    /// <summary>
    /// Selects the host tree item of an object id in Solution Explorer and activates the window;
    /// an id that no longer resolves is reported as a device that does not exist anymore.
    /// </summary>
    internal static class PhysicalDeviceNavigation
    {
        internal static void Goto(SafetyProjectNode projectNode, int objectId, DTE dte)
        {
            try
            {
                // A null tree item, tree item id, hierarchy or hierarchy window each ends the
                // navigation silently, with no message.
                ITcSmTreeItem item = projectNode.GetSysManagerHierarchy().LookupTreeItemById(0, objectId);
                if (item == null)
                    return;

                // This cast throws if the item does not implement ITcSmTreeItem8, which lands in
                // the catch below.
                var itemId = ((ITcSmTreeItem8)item).TreeItemId;
                if (itemId == null)
                    return;

                var hier = ((ITcSmTreeItem8)item).Project as IVsUIHierarchy;
                if (hier == null)
                    return;

                IVsUIHierarchyWindow uiWindow = UIHierarchyUtilities.GetUIHierarchyWindow(projectNode.Site, HierarchyNode.SolutionExplorer);
                if (uiWindow == null)
                    return;

                // The tree item id is cast to the uint item id the hierarchy window expects, and
                // EXPF_SelectItem selects that item.
                uiWindow.ExpandItem(hier, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                // Without a DTE the item is still selected, but Solution Explorer is not
                // activated.
                if (dte != null)
                    dte.Windows.Item(EnvDTE.Constants.vsWindowKindSolutionExplorer).Activate();
            }
            catch
            {
                // Any exception from the lookup or navigation, not only a missing device, is
                // reported as a mapped device that no longer exists, and the title reads Goto
                // Physical Device even for the task variant.
                MessageBoxHelper.ShowMessageBox(projectNode.Site, Resources.Error_MappedPhysicalDeviceDoesNotExistAnymore, Resources.Command_Text_GotoPhysicalDevice,
                    OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
        }
    }
}
