using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// This class provides several methods to manage the auto linking of CustomFsoeAliasDevices and should be used when performing several tasks:
    /// Auto mapping/linking:
    ///  * Create the auto linking info of a specific CustomFsoeAliasDevice
    ///  * Get all CustomFsoeAliasDevices of all opened SafetyProjectNodes
    ///  * Merge all CustomFsoeAliasDevices of the multi settings
    ///  * Filter all found CustomFsoeAliasDevices whether they can be linked to a specific CustomFsoeAliasDevice
    ///  * Actual mapping or unmapping of CustomFsoeAliasDevices
    /// Backup/restore handling and sending:
    ///  * Identify SafetyProjectNodes which are connected to a specific SafetyProjectNode.MultiSetting which has selected other target settings for FSoE masters and their slaves and therefore need to be stored in the NVRAM of the CX or EL6910.
    /// </summary>
    internal class CustomFsoeAliasDeviceAutomaticLinkingHelper
    {
        /// <summary>
        /// Gets the package which is the global object of the SafetyApplicationLanguage and manages the opening sessions thus to the RegularProject and SafetyProject in SAL
        /// </summary>
        internal SafetyApplicationLanguagePackage Package { get; private set; }

        /// <summary>
        /// Initializes a new instance with the given package.
        /// </summary>
        public CustomFsoeAliasDeviceAutomaticLinkingHelper(SafetyApplicationLanguagePackage package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            Package = package;
        }

        /// <summary>
        /// Get all CustomFsoeAliasDevices of all opened SafetyProjects and package it as candidates.
        /// Candidates means CustomFsoeAliasDevice which can be mapped to the given start parameter.
        /// The start parameter will be removed from the candidates list.
        /// </summary>
        public bool GetCrossProjectCounterPartCandidates(CustomFsoeAliasDeviceAutoLinkingInfo start, out List<CustomFsoeAliasDeviceAutoLinkingInfo> candidates)
        {
            if (start == null)
            {
                throw new ArgumentNullException(nameof(start));
            }

            // A device that is not attached to a project yields a null system manager, and the
            // overload then keeps candidates from every open project instead of filtering them.
            var startSysMan = start.CustomFsoeAliasDevice?.AliasDeviceDirectory?.SafetyProjectNode?.GetSysManagerHierarchy();
            var rtv = GetCrossProjectCounterPartCandidates(startSysMan, out candidates);
            if (rtv)
            {
                // The start device is removed by Equals, so a multi-setting clone of it is only
                // dropped when Equals treats it as the same device and setting.
                candidates = candidates
                    .Where(c => !start.Equals(c))
                    .ToList();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get all CustomFsoeAliasDevices of all opened SafetyProjects and package it as candidates.
        /// Candidates means CustomFsoeAliasDevice which can be mapped to the given start parameter.
        /// </summary>
        protected bool GetCrossProjectCounterPartCandidates(ITcSysManager5 startSysMan,
            out List<CustomFsoeAliasDeviceAutoLinkingInfo> candidates)
        {
            var rtv = false;
            candidates = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
            if (Package != null && Package.Projects != null)
            {
                rtv = true;
                foreach (var otherProject in Package.Projects)
                {
                    if (otherProject == null || otherProject.IsDisposed)
                    {
                        continue;
                    }

                    var otherSysMan = otherProject.GetSysManagerHierarchy();
                    // Only projects below the same TwinCAT system manager are candidates; the COM
                    // identity check is needed because two wrappers of one object can differ by
                    // reference.
                    if (startSysMan != null && otherSysMan != null && !Microsoft.VisualStudio.Project.Utilities.IsSameComObject(startSysMan, otherSysMan))
                    {
                        continue;
                    }

                    // Projects whose alias device directory is missing or disposed give no
                    // candidates, but the result still counts as success.
                    if (otherProject.AliasDeviceDirectory != null && !otherProject.AliasDeviceDirectory.IsDisposed)
                    {
                        candidates.AddRange(GetCrossProjectRegularCustomFsoeAliasDevices(otherProject));
                        candidates.AddRange(GetCrossProjectMultiSettingCustomFsoeAliasDevices(otherProject));
                    }
                }
            }

            return rtv;
        }

        /// <summary>
        /// Get the regular CustomFsoeAliasDevices as auto linking info of one of the other opened SafetyProjects
        /// </summary>
        private IEnumerable<CustomFsoeAliasDeviceAutoLinkingInfo> GetCrossProjectRegularCustomFsoeAliasDevices(SafetyProjectNode project)
        {
            // Regular devices always carry multi setting 1; only ids above 1 come from the multi
            // settings.
            return project.AliasDeviceDirectory
                .GetLatestSafetyAliasDevices()
                .OfType<CustomFsoeAliasDevice>()
                .Select(c => new CustomFsoeAliasDeviceAutoLinkingInfo
                {
                    CustomFsoeAliasDevice = c, MultiSettingId = 1
                });
        }

        /// <summary>
        /// Maps the CustomFsoeAliasDeviceAutoLinkingInfo of this instance with another one.
        /// This method is normally used with the instance which is getting opened after adding a new CustomFsoeAliasDevice.
        /// </summary>
        internal void Map(CustomFsoeAliasDeviceAutoLinkingInfo map)
        {
            // A false result leaves the out list null, so it is replaced by an empty list and Map
            // carries on as though nothing were linked.
            GetLinkedCounterParts(map, out var linkedCounterParts);
            linkedCounterParts = linkedCounterParts ?? new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
            GetCrossProjectCounterPartCandidates(map, out var counterPartCandidates);
            counterPartCandidates = counterPartCandidates ?? new List<CustomFsoeAliasDeviceAutoLinkingInfo>();

            var auswahl = linkedCounterParts.ToList();
            if (DialogResult.OK !=
                CustomFsoeAliasDeviceSelectionDialog.ShowModal(counterPartCandidates, ref auswahl, map))
            {
                return;
            }

            // Only one device will need to be selected in an 1:1 relation.
            if (auswahl == null || auswahl.Count != 1 || auswahl.FirstOrDefault() == null)
            {
                return;
            }

            var toLink = auswahl.FirstOrDefault();
            var alreadyLinked = linkedCounterParts.Contains(toLink);
            // Reselecting the single current counterpart changes nothing, so no files are checked
            // out.
            if (alreadyLinked && linkedCounterParts.Count == 1)
            {
                return;
            }

            if (alreadyLinked)
            {
                // The selected device stays linked, so it must not be in the list of devices whose
                // link is cleared below.
                linkedCounterParts.Remove(toLink);
            }

            var candidateHasSomethingLinkedAlready =
                Guid.Empty != toLink.CustomFsoeAliasDevice.CustomFsoeConnectionGuid;
            var mapToHasSomethingLinkedAlready =
                Guid.Empty != map.CustomFsoeAliasDevice.CustomFsoeConnectionGuid;
            // The user is asked only when the selected device belongs to another connection; if
            // both devices already share one guid, no question is needed.
            if (candidateHasSomethingLinkedAlready &&
                (!mapToHasSomethingLinkedAlready ||
                 toLink.CustomFsoeAliasDevice.CustomFsoeConnectionGuid != map.CustomFsoeAliasDevice.CustomFsoeConnectionGuid))
            {
                var dialogResult = ScrollableMessageDialog.ShowModal(
                    Resources.CustomAliasDeviceSelectionDlg_AlreadyMapped,
                    default,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question);
                if (DialogResult.Yes != dialogResult)
                {
                    return;
                }

                GetLinkedCounterParts(toLink, out var yetAnotherLinkedCounterParts);
                yetAnotherLinkedCounterParts = yetAnotherLinkedCounterParts ?? new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
                // After consent, the old partners of the selected device are unlinked too, so its
                // previous connection does not keep stale members; map is excluded so it is not
                // cleared.
                linkedCounterParts.AddRange(yetAnotherLinkedCounterParts.Where(c => !map.Equals(c)));
                linkedCounterParts = linkedCounterParts.Distinct().ToList();
            }

            // The set removes duplicate documents, so a file that holds several affected devices
            // is checked once.
            var hashOfMkDocumentNecessaryToEdit = new HashSet<string>();
            hashOfMkDocumentNecessaryToEdit.Add(map.GetMkDocument());
            hashOfMkDocumentNecessaryToEdit.Add(toLink.GetMkDocument());
            foreach (var item in linkedCounterParts.Select(c => c.GetMkDocument()))
            {
                hashOfMkDocumentNecessaryToEdit.Add(item);
            }

            // All affected files are checked before anything is changed, so a refused edit leaves
            // no half-linked pair behind.
            if (!map.CanEditFiles(hashOfMkDocumentNecessaryToEdit))
            {
                return;
            }

            // Checkout all affected devices first before applying changes (as checkout may modify the device...)
            toLink.OpenEditor(false);
            foreach (var item in linkedCounterParts)
            {
                item.OpenEditor(false);
            }

            map.OpenEditor(false);
            // The existing guid of map is reused so its other links stay valid; a new guid is
            // created only when map was unlinked.
            var guidToUse = (Guid.Empty != map.CustomFsoeAliasDevice.CustomFsoeConnectionGuid)
                ? map.CustomFsoeAliasDevice.CustomFsoeConnectionGuid
                : Guid.NewGuid();

            // The old counterparts are cleared before the new pair is written, so at the end only
            // map and toLink share guidToUse.
            foreach (var item in linkedCounterParts)
            {
                item.CreateMappingTo(Guid.Empty);
            }

            map.CreateMappingTo(guidToUse);
            toLink.CreateMappingTo(guidToUse);
            foreach (var item in linkedCounterParts)
            {
                item.NotifyChanged();
            }

            toLink.NotifyChanged();
            map.NotifyChanged();
        }
        /// <summary>
        /// Unmaps the CustomFsoeAliasDeviceAutoLinkingInfo of this instance and the one cross projectly linked with them.
        /// This method is normally used with the instance which is getting closed while the CustomFsoeAliasDevice gets deleted.
        /// </summary>
        internal void Unmap(CustomFsoeAliasDeviceAutoLinkingInfo unmap)
        {
            unmap.CustomFsoeAliasDevice.AutoLinkingHelper.GetLinkedCounterParts(unmap, out var customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts);
            customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts = customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts ?? new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
            // Counterparts are cleared only in a 1:1 link; with several or no counterparts only
            // this device is unlinked and the others keep their shared guid.
            var isCrossProjectMap = customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts.Count == 1;

            var hashOfMkDocumentNecessaryToEdit = new HashSet<string>();
            hashOfMkDocumentNecessaryToEdit.Add(unmap.GetMkDocument());
            if (isCrossProjectMap)
            {
                foreach (var item in customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts.Select(c => c.GetMkDocument()))
                {
                    hashOfMkDocumentNecessaryToEdit.Add(item);
                }
            }

            if (!unmap.CanEditFiles(hashOfMkDocumentNecessaryToEdit))
            {
                return;
            }

            // Checkout all affected devices first before applying changes (as checkout may modify the device...)
            if (isCrossProjectMap)
            {
                foreach (var item in customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts)
                {
                    item.OpenEditor(false);
                }
            }

            unmap.OpenEditor(false);
            if (isCrossProjectMap)
            {
                foreach (var item in customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts)
                {
                    item.CreateMappingTo(Guid.Empty);
                }
            }

            // The device itself is always unlinked, whatever the count of counterparts.
            unmap.CreateMappingTo(Guid.Empty);
            if (isCrossProjectMap)
            {
                foreach (var item in customFsoeAliasDeviceAutoLinkingInfoLinkedCounterParts)
                {
                    item.NotifyChanged();
                }
            }

            unmap.NotifyChanged();
        }

        /// <summary>
        /// Returns detached clones with one entry per device and multi setting id above 1, holding
        /// the guid stored for that setting, so the edited devices are not touched.
        /// </summary>
        private IEnumerable<CustomFsoeAliasDeviceAutoLinkingInfo> GetCrossProjectMultiSettingCustomFsoeAliasDevices(SafetyProjectNode project)
        {
            var rtv = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();

            var customFsoeAliasDevices = project.AliasDeviceDirectory.SafetyAliasDevices.OfType<CustomFsoeAliasDevice>();
            if (project.MultiSettingHandler != null)
            {
                var multiSetting = project.MultiSettingHandler.FreshestMultiSetting;
                if (multiSetting != null && multiSetting.ProjectDataList != null)
                {
                    foreach (var msProjectData in multiSetting.ProjectDataList)
                    {
                        // Id 1 is the regular setting, and those devices are already returned by
                        // GetCrossProjectRegularCustomFsoeAliasDevices.
                        if (1 < msProjectData.Id)
                        {
                            foreach (var customFsoeAliasDevice in customFsoeAliasDevices)
                            {
                                var customFsoeAliasDeviceClone = customFsoeAliasDevice.Clone() as CustomFsoeAliasDevice;
                                var settingForThisMultiSetting = msProjectData?.SafetyAliasDevices?.FirstOrDefault(
                                    a => a.SdsId == customFsoeAliasDevice.SdsId);
                                // A device with no entry in this setting is treated as unlinked.
                                customFsoeAliasDeviceClone.CreateMappingTo(Guid.Empty);
                                if (settingForThisMultiSetting != null)
                                {
                                    customFsoeAliasDeviceClone.CreateMappingTo(settingForThisMultiSetting.CustomFsoeConnectionGuid.HasValue
                                        ? settingForThisMultiSetting.CustomFsoeConnectionGuid.Value
                                        : Guid.Empty);
                                }

                                rtv.Add(new CustomFsoeAliasDeviceAutoLinkingInfo
                                {
                                    CustomFsoeAliasDevice = customFsoeAliasDeviceClone, MultiSettingId = msProjectData.Id
                                });
                            }
                        }
                    }
                }
            }

            return rtv;
        }

        /// <summary>
        /// Gets the already mapped CustomFsoeAliasDevices with the same CustomFsoeConnectionGuid of the other loaded SafetyProjects.
        /// But the start parameter will be removed from the counterParts list.
        /// </summary>
        public bool GetLinkedCounterParts(CustomFsoeAliasDeviceAutoLinkingInfo start, out List<CustomFsoeAliasDeviceAutoLinkingInfo> counterParts)
        {
            // An unlinked device has nothing to match; without this every other unlinked device
            // would count as its counterpart.
            if (Guid.Empty == start.CustomFsoeAliasDevice.CustomFsoeConnectionGuid)
            {
                counterParts = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
                return true;
            }

            var startSysMan = start.CustomFsoeAliasDevice?.AliasDeviceDirectory?.SafetyProjectNode?.GetSysManagerHierarchy();
            // The null check of start comes after start has already been used, so it only guards
            // the later call.
            if(start == null || !GetLinkedCustomFsoeAliasDevices(startSysMan, start.CustomFsoeAliasDevice.CustomFsoeConnectionGuid, out counterParts) || counterParts == null)
            {
                counterParts = null;
                return false;
            }

            counterParts = counterParts
                .Where(c => !start.Equals(c))
                .ToList();
            return true;
        }

        /// <summary>
        /// Gets the already mapped CustomFsoeAliasDevices with the same CustomFsoeConnectionGuid of the other loaded SafetyProjects.
        /// </summary>
        protected bool GetLinkedCustomFsoeAliasDevices(ITcSysManager5 startSysMan,
            Guid customFsoeConnectionGuid, out List<CustomFsoeAliasDeviceAutoLinkingInfo> connected)
        {
            connected = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
            List<CustomFsoeAliasDeviceAutoLinkingInfo> buffer = null;
            // The candidate list comes from the same project filter as linking, so the search
            // stays within one system manager.
            if (GetCrossProjectCounterPartCandidates(startSysMan, out buffer) && buffer != null)
            {
                foreach (var item in buffer)
                {
                    if (item != null && customFsoeConnectionGuid == item.CustomFsoeAliasDevice.CustomFsoeConnectionGuid)
                    {
                        connected.Add(item);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests whether CustomFsoeAliasDevices connected to the given start parameters
        /// have a SAL backup/restore master connection that needs to be stored in the slave.
        /// </summary>
        /// <param name="startSafetyProjectNode">The SafetyProjectNode to whose CustomFsoeAliasDevices you want to test</param>
        /// <param name="startMultiSettingId">The multi setting of the SafetyProjectNode to whose CustomFsoeAliasDevices you want to test</param>
        /// <param name="connected">The list of SafetyProjectNodes which are connected to the start parameters</param>
        /// <returns>true on success</returns>
        public bool GetSafetyProjectNodesWhereMasterBackupRestoreNeedsToBeStored(SafetyProjectNode startSafetyProjectNode, int startMultiSettingId, out List<Tuple<SafetyProjectNode, int>> connected)
        {
            connected = null;

            if (startSafetyProjectNode is null)
            {
                return false;
            }

            if (0 >= startMultiSettingId )
            {
                return false;
            }

            if (startSafetyProjectNode.TargetSystemHandler == null)
            {
                return false;
            }

            var targetSystemConfig = startSafetyProjectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
            if (targetSystemConfig == null)
            {
                return false;
            }

            // Only an HSafetyPLC target can require master data to be stored; any other target
            // gives an empty list and success.
            if (targetSystemConfig is not TargetSystemConfigHSafetyPLC targetSystemConfigHSafetyPlc)
            {
                connected = new List<Tuple<SafetyProjectNode, int>>();
                return true;
            }
            if (targetSystemConfigHSafetyPlc.SafetyAliasDeviceBackupRestoreObjectList == null ||
                !targetSystemConfigHSafetyPlc.SafetyAliasDeviceBackupRestoreObjectList.Any(x=> x.StoreProjectCrcInSlave))
            {
                connected = new List<Tuple<SafetyProjectNode, int>>();
                return true;
            }
            // Example: entries with SdsId 3 and 7 flagged StoreProjectCrcInSlave give {3, 7}, and
            // only FSoE master devices with those ids are followed.
            var sdsIdsWithStoreProjectCrcInSlave = new HashSet<int>(targetSystemConfigHSafetyPlc.SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.StoreProjectCrcInSlave)
                .Select(x=> x.SdsId));
            var filter = new Predicate<CustomFsoeAliasDeviceAutoLinkingInfo>(customFsoeAliasDeviceAutoLinkingInfo => 
                customFsoeAliasDeviceAutoLinkingInfo != null
                && customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice != null
                && ConnectionTypeAndModeEnum.FSoE_master == customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.ConnectionTypeAndMode
                && sdsIdsWithStoreProjectCrcInSlave.Contains(customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.SdsId)
                );
            return GetLinkedSafetyProjectNodes(startSafetyProjectNode, startMultiSettingId, filter, out connected);
        }
        /// <summary>
        /// Tests whether CustomFsoeAliasDevices connected to the given start parameters
        /// have a SAL backup/restore slave connection that needs to have the project CRC of the SafetyProject in the EL6910.
        /// </summary>
        /// <param name="startSafetyProjectNode">The SafetyProjectNode to whose CustomFsoeAliasDevices you want to test</param>
        /// <param name="startMultiSettingId">The multi setting of the SafetyProjectNode to whose CustomFsoeAliasDevices you want to test</param>
        /// <param name="connected">The list of SafetyProjectNodes which are connected to the start parameters</param>
        /// <returns>true on success</returns>
        public bool GetSafetyProjectNodesWhereSlaveBackupRestoreNeedsToBeStored(SafetyProjectNode startSafetyProjectNode, int startMultiSettingId, out List<Tuple<SafetyProjectNode, int>> connected)
        {
            connected = null;

            if (startSafetyProjectNode is null)
            {
                return false;
            }

            if (0 >= startMultiSettingId)
            {
                return false;
            }

            if (startSafetyProjectNode.TargetSystemHandler == null)
            {
                return false;
            }

            var targetSystemConfig = startSafetyProjectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
            if (targetSystemConfig == null)
            {
                return false;
            }

            // Targets that are not HSafetyPLC end here with an empty result before the EL6910
            // test.
            if (targetSystemConfig is not TargetSystemConfigHSafetyPLC)
            {
                connected = new List<Tuple<SafetyProjectNode, int>>();
                return true;
            }

            if (targetSystemConfig is not TargetSystemConfigEL6910 el6910 ||
                el6910.SafetyAliasDeviceBackupRestoreObjectList == null ||
                !el6910.SafetyAliasDeviceBackupRestoreObjectList.Any(x => x.ReadProjectCrcFromMaster))
            {
                connected = new List<Tuple<SafetyProjectNode, int>>();
                return true;
            }
            // Only FSoE slave devices whose SdsId is flagged ReadProjectCrcFromMaster are
            // followed.
            var sdsIdsWithReadProjectCrcFromMaster = new HashSet<int>(el6910.SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.ReadProjectCrcFromMaster)
                .Select(x => x.SdsId));
            var filter = new Predicate<CustomFsoeAliasDeviceAutoLinkingInfo>(customFsoeAliasDeviceAutoLinkingInfo =>
                customFsoeAliasDeviceAutoLinkingInfo != null
                && customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice != null
                && ConnectionTypeAndModeEnum.FSoE_slave == customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.ConnectionTypeAndMode
                && sdsIdsWithReadProjectCrcFromMaster.Contains(customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.SdsId)
                );
            return GetLinkedSafetyProjectNodes(startSafetyProjectNode, startMultiSettingId, filter, out connected);
        }

        /// <summary>
        /// Collects each linked project and setting pair of the start project's devices, seen with
        /// the guids of the given multi setting; a null filter takes every device.
        /// </summary>
        public bool GetLinkedSafetyProjectNodes(SafetyProjectNode startSafetyProjectNode, int startMultiSettingId, Predicate<CustomFsoeAliasDeviceAutoLinkingInfo> filter, out List<Tuple<SafetyProjectNode, int>> connected)
        {
            connected = null;

            var safetyProjectNodes = new HashSet<Tuple<SafetyProjectNode, int>>();
            if (startSafetyProjectNode is null)
            {
                return false;
            }

            if (0 >= startMultiSettingId)
            {
                return false;
            }

            MsProjectData? msProjectData = null;
            // Setting 1 uses the devices as they are; higher ids need that setting's stored data,
            // or the call fails.
            if (1 < startMultiSettingId)
            {
                if (startSafetyProjectNode.MultiSettingHandler == null)
                {
                    return false;
                }

                var freshestMultiSetting = startSafetyProjectNode.MultiSettingHandler.FreshestMultiSetting;
                if (freshestMultiSetting == null || freshestMultiSetting.ProjectDataList == null)
                {
                    return false;
                }

                msProjectData = freshestMultiSetting.ProjectDataList.FirstOrDefault(x => startMultiSettingId == x.Id);
                if (msProjectData is null)
                {
                    return false;
                }
            }

            foreach (var customFsoeAliasDevice in startSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.OfType<CustomFsoeAliasDevice>())
            {
                if (customFsoeAliasDevice != null)
                {
                    CustomFsoeAliasDevice correctResovledCustomFsoeAliasDevice = null!;
                    if (msProjectData == null)
                    {
                        correctResovledCustomFsoeAliasDevice = customFsoeAliasDevice;
                    }
                    else
                    {
                        correctResovledCustomFsoeAliasDevice = customFsoeAliasDevice.Clone() as CustomFsoeAliasDevice;
                        // The clone is first unlinked, so a device without a guid in this setting
                        // is treated as unlinked and does not inherit the regular link.
                        correctResovledCustomFsoeAliasDevice.CreateMappingTo(Guid.Empty);

                        if (msProjectData.SafetyAliasDevices != null)
                        {
                            var settingOfCustomFsoeAliasDevice = msProjectData.SafetyAliasDevices.FirstOrDefault(
                                a => a.SdsId == correctResovledCustomFsoeAliasDevice.SdsId);
                            if (settingOfCustomFsoeAliasDevice != null)
                            {
                                if (settingOfCustomFsoeAliasDevice.CustomFsoeConnectionGuid.HasValue)
                                {
                                    correctResovledCustomFsoeAliasDevice.CreateMappingTo(settingOfCustomFsoeAliasDevice.CustomFsoeConnectionGuid.Value);
                                }
                            }
                        }
                    }

                    var customFsoeAliasDeviceAutoLinkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo
                    {
                        CustomFsoeAliasDevice = correctResovledCustomFsoeAliasDevice,
                        MultiSettingId = startMultiSettingId,
                    };
                    if (filter == null || filter(customFsoeAliasDeviceAutoLinkingInfo))
                    {
                        List<CustomFsoeAliasDeviceAutoLinkingInfo>? linkedCounterParts = null;
                        if (GetLinkedCounterParts(customFsoeAliasDeviceAutoLinkingInfo, out linkedCounterParts) && linkedCounterParts != null)
                        {
                            foreach (var info in linkedCounterParts)
                            {
                                var safetyProjectNode = info?.CustomFsoeAliasDevice?.AliasDeviceDirectory?.SafetyProjectNode;
                                if (safetyProjectNode != null)
                                {
                                    safetyProjectNodes.Add(System.Tuple.Create(safetyProjectNode, info!.MultiSettingId));
                                }
                                else
                                {
                                    // A counterpart without a project makes the whole result fail,
                                    // so no partial list is returned.
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            // A link back into the start project under the same setting is not reported as another
            // node.
            safetyProjectNodes.Remove(System.Tuple.Create(startSafetyProjectNode!, startMultiSettingId));
            connected = safetyProjectNodes.ToList();
            return true;
        }
    }
}
