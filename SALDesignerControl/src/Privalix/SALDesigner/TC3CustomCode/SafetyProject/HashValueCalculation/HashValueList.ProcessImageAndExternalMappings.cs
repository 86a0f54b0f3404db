/*
 * Builds part of a flat, observable list of tree items that feeds hash value generation. Each
 * ListItemLeaf gets a parent item and a short key such as "_N" and is then passed to Add, so the
 * tree exists only through parent references and the order of Add calls. The code here adds
 * software and hardware sections: variables mapped to alias devices, and a process image tree read
 * from a TwinCAT export object. Most methods read the shared fields mSafetyProjectNode and
 * mTargetSystemConfigHSafetyPLC. In every method shown, a node is added before its children are
 * appended, and sibling order follows the loops over the project and export data. Smaller helpers
 * look up manual links, safety parameter texts and tree item paths.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice;
using TargetSystemProcessImage = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemProcessImage;
using SafetyAliasDevice = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Class that represents a list containing all items for the hash value generation
    /// </summary>
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        #region Private functions

        /// <summary>
        /// Gets a multi setting alias device manual link
        /// </summary>
        private string GetMultiSettingsAliasDeviceManualLinks(TargetSystemProcessImage pi, MsProjectData pData, AliasDevice ad, IoDirection direction)
        {
            // Get processimage item
            if (pi == null)
            {
                // With no process image there is nothing to search, so the caller gets an empty
                // string instead of an exception.
                return string.Empty;
            }

            // Check links
            List<string> manualLinks = new List<string>();

            // Linked-to paths
            if (ad is SafetyAliasDevice)
            {
                // Safety alias devices are searched by device and IO direction; any other alias
                // device is searched by its first IO only, and direction is not used.
                pi.GetLinkedToPaths(ad, direction, out manualLinks);
            }
            else
            {
                // Non safety alias devices always have only one IO in the IO list
                pi.GetLinkedToPaths(ad.IOs[0], out manualLinks);
            }

            // Add info to result
            if (manualLinks != null && manualLinks.Count > 0)
            {
                // Only the first linked-to path is returned. If a device has two manual links, the
                // second one never reaches the caller.
                return manualLinks[0];
            }

            // A null or empty link list gives the same empty result as a missing process image, so
            // callers cannot tell these cases apart.
            return string.Empty;
        }

        /// <summary>
        /// Returns a pair of (display name, value text) for one safety parameter. Which collection
        /// is searched depends on the runtime type of the alias device. The local flag only matters
        /// for ESI FSoE devices, where it selects internal parameters instead of user parameters.
        /// ProfiSafe devices match on paramName alone and ignore index, subindex, bit size and bit
        /// offset.
        /// </summary>
        private Tuple<string, string> GetSafetyParameterDisplayNameAndValue(SafetyAliasDevice safetyAliasDevice, string paramName, int idx, int subIdx, int bitSize, int bitOffset, bool local = false)
        {
            // Esi parameter alias device
            if (safetyAliasDevice is EsiFsoeAliasDevice && local)
            {
                // Internal parameters
                foreach (Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem item in (safetyAliasDevice as EsiFsoeAliasDevice).InternalSafetyUserParameters)
                {
                    // A parameter matches only if all four of index, subindex, bit size and bit
                    // offset are equal. A parameter with the right index but a different bit
                    // offset is skipped.
                    if (item.Index == idx && item.SubIndex == subIdx && item.BitSize == bitSize && item.BitOffs == bitOffset)
                    {
                        // The name is the index as four hex digits and the subindex as two, then
                        // the display name. For example, idx 32768 and subIdx 1 give "8000:01 "
                        // followed by the name.
                        return Tuple.Create(idx.ToString("X4") + ":" + subIdx.ToString("X2") + " " + item.DisplayName, item.GetDataString());
                    }
                }
            }
            else if (safetyAliasDevice is EsiFsoeAliasDevice)
            {
                // Non-local ESI FSoE devices are searched in their safety user parameters, with
                // the same four-field match as the internal ones.
                foreach (Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem item in (safetyAliasDevice as EsiFsoeAliasDevice).SafetyUserParameters)
                {
                    if (item.Index == idx && item.SubIndex == subIdx && item.BitSize == bitSize && item.BitOffs == bitOffset)
                    {
                        return Tuple.Create(idx.ToString("X4") + ":" + subIdx.ToString("X2") + " " + item.DisplayName, item.GetDataString());
                    }
                }
            }
            // Profisafe parameter alias device
            else if (safetyAliasDevice is ProfiSafeAliasDevice)
            {
                // For ProfiSafe, the F-parameter collection is searched by name.
                ProfiSafeFParameters fParameters = (safetyAliasDevice as ProfiSafeAliasDevice).FParameters;
                if (fParameters == null)
                {
                    // A missing F-parameter collection returns the requested name with a null
                    // value. This differs from "not found", which falls through and returns two
                    // empty strings.
                    return Tuple.Create(paramName, (string)null);
                }
                foreach (ProfiSafeFParameter p in fParameters)
                {
                    if (p.Name == paramName)
                    {
                        // The first parameter with a matching name wins; later parameters with the
                        // same name are never read.
                        return Tuple.Create(paramName, p.GetDataString());
                    }
                }
            }
            // Legacy parameter alias device
            else if (safetyAliasDevice is LegacyKlFsoeAliasDevice)
            {
                // Legacy devices use the same four-field match as ESI devices.
                foreach (LegacyKlFsoeAliasDeviceParameter item in (safetyAliasDevice as LegacyKlFsoeAliasDevice).SafeParameters)
                {
                    if (item.Index == idx && item.SubIndex == subIdx && item.BitSize == bitSize && item.BitOffs == bitOffset)
                    {
                        // The hex index prefix is built as in the ESI branches, but the item's
                        // Name is used instead of a DisplayName.
                        return Tuple.Create(idx.ToString("X4") + ":" + subIdx.ToString("X2") + " " + item.Name, item.GetDataString());
                    }
                }
            }
            // Reached when no parameter matches, when ProfiSafe finds no parameter with that name,
            // or when the device is none of the three known types; both parts are then empty.
            return Tuple.Create(string.Empty, string.Empty);
        }

        /// <summary>
        /// Resolves an object id to its tree path name through the system manager hierarchy. Any
        /// exception from the lookup is swallowed, and the id itself is used instead.
        /// </summary>
        private string GetTreeItemPath(int objectId)
        {
            // The lookup always goes through the project node held by this list.
            SafetyProjectNode safetyProjectNode = mSafetyProjectNode;
            TCatSysManagerLib.ITcSmTreeItem item = null;
            // Every exception from getting the hierarchy or from the lookup leaves item null, so a
            // failed lookup and an unknown id give the same fallback.
            try
            {
                item = safetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, objectId);
            }
            catch { }
            if (item == null)
            {
                // Fallback is the id as decimal text. For example, an unresolved id 42 yields
                // "42".
                return objectId.ToString();
            }
            return item.PathName;
        }

        /// <summary>
        /// Adds the software section in a fixed order: general info, global variables, then a "_T"
        /// node that holds all TwinSAFE groups.
        /// </summary>
        private void AppendSW(IListItem parent)
        {
            AppendSWGeneral(parent);
            AppendSWGlobalVariables(parent);
            // Create sub node for safety applications
            ListItemLeaf node = new ListItemLeaf(parent, "_T", "TwinSAFE Groups", false, null, "All TwinSAFE Groups");
            // The groups node is added before AppendTwinSAFEGroups runs, so it comes before its
            // children in the list.
            Add(node);
            AppendTwinSAFEGroups(node);
        }

        /// <summary>
        /// Adds the five hardware subtrees in a fixed order. Reordering these calls reorders the
        /// items in the list.
        /// </summary>
        private void AppendHW(IListItem parent)
        {
            AppendHWAddressesTree(parent);
            AppendHWDeviceMappingsTree(parent);
            AppendHWInfoDataTree(parent);
            AppendHWMappingsTree(parent);
            AppendHWProcessImageTree(parent);
        }

        /// <summary>
        /// Groups the external mappings of global and local variables under one "_EM" node, with
        /// globals first.
        /// </summary>
        private void AppendHWMappingsTree(IListItem parent)
        {
            // Append safety project general info
            ListItemLeaf node = new ListItemLeaf(parent, "_EM", "External Mappings", false, null, "Information about mappings of variables (local and global) to Alias Devices");
            // The node is added before either helper runs, so both the global and local subtrees
            // are attached below it.
            Add(node);
            AppendSWGlobalVariablesExternalMappings(node);
            AppendSWLocalVariablesExternalMappings(node);
        }

        /// <summary>
        /// Adds a "_L" node with one "_0" groups node below it, then one node per safety
        /// application. Only variables mapped to alias devices are listed under each application.
        /// </summary>
        private void AppendSWLocalVariablesExternalMappings(IListItem parent)
        {
            ListItemLeaf local_vars = new ListItemLeaf(parent, "_L", "Local Variable Lists", false, null, "All Local Variable Lists");
            Add(local_vars);

            // Separate qualifier definitions from rest of the lists
            ListItemLeaf list = new ListItemLeaf(local_vars, "_0", "TwinSAFE Groups", false, null, "All TwinSAFE Groups");
            Add(list);
            // Every model known to the application language is included, whether or not it has
            // mapped variables.
            List<SafetyApplication> ALLanguageApps = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();

            // Always add lists to tree node because if not the multi settings variables in hash value will not match with the non multi setting variables
            foreach (SafetyApplication app in ALLanguageApps)
            {
                // Application nodes are keyed by application Id. For example, Id 3 gives the key
                // "_3".
                ListItemLeaf node = new ListItemLeaf(list, "_" + app.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(app),
                    false, null, "Local variable list for specific safety application", NavigateToType.SafetyApplication, app);
                Add(node);
                AppendTwinSAFEGroupLocalVarsExternalMappings(node, app);
            }
        }

        /// <summary>
        /// Adds a node only for local variables with at least one alias device IO usage. Variables
        /// without such a usage leave no trace under the application node.
        /// </summary>
        private void AppendTwinSAFEGroupLocalVarsExternalMappings(IListItem parent, SafetyApplication safetyApplication)
        {
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variable in safetyApplication.Variables)
            {
                if (LocalVariableHasExternalMapping(variable))
                {
                    // Variable nodes are keyed by variable Id, so two variables with the same name
                    // still get distinct keys.
                    ListItemLeaf varNode = new ListItemLeaf(parent, "_" + variable.Id.ToString(), variable.Name, false, null, "Local variable",
                    NavigateToType.SafetyApplicationVariable, variable);
                    Add(varNode);
                    AppendTwinSAFEGroupLogicVariableExternalMapping(varNode, safetyApplication, variable);
                }
            }
        }

        /// <summary>
        /// Each mapped variable gets four children: "_N" name, "_C" comment, "_S" source usages and
        /// "_T" target usages. The usage lists contain every usage, not only the alias device ones.
        /// </summary>
        private void AppendTwinSAFEGroupLogicVariableExternalMapping(IListItem parent, SafetyApplication safetyApplication, FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variable)
        {
            // Name
            ListItemLeaf nameNode = new ListItemLeaf(parent, "_N", "Name", true, variable.Name, "Name of the variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(nameNode);

            // Comment
            ListItemLeaf commentNode = new ListItemLeaf(parent, "_C", "Comment", true, variable.Comment, "Comment of the variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(commentNode);

            // Source Usages
            ListItemLeaf sourceUsages = new ListItemLeaf(parent, "_S", "Source Usages", false, null, "Source usages of the variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(sourceUsages);
            // Usages are numbered by their position, starting at 0, and that number is passed on
            // to AppendVariableUsageInfo.
            int i = 0;
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage varUsage in variable.SourceUsages.Usages)
            {
                AppendVariableUsageInfo(sourceUsages, variable, varUsage, i, safetyApplication, "Source", true);
                i++;
            }

            // Target Usages
            ListItemLeaf targetUsages = new ListItemLeaf(parent, "_T", "Target Usages", false, null, "Target usages of the variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(targetUsages);
            // The counter restarts for target usages. Two source usages and one target usage are
            // numbered 0, 1 and 0.
            i = 0;
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage varUsage in variable.TargetUsages.Usages)
            {
                AppendVariableUsageInfo(targetUsages, variable, varUsage, i, safetyApplication, "Target", true);
                i++;
            }
        }

        /// <summary>
        /// Returns true at the first AliasDeviceIoUsage found, checking source usages before target
        /// usages. A variable with no usages at all returns false.
        /// </summary>
        private bool LocalVariableHasExternalMapping(FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variable)
        {
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage varUsage in variable.SourceUsages.Usages)
            {
                if (varUsage is AliasDeviceIoUsage)
                    return true;
            }
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage varUsage in variable.TargetUsages.Usages)
            {
                if (varUsage is AliasDeviceIoUsage)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a "_G" node and one node per global variable list. A list node is added even when
        /// none of its variables has an external mapping, so empty lists still appear.
        /// </summary>
        private void AppendSWGlobalVariablesExternalMappings(IListItem parent)
        {
            ListItemLeaf node = new ListItemLeaf(parent, "_G", "Global Variables", false, null, "All Global Variable Lists");
            Add(node);
            foreach (GlobalVariableList varList in mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists)
            {
                // List nodes are keyed by list Id and named after the list's variable container.
                ListItemLeaf varListNode = new ListItemLeaf(node, "_" + varList.Id.ToString(), varList.VariableContainerName, false, null,
                    "Global Variable List", NavigateToType.GVL, varList);
                Add(varListNode);
                foreach (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable variable in varList)
                {
                    // Only export global variables which have an external mapping to an Alias Device
                    if (GlobalVariableHasExternalMapping(variable))
                    {
                        // Global variable nodes use the same child layout as local ones: "_N",
                        // "_C", "_S" and "_T".
                        ListItemLeaf varNode = new ListItemLeaf(varListNode, "_" + variable.Id.ToString(), variable.Name, false, null, "Global Variable",
                        NavigateToType.GVLVariable, variable);
                        Add(varNode);
                        // Name
                        ListItemLeaf nameNode = new ListItemLeaf(varNode, "_N", "Name", true, variable.Name, "Name of the variable", NavigateToType.GVLVariable, variable);
                        Add(nameNode);

                        // Comment
                        ListItemLeaf commentNode = new ListItemLeaf(varNode, "_C", "Comment", true, variable.Comment, "Comment of the variable", NavigateToType.GVLVariable, variable);
                        Add(commentNode);

                        // Source Usages
                        ListItemLeaf sourceUsages = new ListItemLeaf(varNode, "_S", "Source Usages", false, null, "Source usages of the variable", NavigateToType.GVLVariable, variable);
                        Add(sourceUsages);
                        // Source usages are numbered from 0 in list order, and every usage is
                        // included, not only alias device ones.
                        int i = 0;
                        foreach (GlobalVariableUsage varUsage in variable.SourceUsages)
                        {
                            AppendGVLUsageInfo(sourceUsages, variable, varUsage, i, "Source", true);
                            i++;
                        }

                        // Target Usages
                        ListItemLeaf targetUsages = new ListItemLeaf(varNode, "_T", "Target Usages", false, null, "Target usages of the variable", NavigateToType.GVLVariable, variable);
                        Add(targetUsages);
                        // Target usages get their own numbering, which starts again at 0.
                        i = 0;
                        foreach (GlobalVariableUsage varUsage in variable.TargetUsages)
                        {
                            AppendGVLUsageInfo(targetUsages, variable, varUsage, i, "Target", true);
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The global counterpart of LocalVariableHasExternalMapping. It looks for
        /// GlobalVariableAliasDeviceIoUsage and returns false when both usage lists have none.
        /// </summary>
        private bool GlobalVariableHasExternalMapping(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable variable)
        {
            foreach (GlobalVariableUsage varUsage in variable.SourceUsages)
            {
                if (varUsage is GlobalVariableAliasDeviceIoUsage)
                    return true;
            }
            foreach (GlobalVariableUsage varUsage in variable.TargetUsages)
            {
                if (varUsage is GlobalVariableAliasDeviceIoUsage)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lists the sub elements of one process image PDO item. Each gets a node keyed by its
        /// position, with name ("_0"), bit size ("_1") and bit offset ("_2") children. Deeper
        /// levels are handled by AppendHWProcessImageSubItemSubitems.
        /// </summary>
        private void AppendHWProcessImageSubitems(IListItem parent, TargetSystemProcessImagePdoItem item)
        {
            // The counter is incremented right after the node is added, so keys are zero-based
            // positions: "_0", "_1" and so on.
            int i = 0;
            foreach (TargetSystemProcessImagePdoSubItem subItem in item.SubElements)
            {
                ListItemLeaf node = new ListItemLeaf(parent, "_" + i.ToString(), subItem.Name, false, null, "Item of the process image");
                Add(node);
                i++;

                // Name
                ListItemLeaf nameNode = new ListItemLeaf(node, "_0", "Name", true, subItem.Name, "Name of the process image item");
                Add(nameNode);

                // Bit Size
                ListItemLeaf bitSizeNode = new ListItemLeaf(node, "_1", "Bit Size", true, subItem.BitSize, "Bit size of the process image item");
                Add(bitSizeNode);

                // Bit Offset
                ListItemLeaf bitOffsetNode = new ListItemLeaf(node, "_2", "Bit Offset", true, subItem.BitOffs, "Bit offset of the process image item");
                Add(bitOffsetNode);

                // Subitems
                if (subItem.SubElements != null && subItem.SubElements.Count > 0)
                {
                    AppendHWProcessImageSubItemSubitems(node, subItem);
                }
            }
        }

        /// <summary>
        /// Same layout as AppendHWProcessImageSubitems, but for sub items. It calls itself for each
        /// nested level until an item's SubElements is null or empty.
        /// </summary>
        private void AppendHWProcessImageSubItemSubitems(IListItem parent, TargetSystemProcessImagePdoSubItem item)
        {
            int i = 0;
            foreach (TargetSystemProcessImagePdoSubItem subItem in item.SubElements)
            {
                ListItemLeaf node = new ListItemLeaf(parent, "_" + i.ToString(), subItem.Name, false, null, "Item of the process image");
                Add(node);
                i++;

                // Name
                ListItemLeaf nameNode = new ListItemLeaf(node, "_0", "Name", true, subItem.Name, "Name of the process image item");
                Add(nameNode);

                // Bit Size
                ListItemLeaf bitSizeNode = new ListItemLeaf(node, "_1", "Bit Size", true, subItem.BitSize, "Bit size of the process image item");
                Add(bitSizeNode);

                // Bit Offset
                ListItemLeaf bitOffsetNode = new ListItemLeaf(node, "_2", "Bit Offset", true, subItem.BitOffs, "Bit offset of the process image item");
                Add(bitOffsetNode);

                // Subitems
                if (subItem.SubElements != null && subItem.SubElements.Count > 0)
                {
                    // Nested sub items are attached to the current node, next to its Name, Bit
                    // Size and Bit Offset children.
                    AppendHWProcessImageSubItemSubitems(node, subItem);
                }
            }
        }

        /// <summary>
        /// Adds the external process image of the target system from the export. If the export has
        /// no target system process image, nothing is added.
        /// </summary>
        private void AppendHWProcessImageTargetSystem(IListItem parent, TwinCATExport exp)
        {
            if (exp.TargetSystemProcessImage == null)
            {
                return;
            }
            // Target system process image
            // -> Order according to TwinCAT export tool
            foreach (TargetSystemProcessImagePdo pdo in exp.TargetSystemProcessImage.Pdos.OrderBy(elem => elem.OrderId).ToList())
            {
                // PDOs are sorted by OrderId and keyed by it, not by position. OrderIds 5 and 2
                // give "_2" first, then "_5".
                ListItemLeaf node = new ListItemLeaf(parent, "_" + pdo.OrderId.ToString(), pdo.Name, false, null, "Item of the process image");
                Add(node);
                int i = 0;
                // Items inside a PDO are keyed by position and get no value nodes of their own;
                // only their sub elements carry name and bit data.
                foreach (TargetSystemProcessImagePdoItem item in pdo.Children)
                {
                    ListItemLeaf node2 = new ListItemLeaf(node, "_" + i.ToString(), item.Name, false, null, "Item of the process image");
                    Add(node2);
                    i++;

                    // Subitems
                    if (item.SubElements != null && item.SubElements.Count > 0)
                    {
                        // Items without sub elements remain as bare named nodes.
                        AppendHWProcessImageSubitems(node2, item);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the process image subtree from a fresh TwinCAT export object. If any step throws,
        /// the exception is passed on to the caller.
        /// </summary>
        private void AppendHWProcessImageTree(IListItem parent)
        {
            // A new exporter is created on every call, so the export reflects the project as it is
            // when this method runs.
            Tc3XmlExporter exporter = new Tc3XmlExporter();

            try
            {
                // The export is read before any node is added. If this call throws, the list is
                // left unchanged. An exception later on leaves the nodes added so far in place.
                TwinCATExport exp = exporter.GetTwinCATExportObject(mSafetyProjectNode, false);

                // Append process image information
                ListItemLeaf node = new ListItemLeaf(parent, "_PI", "ProcessImages", false, null, "Information about the process images of all hardware components");
                // All process image data is placed under one "_PI" node below the given parent.
                Add(node);

                // Targetsystem
                ListItemLeaf ps = new ListItemLeaf(node, "_0", "Target System", false, null, "Information about the process images of the target system", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
                // The target system node "_0" holds "_1" External and, when local alias devices
                // exist, "_2" Internal.
                Add(ps);

                // External IO targetsystem
                ListItemLeaf psExternal = new ListItemLeaf(ps, "_1", "External", false, null, "Information about the external process images of the target system");
                Add(psExternal);
                // External data comes from the export's own process image, ordered by OrderId.
                AppendHWProcessImageTargetSystem(psExternal, exp);

                // Internal IO targetsystem
                // -> Order according to local alias devices in project list
                // -> !!! Internal IOs are only exported via the full export, not via the synch tool export !!!
                if (mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices != null && mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices.Count > 0)
                {
                    // Local alias devices
                    ListItemLeaf psInternal = new ListItemLeaf(ps, "_2", "Internal", false, null, "Information about the internal process images of the target system");
                    // The Internal node is created only when at least one local safety alias
                    // device exists.
                    Add(psInternal);
                    foreach (var localAliasDevice in mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices)
                    {
                        // Get process image alias device
                        FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.AliasDevice expAliasDevice =
                         GetLocalAliasDeviceOfExportTSGDefinition(exp, localAliasDevice);

                        // Local alias devices are listed in project order and keyed by SdsId. A
                        // device without a match in the export still gets a node, but without PDO
                        // children.
                        ListItemLeaf psInternalLocal = new ListItemLeaf(psInternal, "_" + localAliasDevice.SdsId.ToString(), localAliasDevice.Name, false, null,
                        "Information of a specific Alias Device", NavigateToType.AliasDeviceProcessImageLocal, localAliasDevice);
                        Add(psInternalLocal);
                        if (expAliasDevice != null)
                        {
                            // TxPdo
                            ListItemLeaf txPdoRoot = new ListItemLeaf(psInternalLocal, "_1", "TxPdo", false, null, "TxPdo of the Alias Device",
                                NavigateToType.AliasDeviceProcessImageLocal, localAliasDevice);
                            // Local devices put TxPdo under "_1" and RxPdo under "_2". External
                            // devices further down use "_0" and "_1".
                            Add(txPdoRoot);
                            foreach (var txPdo in expAliasDevice.TxPdos)
                            {
                                // The last argument true marks the device as local, which affects
                                // navigation targets and extra data in the PDO helpers.
                                AppendTxPdo(txPdoRoot, txPdo, localAliasDevice, true);
                            }

                            // RxPdo
                            ListItemLeaf rxPdoRoot = new ListItemLeaf(psInternalLocal, "_2", "RxPdo", false, null, "RxPdo of the Alias Device",
                                NavigateToType.AliasDeviceProcessImageLocal, localAliasDevice);
                            Add(rxPdoRoot);
                            foreach (var rxPdo in expAliasDevice.RxPdos)
                            {
                                AppendRxPdo(rxPdoRoot, rxPdo, localAliasDevice, true);
                            }
                        }
                    }
                }

                // Add all safety projects
                ListItemLeaf psTG = new ListItemLeaf(node, "_G", "TwinSAFEGroups", false, null, "Information of all TwinSAFE groups");
                Add(psTG);
                // Group nodes follow the order of the application language models, not the order
                // of groups in the export.
                var qualApps = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();
                var twinSafeGroupList = exp.ApplicationConfiguration.TwinSafeGroups;
                foreach (SafetyApplication safetyApplication in qualApps)
                {
                    // A safety application without a matching group in the export is skipped
                    // entirely, including its alias devices.
                    var expTsg = GetGroupOfSafetyApplication(twinSafeGroupList, safetyApplication);
                    if (expTsg != null)
                    {
                        ListItemLeaf psTGApp = new ListItemLeaf(psTG, "_" + safetyApplication.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(safetyApplication),
                        false, null, "Information of a specific TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
                        Add(psTGApp);

                        // External alias devices of TwinSAFE group
                        var folderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);
                        // External alias devices are taken from the folder node of the
                        // application, so each group lists only the devices in its own folder.
                        foreach (var externalAliasDevice in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(folderNode))
                        {
                            FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.AliasDevice expAliasDevice =
                                 GetAliasDeviceOfExportTSGDefinition(expTsg, externalAliasDevice);
                            ListItemLeaf psA = new ListItemLeaf(psTGApp, "_" + externalAliasDevice.SdsId.ToString(), externalAliasDevice.Name, false, null,
                            "Information of a specific Alias Device", NavigateToType.AliasDeviceProcessImage, externalAliasDevice);
                            Add(psA);
                            if (expAliasDevice != null)
                            {
                                // TxPdo
                                ListItemLeaf psPdoA = new ListItemLeaf(psA, "_0", "TxPdo", false, null, "TxPdo of the Alias Device",
                                NavigateToType.AliasDeviceProcessImage, externalAliasDevice);
                                // For external devices, TxPdo is "_0" and RxPdo is "_1", and PDO
                                // items navigate to the non-local process image.
                                Add(psPdoA);
                                foreach (var txPdo in expAliasDevice.TxPdos)
                                {
                                    // Passing false leaves out local-only data such as map info in
                                    // the PDO item helpers.
                                    AppendTxPdo(psPdoA, txPdo, externalAliasDevice, false);
                                }

                                // RxPdo
                                ListItemLeaf psPdoA2 = new ListItemLeaf(psA, "_1", "RxPdo", false, null, "RxPdo of the Alias Device",
                                NavigateToType.AliasDeviceProcessImage, externalAliasDevice);
                                Add(psPdoA2);
                                foreach (var rxPdo in expAliasDevice.RxPdos)
                                {
                                    AppendRxPdo(psPdoA2, rxPdo, externalAliasDevice, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown with "throw;", which keeps the original stack trace
                // for the caller.
                throw;
            }
        }

        /// <summary>
        /// Adds one node per RxPdo item, keyed by bit offset rather than position. For example,
        /// BitOffs 16 gives "_16". Each item gets Name, Bit Size, Bit Offset and Type children
        /// ("_0" to "_3"). The local flag picks the navigation target.
        /// </summary>
        private void AppendRxPdo(IListItem parent, FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.RxPdo rxPdo, AliasDevice device, bool local)
        {
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.PdoItem pdoItem in rxPdo.Children)
            {
                // Because keys come from bit offsets, two items at the same offset in one PDO
                // would get the same key.
                ListItemLeaf psPdoA2PdoItem = new ListItemLeaf(parent, "_" + pdoItem.BitOffs.ToString(), pdoItem.Name, false, null, "RxPdo item",
                    local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                Add(psPdoA2PdoItem);
                {
                    // name
                    ListItemLeaf psPdoA2PdoItemIdxSi = new ListItemLeaf(psPdoA2PdoItem, "_0", "Name", true, pdoItem.Name, "Name of the RxPdo item",
                    local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                    Add(psPdoA2PdoItemIdxSi);

                    // bitsize
                    ListItemLeaf psPdoA2PdoItemBitSize = new ListItemLeaf(psPdoA2PdoItem, "_1", "Bit Size", true, pdoItem.BitSize, "Bit Size of the RxPdo item",
                    local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                    Add(psPdoA2PdoItemBitSize);

                    // bitoffset
                    ListItemLeaf psPdoA2PdoItemBitOffset = new ListItemLeaf(psPdoA2PdoItem, "_2", "Bit Offset", true, pdoItem.BitOffs, "Bit Offset of the RxPdo item",
                    local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                    Add(psPdoA2PdoItemBitOffset);

                    // type
                    ListItemLeaf psPdoA2PdoItemType = new ListItemLeaf(psPdoA2PdoItem, "_3", "Type", true, pdoItem.Type, "Type of the RxPdo item",
                    local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                    Add(psPdoA2PdoItemType);

                    // info data
                    if (local)
                    {
                        // Map info data, keyed "_4", is added only for local alias devices.
                        // External devices get four value nodes per item.
                        ListItemLeaf psPdoA2PdoMapInfo = new ListItemLeaf(psPdoA2PdoItem, "_4", "Map info data", true, pdoItem.MapInfoData, "Map info data of the RxPdo item",
                            local ? NavigateToType.AliasDeviceProcessImageLocal : NavigateToType.AliasDeviceProcessImage, device);
                        Add(psPdoA2PdoMapInfo);
                    }
                }
            }
        }
        #endregion
    }
}
