using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
	/// <summary>
	/// Class implementing a command to clear an item's link.
	/// </summary>
	internal class ClearLinksCommand : ICommand
	{
		/// <summary>
        /// Reference to the safety project node.
        /// </summary>
        public SafetyProject.SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ClearLinksCommand(SafetyProject.SafetyProjectNode safetyProjectNode)
		{
            // The node is used later to find alias devices, the system manager and the stored
            // target system config, so a null node only fails when the command executes.
            this.SafetyProjectNode = safetyProjectNode;
		}

        #region ICommand Implementation

        /// <summary>
        /// CanExecute changed EventHandling
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Forwarding to RequerySuggested makes WPF re-run CanExecute on its own input and
            // focus events, so callers never raise this event themselves.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Check whether the command can be executed for the specified data context.
        /// </summary>
        /// <param name="parameter">The corresponding view model (ItemLinks view model).</param>
        /// <returns>True if the command can be executed, false otherwise.</returns>
        public virtual bool CanExecute(object parameter)
        {
            // A parameter that is not an ItemLinks becomes null here and is rejected, so the
            // command stays disabled for any other data context.
            return CanClearLinks(parameter);
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="parameter">The corresponding view model (ItemLinks view model).</param>
        public virtual void Execute(object parameter)
        {
            ClearLinks(parameter);
        }

        #endregion

        #region Implementation

		/// <summary>
		/// Check whether the Clear Links command can be executed for the specified data context.
		/// </summary>
		/// <param name="param">The corresponding view model (ItemLinks object).</param>
		/// <returns>True if the links can be cleared, false otherwise.</returns>
		private bool CanClearLinks(object param)
		{
			// A wrong parameter type yields null instead of an exception, which the typed overload
			// treats as "cannot clear".
			ItemLinks itemLinks = param as ItemLinks;
            return CanClearLinks(itemLinks);
		}

        /// <summary>
        /// Check whether the Clear Links command can be executed for the specified data context.
        /// </summary>
        /// <param name="itemLinks">The corresponding view model (ItemLinks object).</param>
        /// <returns>True if the links can be cleared, false otherwise.</returns>
        private bool CanClearLinks(ItemLinks itemLinks)
        {
            /// If the itemLinks do not exist anymore, return false.
            if (itemLinks == null)
            {
                // A null check ahead of the other checks, because they dereference itemLinks.Item.
                return false;
            }

            /// If the item is empty, return false.
            if (itemLinks.Item == null)
            {
                return false;
            }

            /// If the safety editor view is online, return false.
            if (itemLinks.Item.ParentViewModel.IsOnlineViewActivated)
            {
                // Links are only cleared while the editor is offline; this check runs before the
                // type checks so that online mode disables every item type alike.
                return false;
            }

            /// Check if the item is of type target system item. If it is, check if the corresponding link data is valid to allow execution.
            if (itemLinks.Item is TargetSystemItem)
            {
                /// If the target system link data is empty or is broken, return false. 
                return CanClearTargetSystemLink(itemLinks);
            }

            /// Check if the item is of type alias device automatic item. If it is, check if the corresponding link data is valid to allow execution.
            else if (itemLinks.Item is AliasDeviceAutomaticItem)
            {
                /// If the alias device automatic link data is empty or is broken, return false. 
                return CanClearAliasDeviceAutomaticLink(itemLinks);
            }

            /// Check if the item is of type alias device manual item. If it is, check if the corresponding link data is valid to allow execution.
            else if (itemLinks.Item is AliasDeviceManualItem)
            {
                /// If the alias device manual link data is empty or is broken, return false. 
                return CanClearAliasDeviceManualLink(itemLinks);
            }

            // Item types other than the three handled ones can never be cleared.
            return false;
        }

        /// <summary>
        /// Checks if the Clear Links command can be executed for the specified target system item links.
        /// </summary>
        /// <param name="itemLinks">The item links to be cleared.</param>
        /// <returns>True if the target system item links can be cleared, false otherwise.</returns>
        private bool CanClearTargetSystemLink(ItemLinks itemLinks)
        {
            TargetSystemItem targetSystemItem = itemLinks.Item as TargetSystemItem;

            /// If the target system item is empty, cannot clear. 
            if (targetSystemItem == null)
            {
                return false;
            }

            /// If the target system item data is not valid, cannot clear.
            if (targetSystemItem.ObjectId < 1)
            {
                // ObjectId is unsigned, as the later uint assignment shows, so this check only
                // rejects zero, which marks a target system item with no link.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the Clear Links command can be executed for the specified alias device automatic item links.
        /// </summary>
        /// <param name="itemLinks">The item links to be cleared.</param>
        /// <returns>True if the alias device automatic item links can be cleared, false otherwise.</returns>
        private bool CanClearAliasDeviceAutomaticLink(ItemLinks itemLinks)
        {
            AliasDeviceAutomaticItem aliasDeviceAutomaticItem = itemLinks.Item as AliasDeviceAutomaticItem;

            /// If the alias device automatic item is empty, cannot clear. 
            if (aliasDeviceAutomaticItem == null)
            {
                return false;
            }

            /// If the alias device automatic item or guid data is not valid, cannot clear.
            if ((aliasDeviceAutomaticItem.ObjectId < 1) && (aliasDeviceAutomaticItem.GuidId == Guid.Empty))
            {
                // Both conditions must hold to reject, so either an object id of at least 1 or a
                // non-empty Guid enables clearing.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the Clear Links command can be executed for the specified alias device manual item links.
        /// </summary>
        /// <param name="itemLinks">The item links to be cleared.</param>
        /// <returns>True if the alias device manual item links can be cleared, false otherwise.</returns>
        private bool CanClearAliasDeviceManualLink(ItemLinks itemLinks)
        {
            AliasDeviceManualItem aliasDeviceManualItem = itemLinks.Item as AliasDeviceManualItem;

            /// If the alias device manual item is empty, cannot clear. 
            if (aliasDeviceManualItem == null)
            {
                return false;
            }

            /// If the alias device manual item does not have any linked IOs, cannot clear. 
            if (aliasDeviceManualItem.Links == null)
            {
                // A manual item needs a non-empty link list and a linked target system, because
                // clearing resolves the variable path through that target system.
                return false;
            }

            /// If the alias device manual item does not have any linked IOs, cannot clear. 
            if (aliasDeviceManualItem.Links.Links == null)
            {
                return false;
            }

            /// If the linked IOs are empty, return false.
            if (!aliasDeviceManualItem.Links.Links.Any())
            {
                return false;
            }

            TargetSystemItem targetSystemItem = aliasDeviceManualItem.TargetSystemItem;
            if ((targetSystemItem == null) || (targetSystemItem.ObjectId < 1))
            {
                // A manual link can be cleared only while its owning target system is itself
                // linked; otherwise the process image path cannot be built.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the links for the corresponding items.
        /// </summary>
        /// <param name="param">The corresponding view model (ItemLinks object).</param>
        private void ClearLinks(object param)
        {
            // Execute repeats the CanClearLinks checks, because WPF may call Execute without
            // querying CanExecute first.
            ItemLinks itemLinks = param as ItemLinks;
            if (itemLinks == null)
            {
                return;
            }

            /// Clear the links based on the item type.
            if (CanClearLinks(itemLinks))
            {
                if (itemLinks.Item is TargetSystemItem)
                {
                    /// Get the target system item.
                    TargetSystemItem targetSystemItem = itemLinks.Item as TargetSystemItem;

                    /// If the target system cannot change (e.g. safety project is already linked), return.
                    if (!targetSystemItem.ParentViewModel.CanChange())
                    {
                        // If CanChange refuses, nothing is touched, neither the process image nor
                        // the links.
                        return;
                    }

                    /// Get the target system object ID.
                    uint newTargetSystemObjectId = targetSystemItem.ObjectId;

                    /// If the target system is valid.
                    if (newTargetSystemObjectId > 0)
                    {
                        /// Get the target system link.
                        TargetSystemItemLink itemLink = targetSystemItem.Links.Links.FirstOrDefault() as TargetSystemItemLink;

                        /// Show message.
                        if (MessageBox.Show(String.Format(
                            Resources.Question_TargetSystemChange_DeleteProcessImage,
                            "0x" + newTargetSystemObjectId.ToString("X4"),
                            itemLink.DisplayText),
                            String.Empty,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            /// Delete the process image of the target system.
                            targetSystemItem.ParentViewModel.MultiSetting.DeleteProcessImage(newTargetSystemObjectId);
                        }
                    }

                    /// Create the links for the target system item.
                    ItemLinks newLinks = new ItemLinks(targetSystemItem);

                    /// Update the target system item links and update the ui.
                    targetSystemItem.Links = newLinks;
                    // The process image question comes before the links are replaced, so that the
                    // prompt still shows the old link's display text. The links are reset even
                    // when the user answers No, and only the process image deletion is skipped.
                    targetSystemItem.ParentViewModel.OnChanged();
                }

                /// In the case that the link corresponds to an automatic linkable alias device (safety and standard).
                else if (itemLinks.Item is AliasDeviceAutomaticItem)
                {
                    /// Get the alias device automatic item.
                    AliasDeviceAutomaticItem adai = itemLinks.Item as AliasDeviceAutomaticItem;

                    /// If the safety project cannot change (e.g. safety project is already linked), return.
                    if (!adai.ParentViewModel.CanChange())
                    {
                        // Both the custom FSoE path and the direct path need the matching alias
                        // device, looked up by SdsId; when it is missing, the links are left as
                        // they are.
                        return;
                    }

                    /// If the alias device is empty, return.
                    var foundAd = SafetyProjectNode.AliasDeviceDirectory.AliasDevices.FirstOrDefault(i => i.SdsId == adai.SdsId);
                    if (foundAd == null)
                    {
                        return;
                    }

                    /// In the case of custom fsoe alias devices, unlink via auto linking.
                    if (foundAd is CustomFsoeAliasDevice)
                    {
                        // The mapping is built on a clone, so the alias device in the directory is
                        // not changed by CreateMappingTo before Unmap handles it. A null GuidId
                        // maps to Guid.Empty.
                        CustomFsoeAliasDevice customFsoeAliasDevice = (foundAd as CustomFsoeAliasDevice).Clone() as CustomFsoeAliasDevice;
                        customFsoeAliasDevice.CreateMappingTo(adai.GuidId ?? Guid.Empty);

                        /// Create auto linking information.
                        CustomFsoeAliasDeviceAutoLinkingInfo autoLinkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo()
                        {
                            CustomFsoeAliasDevice = customFsoeAliasDevice,
                            MultiSettingId = itemLinks.Item.MsId
                        };

                        /// Unlink via auto linking.
                        customFsoeAliasDevice.AutoLinkingHelper.Unmap(autoLinkingInfo);
                    }

                    /// In other cases, directly unlink.
                    else
                    {
                        /// Create links for the item.
                        ItemLinks newLinks = new ItemLinks(adai);

                        /// Update the automatic target alias device links and update the ui.
                        adai.Links = newLinks;
                        // The view-model links are cleared and the UI refreshed before the system
                        // manager is contacted, so the item appears unlinked even if the unlinking
                        // below returns early.
                        adai.ParentViewModel.OnChanged();

                        /// Update the link alias device link in target system.
                        TCatSysManagerLib.ITcSysManager5 sysManager = this.SafetyProjectNode.GetSysManagerHierarchy();
                        if (sysManager != null)
                        {
                            /// Get the target system object ID.
                            int objectId = (int)adai.TargetSystemItem.ObjectId;
                            // The uint ObjectId is cast to int, so values above int.MaxValue
                            // become negative and take this early return. Zero also returns here
                            // without unlinking any variable.
                            if (objectId < 1)
                            {
                                return;
                            }
                            
                            /// Create a new node for the target system object id.
                            TargetSystemConfigHSafetyPLC newTargetSystemConfig = this.SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone() as TargetSystemConfigHSafetyPLC;

                            /// Update the target system object id.
                            newTargetSystemConfig.TargetSystemObjectId = objectId;

                            /// Get the ams process image node.
                            TargetSystemProcessImage amsPI = newTargetSystemConfig.TargetSystemProcessImage;

                            /// Get the safe input variable reference path.
                            String inputVariablePath;
                            // Inputs and outputs are unlinked separately. An empty path for either
                            // direction means there is nothing to unlink, and that direction is
                            // skipped.
                            amsPI.GetPath(foundAd, AliasDeviceHandling.IoDirection.In, out inputVariablePath);
                            
                            /// Get the safe output variable reference path.
                            String outputVariablePath;
                            amsPI.GetPath(foundAd, AliasDeviceHandling.IoDirection.Out, out outputVariablePath);

                            /// Unlink input variable trough tc xae api.
                            if (!String.IsNullOrEmpty(inputVariablePath))
                            {
                                // An empty second argument is passed so that every link of this
                                // variable is removed, whatever it points to.
                                sysManager.UnlinkVariables(inputVariablePath, string.Empty);
                            }

                            /// Unlink output variable trough tc xae api.
                            if (!String.IsNullOrEmpty(outputVariablePath))
                            {
                                sysManager.UnlinkVariables(outputVariablePath, string.Empty);
                            }
                        }
                    }
                }

                /// In the case that the link corresponds to a manual linkable alias device / IO (safety and standard)
                else if (itemLinks.Item is AliasDeviceManualItem)
                {
                    /// Get the alias device manual item.
                    AliasDeviceManualItem admi = itemLinks.Item as AliasDeviceManualItem;

                    /// Create links for the item.
                    ItemLinks newLinks = new ItemLinks(admi);

                    /// Update the manual alias device links.
                    admi.Links = newLinks;

                    /// Update the link alias device link in target system.
                    TCatSysManagerLib.ITcSysManager5 sysManager = this.SafetyProjectNode.GetSysManagerHierarchy();
                    // Unlike the target system and automatic branches, the manual branch does not
                    // check CanChange or call OnChanged, so the links are replaced without a UI
                    // refresh.
                    if (sysManager != null)
                    {
                        /// Find the alias device.
                        var foundAd = SafetyProjectNode.AliasDeviceDirectory.AliasDevices.FirstOrDefault(i => i.SdsId == admi.SdsId);
                        if (foundAd == null)
                        {
                            // The view-model links are already cleared at this point, so an early
                            // return here leaves any system manager variable link in place.
                            return;
                        }
                        
                        /// Get the target system object ID.
                        int objectId = (int)admi.TargetSystemItem.ObjectId;
                        if (objectId < 1)
                        {
                            return;
                        }
                        
                        /// Create a new node for the target system object id.
                        TargetSystemConfigHSafetyPLC newTargetSystemConfig =
                            this.SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone() as TargetSystemConfigHSafetyPLC;

                        /// Update the target system object id.
                        newTargetSystemConfig.TargetSystemObjectId = objectId;

                        /// Get the ams process image node.
                        TargetSystemProcessImage amsPI = newTargetSystemConfig.TargetSystemProcessImage;

                        /// Get the variable reference path.
                        String variablePath;
                        // Safety alias devices resolve the path by the item's direction. Other
                        // devices always use their first IO, so a device with no IOs throws here.
                        if (foundAd is SafetyAliasDevice)
                        {
                            amsPI.GetPath(foundAd, admi.Direction, out variablePath);
                        }
                        else
                        {
                            amsPI.GetPath(foundAd.IOs[0], out variablePath);
                        }

                        /// Unlink variable trough tc xae api.
                        if (!String.IsNullOrEmpty(variablePath))
                        {
                            sysManager.UnlinkVariables(variablePath, string.Empty);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
