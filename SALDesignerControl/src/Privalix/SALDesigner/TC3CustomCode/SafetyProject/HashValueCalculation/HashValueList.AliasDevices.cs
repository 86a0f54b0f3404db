/*
 * Builds the list items for one TwinSAFE group by adding ListItemLeaf entries to this collection:
 * its general settings, its alias devices, the general data of its function blocks and their
 * output ports. Each item is created with a parent item and a short key such as "_0", and each
 * parent is added before its children, so the collection holds the tree in depth-first order.
 * Where the saved Multi Settings configuration is taken to cover a value, the item shows the text
 * "handled by Multi Settings" and is passed false in the flag that value items otherwise get as
 * true. Only the first ProjectDataList entry is consulted for this. The methods share state
 * through mSafetyProjectNode (alias device directory, Multi Settings handler) and
 * mTargetSystemConfigHSafetyPLC (group name and folder node lookup).
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        #region helper functions
        /// <summary>
        /// Reports whether the saved Multi Settings configuration handles the setting called name
        /// on the given port. It walks ProjectDataList[0] only: first the application with
        /// safetyApplication.Id, then the function block with fb.Id, then each parameter whose
        /// PortId equals port.Id. A named entry counts only when it matches name and the port kind
        /// fits. ReplacementValue and ReplacementValueGroupNotInRun need an OutPort, and
        /// MaxDeviation needs an InPort. Example: asking "ReplacementValue" for an OutPort whose
        /// matching entry is named "ReplacementValue" returns true.
        /// </summary>
        private bool PortHandledByMS(SafetyApplication safetyApplication, Network nw, FunctionBlockBase fb, FunctionBlockPort port, string name)
        {
            // return false if not MS usage was detected
            if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved == null) return false;

            // Stays false; every positive outcome returns directly from inside the loops.
            bool lRet = false;

            // Checks each level down to Applications, so a saved configuration with no project
            // data or no applications yields false instead of throwing.
            if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && 
                    mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null &&
                    mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count != 0 &&
                    mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList[0].Applications != null)
            {                
                // we always use only the first configuration entry
                foreach (MsSafetyApplication msApplication in mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList[0].Applications)
                {
                    // Matching is by id at every level; if several entries share an id, all of
                    // them are searched, and the first qualifying parameter ends the search.
                    if (msApplication.ApplicationId == safetyApplication.Id)
                    {
                        foreach (MsFunctionblock msFB in msApplication.Fbs)
                        {
                            if (msFB.FbId == fb.Id)
                            {
                                // Several parameters may share one port id; each is checked in
                                // turn until one qualifies.
                                foreach (MsFbParameter msPara in msFB.Parameters)
                                {
                                    if (msPara.PortId == port.Id)
                                    {
                                        // Comparing with name keeps a query for one setting from
                                        // being answered by an entry for another. Asked for
                                        // "ReplacementValueGroupNotInRun", an entry named
                                        // "ReplacementValue" skips this branch and the next two
                                        // and reaches the ParameterPort test.
                                        if (msPara.Name == "ReplacementValue" && name == msPara.Name)
                                        {
                                            if (port is OutPort)
                                            {
                                                return true;
                                            }                 
                                            // A ReplacementValue entry on a port that is not an
                                            // OutPort does not count; continue moves on to the
                                            // port's next parameter.
                                            continue;
                                        }
                                        else if (msPara.Name == "ReplacementValueGroupNotInRun" && name == msPara.Name)
                                        {
                                            // Same rule for the group-not-in-run replacement
                                            // value: it counts only on an OutPort.
                                            if (port is OutPort)
                                            {
                                                return true;
                                            }
                                            continue;
                                        }
                                        else if (msPara.Name == "MaxDeviation" && name == msPara.Name)
                                        {
                                            // MaxDeviation is the one named setting that counts on
                                            // an input port.
                                            if (port is InPort)
                                            {
                                                return true;
                                            }
                                            continue;
                                        }
                                        else if (port is ParameterPort)
                                        {
                                            // Reached by any entry on this port that did not
                                            // qualify in the named branches, including a named
                                            // entry asked about under a different name. For a
                                            // ParameterPort, such an entry alone marks the port as
                                            // handled.
                                            return true;
                                        }
                                        else continue;
                                    }
                                }
                            }
                        }
                    }
                } 
            }
                // No qualifying entry was found anywhere in the first configuration entry.
                return lRet;
        }
        #endregion
        #region Network
        /// <summary>
        /// Adds the node for one output port of a function block and its children: connection
        /// state, replacement value, group-not-in-run failsafe value, assigned variable, data type
        /// and comment, followed by the wired-links items. The two failsafe values are checked
        /// against Multi Settings separately, so one can show its value while the other shows the
        /// Multi Settings text.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBSpecificOutPort(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, OutPort port)
        {
            // Keyed by the port's ObjectIndex, so ports of the same block get distinct keys under
            // the block's node; like other header nodes it has a false flag and no value.
            ListItemLeaf listItemPort = new ListItemLeaf(parent, "_" + port.ObjectIndex.ToString(), port.PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
            Add(listItemPort);

            // Child keys are fixed positions under the port node and do not shift when an optional
            // item is left out.
            ListItemLeaf listItemPortCon = new ListItemLeaf(listItemPort, "_0", "Port Connected", true, port.IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
            Add(listItemPortCon);

            ListItemLeaf listItemPortFailsafe;
            // check if Multi Settings is handling this parameter
            if (PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValue"))
            {
                // The Multi Settings variant uses key _1 and the plain-value variant key _2, so
                // the key alone tells the two cases apart.
                listItemPortFailsafe = new ListItemLeaf(listItemPort, "_1", "Replacement Value", false, "handled by Multi Settings", "Replacement value of the port", NavigateToType.FunctionBlockPort, port);
            }
            else
            {
                listItemPortFailsafe = new ListItemLeaf(listItemPort, "_2", "Replacement Value", true, port.ReplacementValue, "Replacement value of the port", NavigateToType.FunctionBlockPort, port);
            }
             Add(listItemPortFailsafe);

             ListItemLeaf listItemPortFailsafeGroup;
             // check if Multi Settings is handling this parameter
            if (PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValueGroupNotInRun"))
            {
                // Unlike the replacement value, both variants of this item share key _3 and differ
                // only in flag and value.
                listItemPortFailsafeGroup = new ListItemLeaf(listItemPort, "_3", "Custom Failsafe Value", false, "handled by Multi Settings", "Custom Failsafe value of the port", NavigateToType.FunctionBlockPort, port);
            }
            else
            {
                listItemPortFailsafeGroup = new ListItemLeaf(listItemPort, "_3", "Custom Failsafe Value", true, port.ReplacementValueGroupNotInRun, "Custom Failsafe value of the port", NavigateToType.FunctionBlockPort, port);
            }
             Add(listItemPortFailsafeGroup);

            // Only an empty string suppresses the assigned-variable item; when it is left out, key
            // _4 is absent and the later keys keep their numbers.
            if (port.AssignedVariable != string.Empty)
            {
                ListItemLeaf listItemPortGv = new ListItemLeaf(listItemPort, "_4", "Assigned Variable", true, port.AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                Add(listItemPortGv);
            }

            // PortDataType is converted to a string through the shared sTypeConverter, so the item
            // holds display text rather than the raw type value.
            ListItemLeaf listItemPortType = new ListItemLeaf(listItemPort, "_5", "Data Type", true, (string)sTypeConverter.ConvertTo(port.PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
            Add(listItemPortType);

            ListItemLeaf listItemPortComment = new ListItemLeaf(listItemPort, "_6", "Comment", true, port.Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
            Add(listItemPortComment);

            // The wired-links items are added last and get _7 as their key under the port node.
            AppendTwinSAFEGroupLogicFBPortWiredLinksOutPort(listItemPort, safetyApplication, nw, fb, port, "_7");
        }

        /// <summary>
        /// Adds the General node of a function block, keyed by the block's Id under parent, with
        /// its instance name, function type, execution order and comment as children.
        /// </summary>
        private void AppendTwinSAFEGroupLogicFBGeneral(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
        {
            ListItemLeaf listItemFB = new ListItemLeaf(parent, "_" + fb.Id.ToString(), "General", false, null, "General information of Function Block", NavigateToType.FunctionBlock, fb);
            Add(listItemFB);

            ListItemLeaf listItemFBName = new ListItemLeaf(listItemFB, "_0", "Name", true, fb.InstanceName, "Name of the Function Block", NavigateToType.FunctionBlock, fb);
            Add(listItemFBName);

            ListItemLeaf listItemFBType = new ListItemLeaf(listItemFB, "_1", "Type", true, fb.FunctionName, "Type of the Function Block", NavigateToType.FunctionBlock, fb);
            Add(listItemFBType);

            // A block that takes more than one execution slot shows its OrderOfExecutionRange
            // instead of the single OrderOfExecution. For example, a size of 1 keeps the single
            // number and a size of 3 switches to the range.
            object order = fb.OrderOfExecution;
            if (fb.OrderOfExecutionSize > 1)
            {
                order = fb.OrderOfExecutionRange;
            }

            ListItemLeaf listItemFBOrder = new ListItemLeaf(listItemFB, "_2", "Order of Execution", true, order, "Order of Execution of the Function Block", NavigateToType.FunctionBlock, fb);
            Add(listItemFBOrder);

            ListItemLeaf listItemFBComment = new ListItemLeaf(listItemFB, "_3", "Comment", true, fb.Notes, "Comment of the Function Block", NavigateToType.FunctionBlock, fb);
            Add(listItemFBComment);
        }
        #endregion
        #region TwinSAFEGroup
        /// <summary>
        /// Adds the General node of a TwinSAFE group. Its children are the name, the comment, the
        /// counts of networks, function blocks and alias devices, the passivation and deactivation
        /// options, the customizing items and the two analog FB settings. Keys run from _0 to _11
        /// in the order added.
        /// </summary>
        private void AppendTwinSAFEGroupGeneral(IListItem parent, SafetyApplication safetyApplication)
        {
            // Keyed by the application's Id, so each group's General node is distinct under
            // parent.
            ListItemLeaf listItemSafetyApplication = new ListItemLeaf(parent, "_" + safetyApplication.Id.ToString(), "General", false, null, "General information of the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemSafetyApplication);

            // The name comes from the application language's model lookup, not from a property of
            // the application itself.
            ListItemLeaf listItemsafetyApplicationName = new ListItemLeaf(listItemSafetyApplication, "_0", "Name", true, mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(safetyApplication), "Name of the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemsafetyApplicationName);

            ListItemLeaf listItemsafetyApplicationComment = new ListItemLeaf(listItemSafetyApplication, "_1", "Comment", true, safetyApplication.Notes, "Comment of the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
             Add(listItemsafetyApplicationComment);

             ListItemLeaf listItemNetworkCounter = new ListItemLeaf(listItemSafetyApplication, "_2", "Number of Networks", true, safetyApplication.Networks.Count, "Number of networks within the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
             Add(listItemNetworkCounter);

            // Sums the blocks of every network. With networks of 4 and 2 blocks the item shows 6;
            // with no networks it shows 0.
            int fbCounter = 0;
            foreach (Network nw in safetyApplication.Networks)
            {
                fbCounter += nw.FunctionBlocks.Count;
            }

            ListItemLeaf listItemFbCounter = new ListItemLeaf(listItemSafetyApplication, "_3", "Number of Function Blocks", true, fbCounter, "Number of Function Blocks within the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemFbCounter);

            // The alias device directory is queried by folder node, so the group's model is first
            // mapped to its folder node.
            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);

            // Uses the same directory call as AppendTwinSAFEGroupSafetyAliasDevices, so the count
            // is taken from the same list those devices are shown from.
            ListItemLeaf listItemSnCounter = new ListItemLeaf(listItemSafetyApplication, "_4", "Number of Safety Alias Devices", true, mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode).Count, "Number of Safety Alias Devices within the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemSnCounter);

            // Likewise taken from the same call that AppendTwinSAFEGroupStandardAliasDevices
            // lists.
            ListItemLeaf listItemStdCounter = new ListItemLeaf(listItemSafetyApplication, "_5", "Number of Standard Alias Devices", true, mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(safetyFolderNode).Count, "Number of Standard Alias Devices within the TwinSAFE Group", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemStdCounter);

            ListItemLeaf listItemPassivationAllowed = new ListItemLeaf(listItemSafetyApplication, "_6", "Passivication Allowed", true, safetyApplication.PassificationAllowed, "Passivication allowed as customizing option", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemPassivationAllowed);

            ListItemLeaf listItemPassivationTimeout = new ListItemLeaf(listItemSafetyApplication, "_7", "Passivication Timeout", true, safetyApplication.TimeoutPassificationAllowed, "Configured timeout for passivication", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemPassivationTimeout);

            ListItemLeaf listItemDeativationAllowed = new ListItemLeaf(listItemSafetyApplication, "_8", "Temporary Deactivation Allowed", true, safetyApplication.TemporaryDeactivationAllowed, "Temporary deactivation allowed as customizing option", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemDeativationAllowed);

            ListItemLeaf listItemDeativationTAllowed = new ListItemLeaf(listItemSafetyApplication, "_9", "Permanent Deactivation Allowed", true, safetyApplication.PermamentDeactivationAllowed, "Permanent deactiviation allowed as customizing option", NavigateToType.SafetyApplication, safetyApplication);
             Add(listItemDeativationTAllowed);

            // Called at this point so the customizing items land in the collection directly after
            // the deactivation options and before the analog FB items _10 and _11.
            AppendTwinSAFEGroupCustomizing(listItemSafetyApplication, safetyApplication);

            ListItemLeaf listItemFBInputVerification = new ListItemLeaf(listItemSafetyApplication, "_10", "Verify Analog FB Inputs at Group Startup", true, safetyApplication.VerifyAnalogFBInputsIfStart, "Analog FB inputs are verified at group startup", NavigateToType.SafetyApplication, safetyApplication);
            Add(listItemFBInputVerification);

            ListItemLeaf listItemFBOutputWriting = new ListItemLeaf(listItemSafetyApplication, "_11", "Analog FB Output Failsafe Values", true, safetyApplication.AnalogFBOutputReplacementValues, "Analog FB outputs use Failsafe values", NavigateToType.SafetyApplication, safetyApplication);
             Add(listItemFBOutputWriting);
        }

        /// <summary>
        /// Adds the Alias Devices root under parent and fills it with three groups in a fixed
        /// order: local safety, then safety, then standard alias devices. These root nodes carry no
        /// navigation target.
        /// </summary>
        private void AppendTwinSAFEGroupAliasDevices(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf listItemAliasRoot = new ListItemLeaf(parent, "_A", "Alias Devices", false, null, "Information of all Alias Devices");
            Add(listItemAliasRoot);
            AppendTwinSAFEGroupLocalSafetyAliasDevices(listItemAliasRoot, safetyApplication);
            AppendTwinSAFEGroupSafetyAliasDevices(listItemAliasRoot, safetyApplication);
            AppendTwinSAFEGroupStandardAliasDevices(listItemAliasRoot, safetyApplication);
        }

        /// <summary>
        /// Lists the local safety alias devices of this group. LocalSafetyAliasDevices in the
        /// directory holds devices of all groups, so each one is filtered by comparing its
        /// GroupNode with the group's folder node.
        /// </summary>
        private void AppendTwinSAFEGroupLocalSafetyAliasDevices(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf listItemLocalSafetyRoot = new ListItemLeaf(parent, "_L", "LocalSafety Alias Devices", false, null, "Information of all Local Safety Alias Devices");
            Add(listItemLocalSafetyRoot);

            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);

            foreach (SafetyAliasDevice asd in mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices)
            {
                if (asd.GroupNode == safetyFolderNode)
                {
                    // Keyed by SdsId under the local root and pointed at alias device linking.
                    // Passing true makes the child builders leave out the connection items and use
                    // the internal parameter list.
                    ListItemLeaf listItemAsdRoot = new ListItemLeaf(listItemLocalSafetyRoot, "_" + asd.SdsId.ToString(), asd.Name, false, null, "Information of Local Safety Alias Device", NavigateToType.AliasDeviceLinking, asd);
                    Add(listItemAsdRoot);
                    AppendSafetyAliasDevice(listItemAsdRoot, asd, safetyApplication, true);
                }
            }
        }

        /// <summary>
        /// Lists the safety alias devices that the directory returns for this group's folder node;
        /// no further filtering happens here.
        /// </summary>
        private void AppendTwinSAFEGroupSafetyAliasDevices(IListItem parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf listItemSafetyRoot = new ListItemLeaf(parent, "_E", "Safety Alias Devices", false, null, "Information of all Safety Alias Devices");
            Add(listItemSafetyRoot);

            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);

            foreach (SafetyAliasDevice asd in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode))
            {
                // Unlike local devices, these nodes point at the safety parameter view, and local
                // stays at its default of false.
                ListItemLeaf listItemAsdRoot = new ListItemLeaf(listItemSafetyRoot, "_" + asd.SdsId.ToString(), asd.Name, false, null, "Information of Safety Alias Device", NavigateToType.AliasDeviceSafetyParameter, asd);
                Add(listItemAsdRoot);
                AppendSafetyAliasDevice(listItemAsdRoot, asd, safetyApplication);
            }
        }

        /// <summary>
        /// Lists the standard alias devices of the group, which get general items only and no
        /// parameters. Its root uses key _A, the same key as the Alias Devices root it sits under.
        /// </summary>
        private void AppendTwinSAFEGroupStandardAliasDevices(ListItemLeaf parent, SafetyApplication safetyApplication)
        {
            ListItemLeaf listItemStandardRoot = new ListItemLeaf(parent, "_A", "Standard Alias Devices", false, null, "Information of all Standard Alias Devices");
            Add(listItemStandardRoot);

            SafetyFolderNode safetyFolderNode = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);

            foreach (StandardAliasDevice asd in mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(safetyFolderNode))
            {
                ListItemLeaf listItemAsdRoot = new ListItemLeaf(listItemStandardRoot, "_" + asd.SdsId.ToString(), asd.Name, false, null, "Information of Standard Alias Devices", NavigateToType.AliasDeviceSafetyParameter, asd);
                Add(listItemAsdRoot);
                AppendStandardAliasDevice(listItemAsdRoot, asd);
            }
        }
        #endregion
        #region AliasDevice
        /// <summary>
        /// Builds the General and Parameters children of a safety alias device node, in that order,
        /// and passes local through to both.
        /// </summary>
        private void AppendSafetyAliasDevice(ListItemLeaf parent, SafetyAliasDevice safetyAliasDevice, SafetyApplication safetyApplication, bool local = false)
        {
            AppendSafetyAliasDeviceGeneral(parent, safetyAliasDevice, local);
            AppendSafetyAliasDeviceParameters(parent, safetyAliasDevice, safetyApplication, local);
        }

        /// <summary>
        /// Standard alias devices get only the general items.
        /// </summary>
        private void AppendStandardAliasDevice(ListItemLeaf parent, StandardAliasDevice standardAliasDevice)
        {
            AppendStandardAliasDeviceGeneral(parent, standardAliasDevice);
        }

        /// <summary>
        /// Adds the General node of a safety alias device. Local devices get only the name. Other
        /// devices also get connection type, mode, id, number, module-fault handling and the
        /// watchdog, plus the connection GUID for custom FSoE devices.
        /// </summary>
        private void AppendSafetyAliasDeviceGeneral(ListItemLeaf parent, SafetyAliasDevice safetyAliasDevice, bool local = false)
        {
            ListItemLeaf listItemAliasGeneral = new ListItemLeaf(parent, "_G", "General", false, null, "General information of the Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
            Add(listItemAliasGeneral);

            ListItemLeaf listItemSafetyAliasName = new ListItemLeaf(listItemAliasGeneral, "_0", "Name", true, safetyAliasDevice.Name, "Name of the Safety Alias Device", NavigateToType.AliasDeviceLinking, safetyAliasDevice);
            Add(listItemSafetyAliasName);

            if (!local)
            {
                ListItemLeaf listItemSafetyAliasCnType = new ListItemLeaf(listItemAliasGeneral, "_1", "Connection Type", true, safetyAliasDevice.ConnectionType, "Connection type of the Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                Add(listItemSafetyAliasCnType);

                ListItemLeaf listItemSafetyAliasCnMode = new ListItemLeaf(listItemAliasGeneral, "_2", "Connection Mode", true, safetyAliasDevice.ConnectionMode, "Connection mode of the Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                Add(listItemSafetyAliasCnMode);

                ListItemLeaf listItemSafetyAliasCnId = new ListItemLeaf(listItemAliasGeneral, "_3", "Connection ID", true, safetyAliasDevice.ConnectionId, "Connection ID of the Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                Add(listItemSafetyAliasCnId);

                ListItemLeaf listItemSafetyAliasCnNo = new ListItemLeaf(listItemAliasGeneral, "_4", "Connection Number", true, safetyAliasDevice.ConnectionNo, "Connection Number of the Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                Add(listItemSafetyAliasCnNo);

                ListItemLeaf listItemSafetyModuleFaultIsComErr = new ListItemLeaf(listItemAliasGeneral, "_5", "Module Fault is Com Error", true, safetyAliasDevice.ModuleFaultIsComErr, "Module Fault of the Safety Alias Device is handled as Communication Error", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                Add(listItemSafetyModuleFaultIsComErr);
                
                // check if Multi Settings is handling this parameter
                if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
                {
                    // The watchdog is shown as handled by Multi Settings whenever the saved
                    // configuration has any project data, without looking up this device; this
                    // item has no navigation target.
                    ListItemLeaf listItemSafetyWatchdog = new ListItemLeaf(listItemAliasGeneral, "_6", "Watchdog", false, "handled by Multi Settings", "Watchdog is configured in Multi Settings");
                    Add(listItemSafetyWatchdog);
                }
                else
                {
                    ListItemLeaf listItemSafetyWatchdog = new ListItemLeaf(listItemAliasGeneral, "_6", "Watchdog", true, safetyAliasDevice.Watchdog, "Watchdog of the Safety Alias Device", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                    Add(listItemSafetyWatchdog);
                }

                // This compares the exact runtime type, so only devices whose type is
                // CustomFsoeAliasDevice itself qualify, not derived types.
                if (safetyAliasDevice.GetType() == typeof(CustomFsoeAliasDevice))
                {
                    // No GUID item is added while the GUID is Guid.Empty. Otherwise the same
                    // any-project-data test as for the watchdog decides between the Multi Settings
                    // text and the GUID value.
                    if (Guid.Empty != ((CustomFsoeAliasDevice)safetyAliasDevice).CustomFsoeConnectionGuid)
                    {
                        if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
                        {
                            ListItemLeaf listItemSafetyCustomFsoeConnectionGuid = new ListItemLeaf(listItemAliasGeneral, "_7", "Custom FSoE Connection Guid", false, "handled by Multi Settings", "Custom FSoE Connection Guid is configured in Multi Settings");
                            Add(listItemSafetyCustomFsoeConnectionGuid);
                        }
                        else
                        {
                            ListItemLeaf listItemSafetyCustomFsoeConnectionGuid = new ListItemLeaf(listItemAliasGeneral, "_7", "Custom FSoE Connection Guid", true, ((CustomFsoeAliasDevice)safetyAliasDevice).CustomFsoeConnectionGuid, "Guid to identifying connected custom FsoE connections", NavigateToType.AliasDeviceConnection, safetyAliasDevice);
                            Add(listItemSafetyCustomFsoeConnectionGuid);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Adds the Parameters node of a safety alias device and fills it by device kind. ESI FSoE
        /// devices pass a user parameter list to AppendUserParamList, PROFIsafe devices go through
        /// AppendFParamList, and any other device lists the tuples from GetMultiSettingParameters.
        /// Local devices point at the local PLC parameter view.
        /// </summary>
        private void AppendSafetyAliasDeviceParameters(IListItem parent, SafetyAliasDevice safetyAliasDevice, SafetyApplication safetyApplication, bool local = false)
        {
            ListItemLeaf listItemSafetyAliasParameterRoot = new ListItemLeaf(parent, "_P", "Parameters", false, null, "Safety Parameters of the Safety Alias Device", local ? NavigateToType.LocalPlcAliasSafetyParameter : NavigateToType.AliasDeviceSafetyParameter, safetyAliasDevice);
            Add(listItemSafetyAliasParameterRoot);
            // The local ESI case must be tested before the general ESI case; otherwise every ESI
            // device would take the next branch and its SafetyUserParameters.
            if (safetyAliasDevice is EsiFsoeAliasDevice && local)
            {
                // Local ESI devices use InternalSafetyUserParameters, passed on together with
                // local = true.
                List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> paramList = ((EsiFsoeAliasDevice)safetyAliasDevice).InternalSafetyUserParameters;
                AppendUserParamList(listItemSafetyAliasParameterRoot, paramList, ((EsiFsoeAliasDevice)safetyAliasDevice), safetyApplication, local);
            }
            else if (safetyAliasDevice is EsiFsoeAliasDevice)
            {
                List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> paramList = ((EsiFsoeAliasDevice)safetyAliasDevice).SafetyUserParameters;
                AppendUserParamList(listItemSafetyAliasParameterRoot, paramList, ((EsiFsoeAliasDevice)safetyAliasDevice), safetyApplication, local);
            }
            else if (safetyAliasDevice is ProfiSafeAliasDevice)
            {
                ProfiSafeFParameters paramList = ((ProfiSafeAliasDevice)safetyAliasDevice).FParameters;
                // Without F-parameters, the Parameters node is still present but stays empty.
                if (paramList != null)
                {
                    AppendFParamList(listItemSafetyAliasParameterRoot, paramList, ((ProfiSafeAliasDevice)safetyAliasDevice), safetyApplication, local);
                }
            }
            else
            {
                // append the custom parameter list handling
                IList<Tuple<string, string, object, IEnumerable<object>>> paramList;
                // A false return adds nothing, so the Parameters node has no children.
                if (safetyAliasDevice.GetMultiSettingParameters(out paramList))
                {
                    int counter = 0;
                    foreach (Tuple<string, string, object, IEnumerable<object>> param in paramList)
                    {
                        // Each tuple becomes one item, with Item2 as the label and Item3 as the
                        // value. The key is the running position, so the first tuple is _0 and the
                        // second is _1.
                        ListItemLeaf listItemSafetyAliasParameter = new ListItemLeaf(listItemSafetyAliasParameterRoot, "_" + counter.ToString(), param.Item2, true, param.Item3, "Safety Parameter of the Safety Alias Device", local ? NavigateToType.LocalPlcAliasSafetyParameter : NavigateToType.AliasDeviceSafetyParameter, safetyAliasDevice);
                        Add(listItemSafetyAliasParameter);
                        counter += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one item under parent for each PROFIsafe F-parameter and shows its data string.
        /// When the saved Multi Settings entry for this device lists a parameter with the same
        /// name, the item shows the Multi Settings text instead.
        /// </summary>
        private void AppendFParamList(IListItem parent, ProfiSafeFParameters paramList, ProfiSafeAliasDevice safetyAliasDevice, SafetyApplication safetyApplication, bool local = false)
        {
            List<MsSafeParameter> paramList2 = new List<MsSafeParameter>();
            // Only ProjectDataList[0] is searched, and devices are matched by SdsId; if several
            // entries share the id, the parameters of the last one are used. With no saved data,
            // paramList2 stays empty and no parameter is marked.
            if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
            {
                foreach (MsSafetyAliasDevice msAlias in mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList[0].SafetyAliasDevices)
                {
                    if (msAlias.SdsId == safetyAliasDevice.SdsId)
                    {
                        paramList2 = msAlias.Parameters;
                    }
                }
            }

            int counter2 = 0;
            foreach (ProfiSafeFParameter para in paramList)
            {
                bool isMultiSetting = false;

                // The parameters of a matched entry may be null, which leaves every F-parameter
                // unmarked.
                if (paramList2 != null)
                {
                    // The scan does not stop at the first match; one name match is enough to mark
                    // the parameter.
                    foreach (MsSafeParameter msPara in paramList2)
                    {
                        if (msPara.Name == para.Name)
                        {
                            isMultiSetting = true;
                        }
                    }
                }

                if (!isMultiSetting)
                {
                    ListItemLeaf listItemAliasParam = new ListItemLeaf(parent, "_" + counter2.ToString(), para.Name, true, para.GetDataString(), "Safety Parameter of the Safety Alias Device", NavigateToType.AliasDeviceSafetyParameter, safetyAliasDevice);
                    Add(listItemAliasParam);
                }
                else
                {
                    ListItemLeaf listItemAliasParam = new ListItemLeaf(parent, "_" + counter2.ToString(), para.Name, false, "handled by Multi Settings", "Safety Parameter of the Safety Alias Device", NavigateToType.AliasDeviceSafetyParameter, safetyAliasDevice);
                    Add(listItemAliasParam);
                }
                // The counter advances in both branches, so a parameter's key is its position in
                // paramList: the third parameter is _2 whether or not Multi Settings handles it.
                counter2 += 1;
            }
        }
        #endregion
    }
}
