/*
 * Builds the hardware and software sections of the hash-value list by adding ListItemLeaf nodes to
 * this collection: physical device mappings, safe addresses, info-data settings, TxPdo items and
 * global variables. Each Append method adds a parent node first and then its children, each of
 * which keeps a reference to its parent, so the collection stays flat and in parent-before-child
 * order while the tree lives in those parent links. In this file, nodes built with false and a
 * null value act as group headers, and nodes built with true carry a value read from the project
 * model. The NavigateToType and object passed with a node say which editor and which model object
 * it belongs to. All data comes from the shared fields mSafetyProjectNode and
 * mTargetSystemConfigHSafetyPLC; the mapping and address sections collapse to a single placeholder
 * node when a saved multi-setting has project data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MultiSetting;
using SafetyAliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;
using StandardAliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice;
using TargetSystemProcessImage = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemProcessImage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using System.Text;
using AliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public partial class HashValueList: ObservableCollection<IListItem>
    {
        /// <summary>
        /// Adds one header node per PdoItem of the TxPdo under parent, then that item's value
        /// leaves keyed "_0" to "_3": name, bit size, bit offset and type. The header key comes
        /// from the bit offset, so an item at offset 16 gets "_16". The local flag sets the
        /// navigation target for every node: the local alias device safety parameters when true,
        /// the exported TwinSAFE group definition when false.
        /// </summary>
        void AppendTxPdo(IListItem parent, TxPdo txPdo, AliasDevice device, bool local)
        {
            foreach (PdoItem item in txPdo.Children)
            {
                ListItemLeaf pdoItem = new ListItemLeaf(
                     parent, 
                     "_" + item.BitOffs.ToString(), 
                     item.Name, 
                     false, 
                     null,
                     "TxPdo item",
                     local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                     device);
                this.Add(pdoItem);

                ListItemLeaf pdoItemName = new ListItemLeaf(
                     pdoItem, 
                     "_0", 
                     "Name", 
                     true, 
                     item.Name,
                     "Name of the TxPdo item",
                     local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                     device);
                this.Add(pdoItemName);

                ListItemLeaf pdoItemSize = new ListItemLeaf(
                     pdoItem,
                     "_1",
                     "Bit Size",
                     true,
                     item.BitSize,
                     "Bit Size of the TxPdo item",
                     local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                     device);
                this.Add(pdoItemSize);

                ListItemLeaf pdoItemOffset = new ListItemLeaf(
                     pdoItem,
                     "_2",
                     "Bit Offset",
                     true,
                     item.BitOffs,
                     "Bit Offset of the TxPdo item",
                     local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                     device);
                this.Add(pdoItemOffset);

                ListItemLeaf pdoItemType = new ListItemLeaf(
                     pdoItem,
                     "_3",
                     "Type",
                     true,
                     item.Type,
                     "Type of the TxPdo item",
                     local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                     device);
                this.Add(pdoItemType);

                // The map info leaf "_4" exists only for local devices, so an exported item has
                // four value leaves and a local one has five.
                if (local)
                {
                    ListItemLeaf pdoItemMapInfo = new ListItemLeaf(
                          pdoItem,
                          "_4",
                          "Map info data",
                          true,
                          item.MapInfoData,
                          "Map info data of the TxPdo item",
                          local ? NavigateToType.AliasDeviceSafetyParameterLocal : NavigateToType.ExportedTSGDefinition,
                          device);
                    this.Add(pdoItemMapInfo);
                }
            }
        }

        /// <summary>
        /// Searches every TwinSAFE group of the export in order and returns the first alias device
        /// whose AliasName equals the given device's Name. A match in an earlier group wins over
        /// later groups, and the result is null when no group holds the name.
        /// </summary>
        FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.AliasDevice GetLocalAliasDeviceOfExportTSGDefinition(TwinCATExport exp, SafetyAliasDevice aliasDevice)
        {
            foreach (var grp in exp.ApplicationConfiguration.TwinSafeGroups)
            {
                foreach (var device in grp.AliasDevices)
                {
                    if (device.AliasName == aliasDevice.Name)
                    {
                        return device;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same name match as the export-wide search, but limited to one group's alias devices;
        /// returns null when nothing matches.
        /// </summary>
        FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.AliasDevice GetAliasDeviceOfExportTSGDefinition(TwinSafeGroup grp, SafetyAliasDevice aliasDevice)
        {
            foreach (var device in grp.AliasDevices)
            {
                if (device.AliasName == aliasDevice.Name)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the group whose OrderId equals the application's GroupOrderId, taking the first
        /// match in enumeration order, or null when there is none.
        /// </summary>
        TwinSafeGroup GetGroupOfSafetyApplication(TwinSafeGroups grps, SafetyApplication safetyApplication)
        {
            foreach (var grp in grps)
            {
                if (grp.OrderId == safetyApplication.GroupOrderId)
                {
                    return grp;
                }
            }

            return null;
        }

        

        void AppendHWDeviceMappingsTree(IListItem parent)
{
    // Root of the mapping section; every node this method adds hangs below it.
    ListItemLeaf pm = new ListItemLeaf(parent, "_PM", "Physical Devices", false, null, "Collection of all physical device mappings");
    this.Add(pm);

    // Use multi-setting if available
    if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null &&
        mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null &&
        mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
    {
        // in case of multi-setting, the mapping of alias devices is done in the multi-setting tab
        ListItemLeaf ms = new ListItemLeaf(pm, "_0", "Handled by Multi Settings functionality", false, null, "The mappings to Physical Devices are configured in Multi Settings");
        // With multi-setting data present, the section holds only this placeholder under "_0", and
        // the early return skips both the target system mapping and the per-group alias device
        // mappings.
        this.Add(ms);
        return;
    }

    // general HW device tree node
    ListItemLeaf ts = new ListItemLeaf(pm, "_0", "Target System", false, null, "Information for the configured Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
    this.Add(ts);

    // An object id above zero counts as mapped and is shown as a tree path; zero or a negative id
    // shows the text "not mapped" under the same "_1" key.
    if (mTargetSystemConfigHSafetyPLC.TargetSystemObjectId > 0)
    {
        ListItemLeaf tsSource = new ListItemLeaf(ts, "_1", "Physical Device", true, GetTreeItemPath(mTargetSystemConfigHSafetyPLC.TargetSystemObjectId), "Safe Address of the Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
        this.Add(tsSource);
    }
    else
    {
        ListItemLeaf tsSource = new ListItemLeaf(ts, "_1", "Physical Device", true, "not mapped", "Safe Address of the Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
        this.Add(tsSource);
    }

    // node for the Safety Alias Devices
    ListItemLeaf ads = new ListItemLeaf(pm, "_2", "Safety Alias Devices", false, null, "Information of all Safety Alias Devices");
    this.Add(ads);

    // nodes for TwinSAFE Groups
    List<SafetyApplication> safetyApps = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();
    // The stored process image is fetched once and passed to every group, so all groups resolve
    // their manual links against the same image.
    var pi = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
    foreach (SafetyApplication app in safetyApps)
    {
        // Each TwinSAFE group node is keyed by its application Id and titled with the model name
        // the application language reports for it.
        ListItemLeaf grp = new ListItemLeaf(ads, "_" + app.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(app), false, null, "Address information by TwinSAFE Groups");
        this.Add(grp);
        AppendTwinSAFEGroupPhysicalMappings(pi, grp, app);
    }
}

        /// <summary>
        /// For one TwinSAFE group, looks up its folder node and adds a node per safety alias device
        /// and then per standard alias device, both directly under parent and keyed by "_" plus
        /// SdsId. Each device node gets the leaves describing where it is linked in the process
        /// image or tree.
        /// </summary>
        void AppendTwinSAFEGroupPhysicalMappings(TargetSystemProcessImage pi, IListItem parent, SafetyApplication safetyApplication)
        {
            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);
            List<SafetyAliasDevice> aliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode);

            foreach (SafetyAliasDevice safetyAliasDevice in aliasDevices)
            {
                ListItemLeaf grp = new ListItemLeaf(parent, "_" + safetyAliasDevice.SdsId.ToString(), safetyAliasDevice.Name, false, null, "Information for Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                this.Add(grp);

                // Manual linking asks the process image for input and output links separately;
                // each direction that has at least one path adds a leaf showing only its first
                // path, keyed "_i" or "_o" plus SdsId.
                if (safetyAliasDevice.LinkingMode == LinkingModeEnum.Manual)
                {
                    // manual linking
                    var foundMapping = false;
                    List<String> path;
                    pi.GetLinkedToPaths(safetyAliasDevice, IoDirection.In, out path);
                    if (path != null && path.Count > 0)
                    {
                        ListItemLeaf ios = new ListItemLeaf(grp, "_i" + safetyAliasDevice.SdsId.ToString(), "Physical Device In", true, path[0], "Physical Device mapping of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                        this.Add(ios);
                        foundMapping = true;
                    }
                    pi.GetLinkedToPaths(safetyAliasDevice, IoDirection.Out, out path);
                    if (path != null && path.Count > 0)
                    {
                        ListItemLeaf ios = new ListItemLeaf(grp, "_o" + safetyAliasDevice.SdsId.ToString(), "Physical Device Out", true, path[0], "Physical Device mapping of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                        this.Add(ios);
                        foundMapping = true;
                    }
                    // When neither direction returned a path, a single "_io" leaf reading "not
                    // mapped" is added instead, so every manually linked device shows at least one
                    // mapping leaf.
                    if (!foundMapping)
                    {
                        ListItemLeaf ios = new ListItemLeaf(grp, "_io" + safetyAliasDevice.SdsId.ToString(), "Physical Device", true, "not mapped", "Physical Device mapping of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                        this.Add(ios);
                    }
                }
                else if (safetyAliasDevice.ObjectId != 0)
                {
                    ListItemLeaf ios = new ListItemLeaf(grp, "_io" + safetyAliasDevice.SdsId.ToString(), "Physical Device", true, GetTreeItemPath((int)safetyAliasDevice.ObjectId), "Physical Device mapping of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                    this.Add(ios);
                }
                else
                {
                    ListItemLeaf ios = new ListItemLeaf(grp, "_io" + safetyAliasDevice.SdsId.ToString(), "Physical Device", true, "not mapped", "Physical Device mapping of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                    this.Add(ios);
                }

            }

            // Standard alias devices follow the safety ones under the same parent; their leaf text
            // comes from GetStandardVariableLinkedTo rather than a tree path.
            List<StandardAliasDevice> standAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(safetyFolderNode);

            foreach (StandardAliasDevice safetyStandardAliasDevice in standAliasDevices)
            {
                ListItemLeaf grp = new ListItemLeaf(parent, "_" + safetyStandardAliasDevice.SdsId.ToString(), safetyStandardAliasDevice.Name, false, null, "Information for Standard Alias Device", NavigateToType.AliasDeviceLinking, safetyStandardAliasDevice);
                this.Add(grp);

                ListItemLeaf ios = new ListItemLeaf(grp, "_io" + safetyStandardAliasDevice.SdsId.ToString(), "Linked to", true, GetStandardVariableLinkedTo(pi, safetyStandardAliasDevice), "Mapping of single Standard Alias Device", NavigateToType.AliasDeviceLinking, safetyStandardAliasDevice);
                this.Add(ios);
            }
        }

        /// <summary>
        /// Returns the display text for what a standard alias device is linked to, or "not mapped"
        /// when there is nothing to show. Only a device with exactly one IO is resolved: with IOs
        /// null, empty or two entries, the method returns "not mapped" without querying the image.
        /// </summary>
        string GetStandardVariableLinkedTo(TargetSystemProcessImage imageHelper, StandardAliasDevice standardAliasDevice)
        {
            var mapping = "not mapped";

            if (imageHelper == null)
            {
                return mapping;
            }

            if (standardAliasDevice.IOs == null || standardAliasDevice.IOs.Count != 1)
            {
                return mapping;
            }

            List<string> paths;
            // The boolean result decides whether the returned paths are used at all; on false the
            // text stays "not mapped".
            var result = imageHelper.GetLinkedToPaths(standardAliasDevice.IOs[0], out paths);

            if (result)
            {
                mapping = this.GetLinkedToText(paths);
            }

            // GetLinkedToText returns an empty string for no usable paths, which is turned back
            // into "not mapped" here so the leaf never shows blank text.
            if (mapping == string.Empty)
            {
                mapping = "not mapped";
            }

            return mapping;
        }

        /// <summary>
        /// Turns a list of linked-to paths into one display string. Null or empty gives an empty
        /// string, a single entry is returned unchanged, and a list whose entries are all blank
        /// gives an empty string. One non-blank entry among several is returned whole.
        /// </summary>
        string GetLinkedToText(List<string> linkedToPaths)
        {
            if (linkedToPaths == null || linkedToPaths.Count == 0)
            {
                return string.Empty;
            }

            if (linkedToPaths.Count == 1)
            {
                return linkedToPaths[0];
            }

            // The filter is a lazy query, so each Count() call below runs it again over the list.
            var pathIsFilled = linkedToPaths.Where(p => !string.IsNullOrWhiteSpace(p));

            if (pathIsFilled.Count() == 0)
            {
                return string.Empty;
            }

            if (pathIsFilled.Count() == 1)
            {
                return pathIsFilled.First();
            }


            // With two or more non-blank entries, each path is split on '^' and tab and only its
            // last segment is kept, joined by ", ". For example ["A^B^C", "", "D\tE"] has three
            // entries, two of them non-blank; the loop takes "C", skips the empty entry and adds
            // "E", giving "C, E".
            var displayText = new StringBuilder();
            var firstAdded = false;
            foreach (var path in linkedToPaths)
            {
                var split = path.Split(new char[] { '^', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                // An entry that splits into no segments, such as an empty string, is skipped
                // without adding a separator.
                if (split.Length == 0)
                {
                    continue;
                }

                // The flag puts the separator only between appended segments, so the text never
                // starts or ends with ", ".
                if (firstAdded)
                {
                    displayText.Append(", ");
                }

                displayText.Append(split.Last());
                firstAdded = true;
            }

            return displayText.ToString();
        }

        /// <summary>
        /// Adds the address section: the target system safe address and, per TwinSAFE group, the
        /// safe address of each safety alias device. Like the mapping section, it collapses to one
        /// placeholder node when multi-setting data is present.
        /// </summary>
        void AppendHWAddressesTree(IListItem parent)
        {
            // node for complete address tree
            ListItemLeaf addresses = new ListItemLeaf(parent, "_A", "Addresses", false, null, "Collection of all address information");
            this.Add(addresses);

            if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null &&
                mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null &&
                mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
            {
                // in case of multi-setting, the address is not available here
                ListItemLeaf ms = new ListItemLeaf(addresses, "_M", "Handled by Multi Settings functionality", false, null, "The addresses are configured in Multi Settings");
                // The early return leaves the section with only this "_M" child, so no target
                // system or group addresses are listed.
                this.Add(ms);
                return;
            }

            // node for Target System
            ListItemLeaf ts = new ListItemLeaf(addresses, "_T", "Target System", false, null, "Information for the configured Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            this.Add(ts);

            // The target system's FSoE address is stored as the value of the "Safe Address" leaf.
            ListItemLeaf tssrc = new ListItemLeaf(ts, "_A", "Safe Address", true, mTargetSystemConfigHSafetyPLC.FsoeAddress, "Safe Address of the Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            this.Add(tssrc);

            // node for the Safety Alias Devices
            ListItemLeaf ads = new ListItemLeaf(addresses, "_S", "Safety Alias Devices", false, null, "Information of all Safety Alias Devices");
            this.Add(ads);

            // nodes for TwinSAFE Groups
            List<SafetyApplication> safetyApps = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();

            // Groups are keyed by application Id under the "_S" node, mirroring the mapping
            // section but under a different parent.
            foreach (SafetyApplication app in safetyApps)
            {
                ListItemLeaf grp = new ListItemLeaf(ads, "_" + app.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(app), false, null, "Address information by TwinSAFE Groups");
                this.Add(grp);
                AppendTwinSAFEGroupAddresses(grp, app);
            }
        }

        /// <summary>
        /// Adds the info-data section: the target system's map settings, its local alias devices,
        /// and per TwinSAFE group the general, alias device and logic map settings. Unlike the
        /// mapping and address sections, this one has no multi-setting check, so it is built in
        /// full either way.
        /// </summary>
        void AppendHWInfoDataTree(IListItem parent)
        {
            // node for complete info data tree
            ListItemLeaf infoData = new ListItemLeaf(parent, "_I", "Info Data", false, null, "Collection of all info data configuration information");
            this.Add(infoData);

            // node for Target System
            ListItemLeaf ts = new ListItemLeaf(infoData, "_T", "Target System", false, null, "Information for the configured Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            this.Add(ts);

            // properties
            ListItemLeaf mapSerial = new ListItemLeaf(ts, "_0", "Map Serial Number", true, mTargetSystemConfigHSafetyPLC.MapSerialNumber, "Map Serial Number of Target System to process image", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            this.Add(mapSerial);
            ListItemLeaf mapCrcP = new ListItemLeaf(ts, "_1", "Map Project CRC", true, mTargetSystemConfigHSafetyPLC.MapProjectCrc, "Map current Project CRC to process image", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            this.Add(mapCrcP);

            // node for local Alias Devices
            if (mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices != null &&
                mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices.Count > 0)
            {
                ListItemLeaf lads = new ListItemLeaf(ts, "_L", "Local Alias Devices", false, null, "Local Alias Devices");
                this.Add(lads);
                foreach (SafetyAliasDevice alias in mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices)
                {
                    ListItemLeaf ad = new ListItemLeaf(lads, "_" + alias.SdsId.ToString(), alias.Name, false, null, "Local Alias Device", NavigateToType.AliasDeviceLinking, alias);
                    this.Add(ad);

                    ListItemLeaf adName = new ListItemLeaf(ad, "_0", "Name", true, alias.Name, "Name of Local Alias Device", NavigateToType.AliasDeviceLinking, alias);
                    this.Add(adName);

                    // The map leaves of a local device navigate to the connection view, while its
                    // header and name navigate to the linking view.
                    ListItemLeaf adMapIn = new ListItemLeaf(ad, "_1", "Map Inputs", true, alias.MapInputs, "Map Inputs", NavigateToType.AliasDeviceConnection, alias);
                    this.Add(adMapIn);

                    ListItemLeaf adMapOut = new ListItemLeaf(ad, "_2", "Map Outputs", true, alias.MapOutputs, "Map Outputs", NavigateToType.AliasDeviceConnection, alias);
                    this.Add(adMapOut);

                    // The "_3" incremental download leaf is added only for devices of type
                    // EsiFsoeAliasDevice whose TwinSAFE logic reports support for safe user
                    // parameters in FRAM. Other local devices have just name and map leaves.
                    var targetSystemAliasDevice = alias as EsiFsoeAliasDevice;
                    if (targetSystemAliasDevice != null)
                    {
                        if (targetSystemAliasDevice.TwinSAFELogic.IsSupportedSafeUserParamInFRAM)
                        {
                            // special handling for Lifetime incremental download feature
                            ListItemLeaf adIdlDownloadEnabled = new ListItemLeaf(ad, "_3", "Incremental download enabled", true, alias.IncrementalDownloadEnabled, "Incremental download enabled", NavigateToType.AliasDeviceSafetyParameterLocal, targetSystemAliasDevice);
                            this.Add(adIdlDownloadEnabled);
                        }
                    }
                }
            }

            // node for TwinSAFE Groups
            ListItemLeaf tsgs = new ListItemLeaf(infoData, "_G", "TwinSAFE Groups", false, null, "All TwinSAFE Groups");
            this.Add(tsgs);
            // Each group node receives three children in a fixed order: General, Safety Alias
            // Devices, Logic. Their keys "_gi", "_ai" and "_li" plus the application Id keep them
            // distinct from one another.
            List<SafetyApplication> safetyApps = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();

            foreach (SafetyApplication app in safetyApps)
            {
                ListItemLeaf grp = new ListItemLeaf(tsgs, "_" + app.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(app), false, null, "Information for TwinSAFE Group");
                this.Add(grp);
                AppendTwinSAFEGroupInfoDataInfo(grp, app);
                AppendTwinSAFEGroupADsInfoDataInfo(grp, app);
                AppendTwinSAFEGroupLogicInfoDataInfo(grp, app);
            }
        }

        /// <summary>
        /// Adds a Logic node for the application and, below it, one node per network and one per
        /// function block. Each function block carries Map State and Map Diag leaves keyed "_0" and
        /// "_1", and every node navigates to its network or function block.
        /// </summary>
        void AppendTwinSAFEGroupLogicInfoDataInfo(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf logic = new ListItemLeaf(parent, "_li" + safetyApplication.Id.ToString(), "Logic", false, null, "Information for the Logic part of the safety application");
            this.Add(logic);

            foreach (var network in safetyApplication.Networks)
            {
                ListItemLeaf fb = new ListItemLeaf(logic, "_" + network.Id.ToString(), network.NetworkName, false, null, "Information for the network", NavigateToType.Network, network);
                this.Add(fb);

                foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock functionBlock in network.FunctionBlocks)
                {
                    ListItemLeaf processFunction = new ListItemLeaf(fb, "_" + functionBlock.Id.ToString(), functionBlock.InstanceName, false, null, "Name of the Function Block", NavigateToType.FunctionBlock, functionBlock);
                    this.Add(processFunction);

                    ListItemLeaf mapState = new ListItemLeaf(processFunction, "_0", "Map State", true, functionBlock.MapState, "Map state information of the network to process image", NavigateToType.FunctionBlock, functionBlock);
                    this.Add(mapState);

                    ListItemLeaf mapDiag = new ListItemLeaf(processFunction, "_1", "Map Diag", true, functionBlock.MapDiag, "Map diagnosis information of the network to process image", NavigateToType.FunctionBlock, functionBlock);
                    this.Add(mapDiag);
                }
            }
        }

        /// <summary>
        /// Lists the application's safety alias devices, found through its folder node, with their
        /// Map State, Map Diag, Map Inputs and Map Outputs values. All of these navigate to the
        /// alias device connection view.
        /// </summary>
        void AppendTwinSAFEGroupADsInfoDataInfo(IListItem parent, SafetyApplication safetyApplication)
        {
            // node for the Safety Alias Devices
            ListItemLeaf ads = new ListItemLeaf(parent, "_ai" + safetyApplication.Id.ToString(), "Safety Alias Devices", false, null, "Information of all Safety Alias Devices");
            this.Add(ads);

            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);
            List<SafetyAliasDevice> aliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode);

            foreach (SafetyAliasDevice safetyAliasDevice in aliasDevices)
            {
                ListItemLeaf grp = new ListItemLeaf(ads, "_" + safetyAliasDevice.SdsId.ToString(), safetyAliasDevice.Name, false, null, "Information for Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                this.Add(grp);

                ListItemLeaf mapState = new ListItemLeaf(grp, "_0", "Map State", true, safetyAliasDevice.MapState, "Map state information to process image", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                this.Add(mapState);

                ListItemLeaf mapDiag = new ListItemLeaf(grp, "_1", "Map Diag", true, safetyAliasDevice.MapDiag, "Map diagnosis information to process image", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                this.Add(mapDiag);

                ListItemLeaf mapInputs = new ListItemLeaf(grp, "_2", "Map Inputs", true, safetyAliasDevice.MapInputs, "Map input information to process image", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                this.Add(mapInputs);

                ListItemLeaf mapOutputs = new ListItemLeaf(grp, "_3", "Map Outputs", true, safetyAliasDevice.MapOutputs, "Map output information to process image", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                this.Add(mapOutputs);
            }
        }



        /// <summary>
        /// Adds the group-level General node with the application's own Map State and Map Diag
        /// values, both navigating to the safety application.
        /// </summary>
        void AppendTwinSAFEGroupInfoDataInfo(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf tsg = new ListItemLeaf(parent, "_gi" + safetyApplication.Id.ToString(), "General", false, null, "All info data information on TwinSAFE Group level", NavigateToType.SafetyApplication, safetyApplication);
            this.Add(tsg);

            ListItemLeaf mapState = new ListItemLeaf(tsg, "_0", "Map State", true, safetyApplication.MapState, "Map State information to process image", NavigateToType.SafetyApplication, safetyApplication);
            this.Add(mapState);

            ListItemLeaf mapDiag = new ListItemLeaf(tsg, "_1", "Map Diag", true, safetyApplication.MapDiag, "Map Diagnosis information to process image", NavigateToType.SafetyApplication, safetyApplication);
            this.Add(mapDiag);
        }

        /// <summary>
        /// For each safety alias device of the application, adds a node keyed by SdsId with one
        /// "Safe Address" value leaf. This method does not add its own header node; the caller's
        /// group node serves as parent.
        /// </summary>
        void AppendTwinSAFEGroupAddresses(IListItem parent, SafetyApplication safetyApplication)
        {
            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);
            List<SafetyAliasDevice> aliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode);

            foreach (SafetyAliasDevice safetyAliasDevice in aliasDevices)
            {
                ListItemLeaf grp = new ListItemLeaf(parent, "_" + safetyAliasDevice.SdsId.ToString(), safetyAliasDevice.Name, false, null, "Information for Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                this.Add(grp);

                // The leaf reuses the device node's key "_" plus SdsId, but sits one level lower
                // as that node's only child.
                ListItemLeaf saddr = new ListItemLeaf(grp, "_" + safetyAliasDevice.SdsId.ToString(), "Safe Address", true, safetyAliasDevice.SafeAddress, "Address information of single Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
                this.Add(saddr);
            }
        }

        /// <summary>
        /// Adds the global variables section: one node per global variable list, one per variable,
        /// and under each variable its name, comment, and source and target usage nodes. The usage
        /// details are filled in by AppendGVLUsageInfo.
        /// </summary>
        void AppendSWGlobalVariables(IListItem parent)
        {
            // node for Global Variables
            ListItemLeaf gvls = new ListItemLeaf(parent, "_V", "Global Variables", false, null, "Software specific information of Global Variables (no specified hardware mappings)");
            this.Add(gvls);

            foreach (GlobalVariableList gvl in mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists)
            {
                // all global variables are listed
                ListItemLeaf gvarr = new ListItemLeaf(gvls, "_" + gvl.Id.ToString(), gvl.VariableContainerName, false, null, "Variables for specific Global Variable List", NavigateToType.GVL, gvl);
                this.Add(gvarr);

                // The list is enumerated directly, so each GlobalVariable it yields becomes one
                // variable node keyed by its Id.
                foreach (GlobalVariable globalVariable in gvl)
                {
                    ListItemLeaf gvar = new ListItemLeaf(gvarr, "_" + globalVariable.Id.ToString(), globalVariable.Name, false, null, "Single variable", NavigateToType.GVLVariable, globalVariable);
                    this.Add(gvar);

                    ListItemLeaf gvarName = new ListItemLeaf(gvar, "_N", "Name", true, globalVariable.Name, "Name of variable", NavigateToType.GVLVariable, globalVariable);
                    this.Add(gvarName);

                    // add comment of the variable
                    ListItemLeaf gvarComment = new ListItemLeaf(gvar, "_C", "Comment", true, globalVariable.Comment, "Comment of the variable", NavigateToType.GVLVariable, globalVariable);
                    this.Add(gvarComment);

                    ListItemLeaf gvarS = new ListItemLeaf(gvar, "_S", "Source Usages", false, null, "Source Usages of variable", NavigateToType.GVLVariable, globalVariable);
                    this.Add(gvarS);

                    // The counter gives each usage a zero-based index within its own list; the
                    // postfix increment passes 0 for the first usage, then 1, and so on.
                    int cntr = 0;
                    foreach (GlobalVariableUsage usage in globalVariable.SourceUsages)
                    {
                        AppendGVLUsageInfo(gvarS, globalVariable, usage, cntr++, "Source", false);
                    }

                    ListItemLeaf gvarT = new ListItemLeaf(gvar, "_T", "Target Usages", false, null, "Target Usages of variable", NavigateToType.GVLVariable, globalVariable);
                    this.Add(gvarT);

                    // The counter is reset before the target usages so their indexes also start at
                    // 0, independent of how many source usages there were.
                    cntr = 0;
                    foreach (GlobalVariableUsage usage in globalVariable.TargetUsages)
                    {
                        AppendGVLUsageInfo(gvarT, globalVariable, usage, cntr++, "Target", false);
                    }
                }
            }
        }
    }
}
