/*
 * Resolves one imported mapping entry, given as a source and a target element, into links in the
 * designer model. Process-data items on alias devices can be wired to group ports through group
 * variables, to the com-error acknowledge or dynamic safe-address setting of a safety alias
 * device, or directly to another device's process-data item through an auto-named variable. Each
 * InitializeMapping overload collects problems in a ConversionMessages object and returns it as
 * soon as it reports failure, so later steps can rely on the lookups before them having succeeded.
 * All lookups go through the shared mImportInfos registry, so the alias devices, groups and group
 * ports involved must be imported before their mappings, or the lookups fail with messages.
 * TryGetIO locates the alias device IO that a process-data item's bit offset and direction refer
 * to. Group alias ports are created on demand inside a model store transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using EnvDTE;
using EnvDTE80;
using System.Text.RegularExpressions;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping;
using Microsoft.VisualStudio.Shell.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Connects an input process-data item of an alias device to a group's input port. The
        /// alias IO at the item's message bit offset is found, a group alias port of the target's
        /// port type is reused or created, and the link is recorded on a global variable, a named
        /// local variable or the port's default group variable, depending on which name the mapping
        /// carries.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source, GroupPort target)
        {
            var result = new ConversionMessages();
            // Both null checks run before the first return, so a call with both arguments missing
            // reports two messages instead of one.
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            // Stop here because every later step dereferences source and target.
            if (result.Failed)
            {
                return result;
            }

            // Only an input port can receive data from a process-data item; an output port here is
            // reported as an unsupported mapping type rather than silently ignored.
            if (!target.IsInPort)
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            if (result.Failed)
            {
                return result;
            }

            // Only items on alias devices are handled; items on a target system configuration
            // throw, and an item with neither is reported as unsupported.
            if (source.Pdo.AliasDevice != null)
            {
                var aliasImportInfo = this.mImportInfos.GetImportInfo(source.Pdo.AliasDevice);
                if (aliasImportInfo == null)
                {
                    // When the XML gives no alias name, the message carries an empty string as the
                    // device name.
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.AliasDeviceImportInfo), source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                IAliasDeviceIO io;
                // The item's BitOffs is matched against the IO's message bit offset with direction
                // In; on failure the device is named by its alias name, or by the import info name
                // if none is specified.
                if (!TryGetIO(aliasImportInfo, IoDirection.In, source.BitOffs, out io))
                {
                    ImportMessages.GettingIOFailed(result, source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : aliasImportInfo.Name, true, source.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                // The port and group lookups both run before the failure check, so both missing
                // infos are reported together.
                var targetImportInfo = this.mImportInfos.GetImportInfo(target);
                if (targetImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.GroupPortImportInfo), "target");
                }

                var groupImportInfo = this.mImportInfos.GetGroupImportInfo(target);
                if (groupImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.GroupImportInfo), "target");
                }

                if (result.Failed)
                {
                    return result;
                }

                // Check if group port already exists
                var store = groupImportInfo.ImportedObject.Store;
                // Ports are keyed by type within the group, so several mappings to the same port
                // type share one TwinSAFEGroupAliasPort instead of creating duplicates.
                TwinSAFEGroupAliasPort groupPort = groupImportInfo.ImportedObject.TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == targetImportInfo.TwinSAFEGroupAliasPortType);
                if (groupPort == null)
                {
                    // The new port is named only by the text of its port type enum value.
                    String portName = String.Format("{0}", targetImportInfo.TwinSAFEGroupAliasPortType.ToString());

                    var propAss = new List<PropertyAssignment>
                    {
                        new PropertyAssignment(TwinSAFEGroupAliasPortBase.NameDomainPropertyId, portName),
                        new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, targetImportInfo.TwinSAFEGroupAliasPortType)
                    };

                    // Creating the port and adding it to the group change the model store, so both
                    // happen inside one transaction; the port is then also added to the group port
                    // import info's imported object.
                    using (Transaction transaction = store.TransactionManager.BeginTransaction())
                    {
                        groupPort = new TwinSAFEGroupAliasPort(store, propAss.ToArray());
                        groupImportInfo.ImportedObject.TwinSAFEGroupAliasPorts.Add(groupPort);
                        transaction.Commit();
                        targetImportInfo.ImportedObject.Add(groupPort);
                    }
                }

                // Reports the group name and port type if no port is available at this point.
                if (groupPort == null)
                {
                    var groupName = groupImportInfo.Name;
                    ImportMessages.GettingGroupPortFailed(result, groupName, targetImportInfo.TwinSAFEGroupAliasPortType);
                    return result;
                }

                // Global variable case: the registry supplies the variable, which records both the
                // wrapped alias IO and the port as usages, and the port keeps a reference to it by
                // id and name.
                if (mapping.GlobalVarNameSpecified == true)
                {
                    var var = this.mImportInfos.GetGlobalVariable(mapping.GlobalVarName);

                    var.AddUsage(new AliasDeviceIOSpecifierWrapper(io));
                    var.AddUsage(groupPort);                    

                    groupPort.AddGlobalVariableReference(var.Id, mapping.GlobalVarName);
                }
                else if (mapping.LocalVarNameSpecified == true)
                {
                    // Local variable case: the named variable is looked up or created in the
                    // port's safety application; if that yields null, the group name is fetched
                    // again for the MissingVariable message.
                    var groupVar = Variable.GetOrCreate(mapping.LocalVarName, groupPort.SafetyApplication);
                    if (groupVar != null)
                    {
                        groupVar.AddUsage(new AliasDeviceIOSpecifierWrapper(io));
                        groupVar.AddUsage(groupPort);
                    }
                    else
                    {
                        string groupName = String.Empty;
                        var groupIomportInfo = this.mImportInfos.GetGroupImportInfo(target);
                        if (groupIomportInfo != null)
                        {
                            groupName = groupIomportInfo.Name;
                        }

                        ImportMessages.MissingVariable(result, mapping.LocalVarName, groupName, source, target);
                        return result;
                    }
                }
                else
                {
                    // Neither name given: the port's stored default variable is used if set;
                    // otherwise a name built as "Grp_" plus the port type is passed through
                    // CreateAutoVarName and stored as the default, so later mappings to this port
                    // reuse the same variable.
                    string groupVarName = null;
                    if (mapping.LocalVarNameSpecified == true)
                    {
                        groupVarName = mapping.LocalVarName;
                    }
                    else if (targetImportInfo.DefaultVariableSpecified == true)
                    {
                        groupVarName = targetImportInfo.DefaultVariable;
                    }
                    else
                    {
                        groupVarName = String.Format("Grp_{0}", targetImportInfo.TwinSAFEGroupAliasPortType);
                        groupVarName = groupImportInfo.ImportedObject.CreateAutoVarName(groupVarName, false);

                        targetImportInfo.DefaultVariable = groupVarName;
                    }    

                    // The default variable lives in the group's imported safety application, not
                    // in the port's.
                    var groupVar = Variable.GetOrCreate(groupVarName, groupImportInfo.ImportedObject);       
                    if (groupVar == null)
                    {                            
                        string groupName = String.Empty;
                        if (groupImportInfo != null)
                        {
                            groupName = groupImportInfo.Name;
                        }

                        ImportMessages.MissingVariable(result, groupVarName, groupName, source, target);
                        return result;
                    }

                    // Only the port is added as a plain usage here; the alias IO is recorded below
                    // as a source usage by device id, offset and function id.
                    groupVar.AddUsage(groupPort);

                    // The data bit offset is shifted by one before storing, for example
                    // BitOffsData 0 is stored as 1 and 7 as 8.
                    var mappingIoBOff = io.BitOffsData + 1; //avoid value 0

                    // SourceUsages is used because the alias device input feeds the group
                    // variable; the device is identified by the SdsId of its import info.
                    groupVar.SourceUsages.AddUsage(aliasImportInfo.SdsId, mappingIoBOff, io.FunctionId, false);
                }
            }
            else if (source.Pdo.TargetSystemConfiguration != null)
            {
                throw new NotImplementedException("Connection from a TargetSystem's input to a Group's Port is not implemented yet.");
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }
            
            return result;
        }

        /// <summary>
        /// Makes the input IO at a process-data item's bit offset the com-error acknowledge signal
        /// of the safety alias device that owns the target, provided the device supports that
        /// setting.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source, SafetyAliasDeviceComErrAck target)
        {
            var result = new ConversionMessages();
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            if (result.Failed)
            {
                return result;
            }

            // The target's import info is looked up through the safety alias device that the
            // ComErrAck element belongs to, and checked before the source side is examined.
            var targetImportInfo = this.mImportInfos.GetImportInfo(target.SafetyAliasDevice);
            if (targetImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.AliasDeviceImportInfo), target.SafetyAliasDevice.AliasNameSpecified ? target.SafetyAliasDevice.AliasName : string.Empty);
            }

            if (result.Failed)
            {
                return result;
            }

            if (source.Pdo.AliasDevice != null)
            {
                var aliasImportInfo = this.mImportInfos.GetImportInfo(source.Pdo.AliasDevice);
                if (aliasImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                IAliasDeviceIO io;
                if (!TryGetIO(aliasImportInfo, IoDirection.In, source.BitOffs, out io))
                {
                    ImportMessages.GettingIOFailed(result, source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : aliasImportInfo.Name, true, source.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                // The imported object may be a plain alias device; only a SafetyAliasDevice
                // carries the setting, otherwise MissingImportedObject is reported.
                var safetyAliasDevice = targetImportInfo.ImportedObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;
                if (safetyAliasDevice == null)
                {
                    ImportMessages.MissingImportedObject(result, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice), targetImportInfo.Name);
                }

                if (result.Failed)
                {
                    return result;
                }

                // A device that does not support com-error acknowledge gets an InvalidSetting
                // message and is left unchanged.
                if (!safetyAliasDevice.IsComErrAckSupported)
                {
                    ImportMessages.InvalidSetting(result, "ComErrAck", safetyAliasDevice);
                }

                if (result.Failed)
                {
                    return result;
                }

                // Assigning replaces whatever acknowledge link the device held before, so the last
                // mapping processed for a device determines the result.
                safetyAliasDevice.ComErrAck = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDeviceComErrAck(io);
            }
            else if (source.Pdo.TargetSystemConfiguration != null)
            {
                throw new NotImplementedException("Connection from a TargetSystem's input to a Group's Port is not implemented yet.");
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            return result;
        }

        /// <summary>
        /// Makes the input IO at a process-data item's bit offset the dynamic portion of the safe
        /// address of the safety alias device that owns the target, provided the device supports
        /// it; the steps match the com-error acknowledge overload.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source, SafetyAliasDeviceDynPortionSafeAddress target)
        {
            var result = new ConversionMessages();
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            if (result.Failed)
            {
                return result;
            }

            // As in the acknowledge overload, the target device's import info must exist before
            // any source-side lookup is done.
            var targetImportInfo = this.mImportInfos.GetImportInfo(target.SafetyAliasDevice);
            if (targetImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.AliasDeviceImportInfo), target.SafetyAliasDevice.AliasNameSpecified ? target.SafetyAliasDevice.AliasName : string.Empty);
            }

            if (result.Failed)
            {
                return result;
            }

            if (source.Pdo.AliasDevice != null)
            {
                var aliasImportInfo = this.mImportInfos.GetImportInfo(source.Pdo.AliasDevice);
                if (aliasImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                IAliasDeviceIO io;
                if (!TryGetIO(aliasImportInfo, IoDirection.In, source.BitOffs, out io))
                {
                    ImportMessages.GettingIOFailed(result, source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : aliasImportInfo.Name, true, source.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                // The as-cast yields null when the imported object is not a SafetyAliasDevice,
                // which is reported instead of throwing.
                var safetyAliasDevice = targetImportInfo.ImportedObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice;
                if (safetyAliasDevice == null)
                {
                    ImportMessages.MissingImportedObject(result, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice), targetImportInfo.Name);
                }

                if (result.Failed)
                {
                    return result;
                }

                // Devices without dynamic safe-address support get an InvalidSetting message
                // naming this setting.
                if (!safetyAliasDevice.IsDynamicPortionSafetyAddressSupported)
                {
                    ImportMessages.InvalidSetting(result, "DynamicPortionSafeAddress", safetyAliasDevice);
                }

                if (result.Failed)
                {
                    return result;
                }

                // The IO is wrapped in the same SafetyAliasDeviceComErrAck type used by the
                // acknowledge overload before being assigned.
                safetyAliasDevice.DynamicPortionSafetyAddress = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDeviceComErrAck(io);                              
            }
            else if (source.Pdo.TargetSystemConfiguration != null)
            {
                throw new NotImplementedException("Connection from a TargetSystem's input to a Group's Port is not implemented yet.");
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            return result;
        }

        /// <summary>
        /// Wires a process-data item of one alias device directly to one of another alias device,
        /// both sides being alias devices. The source IO is looked up as an input and the target IO
        /// as an output, and a freshly named variable in one of the two groups records both as
        /// usages.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source, PdoItem target)
        {
            var result = new ConversionMessages();
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            if (result.Failed)
            {
                return result;
            }

            // Any mix involving a target system configuration or a non-alias item falls through to
            // the unsupported-type message at the end.
            if ((source.Pdo.AliasDevice != null) && (target.Pdo.AliasDevice != null))
            {
                // get Alias Device on the source side    
                var aliasImportInfoSource = this.mImportInfos.GetImportInfo(source.Pdo.AliasDevice);
                if (aliasImportInfoSource == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                // An import info can exist without an imported object, so the device itself is
                // checked separately.
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDeviceSource = aliasImportInfoSource.ImportedObject;
                if (aliasDeviceSource == null)
                {
                    ImportMessages.MissingImportedObject(result, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice), aliasImportInfoSource.Name);
                }

                if (result.Failed)
                {
                    return result;
                }

                // get output from the source alias device
                IAliasDeviceIO sourceIO;
                if (!TryGetIO(aliasImportInfoSource, IoDirection.In, source.BitOffs, out sourceIO))
                {
                    ImportMessages.GettingIOFailed(result, source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : aliasImportInfoSource.Name, true, source.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                // get the group on the source side
                var groupImportInfoSource = this.mImportInfos.GetImportInfo(source.Pdo.AliasDevice.AliasDevices.TwinSafeGroup);
                if (groupImportInfoSource == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(GroupImportInfo), source.Pdo.AliasDevice.AliasDevices.TwinSafeGroup.NameSpecified ? source.Pdo.AliasDevice.AliasDevices.TwinSafeGroup.Name : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                // get the target alias device 
                var aliasImportInfoTarget = this.mImportInfos.GetImportInfo(target.Pdo.AliasDevice);
                if (aliasImportInfoTarget == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), target.Pdo.AliasDevice.AliasNameSpecified ? target.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDeviceTarget = aliasImportInfoTarget.ImportedObject;
                if (aliasDeviceTarget == null)
                {
                    ImportMessages.MissingImportedObject(result, typeof(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice), aliasImportInfoTarget.Name);
                }

                if (result.Failed)
                {
                    return result;
                }

                // get input on the target alias device
                IAliasDeviceIO targetIO;
                // The target item is resolved with direction Out, the opposite of the source.
                if (!TryGetIO(aliasImportInfoTarget, IoDirection.Out, target.BitOffs, out targetIO))
                {
                    ImportMessages.GettingIOFailed(result, target.Pdo.AliasDevice.AliasNameSpecified ? target.Pdo.AliasDevice.AliasName : aliasImportInfoTarget.Name, true, target.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                // get the group on the target side
                var groupImportInfoTarget = this.mImportInfos.GetImportInfo(target.Pdo.AliasDevice.AliasDevices.TwinSafeGroup);
                if (groupImportInfoTarget == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(GroupImportInfo), target.Pdo.AliasDevice.AliasDevices.TwinSafeGroup.NameSpecified ? target.Pdo.AliasDevice.AliasDevices.TwinSafeGroup.Name : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                // Picks the group that owns the link variable: if only the source device has
                // internal IOs, the target's group; if only the target has them, the source's
                // group; otherwise the target's group. For example, a source able to hold internal
                // IOs with two of them and a target that cannot gives the target's group.
                SafetyApplication safetyApplication = null;
                string varApplicationName = string.Empty;
                // A device that can hold internal IOs but has none fails the Count check and lands
                // in the final branch.
                if (aliasDeviceSource.CanHaveInternalIOs && aliasDeviceSource.InternalIOs.Count() > 0 && !aliasDeviceTarget.CanHaveInternalIOs)
                {                   
                    safetyApplication = groupImportInfoTarget.ImportedObject;
                    varApplicationName = groupImportInfoTarget.Name;
                }
                else if (aliasDeviceTarget.CanHaveInternalIOs && aliasDeviceTarget.InternalIOs.Count() > 0 && !aliasDeviceSource.CanHaveInternalIOs)
                {
                    safetyApplication = groupImportInfoSource.ImportedObject;
                    varApplicationName = groupImportInfoSource.Name;
                }
                else // both alias devices can either have or have not internal IOs, both are still external IOs (e.g. VminusOut on side A and VminusIn on side B)
                {
                    safetyApplication = groupImportInfoTarget.ImportedObject;
                    varApplicationName = groupImportInfoTarget.Name;
                }

                // Create a variable for the mapping
                if (safetyApplication != null)
                {                    
                    String varName = "directMapping";                   
                    // The variable name passed on is the one CreateAutoVarName derives from
                    // "directMapping", not the literal base name.
                    var varDispName = safetyApplication.CreateAutoVarName(varName, true);

                    var var = Variable.GetOrCreate(varDispName, safetyApplication);
                    if (var == null)
                    {
                        ImportMessages.MissingVariable(result, varDispName, varApplicationName, source, target);
                        return result;
                    }

                    // Both ends store their data bit offset plus one, as in the group overloads,
                    // but the device id here comes from each IO's own alias device.
                    var.TargetUsages.AddUsage(targetIO.AliasDevice.SdsId, targetIO.BitOffsData + 1, targetIO.FunctionId, false);
                    var.SourceUsages.AddUsage(sourceIO.AliasDevice.SdsId, sourceIO.BitOffsData + 1, sourceIO.FunctionId, false);                        
                }
                else
                {
                    ImportMessages.UnsupportedMappingType(result, source, target);
                }                
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            return result;
        }

        /// <summary>
        /// Entry for mappings that start at a group port: it requires an output port and forwards
        /// to the PdoItem overload when the target is a process-data item, merging that overload's
        /// messages into its own result.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, GroupPort source, SerializationIdElement target)
        {
            var result = new ConversionMessages();
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            if (result.Failed)
            {
                return result;
            }

            // An input port cannot be a mapping source, so it is reported as unsupported before
            // the target type is examined.
            if (!source.IsOutPort)
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            if (result.Failed)
            {
                return result;
            }

            // Any target other than a PdoItem is reported as an unsupported mapping type.
            if (target is PdoItem)
            {
                result.AddMessages(this.InitializeMapping(mapping, source, target as PdoItem));
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            return result;
        }

        /// <summary>
        /// Connects a group's output port to an output process-data item of an alias device; it
        /// mirrors the item-to-port overload with directions reversed, recording the alias IO as a
        /// target usage in the default-variable case.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, GroupPort source, PdoItem target)
        {
            var result = new ConversionMessages();
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "target");
            }

            if (result.Failed)
            {
                return result;
            }

            if (target.Pdo.AliasDevice != null)
            {
                var targetImportInfo = this.mImportInfos.GetImportInfo(target.Pdo.AliasDevice);
                if (targetImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(AliasDeviceImportInfo), target.Pdo.AliasDevice.AliasNameSpecified ? target.Pdo.AliasDevice.AliasName : string.Empty);
                }

                if (result.Failed)
                {
                    return result;
                }

                IAliasDeviceIO io;
                // Output items are looked up with direction Out, and the failure message is given
                // false for its input flag.
                if (!TryGetIO(targetImportInfo, IoDirection.Out, target.BitOffs, out io))
                {
                    ImportMessages.GettingIOFailed(result, target.Pdo.AliasDevice.AliasNameSpecified ? target.Pdo.AliasDevice.AliasName : targetImportInfo.Name, false, target.BitOffs);
                }

                if (result.Failed)
                {
                    return result;
                }

                var sourceImportInfo = this.mImportInfos.GetImportInfo(source);
                if (sourceImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.GroupPortImportInfo), "source");
                }

                var groupImportInfo = this.mImportInfos.GetGroupImportInfo(source);
                if (groupImportInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(result, typeof(Tc3XmlImporter.GroupImportInfo), "source");
                }

                if (result.Failed)
                {
                    return result;
                }

                // Check if group port already exists
                var store = groupImportInfo.ImportedObject.Store;
                // Ports are reused per type exactly as on the input side, here keyed on the source
                // port's type.
                TwinSAFEGroupAliasPort groupPort = groupImportInfo.ImportedObject.TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == sourceImportInfo.TwinSAFEGroupAliasPortType);
                if (groupPort == null)
                {                    
                    String portName = String.Format("{0}", sourceImportInfo.TwinSAFEGroupAliasPortType.ToString());

                    var propAss = new List<PropertyAssignment>
                    {
                        new PropertyAssignment(TwinSAFEGroupAliasPortBase.NameDomainPropertyId, portName),
                        new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, sourceImportInfo.TwinSAFEGroupAliasPortType)
                    };
 
                    // Port creation and attachment to the group share one store transaction; the
                    // port is then also added to the source port import info's imported object.
                    using (Transaction transaction = store.TransactionManager.BeginTransaction())
                    {
                        groupPort = new TwinSAFEGroupAliasPort(store, propAss.ToArray());
                        groupImportInfo.ImportedObject.TwinSAFEGroupAliasPorts.Add(groupPort);
                        transaction.Commit();
                        sourceImportInfo.ImportedObject.Add(groupPort);
                    }
                }

                if (groupPort == null)
                {
                    var groupName = groupImportInfo.Name;
                    ImportMessages.GettingGroupPortFailed(result, groupName, sourceImportInfo.TwinSAFEGroupAliasPortType);
                    return result;
                }

                // Global variable case: the port is registered as a usage and given a reference to
                // the variable by id and name, and the wrapped alias IO is added as another usage.
                if (mapping.GlobalVarNameSpecified == true)
                {
                    var var = this.mImportInfos.GetGlobalVariable(mapping.GlobalVarName);

                    var.AddUsage(groupPort);

                    groupPort.AddGlobalVariableReference(var.Id, mapping.GlobalVarName);

                    var.AddUsage(new AliasDeviceIOSpecifierWrapper(io));
                }
                else if (mapping.LocalVarNameSpecified == true)
                {
                    // The named local variable is looked up or created in the port's safety
                    // application; a null result produces a MissingVariable message with the
                    // group's name when available.
                    var groupVar = Variable.GetOrCreate(mapping.LocalVarName, groupPort.SafetyApplication);
                    if (groupVar != null)
                    {                
                        groupVar.AddUsage(groupPort);       
                        groupVar.AddUsage(new AliasDeviceIOSpecifierWrapper(io));
                    }
                    else
                    {
                        string groupName = string.Empty; 
                        var groupIomportInfo = this.mImportInfos.GetGroupImportInfo(source);
                        if (groupIomportInfo != null)
                        {
                            groupName = groupIomportInfo.Name;
                        }
                        ImportMessages.MissingVariable(result, mapping.LocalVarName, groupName, source, target);
                        return result;
                    }
                }
                else
                {
                    // The default name is chosen as on the input side; the generated "Grp_" name
                    // is stored on the source port's import info so further mappings from this
                    // port reuse it.
                    string groupVarName = null;
                    if (mapping.LocalVarNameSpecified == true)
                    {
                        groupVarName = mapping.LocalVarName;
                    }
                    else if (sourceImportInfo.DefaultVariableSpecified == true)
                    {
                        groupVarName = sourceImportInfo.DefaultVariable;
                    }
                    else
                    {
                        groupVarName = String.Format("Grp_{0}", sourceImportInfo.TwinSAFEGroupAliasPortType);
                        groupVarName = groupImportInfo.ImportedObject.CreateAutoVarName(groupVarName, false);

                        sourceImportInfo.DefaultVariable = groupVarName;
                    }

                    // A null variable stops the mapping with a MissingVariable message naming the
                    // group.
                    var groupVar = Variable.GetOrCreate(groupVarName, groupImportInfo.ImportedObject);
                    if (groupVar == null)
                    {    
                        string groupName = string.Empty;
                        if (groupImportInfo != null)
                        {
                            groupName = groupImportInfo.Name;
                        }

                        ImportMessages.MissingVariable(result, groupVarName, groupName, source, target);
                        return result;
                    }
                    
                    groupVar.AddUsage(groupPort);                  
                    
                    // Data bit offset 0 is stored as 1 here as well, so the two directions use the
                    // same encoding.
                    var mappingIoBOff = io.BitOffsData + 1; //avoid value 0

                    // TargetUsages is used because the group variable drives the alias device
                    // output; the device is identified by its import info's SdsId.
                    groupVar.TargetUsages.AddUsage(targetImportInfo.SdsId, mappingIoBOff, io.FunctionId, false);                    
                }
            }
            else if (target.Pdo.TargetSystemConfiguration != null)
            {
                // Group-port to target-system mappings are not handled and abort the import with
                // an exception.
                throw new NotImplementedException("Connection from a Group's Port to a TargetSystem's Port is not implemented yet.");
            }
            else
            {
                ImportMessages.UnsupportedMappingType(result, source, target);
            }

            return result;
        }

        /// <summary>
        /// Finds the IO of an imported alias device matching a message bit offset and direction.
        /// Regular IOs are searched first; internal IOs are searched only when nothing matched and
        /// the device is in local linking mode. The out value is null whenever false is returned.
        /// </summary>
        private bool TryGetIO(AliasDeviceImportInfo aliasImportInfo, IoDirection direction, int bitOffs, out IAliasDeviceIO aliasDeviceIO)
        {
            aliasDeviceIO = null;
            // A missing import info or imported object is a plain failure, not an exception, so
            // callers can turn it into a GettingIOFailed message.
            if (aliasImportInfo == null)
            {
                return false;
            }
            if (aliasImportInfo.ImportedObject == null)
            {
                return false;
            }

            // A match needs the same message bit offset and direction, must not be protocol data,
            // and needs a non-negative data bit offset and a non-blank data type; for bitOffs 16
            // and In, an IO at message offset 16 with data offset -1 is skipped. The first match
            // in the collection wins if several qualify.
            aliasDeviceIO = aliasImportInfo.ImportedObject.IOs.FirstOrDefault(io => (io.BitOffsMessage == bitOffs) && (io.Direction == direction) && (io.SafetyType != IoSafetyType.ProtocolData) && (io.BitOffsData >= 0) && !string.IsNullOrWhiteSpace(io.DataType));
            // Internal IOs are only a fallback for devices linked in local mode with a non-null
            // internal IO collection.
            if (aliasDeviceIO == null && aliasImportInfo.ImportedObject.LinkingMode == LinkingModeEnum.Local && aliasImportInfo.ImportedObject.InternalIOs != null)
            {
                aliasDeviceIO = aliasImportInfo.ImportedObject.InternalIOs.FirstOrDefault(io => (io.BitOffsMessage == bitOffs) && (io.Direction == direction) && (io.SafetyType != IoSafetyType.ProtocolData) && (io.BitOffsData >= 0) && !string.IsNullOrWhiteSpace(io.DataType));
            }

            return aliasDeviceIO != null;
        }
    }
}
