/*
 * Builds the group diagram for one channel's safety function inside a Visual Studio modeling
 * store. A new group model is created, and then a single transaction adds one network holding an
 * OR block and an AND block. The OR output is wired into an AND input, and the blocks' ports are
 * bound to global variables in the channel's entry of mGvls. The alias device I/O behind the two
 * feedback variables is picked by the channel's ProjectGenerationFlavour. After the commit, the OR
 * output is linked to a port of a block found for the same channel in mFbAndsSafeMotion0 or
 * mFbMonSS1, together with the group name from mErrorHandlingGroupName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using VariableMapping = FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping;
using System.Xml.XPath;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        #region AddSafetyFunction
        /// <summary>
        /// Fills the group for one channel and sets safetyFunction.SafetyApplication and GroupName
        /// as side effects. groupOrderId is passed only to CreateGroupModel, and mGvls must already
        /// hold an entry at the channel's index.
        /// </summary>
        private void CreateSdipGroupContent(Channel channel, SafetyFunction safetyFunction, ushort groupOrderId)
        {
            SafetyApplication rootModelElement;
            SafetyApplicationLanguageDiagram rootDiagram;
            // Only the root model element is used below, and its Store hosts every element created
            // in this method.
            CreateGroupModel(groupOrderId, out rootModelElement,out rootDiagram);
            safetyFunction.SafetyApplication = rootModelElement;

            //Name of default SafeOperationMode group for current channel (needed for the automatic code generation see Network block above)
            string strSafeQuickStopName = string.Format(Resources.SafeMotionWizard_SdlpGroupName, channel.Name);
            // GroupName must be set here because CreateGlobalReference at the end of the method
            // reads it back from safetyFunction.
            safetyFunction.GroupName = strSafeQuickStopName;

            FBOr fbOr = null;
            var store = rootModelElement.Store;
            // All blocks, links and port settings are created in this transaction. If an unknown
            // flavour throws before Commit, the using block disposes the transaction uncommitted,
            // and the modeling store rolls those changes back.
            using (Microsoft.VisualStudio.Modeling.Transaction transaction = store.TransactionManager.BeginTransaction())
            {

                // Runs inside the same transaction, so its elements are committed or rolled back
                // together with the blocks below.
                AddDefaultConnectionOfGroupErrAckGroupRun(rootModelElement, channel);

                // A single initializer is shared, and createBlock is called on each block after
                // construction and before it is added to the network.
                var initializer = new FunctionBlockInitializer();

                // Variable generation for new safety function blocks
                short nProcDevActOrderId = 0;
                // Both counters are post-incremented: the network takes order id 0, the OR block
                // takes execution order 1 and the AND block takes 2. The OR block, whose output
                // feeds the AND block, therefore comes first.
                long nOrderOfExecution = 1;

                Network network = null;
                
                {
                    //Name of SOP for current channel
                    string portName = string.Format(Resources.SafeMotionWizard_Sdlp, channel.Name);

                    // The same formatted string serves as both NetworkName and Name of the
                    // network.
                    ICollection<PropertyAssignment> Network_properties = new List<PropertyAssignment>();
                    Network_properties.Add(new PropertyAssignment(Network.NetworkNameDomainPropertyId, portName));
                    Network_properties.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, portName));
                    Network_properties.Add(new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, nProcDevActOrderId++));


                    // The network is built from the collected property assignments in the store
                    // and only then attached to the root's Networks.
                    network = new Network(store, Network_properties
                        .ToArray());
                    rootModelElement.Networks.Add(network);
                }
                {
                    //Name of FB for current channel
                    string portName = string.Format(Resources.SafeMotionWizard_Sdlp, channel.Name);

                    // The OR block gets the same name string as the network, since both are
                    // formatted from SafeMotionWizard_Sdlp with the channel name.
                    ICollection<PropertyAssignment> properties = new List<PropertyAssignment>();
                    properties.Add(new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, nOrderOfExecution++));
                    properties.Add(new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, portName));
                    properties.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, portName));


                    fbOr = new FBOr(store, properties
                        .ToArray());
                    initializer.createBlock(fbOr);
                    network.FunctionBlocks.Add(fbOr);
             
                }

                FBAnd fbAnd = null;
                {
                    // The AND block uses a different resource format, so its instance name differs
                    // from the OR block's.
                    string portName = string.Format(Resources.SafeMotionWizard_SdlpStateFbAnd, channel.Name);

                    ICollection<PropertyAssignment> properties = new List<PropertyAssignment>();
                    properties.Add(new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, nOrderOfExecution++));
                    properties.Add(new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, portName));
                    properties.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, portName));


                    fbAnd = new FBAnd(store, properties
                        .ToArray());
                    initializer.createBlock(fbAnd);
                    network.FunctionBlocks.Add(fbAnd);

                }

                // Ports are looked up by ObjectIndex, and FirstOrDefault yields null when no port
                // has that index.
                var EsoOut = fbOr.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
                var myInput = fbAnd.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                // The link is created only for its effect of connecting the two ports, so the
                // instance itself is not kept.
                new WiredLink(EsoOut, myInput);
                // Each configured input follows this order: reload the current state, set single
                // channel and contact type, then write it back with SetCurrentState. Only the
                // contact type varies between inputs.
                myInput.InPortSettings.ReloadCurrentState();
                myInput.InPortSettings.ActivateSingleChannel();
                myInput.InPortSettings.BreakContact();
                myInput.InPortSettings.SetCurrentState();


                {
                    // OR input 8 is bound to the channel's command variable.
                    var myProcDevInput = fbOr.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    
                    {
                        // Picks the input IO whose BitOffsData equals ChannelIndex * 16 + 5. For
                        // example, channel 0 gives 5 and channel 1 gives 21.
                        var channelIoOut = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.In && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 5);
                        // Derives the variable name by replacing every "_" + channel name with
                        // "_CMD". For example, "Req_Ch1" with channel name "Ch1" becomes
                        // "Req_CMD".
                        var cmdName = channelIoOut.Name.Replace("_" + channel.Name, "_CMD");
                        // Only looks the variable up in the channel's GVL, so it must already
                        // exist there under the derived name.
                        var gvlVariable = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == cmdName);

                        gvlVariable.AddUsage(myProcDevInput);
                        // The port stores the variable id and the qualified name
                        // "container.variable".
                        myProcDevInput.AddGlobalVariableReference(gvlVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gvlVariable.Name);
                        myProcDevInput.InPortSettings.ReloadCurrentState();
                        myProcDevInput.InPortSettings.ActivateSingleChannel();
                        myProcDevInput.InPortSettings.BreakContact();
                        myProcDevInput.InPortSettings.SetCurrentState();
                    }
                }

                {
                    // OR input 9 is bound to the SDLN feedback variable, whose device source
                    // depends on the flavour.
                    var myCmdInput = fbOr.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                      
                    {
                        IAliasDeviceIO deviceSafeFbToSetState = null;
                        // Twelve flavour values locate the device input by the profile meaning
                        // flag Var96, and two compute a bit offset instead. Any other value
                        // throws, which leaves the transaction uncommitted.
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

                                deviceSafeFbToSetState = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.Var96);
                                break;
                            case 6750320:
                            case 6750321:
                                // The offset scales with the channel index. For example, channel 0
                                // gives 0 + 448 + 4 = 452 and channel 1 gives 672 + 448 + 4 =
                                // 1124.
                                deviceSafeFbToSetState = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 448 + 4);
                                break;
                            default:
                                throw new NotImplementedException(
                                       String.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                        }
                        // Wraps the device IO so it can be registered as a usage of a global
                        // variable.
                        var ioFbToSetState = new VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(deviceSafeFbToSetState);

                        string variableName = Resources.SafeMotionWizard_SafeFeedbackSdlnVariableName;
                        // An existing variable of this name is reused. Only a newly created one
                        // gets the device IO usage, so that binding is added once per GVL.
                        var gvlVariable = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == variableName);
                        if (null == gvlVariable)
                        {
                            gvlVariable = new GlobalVariable(variableName);
                            mGvls[channel.ChannelIndex].Add(gvlVariable);
                            gvlVariable.AddUsage(ioFbToSetState);
                        }

                        gvlVariable.AddUsage(myCmdInput);
                        myCmdInput.AddGlobalVariableReference(gvlVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gvlVariable.Name);
                        myCmdInput.InPortSettings.ReloadCurrentState();
                        myCmdInput.InPortSettings.ActivateSingleChannel();
                        // Unlike the other configured inputs, this one is set to make contact
                        // rather than break contact.
                        myCmdInput.InPortSettings.MakeContact();
                        myCmdInput.InPortSettings.SetCurrentState();
                    }
                    {
                        // The AND block's first output drives the channel's state variable.
                        OutPort outp = fbAnd.OutPorts.FirstOrDefault();
                        {
                            // Uses the same bit offset as the command lookup, ChannelIndex * 16 +
                            // 5, but selects the IO with direction Out.
                            var cchannelIoIn = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.Out && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 5);
                            // Replaces every "_active_" + channel name with "_STATE". For example,
                            // "Mode_active_Ch1" becomes "Mode_STATE".
                            var stateName = cchannelIoIn.Name.Replace("_active_" + channel.Name, "_STATE");
                            var gvlVariableState = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == stateName);

                            gvlVariableState.AddUsage(outp);
                            outp.AddGlobalVariableReference(gvlVariableState.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gvlVariableState.Name);
                        }
                        {
                            // AND input 8 is bound to the SDLP feedback variable, mirroring the
                            // SDLN case with flag Var95 or offset + 3. Channel 1 gives 1123 there.
                            var myProcDevInput = fbAnd.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                            IAliasDeviceIO deviceSafeFbSafeMotionOutput = null;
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
                                    deviceSafeFbSafeMotionOutput = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex,  EsiProfileDefinedMeaningFlag.Var95);
                                    break;
                                case 6750320:
                                case 6750321:
                                    deviceSafeFbSafeMotionOutput = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 448 + 3);
                                    break;
                                default:
                                    throw new NotImplementedException(
                                        String.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                            }
                            var ioFbSafeMotionOutput = new VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(deviceSafeFbSafeMotionOutput);

                            string variableName = Resources.SafeMotionWizard_SafeFeedbackSdlpVariableName;
                            // As with the SDLN variable, the device usage is added only when the
                            // variable is first created.
                            var gvlVariable = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == variableName);
                            if (null == gvlVariable)
                            {
                                gvlVariable = new GlobalVariable(variableName);
                                mGvls[channel.ChannelIndex].Add(gvlVariable);
                                gvlVariable.AddUsage(ioFbSafeMotionOutput);
                            }

                            gvlVariable.AddUsage(myProcDevInput);
                            myProcDevInput.AddGlobalVariableReference(gvlVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gvlVariable.Name);
                            myProcDevInput.InPortSettings.ReloadCurrentState();
                            myProcDevInput.InPortSettings.ActivateSingleChannel();
                            myProcDevInput.InPortSettings.BreakContact();
                            myProcDevInput.InPortSettings.SetCurrentState();
                        }
                    }
                }
                // Commit is reached only when both flavour switches matched a known value.
                transaction.Commit();
            }

            // The target port for the OR output is chosen after the commit. Input 14 of the
            // channel's AND block from mFbAndsSafeMotion0 is preferred, then input 10 of the FBMon
            // block from mFbMonSS1. If neither block is registered for the channel, the target
            // stays null.
            InPort SafeOperationModeJ0Network = null;
            FBAnd SafeOperationModeJ0Fb = null;
            mFbAndsSafeMotion0.TryGetValue(channel.ChannelIndex, out SafeOperationModeJ0Fb);
            if (null != SafeOperationModeJ0Fb)
            {
                SafeOperationModeJ0Network = SafeOperationModeJ0Fb.InPorts.FirstOrDefault(x => x.ObjectIndex == 14);
            }
            else
            {
                FBMon SS1Fb = null;
                mFbMonSS1.TryGetValue(channel.ChannelIndex, out SS1Fb);
                if (null != SS1Fb)
                {
                    // for SS1 we use the FBMon set / reset input
                    SafeOperationModeJ0Network = SS1Fb.InPorts.FirstOrDefault(x => x.ObjectIndex == 10);
                }
            }
            var ConnectedGroup = "";
            // When the channel has no entry, TryGetValue overwrites the initial value with null.
            mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out ConnectedGroup);
            // Runs outside the transaction and passes the OR block's first output, the group name
            // set above, the chosen target port (possibly null) and the connected error-handling
            // group.
            CreateGlobalReference(fbOr.OutPorts.FirstOrDefault(), safetyFunction.GroupName, SafeOperationModeJ0Network, ConnectedGroup);
        }
        #endregion AddSafetyFunction

    }
}
