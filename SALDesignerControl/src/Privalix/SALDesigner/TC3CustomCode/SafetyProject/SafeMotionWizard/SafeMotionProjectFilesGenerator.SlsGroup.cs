/*
 * Builds the safely-limited-speed (SLS) group for one safety function on one channel. It creates
 * the group model and then, in a single store transaction, adds a network with a limit block, an
 * OR block and an AND block. The limit result feeds the OR, and the OR output feeds the AND. It
 * binds the inputs and the AND output to the channel's global variables, looked up in mGvls by
 * ChannelIndex. After the commit, it links the OR output to an input on the channel's safe-motion
 * AND block, or else on its SS1 monitor block, both read from per-channel dictionaries that must
 * already be filled.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        /// <summary>
        /// The safety function receives the new SafetyApplication, and its GroupName is set before
        /// anything else reads it, including the final CreateGlobalReference call.
        /// </summary>
        private void CreateSlsGroupContent(Channel channel, SafetyFunction safetyFunction, UInt16 groupOrderId)
        {
            SafetyApplication sa;
            SafetyApplicationLanguageDiagram d;
            CreateGroupModel(groupOrderId, out sa, out d);
            safetyFunction.SafetyApplication = sa;

            // The instance index is shown one-based, so InstanceIndex 0 gives group number 1.
            string groupName = string.Format(Resources.SafeMotionWizard_SlsGroupName, channel.Name, safetyFunction.InstanceIndex + 1);

            safetyFunction.GroupName = groupName;

            // Declared outside the transaction because its output port is still needed after the
            // commit, at the end of the method.
            FBOr fbOrSs1EnableFbAND = null;

            var store = sa.Store;
            using (var transaction = store.TransactionManager.BeginTransaction())
            {
                // Everything up to Commit runs inside one transaction, so an exception leaves the
                // block before the model changes are committed.
                AddDefaultConnectionOfGroupErrAckGroupRun(sa, channel);

                var functionBlockInitializer = new FunctionBlockInitializer();

                // Post-increment hands out 0 to the only network here; orderOfExecution hands out
                // 1, 2 and 3 to the limit, OR and AND blocks in that order.
                short networkOrderId = 0;
                Int64 orderOfExecution = 1;
                Network sn = null;

                string slsNetworkName = string.Format(Resources.SafeMotionWizard_SlsNetworkName, (safetyFunction.InstanceIndex + 1), channel.Name);
                sn = new Network(store, new PropertyAssignment(Network.NetworkNameDomainPropertyId, slsNetworkName), new PropertyAssignment(Network.NameDomainPropertyId, slsNetworkName), new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, networkOrderId++));
                sa.Networks.Add(sn);

                FBLimit fbLimit = null;
                string fbLimitInstanceName = string.Format(Resources.SafeMotionWizard_SlsLimitFbLimit, (safetyFunction.InstanceIndex + 1));
                fbLimit = new FBLimit(store, new PropertyAssignment(FunctionBlock.OrderOfExecutionDomainPropertyId, orderOfExecution++), new PropertyAssignment(FunctionBlock.InstanceNameDomainPropertyId, fbLimitInstanceName), new PropertyAssignment(FunctionBlock.NameDomainPropertyId, fbLimitInstanceName));
                // The block is initialised before its port collections are searched by ObjectIndex
                // and PortNum below, so this call has to come first.
                functionBlockInitializer.createBlock(fbLimit);
                sn.FunctionBlocks.Add(fbLimit);
                // Input 16 is the same port that is bound to the velocity feedback variable
                // further down.
                fbLimit.InPorts.FirstOrDefault(x => x.ObjectIndex == 16).PortDataType = 260;

                // Parameter ports 5 and 6 both get a timing value of "0".
                fbLimit.ParameterPorts.First(p => p.PortNum == 5).Timing = "0";
                fbLimit.ParameterPorts.First(p => p.PortNum == 6).Timing = "0";

                string instanceNameFbOrSs1EnableFbOr = string.Format(Resources.SafeMotionWizard_SlsEnableFbOr, (safetyFunction.InstanceIndex + 1));
                fbOrSs1EnableFbAND = new FBOr(store, new PropertyAssignment(FunctionBlock.OrderOfExecutionDomainPropertyId, orderOfExecution++), new PropertyAssignment(FunctionBlock.InstanceNameDomainPropertyId, instanceNameFbOrSs1EnableFbOr), new PropertyAssignment(FunctionBlock.NameDomainPropertyId, instanceNameFbOrSs1EnableFbOr));
                functionBlockInitializer.createBlock(fbOrSs1EnableFbAND);
                sn.FunctionBlocks.Add(fbOrSs1EnableFbAND);

                FBAnd fbAndSls1ActivationCondition;
                string fbAndSls1ActivationConditionInstanceName = string.Format(Resources.SafeMotionWizard_InvertSlsStateFbAnd, (safetyFunction.InstanceIndex + 1), channel.Name);
                fbAndSls1ActivationCondition = new FBAnd(store, new PropertyAssignment(FunctionBlock.OrderOfExecutionDomainPropertyId, orderOfExecution++), new PropertyAssignment(FunctionBlock.InstanceNameDomainPropertyId, fbAndSls1ActivationConditionInstanceName), new PropertyAssignment(FunctionBlock.NameDomainPropertyId, fbAndSls1ActivationConditionInstanceName));
                functionBlockInitializer.createBlock(fbAndSls1ActivationCondition);
                sn.FunctionBlocks.Add(fbAndSls1ActivationCondition);

                // Output 1 of the limit block is wired to input 9 of the OR block, which is the
                // first link of the limit → OR → AND chain.
                OutPort fbLimitResultOutPort = fbLimit.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                InPort enableFbAndFirstParameterPort = fbOrSs1EnableFbAND.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                new WiredLink(fbLimitResultOutPort, enableFbAndFirstParameterPort);

                // Every input port configured here follows the same order: reload the stored
                // settings, switch to single channel, set the contact type, then store the
                // settings back.
                enableFbAndFirstParameterPort.InPortSettings.ReloadCurrentState();
                enableFbAndFirstParameterPort.InPortSettings.ActivateSingleChannel();
                enableFbAndFirstParameterPort.InPortSettings.BreakContact();
                enableFbAndFirstParameterPort.InPortSettings.SetCurrentState();

                // Output 1 of the OR block is wired to input 9 of the AND block, so the AND sees
                // the combined OR result.
                OutPort fbAndSls1PassThroughOutPort = fbOrSs1EnableFbAND.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
                InPort fbAndSls1PassThroughInPort = fbAndSls1ActivationCondition.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                new WiredLink(fbAndSls1PassThroughOutPort, fbAndSls1PassThroughInPort);

                fbAndSls1PassThroughInPort.InPortSettings.ReloadCurrentState();
                fbAndSls1PassThroughInPort.InPortSettings.ActivateSingleChannel();
                fbAndSls1PassThroughInPort.InPortSettings.BreakContact();
                fbAndSls1PassThroughInPort.InPortSettings.SetCurrentState();

                #region Connect FBLimit inport (velocity feedback signal)
                {
                    // The velocity input is resolved by ObjectIndex 16, matching the port whose
                    // data type was set above.
                    InPort fbLimitVelocityFeedbackSignalInPort = fbLimit.InPorts.FirstOrDefault(p => p.ObjectIndex == 16);

                    IAliasDeviceIO velocityFeedbackDevice = null;

                    // The flavour decides how the feedback alias IO is found: by channel index
                    // plus a profile meaning flag for the listed terminal and drive types, or by a
                    // computed bit offset for the D types.
                    switch (channel.ProjectGenerationFlavour)
                    {
                        case ProjectGenerationFlavours.ELxxxxTerminals:
                        case ProjectGenerationFlavours.ELxxxxTerminalsV2:
                        case ProjectGenerationFlavours.DriveTypeA1:
                        case ProjectGenerationFlavours.DriveTypeA2:
                        case ProjectGenerationFlavours.DriveTypeA3:
                        case ProjectGenerationFlavours.DriveTypeA4:
                        case ProjectGenerationFlavours.DriveTypeB1:
                        case ProjectGenerationFlavours.DriveTypeB2:
                        case ProjectGenerationFlavours.DriveTypeB3:
                        case ProjectGenerationFlavours.DriveTypeB4:
                        case ProjectGenerationFlavours.DriveTypeC1:
                        case ProjectGenerationFlavours.DriveTypeC2:
                            velocityFeedbackDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.eTcSpPd_Lreal);
                            break;

                        case ProjectGenerationFlavours.DriveTypeD1:
                        case ProjectGenerationFlavours.DriveTypeD2:
                            // For example, ChannelIndex 1 gives 1 * 84 * 8 + 656 = 1328.
                            velocityFeedbackDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 656);
                            break;

                        default:
                            // Any flavour not listed throws, and the exception leaves the
                            // transaction before Commit.
                            throw new NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                    }

                    // The alias IO is wrapped so that it can be recorded as a usage of the global
                    // variable.
                    IAliasDeviceIoSpecifier velocityFeedbackDeviceIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(velocityFeedbackDevice);

                    string safeFeedbackVelocityMaxVariableName = Resources.SafeMotionWizard_SafeFeedbackVelocityMaxVariableName;
                    // The velocity variable is created once per channel and shared by every SLS
                    // instance on that channel. The device usage is added only when the variable
                    // is created, while the limit input usage is added on every call.
                    var var = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == safeFeedbackVelocityMaxVariableName);
                    if (var == null)
                    {
                        var = new GlobalVariable(safeFeedbackVelocityMaxVariableName);
                        mGvls[channel.ChannelIndex].Add(var);
                        var.AddUsage(velocityFeedbackDeviceIoSpecifier);
                    }

                    var.AddUsage(fbLimitVelocityFeedbackSignalInPort);

                    // The reference path is the channel container name and the variable name
                    // joined by a dot.
                    fbLimitVelocityFeedbackSignalInPort.AddGlobalVariableReference(var.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + var.Name);

                    fbLimitVelocityFeedbackSignalInPort.InPortSettings.ReloadCurrentState();
                    fbLimitVelocityFeedbackSignalInPort.InPortSettings.ActivateSingleChannel();
                    fbLimitVelocityFeedbackSignalInPort.InPortSettings.BreakContact();
                    fbLimitVelocityFeedbackSignalInPort.InPortSettings.SetCurrentState();
                }
                #endregion Connect FBLimit inport (velocity feedback signal)

                #region Connect SLS state update/toggle signal
                {
                    // Input 8 of the OR block receives the command signal.
                    InPort fbOrToggleInPort = fbOrSs1EnableFbAND.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    // CMD
                    IAliasDeviceIO inAlias = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.In && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + safetyFunction.InstanceIndex);
                    // The GVL name is derived from the alias name by replacing the "_" + channel
                    // name suffix with "_CMD". This variable is only looked up, not created, so it
                    // must already be in the channel's list.
                    string gvlVariableName = inAlias.Name.Replace("_" + channel.Name, "_CMD");
                    var var = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == gvlVariableName);
                    var.AddUsage(fbOrToggleInPort);
                    fbOrToggleInPort.AddGlobalVariableReference(var.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + var.Name);
                    fbOrToggleInPort.InPortSettings.ReloadCurrentState();
                    fbOrToggleInPort.InPortSettings.ActivateSingleChannel();
                    fbOrToggleInPort.InPortSettings.BreakContact();
                    fbOrToggleInPort.InPortSettings.SetCurrentState();
                }
                #endregion Connect SLS state update/toggle signal

                #region Connect SS1 state update/toggle signal
                {
                    // The same CMD variable also feeds input 8 of the AND block, which is found
                    // with the same offset and name rule as above.
                    InPort invertFbToggleInPort = fbAndSls1ActivationCondition.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    // CMD
                    IAliasDeviceIO inAlias = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.In && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + safetyFunction.InstanceIndex);
                    string gvlVariableName = inAlias.Name.Replace("_" + channel.Name, "_CMD");
                    var var = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == gvlVariableName);
                    var.AddUsage(invertFbToggleInPort);
                    invertFbToggleInPort.AddGlobalVariableReference(var.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + var.Name);
                    invertFbToggleInPort.InPortSettings.ReloadCurrentState();
                    invertFbToggleInPort.InPortSettings.ActivateSingleChannel();
                    // Unlike the OR input, which uses BreakContact, this input uses MakeContact,
                    // so the two blocks read the same command with opposite contact settings.
                    invertFbToggleInPort.InPortSettings.MakeContact();
                    invertFbToggleInPort.InPortSettings.SetCurrentState();
                }
                #endregion Connect SS1 state update/toggle signal

                #region Connect SLS ACTIVE signal
                {
                    // The first output port of the AND block drives the SLS state variable.
                    OutPort fbAndWiredSlsActiveSignal = fbAndSls1ActivationCondition.OutPorts.FirstOrDefault();
                    // The output alias uses the same offset formula as the command input, but with
                    // IoDirection.Out.
                    IAliasDeviceIO outAlias = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.Out && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + safetyFunction.InstanceIndex);
                    // The "_active_" + channel name suffix is replaced by "_STATE" to find an
                    // existing GVL variable, which is not created here.
                    string gvlVariableName = outAlias.Name.Replace("_active_" + channel.Name, "_STATE");
                    var var = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == gvlVariableName);
                    var.AddUsage(fbAndWiredSlsActiveSignal);
                    fbAndWiredSlsActiveSignal.AddGlobalVariableReference(var.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + var.Name);
                }
                #endregion Connect SLS ACTIVE signal
                // The link to the target block below happens outside the transaction, after the
                // network, blocks and variable bindings are committed.
                transaction.Commit();
            }

            InPort safeFunctionCmdImpl = null;

            FBAnd fbAndSafeMotion1 = null;

            // TryGetValue leaves the block null when the channel has no safe-motion AND block,
            // which selects the SS1 fallback below.
            mFbAndsSafeMotion1.TryGetValue(channel.ChannelIndex, out fbAndSafeMotion1);


            if (fbAndSafeMotion1 != null)
            {
                // Each safety function instance has its own input on the safe-motion AND block at
                // ObjectIndex InstanceIndex + 8. For example, instance 0 uses input 8 and instance
                // 1 uses input 9.
                safeFunctionCmdImpl = fbAndSafeMotion1.InPorts.FirstOrDefault(x => x.ObjectIndex == safetyFunction.InstanceIndex + 8);
            }
            else
            {
                FBMon fbMon = null;
                mFbMonSS1.TryGetValue(channel.ChannelIndex, out fbMon);
                if (fbMon != null)
                {
                    // With no safe-motion AND block, the target is input 11 of the channel's SS1
                    // monitor block. If that block is also missing, the target port stays null.
                    safeFunctionCmdImpl = fbMon.InPorts.FirstOrDefault(x => x.ObjectIndex == 11);
                }
            }

            string errorHandlingGroupName = string.Empty;
            // When the channel has no entry, TryGetValue sets the name to null rather than keeping
            // the empty string assigned before it.
            mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out errorHandlingGroupName);
            // The OR output is linked under the group name to the chosen target input, together
            // with the channel's error handling group name.
            CreateGlobalReference(fbOrSs1EnableFbAND.OutPorts.FirstOrDefault(), safetyFunction.GroupName, safeFunctionCmdImpl, errorHandlingGroupName);
        }
    }
}
