/*
 * Provides a WPF command that takes a link object as its parameter and navigates to what the link
 * points at. CanExecute checks the link's concrete type and its identifiers, and Execute runs the
 * same check before branching to one of three routines. One routine selects a system-manager tree
 * item by numeric id in Solution Explorer. Another opens the editor of a custom FSoE alias device
 * counterpart found through a GUID mapping, and the third selects a tree item looked up by path.
 * All three routines rely on the project node given to the constructor, and an exception in any of
 * them ends in a critical message box.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using EnvDTE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TCatSysManagerLib;



using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    #region GotoLinkCommand
    /// <summary>
    /// Command whose parameter is expected to be an ILink; any other parameter leaves it disabled
    /// and makes Execute do nothing.
    /// </summary>
    internal class GotoLinkCommand : ICommand
    {
        // -- Constructors
        #region Constructor

        public GotoLinkCommand(SafetyProjectNode safetyProjectNode)
        {
            // The node supplies the system-manager hierarchy, the alias device directory, the
            // service site for message boxes and the DTE service used by the navigation routines.
            SafetyProjectNode = safetyProjectNode;
        }

        #endregion

        // -- Properties
        #region Properties

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        #endregion

        // -- Methods
        #region Methods

        #region ICommand Members
        public event EventHandler CanExecuteChanged
        {
            // Handlers are forwarded to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute when the command manager requests it; this class never raises the event
            // itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return (CanGotoLink(parameter));
        }

        /// <summary>
        /// GotoLink checks the parameter again, so a direct call with an invalid link has no
        /// effect.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            GotoLink(parameter);
        }
        #endregion

        private bool CanGotoLink(object param)
        {
            // A parameter that is not an ILink becomes null here and is rejected by the overload
            // below.
            ILink link = param as ILink;
            return (CanGotoLink(link));
        }

        private bool CanGotoLink(ILink link)
        {
            if (link == null) { return (false); }

            // Types are tested in this order and the first match decides; an ILink of any other
            // type cannot be navigated.
            if (link is TargetSystemItemLink) { return (CanGotoTargetSystemLink(link)); }
            if (link is AliasDeviceAutomaticItemLink) { return (CanGotoAliasDeviceAutomaticLink(link)); }
            if (link is AliasDeviceManualItemLink) { return (CanGotoAliasDeviceManualLink(link)); }

            return (false);
        }

        private bool CanGotoTargetSystemLink(ILink link)
        {
            TargetSystemItemLink tsil = link as TargetSystemItemLink;

            if (tsil == null) { return (false); }
            // An ObjectId below 1 means there is no target, so for example 0 disables the command.
            if (tsil.ObjectId < 1) { return (false); }

            return (true);
        }

        private bool CanGotoAliasDeviceAutomaticLink(ILink link)
        {
            AliasDeviceAutomaticItemLink adail = link as AliasDeviceAutomaticItemLink;

            if (adail == null) { return (false); }
            // At least one identifier must be usable: ObjectId 0 with an empty GuidId gives false,
            // while ObjectId 5 with an empty GuidId skips the lookup below and gives true.
            if (adail.ObjectId < 1 && adail.GuidId == Guid.Empty) { return (false); }

            if (adail.GuidId != Guid.Empty)
            {
                // Finds the alias device whose SdsId equals the link parent's SdsId; the
                // null-conditional chain yields null if the directory or its list is missing, and
                // that falls through to the false branch.
                AliasDevice liDevice = SafetyProjectNode?.AliasDeviceDirectory?.AliasDevices?.FirstOrDefault((i) => i.SdsId == adail.Parent.SdsId);
                if (liDevice is CustomFsoeAliasDevice)
                {
                    // The mapping to the link's GUID is created on the object returned by Clone,
                    // not on the instance held in the directory.
                    CustomFsoeAliasDevice cf = (liDevice as CustomFsoeAliasDevice).Clone() as CustomFsoeAliasDevice;
                    cf.CreateMappingTo(adail.GuidId);

                    CustomFsoeAliasDeviceAutoLinkingInfo linkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo()
                    {
                        CustomFsoeAliasDevice = cf,
                        MultiSettingId = adail.Parent.MsId
                    };
                    List<CustomFsoeAliasDeviceAutoLinkingInfo> counterParts = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
                    cf.AutoLinkingHelper.GetLinkedCounterParts(linkingInfo, out counterParts);

                    // Navigation is allowed only when exactly one counterpart is found; none or
                    // several counterparts disable the command.
                    if (counterParts == null || counterParts.Count != 1) { return (false); }
                }
                else { return (false); }
            }

            return (true);
        }

        private bool CanGotoAliasDeviceManualLink(ILink link)
        {
            AliasDeviceManualItemLink admil = link as AliasDeviceManualItemLink;

            if (admil == null) { return (false); }
            // Path is required because GotoLinkedVariable looks the target up by this string.
            if (String.IsNullOrEmpty(admil.Path)) { return (false); }

            TargetSystemItem tsi = admil.Parent.TargetSystemItem;
            // The parent's target system item must also exist with an ObjectId of at least 1,
            // although navigation itself uses only Path.
            if (tsi == null || tsi.ObjectId < 1) { return (false); }

            return (true);
        }

        private void GotoLink(object param)
        {
            ILink link = param as ILink;

            // Execution repeats the CanExecute rules, so every branch below can rely on the
            // identifiers checked there.
            if (CanGotoLink(link))
            {
                if (link as TargetSystemItemLink != null)
                {
                    TargetSystemItemLink tsil = link as TargetSystemItemLink;
                    GotoPhysicalDevice((int)tsil.ObjectId);
                    return;
                }
                if (link as AliasDeviceAutomaticItemLink != null)
                {
                    AliasDeviceAutomaticItemLink adail = link as AliasDeviceAutomaticItemLink;

                    // A non-empty GuidId selects the alias device editor; otherwise
                    // CanGotoAliasDeviceAutomaticLink has already ensured that ObjectId is at
                    // least 1.
                    if (adail.GuidId != Guid.Empty)
                    {
                        GotoMsOrCustoFsoeAliasDevice(adail);
                    }
                    else
                    {
                        GotoPhysicalDevice((int)adail.ObjectId);
                    }
                    return;
                }
                if (link as AliasDeviceManualItemLink != null)
                {
                    AliasDeviceManualItemLink admil = link as AliasDeviceManualItemLink;
                    GotoLinkedVariable(admil);
                    return;
                }
            }
        }

        /// <summary>
        /// Resolves the id to a tree item, reads its tree item id and owning project through
        /// ITcSmTreeItem8, selects the item in Solution Explorer and brings that window forward. A
        /// null at any step stops quietly, while an exception such as a failed lookup or cast shows
        /// the error message.
        /// </summary>
        private void GotoPhysicalDevice(int id)
        {
            try
            {
                ITcSmTreeItem item = SafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, id);
                if (item == null) { return; }

                object itemId = ((ITcSmTreeItem8)item).TreeItemId;
                if (itemId == null) { return; }

                object project = ((ITcSmTreeItem8)item).Project;
                if (project == null) { return; }

                IVsUIHierarchy uiHierarchy = project as IVsUIHierarchy;
                if (uiHierarchy == null) { return; }

                IVsUIHierarchyWindow uiHierarchyWindow = UIHierarchyUtilities.GetUIHierarchyWindow(SafetyProjectNode.Site, HierarchyNode.SolutionExplorer);
                if (uiHierarchyWindow == null) { return; }

                // EXPF_SelectItem expands the path to the item and selects it; activating the
                // window afterwards gives Solution Explorer the focus.
                uiHierarchyWindow.ExpandItem(uiHierarchy, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                DTE dte = (DTE)(SafetyProjectNode as Microsoft.VisualStudio.Project.HierarchyNode)?.GetService(typeof(DTE));
                // If the DTE service is not available, the selection is kept and only the window
                // activation is skipped.
                dte?.Windows.Item(EnvDTE.Constants.vsWindowKindSolutionExplorer).Activate();
            }
            catch
            {
                string text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_MappedPhysicalDeviceDoesNotExistAnymore;
                string caption = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_GotoPhysicalDevice;
                MessageBoxHelper.ShowMessageBox(SafetyProjectNode.Site, text, caption, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
        }

        /// <summary>
        /// Repeats the clone, mapping and counterpart search from CanGotoAliasDeviceAutomaticLink
        /// and opens the first counterpart's editor. If the device is not a custom FSoE alias
        /// device or no counterpart is found, nothing happens.
        /// </summary>
        private void GotoMsOrCustoFsoeAliasDevice(AliasDeviceAutomaticItemLink adail)
        {
            try
            {
                // Unlike the check in CanGotoAliasDeviceAutomaticLink, this chain has no
                // null-conditionals, so a missing directory throws and leads to the error message.
                AliasDevice liDevice = SafetyProjectNode.AliasDeviceDirectory.AliasDevices.FirstOrDefault((i) => i.SdsId == adail.Parent.SdsId);
                if (liDevice is CustomFsoeAliasDevice)
                {
                    CustomFsoeAliasDevice cf = (liDevice as CustomFsoeAliasDevice).Clone() as CustomFsoeAliasDevice;
                    cf.CreateMappingTo(adail.GuidId);

                    CustomFsoeAliasDeviceAutoLinkingInfo linkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo()
                    {
                        CustomFsoeAliasDevice = cf,
                        MultiSettingId = adail.Parent.MsId
                    };
                    List<CustomFsoeAliasDeviceAutoLinkingInfo> counterParts = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
                    cf.AutoLinkingHelper.GetLinkedCounterParts(linkingInfo, out counterParts);

                    if (counterParts != null && counterParts.Any())
                    {
                        counterParts.First().OpenEditor(true);
                    }
                }
            }
            catch
            {
                string text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_MappedPhysicalDeviceDoesNotExistAnymore;
                string caption = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_GotoPhysicalDevice;
                MessageBoxHelper.ShowMessageBox(SafetyProjectNode.Site, text, caption, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
        }

        /// <summary>
        /// Works like GotoPhysicalDevice, but looks the tree item up by the link's path string and
        /// reports failures with the linked-variable message and caption.
        /// </summary>
        private void GotoLinkedVariable(AliasDeviceManualItemLink admil)
        {
            try
            {
                ITcSmTreeItem item = SafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(admil.Path);
                if (item == null) { return; }

                object itemId = ((ITcSmTreeItem8)item).TreeItemId;
                if (itemId == null) { return; }

                object project = ((ITcSmTreeItem8)item).Project;
                if (project == null) { return; }

                IVsUIHierarchy uiHierarchy = project as IVsUIHierarchy;
                if (uiHierarchy == null) { return; }

                IVsUIHierarchyWindow uiHierarchyWindow = UIHierarchyUtilities.GetUIHierarchyWindow(SafetyProjectNode.Site, HierarchyNode.SolutionExplorer);
                if (uiHierarchyWindow == null) { return; }

                uiHierarchyWindow.ExpandItem(uiHierarchy, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                DTE dte = (DTE)(SafetyProjectNode as Microsoft.VisualStudio.Project.HierarchyNode)?.GetService(typeof(DTE));
                dte?.Windows.Item(EnvDTE.Constants.vsWindowKindSolutionExplorer).Activate();
            }
            catch
            {
                string text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_LinkedVariableDoesNotExistAnymore;
                string caption = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_GotoLinkVariable;
                MessageBoxHelper.ShowMessageBox(SafetyProjectNode.Site, text, caption, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
        }
        #endregion
    }
    #endregion
}
