/*
 * Builds part of the hash value tree by creating ListItemLeaf rows and adding them to this
 * observable collection, each row linked to the parent row it was created with. Control passes
 * downward: AppendTwinSAFEGroups creates a row per safety application model and hands it to
 * AppendTwinSAFEGroup, which fills in general, alias device and logic sections; the logic section
 * lists variables and their source and target usages. Every method reads the shared fields
 * mTargetSystemConfigHSafetyPLC and mSafetyProjectNode, so both must be set before any Append
 * call. A parent row is always added before its children, so the collection's insertion order
 * matches a depth-first walk of the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.CustomizeGroups;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    using System.Collections.ObjectModel;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
    using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.CustomizeGroups;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// This list is used to visualize the hash value items.
    /// </summary>
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        #region GVL Variables

        /// <summary>
        /// Adds at most one row for a single global variable usage, labelled with desc and the
        /// 1-based position; for example index 0 with desc "Source" gives the code "_0" and the
        /// label "Source 1". Alias device usages produce a row whether or not external is set.
        /// Function block port and group port usages produce nothing when external is true, and any
        /// other usage type produces nothing at all.
        /// </summary>
        private void AppendGVLUsageInfo(IListItem parent, GlobalVariable variable, GlobalVariableUsage usage, int index, string desc, bool external = false)
        {
            if (usage is GlobalVariableAliasDeviceIoUsage)
            {
                if (external == false)
                {
                    // The non-external alias device case does not resolve the usage and shows the
                    // fixed text "Alias Device IO".
                    ListItemLeaf items = new ListItemLeaf(parent, "_" + index.ToString(), desc + " " + (index + 1).ToString(), true, "Alias Device IO", "Variable connected to Alias Device", NavigateToType.GVLVariable, variable);
                    Add(items);
                }
                else
                {
                    // The external case resolves the usage to its concrete IO object so the row
                    // can show "AliasDeviceName.BaseName" for any of the four known IO types.
                    GlobalVariableAliasDeviceIoUsage resolved = usage as GlobalVariableAliasDeviceIoUsage;
                    AliasDeviceIoUsageResolver usageResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
                    object ret = usageResolver.Resolve(resolved);
                    string name = string.Empty;
                    if (ret is EsiFsoeAliasDeviceIO)
                    {
                        name = ((EsiFsoeAliasDeviceIO)ret).AliasDevice.Name + "." + ((EsiFsoeAliasDeviceIO)ret).BaseName;
                    }
                    else if (ret is CustomSafetyAliasDeviceIO)
                    {
                        name = ((CustomSafetyAliasDeviceIO)ret).AliasDevice.Name + "." + ((CustomSafetyAliasDeviceIO)ret).BaseName;
                    }
                    else if (ret is LegacyKlFsoeAliasDeviceIO)
                    {
                        name = ((LegacyKlFsoeAliasDeviceIO)ret).AliasDevice.Name + "." + ((LegacyKlFsoeAliasDeviceIO)ret).BaseName;
                    }
                    else if (ret is StandardAliasDeviceIO)
                    {
                        name = ((StandardAliasDeviceIO)ret).AliasDevice.Name + "." + ((StandardAliasDeviceIO)ret).BaseName;
                    }
                    else if (ret == null)
                    {
                        name = "not existing anymore";
                    }

                    ListItemLeaf items = new ListItemLeaf(parent, "_" + index.ToString(), desc + " " + (index + 1).ToString(), true, name, "Variable connected to Alias Device", NavigateToType.GVLVariable, variable);
                    Add(items);
                }
            }
            else if (usage is GlobalVariableFbPortUsage)
            {
                if (external == false)
                {
                    // The resolved port is shown as application.network.instance.port for an
                    // InPort or an OutPort; for any other result the text stays empty and the row
                    // reads just " (FB Port)".
                    GlobalVariableFbPortUsage resolved = usage as GlobalVariableFbPortUsage;
                    FbPortUsageResolver fbUsageResolver = new FbPortUsageResolver(mSafetyProjectNode);
                    FunctionBlockPort res;
                    res = fbUsageResolver.Resolve(resolved);
                    string ret = string.Empty;
                    if (res is InPort)
                    {
                        string safetyApplicationName = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(((InPort)res).FunctionBlockBase.Network.SafetyApplication);  // This location can be wrong, an fb used in a shared network can never be located correctly
                        ret = safetyApplicationName + "." + ((InPort)res).FunctionBlockBase.Network.Name + "." + ((InPort)res).FunctionBlockBase.InstanceName + "." + ((InPort)res).Name;
                    }
                    else if (res is OutPort)
                    {
                        string safetyApplicationName = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(((OutPort)res).FunctionBlockBase.Network.SafetyApplication);  // This location can be wrong, an fb used in a shared network can never be located correctly
                        ret = safetyApplicationName + "." + ((OutPort)res).FunctionBlockBase.Network.Name + "." + ((OutPort)res).FunctionBlockBase.InstanceName + "." + ((OutPort)res).Name;
                    }

                    ListItemLeaf items = new ListItemLeaf(parent, "_" + index.ToString(), desc + " " + (index + 1).ToString(), true, ret + " (FB Port)", "Variable connected to Function Block", NavigateToType.FunctionBlockPort, res);
                    Add(items);
                }
            }
            else if (usage is GlobalVariableGroupPortUsage)
            {
                if (external == false)
                {
                    GlobalVariableGroupPortUsage resolved = usage as GlobalVariableGroupPortUsage;
                    GroupPortUsageResolver groupUsageResolver = new GroupPortUsageResolver(mSafetyProjectNode);
                    TwinSAFEGroupAliasPort res;
                    res = groupUsageResolver.Resolve(resolved);
                    // The cast to TwinSAFEGroupAliasPortBase reaches the SafetyApplication the
                    // port belongs to, so the text becomes "ApplicationName.PortName".
                    string safetyApplicationName = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(((TwinSAFEGroupAliasPortBase)res).SafetyApplication);
                    string ret = safetyApplicationName + "." + res.Name;

                    ListItemLeaf items = new ListItemLeaf(parent, "_" + index.ToString(), desc + " " + (index + 1).ToString(), true, ret + " (Group Port)", "Variable connected to Group Port", NavigateToType.GroupPort, res);
                    Add(items);
                }
            }
        }

        #endregion GVL Variables

        #region Software

        /// <summary>
        /// Builds the "General" branch: group count, backup and restore counts and flags, one
        /// subtree per backup and restore slave, then the library references.
        /// </summary>
        private void AppendSWGeneral(IListItem parent)
        {
            ListItemLeaf root = new ListItemLeaf(parent, "_G", "General", false, null, "General information of the software");
            Add(root);
            List<SafetyApplication> allModels = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();
            // The count comes from GetAllModels, the same list AppendTwinSAFEGroups walks, so it
            // equals the number of group rows built there.
            ListItemLeaf groups = new ListItemLeaf(root, "_0", "Number of TwinSAFE Groups", true, allModels.Count, "Number of TwinSAFE Groups within the project");
            Add(groups);

            // Backup and restore
            if (mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList != null && mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count >= 0)
            {
                // Since Count >= 0 holds for any list, this row appears whenever the list exists
                // and shows 0 when it is empty.
                ListItemLeaf backupRestoreDevcices = new ListItemLeaf(root, "_11", "Number of Slaves for Backup and Restore", true, mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count, "Number of slaves chosen for backup and restore", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
                Add(backupRestoreDevcices);
            }

            // EL6910
            ListItemLeaf items;
            items = new ListItemLeaf(root, "_1", "Number of Slaves needed for Backup and Restore", true, mTargetSystemConfigHSafetyPLC.Needed, "Number of slaves needed for backup and restore", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            Add(items);
            // The row shows true only when user administration restore is requested and Activated
            // is also set; either flag alone gives false.
            bool value = false;
            if (mTargetSystemConfigHSafetyPLC.RestoreUserAdministration && mTargetSystemConfigHSafetyPLC.Activated)
            {
                value = true;
            }
            items = new ListItemLeaf(root, "_2", "Restore of User Management Active", true, value, "User management restored during restore process", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
            Add(items);

            // Backup and restore
            if (mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList != null && mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList.Count > 0)
            {
                ListItemLeaf backupRestoreParent = new ListItemLeaf(root, "_2.1", "Backup and Restore", false, null, "Backup and restore settings of this project");
                Add(backupRestoreParent);

                // loopIndex only advances for entries whose device is found, so the slave codes
                // stay consecutive; entries A (found), B (not found), C (found) give "_1" and
                // "_2".
                int loopIndex = 0;
                foreach (SafetyAliasDeviceBackupRestoreObject obj in mTargetSystemConfigHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList)
                {
                    // Matches the alias device by SdsId; if several share the id, FirstOrDefault
                    // takes the first, and an entry with no match is skipped.
                    SafetyAliasDevice safetyAliasDevice = mTargetSystemConfigHSafetyPLC.SafetyAliasDevices.FirstOrDefault<SafetyAliasDevice>(a => a.SdsId == obj.SdsId);

                    if (safetyAliasDevice != null)
                    {
                        // The label combines the device name with the caption of its group node,
                        // so devices with the same name in different groups can be told apart.
                        ListItemLeaf backupRestoreSlave = new ListItemLeaf(backupRestoreParent, "_" + (loopIndex + 1).ToString(), safetyAliasDevice.Name + " (" + safetyAliasDevice.GroupNode.Caption + ")", false, null, "Connection used for Backup and Restore");
                        Add(backupRestoreSlave);
                        ListItemLeaf backupRestoreEntry = new ListItemLeaf(backupRestoreSlave, "_1", "Store project CRC in Slave", true, obj.StoreProjectCrcInSlave, "Connection supports the transfer of the Project CRC within the safe user parameter set");
                        Add(backupRestoreEntry);
                        backupRestoreEntry = new ListItemLeaf(backupRestoreSlave, "_2", "Store Slave Project CRC in Master", true, obj.StoreSlaveProjectCrcInMaster, "Connection supports the storing of the Project CRC of another TwinSAFE logic device");
                        Add(backupRestoreEntry);
                        backupRestoreEntry = new ListItemLeaf(backupRestoreSlave, "_3", "Store Master Project CRC in Slave", true, obj.StoreMasterProjectCrcInSlave, "The FSoE master can transfer its  Project CRC within the safe user parameter set");
                        Add(backupRestoreEntry);
                        backupRestoreEntry = new ListItemLeaf(backupRestoreSlave, "_4", "Read Project CRC from Master", true, obj.ReadProjectCrcFromMaster, "Can read the Project CRC from the FSoE master");
                        Add(backupRestoreEntry);
                        loopIndex++;
                    }
                }
            }

            //Library references
            if (mSafetyProjectNode.SafetyReferenceContainerNode != null && mSafetyProjectNode.SafetyReferenceContainerNode.FirstChild != null)
            {
                ListItemLeaf referencesParent = new ListItemLeaf(root, "_3", "References", false, null, "References used by the project");
                Add(referencesParent);

                int loopIndex = 0;
                foreach (SafetyReferenceNode node in mSafetyProjectNode.SafetyReferenceContainerNode.EnumReferences())
                {
                    // The caption is read through the HierarchyNode cast; labels are numbered from
                    // 1, for example "Library 1" with the code "_1".
                    ListItemLeaf reference = new ListItemLeaf(referencesParent, "_" + (loopIndex + 1).ToString(), "Library " + (loopIndex + 1).ToString(), true, ((Microsoft.VisualStudio.Project.HierarchyNode)node).Caption, "Reference used by the project");
                    Add(reference);
                    loopIndex++;
                }
            }
        }
        #endregion Software

        #region TwinSAFE Groups

        /// <summary>
        /// Adds one row per model, with a code built from the model Id and a label from
        /// GetModelName, and then fills in that model's details beneath it.
        /// </summary>
        private void AppendTwinSAFEGroups(IListItem parent)
        {
            IList<SafetyApplication> allModels = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetAllModels();

            foreach (SafetyApplication model in allModels)
            {
                ListItemLeaf node = new ListItemLeaf(parent, "_" + model.Id.ToString(), mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(model), false, null, "Information of a specific TwinSAFE Group", NavigateToType.SafetyApplication, model);
                Add(node);

                AppendTwinSAFEGroup(node, model);
            }
        }

        #endregion TwinSAFE Groups

        #region TwinSAFE Group

        /// <summary>
        /// The three sections are appended in this order, and since rows go into a flat collection,
        /// this call order is the order in which they appear.
        /// </summary>
        private void AppendTwinSAFEGroup(IListItem parent, SafetyApplication safetyApplication)
        {
            AppendTwinSAFEGroupGeneral(parent, safetyApplication);
            AppendTwinSAFEGroupAliasDevices(parent, safetyApplication);
            AppendTwinSAFEGroupLogic(parent, safetyApplication);
        }
        /// <summary>
        /// The Logic row becomes the parent of the general, variables and networks sections; the
        /// general part currently adds no rows.
        /// </summary>
        private void AppendTwinSAFEGroupLogic(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf root = new ListItemLeaf(parent, "_L", "Logic", false, null, "Information for the Logic part of the safety application", NavigateToType.SafetyApplication, safetyApplication);
            Add(root);

            AppendTwinSAFEGroupLogicGeneral(root, safetyApplication);
            AppendTwinSAFEGroupLogicVariables(root, safetyApplication);
            AppendTwinSAFEGroupLogicNetworks(root, safetyApplication);
        }

        /// <summary>
        /// Append node containing customizing settings with activating, deactivating and password handling
        /// </summary>
        /// <param name="parent">Id to append the node to</param>
        /// <param name="safetyApplication">SafetyApplication which as to be checked for customizing</param>
        private void AppendTwinSAFEGroupCustomizing(IListItem parent, SafetyApplication safetyApplication)
        {
            // The as cast yields null for any target system that is not an EL6910 configuration,
            // and in that case no customizing row is added.
            TargetSystemConfigEL6910 slave = mTargetSystemConfigHSafetyPLC as TargetSystemConfigEL6910;

            // Check for customized groups
            if (slave != null && slave.CustomizedGroups.Count > 0)
            {
                // Do not add node if not necessary
                if (safetyApplication.PassificationAllowed || safetyApplication.PermamentDeactivationAllowed || safetyApplication.TemporaryDeactivationAllowed)
                {
                    // Show multi setting info only and don't read by safe environment out
                    if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
                    {
                        ListItemLeaf customizedParent = new ListItemLeaf(parent, "_C", "Customizing Settings", true, "handled by Multi Settings", "Customizing settings handled by Multi Settings");
                        Add(customizedParent);
                    }
                    else
                    {
                        // Read by safe environment out
                        int id;
                        string safetyApplicationStateString;
                        // A group with no entry in CustomizedGroups is treated as state 0.
                        if (!slave.CustomizedGroups.TryGetValue(safetyApplication.Id, out id))
                        {
                            id = 0;
                        }
                        // CustomizingState maps a state number to display text; if no text is
                        // found, the row shows the number itself, so an unknown id 5 appears as
                        // "5".
                        CustomizingState.TryGetValue(id, out safetyApplicationStateString);

                        ListItemLeaf customizedParent = new ListItemLeaf(parent, "_C", "Customizing Settings", true, !string.IsNullOrEmpty(safetyApplicationStateString) ? safetyApplicationStateString : id.ToString(), "Last customizing executed within the editor");
                        Add(customizedParent);
                    }
                }
            }
        }

        /// <summary>
        /// The body is empty, so this call adds no rows.
        /// </summary>
        private void AppendTwinSAFEGroupLogicGeneral(IListItem parent, SafetyApplication safetyApplication)
        {
        }

        /// <summary>
        /// Adds the "Variables" row and then one subtree per local variable, each with a code built
        /// from the variable Id.
        /// </summary>
        private void AppendTwinSAFEGroupLogicVariables(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf root = new ListItemLeaf(parent, "_V", "Variables", false, null, "Local variables of the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(root);
            ReadOnlyLinkedElementCollection<Variable> variables = safetyApplication.Variables;
            foreach (Variable variable in variables)
            {
                ListItemLeaf variableParent = new ListItemLeaf(root, "_" + variable.Id.ToString(), variable.Name, false, null, "Variable of the TwinSAFE Group", NavigateToType.SafetyApplicationVariable, variable);
                Add(variableParent);
                AppendTwinSAFEGroupLogicVariable(variableParent, safetyApplication, variable);
            }
        }

        /// <summary>
        /// Adds Name and Comment rows, then "Source Usages" and "Target Usages" parents, each with
        /// one child per usage added through AppendVariableUsageInfo.
        /// </summary>
        private void AppendTwinSAFEGroupLogicVariable(IListItem parent, SafetyApplication safetyApplication, Variable variable)
        {
            ListItemLeaf name = new ListItemLeaf(parent, "_N", "Name", true, variable.Name, "Name of the local variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(name);

            ListItemLeaf comment = new ListItemLeaf(parent, "_C", "Comment", true, variable.Comment, "Comment of the variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(comment);

            ListItemLeaf source = new ListItemLeaf(parent, "_S", "Source Usages", false, null, "Source usages of the local variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(source);

            int counter = 0;
            foreach (VariableUsage varUsage in variable.SourceUsages.Usages)
            {
                AppendVariableUsageInfo(source, variable, varUsage, counter, safetyApplication, "Source", false);

                counter++;
            }

            ListItemLeaf target = new ListItemLeaf(parent, "_T", "Target Usages", false, null, "Target usages of the local variable", NavigateToType.SafetyApplicationVariable, variable);
            Add(target);

            // The counter is reset so the target usages are numbered from 1, independently of how
            // many source usages came before.
            counter = 0;
            foreach (VariableUsage varUsage in variable.TargetUsages.Usages)
            {
                AppendVariableUsageInfo(target, variable, varUsage, counter, safetyApplication, "Target", false);

                counter++;
            }
        }

        #endregion TwinSAFE Group
    }
}
