/*
 * Sends a slave project's backup/restore CRC to the master side of a linked custom FSoE alias
 * device. One public overload takes a whole slave project and a multi-setting id and handles every
 * matching alias device. The other takes a single linking info and handles only that device. Both
 * run the same checks on the slave's latest target system config and package, build a
 * CustomFsoeAliasDeviceAutomaticLinkingHelper, and pass it to StoreSlaveBackupRestoreCrcCore. That
 * method finds the linked counterpart and calls PublishSlaveBackupRestoreCrc on the counterpart
 * project's TargetSystemHandler. Each failure is reported as a StoreSlaveBackupRestoreCrcResults
 * value rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    static class StoreSlaveBackupRestoreCrcHelper
    {
        // Entry point for Fsoe Slave applications
        public static StoreSlaveBackupRestoreCrcResults StoreSlaveBackupRestoreCrc(SafetyProjectNode safetyProjectNode, int multiSettingId, UInt16 crc, out List<Tuple<CustomFsoeAliasDeviceAutoLinkingInfo, StoreSlaveBackupRestoreCrcResults>> singleResults)
        {
            // The list is created before the try block, so the caller always gets a list back.
            // This holds for early returns and for the exception path too; in those cases it may
            // be empty or only partly filled.
            singleResults = new List<Tuple<CustomFsoeAliasDeviceAutoLinkingInfo, StoreSlaveBackupRestoreCrcResults>>();
            try
            {
                if (safetyProjectNode == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveProjectNotSpecified;
                }

                // Ids of zero or below are rejected. Id 1 is accepted without a multi-setting
                // lookup further down; only ids above 1 need MultiSettingHandler.
                if (0 >= multiSettingId)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable;
                }

                if (safetyProjectNode.TargetSystemHandler == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveTargetSystemHandlerNotAvailable;
                }

                var latestTargetSystemConfig = safetyProjectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
                if (latestTargetSystemConfig == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveTargetSystemHandlerNotAvailable;
                }

                // The config must pass both this cast and the TargetSystemConfigEL6910 cast below.
                // If either one fails, the method reports that no publishing is needed rather than
                // an error.
                var hSafetyPLC = latestTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                if (hSafetyPLC == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                var ebox = latestTargetSystemConfig as TargetSystemConfigEL6910;
                if (ebox == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                // Publishing is skipped unless the config is activated and at least one
                // backup/restore object has ReadProjectCrcFromMaster set.
                if (!ebox.Activated || ebox.SafetyAliasDeviceBackupRestoreObjectList == null || !ebox.SafetyAliasDeviceBackupRestoreObjectList.Any(x => x.ReadProjectCrcFromMaster))
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                // These are the SdsIds of the flagged backup/restore objects. Only alias devices
                // whose SdsId is in this set are processed in the loop; duplicate ids collapse
                // into one entry.
                var sdsIdsToTryCrcPublish = new HashSet<int>(
                    ebox.SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.ReadProjectCrcFromMaster).Select(x => x.SdsId));

                if (safetyProjectNode.Package == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PackageNotSpecified;
                }

                var safetyApplicationLanguagePackage = safetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (safetyApplicationLanguagePackage == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PackageNotSpecified;
                }

                var autoLinkingHelper = new CustomFsoeAliasDeviceAutomaticLinkingHelper(safetyApplicationLanguagePackage);

                MsProjectData msProjectData = null;
                // Example: with multiSettingId 3, the entry with Id 3 in
                // FreshestMultiSetting.ProjectDataList is used to resolve the connection mappings.
                // With multiSettingId 1, msProjectData stays null and each device is used as it
                // stands.
                if (1 < multiSettingId)
                {
                    if (safetyProjectNode.MultiSettingHandler == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable;
                    }

                    var multiSetting = safetyProjectNode.MultiSettingHandler.FreshestMultiSetting;
                    if (multiSetting == null || multiSetting.ProjectDataList == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable;
                    }

                    msProjectData = multiSetting.ProjectDataList.FirstOrDefault(x => multiSettingId == x.Id);
                    if (msProjectData == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable;
                    }
                }

                // Each processed device adds exactly one tuple to singleResults. A failure for one
                // device does not stop the loop for the rest.
                foreach (var customFsoeAliasDevice in safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.OfType<CustomFsoeAliasDevice>())
                {
                    if (customFsoeAliasDevice != null && sdsIdsToTryCrcPublish.Contains(customFsoeAliasDevice.SdsId))
                    {
                        CustomFsoeAliasDevice correctResovledCustomFsoeAliasDevice = null;

                        // Without multi-setting data, the directory's own device and its current
                        // mapping go to the linking helper.
                        if (null == msProjectData)
                        {
                            correctResovledCustomFsoeAliasDevice = customFsoeAliasDevice;
                        }
                        else
                        {
                            // The mapping changes below are made on the Clone() result, not on the
                            // directory entry itself. The mapping is first reset to Guid.Empty. It
                            // is then re-pointed only if the multi-setting data has a device with
                            // the same SdsId and a CustomFsoeConnectionGuid; otherwise it stays at
                            // Guid.Empty.
                            correctResovledCustomFsoeAliasDevice = customFsoeAliasDevice.Clone() as CustomFsoeAliasDevice;
                            correctResovledCustomFsoeAliasDevice.CreateMappingTo(Guid.Empty);

                            if (msProjectData.SafetyAliasDevices != null)
                            {
                                var mSSafetyAliasDevice = msProjectData.SafetyAliasDevices.FirstOrDefault(x => x.SdsId == correctResovledCustomFsoeAliasDevice.SdsId);
                                if (mSSafetyAliasDevice != null)
                                {
                                    if (mSSafetyAliasDevice.CustomFsoeConnectionGuid != null)
                                    {
                                        correctResovledCustomFsoeAliasDevice.CreateMappingTo(mSSafetyAliasDevice.CustomFsoeConnectionGuid.Value);
                                    }
                                }
                            }
                        }

                        // MultiSettingId is carried in the info so the helper can resolve the
                        // counterpart for the right setting.
                        var customFsoeAliasDeviceAutoLinkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo() { CustomFsoeAliasDevice = correctResovledCustomFsoeAliasDevice, MultiSettingId = multiSettingId };
                        var singleResult = StoreSlaveBackupRestoreCrcCore(autoLinkingHelper, customFsoeAliasDeviceAutoLinkingInfo, crc);
                        singleResults.Add(Tuple.Create(customFsoeAliasDeviceAutoLinkingInfo, singleResult));
                    }
                }

                // The overall result is SingleStoreFailed if any single result reports Failed().
                // When no device matched, the list is empty and the method still returns success.
                if (singleResults.Any(result => result.Item2.Failed()))
                {
                    return StoreSlaveBackupRestoreCrcResults.SingleStoreFailed;
                }

                return StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded;
            }
            catch (Exception)
            {
                // Any exception maps to UnexpectedException. Tuples added before the exception
                // stay in singleResults.
                return StoreSlaveBackupRestoreCrcResults.UnexpectedException;
            }
        }

        // Entry point for Fsoe slave backup/restore generator
        public static StoreSlaveBackupRestoreCrcResults StoreSlaveBackupRestoreCrc(CustomFsoeAliasDeviceAutoLinkingInfo customFsoeAliasDeviceAutoLinkingInfo, UInt16 crc)
        {
            // This overload runs the same target system and package checks as the project-wide
            // overload. It reaches the project through the device's AliasDeviceDirectory rather
            // than taking it as a parameter.
            try
            {
                if (customFsoeAliasDeviceAutoLinkingInfo == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveAutoLinkingInfoInvalid;
                }

                if (customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveAutoLinkingInfoInvalid;
                }

                // Unlike the project-wide overload, no multi-setting lookup happens here. The
                // device in the info is passed on with whatever mapping it already has.
                if (0 >= customFsoeAliasDeviceAutoLinkingInfo.MultiSettingId)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable;
                }

                if (customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory == null || customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveProjectNotSpecified;
                }

                var safetyProjectNode = customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode;
                if (safetyProjectNode.TargetSystemHandler == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveTargetSystemHandlerNotAvailable;
                }

                var latestTargetSystemConfig = safetyProjectNode.TargetSystemHandler.GetLatestTargetSystemConfig();
                if (latestTargetSystemConfig == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.SlaveTargetSystemHandlerNotAvailable;
                }

                var hSafetyPLC = latestTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                if (hSafetyPLC == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                var ebox = latestTargetSystemConfig as TargetSystemConfigEL6910;
                if (ebox == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                if (!ebox.Activated || ebox.SafetyAliasDeviceBackupRestoreObjectList == null || !ebox.SafetyAliasDeviceBackupRestoreObjectList.Any(x => x.ReadProjectCrcFromMaster))
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                // In addition to the general check, this device's own SdsId must appear in a
                // flagged backup/restore object; otherwise publishing is not needed for it.
                if (!ebox.SafetyAliasDeviceBackupRestoreObjectList.Any(x => x.ReadProjectCrcFromMaster && x.SdsId == customFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.SdsId))
                {
                    return StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
                }

                if (safetyProjectNode.Package == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PackageNotSpecified;
                }

                var safetyApplicationLanguagePackage = safetyProjectNode.Package as SafetyApplicationLanguagePackage;
                if (safetyApplicationLanguagePackage == null)
                {
                    return StoreSlaveBackupRestoreCrcResults.PackageNotSpecified;
                }

                var autoLinkingHelper = new CustomFsoeAliasDeviceAutomaticLinkingHelper(safetyApplicationLanguagePackage);

                // Whatever the core method returns is passed back unchanged.
                return StoreSlaveBackupRestoreCrcCore(autoLinkingHelper, customFsoeAliasDeviceAutoLinkingInfo, crc);
            }
            catch (Exception)
            {
                return StoreSlaveBackupRestoreCrcResults.UnexpectedException;
            }
        }

        /// <summary>
        /// The core asks the helper for the counterparts linked to the given info. It publishes the
        /// CRC through the first counterpart's project TargetSystemHandler. The counterpart's
        /// MultiSettingId and SdsId are used, not the slave's.
        /// </summary>
        private static StoreSlaveBackupRestoreCrcResults StoreSlaveBackupRestoreCrcCore(CustomFsoeAliasDeviceAutomaticLinkingHelper autoLinkingHelper, CustomFsoeAliasDeviceAutoLinkingInfo autoLinkingInfo, UInt16 crc)
        {
            try
            {
                List<CustomFsoeAliasDeviceAutoLinkingInfo> linkedAliasDevices = null;
                // If GetLinkedCounterParts returns false or gives a null list, the result is
                // MissingAliasDeviceCounterPart, the same as an empty list.
                if (autoLinkingHelper.GetLinkedCounterParts(autoLinkingInfo, out linkedAliasDevices) && linkedAliasDevices != null)
                {
                    // There can be only one linked custom fsoe alias device in master
                    var masterCopy = linkedAliasDevices.FirstOrDefault();
                    if (masterCopy == null || masterCopy.CustomFsoeAliasDevice == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.MissingAliasDeviceCounterPart;
                    }

                    // Every link from the counterpart device to its project's TargetSystemHandler
                    // is checked, so that the publish call below can run.
                    if (masterCopy.CustomFsoeAliasDevice.AliasDeviceDirectory == null || masterCopy.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode == null || masterCopy.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler == null)
                    {
                        return StoreSlaveBackupRestoreCrcResults.MasterTargetSystemHandlerNotAvailable;
                    }

                    // The status returned by the master's handler is returned directly as the
                    // result for this device.
                    return masterCopy.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.PublishSlaveBackupRestoreCrc(masterCopy.MultiSettingId, masterCopy.CustomFsoeAliasDevice.SdsId, crc);
                }

                return StoreSlaveBackupRestoreCrcResults.MissingAliasDeviceCounterPart;
            }
            catch (Exception)
            {
                // The catch here turns exceptions from the helper or the publish call into
                // UnexpectedException. In the project-wide overload, that becomes one failed
                // single result instead of ending the whole loop.
                return StoreSlaveBackupRestoreCrcResults.UnexpectedException;
            }
        }
    }
}
