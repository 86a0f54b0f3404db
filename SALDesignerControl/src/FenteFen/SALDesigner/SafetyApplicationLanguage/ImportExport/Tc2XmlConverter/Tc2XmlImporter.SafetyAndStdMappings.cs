/*
 * Builds the I/O mappings and port links that connect imported function block ports, group
 * variables and alias devices. Safety mappings locate the device through a connection and use the
 * link channel as bit offset. Standard mappings locate it through the link's parent id and
 * direction and use a fixed offset of 1. Both take the first variable bound to the port, match an
 * alias IO with TryGetIO for non-FSoE devices, record a usage on that variable and store the IO on
 * the link. Every step writes into a fresh ConversionMessages and returns early when it reports
 * failure. Wired links become a WiredLink, a local reference or a pair of global references. Which
 * one depends on whether the ports share a network or a group. All lookups go through
 * mImportInfos, so objects must already be registered there.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.VisualStudio.Modeling;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal partial class Tc2XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Maps a safety link onto the variable wired to an imported in port. The device found
        /// through connection c is added to that variable's SourceUsages at bit offset l.Channel.
        /// The matched alias IO is then stored on both the link and the connection.
        /// </summary>
        private ConversionMessages InitializeSafetyMapping(InPortImportInfo targetImportInfo, Link l, Connection c)
        {
            // Each overload starts from its own ConversionMessages, so the returned messages
            // describe only this call.
            ConversionMessages aMessage = new ConversionMessages();
            InPort t = targetImportInfo.ImportedObject;

            // A null imported port is only reported here; the Failed check that follows is what
            // keeps t from being dereferenced.
            if (t == null)
            {
                ImportMessages.FailToGetImport(aMessage, typeof(InPort).Name);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // find the variable for the InPort to connect to
            Variable v = null;
            // Only the first FbPortUsage counts. With several usages a fallback message is added
            // and the first variable still wins, e.g. usages [A, B] map to A.
            if (t.FbPortUsages == null || t.FbPortUsages.Count == 0)
            {
                ImportMessages.NoVariableDefined(aMessage, t.LocalReferenceLinkPath);
                // Besides the helper's message, an explicit Error entry is added here; the
                // out-port overload adds no such entry.
                aMessage.AddMessage(ConversionMessageKind.Error, string.Format(
                    ErrorLists.Tc2XmlImporter_InitializeSafetyMappingFbPortUsages,
                    t.LocalReferenceLinkPath));

                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }
            else
            {
                v = t.FbPortUsages.First().Variable;
                if (t.FbPortUsages.Count > 1)
                {
                    ImportMessages.MultipleVariableFallback(aMessage, t.LocalReferenceLinkPath);
                    if (aMessage.Failed)
                    {
                        return aMessage;
                    }
                }
            }

            // v is null either when the port has no usages or when the first usage carries no
            // Variable; both cases end up here.
            if (v == null)
            {
                ImportMessages.VariableAtPortNotFound(aMessage, t.LocalReferenceLinkPath);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            var variableUsages = v.SourceUsages; // get variable mapping of all related connections
            // The channel is passed on as the bit offset, and TryGetIO compares it one lower
            // against the device's BitOffsData, so channel 3 matches an IO with BitOffsData 2.
            var bitOffs = l.Channel;

            // get the device for which the given outport variable is designated
            var aliasChild = mImportInfos.GetImportInfo(c);

            // The device comes from the connection, not from the link's parent id as in the
            // standard mappings. For FSoE devices the IO lookup is skipped, io stays null and the
            // usage below gets function id 0.
            IAliasDeviceIO io = null;
            // only for non FSoE devices try to get corresponding SAL alias IO
            if (aliasChild != null && aliasChild.AliasDeviceType.Type != AliasDeviceTypeEnum.CustomFSoE)
            {
                // in port -> alias device gets out data
                // out port -> alias device gets in data 
                IoDirection directionPortToDevice = IoDirection.Out;
                // For safety links "In" gives IoDirection.In and any other value, null included,
                // gives Out; the standard mappings invert this.
                if (l.Direction == "In")
                {
                    directionPortToDevice = IoDirection.In;
                }

                // get the io of the device to which the variable is connected
                if (!this.TryGetIO(aliasChild, directionPortToDevice, bitOffs, out io))
                {
                    // aliasChild is checked in the FSoE condition above, so it is non-null by
                    // this point. The null check further down reports a missing device.
                    ImportMessages.MappingSafetyDeviceFailed(aMessage, aliasChild.DeserializedElement.Group.Name, l.Alias, aliasChild.Name);

                }

                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }

            // import mapping
            if (aliasChild != null)
            {
                // A device without a matched IO, whether FSoE or a lookup whose message did not
                // count as failed, still gets a usage, with function id 0.
                var functionId = io != null ? io.FunctionId : 0;
                variableUsages.AddUsage(aliasChild.SdsId, bitOffs, functionId);
            }
            else
            {
                // No import info exists for the connection, so no usage is recorded and the
                // connection name identifies it in the message.
                ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(SafetyAliasDeviceImportInfo), c.Name);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // assign io-ref to ioMapping
            l.AliasDeviceIO = io;

            // fallback
            c.AliasDeviceIO = io;

            return aMessage;
        }

        /// <summary>
        /// Out-port mirror of the overload above. The device goes into the bound variable's
        /// TargetUsages instead of SourceUsages, and no extra Error entry is added when the port
        /// has no variables.
        /// </summary>
        private ConversionMessages InitializeSafetyMapping(OutPortImportInfo sourceImportInfo, Link l, Connection c)
        {
            ConversionMessages aMessage = new ConversionMessages();
            OutPort f = sourceImportInfo.ImportedObject;

            // find the variable for the OutPort to connect to
            Variable v = null;
            if (f.FbPortUsages == null || f.FbPortUsages.Count == 0)
            {
                ImportMessages.NoVariableDefined(aMessage, f.LocalReferenceLinkPath);
                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }
            else
            {
                v = f.FbPortUsages.First().Variable;
                if (f.FbPortUsages.Count > 1)
                {
                    ImportMessages.MultipleVariableFallback(aMessage, f.LocalReferenceLinkPath);
                    if (aMessage.Failed)
                    {
                        return aMessage;
                    }
                }
            }

            if (v == null)
            {
                ImportMessages.VariableAtPortNotFound(aMessage, f.LocalReferenceLinkPath);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // The out port's variable lists the device among its targets, the opposite list from
            // the in-port overload.
            var variableUsages = v.TargetUsages; // get variable mapping of all related connections
            var bitOffs = l.Channel;

            // get the device for which the given outport variable is designated
            var aliasChild = this.mImportInfos.GetImportInfo(c);

            IAliasDeviceIO io = null;
            // only for non FSoE devices try to get corresponding SAL alias IO
            if (aliasChild != null && aliasChild.AliasDeviceType.Type != AliasDeviceTypeEnum.CustomFSoE)
            {
                // in port -> alias device gets out data
                // out port -> alias device gets in data 
                IoDirection directionPortToDevice = IoDirection.Out;
                // Same direction rule as the safety in-port overload: "In" gives IoDirection.In,
                // anything else Out.
                if (l.Direction == "In")
                {
                    directionPortToDevice = IoDirection.In;
                }

                // get the io of the device to which the variable is connected
                if (!this.TryGetIO(aliasChild, directionPortToDevice, bitOffs, out io))
                {
                    ImportMessages.MappingSafetyDeviceFailed(aMessage, aliasChild.DeserializedElement.Group.Name, l.Alias, aliasChild.Name);
                }

                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }

            // import mapping
            if (aliasChild != null)
            {
                var functionId = io != null ? io.FunctionId : 0;
                variableUsages.AddUsage(aliasChild.SdsId, bitOffs, functionId);
            }
            else
            {
                ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(SafetyAliasDeviceImportInfo), c.Name);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // assign io-ref to ioMapping
            l.AliasDeviceIO = io;

            // fallback
            c.AliasDeviceIO = io;

            return aMessage;
        }

        /// <summary>
        /// Finds the alias IO that a safety device exposes at an offset. A candidate needs a
        /// non-negative message offset, the requested direction, a safety type other than
        /// ProtocolData, BitOffsData equal to bitOffs minus 1 and a non-blank data type. The first
        /// match in IOs order wins. Returns false with a null IO for a null info, a null imported
        /// object or no match.
        /// </summary>
        private bool TryGetIO(SafetyAliasDeviceImportInfo aliasImportInfo, IoDirection direction, int bitOffs, out IAliasDeviceIO aliasDeviceIO)
        {
            aliasDeviceIO = null;

            if (aliasImportInfo == null)
            {
                return false;
            }

            if (aliasImportInfo.ImportedObject == null)
            {
                return false;
            }

            // Worked example: bitOffs 1 selects BitOffsData 0 and bitOffs 5 selects BitOffsData 4.
            // An IO at the right offset is still skipped if its DataType is blank or its
            // SafetyType is ProtocolData.
            aliasDeviceIO = aliasImportInfo.ImportedObject.IOs.FirstOrDefault(io =>
                io.BitOffsMessage >= 0
                && io.Direction == direction
                && io.SafetyType != IoSafetyType.ProtocolData
                && io.BitOffsData == bitOffs - 1
                && !string.IsNullOrWhiteSpace(io.DataType));

            return aliasDeviceIO != null;
        }

        /// <summary>
        /// Maps a standard link that ends on a group-level variable. The variable is searched by
        /// l.OwnerVarId among the children of the group's Vars nodes. If none matches, an empty
        /// result is returned and nothing changes. On a match the group port import info is
        /// resolved and the link's Position becomes "Group.Var", e.g. "G1.Start".
        /// </summary>
        private ConversionMessages InitializeStdGroupMappings(Link l)
        {
            ConversionMessages status = new ConversionMessages();

            // Get Variable from Network
            var v = l.Group.Children.Where(x => x is Vars).SelectMany(x => x.Children).OfType<Var>().FirstOrDefault(x => x.Id == l.OwnerVarId);

            if (v != null)
            {
                var portInfo = mImportInfos.GetImportInfo(v, string.Empty);

                if (portInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(status, typeof(OutPortImportInfo), "source");
                    return status;
                }

                // The returned status of this call is passed on to the caller.
                status = InitializeStdGroupMappings(portInfo, l, v);
                // Position is set even when the nested mapping reported failure.
                l.Position = l.Group.Name + "." + v.Name;
            }
            return status;
        }

        /// <summary>
        /// Obtains a group variable for a group alias port and records the standard device on it.
        /// The base name is "Grp_" plus the port type. It passes through CreateAutoVarName with the
        /// type's output flag, and Variable.GetOrCreate then supplies the variable from the group.
        /// The port type is added as a usage, and the device usage goes to SourceUsages for input
        /// types and TargetUsages otherwise. Only the link, not a connection, receives the IO.
        /// </summary>
        private ConversionMessages InitializeStdGroupMappings(GroupPortImportInfo grpPortImportInfo, Link l, Var var)
        {
            ConversionMessages status = new ConversionMessages();

            var grpImportInfo = mImportInfos.GetGroupImportInfo(l.Group);

            if (grpImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(status, typeof(GroupImportInfo), "target");
            }

            if (status.Failed)
            {
                return status;
            }

            var varBaseName = string.Format("Grp_{0}", grpPortImportInfo.TwinSAFEGroupAliasPortType);
            // create & add the variable as a global if it doesnt exist
            varBaseName = grpImportInfo.ImportedObject.CreateAutoVarName(varBaseName, grpPortImportInfo.TwinSAFEGroupAliasPortType.IsOutput());

            // FSoE alias are always 1 byte
            var bitOffs = 1;

            // get the device that has an element attached
            var aliasChild = mImportInfos.GetImportInfo(l.ParentId, l.Direction);
            // A missing device returns at once here instead of being reported after the IO lookup
            // as in the other standard overloads. No usage and no IO are written.
            if (aliasChild == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(status, typeof(StdAliasDeviceImportInfo), l.Alias);
                return status;
            }

            IAliasDeviceIO io = null;
            // only for non fsoe devices try to get corresponding saldesigner alias io
            if (aliasChild.AliasDeviceType.Type != AliasDeviceTypeEnum.CustomFSoE)
            {
                // Alias must have operating direction (e.g. udint inVar on in port -> alias acts as output on TwinSAFE.)			
                IoDirection directionPortToDevice = IoDirection.In;
                // Here "In" maps to IoDirection.Out and anything else to In, the reverse of the
                // safety mappings.
                if (l.Direction == "In")
                {
                    directionPortToDevice = IoDirection.Out;
                }

                // try to get the io of the device, the variable is connected to
                if (!this.TryGetIO(aliasChild, directionPortToDevice, bitOffs, out io))
                {
                    ImportMessages.MappingStandardDeviceFailed(status, aliasChild.DeserializedElement.Group.Name, l.Alias, aliasChild.Name);
                }

                if (status.Failed)
                {
                    return status;
                }
            }

            // The name passed here is the one returned by CreateAutoVarName, not the plain "Grp_"
            // base name.
            var estVar = Variable.GetOrCreate(varBaseName, grpImportInfo.ImportedObject);
            if (estVar == null)
            {
                status.AddMessage(ConversionMessageKind.Error, string.Format(
                    ErrorLists.Tc2XmlImporter_InitializeStdGroupMappingsError,
                    varBaseName));
                if (status.Failed)
                {
                    return status;
                }
            }

            estVar.AddUsage(grpPortImportInfo.TwinSAFEGroupAliasPortType);
            // for alias variables previously estVar.TargetUsages was used for out ports
            // this ist just right for std groups but not FSoE groups
            // in section TwinSAFE safety configuration the connections between alias variables and the group alias ports are imported
            VariableUsages variableUsages = grpPortImportInfo.TwinSAFEGroupAliasPortType.IsInput() ? estVar.SourceUsages : estVar.TargetUsages;
            // The function id falls back to 0 whenever no IO was matched, which includes every
            // FSoE device.
            var functionId = io != null ? io.FunctionId : 0;
            variableUsages.AddUsage(aliasChild.SdsId, bitOffs, functionId);

            // assign io-ref to ioMapping
            l.AliasDeviceIO = io;
            return status;
        }

        /// <summary>
        /// Maps a standard link that ends on a function block port in the link's group. The FB is
        /// found by l.OwnerId among the children of the group's FBs nodes, then its variable by
        /// l.OwnerVarId. If either is missing, an empty result is returned. "In" resolves the
        /// variable as a source out port and "Out" as a target in port; any other direction maps
        /// nothing.
        /// </summary>
        private ConversionMessages InitializeStdMappings(Link l)
        {
            ConversionMessages status = new ConversionMessages();

            // Get StdFB from Network
            var srcFB = l.Group.Children.Where(x => x is FBs).SelectMany(x => x.Children).OfType<FB>().FirstOrDefault(x => x.Id == l.OwnerId);

            if (srcFB != null)
            {
                // Get Variable for VarBaseName
                var srcVar = srcFB.Vars.Children.OfType<Var>().FirstOrDefault(x => x.Id == l.OwnerVarId);

                // srcFB is already known to be non-null here, so only srcVar decides whether
                // anything happens.
                if (srcFB != null && srcVar != null)
                {
                    if (l.Direction == "In")
                    {
                        // Get Variable from Network
                        var portInfo = mImportInfos.GetImportInfo(srcVar, false);

                        if (portInfo == null)
                        {
                            ImportMessages.GettingImportInfoObjectFailed(status, typeof(OutPortImportInfo), "source");
                            return status;
                        }

                        // The status of the nested mapping is returned to the caller.
                        status = InitializeStdMappings(portInfo, l, srcVar);
                    }
                    else if (l.Direction == "Out")
                    {
                        // Get Variable from Network
                        var portInfo = mImportInfos.GetImportInfo(srcVar);

                        if (portInfo == null)
                        {
                            ImportMessages.GettingImportInfoObjectFailed(status, typeof(InPortImportInfo), "target");
                            return status;
                        }

                        status = InitializeStdMappings(portInfo, l, srcVar);
                    }

                    // Position is written for every found FB and variable pair, e.g. "G1.Fb3.In1",
                    // even when the direction matched neither branch or the nested mapping failed.
                    l.Position = l.Group.Name + "." + srcFB.Name + "." + srcVar.Name;
                }
            }

            return status;
        }

        /// <summary>
        /// Standard counterpart of the safety in-port overload. The device comes from l.ParentId
        /// and l.Direction instead of a connection, and the offset is fixed at 1. Only the link
        /// receives the matched IO. The device is added to SourceUsages of the first variable bound
        /// to the in port.
        /// </summary>
        private ConversionMessages InitializeStdMappings(InPortImportInfo targetImportInfo, Link l, Var var)
        {
            ConversionMessages aMessage = new ConversionMessages();
            InPort t = targetImportInfo.ImportedObject;

            // find the variable for the InPort to connect to
            Variable v = null;
            if (t.FbPortUsages == null || t.FbPortUsages.Count == 0)
            {
                ImportMessages.NoVariableDefined(aMessage, t.LocalReferenceLinkPath);
                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }
            else
            {
                v = t.FbPortUsages.First().Variable;
                if (t.FbPortUsages.Count > 1)
                {
                    ImportMessages.MultipleVariableFallback(aMessage, t.LocalReferenceLinkPath);
                    if (aMessage.Failed)
                    {
                        return aMessage;
                    }
                }
            }

            if (v == null)
            {
                ImportMessages.VariableAtPortNotFound(aMessage, t.LocalReferenceLinkPath);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            var variableUsages = v.SourceUsages; // get variable mapping of all related connections
            var bitOffs = 1; // Alias always have 1 byte

            // get the device for which the given outport variable is designated
            var aliasChild = mImportInfos.GetImportInfo(l.ParentId, l.Direction);

            // With the fixed offset of 1, TryGetIO can only match an IO whose BitOffsData is 0;
            // FSoE devices skip the lookup and keep io null.
            IAliasDeviceIO io = null;
            // only for non FSoE devices try to get corresponding SAL alias IO
            if (aliasChild != null && aliasChild.AliasDeviceType.Type != AliasDeviceTypeEnum.CustomFSoE)
            {
                // in port -> alias device gets out data
                // out port -> alias device gets in data 
                IoDirection directionPortToDevice = IoDirection.In;
                // "In" gives IoDirection.Out and any other value gives In, the opposite of the
                // safety overloads.
                if (l.Direction == "In")
                {
                    directionPortToDevice = IoDirection.Out;
                }

                // get the io of the device to which the variable is connected
                if (!this.TryGetIO(aliasChild, directionPortToDevice, bitOffs, out io))
                {
                    ImportMessages.MappingStandardDeviceFailed(aMessage, aliasChild.DeserializedElement.Group.Name, l.Alias, aliasChild.Name);
                }

                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }

            // import mapping
            if (aliasChild != null)
            {
                var functionId = io != null ? io.FunctionId : 0;
                variableUsages.AddUsage(aliasChild.SdsId, bitOffs, functionId);
            }
            else
            {
                // No device import info exists for this parent id and direction, so nothing is
                // recorded and the alias name identifies the link in the message.
                ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(StdAliasDeviceImportInfo), l.Alias);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // assign io-ref to ioMapping
            l.AliasDeviceIO = io;

            return aMessage;
        }

        /// <summary>
        /// Same as the standard in-port overload, except that the device is added to TargetUsages
        /// of the first variable bound to the out port.
        /// </summary>
        private ConversionMessages InitializeStdMappings(OutPortImportInfo sourceImportInfo, Link l, Var var)
        {
            ConversionMessages aMessage = new ConversionMessages();
            OutPort f = sourceImportInfo.ImportedObject;

            // find the variable for the OutPort to connect to
            Variable v = null;
            if (f.FbPortUsages == null || f.FbPortUsages.Count == 0)
            {
                ImportMessages.NoVariableDefined(aMessage, f.LocalReferenceLinkPath);
                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }
            else
            {
                v = f.FbPortUsages.First().Variable;
                if (f.FbPortUsages.Count > 1)
                {
                    ImportMessages.MultipleVariableFallback(aMessage, f.LocalReferenceLinkPath);
                    if (aMessage.Failed)
                    {
                        return aMessage;
                    }
                }
            }

            if (v == null)
            {
                ImportMessages.VariableAtPortNotFound(aMessage, f.LocalReferenceLinkPath);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            var variableUsages = v.TargetUsages; // get variable mapping of all related connections
            var bitOffs = 1; // Alias always have 1 byte

            // get the device for which the given outport variable is designated
            var aliasChild = mImportInfos.GetImportInfo(l.ParentId, l.Direction);

            IAliasDeviceIO io = null;
            // only for non FSoE devices try to get corresponding SAL alias IO
            if (aliasChild != null && aliasChild.AliasDeviceType.Type != AliasDeviceTypeEnum.CustomFSoE)
            {
                // in port -> alias device gets out data
                // out port -> alias device gets in data 
                IoDirection directionPortToDevice = IoDirection.In;
                if (l.Direction == "In")
                {
                    directionPortToDevice = IoDirection.Out;
                }

                // get the io of the device to which the variable is connected
                if (!this.TryGetIO(aliasChild, directionPortToDevice, bitOffs, out io))
                {
                    ImportMessages.MappingStandardDeviceFailed(aMessage, aliasChild.DeserializedElement.Group.Name, l.Alias, aliasChild.Name);
                }

                if (aMessage.Failed)
                {
                    return aMessage;
                }
            }

            // import mapping
            if (aliasChild != null)
            {
                var functionId = io != null ? io.FunctionId : 0;
                variableUsages.AddUsage(aliasChild.SdsId, bitOffs, functionId);
            }
            else
            {
                ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(StdAliasDeviceImportInfo), l.Alias);
            }

            if (aMessage.Failed)
            {
                return aMessage;
            }

            // assign io-ref to ioMapping
            l.AliasDeviceIO = io;

            return aMessage;
        }

        /// <summary>
        /// Same match rules as the safety-device overload. The standard mappings here all pass
        /// bitOffs 1, so for them only IOs with BitOffsData 0 can be found.
        /// </summary>
        private bool TryGetIO(StdAliasDeviceImportInfo aliasImportInfo, IoDirection direction, int bitOffs, out IAliasDeviceIO aliasDeviceIO)
        {
            aliasDeviceIO = null;

            if (aliasImportInfo == null)
            {
                return false;
            }

            if (aliasImportInfo.ImportedObject == null)
            {
                return false;
            }

            aliasDeviceIO = aliasImportInfo.ImportedObject.IOs.FirstOrDefault(io =>
                io.BitOffsMessage >= 0
                && io.Direction == direction
                && io.SafetyType != IoSafetyType.ProtocolData
                && io.BitOffsData == bitOffs - 1
                && !string.IsNullOrWhiteSpace(io.DataType));

            return aliasDeviceIO != null;
        }

        /// <summary>
        /// Turns a link between two function block ports into model links. The parent FB
        /// (l.ParentId) supplies the source out port via l.VarId, and the owner FB (l.OwnerId)
        /// supplies the target in port via l.OwnerVarId. Both FBs are searched only in fbList. If
        /// either FB is missing, nothing happens and an empty result is returned.
        /// </summary>
        private ConversionMessages InitializeWiredLinkMappings(Link l, IEnumerable<FB> fbList)
        {
            ConversionMessages aMessage = new ConversionMessages();

            var parentFB = fbList.FirstOrDefault(x => x.Id == l.ParentId);

            var ownerFB = fbList.FirstOrDefault(x => x.Id == l.OwnerId);

            if (parentFB != null && ownerFB != null)
            {
                var parentVar = parentFB.Vars.Children.OfType<Var>().FirstOrDefault(x => x.Id == l.VarId);
                var ownerVar = ownerFB.Vars.Children.OfType<Var>().FirstOrDefault(x => x.Id == l.OwnerVarId);

                // All eight import-info lookups run before the single Failed check below, so every
                // missing piece is reported in one pass rather than only the first.
                var targetPortImportInfo = mImportInfos.GetImportInfo(ownerVar);
                if (targetPortImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(InPortImportInfo), "target");
                }

                var sourcePortImportInfo = mImportInfos.GetImportInfo(parentVar, false);
                if (sourcePortImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(OutPortImportInfo), "source");
                }

                var targetFBInfo = mImportInfos.GetImportInfo(ownerFB);
                if (targetFBInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(FunctionBlockImportInfo), "target");
                }

                var sourceFBInfo = mImportInfos.GetImportInfo(parentFB);
                if (sourceFBInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(FunctionBlockImportInfo), "source");
                }

                // The FB must sit directly under an FBs node inside a Group, since these explicit
                // casts throw InvalidCastException for any other parent type.
                var targetNetworkInfo = mImportInfos.GetImportInfo((FBs)ownerFB.Parent);
                if (targetNetworkInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(NetworkImportInfo), "target");
                }

                var sourceNetworkInfo = mImportInfos.GetImportInfo((FBs)parentFB.Parent);
                if (sourceNetworkInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(NetworkImportInfo), "source");
                }

                var targetGroupInfo = mImportInfos.GetImportInfo((Group)ownerFB.Parent.Parent);
                if (targetGroupInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(GroupImportInfo), "target");
                }

                var sourceGroupInfo = mImportInfos.GetImportInfo((Group)parentFB.Parent.Parent);
                if (sourceGroupInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(aMessage, typeof(GroupImportInfo), "source");
                }

                if (aMessage.Failed)
                {
                    return aMessage;
                }

                // The channel interface is read from the target's master port when it has one,
                // otherwise from the port itself, before any link exists. This lets it be restored
                // below if linking changes it.
                var targetPort = targetPortImportInfo.ImportedObject.GetMaster() ?? targetPortImportInfo.ImportedObject;
                var channelInterface = targetPort.ChannelInterface;

                // Ports in the same network get a direct WiredLink; ports in different networks of
                // one group get a local reference; ports in different groups get global references
                // in both directions.
                if (sourceNetworkInfo.DeserializedElement == targetNetworkInfo.DeserializedElement)
                {
                    var store = sourceFBInfo.ImportedObject.Store;
                    // The modeling store only accepts changes inside a transaction. Creating the
                    // WiredLink with the two role assignments connects the ports, and Commit keeps
                    // the change.
                    using (var transaction = store.TransactionManager.BeginTransaction())
                    {
                        var roleAssignments = new RoleAssignment[]
                        {
                            new RoleAssignment(WiredLink.TargetFunctionBlockPortDomainRoleId, targetPortImportInfo.ImportedObject),
                            new RoleAssignment(WiredLink.SourceFunctionBlockPortDomainRoleId, sourcePortImportInfo.ImportedObject)
                        };

                        new WiredLink(store, roleAssignments);
                        transaction.Commit();
                    }
                }
                else if (targetGroupInfo.DeserializedElement == sourceGroupInfo.DeserializedElement)
                {
                    // Only the target port records a reference to the source here, unlike the
                    // global case where both sides record one.
                    targetPortImportInfo.ImportedObject.AddLocalRefLink(sourcePortImportInfo.ImportedObject);
                }
                else
                {
                    // Each side receives the dotted path of the other. The target port gets the
                    // source's "Group.Network.Instance.Port", e.g. "G1.N2.Fb4.Out1", and the
                    // source port gets the target's path.
                    var targetPath = string.Format("{0}.{1}.{2}.{3}",
                        sourceGroupInfo.Name,
                        sourceNetworkInfo.ImportedObject.NetworkName,
                        sourceFBInfo.ImportedObject.InstanceName,
                        sourcePortImportInfo.ImportedObject.PortName);

                    var sourcePath = string.Format("{0}.{1}.{2}.{3}",
                        targetGroupInfo.Name,
                        targetNetworkInfo.ImportedObject.NetworkName,
                        targetFBInfo.ImportedObject.InstanceName,
                        targetPortImportInfo.ImportedObject.PortName);

                    targetPortImportInfo.ImportedObject.AddGlobalRefLink(sourcePortImportInfo.ImportedObject, targetPath);
                    sourcePortImportInfo.ImportedObject.AddGlobalRefLink(targetPortImportInfo.ImportedObject, sourcePath);
                }

                // If creating the link altered the port's channel interface, the value captured
                // before linking is written back in its own transaction.
                if (targetPort.ChannelInterface != channelInterface)
                {
                    using (var transaction = targetPort.Store.TransactionManager.BeginTransaction())
                    {
                        targetPort.ChannelInterface = channelInterface;
                        transaction.Commit();
                    }
                }
            }

            return aMessage;
        }
    }
}
