/*
 * Builds the links between each user function block instance's ports and the matching ports inside
 * that block's definition, for the Tc3 XML export. Each Sal.UserFunctionBlock in the safety
 * application is paired with its converted block in the exported application by execution order.
 * Its definition is resolved either from the project's user FB files (mExportInfos.UsedUserFbs
 * with applConfig.UserFBs) or from a user FB library (mExportInfos.UsedUserFbLibs). One
 * UserFbPortRelation is created per parameter port and per connection usage of each in and out
 * port, and is added to the passed relations collection. For project user FBs the BaseId is an Id
 * from the converted definition; for library user FBs it is composed from the library key and
 * 1-based positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling;
using Sal = FenteFen.SALDesigner.SafetyApplicationLanguage;
using SafetyFile = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode;
using UserFbLib = Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary;
using UfbData = Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.LibraryUserFbData;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Creates Entries for all UserFbs used by instances in the Safety Project
        /// and fills the UserFbRelations with the IDs of the relevant Schematic Objects.
        /// The Schematic Objects are mapped to XML elements either in the 'FunctionBlocks' element
        /// or in the 'InstanceConfigs' element (see also <see cref="ConvertInstances"/>).
        /// So the Entries for the UserFbs and their multi-instances depend on the functionblocks
        /// found for a network in the 'FunctionBlocks' element or the usage records in the
        /// inports, outports and parameter ports in the 'InstanceConfigs' element.
        /// </summary>
        /// <param name="applConfig">The application configuration.</param>
        /// <param name="relations">The collection of relations between schematic objects
        /// und their XML IDs.</param>
        /// <param name="sApp">The safety application containing the schematic objects.</param>
        /// <param name="application">The application containing the instances of the userFbs.</param>
        private void InitializeUserFbPortRelation(ApplicationConfiguration applConfig, 
            UserFbPortRelations relations,
            SafetyApplication sApp, Application application)
        {
            // Only Sal.UserFunctionBlock items are visited, so plain function blocks in the safety
            // application add no relations here.
            foreach (var item in sApp.Functionblocks.Where(i => i is Sal.UserFunctionBlock))
            {
                var ufb = (Sal.UserFunctionBlock) item;
                // The schematic block is matched to its converted counterpart across all networks
                // by comparing OrderOfExecution with OrderId. First throws if no converted block
                // has that order. The as-cast gives the converted user FB whose port Ids become
                // the relation Ids.
                var innerUfb =
                    application.Networks.SelectMany(n => n.FunctionBlocks)
                        .First(x => x.OrderId == ufb.OrderOfExecution) as UserFunctionBlock;

                // kvpUserFb and libApplication are filled only for user FBs defined in project
                // files. userFb, userFbData and nmbr are filled only for library user FBs. Every
                // port loop below branches on IsFromLibrary to read the matching set.
                var kvpUserFb = default(KeyValuePair<string, KeyValuePair<SafetyFile, SafetyApplication>>);
                var userFb = default(KeyValuePair<string, KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyReferenceNode,
                    UserFbLib>>);
                UfbData userFbData = null;
                Application libApplication = null;
                int nmbr = 0;

                if (!ufb.IsFromLibrary)
                {
                    // Selects the used user FB whose safety application has a UserFbId equal to
                    // this block's SchematicGuid. The entry's key is then used as the Id to find
                    // the converted definition application in applConfig.UserFBs.
                    kvpUserFb = mExportInfos.UsedUserFbs
                        .FirstOrDefault(i => i.Value.Value.UserFbId == ufb.SchematicGuid);
                    libApplication = applConfig.UserFBs
                        .First(i => i.Id == kvpUserFb.Key).Application;
                }
                else
                {
                    // A library user FB is found in two steps: first the library whose Id equals
                    // LibraryGuid, then the user FB inside it whose model UserFbId equals
                    // SchematicGuid.
                    userFb = mExportInfos.UsedUserFbLibs
                        .FirstOrDefault(i => i.Value.Value.Id == ufb.LibraryGuid);
                    var lib = userFb.Value;
                    userFbData = lib.Value.UserFbs.FirstOrDefault(i => i.Model.UserFbId == ufb.SchematicGuid);
                    lib = userFb.Value;
                    // nmbr is the 1-based position of the user FB inside its library and becomes
                    // the _u segment of library BaseIds. For example, the third user FB in the
                    // library gives nmbr 3.
                    nmbr = lib.Value.UserFbs.IndexOf(userFbData) + 1;
                }

                // Each parameter port yields exactly one relation, whether or not it is connected
                // inside the definition.
                foreach (ParameterPort pp in ufb.ParameterPorts)
                {
                    var rel = new UserFbPortRelation(relations);
                    // The converted parameter port is matched on both index and name, and its Id
                    // becomes the relation Id.
                    UserFbParameterPort ppp = innerUfb.ParameterPorts.FirstOrDefault(p =>
                         p.Index == pp.PortNum && p.PortName == pp.PortName);
                    rel.Id = ppp.Id;
                    // The meta parameter port carries SchematicFunctionblockId and
                    // SchematicPortId, which point to the inner block and inner parameter port of
                    // the user FB definition.
                    var mpp = pp as MetaParameterPort;
                    if (!ufb.IsFromLibrary)
                    {
                        var safetyFile = kvpUserFb.Value;
                        var fbb = safetyFile.Value.Functionblocks
                            .FirstOrDefault(i => i.Id == mpp.SchematicFunctionblockId);
                        var port = fbb.ParameterPorts.FirstOrDefault(i => i.Id == mpp.SchematicPortId);
                        // The inner block is located in the converted definition application by
                        // execution order, the same way the outer block was located above.
                        FunctionBlockBase baseFunctionBlock = libApplication.Networks
                            .SelectMany(n => n.FunctionBlocks)
                            .First(x => x.OrderId == fbb.OrderOfExecution);
                        int nmbr2 = fbb.ParameterPorts.IndexOf(port) + 1;
                        // BaseId is the converted inner block's Id plus the 1-based port position.
                        // For example, inner block Id fb7 with the port in second place gives
                        // "fb7_p2".
                        rel.BaseId = $"{baseFunctionBlock.Id}_p{nmbr2}";
                    }
                    else
                    {
                        var innerFb = userFbData.Model.Functionblocks.FirstOrDefault(i => i.Id == mpp.SchematicFunctionblockId);
                        var port = innerFb.ParameterPorts.FirstOrDefault(i => i.Id == mpp.SchematicPortId);
                        // The library definition is not converted to XML, so its position is built
                        // from 1-based indexes in the library model: the network within the model,
                        // the block within its network, and the port within the block.
                        int netNum = userFbData.Model.Networks.IndexOf(innerFb.Network) + 1;
                        int basefNum = innerFb.Network.FunctionBlockBases.IndexOf(innerFb) + 1;
                        int portNum = innerFb.ParameterPorts.IndexOf(port) + 1;
                        // A Sal.FunctionBlock gets an _f segment, and any other block base gets
                        // _u. For example, key L, nmbr 2, network 1, block 3, port 1 gives
                        // "L_u2_n1_f3_p1" for a function block.
                        if (innerFb is Sal.FunctionBlock)
                        {
                            rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_f{basefNum}_p{portNum}";
                        }
                        else
                        {
                            rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_u{basefNum}_p{portNum}";
                        }
                    }
                    // Each relation is constructed with the relations collection and only added
                    // after its Id and BaseId are set.
                    relations.Add(rel);
                }

                // In ports produce relations only when connected inside the definition, one per
                // target usage. An in port that feeds several inner ports therefore yields several
                // relations sharing the same Id and Name.
                foreach (var ip in ufb.InPorts)
                {
                    // Converted in ports are matched by name only, unlike parameter ports.
                    var inPort = innerUfb.Inports.First(p => p.PortName == ip.PortName);
                    var mip = ip as MetaInPort;
                    if (!ufb.IsFromLibrary)
                    {
                        var safetyFile = kvpUserFb.Value;
                        // Get the variable referenced by the port (i.e. the variable with
                        // the same name in the userFB). If the variable has no targetUsages
                        // the port is not connected to another port.
                        var originalVar = safetyFile.Value.Variables.FirstOrDefault(i =>
                             i.Id == mip.SchematicVarId);
                        // When the variable is not found or has no target usages, nothing is added
                        // for this port.
                        if (originalVar != null && originalVar.TargetUsages != null &&
                            originalVar.TargetUsages.Usages.Count() > 0)
                        {
                            // Otherwise referenced ports defined as targets where found.
                            foreach (FbPortUsage targetPortUsage in
                                originalVar.TargetUsages.Usages)
                            {
                                var rel = new UserFbPortRelation(relations);
                                rel.Id = inPort.Id;
                                rel.Name = inPort.PortName;
                                // Each target usage is read as an inner in port. Its owning
                                // block's execution order locates the converted block in the
                                // definition application.
                                var targetInPort = targetPortUsage.FunctionBlockPort as Sal.InPort;
                                var functionBlock = targetInPort.FbBase;
                                FunctionBlockBase baseFunctionBlock = libApplication.Networks
                                    .SelectMany(n => n.FunctionBlocks)
                                    .First(x => x.OrderId == functionBlock.OrderOfExecution);
                                // Now we possibly have a user FB or a function block.
                                InPort destInPort = null;
                                // The converted block is either a FunctionBlock or a
                                // UserFunctionBlock. Each exposes Inports through its own type, so
                                // the code casts per case before matching the port by name.
                                if (baseFunctionBlock is FunctionBlock)
                                {
                                    destInPort = (baseFunctionBlock as FunctionBlock).Inports
                                        .First(p => p.PortName == targetInPort.PortName);
                                }
                                else
                                {
                                    destInPort = (baseFunctionBlock as UserFunctionBlock).Inports
                                        .First(p => p.PortName == targetInPort.PortName);
                                }
                                rel.BaseId = destInPort.Id;
                                relations.Add(rel);
                            }
                        }
                    }
                    else
                    {
                        // The library branch applies the same connected-variable rule, but it
                        // reads variables from the library user FB model.
                        var originalVar = userFbData.Model.Variables.FirstOrDefault(i =>
                            i.Id == mip.SchematicVarId);
                        if (originalVar != null && originalVar.TargetUsages != null &&
                            originalVar.TargetUsages.Usages.Count() > 0)
                        {
                            foreach (FbPortUsage targetPortUsage in
                                originalVar.TargetUsages.Usages)
                            {
                                var rel = new UserFbPortRelation(relations);
                                rel.Id = inPort.Id;
                                rel.Name = inPort.PortName;
                                var targetInPort = targetPortUsage.FunctionBlockPort as Sal.InPort;
                                var functionBlock = targetInPort.FbBase;
                                // These are the same 1-based positions used for parameter ports,
                                // here ending with the in port's position inside its block.
                                int netNum = userFbData.Model.Networks.IndexOf(functionBlock.Network) + 1;
                                int basefNum = functionBlock.Network.FunctionBlockBases.IndexOf(functionBlock) + 1;
                                int inpNum = functionBlock.InPorts.IndexOf(targetInPort) + 1;
                                if (functionBlock is Sal.FunctionBlock)
                                {
                                    // In port BaseIds use the _i suffix. For example, key L, nmbr
                                    // 1, network 2, block 4, in port 3 gives "L_u1_n2_f4_i3".
                                    rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_f{basefNum}_i{inpNum}";
                                }
                                else
                                {
                                    rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_u{basefNum}_i{inpNum}";
                                }
                                // One relation is added per target usage, mirroring the
                                // project-file branch.
                                relations.Add(rel);
                            }
                        }
                    }
                }

                // Out ports mirror the in port handling but follow SourceUsages, which are the
                // inner out ports that write into the variable named after this port.
                foreach (var op in ufb.OutPorts)
                {
                    // Converted out ports are matched by name only.
                    var outPort = innerUfb.Outports.First(p => p.PortName == op.PortName);
                    var mop = op as MetaOutPort;
                    if (!ufb.IsFromLibrary)
                    {
                        var safetyFile = kvpUserFb.Value;
                        // Get the variable referenced by the port (i.e. the variable with
                        // the same name in the userFB). If the variable has no sourceUsages
                        // the port is not connected to another port.
                        var originalVar = safetyFile.Value.Variables.FirstOrDefault(i =>
                             i.Id == mop.SchematicVarId);
                        // When the variable is not found or has no source usages, nothing is added
                        // for this port.
                        if (originalVar != null && originalVar.SourceUsages != null &&
                            originalVar.SourceUsages.Usages.Count() > 0)
                        {
                            foreach (FbPortUsage sourcePortUsage in
                                originalVar.SourceUsages.Usages)
                            {
                                var rel = new UserFbPortRelation(relations);
                                rel.Id = outPort.Id;
                                rel.Name = outPort.PortName;
                                // Despite its name, targetOutPort is the inner source port that
                                // drives the variable. Its block's execution order locates the
                                // converted block.
                                var targetOutPort = sourcePortUsage.FunctionBlockPort as Sal.OutPort;
                                var functionBlock = targetOutPort.FbBase;
                                FunctionBlockBase baseFunctionBlock = libApplication.Networks
                                    .SelectMany(n => n.FunctionBlocks)
                                    .First(x => x.OrderId == functionBlock.OrderOfExecution);
                                // Now we possibly have a user FB or a function block.
                                OutPort destOutPort = null;
                                // The converted block is either a FunctionBlock or a
                                // UserFunctionBlock, and each needs its own cast to reach
                                // Outports.
                                if (baseFunctionBlock is FunctionBlock)
                                {
                                    destOutPort = (baseFunctionBlock as FunctionBlock).Outports
                                        .First(p => p.PortName == targetOutPort.PortName);
                                }
                                else
                                {
                                    destOutPort = (baseFunctionBlock as UserFunctionBlock).Outports
                                        .First(p => p.PortName == targetOutPort.PortName);
                                }
                                // The converted inner out port's Id becomes the BaseId.
                                rel.BaseId = destOutPort.Id;
                                relations.Add(rel);
                            }
                        }
                    }
                    else
                    {
                        // The library branch uses the library model's variables and their source
                        // usages.
                        var originalVar = userFbData.Model.Variables.FirstOrDefault(i =>
                             i.Id == mop.SchematicVarId);
                        if (originalVar != null && originalVar.SourceUsages != null &&
                            originalVar.SourceUsages.Usages.Count() > 0)
                        {
                            foreach (FbPortUsage sourcePortUsage in
                                originalVar.SourceUsages.Usages)
                            {
                                var rel = new UserFbPortRelation(relations);
                                rel.Id = outPort.Id;
                                rel.Name = outPort.PortName;
                                var targetOutPort = sourcePortUsage.FunctionBlockPort as Sal.OutPort;
                                var functionBlock = targetOutPort.FbBase;
                                int netNum = userFbData.Model.Networks.IndexOf(functionBlock.Network) + 1;
                                int basefNum = functionBlock.Network.FunctionBlockBases.IndexOf(functionBlock) + 1;
                                // inpNum holds the out port's 1-based position within its block
                                // and fills the _o segment.
                                int inpNum = functionBlock.OutPorts.IndexOf(targetOutPort) + 1;
                                if (functionBlock is Sal.FunctionBlock)
                                {
                                    // For example, key L, nmbr 1, network 1, block 2, out port 1
                                    // gives "L_u1_n1_f2_o1".
                                    rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_f{basefNum}_o{inpNum}";
                                }
                                else
                                {
                                    rel.BaseId = $"{userFb.Key}_u{nmbr}_n{netNum}_u{basefNum}_o{inpNum}";
                                }
                                // One relation is added per source usage of the variable.
                                relations.Add(rel);
                            }
                        }
                    }
                }

            }
        }
    }
}
