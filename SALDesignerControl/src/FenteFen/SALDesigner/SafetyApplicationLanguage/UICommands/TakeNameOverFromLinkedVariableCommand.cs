/*
 * Renames a device structure file in the project tree after the hardware or variable its alias
 * device is linked to. QueryText picks the caption, QueryStatus decides visibility and enabling,
 * and Invoke repeats the same lookups before renaming. On every call the selection is resolved to
 * an alias device through the project's alias device directory. Safety alias devices are handled
 * only in automatic linking mode and are named from the linked process image item and its parent.
 * Other alias devices are named from the single variable their first IO is linked to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Microsoft.VisualStudio.Project;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class TakeNameOverFromLinkedVariableCommand : TcSelectionDependingOleMenuCommand
    {
        public TakeNameOverFromLinkedVariableCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.TakeNameOverFromLinkedVariableCmdId)
        {
        }

        /// <summary>
        /// The caption names the physical device for a safety alias device in automatic linking
        /// mode, and the linked variable otherwise. If no alias device can be resolved, the caption
        /// is left unchanged.
        /// </summary>
        protected override void QueryText()
        {
            var selection = GetSelection();

            if (selection is SafetyFileNode node &&
                node.Type == SafetyFileType.DeviceStructure)
            {
                if (!(node.ProjectMgr is SafetyProjectNode safetyProjectNode)) return;
                var aliasDevice = safetyProjectNode.AliasDeviceDirectory.GetAliasDevice(node);
                if (aliasDevice == null) return;

                Text = Resources.Command_Text_TakeNameOverfromlinkedVariable;
  
                var safetyAliasDevice = aliasDevice as SafetyAliasDevice;
                if (safetyAliasDevice != null &&
                    safetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic)
                    Text = Resources.Command_Text_TakeNameOverfromlinkedPhysicalDevice;
            }
        }

        protected override void QueryStatus()
        {
            Visible = false;
            Enabled = false;
            Supported = false;

            var selection = GetSelection();

            if (selection is SafetyFileNode selected &&
                selected.Type == SafetyFileType.DeviceStructure)
            {
                if (!(selected.ProjectMgr is SafetyProjectNode safetyProjectNode)) return;
                var aliasDevice = safetyProjectNode.AliasDeviceDirectory.GetAliasDevice(selected);
                if (aliasDevice == null) return;

                // Safety alias devices are checked against the latest list from the directory,
                // matched by tree node ID, so the linking mode tested is the current one.
                if (aliasDevice is SafetyAliasDevice)
                {
                    var latestSafetyAliasDevice = safetyProjectNode.AliasDeviceDirectory.GetLatestSafetyAliasDevices().FirstOrDefault(i =>
                        i.SafetyFileNode.ID == selected.ID);

                    if (latestSafetyAliasDevice == null) return;
                    // Only automatic linking shows the entry. It is enabled only when the process
                    // image returns a name for the device's object ID.
                    if (latestSafetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic)
                    {
                        Visible = true;
                        Supported = true;

                        var processImage = safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                        var itemName = string.Empty;

                        if (processImage.GetName(latestSafetyAliasDevice.ObjectId, out itemName))
                        {
                            Enabled = true;
                        }
                    }
                }
                else
                {
                    // Other alias devices show the entry. It is enabled only when the target
                    // object node exists and the first IO is linked to exactly one name.
                    Visible = true;
                    Supported = true;

                    var processImage = safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                    if (processImage.TargetSystemObjectNode == null) return;

                    var standardAliasDevice = aliasDevice as StandardAliasDevice;

                    var linkedDevices = new List<string>();
                    // Zero or several linked names leave the entry disabled, because there is no
                    // single name to take over.
                    if (standardAliasDevice != null && processImage.GetLinkedToNames(standardAliasDevice.IOs[0], out linkedDevices) &&
                        linkedDevices.Count == 1)
                    {
                        Enabled = true;
                    }
                }
            }
        }

        protected override void Invoke(EventArgs e)
        {

            var selection = GetSelection();

            if (selection is SafetyFileNode selected &&
                selected.Type == SafetyFileType.DeviceStructure)
            {
                if (!(selected.ProjectMgr is SafetyProjectNode safetyProjectNode)) return;
                var aliasDevice = safetyProjectNode.AliasDeviceDirectory.GetAliasDevice(selected);
                if (aliasDevice == null) return;

                var targetSystemPorcess = safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;

                if (aliasDevice is SafetyAliasDevice)
                {
                    var latestSafetyAliasDevice = safetyProjectNode.AliasDeviceDirectory.GetLatestSafetyAliasDevices().FirstOrDefault(i =>
                        i.SafetyFileNode.ID == selected.ID);

                    if (latestSafetyAliasDevice != null)
                    {
                        if (latestSafetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic)
                        {
                            TCatSysManagerLib.ITcSmTreeItem treeItem = null;
                            if (targetSystemPorcess.GetItem(latestSafetyAliasDevice.ObjectId, out treeItem))
                            {
                                // The new name joins the parent of the process image tree item
                                // with the item itself. For example, parent "Term 5" and item
                                // "Channel 1" give "Term 5 - Channel 1.sds".
                                var newName = treeItem.Parent.Name + " - " + treeItem.Name;

                                // Characters not allowed in a file name are replaced with "_"
                                // before the extension is added.
                                if (Utilities.IsFileNameInvalid(newName))
                                {
                                    newName = StringValidation.MakeValidFilePart(newName, "_", true);
                                }

                                // The extension is appended after validation, so validation never
                                // alters it.
                                newName += ".sds";

                                selected.SetEditLabel(newName);
                            }
                        }
                    }
                }
                else
                {
                    if (targetSystemPorcess.TargetSystemObjectNode == null) return;
                    var standardAliasDevice = aliasDevice as StandardAliasDevice;

                    var linkedDevices = new List<string>();
                    if (standardAliasDevice != null && targetSystemPorcess.GetLinkedToNames(standardAliasDevice.IOs[0], out linkedDevices) &&
                        linkedDevices.Count == 1)
                    {
                        // The single linked name is used as it is, with the extension appended.
                        selected.SetEditLabel(linkedDevices[0] + ".sds");
                    }
                }
            }
        }
    }
}
