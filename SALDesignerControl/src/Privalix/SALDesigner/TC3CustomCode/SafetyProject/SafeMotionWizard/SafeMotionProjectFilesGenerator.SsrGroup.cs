/*
 * Builds one SSR group for a motion channel. After creating the group model, one transaction adds
 * a network with a limit block, an OR block and an AND block, and chains limit to OR to AND. It
 * then binds the free ports to variables in the channel's mGvls entry: a velocity-average variable
 * made on first use and tied to a device input picked by the channel's flavour, the channel's
 * command variable, and its state variable. After commit, the OR output is linked to a group-error
 * input of a block stored for the same channel in mFbAndsSafeMotion0 or mFbMonSS1.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using FenteFen.SALDesigner;
using Microsoft.VisualStudio.Modeling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        private void CreateSsrGroupContent(Channel channel, SafetyFunction safetyFunction, UInt16 groupOrderId)
        {
            SafetyApplication safetyApplication;
            SafetyApplicationLanguageDiagram diagram;

            // The new application and diagram come back through out parameters; groupOrderId is
            // only passed on to CreateGroupModel here.
            CreateGroupModel(groupOrderId, out safetyApplication, out diagram);

            // Linking the application to the safety function first lets later code reach this
            // group through safetyFunction.
            safetyFunction.SafetyApplication = safetyApplication;

            string groupName = string.Format(
                    Resources.SafeMotionWizard_SsrGroupName,
                    channel.Name);
            // GroupName is reused at the end as the group name given with the OR output to
            // CreateGlobalReference.
            safetyFunction.GroupName = groupName;

            FBOr fbOr = null;

            Store store = safetyApplication.Store;
            // All network, block, wiring and variable changes below happen in this one
            // transaction; if anything throws before Commit, none of them is committed.
            using (Transaction tx = store.TransactionManager.BeginTransaction())
            {
                // Called inside the transaction so the default group connections are committed
                // together with the network.
                AddDefaultConnectionOfGroupErrAckGroupRun(safetyApplication, channel);

                var initializer = new FunctionBlockInitializer();
                // The post-increment gives the network order id 0; the counter is not used again
                // afterwards.
                short orderKeyDomainClass = 0;
                // Blocks take 1, 2 and 3 in the order they are created: limit, OR, AND. Creating
                // them in another order changes their execution order.
                long orderOfExecution = 1;

                #region Network

                string networkName = string.Format(
                    Resources.SafeMotionWizard_SsrNetworkName,
                    safetyFunction.InstanceIndex + 1,
                    channel.Name);
                Network network = new Network(
                    store,
                    new PropertyAssignment(Network.NetworkNameDomainPropertyId, networkName),
                    new PropertyAssignment(Network.NameDomainPropertyId, networkName),
                    new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, orderKeyDomainClass++));
                safetyApplication.Networks.Add(network);

                #endregion

                #region Fb Limit

                FBLimit limitFb = null;

                {
                    const string ERROR_LIMIT = "0";
                    string limitName = string.Format(
                        Resources.SafeMotionWizard_SsrLimitFbLimit);
                    limitFb = new FBLimit(
                        store,
                        new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                        new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, limitName),
                        new PropertyAssignment(NamedElement.NameDomainPropertyId, limitName));
                    // createBlock runs before any of the block's ports are looked up below, and
                    // each block is added to the network right after it.
                    initializer.createBlock(limitFb);
                    network.FunctionBlocks.Add(limitFb);

                    // input y
                    limitFb.InPorts
                        .FirstOrDefault(x => x.ObjectIndex == 16)
                        .PortDataType = (int)EsiProfileDefinedMeaningFlag.Real;

                    // Parameter ports 5 and 6 both get the text "0" as their Timing value; First
                    // throws if either port is absent, unlike the FirstOrDefault lookup of input
                    // 16 above.
                    limitFb.ParameterPorts
                        .First(p => p.PortNum == 5)
                        .Timing = ERROR_LIMIT.ToString();
                    limitFb.ParameterPorts
                        .First(p => p.PortNum == 6)
                        .Timing = ERROR_LIMIT.ToString();

                }

                #endregion

                #region FB OR

                {
                    string instanceName = string.Format(
                        Resources.SafeMotionWizard_SsrFbOr);
                    fbOr = new FBOr(
                        store,
                        new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                        new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, instanceName),
                        new PropertyAssignment(NamedElement.NameDomainPropertyId, instanceName));
                    initializer.createBlock(fbOr);
                    network.FunctionBlocks.Add(fbOr);
                }

                #endregion

                #region Invert Ssr Fb And

                FBAnd invertFb = null;

                {
                    string instanceName = string.Format(
                            Resources.SafeMotionWizard_InvertSsrStateFbAnd,
                            channel.Name);
                    // The block itself is a plain FBAnd; below, its input 9 is set to break
                    // contact and its input 8 to make contact.
                    invertFb = new FBAnd(
                        store,
                        new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                        new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, instanceName),
                        new PropertyAssignment(NamedElement.NameDomainPropertyId, instanceName));
                    initializer.createBlock(invertFb);
                    network.FunctionBlocks.Add(invertFb);
                }

                #endregion

                #region Wiring

                {
                    // limit output
                    {
                        // The limit block's output with ObjectIndex 1 is wired to OR input 9,
                        // which is then set to a single-channel break contact.
                        OutPort outPortFbLimit = ((FunctionBlock)limitFb).OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);

                        // wire to Or
                        InPort inPortFbOr = ((FunctionBlock)fbOr).InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                        new WiredLink(outPortFbLimit, inPortFbOr);
                        // Each configured input follows the same order: reload the current
                        // settings, change them, then call SetCurrentState to store them.
                        inPortFbOr.InPortSettings.ReloadCurrentState();
                        inPortFbOr.InPortSettings.ActivateSingleChannel();
                        inPortFbOr.InPortSettings.BreakContact();
                        inPortFbOr.InPortSettings.SetCurrentState();
                    }

                    // fb or output
                    {
                        OutPort outPortFbOr = ((FunctionBlock)fbOr).OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);

                        // wire to InvertFb
                        InPort inPortFbInvert = ((FunctionBlock)invertFb).InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                        // Chains the OR output into AND input 9, also as a single-channel break
                        // contact.
                        new WiredLink(outPortFbOr, inPortFbInvert);
                        inPortFbInvert.InPortSettings.ReloadCurrentState();
                        inPortFbInvert.InPortSettings.ActivateSingleChannel();
                        inPortFbInvert.InPortSettings.BreakContact();
                        inPortFbInvert.InPortSettings.SetCurrentState();
                    }
                    // y input (from encoder velo)
                    {
                        InPort inPortFbLimit = ((FunctionBlock)limitFb).InPorts.FirstOrDefault(x => x.ObjectIndex == 16);

                        IAliasDeviceIO aliasDeviceIo = null;
                        // Flavours in the first case list take the device input by its profile
                        // meaning for this channel; the two flavours after it take it by a
                        // computed offset; any other value throws NotImplementedException before
                        // Commit is reached.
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

                                aliasDeviceIo = GetLocalAliasDeviceIO(
                                    IoDirection.In,
                                    channel.ChannelIndex,
                                    EsiProfileDefinedMeaningFlag.ReferenceVelocityLimited);
                                break;

                            // The offset grows by 672 per channel (84 * 8): channel 0 gives 688,
                            // channel 1 gives 1360, channel 2 gives 2032.
                            case 6750320:
                            case 6750321:
                                // EncoderOutput / TxPDO
                                aliasDeviceIo = GetLocalAliasDeviceIO(
                                    IoDirection.In,
                                    channel.ChannelIndex * 84 * 8 + 688);
                                break;

                            default:
                                throw new NotImplementedException(string.Format(
                                    "Case '{0}' not implemented (yet).",
                                    channel.ProjectGenerationFlavour));
                        }

                        // Wraps the device IO so it can be recorded as a usage on the global
                        // variable.
                        IAliasDeviceIoSpecifier fbPortVariableMapping = new AliasDeviceIOSpecifierWrapper(aliasDeviceIo);

                        {
                            string variableName = Resources.SafeMotionWizard_SafeFeedbackVelocityAvgVariableName;
                            // The velocity-average variable is looked up by name in the channel's
                            // list and created only when absent, so several groups on one channel
                            // share one variable and the device mapping is added to it just once.
                            var variable = this.mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == variableName);
                            if (variable == null)
                            {
                                variable = new GlobalVariable(variableName);
                                mGvls[channel.ChannelIndex].Add(variable);

                                variable.AddUsage(fbPortVariableMapping);
                            }

                            // Unlike the device mapping, the limit input is added as a usage on
                            // every call, and the port stores the variable's id plus its name
                            // qualified by the container name.
                            variable.AddUsage(inPortFbLimit);
                            inPortFbLimit.AddGlobalVariableReference(variable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + variable.Name);

                            inPortFbLimit.InPortSettings.ReloadCurrentState();
                            inPortFbLimit.InPortSettings.ActivateSingleChannel();
                            inPortFbLimit.InPortSettings.BreakContact();
                            inPortFbLimit.InPortSettings.SetCurrentState();
                        }
                    }
                    // In port (actual velo)
                    {
                        InPort inPortFb = ((FunctionBlock)fbOr).InPorts.FirstOrDefault(x => x.ObjectIndex == 8);

                        // Finds the safety function's input whose BitOffsData is ChannelIndex * 16
                        // + 4, e.g. 20 for channel 1; the same lookup is repeated for the target
                        // velocity and, with direction Out, for the output.
                        IAliasDeviceIO aliasDeviceIo = safetyFunction.IOs.FirstOrDefault(
                            io =>
                                io.Direction == IoDirection.In &&
                                io.BitOffsData == channel.ChannelIndex * 2 * 8 + 4);
                        // The variable name is the IO name with "_" plus the channel name replaced
                        // by "_CMD", e.g. "X_Axis1" becomes "X_CMD" for channel "Axis1". If no IO
                        // or variable matches, the following member access throws.
                        string name = aliasDeviceIo.Name.Replace("_" + channel.Name, "_CMD");
                        IVariable aliasDeviceIoVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == name);

                        {
                            // This command variable feeds OR input 8 as a single-channel break
                            // contact.
                            aliasDeviceIoVariable.AddUsage(inPortFb);
                            inPortFb.AddGlobalVariableReference(aliasDeviceIoVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + aliasDeviceIoVariable.Name);

                            inPortFb.InPortSettings.ReloadCurrentState();
                            inPortFb.InPortSettings.ActivateSingleChannel();
                            inPortFb.InPortSettings.BreakContact();
                            inPortFb.InPortSettings.SetCurrentState();
                        }
                    }
                    // In port (target velo)
                    {
                        InPort inPortCmd = ((FunctionBlock)invertFb).InPorts.FirstOrDefault(x => x.ObjectIndex == 8);

                        // Same IO and same command variable as the actual-velocity input, so one
                        // variable feeds both OR input 8 and AND input 8.
                        IAliasDeviceIO aliasDeviceIo = safetyFunction.IOs.FirstOrDefault(
                            io =>
                                io.Direction == IoDirection.In &&
                                io.BitOffsData == channel.ChannelIndex * 2 * 8 + 4);
                        string name = aliasDeviceIo.Name.Replace("_" + channel.Name, "_CMD");
                        IVariable aliasDeviceIoVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == name);

                        {
                            aliasDeviceIoVariable.AddUsage(inPortCmd);
                            inPortCmd.AddGlobalVariableReference(aliasDeviceIoVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + aliasDeviceIoVariable.Name);

                            inPortCmd.InPortSettings.ReloadCurrentState();
                            inPortCmd.InPortSettings.ActivateSingleChannel();
                            // Only this input uses a make contact; every other input configured in
                            // this group is set to break contact.
                            inPortCmd.InPortSettings.MakeContact();
                            inPortCmd.InPortSettings.SetCurrentState();
                        }
                    }
                    // Out port
                    {
                        // The AND block's first output is taken; it gets only a variable
                        // reference, with no contact settings.
                        OutPort outPortFb = ((FunctionBlock)invertFb).OutPorts.FirstOrDefault();

                        IAliasDeviceIO aliasDeviceIo = safetyFunction.IOs.FirstOrDefault(
                            io =>
                                io.Direction == IoDirection.Out &&
                                io.BitOffsData == channel.ChannelIndex * 2 * 8 + 4);
                        // "_active_" plus the channel name becomes "_STATE", e.g. "X_active_Axis1"
                        // becomes "X_STATE" for channel "Axis1".
                        string name = aliasDeviceIo.Name.Replace("_active_" + channel.Name, "_STATE");
                        IVariable aliasDeviceIoVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == name);

                        {
                            aliasDeviceIoVariable.AddUsage(outPortFb);
                            outPortFb.AddGlobalVariableReference(aliasDeviceIoVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + aliasDeviceIoVariable.Name);
                        }
                    }
                }

                #endregion

                // Commits every change made since BeginTransaction in one step.
                tx.Commit();
            }

            InPort inPortGroupErr = null;
            FBAnd fbAndControl = null;
            string errorHandlingGroupName = string.Empty;
            // Prefers input 13 of the AND block stored for this channel; only if none is stored is
            // input 10 of the SS1 monitor block used, and if neither exists inPortGroupErr stays
            // null.
            mFbAndsSafeMotion0.TryGetValue(channel.ChannelIndex, out fbAndControl);
            if (fbAndControl != null)
            {
                inPortGroupErr = ((FunctionBlock)fbAndControl).InPorts.FirstOrDefault(x => x.ObjectIndex == 13);
            }
            else
            {
                FBMon fbMonGroupErr = null;
                mFbMonSS1.TryGetValue(channel.ChannelIndex, out fbMonGroupErr);
                if (fbMonGroupErr != null)
                {
                    inPortGroupErr = ((FunctionBlock)fbMonGroupErr).InPorts.FirstOrDefault(x => x.ObjectIndex == 10);
                }
            }

            // The channel's error-handling group name is passed along with the group-error input
            // to CreateGlobalReference.
            mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out errorHandlingGroupName);


            // Links the OR output, under this group's name, to the chosen group-error input; this
            // runs after the transaction has been committed.
            CreateGlobalReference(
                       ((FunctionBlock)fbOr).OutPorts.FirstOrDefault(),
                       safetyFunction.GroupName,
                       inPortGroupErr, errorHandlingGroupName);
        }
    }
}
