using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TwinCAT.Ads;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
	/// <summary>
	/// Class implementing a command to show the version history of a target system.
	/// </summary>
	internal class VersionHistoryCommand : ICommand
	{
		/// <summary>
        /// Reference to the safety project node.
        /// </summary>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public VersionHistoryCommand(SafetyProjectNode safetyProjectNode)
		{
            // The node supplies the system manager and the stored target system config used to
            // reach the device over ADS.
            this.SafetyProjectNode = safetyProjectNode;
		}

        #region ICommand Implementation

        /// <summary>
        /// CanExecute changed EventHandling
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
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
            // The command is only available for linked target system items while the editor is
            // offline.
            return CanExecuteVersionHistory(parameter);
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="parameter">The corresponding view model (ItemLinks view model).</param>
        public virtual void Execute(object parameter)
        {
            VersionHistory(parameter);    
        }

        #endregion

        #region Implementation

		/// <summary>
		/// Check whether the Version History command can be executed for the specified data context.
		/// </summary>
		/// <param name="param">The corresponding view model (ItemLinks object).</param>
		/// <returns>True if the version history can be shown, false otherwise.</returns>
		private bool CanExecuteVersionHistory(object param)
		{
			ItemLinks itemLinks = param as ItemLinks;
            return CanVersionHistory(itemLinks);
		}

        /// <summary>
        /// Check whether the Version History command can be executed for the specified data context.
        /// </summary>
        /// <param name="itemLinks">The corresponding view model (ItemLinks object).</param>
        /// <returns>True if the version history can be shown, false otherwise.</returns>
        private Boolean CanVersionHistory(ItemLinks itemLinks)
        {
            /// If the itemLinks do not exist anymore, return false.
            if (itemLinks == null)
            {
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
                return false;
            }

            /// Check if the item is of type target system item. If it is, check if the corresponding link data is valid to allow execution.
            if (itemLinks.Item is TargetSystemItem)
            {
                /// If the target system link data is empty or is broken, return false. 
                return CanVersionHistoryTargetSystem(itemLinks);
            }

            // Alias device items have no version history, so every non-target-system item is
            // rejected.
            return false;
        }

        /// <summary>
        /// Checks if the Version History command can be executed for the specified target system item links.
        /// </summary>
        /// <param name="itemLinks">The item links of the target system.</param>
        /// <returns>True if the version history of the target system can be shown, false otherwise.</returns>
        private Boolean CanVersionHistoryTargetSystem(ItemLinks itemLinks)
        {
            TargetSystemItem targetSystemItem = itemLinks.Item as TargetSystemItem;

            /// If the target system item is empty, cannot show. 
            if (targetSystemItem == null)
            {
                return false;
            }

            /// If the target system item data is not valid, cannot show.
            if (targetSystemItem.ObjectId < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the version history of the corresponding target system.
        /// </summary>
        /// <param name="param">The corresponding view model (ItemLinks object).</param>
        private void VersionHistory(Object param)
        {
            ItemLinks itemLinks = param as ItemLinks;
            if (itemLinks == null)
            {
                // Execute repeats the target system check, because WPF may call Execute without
                // querying CanExecute first.
                return;
            }

            /// Show the version history if the target system is valid.
            if (this.CanVersionHistoryTargetSystem(itemLinks))
            {
                if (itemLinks.Item is TargetSystemItem)
                {
                    /// Get the target system item.
                    TargetSystemItem targetSystemItem = itemLinks.Item as TargetSystemItem;

                    // All failures are swallowed, including XML parse errors, bad port or AMS Net
                    // ID text, and ADS errors, so a failed lookup simply shows no dialog.
                    try
                    {
                        /// Create a new node for the target system object id.
                        TargetSystemConfigHSafetyPLC newTargetSystemConfig = 
                            this.SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.Clone() as TargetSystemConfigHSafetyPLC;

                        /// Update the target system object id.
                        newTargetSystemConfig.TargetSystemObjectId = (int)targetSystemItem.ObjectId;

                        // Find the target system object.
                        var mappedDevice = this.SafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, newTargetSystemConfig.TargetSystemObjectId);

                        if (mappedDevice != null)
                        {
                            // System manager.
                            string syntheticTargetSystemTags = mappedDevice.ProduceXml(true);
                            XmlDocument tagsDocument = new XmlDocument();
                            // The tree item's XML is the only source of the AMS address and name.
                            // If the lookup fails, the clone keeps the stored config's address.
                            tagsDocument.LoadXml(syntheticTargetSystemTags);

                            // Application IDs
                            string amsNetID = string.Empty;
                            string amsPort = string.Empty;
                            var amsAddress = tagsDocument.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                            // Without an AmsAddress element the clone keeps the stored AMS Net ID
                            // and port.
                            if (amsAddress != null)
                            {
                                // AMS NET ID
                                var amsNetIDNode = amsAddress.SelectSingleNode("AmsNetId/text()") as XmlText;
                                if ((amsNetIDNode != null) && (!string.IsNullOrWhiteSpace(amsNetIDNode.Value)))
                                {
                                    amsNetID = amsNetIDNode.Value;
                                }

                                // AMS Port.
                                var amsPortNode = amsAddress.SelectSingleNode("AmsPort/text()") as XmlText;
                                if ((amsPortNode != null) && (!string.IsNullOrWhiteSpace(amsPortNode.Value)))
                                {
                                    amsPort = amsPortNode.Value;
                                }

                                /// Update the applications ids for the target system item.
                                var newAmsPort = Int32.Parse(amsPortNode?.Value ?? String.Empty);
                                var newAmsNetId = AmsNetId.Parse(amsNetIDNode?.Value ?? String.Empty);
                                newTargetSystemConfig.AmsNetId = newAmsNetId;
                                newTargetSystemConfig.AmsPort = newAmsPort;
                            }

                            // Application names.
                            var nameNode = tagsDocument.SelectSingleNode("/TreeItem/ItemName/text()") as XmlText;
                            // A missing ItemName gives an empty object name, not a null one.
                            var newTargetSystemObjectName = nameNode?.Value ?? String.Empty;
                            newTargetSystemConfig.TargetSystemObjectName = newTargetSystemObjectName;
                        }

                        /// Get the version history of the target system.
                        List<VersionHistoryItem> versionHistory = newTargetSystemConfig.AdsCommunicator.GetVersionHistory();

                        /// Show the version history.
                        if (versionHistory != null)
                        {
                            VersionHistoryView versionHistoryView = new VersionHistoryView(versionHistory);
                            versionHistoryView.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                            // A null history shows no dialog; the view opens modally, centred on
                            // its parent.
                            versionHistoryView.ShowDialog();
                        }
                    }
                    catch 
                    {
                    }
                }
            }
        }

        #endregion
    }
}
