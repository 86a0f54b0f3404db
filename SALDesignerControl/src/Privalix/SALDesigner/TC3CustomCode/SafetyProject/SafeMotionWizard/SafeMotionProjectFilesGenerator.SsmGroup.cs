/*
 * Builds the content of one channel's safety-function group. It creates a group model and attaches
 * the function to it, then opens one modeling-store transaction. Inside it, it adds a network that
 * holds a single FBLimit block. The block's SMS_INPUT in-port is bound to a per-channel global
 * variable, which is created on first use and tied to a local alias I/O chosen by the channel's
 * generation flavour. The block's first out-port is bound to an existing per-channel variable
 * whose name is derived from the function's output alias I/O. The per-channel variable lists in
 * mGvls are indexed by ChannelIndex and shared with the rest of the generator.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using EnvDTE;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;
using static Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.EsiProfileDefinedMeaningFlag;
using static Privalix.TwinCAT.XAE.Vsx.TwinSafe.OolExtendConst.ESafety_Object_IDs;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        /// <summary>
        /// Group model creation runs before the transaction opens and passes groupOrderId through
        /// unchanged; every later edit goes into the store of the safety application it returns.
        /// </summary>
        private void CreateSsmGroupContent(Channel channel, SafetyFunction safetyFunction, ushort groupOrderId)
        {
            // add a new Group to solution
            SafetyApplication safetyApplication;
            SafetyApplicationLanguageDiagram safetyApplicationLanguageDiagram;
            CreateGroupModel(groupOrderId, out safetyApplication, out safetyApplicationLanguageDiagram);

            // add SafeMotion function to new group
            safetyFunction.SafetyApplication = safetyApplication;
            // The instance number is one-based, so InstanceIndex 0 appears as 1 in the group name.
            string name = string.Format(Resources.SafeMotionWizard_SsmGroupName, channel.Name, safetyFunction.InstanceIndex + 1);
            safetyFunction.GroupName = name; //(only for the attribute "Group" of the nciAliasDeviceIO)

            var store = safetyApplication.Store;
            // All network, block and variable-binding edits share this transaction; if the using
            // block is left without the Commit at the end, they are rolled back.
            using (var tx = store.TransactionManager.BeginTransaction())
            {

                AddDefaultConnectionOfGroupErrAckGroupRun(safetyApplication, channel);

                //generate FB
                FunctionBlockInitializer initializer = new FunctionBlockInitializer();

                // The post-increments below hand out the current values: the network gets order id
                // 0 and the block gets execution order 1.
                short networkOrder = 0;
                Int64 fbOrderOfExecution = 1;


                FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = null;
                {
                    string networkName = string.Format(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.Resources.SafeMotionWizard_SsmNetworkName, (safetyFunction.InstanceIndex + 1), channel.Name);

                    var propertyAssignments = new List<PropertyAssignment>();
                    // The same string is used both as the network name and as the element name.
                    propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, networkName));
                    propertyAssignments.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, networkName));
                    propertyAssignments.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, networkOrder++));

                    network = new FenteFen.SALDesigner.SafetyApplicationLanguage.Network(store, propertyAssignments.ToArray());

                    safetyApplication.Networks.Add(network);

                    //FB Limit
                    FBLimit fbLimit = null;
                    {
                        string fbName = string.Format(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.Resources.SafeMotionWizard_SsmLimitFbLimit, safetyFunction.InstanceIndex + 1);
                        var propertyAssignments1 = new List<PropertyAssignment>();
                        propertyAssignments1.Add(new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, fbOrderOfExecution++));
                        propertyAssignments1.Add(new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbName));
                        propertyAssignments1.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, fbName));
                        fbLimit = new FBLimit(store, propertyAssignments1.ToArray());

                        // The block is initialized before it is added to the network and before
                        // its ports are read below.
                        initializer.createBlock(fbLimit);

                        network.FunctionBlocks.Add(fbLimit);

                        //set port types
                        fbLimit.InPorts.FirstOrDefault(x => x.ObjectIndex == (ushort)SMS_INPUT).PortDataType = 260;
                        fbLimit.ParameterPorts.First(p => p.PortNum == 5).Timing = "0";
                        fbLimit.ParameterPorts.First(p => p.PortNum == 6).Timing = "0";
                        //bind to GVL
                        //on any new global variable... add to GVLs and map then!
                        {
                            var inPort = fbLimit.InPorts.FirstOrDefault(x => x.ObjectIndex == (ushort)SMS_INPUT);

                            // generate AliasDeviceIO
                            IAliasDeviceIO aliasDeviceIO = null;

                            //create matching aliasIO
                            switch (channel.ProjectGenerationFlavour)
                            {
                                case 1581785:
                                case 1581786:
                                case 6815856:
                                case 6815857:
                                case 6815858:
                                case 6815859:
                                case 6881392:
                                case 6881393:
                                case 6881394:
                                case 6881395:
                                case 6946928:
                                case 6946929:
                                    aliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In,
                                        channel.ChannelIndex, us_INPUT);
                                    break;

                                case 6750320:
                                case 6750321:
                                    // Each channel spans 84 * 8 positions, so ChannelIndex 1 gives
                                    // 672, and adding 688 gives 1360.
                                    int portOffset = channel.ChannelIndex * 84 * 8;
                                    aliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In,
                                        portOffset + 688);
                                    break;

                                default:
                                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                            }

                            var aliasDeviceIOWrapper = new AliasDeviceIOSpecifierWrapper(aliasDeviceIO);

                            var variableName = Resources.SafeMotionWizard_SafeFeedbackVelocityAvgVariableName;
                            // The variable is looked up by name in this channel's variable list,
                            // so repeated calls for the same channel reuse one variable.
                            var variable = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == variableName);
                            if (variable == null)
                            {
                                variable = new GlobalVariable(variableName);
                                mGvls[channel.ChannelIndex].Add(variable);
                                // The alias usage is added only when the variable is created, so a
                                // reused variable keeps its single alias binding and only gains
                                // another port usage.
                                variable.AddUsage(aliasDeviceIOWrapper);
                            }
                            //add new variable to SR1 (normal variables have a VariableMapping in the beginning - e.g. diler counter, conveyor direction)
                            variable.AddUsage(inPort);
                            // The reference text is the container name and the variable name
                            // joined with a dot.
                            inPort.AddGlobalVariableReference(variable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + variable.Name);

                            // The settings are reloaded first, then switched to single channel
                            // with a break contact, and then written back; SetCurrentState must
                            // come last or the two changes are not stored.
                            inPort.InPortSettings.ReloadCurrentState();
                            inPort.InPortSettings.ActivateSingleChannel();
                            inPort.InPortSettings.BreakContact();
                            inPort.InPortSettings.SetCurrentState();
                        }

                        {
                            var outPort = fbLimit.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                            // the first "SMS" output
                            var aliasDeviceIO = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.Out && io.BitOffsData == (channel.ChannelIndex * 2 * 8 + 1 + safetyFunction.InstanceIndex));
                            // The "_" plus channel-name part of the alias name is replaced by
                            // "_STATE", so a name ending in "_" + channel.Name now ends in
                            // "_STATE".
                            var newVariableName = aliasDeviceIO.Name.Replace("_" + channel.Name, "_STATE");
                            // The state variable is not created here; it must already exist in
                            // this channel's list before this call.
                            var newVariable = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == newVariableName);
                            newVariable.AddUsage(outPort);
                            outPort.AddGlobalVariableReference(newVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + newVariable.Name);
                        }

                    }
                }


                // Committing makes the network, the block and every variable binding permanent
                // together.
                tx.Commit();
            }
        }
    }
}
