/*
 * Generates the content of one safety-function group for a channel: a network holding an SLP
 * block, an OR block and an AND block, wired in that order and bound to global variables of the
 * channel. CreateGroupModel supplies the SafetyApplication whose Store holds every element created
 * here. All network, block, link and variable work runs inside one store transaction. State shared
 * with the rest of the generator is read and changed by channel index: mGvls holds each channel's
 * global variable list, while mFbAndsSafeMotion1, mFbMonSS1 and mErrorHandlingGroupName pick the
 * block and group that the OR output is finally referenced into. That cross-group link finds a
 * target port only if one of the two block maps already holds an entry for the channel.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Windows.Forms;
using System.Xml.XPath;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        


        #region SLP


        /// <summary>
        /// Builds the group for one SLP safety function on one channel; groupOrderId is passed on
        /// to CreateGroupModel. The method throws InvalidOperationException or
        /// NotImplementedException for any ProjectGenerationFlavour outside the twelve accepted
        /// values.
        /// </summary>
        private void CreateSlpGroupContent(Channel channel, SafetyFunction safetyFunction, UInt16 groupOrderId)
        {
            SafetyApplication sa;
            SafetyApplicationLanguageDiagram dia;

            // Both values come back through out parameters; the SafetyApplication's Store is the
            // store in which every network, block and link below is created.
            CreateGroupModel(
                groupOrderId,
                out sa,
                out dia);

            // The application is attached to the safety function before the transaction opens. The
            // group name set on the next line is passed later to CreateGlobalReference.
            safetyFunction.SafetyApplication = sa;
            // The instance index is shown 1-based in the name, so InstanceIndex 0 becomes 1 in the
            // formatted text; this +1 recurs in every network and block name below.
            safetyFunction.GroupName = string.Format(Resources.SafeMotionWizard_SlpGroupName, channel.Name, safetyFunction.InstanceIndex + 1);
            Store st = sa.Store;
            // Changes to a Visual Studio modeling Store must run inside a transaction; the
            // elements, links and port settings created below become part of the model when Commit
            // is called.
            using (Transaction transactionScope = st.TransactionManager.BeginTransaction())
            {
                // connect group input ErrAck with group output GroupRun
                AddDefaultConnectionOfGroupErrAckGroupRun(sa, channel);

                //
                // 1st off all networks
                // ====================================================================
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                // The post-increment in the Network constructor gives this first network order id
                // 0.
                short networkOrderId = 0;


                //
                // 1st network contains 3 FBs
                // ====================================================================
                long fbOrderOfExecution = 1;
                // Declared outside the inner scope so the network stays reachable after its
                // construction block.
                Network nw1 = null;
                {
                    var nwName = string.Format(Resources.SafeMotionWizard_SlpNetworkName, safetyFunction.InstanceIndex + 1, channel.Name);
                    // The same formatted text is written both as the network name and as the
                    // element Name.
                    nw1 = new Network(
                        st,
                        new PropertyAssignment(Network.NetworkNameDomainPropertyId, nwName),
                        new PropertyAssignment(NamedElement.NameDomainPropertyId, nwName),
                        new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, networkOrderId++)
                    );
                    // Adding the network to sa.Networks attaches it to the application, which
                    // makes it part of this group.
                    sa.Networks.Add(nw1);

                    // first 	
                    FBSLP fbSlp = null;
                    {
                        var fbName = string.Format(Resources.SafeMotionWizard_SlpFbName, safetyFunction.InstanceIndex + 1);
                        // fbOrderOfExecution starts at 1 and is post-incremented per block, so SLP
                        // runs 1st, OR 2nd and AND 3rd. This matches the data flow SLP output → OR
                        // → AND wired below.
                        fbSlp = new FBSLP(
                            st,
                            new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, fbOrderOfExecution++),
                            new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbName),
                            new PropertyAssignment(NamedElement.NameDomainPropertyId, fbName),
                            new PropertyAssignment(FBSLPBase.OperationModeDomainPropertyId, 0)
                        );
                        // Every lookup below reads InPorts, OutPorts and ParameterPorts only after
                        // createBlock has run on the block.
                        fbInitializer.createBlock(fbSlp);
                        nw1.FunctionBlocks.Add(fbSlp);

                        // Inputs 16 and 17 are the ports later bound to the singleturn and
                        // multiturn position variables; their data types are set here first.
                        fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 16).PortDataType = 4;
                        fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 17).PortDataType = 260;
                        // First, unlike FirstOrDefault, throws InvalidOperationException when no
                        // parameter port with that number exists. "" + 0 yields the string "0",
                        // which is written to the Timing of ports 8, 9, 12 and 13.
                        var p8 = fbSlp.ParameterPorts.First(p => p.PortNum == 8);
                        p8.Timing = "" + 0; // safe stop
                        var p9 = fbSlp.ParameterPorts.First(p => p.PortNum == 9);
                        p9.Timing = "" + 0; // manual stop
                        var p12 = fbSlp.ParameterPorts.First(p => p.PortNum == 12);
                        p12.Timing = "" + 0; // square
                        var p13 = fbSlp.ParameterPorts.First(p => p.PortNum == 13);
                        p13.Timing = "" + 0; // regular
                    }

                    // second: FBOr
                    FBOr fbOr = null;
                    {
                        // The OR block gets order 2 and a name from the enable resource plus the
                        // 1-based instance.
                        var fbName = string.Format(Resources.SafeMotionWizard_SlpEnableFbName, safetyFunction.InstanceIndex + 1);
                        fbOr = new FBOr(
                            st,
                            new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, fbOrderOfExecution++),
                            new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbName),
                            new PropertyAssignment(NamedElement.NameDomainPropertyId, fbName)
                        );
                        // The OR block is initialised before being added to the network, in the
                        // same order used for the SLP block.
                        fbInitializer.createBlock(fbOr);
                        nw1.FunctionBlocks.Add(fbOr);
                    }

                    // The AND block (order 3) produces the state output that is bound to the STATE
                    // variable further down.
                    FBAnd fbAnd = null;

                    {
                        // Unlike the OR name, the AND name also includes the channel name.
                        var fbName = string.Format(Resources.SafeMotionWizard_SlpStateFbName, safetyFunction.InstanceIndex + 1, channel.Name);
                        fbAnd = new FBAnd(
                            st,
                            new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, fbOrderOfExecution++),
                            new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbName),
                            new PropertyAssignment(NamedElement.NameDomainPropertyId, fbName)
                        );
                        // The AND block is initialised before being added to the network, as with
                        // the other two blocks.
                        fbInitializer.createBlock(fbAnd);
                        nw1.FunctionBlocks.Add(fbAnd);
                    }

                    //
                    // group internal wiring
                    // ====================================================================
                    var outPort1 = fbSlp.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                    // SLP output 1 feeds OR input 9; constructing the WiredLink with both ports
                    // creates the connection.
                    var inPort3 = fbOr.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);
                    var link1 = new WiredLink(outPort1, inPort3);
                    // Each configured input follows the same sequence: reload the current
                    // settings, select single channel, choose break or make contact, then store
                    // the result. Every input in this method uses BreakContact except AND input 8,
                    // which uses MakeContact.
                    inPort3.InPortSettings.ReloadCurrentState();
                    inPort3.InPortSettings.ActivateSingleChannel();
                    inPort3.InPortSettings.BreakContact();
                    inPort3.InPortSettings.SetCurrentState();

                    // OR output 1 feeds AND input 9, completing the chain SLP → OR → AND.
                    var outPort2 = fbOr.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                    var inPort4 = fbAnd.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);
                    var link2 = new WiredLink(outPort2, inPort4);
                    inPort4.InPortSettings.ReloadCurrentState();
                    inPort4.InPortSettings.ActivateSingleChannel();
                    inPort4.InPortSettings.BreakContact();
                    inPort4.InPortSettings.SetCurrentState();

                    //
                    // Link & Configure QPosition
                    // ====================================================================

                    // start AliasDevice approach
                    IAliasDeviceIoSpecifier adioSpecifier = null;
                    {
                        IAliasDeviceIO adio = null;
                        // The twelve listed flavours resolve an input alias-device IO of this
                        // channel for a given meaning flag. The two flavours below are rejected
                        // outright. Any other value throws NotImplementedException before a
                        // variable is touched.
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
                                adio = GetLocalAliasDeviceIO(
                                    IoDirection.In,
                                    channel.ChannelIndex,
                                    (EsiProfileDefinedMeaningFlag)806);
                                break;

                            case 6750320:
                            case 6750321:
                                // Raised for flavours that exist but do not support SLP; the
                                // message carries the flavour value.
                                throw new InvalidOperationException(string.Format("Case '{0}' does not support SLP.", channel.ProjectGenerationFlavour));

                            default:
                                // Any flavour not listed in the switch ends up here.
                                throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                        }

                        // The IO is wrapped as an IAliasDeviceIoSpecifier so it can be registered
                        // as a usage of a global variable.
                        adioSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(adio);
                    }


                    string varNameSingleturnPosition = Resources.SafeMotionWizard_ReferencedSingleturnVariableName;
                    // Get-or-create by name in the channel's list. Only a newly created variable
                    // gets the alias-device IO as a usage. A second SLP instance on the same
                    // channel therefore reuses the variable and only adds its own port as a
                    // further usage.
                    GlobalVariable gVarRefPosition = mGvls[channel.ChannelIndex]
                        .FirstOrDefault(x => x.Name == varNameSingleturnPosition);
                    if (gVarRefPosition == null)
                    {
                        gVarRefPosition = new GlobalVariable(varNameSingleturnPosition);
                        mGvls[channel.ChannelIndex].Add(gVarRefPosition);
                        gVarRefPosition.AddUsage(adioSpecifier);
                    }
                    // The port is registered as a usage and given a qualified reference
                    // "container.name"; for example, container "C" and variable "V" give "C.V".
                    gVarRefPosition.AddUsage(fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 16));
                    fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 16)
                        .AddGlobalVariableReference(gVarRefPosition.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gVarRefPosition.Name);
                    // inPort1 is the same port 16 that was just bound; it now receives the
                    // standard input settings.
                    var inPort1 = fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 16);
                    inPort1.InPortSettings.ReloadCurrentState();
                    inPort1.InPortSettings.ActivateSingleChannel();
                    inPort1.InPortSettings.BreakContact();
                    inPort1.InPortSettings.SetCurrentState();


                    //
                    // Link & Configure Multiturn Position
                    // ====================================================================
                    {
                        // Input 17 receives the multiturn position. The steps repeat the
                        // singleturn pattern, with a different meaning flag and variable name.
                        var fbPort = fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 17);

                        // Same flavour switch as above; only the meaning flag passed to
                        // GetLocalAliasDeviceIO differs.
                        IAliasDeviceIO adio = null;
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
                                adio = GetLocalAliasDeviceIO(
                                    IoDirection.In,
                                    channel.ChannelIndex,
                                    (EsiProfileDefinedMeaningFlag)803);
                                break;

                            case 6750320:
                            case 6750321:
                                throw new InvalidOperationException(string.Format("Case '{0}' does not support SLP.", channel.ProjectGenerationFlavour));

                            default:
                                throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                        }
                        IAliasDeviceIoSpecifier adioSpecifierMultiturn = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(adio);

                        string varName = Resources.SafeMotionWizard_ReferencedMultiturnVariableName;

                        // Get-or-create as for the singleturn variable: the alias-device usage is
                        // added only when the variable is new.
                        GlobalVariable gVarRef = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == varName);
                        if (gVarRef == null)
                        {
                            gVarRef = new GlobalVariable(varName);
                            mGvls[channel.ChannelIndex].Add(gVarRef);
                            gVarRef.AddUsage(adioSpecifierMultiturn);
                        }
                        gVarRef.AddUsage(fbPort);
                        // The qualified reference again joins the container name and the variable
                        // name with a dot.
                        fbPort.AddGlobalVariableReference(gVarRef.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gVarRef.Name);
                        fbPort.InPortSettings.ReloadCurrentState();
                        fbPort.InPortSettings.ActivateSingleChannel();
                        fbPort.InPortSettings.BreakContact();
                        fbPort.InPortSettings.SetCurrentState();
                    }


                    //
                    // Link & Configure PositionValid
                    // ====================================================================
                    {
                        // Input 0 receives the PositionValid variable, using the same
                        // get-or-create and settings sequence.
                        var fbPort = fbSlp.InPorts.FirstOrDefault(x => x.ObjectIndex == 0);

                        // Same flavour switch again, resolving the IO for yet another meaning
                        // flag.
                        IAliasDeviceIO adio = null;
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
                                adio = GetLocalAliasDeviceIO(
                                    IoDirection.In,
                                    channel.ChannelIndex,
                                    (EsiProfileDefinedMeaningFlag)802);
                                break;

                            case 6750320:
                            case 6750321:
                                throw new InvalidOperationException(string.Format("Case '{0}' does not support SLP.", channel.ProjectGenerationFlavour));

                            default:
                                throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                        }
                        // Despite its name, this specifier holds the IO resolved just above for
                        // port 0.
                        IAliasDeviceIoSpecifier adioSpecifierMultiturn = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(adio);

                        string varName = Resources.SafeMotionWizard_ReferencedPositionValidVariableName;

                        // As before, the alias-device usage is added only when the PositionValid
                        // variable is created here.
                        GlobalVariable gVarRef = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == varName);
                        if (gVarRef == null)
                        {
                            gVarRef = new GlobalVariable(varName);
                            mGvls[channel.ChannelIndex].Add(gVarRef);
                            gVarRef.AddUsage(adioSpecifierMultiturn);
                        }
                        gVarRef.AddUsage(fbPort);
                        fbPort.AddGlobalVariableReference(gVarRef.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + gVarRef.Name);
                        fbPort.InPortSettings.ReloadCurrentState();
                        fbPort.InPortSettings.ActivateSingleChannel();
                        fbPort.InPortSettings.BreakContact();
                        fbPort.InPortSettings.SetCurrentState();
                    }


                    // OR input 8 is bound to an existing command variable, which is only looked up
                    // here and never created.
                    var inPort6 = fbOr.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    IVariable enableVar = null;
                    {
                        // The matching IO has Direction 0 and BitOffsData = ChannelIndex·16 + 12 +
                        // InstanceIndex; for example, channel 1 with instance 2 gives 16 + 12 + 2
                        // = 30.
                        var dio = safetyFunction.IOs.FirstOrDefault(io => io.Direction == 0 && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + 4 + safetyFunction.InstanceIndex);
                        // The variable name comes from the IO name with "_" + channel name
                        // replaced by "_CMD"; for example, "X_Ch" on channel "Ch" becomes "X_CMD".
                        var nameEnableVar = dio.Name.Replace("_" + channel.Name, "_CMD");
                        enableVar = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == nameEnableVar);
                    }
                    // The command variable is bound to the OR input in the same way as the
                    // position variables.
                    enableVar.AddUsage(inPort6);
                    inPort6.AddGlobalVariableReference(enableVar.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + enableVar.Name);
                    inPort6.InPortSettings.ReloadCurrentState();
                    inPort6.InPortSettings.ActivateSingleChannel();
                    inPort6.InPortSettings.BreakContact();
                    inPort6.InPortSettings.SetCurrentState();


                    // The same command variable, found by the same IO and name rule, also drives
                    // AND input 8.
                    var inPort6Nw2 = fbAnd.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    IVariable enableVarNw2 = null;
                    {
                        var dio = safetyFunction.IOs.FirstOrDefault(io => io.Direction == 0 && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + 4 + safetyFunction.InstanceIndex);
                        var nameEnableVarNw2 = dio.Name.Replace("_" + channel.Name, "_CMD");
                        enableVarNw2 = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == nameEnableVarNw2);
                    }
                    enableVarNw2.AddUsage(inPort6Nw2);
                    inPort6Nw2.AddGlobalVariableReference(enableVarNw2.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + enableVarNw2.Name);
                    inPort6Nw2.InPortSettings.ReloadCurrentState();
                    inPort6Nw2.InPortSettings.ActivateSingleChannel();
                    // MakeContact here, while the OR input fed by the same variable uses
                    // BreakContact.
                    inPort6Nw2.InPortSettings.MakeContact();
                    inPort6Nw2.InPortSettings.SetCurrentState();


                    // AND output 1 is bound to a state variable. Being an output, it gets a
                    // reference but no InPortSettings sequence.
                    var outPortNw2 = fbAnd.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                    IVariable stateVarNw2 = null;
                    {
                        // The IO is matched at the same bit offset as the command IO, but with
                        // Direction IoDirection.Out.
                        var dio = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.Out
                          && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 8 + 4 + safetyFunction.InstanceIndex);
                        // The name is derived by replacing "_active_" + channel name with
                        // "_STATE"; for example, "X_active_Ch" becomes "X_STATE".
                        var nameEnableVarNw2 = dio.Name.Replace("_active_" + channel.Name, "_STATE");
                        stateVarNw2 = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == nameEnableVarNw2);
                    }
                    // The state variable is registered as used by the AND output and referenced by
                    // its qualified name.
                    stateVarNw2.AddUsage(outPortNw2);
                    outPortNw2.AddGlobalVariableReference(stateVarNw2.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + stateVarNw2.Name);


                    // commit transaction
                    transactionScope.Commit();







                    //
                    // Link & Configure Enable input to ORGATE to either Ss1 or SMs
                    // ====================================================================
                    InPort inOr2Port2 = null;

                    // The target for the OR output is picked by channel. A safe-motion AND block
                    // takes priority, at input InstanceIndex + 12 (instance 1 → 13). Otherwise an
                    // SS1 monitor block is used, at input 11. If neither map holds the channel,
                    // inOr2Port2 stays null.
                    FBAnd inAndNeedSsMs1 = null;
                    mFbAndsSafeMotion1.TryGetValue(channel.ChannelIndex, out inAndNeedSsMs1);
                    if (inAndNeedSsMs1 != null)
                    {
                        inOr2Port2 = inAndNeedSsMs1.InPorts.FirstOrDefault(x => x.ObjectIndex == safetyFunction.InstanceIndex + 4 + 8);
                    }
                    else
                    {
                        FBMon inSms1 = null;
                        mFbMonSS1.TryGetValue(channel.ChannelIndex, out inSms1);
                        if (inSms1 != null)
                        {
                            inOr2Port2 = inSms1.InPorts.FirstOrDefault(x => x.ObjectIndex == 11);
                        }
                    }
                    // TryGetValue writes null into the out variable when the key is missing, so
                    // the string.Empty initialiser is replaced in that case.
                    var errorHandlingGroupName = string.Empty;
                    mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out errorHandlingGroupName);
                    // Runs after Commit. It passes the OR block's first output port, this group's
                    // name, the chosen target port and the channel's error-handling group name.
                    CreateGlobalReference(
                        fbOr.OutPorts.FirstOrDefault(),
                        safetyFunction.GroupName,
                        inOr2Port2,
                        errorHandlingGroupName
                    );
                }
            }

        }

        #endregion
    }
}
