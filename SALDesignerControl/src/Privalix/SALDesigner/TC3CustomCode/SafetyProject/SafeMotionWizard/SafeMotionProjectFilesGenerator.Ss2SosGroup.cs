/*
 * Builds the SS2/SOS safety group for one safe-motion channel. It creates a group model, then
 * inside one modeling transaction adds one network with six function blocks, wires them to each
 * other and binds their free inputs and the final output to global variables of the channel's
 * variable list. After the commit it links the retrigger OR output to a block created earlier for
 * the same channel, if the generator's per-channel dictionaries hold one, and then lays the blocks
 * out. The channel index keys every shared lookup: the mGvls array, the alias I/O bit offsets and
 * those dictionaries of earlier blocks.
 */
using System;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using SafetyApplicationLanguage = FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    partial class SafeMotionProjectFilesGenerator
    {
        /// <summary>
        /// Fills safetyFunction with a new group model for the given channel; groupOrderId is only
        /// handed on to CreateGroupModel. As preconditions, mGvls must have an entry at
        /// channel.ChannelIndex, and safetyFunction.IOs must contain the input and output alias
        /// I/Os at the bit offsets computed below, because those lookup results are dereferenced
        /// directly.
        /// </summary>
        private void CreateSs2SosGroupContent(Channel channel, SafetyFunction safetyFunction, UInt16 groupOrderId)
        {
            SafetyApplicationLanguage.SafetyApplication groupSalModel;
            SafetyApplicationLanguage.SafetyApplicationLanguageDiagram groupSalDiagram;
            // CreateGroupModel returns the model through out parameters; the model's Store is the
            // one that every element below is created in.
            CreateGroupModel(groupOrderId, out groupSalModel, out groupSalDiagram);

            safetyFunction.SafetyApplication = groupSalModel;
            // The group name is the resource format with channel.Name filled in, and it is later
            // passed to CreateGlobalReference through safetyFunction.GroupName.
            string groupName = string.Format(Resources.SafeMotionWizard_Ss2SosGroupName, channel.Name);
            safetyFunction.GroupName = groupName;

            // Declared outside the transaction block because its output port is needed again after
            // the commit, for CreateGlobalReference.
            SafetyApplicationLanguage.FBOr fbOrRetriggerSs2StoDemand = null;

            Microsoft.VisualStudio.Modeling.Store store = groupSalModel.Store;
            // All model edits up to Commit form one transaction. If anything throws before Commit,
            // such as the unsupported-flavour case below, the using block disposes the uncommitted
            // transaction and the modeling store rolls the changes back.
            using (Microsoft.VisualStudio.Modeling.Transaction transaction = store.TransactionManager.BeginTransaction())
            {
                // Called inside the open transaction, so its connections are committed together
                // with the network built below.
                AddDefaultConnectionOfGroupErrAckGroupRun(groupSalModel, channel);

                SafetyApplicationLanguage.FunctionBlockInitializer blockInitializer = new SafetyApplicationLanguage.FunctionBlockInitializer();

                // Network order starts at 0 for this group's only network. Execution order starts
                // at 1 and is post-incremented per block, so the six blocks run in creation order
                // 1 to 6: FBMon, negation OR, SS1 AND, SLI2, retrigger OR, invert AND.
                Int16 networkOrder = 0;
                Int64 orderOfExecution = 1;

                //Create network for speed monitoring
                string networkName = string.Format(Resources.SafeMotionWizard_Ss2SosNetworkName, channel.Name);
                // NetworkName and Name get the same formatted string.
                SafetyApplicationLanguage.Network speedMonitoringNetwork
                    = new SafetyApplicationLanguage.Network(store,
                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, networkName),
                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, networkName),
                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, networkOrder++));
                groupSalModel.Networks.Add(speedMonitoringNetwork);

                //Create function block FBMon for SS2
                SafetyApplicationLanguage.FBMon fbMonSs2 = null;
                // Instance name and element name are set to the same resource text; each block
                // below follows this pattern.
                string fbNameDate = string.Format(Resources.SafeMotionWizard_Ss2FbMon);
                fbMonSs2 = new SafetyApplicationLanguage.FBMon(store,
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbNameDate),
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbNameDate));
                // Each block is initialized with the shared FunctionBlockInitializer before it is
                // added to the network and before any of its ports are looked up; the same create,
                // initialize, add order repeats for every block.
                blockInitializer.createBlock(fbMonSs2);
                // After the add, the first parameter port's Timing is set to the string "2000";
                // First throws if the block has no parameter ports.
                speedMonitoringNetwork.FunctionBlocks.Add(fbMonSs2);
                ((SafetyApplicationLanguage.FunctionBlock)fbMonSs2).ParameterPorts.First().Timing = "2000";

                //Create function block FBOr to negate sto active
                SafetyApplicationLanguage.FBOr fbOrNegationSs2StoDemand = null;
                string fbNegationNameOr = string.Format(Resources.SafeMotionWizard_NegationSs2SosFbOr);
                fbOrNegationSs2StoDemand = new SafetyApplicationLanguage.FBOr(store,
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbNegationNameOr),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbNegationNameOr));
                blockInitializer.createBlock(fbOrNegationSs2StoDemand);
                speedMonitoringNetwork.FunctionBlocks.Add(fbOrNegationSs2StoDemand);

                //Create function block FBAnd to switch ss2 to ss1
                SafetyApplicationLanguage.FBAnd fbAndSs1StoControl = null;
                string fbSs1StoControlNameAnd = string.Format(Resources.SafeMotionWizard_CommandSs2SosFbAnd);
                fbAndSs1StoControl = new SafetyApplicationLanguage.FBAnd(store,
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbSs1StoControlNameAnd),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbSs1StoControlNameAnd));
                blockInitializer.createBlock(fbAndSs1StoControl);
                speedMonitoringNetwork.FunctionBlocks.Add(fbAndSs1StoControl);

                //Create function block SLI2
                SafetyApplicationLanguage.FBSLI2 fbSli2Sos = null;
                string fbSlsNameSli2 = string.Format(Resources.SafeMotionWizard_SosFbSLI2);
                fbSli2Sos = new SafetyApplicationLanguage.FBSLI2(store,
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbSlsNameSli2),
                                new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbSlsNameSli2));
                // After initialization, the in-port and out-port with ObjectIndex 16 get fixed
                // PortDataType values, and parameter ports 6 and 7 get Timing "0". The in-port at
                // index 16 is the one bound to the position variable further down.
                blockInitializer.createBlock(fbSli2Sos);
                speedMonitoringNetwork.FunctionBlocks.Add(fbSli2Sos);
                ((SafetyApplicationLanguage.FunctionBlockPort)(fbSli2Sos.InPorts.FirstOrDefault(x => x.ObjectIndex == 16))).PortDataType = 4;
                ((SafetyApplicationLanguage.FunctionBlockPort)(fbSli2Sos.OutPorts.FirstOrDefault(x => x.ObjectIndex == 16))).PortDataType = 260;
                // First with a predicate throws InvalidOperationException when no parameter port
                // has that PortNum, so both ports 6 and 7 must exist after initialization.
                fbSli2Sos.ParameterPorts.First(p => p.PortNum == 6).Timing = "0";
                fbSli2Sos.ParameterPorts.First(p => p.PortNum == 7).Timing = "0";

                //Create function block FBOr to switch ss2Demand to Sos in
                string fbSs2StoDemandNameOr = string.Format(Resources.SafeMotionWizard_Ss2OutFbOr);
                // This OR's output feeds the final AND, and after the commit it is also the source
                // handed to CreateGlobalReference.
                fbOrRetriggerSs2StoDemand = new SafetyApplicationLanguage.FBOr(store,
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbSs2StoDemandNameOr),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbSs2StoDemandNameOr));
                blockInitializer.createBlock(fbOrRetriggerSs2StoDemand);
                speedMonitoringNetwork.FunctionBlocks.Add(fbOrRetriggerSs2StoDemand);

                //Create function block FBAnd to avoid ss2_Error sos state
                SafetyApplicationLanguage.FBAnd fbAndInvertSosStateOut = null;
                // Unlike the other block names, this one is formatted with channel.Name.
                string fbAndInvertSosStateOutName = string.Format(Resources.SafeMotionWizard_InvertSosStateFbAnd, channel.Name);
                fbAndInvertSosStateOut = new SafetyApplicationLanguage.FBAnd(store,
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, orderOfExecution++),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbAndInvertSosStateOutName),
                                        new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbAndInvertSosStateOutName));
                blockInitializer.createBlock(fbAndInvertSosStateOut);
                speedMonitoringNetwork.FunctionBlocks.Add(fbAndInvertSosStateOut);

                //Create the wired links
                SafetyApplicationLanguage.OutPort fbMonCoLStateSs2OutPort = fbMonSs2.OutPorts.FirstOrDefault(x => x.ObjectIndex == 2);
                // The FBMon out-port at ObjectIndex 2 fans out to two inputs: index 8 of the
                // negation OR as a make contact and index 8 of the SS1 AND as a break contact.
                // Every in-port below uses the same four-step settings sequence: reload the
                // current state, switch to single channel, choose make or break contact, then
                // store the state. Only the contact choice differs between ports.
                SafetyApplicationLanguage.InPort invertFbOrP1 = fbOrNegationSs2StoDemand.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                // The link is created for its effect of connecting the two ports, and the object
                // is not kept.
                new SafetyApplicationLanguage.WiredLink(fbMonCoLStateSs2OutPort, invertFbOrP1); //FB CoeL -> fbOrNegationSs2StoDemand
                invertFbOrP1.InPortSettings.ReloadCurrentState();
                invertFbOrP1.InPortSettings.ActivateSingleChannel();
                invertFbOrP1.InPortSettings.MakeContact();
                invertFbOrP1.InPortSettings.SetCurrentState();

                SafetyApplicationLanguage.InPort andSs2ToSs1P1 = fbAndSs1StoControl.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                new SafetyApplicationLanguage.WiredLink(fbMonCoLStateSs2OutPort, andSs2ToSs1P1); //FB CoeL -> fbAndSs1StoControl
                andSs2ToSs1P1.InPortSettings.ReloadCurrentState();
                andSs2ToSs1P1.InPortSettings.ActivateSingleChannel();
                andSs2ToSs1P1.InPortSettings.BreakContact();
                andSs2ToSs1P1.InPortSettings.SetCurrentState();

                // The negation OR's first output drives the SLI2 enable input at ObjectIndex 0, as
                // a break contact.
                SafetyApplicationLanguage.OutPort fbOrNegationSs2StoDemandOut = fbOrNegationSs2StoDemand.OutPorts.FirstOrDefault();
                SafetyApplicationLanguage.InPort fbSlsEnP1 = fbSli2Sos.InPorts.FirstOrDefault(p => p.ObjectIndex == 0);
                new SafetyApplicationLanguage.WiredLink(fbOrNegationSs2StoDemandOut, fbSlsEnP1); //FB OrNegationSs2StoDemand -> EN FB SLS      
                fbSlsEnP1.InPortSettings.ReloadCurrentState();
                fbSlsEnP1.InPortSettings.ActivateSingleChannel();
                fbSlsEnP1.InPortSettings.BreakContact();
                fbSlsEnP1.InPortSettings.SetCurrentState();

                // The SS1 AND output also fans out: to retrigger OR index 8 as a break contact and
                // to final AND index 8 as a make contact.
                SafetyApplicationLanguage.OutPort fbAndSs1StoControlOut = fbAndSs1StoControl.OutPorts.FirstOrDefault();
                SafetyApplicationLanguage.InPort fbInvertOrP1 = fbOrRetriggerSs2StoDemand.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                new SafetyApplicationLanguage.WiredLink(fbAndSs1StoControlOut, fbInvertOrP1); //fbAndSs1StoControl -> fbOrRetriggerSs2StoDemand P1
                fbInvertOrP1.InPortSettings.ReloadCurrentState();
                fbInvertOrP1.InPortSettings.ActivateSingleChannel();
                fbInvertOrP1.InPortSettings.BreakContact();
                fbInvertOrP1.InPortSettings.SetCurrentState();

                SafetyApplicationLanguage.InPort fbAndInvertSosStateOutP1 = fbAndInvertSosStateOut.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                new SafetyApplicationLanguage.WiredLink(fbAndSs1StoControlOut, fbAndInvertSosStateOutP1); //fbAndSs1StoControl -> fbAndInvertSosStateOut P1
                fbAndInvertSosStateOutP1.InPortSettings.ReloadCurrentState();
                fbAndInvertSosStateOutP1.InPortSettings.ActivateSingleChannel();
                fbAndInvertSosStateOutP1.InPortSettings.MakeContact();
                fbAndInvertSosStateOutP1.InPortSettings.SetCurrentState();

                // SLI2 out-port index 1 becomes the second OR input at ObjectIndex 9, so the
                // retrigger OR combines the SS1 AND output with this SLI2 output.
                SafetyApplicationLanguage.OutPort fbSlsOrderOfControlOut = fbSli2Sos.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
                SafetyApplicationLanguage.InPort fbOrRetriggerSs2StoDemandP1 = fbOrRetriggerSs2StoDemand.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                new SafetyApplicationLanguage.WiredLink(fbSlsOrderOfControlOut, fbOrRetriggerSs2StoDemandP1); //fbSlsOrderOfControlOut -> fbOrRetriggerSs2StoDemand P2
                fbOrRetriggerSs2StoDemandP1.InPortSettings.ReloadCurrentState();
                fbOrRetriggerSs2StoDemandP1.InPortSettings.ActivateSingleChannel();
                fbOrRetriggerSs2StoDemandP1.InPortSettings.BreakContact();
                fbOrRetriggerSs2StoDemandP1.InPortSettings.SetCurrentState();

                // The final AND therefore takes the SS1 AND output at index 8 as a make contact
                // and the retrigger OR output at index 9 as a break contact. Its output is bound
                // to the STATE variable further down.
                SafetyApplicationLanguage.OutPort fbOrRetriggerSs2StoDemandOut = fbOrRetriggerSs2StoDemand.OutPorts.FirstOrDefault();
                SafetyApplicationLanguage.InPort fbAndInvertSosStateOutP2 = fbAndInvertSosStateOut.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                new SafetyApplicationLanguage.WiredLink(fbOrRetriggerSs2StoDemandOut, fbAndInvertSosStateOutP2); //fbOrRetriggerSs2StoDemand -> fbAndInvertSosStateOut P2
                fbAndInvertSosStateOutP2.InPortSettings.ReloadCurrentState();
                fbAndInvertSosStateOutP2.InPortSettings.ActivateSingleChannel();
                fbAndInvertSosStateOutP2.InPortSettings.BreakContact();
                fbAndInvertSosStateOutP2.InPortSettings.SetCurrentState();

                #region Attach Safe Hardware Inputs

                {
                    // FBMon in-port 8 is bound to the command variable derived from the channel's
                    // input alias I/O at bit offset ChannelIndex*2*8+2. For example, channel index
                    // 1 gives 1*2*8+2 = 18, and channel index 0 gives 2.
                    SafetyApplicationLanguage.InPort port = fbMonSs2.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIo
                        = safetyFunction.IOs.FirstOrDefault(io => io.Direction == Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In && io.BitOffsData == (channel.ChannelIndex * 2 * 8 + 2));
                    // The variable name comes from the alias I/O name by replacing every "_" +
                    // channel.Name with "_CMD", so "X_M1" on channel "M1" becomes "X_CMD". A
                    // variable with exactly that name must already exist in the channel's list.
                    string iTag = aliasDeviceIo.Name.Replace("_" + channel.Name, "_CMD");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable gv = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == iTag);
                    // The usage is registered on the variable and the reference on the port. The
                    // reference text has the form "<container name>.<variable name>".
                    gv.AddUsage(port);
                    port.AddGlobalVariableReference(gv.Id, string.Format("{0}.{1}", mGvls[channel.ChannelIndex].VariableContainerName, gv.Name));
                    port.InPortSettings.ReloadCurrentState();
                    port.InPortSettings.ActivateSingleChannel();
                    port.InPortSettings.BreakContact();
                    port.InPortSettings.SetCurrentState();
                }

                {
                    // Offset +3 (19 for channel index 1) is read here and again for SS1 AND
                    // in-port 9. The same variable therefore feeds the negation OR as a make
                    // contact and the AND as a break contact.
                    SafetyApplicationLanguage.InPort port = fbOrNegationSs2StoDemand.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIo
                        = safetyFunction.IOs.FirstOrDefault(io => io.Direction == Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In && io.BitOffsData == (channel.ChannelIndex * 2 * 8 + 3));
                    string iTag = aliasDeviceIo.Name.Replace("_" + channel.Name, "_CMD");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable gv = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == iTag);
                    gv.AddUsage(port);
                    port.AddGlobalVariableReference(gv.Id, string.Format("{0}.{1}", mGvls[channel.ChannelIndex].VariableContainerName, gv.Name));
                    port.InPortSettings.ReloadCurrentState();
                    port.InPortSettings.ActivateSingleChannel();
                    port.InPortSettings.MakeContact();
                    port.InPortSettings.SetCurrentState();
                }

                {
                    // Same alias I/O and variable as the block above, wired here as a break
                    // contact.
                    SafetyApplicationLanguage.InPort port = fbAndSs1StoControl.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIo
                        = safetyFunction.IOs.FirstOrDefault(io => io.Direction == Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In && io.BitOffsData == (channel.ChannelIndex * 2 * 8 + 3));
                    string iTag = aliasDeviceIo.Name.Replace("_" + channel.Name, "_CMD");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable gv = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == iTag);
                    gv.AddUsage(port);
                    port.AddGlobalVariableReference(gv.Id, string.Format("{0}.{1}", mGvls[channel.ChannelIndex].VariableContainerName, gv.Name));
                    port.InPortSettings.ReloadCurrentState();
                    port.InPortSettings.ActivateSingleChannel();
                    port.InPortSettings.BreakContact();
                    port.InPortSettings.SetCurrentState();
                }

                //Safe Position Input
                {
                    // SLI2 in-port 16 receives the safe position. Which alias I/O supplies it
                    // depends on the channel's module flavour.
                    SafetyApplicationLanguage.InPort port = fbSli2Sos.InPorts.FirstOrDefault(x => x.ObjectIndex == 16);
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO positionAliasDeviceIo = null;

                    switch (channel.ProjectGenerationFlavour)
                    {
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus1_SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus1_SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryFast1_SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryFast1_SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus2_SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus2_SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus3_SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryLightBipolarPlus3_SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryLight_SsiBipolarPlus1_1SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryLight_SsiBipolarPlus1_1SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryLight_SsiBipolarPlus2_1SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryLight_SsiBipolarPlus2_1SafeSingleTurn_SFoEv22:
                        case SafetyModuleFlavour.TcEntryHighEndPlus1_Verify1h_SafeSingleTurn:
                        case SafetyModuleFlavour.TcEntryHighEndPlus1_Verify1h_SafeSingleTurn_SFoEv22:
                            // For these flavours the alias I/O is found by direction, channel
                            // index and the meaning flag cast from 805.
                            positionAliasDeviceIo = GetLocalAliasDeviceIO(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In, channel.ChannelIndex, (EsiProfileDefinedMeaningFlag)805);
                            break;
                        case SafetyModuleFlavour.PrivalixEncoder:
                        case SafetyModuleFlavour.PrivalixEncoder_SFoEv22:
                            // Encoder flavours compute a bit offset instead,
                            // ChannelIndex*84*8+528. For example, channel index 1 gives 672+528 =
                            // 1200, and channel index 0 gives 528.
                            positionAliasDeviceIo = GetLocalAliasDeviceIO(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In, channel.ChannelIndex * 84 * 8 + 528);
                            break;
                        default:
                            // Any other flavour throws here, inside the transaction, so no part of
                            // this group is committed.
                            throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                    }

                    // The wrapper lets the alias I/O be registered as a usage of the global
                    // variable.
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier aliasDeviceIoSpecifier
                        = new SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(positionAliasDeviceIo);
                    string variableName = Resources.SafeMotionWizard_SafeFeedbackPositionSingleTurnVariableName;
                    // Unlike the command inputs, the position variable may not exist yet. It is
                    // searched by resource name directly in the channel's container and created on
                    // first use, and only a new variable is bound to the hardware I/O. A second
                    // call on the same channel therefore reuses the variable without adding
                    // another hardware usage.
                    GlobalVariable gv = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == variableName);
                    if (gv == null)
                    {
                        gv = new GlobalVariable(variableName);
                        mGvls[channel.ChannelIndex].Add(gv);
                        gv.AddUsage(aliasDeviceIoSpecifier);
                    }
                    // The port usage and the reference are added whether the variable was new or
                    // reused.
                    gv.AddUsage(port);
                    port.AddGlobalVariableReference(gv.Id, string.Format("{0}.{1}", mGvls[channel.ChannelIndex].VariableContainerName, gv.Name));
                    port.InPortSettings.ReloadCurrentState();
                    port.InPortSettings.ActivateSingleChannel();
                    port.InPortSettings.BreakContact();
                    port.InPortSettings.SetCurrentState();
                }

                #endregion Attach Safe Hardware Inputs



                //Attach SS2_State output; warning: there might be several/many AliasDeviceIO (not globals) with the same flag, e.g. Privalix-Encoders have more than two SS2 flags; thus we should be more specific and search for the bit offset, as well
                SafetyApplicationLanguage.OutPort outP = fbAndInvertSosStateOut.OutPorts.FirstOrDefault();
                {
                    // The state output is found by direction Out at the same offset +3 used for
                    // the command input, so the two I/Os with that offset are told apart only by
                    // their direction.
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIo
                        = safetyFunction.IOs.FirstOrDefault(io => (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.Out == io.Direction && io.BitOffsData == (channel.ChannelIndex * 2 * 8 + 3)));
                    // Replacing "_active_" + channel.Name with "_STATE" gives the variable name;
                    // for example, "SAFEMOTION_SS2_active_M1" on channel "M1" becomes
                    // "SAFEMOTION_SS2_STATE".
                    string oTag = aliasDeviceIo.Name.Replace("_active_" + channel.Name, "_STATE"); //! The Alias naming prefix "SAFEMOTION_SS2_active_" is quite unintelligent for Safe Motion and will be overwritten for this wizard, i.e. "SAFEMOTION_SS2_*" will not point to the resulting M1_InSAFEOP, which is the desired SALDesigner input
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable ov = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == oTag);
                    // This output port gets only a usage and a reference, with no contact
                    // settings.
                    ov.AddUsage(outP);
                    outP.AddGlobalVariableReference(ov.Id, string.Format("{0}.{1}", mGvls[channel.ChannelIndex].VariableContainerName, ov.Name));
                }


                // Commit makes all blocks, links and variable bindings above permanent together.
                transaction.Commit();
            }

            #region Code behind SALDesigner (Alignment and)

            // Stays null when neither dictionary has an entry for this channel, and in that case
            // it is passed to CreateGlobalReference as null.
            SafetyApplicationLanguage.InPort groupActiveInPortP1 = null;

            SafetyApplicationLanguage.FBAnd fbAndSafeMotion0 = null;

            // The first choice is in-port 12 of the AND block stored for this channel. The SS1
            // FBMon in-port 10 is used only when no such AND exists.
            mFbAndsSafeMotion0.TryGetValue(channel.ChannelIndex, out fbAndSafeMotion0);

            if (fbAndSafeMotion0 != null)
                groupActiveInPortP1 = fbAndSafeMotion0.InPorts.FirstOrDefault(x => x.ObjectIndex == 12);
            else
            {
                //this Sos/ss2 safety function might not have a Sss/ss1 safety function on the same channel
                SafetyApplicationLanguage.FBMon ss1FbMon = null;
                mFbMonSS1.TryGetValue(channel.ChannelIndex, out ss1FbMon);
                if (ss1FbMon != null)
                    groupActiveInPortP1 = ss1FbMon.InPorts.FirstOrDefault(x => x.ObjectIndex == 10);
            }

            // Despite its name, this is the retrigger OR's output port, the source side of the
            // cross-group reference.
            SafetyApplicationLanguage.OutPort fbOrInPortP3 = fbOrRetriggerSs2StoDemand.OutPorts.FirstOrDefault();

            string groupErrAckGroupName = string.Empty;
            // Looks up the error-acknowledge group name for this channel, which is passed on
            // together with the group name.
            mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out groupErrAckGroupName);
            // Runs after the commit, outside the transaction above.
            CreateGlobalReference(fbOrInPortP3, safetyFunction.GroupName, groupActiveInPortP1, groupErrAckGroupName);

            //this function aligns the functition blocks left to right
            IFunctionBlocksAlignment fbAlignment = new FunctionBlocksSs2SOSAlignment();
            // Layout runs last, once every block of this group exists in the store.
            fbAlignment.FunctionBlocksAlignment(store, groupSalModel);

            #endregion
        }
    }
}
