/*
 * Builds the export's list of Mapping entries, each linking a source serialization id to a target
 * serialization id, and fills the Mappings collection of the application configuration.
 * InitializeMappings makes three passes: global variable lists, then the user function blocks used
 * by the project, then every TwinSAFE group folder, which also covers links between alias devices.
 * The passes share one two-level dictionary keyed by target id and then by source id, so a pair
 * added by an earlier pass is never added again by a later one. GetSerializationId turns usages
 * and ports into ids, and failed lookups are reported through the shared ConversionMessages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Build.Evaluation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        #region mapping functions
        /// <summary>
        /// Fills mappings in a fixed order: GVL usages, then each used user FB's variables and
        /// in-ports, then each group's variables, in-ports and alias-device links. For a given
        /// target/source pair only the first pass to reach it creates a Mapping. For example, a
        /// pair first added by the GVL pass keeps its GlobalVarName, and a later variable pass does
        /// not add a second entry carrying a LocalVarName.
        /// </summary>
        void InitializeMappings(ConversionMessages messages, Mappings mappings)
        {
            // Any exception stops the remaining passes. Mappings added before the failure stay in
            // the collection, and the catch block reports the error.
            try
            {
                // The group collection is looked up here once and reused by every pass to resolve
                // ids and find groups by OrderId.
                ApplicationConfiguration appConfig = mappings.ApplicationConfiguration;
                TwinSafeGroups ts = appConfig.TwinSafeGroups;


                // Outer key is the target id and inner key is the source id. The inner value is
                // the Mapping that was added. This lets several sources feed one target while
                // still rejecting an exact repeat of a pair.
                var alreadyAddedMappings = new Dictionary<string, Dictionary<string, Mapping>>();


                // GVLs
                foreach (var gvl in mExportInfos.SafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists)
                {
                    // Each global variable can have many source usages and many target usages.
                    // Every resolvable source is paired with every resolvable target. For example,
                    // 2 sources and 3 targets give up to 6 mappings.
                    foreach (var globalVar in gvl)
                    {

                        // Variables without source usages add no mappings and no messages.
                        if (globalVar.SourceUsages != null && globalVar.SourceUsages != null)
                        {
                            foreach (GlobalVariableUsage sourceUsage in globalVar.SourceUsages.Usages)
                            {
                                // If the source id cannot be resolved, or the variable has no
                                // target usages, this source is skipped and no error is added in
                                // this loop.
                                string sourceId;

                                // add mapping for GV
                                if (GetSerializationId(messages, sourceUsage, ts, out sourceId) && globalVar.TargetUsages != null && globalVar.TargetUsages.Usages != null)
                                {
                                    foreach (GlobalVariableUsage targetUsage in globalVar.TargetUsages.Usages)
                                    {
                                        string targetId;
                                        // Each target is resolved on its own, so one failing
                                        // target does not stop the other targets of the same
                                        // source.
                                        if (GetSerializationId(messages, targetUsage, ts, out targetId))
                                        {

                                            // AddGlobalMapping applies the same duplicate check as
                                            // the inline code below and records the global
                                            // variable's display name.
                                            AddGlobalMapping(sourceId, targetId, globalVar, ref mappings, ref alreadyAddedMappings);
                                        }
                                        else
                                        {
                                            // This error is added once for each failing target
                                            // usage, so one variable can produce several messages.
                                            messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingGVL, globalVar.GetDisplayName()));
                                        }
                                    }
                                }



                            }
                        }
                    }
                }

                // local variable
                foreach (var varUserFb in mExportInfos.UsedUserFbs)
                {
                    // The dictionary key is matched against UserFB.Id below, and the value's Value
                    // holds the function block's SafetyApplication model.
                    var fb = varUserFb.Value;
                    SafetyApplication safetyApp = fb.Value;
                    // First throws if no UserFB has this id. The outer catch then ends the whole
                    // mapping initialization.
                    UserFB userFb = appConfig.UserFBs.First(i => i.Id == varUserFb.Key);
                    Application app = userFb.Application;

                    // Within a user FB, ids are resolved against the UserFB itself, unlike the GVL
                    // pass, which resolves against the group collection.
                    foreach (Variable var in safetyApp.Variables)
                    {
                        #region local variables
                        // Same pairing as for global variables: every resolvable source usage is
                        // paired with every resolvable target usage of the variable.
                        if (var.SourceUsages != null && var.SourceUsages != null)
                        {
                            foreach (var sourceUsage in var.SourceUsages.Usages)
                            {

                                string sourceId;

                                // When the source id fails, the FailToExportMappingAllVariable
                                // error is added, because none of this source's targets can be
                                // mapped.
                                if (GetSerializationId(messages, sourceUsage, userFb, out sourceId))
                                {
                                    if (var.TargetUsages != null && var.TargetUsages.Usages != null)
                                    {
                                        foreach (var targetUsage in var.TargetUsages.Usages)
                                        {
                                            string targetId;
                                            // Only a failing target id adds
                                            // FailToExportMappingVariable. The other targets are
                                            // still processed.
                                            if (GetSerializationId(messages, targetUsage, userFb, out targetId))
                                            {
                                                // the mapping is not already added
                                                if (!alreadyAddedMappings.ContainsKey(targetId) || !alreadyAddedMappings[targetId].ContainsKey(sourceId))
                                                {
                                                    // The new Mapping receives the collection in its
                                                    // constructor, but it only joins the export through
                                                    // the Add call below.
                                                    Mapping mapping = new Mapping(mappings);
                                                    mapping.TargetId = targetId;
                                                    mapping.SourceId = sourceId;
                                                    mapping.LocalVarName = var.GetDisplayName();
                                                    // Only this user-FB pass sets the Local flag. The
                                                    // group pass further down never sets it.
                                                    if (var.IsLocal)
                                                    {
                                                        mapping.Local = true;
                                                    }

                                                    // Add and the dictionary update are done together,
                                                    // so the duplicate check stays in step with what was
                                                    // actually added.
                                                    mappings.Add(mapping);


                                                    // The inner dictionary is created the first time a
                                                    // target id appears. Later sources for the same
                                                    // target reuse it.
                                                    if (!alreadyAddedMappings.ContainsKey(targetId))
                                                    {
                                                        alreadyAddedMappings.Add(targetId, new Dictionary<string, Mapping>());
                                                    }

                                                    // Indexer assignment is used because the check above
                                                    // has already shown that this source is not yet
                                                    // present for this target.
                                                    alreadyAddedMappings[targetId][sourceId] = mapping;
                                                }
                                            }
                                            else
                                            {
                                                // Reports the variable by display name, once per
                                                // target usage that fails.
                                                messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingVariable, var.GetDisplayName()));
                                            }
                                        }
                                    }



                                }
                                else
                            {
                                // Reports the variable once for each source usage whose id cannot
                                // be resolved.
                                messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingAllVariable, var.GetDisplayName()));
                            }
                            }
                        }
                        #endregion
                    }

                    // fb
                    List<SafetyApplicationLanguage.InPort> inportsForVariables = new List<SafetyApplicationLanguage.InPort>();

                    // Collects the in-ports of every function block in the user FB. Each in-port
                    // becomes a mapping target, and its connected ports become the sources.
                    foreach (SafetyApplicationLanguage.FunctionBlockBase fbb in safetyApp.Functionblocks)
                    {
                        // all inputs
                        inportsForVariables.AddRange(fbb.InPorts);
                    }
                    // Sorts the in-ports by their block's OrderOfExecution and then by VarId, so
                    // the mappings are added in a deterministic order. For example, ports of a
                    // block with order 1 come before those of a block with order 2, whatever their
                    // VarId.
                    inportsForVariables = inportsForVariables.OrderBy(p => p.FunctionBlockBase.OrderOfExecution).ThenBy(p => p.VarId).ToList();

                    // now we have all the bodies
                    foreach (SafetyApplicationLanguage.InPort inport in inportsForVariables)
                    {
                        // resolver for errors
                        IGlobalRefLinkResolver resolver = new GlobalRefLinkResolver(mExportInfos.SafetyProjectNode);

                        string inPortId;
                        // In-port ids are resolved against the user FB's Application. A failure
                        // reports the in-port and skips all of its connections.
                        if (GetSerializationId(messages, inport, app, out inPortId))
                        {
                            // Every port returned for this in-port is paired with it as a source.
                            // In the user-FB pass, source ports are also resolved against the same
                            // Application.
                            foreach (var sourcePort in inport.GetConnectedFbPorts(mExportInfos.GlobalRefLinkResolver, mExportInfos.GlobalVariableReferenceResolver, mExportInfos.FbPortUsageResolver, true))
                            {
                                // Null entries in the connected-port sequence are skipped without
                                // a message.
                                if (sourcePort != null)
                                {
                                    string outPortId;
                                    // A source port whose id cannot be resolved is reported
                                    // together with the in-port. The other connections are still
                                    // processed.
                                    if (GetSerializationId(messages, sourcePort, app, out outPortId))
                                    {
                                        // Port mappings carry neither LocalVarName nor
                                        // GlobalVarName. Only the two ids are set.
                                        if (!alreadyAddedMappings.ContainsKey(inPortId) || !alreadyAddedMappings[inPortId].ContainsKey(outPortId))
                                        {
                                            Mapping mapping = new Mapping(mappings);
                                            mapping.TargetId = inPortId;
                                            mapping.SourceId = outPortId;

                                            mappings.Add(mapping);

                                            if (!alreadyAddedMappings.ContainsKey(inPortId))
                                            {
                                                alreadyAddedMappings.Add(inPortId, new Dictionary<string, Mapping>());
                                            }

                                            alreadyAddedMappings[inPortId][outPortId] = mapping;
                                        }
                                    }
                                    else
                                    {
                                        // The resolver built above is used only to turn both ports
                                        // into readable text for this message.
                                        messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMapping, resolver.ToString(sourcePort), resolver.ToString(inport)));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The resolver formats the unresolved in-port for the error text.
                            messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingFromFbToOutPort, resolver.ToString(inport)));
                        }
                    }
                }

                // Walks only the direct children of the project node, from FirstChild through
                // NextSibling. Folders nested deeper are not visited here.
                for (var safetyFileNode = mExportInfos.SafetyProjectNode.FirstChild; safetyFileNode != null; safetyFileNode = safetyFileNode.NextSibling)
                {
                    // Children that are not SafetyFolderNode, or whose Type is not TwinSafeGroup,
                    // are ignored.
                    var folder = safetyFileNode as SafetyFolderNode;
                    if (folder != null && FolderType.TwinSafeGroup == folder.Type)
                    {
                        // The group's model provides its variables, function blocks and
                        // GroupOrderId.
                        SafetyApplication sApp = mExportInfos.SafetyDsl.GetModel(folder);

                        // Matches the model to its exported group through GroupOrderId. First
                        // throws, and so aborts everything via the catch, if no group has that
                        // OrderId.
                        TwinSafeGroup tsGroup = ts.First(g => g.OrderId == sApp.GroupOrderId);
                        Application app = tsGroup.Application;

                        // now all mappings for application vars
                        foreach (Variable var in sApp.Variables)
                        {
                            #region local variables
                            // Group variables are handled like user-FB variables, but ids are
                            // resolved against the TwinSafeGroup and the Local flag is left unset.
                            if (var.SourceUsages != null && var.SourceUsages != null)
                            {
                                foreach (var sourceUsage in var.SourceUsages.Usages)
                                {

                                    string sourceId;

                                    // A failing source id adds FailToExportMappingAllVariable and
                                    // skips every target of that source.
                                    if (GetSerializationId(messages, sourceUsage, tsGroup, out sourceId))
                                    {
                                        if (var.TargetUsages != null && var.TargetUsages.Usages != null)
                                        {
                                            foreach (var targetUsage in var.TargetUsages.Usages)
                                            {
                                                string targetId;

                                                if (GetSerializationId(messages, targetUsage, tsGroup, out targetId))
                                                {
                                                    // the mapping is not already added
                                                    if (!alreadyAddedMappings.ContainsKey(targetId) || !alreadyAddedMappings[targetId].ContainsKey(sourceId))
                                                    {
                                                        // The duplicate check against pairs from the GVL and
                                                        // user-FB passes has already passed at this point.
                                                        Mapping mapping = new Mapping(mappings);
                                                        mapping.TargetId = targetId;
                                                        mapping.SourceId = sourceId;
                                                        // The variable's display name is kept on the
                                                        // mapping, as in the user-FB pass.
                                                        mapping.LocalVarName = var.GetDisplayName();

                                                        mappings.Add(mapping);

                                                        if (!alreadyAddedMappings.ContainsKey(targetId))
                                                        {
                                                            alreadyAddedMappings.Add(targetId, new Dictionary<string, Mapping>());
                                                        }

                                                        alreadyAddedMappings[targetId][sourceId] = mapping;
                                                    }
                                                }
                                                else
                                                {
                                                    messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingVariable, var.GetDisplayName()));
                                                }
                                            }
                                        }



                                    }
                                    else
                                    {
                                        messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingAllVariable, var.GetDisplayName()));
                                    }
                                }
                            }
                            #endregion
                        }

                        // now all bindings for body inputs (function blocks)
                        List<SafetyApplicationLanguage.InPort> inportsForVariables = new List<SafetyApplicationLanguage.InPort>();

                        // Gathers all in-ports of the group's function blocks as mapping targets.
                        foreach (SafetyApplicationLanguage.FunctionBlockBase fb in sApp.Functionblocks)
                        {
                            // all inputs
                            inportsForVariables.AddRange(fb.InPorts);
                        }

                        // Same ordering as in the user-FB pass: block OrderOfExecution first, then
                        // VarId.
                        inportsForVariables = inportsForVariables.OrderBy(p => p.FunctionBlockBase.OrderOfExecution).ThenBy(p => p.VarId).ToList();

                        // now we have all the bodies
                        foreach (SafetyApplicationLanguage.InPort inport in inportsForVariables)
                        {
                            // resolver for errors
                            IGlobalRefLinkResolver resolver = new GlobalRefLinkResolver(mExportInfos.SafetyProjectNode);

                            string inPortId;
                            // In-port ids are resolved against the group's own Application.
                            if (GetSerializationId(messages, inport, app, out inPortId))
                            {
                                // Unlike the user-FB pass, a connected source port may belong to a
                                // different group, so its Application is picked per port below.
                                foreach (var sourcePort in inport.GetConnectedFbPorts(mExportInfos.GlobalRefLinkResolver, mExportInfos.GlobalVariableReferenceResolver, mExportInfos.FbPortUsageResolver, true))
                                {
                                    if (sourcePort != null)
                                    {
                                        TwinSafeGroup groupSourceFb = null;
                                        // Ports are compared by GroupOrderId to decide whether the
                                        // source lives in the current group.
                                        if (sourcePort.SafetyApplication.GroupOrderId == inport.SafetyApplication.GroupOrderId)
                                        {
                                            groupSourceFb = tsGroup;
                                        }
                                        else
                                        {
                                            // Looks up the other group by OrderId. First throws if
                                            // that group is missing from the export, which ends
                                            // the initialization.
                                            groupSourceFb = ts.First(g => g.OrderId == sourcePort.SafetyApplication.GroupOrderId);
                                        }

                                        // The source port's id must be resolved in the context of
                                        // its own group's Application, not the in-port's.
                                        Application appSourceFb = groupSourceFb.Application;

                                        string outPortId;
                                        // On failure, both ports are reported and the next
                                        // connection is tried.
                                        if (GetSerializationId(messages, sourcePort, appSourceFb, out outPortId))
                                        {
                                            // Same target-then-source duplicate check as every
                                            // other pass.
                                            if (!alreadyAddedMappings.ContainsKey(inPortId) || !alreadyAddedMappings[inPortId].ContainsKey(outPortId))
                                            {
                                                Mapping mapping = new Mapping(mappings);
                                                mapping.TargetId = inPortId;
                                                mapping.SourceId = outPortId;

                                                mappings.Add(mapping);

                                                if (!alreadyAddedMappings.ContainsKey(inPortId))
                                                {
                                                    alreadyAddedMappings.Add(inPortId, new Dictionary<string, Mapping>());
                                                }

                                                alreadyAddedMappings[inPortId][outPortId] = mapping;
                                            }
                                        }
                                        else
                                        {
                                            messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMapping, resolver.ToString(sourcePort), resolver.ToString(inport)));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reports an in-port of this group whose id cannot be resolved.
                                messages.AddMessage(ConversionMessageKind.Error, string.Format(ErrorLists.Tc3XmlExporter_InitializeMappings_FailToExportMappingFromFbToOutPort, resolver.ToString(inport)));
                            }
                        }

                        // add mappings for alias devices

                        IEnumerable<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice> aliasDevices = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(folder);

                        // Handles two kinds of link that tie an input of one alias device to an
                        // input of another, possibly in another group: ComErrAck and the dynamic
                        // portion of the safety address.
                        foreach (var aliasDev in aliasDevices)
                        {
                            // A ComErrAck mapping is only built when the device supports it and
                            // its link type is AliasDevice.
                            if (aliasDev.IsComErrAckSupported && aliasDev.ComErrAck.Type == Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                            {
                                // Fetches the device again by its SdsId and casts it, so that
                                // IndexOf below compares against the same object the directory
                                // returns.
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice aDevice = (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice)mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(aliasDev.SdsId);

                                // The exported alias device ids are numbered by position in the
                                // group's devices sorted by SdsId, starting at 1. For example,
                                // with SdsIds 3, 7 and 12, the device with SdsId 7 gets index 2.
                                // If the device is missing, IndexOf returns -1 and the index
                                // becomes 0.
                                int aliasDevIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(folder).OrderBy(a => a.SdsId).ToList().IndexOf(aDevice) + 1;

                                // the slave
                                SafetyAliasDevice sDev = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + aliasDevIndex);

                                // master device
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice msDev = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice((int)aliasDev.ComErrAck.Value1);
                                // Value1 is passed to the same GetAliasDevice lookup as an SdsId.
                                // The group node of the device found there gives the linked
                                // device's own model.
                                SafetyApplication mApp = mExportInfos.SafetyDsl.GetModel(msDev.GroupNode);
                                // Finds the exported group of the linked device through the
                                // model's GroupOrderId.
                                TwinSafeGroup mtsGroup = ts.First(g => g.OrderId == mApp.GroupOrderId);
                                // The linked device's index is recomputed within its own group,
                                // using the same sorted-by-SdsId rule as above.
                                aliasDevIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(msDev.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(msDev) + 1;
                                // The exported device id is the group's Id followed by "_a" and
                                // the 1-based index. First throws if no such device was exported.
                                AliasDevice maliasDev = mtsGroup.AliasDevices.First(ad => ad.Id == mtsGroup.Id + "_a" + aliasDevIndex);

                                // The mapping is built before the duplicate check, but it only
                                // reaches the collection if the pair is new.
                                Mapping mapping = new Mapping(mappings);
                                // The target is the ComErrAck element of the current group's
                                // device.
                                mapping.TargetId = sDev.ComErrAck.Id;
                                // The source is an input of the linked device, numbered from
                                // Value3 plus one. For example, Value3 of 0 gives the suffix "_i1"
                                // after the device id.
                                mapping.SourceId = maliasDev.Id + "_i" + ((int)aliasDev.ComErrAck.Value3 + 1);

                                // Same pair check as in the other passes, this time keyed on the
                                // ids just built.
                                if (!alreadyAddedMappings.ContainsKey(mapping.TargetId) || !alreadyAddedMappings[mapping.TargetId].ContainsKey(mapping.SourceId))
                                {
                                    mappings.Add(mapping);

                                    if (!alreadyAddedMappings.ContainsKey(mapping.TargetId))
                                    {
                                        alreadyAddedMappings.Add(mapping.TargetId, new Dictionary<string, Mapping>());
                                    }

                                    alreadyAddedMappings[mapping.TargetId][mapping.SourceId] = mapping;
                                }
                            }

                            // Same steps as the ComErrAck block, driven by
                            // DynamicPortionSafetyAddress. Its link type is compared against the
                            // ComErrAck LinkType enum.
                            if (aliasDev.IsDynamicPortionSafetyAddressSupported && aliasDev.DynamicPortionSafetyAddress.Type == Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                            {
                                // Fetches the current device again so its position in the sorted
                                // list can be found.
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice aDevice = (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice)mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(aliasDev.SdsId);

                                // Gives the 1-based position among the group's devices sorted by
                                // SdsId, as above.
                                int aliasDevIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(folder).OrderBy(a => a.SdsId).ToList().IndexOf(aDevice) + 1;

                                // the slave
                                SafetyAliasDevice sDev = (SafetyAliasDevice)tsGroup.AliasDevices.First(ad => ad.Id == tsGroup.Id + "_a" + aliasDevIndex);

                                // master device
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice msDev = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevice((int)aliasDev.DynamicPortionSafetyAddress.Value1);
                                // Value1 identifies the linked device, and its group node gives
                                // that device's model.
                                SafetyApplication mApp = mExportInfos.SafetyDsl.GetModel(msDev.GroupNode);
                                TwinSafeGroup mtsGroup = ts.First(g => g.OrderId == mApp.GroupOrderId);
                                // Gives the linked device's 1-based position within its own group.
                                aliasDevIndex = mExportInfos.SafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(msDev.GroupNode).OrderBy(a => a.SdsId).ToList().IndexOf(msDev) + 1;
                                AliasDevice maliasDev = mtsGroup.AliasDevices.First(ad => ad.Id == mtsGroup.Id + "_a" + aliasDevIndex);

                                Mapping mapping = new Mapping(mappings);
                                // The target is the dynamic safety address element of the current
                                // group's device.
                                mapping.TargetId = sDev.DynPortionSafeAddress.Id;
                                // The source input number is Value3 plus one, appended after "_i".
                                mapping.SourceId = maliasDev.Id + "_i" + ((int)aliasDev.DynamicPortionSafetyAddress.Value3 + 1);

                                // A pair already added, for example by a variable pass, is not
                                // added again.
                                if (!alreadyAddedMappings.ContainsKey(mapping.TargetId) || !alreadyAddedMappings[mapping.TargetId].ContainsKey(mapping.SourceId))
                                {
                                    mappings.Add(mapping);

                                    if (!alreadyAddedMappings.ContainsKey(mapping.TargetId))
                                    {
                                        alreadyAddedMappings.Add(mapping.TargetId, new Dictionary<string, Mapping>());
                                    }

                                    alreadyAddedMappings[mapping.TargetId][mapping.SourceId] = mapping;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The generic initialization error is reported first, then the exception details
                // are added through CriticalExceptionCaught.
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc3XmlExporter_InitializeMappings_ErrorInitializeMappings);
                // The exception is not rethrown, so the export carries on with whatever mappings
                // were added.
                ExportMessages.CriticalExceptionCaught(messages, ex);
            }
        }

        /// <summary>
        /// AddGlobalMapping
        /// </summary>
        private void AddGlobalMapping(string sourceId, string targetId, GlobalVariable gv, ref Mappings mappings, ref Dictionary<string, Dictionary<string, Mapping>> alreadyAddedMappings)
        {
            // Adds the pair only if this target has not yet recorded this source, and then records
            // it so later passes skip it.
            if (!alreadyAddedMappings.ContainsKey(targetId) || !alreadyAddedMappings[targetId].ContainsKey(sourceId))
            {
                Mapping mapping = new Mapping(mappings);
                mapping.TargetId = targetId;
                mapping.SourceId = sourceId;
                // A null global variable still produces a mapping, just without GlobalVarName.
                if (gv != null)
                {
                    mapping.GlobalVarName = gv.GetDisplayName();
                }

                mappings.Add(mapping);

                if (!alreadyAddedMappings.ContainsKey(targetId))
                {
                    alreadyAddedMappings.Add(targetId, new Dictionary<string, Mapping>());
                }

                alreadyAddedMappings[targetId][sourceId] = mapping;
            }
        }

        /// <summary>
        /// Same duplicate check and recording as AddGlobalMapping, but it stores the variable's
        /// display name in LocalVarName.
        /// </summary>
        private void AddMapping(string sourceId, string targetId, Variable variable, ref Mappings mappings, ref Dictionary<string, Dictionary<string, Mapping>> alreadyAddedMappings)
        {
            if (!alreadyAddedMappings.ContainsKey(targetId) || !alreadyAddedMappings[targetId].ContainsKey(sourceId))
            {
                Mapping mapping = new Mapping(mappings);
                mapping.TargetId = targetId;
                mapping.SourceId = sourceId;

                // A null variable still produces a mapping, just without LocalVarName.
                if (variable != null)
                {
                    mapping.LocalVarName = variable.GetDisplayName();
                }

                mappings.Add(mapping);

                if (!alreadyAddedMappings.ContainsKey(targetId))
                {
                    alreadyAddedMappings.Add(targetId, new Dictionary<string, Mapping>());
                }

                alreadyAddedMappings[targetId][sourceId] = mapping;
            }
        }

        /// <summary>
        /// Chooses the overload that matches the usage's runtime type: FB-port, alias-device I/O or
        /// group-port usage.
        /// </summary>
        bool GetSerializationId(ConversionMessages messages, GlobalVariableUsage  usage, TwinSafeGroups tsGroups, out string id)
        {
            id = null;
            bool res = false;
            // The as-casts give the arguments the static type of the concrete usage, so the more
            // specific overload is called rather than this one.
            if (usage is GlobalVariableFbPortUsage)
            {
                res = GetSerializationId(messages, usage as GlobalVariableFbPortUsage, tsGroups, out id);
            }
            else if (usage is GlobalVariableAliasDeviceIoUsage)
            {
                res = GetSerializationId(messages, usage as GlobalVariableAliasDeviceIoUsage, tsGroups, out id);
            }
            else if (usage is GlobalVariableGroupPortUsage)
            {
                res = GetSerializationId(messages, usage as GlobalVariableGroupPortUsage, tsGroups, out id);
            }

            // Any other usage type, or a null usage, leaves id null and returns false without
            // adding a message here.
            return res;
        }
        #endregion
    }
}
