/*
 * Builds the STO/SS1 error handling group for one drive channel as a function block diagram. It
 * creates a fresh group model with one network, an OR of fault inputs, up to two AND blocks, SS1
 * and STO monitor blocks, and two OR blocks whose outputs publish state. All model changes run in
 * one modeling-store transaction that is committed only at the end. An unsupported
 * ProjectGenerationFlavour throws NotImplementedException before that point, and the uncommitted
 * transaction is rolled back when disposed. Fault and status ports are bound to global variables
 * in the channel's entry of mGvls, and through them to alias device IOs chosen per flavour.
 * Results are recorded per channel index in mErrorHandlingGroupName, mFbAndsSafeMotion0,
 * mFbAndsSafeMotion1 and mFbMonSS1, and block alignment runs on the store after the commit.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenteFen.SALDesigner;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using EnvDTE;
    using Microsoft.Build.Evaluation;
    using TCatSysManagerLib;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
    
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase {
        /// <summary>
        /// Takes the channel being generated, the safety function that receives the new application
        /// and group name, and the order id for the new group. mGvls and mSs1ToNcAliasDevices must
        /// already hold entries for channel.ChannelIndex. The channel's GVL must already contain
        /// the _CMD and _STATE variables looked up below. Each call adds one entry per channel
        /// index to the per-channel collections.
        /// </summary>
        private void CreateStoSs1ErrorHandlingGroupContent(Channel channel, Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.SafetyFunction safetyFunction, ushort groupOrderId) {
            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication;
            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram diagram;
            // CreateGroupModel returns both the safety application and its diagram through out
            // parameters. Only the application is used here, and its Store hosts every element
            // created below.
            this.CreateGroupModel(groupOrderId, out safetyApplication, out diagram);
            safetyFunction.SafetyApplication = safetyApplication;

            // The group name is a resource template formatted with the channel name. It is kept in
            // two places: on the safety function and in mErrorHandlingGroupName under the channel
            // index.
            string errorHandlingGroupName = string.Format(Resources.SafeMotionWizard_StoSs1ErrorHandlingGroupName, channel.Name);
            safetyFunction.GroupName = errorHandlingGroupName;
            this.mErrorHandlingGroupName.Add(channel.ChannelIndex, errorHandlingGroupName);

            // Feedback counts only when the channel has a Feedback object whose SafeEncoderType is
            // anything other than None. A null Feedback gives false without being dereferenced.
            bool hasFeedback = channel.Feedback != null && channel.Feedback.SafeEncoderType != SafeEncoderType.None;
            // True as soon as any selected function on the channel has a name other than STO_SS1.
            // Together with hasFeedback, it gates both the feedback fault input and the
            // position-valid binding further down.
            bool plusSafeBraking = channel.SafetyFunctions.Any(s => s.IsSelected && "STO_SS1" != s.FunctionName);

            Microsoft.VisualStudio.Modeling.Store store = safetyApplication.Store;
            // Everything up to Commit runs inside this transaction. If any step throws, for
            // example the NotImplementedException for an unknown flavour, the using block disposes
            // the transaction uncommitted and the partial group is rolled back.
            using (Microsoft.VisualStudio.Modeling.Transaction transaction = store.TransactionManager.BeginTransaction()) {
                // Runs first inside the transaction, before the network and blocks exist, and
                // works on the same safety application and channel.
                this.AddDefaultConnectionOfGroupErrAckGroupRun(safetyApplication, channel);

                // One initializer instance is shared by every block created in this transaction.
                FunctionBlockInitializer initializer = new FunctionBlockInitializer();

                // orderId is used only once, so the post-increment gives the network order id 0.
                short orderId = 0;
                // Execution order is handed out in creation order, starting at 1. With both AND
                // blocks present the sequence is: faults OR 1, AND0 2, AND1 3, SS1 monitor 4, STO
                // monitor 5, STO-state OR 6, error-state OR 7. With neither AND block, the SS1
                // monitor gets 2 and the last OR gets 5.
                long nextOrderOfExecution = 1;

                FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = null;
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> networkArgs = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                // InstanceIndex appears one-based in the name, so index 0 yields 1 in the
                // formatted text.
                string networkName = string.Format(Resources.SafeMotionWizard_StoSs1NetworkName, safetyFunction.InstanceIndex + 1, channel.Name);
                // The same text is written to both the NetworkName and the Name property.
                networkArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(Network.NetworkNameDomainPropertyId, networkName));
                networkArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(Network.NameDomainPropertyId, networkName));
                networkArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, orderId++));
                // The network is created through the element factory by domain class id. It is
                // attached to the safety application before any block is added to it.
                network = store.ElementFactory.CreateElement(Network.DomainClassId, networkArgs.ToArray()) as Network;
                safetyApplication.Networks.Add(network);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr fbOrFaults = null;
                // This OR block collects the channel's fault sources as inputs, at ObjectIndex 8
                // to 12 further down.
                string fbOrFaultsInstanceName = string.Format(Resources.SafeMotionWizard_FaultsFbOr, channel.Name);
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbOrFaultsArgs = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                fbOrFaultsArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                fbOrFaultsArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbOrFaultsInstanceName));
                fbOrFaultsArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbOrFaultsInstanceName));
                fbOrFaults = new FBOr(store, fbOrFaultsArgs.ToArray());
                // Every block runs through createBlock before it joins the network. All port
                // lookups by ObjectIndex in this method happen only after every block has been
                // created this way.
                initializer.createBlock(fbOrFaults);
                // Blocks are added to the network in the same order as their execution order
                // numbers.
                network.FunctionBlocks.Add(fbOrFaults);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd fbAndSafeMotion0 = null;
                // AND0 is created only if another selected safety function, not this one, has an
                // output IO whose BitOffsData lies in the low half of a 16-bit word. Example:
                // BitOffsData 19 gives 19 % 16 = 3, which is below 8, so it counts; 24 gives 8 and
                // does not.
                if (channel.SafetyFunctions.Where(sf => sf.IsSelected && sf != safetyFunction)
                                           .SelectMany(sf => sf.IOs)
                                           .Any(io => io.Direction == IoDirection.Out && io.BitOffsData % 16 < 8)) {
                    string fbAndSafeMotion0InstanceName = string.Format(Resources.SafeMotionWizard_SafeMotion0FbAnd, channel.Name);
                    System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbAndSafeMotion0Args = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                    fbAndSafeMotion0Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                    fbAndSafeMotion0Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbAndSafeMotion0InstanceName));
                    fbAndSafeMotion0Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbAndSafeMotion0InstanceName));
                    fbAndSafeMotion0 = new FBAnd(store, fbAndSafeMotion0Args.ToArray());
                    initializer.createBlock(fbAndSafeMotion0);
                    network.FunctionBlocks.Add(fbAndSafeMotion0);
                }
                // The entry is added even when no block was created, so mFbAndsSafeMotion0 then
                // maps this channel index to null.
                mFbAndsSafeMotion0.Add(channel.ChannelIndex, fbAndSafeMotion0);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd fbAndSafeMotion1 = null;
                // AND1 uses a different test. All selected functions are scanned, this one
                // included, and more than one output IO in the high half of a 16-bit word is
                // required. Example: outputs at 8 and 25 give remainders 8 and 9, a count of 2, so
                // the block is created; a single such output is not enough.
                if (channel.SafetyFunctions.Where(sf => sf.IsSelected)
                                           .SelectMany(sf => sf.IOs)
                                           .Count(io => io.Direction == IoDirection.Out && 8 <= io.BitOffsData % 16) > 1) {
                    string fbAndSafeMotion1InstanceName = string.Format(Resources.SafeMotionWizard_SafeMotion1FbAnd, channel.Name);
                    System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbAndSafeMotion1Args = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                    fbAndSafeMotion1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                    fbAndSafeMotion1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbAndSafeMotion1InstanceName));
                    fbAndSafeMotion1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbAndSafeMotion1InstanceName));
                    fbAndSafeMotion1 = new FBAnd(store, fbAndSafeMotion1Args.ToArray());
                    initializer.createBlock(fbAndSafeMotion1);
                    network.FunctionBlocks.Add(fbAndSafeMotion1);
                }
                // As with AND0, null is stored when the block was not created.
                mFbAndsSafeMotion1.Add(channel.ChannelIndex, fbAndSafeMotion1);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon fbMonSS1 = null;
                string fbMonSS1InstanceName = string.Format(Resources.SafeMotionWizard_Ss1, channel.Name);
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbMonSS1Args = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                fbMonSS1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                fbMonSS1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbMonSS1InstanceName));
                fbMonSS1Args.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbMonSS1InstanceName));
                // The SS1 monitor is created through the element factory with FBMonBase's domain
                // class id and then cast to FBMon. The STO monitor below is built with the FBMon
                // constructor instead.
                fbMonSS1 = store.ElementFactory.CreateElement(FBMonBase.DomainClassId, fbMonSS1Args.ToArray()) as FBMon;
                initializer.createBlock(fbMonSS1);
                network.FunctionBlocks.Add(fbMonSS1);
                // Only the first parameter port is touched. Its Timing is set to the string "2000"
                // here and to "100" on the STO monitor.
                fbMonSS1.ParameterPorts.FirstOrDefault().Timing = "2000";
                mFbMonSS1.Add(channel.ChannelIndex, fbMonSS1);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon fbMonSTO = null;
                string fbMonSTOInstanceName = string.Format(Resources.SafeMotionWizard_Sto, channel.Name);
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbMonSTOArgs = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                fbMonSTOArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                fbMonSTOArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbMonSTOInstanceName));
                fbMonSTOArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbMonSTOInstanceName));
                fbMonSTO = new FBMon(store, fbMonSTOArgs.ToArray());
                initializer.createBlock(fbMonSTO);
                network.FunctionBlocks.Add(fbMonSTO);
                fbMonSTO.ParameterPorts.FirstOrDefault().Timing = "100";

                // Two OR blocks follow, and their outputs drive the _STATE variables bound at the
                // end. This one takes STO monitor output 1; the next one takes SS1 monitor output
                // 1.
                FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr fbOrInvertStoState = null;
                string fbOrInvertStoStateInstanceName = string.Format(Resources.SafeMotionWizard_InvertStoStateFbOr, channel.Name);
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbOrInvertStoStateArgs = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                fbOrInvertStoStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                fbOrInvertStoStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbOrInvertStoStateInstanceName));
                fbOrInvertStoStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbOrInvertStoStateInstanceName));
                fbOrInvertStoState = new FBOr(store, fbOrInvertStoStateArgs.ToArray());
                initializer.createBlock(fbOrInvertStoState);
                network.FunctionBlocks.Add(fbOrInvertStoState);

                FenteFen.SALDesigner.SafetyApplicationLanguage.FBOr fbOrInvertErrorState = null;
                string fbOrInvertErrorStateInstanceName = string.Format(Resources.SafeMotionWizard_InvertErrorStateFbOr, channel.Name);
                System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment> fbOrInvertErrorStateArgs = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
                fbOrInvertErrorStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, nextOrderOfExecution++));
                fbOrInvertErrorStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbOrInvertErrorStateInstanceName));
                fbOrInvertErrorStateArgs.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbOrInvertErrorStateInstanceName));
                fbOrInvertErrorState = new FBOr(store, fbOrInvertErrorStateArgs.ToArray());
                initializer.createBlock(fbOrInvertErrorState);
                network.FunctionBlocks.Add(fbOrInvertErrorState);

                // Wiring starts only after every block exists. The fault OR's first output drives
                // input 9 of the SS1 monitor as a make contact. Each port settings change in this
                // method follows the same order: ReloadCurrentState, ActivateSingleChannel,
                // contact type, then SetCurrentState.
                OutPort outPortBtnAck = fbOrFaults.OutPorts.FirstOrDefault();
                InPort inPortBtnAck = fbMonSS1.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                WiredLink wlBtnAck = new WiredLink(outPortBtnAck, inPortBtnAck);
                inPortBtnAck.InPortSettings.ReloadCurrentState();
                inPortBtnAck.InPortSettings.ActivateSingleChannel();
                inPortBtnAck.InPortSettings.MakeContact();
                inPortBtnAck.InPortSettings.SetCurrentState();

                // AND0 and AND1 feed inputs 10 and 11 of the SS1 monitor as break contacts. When
                // an AND block is absent, its input is left unwired here; input 10 may then take
                // the position-valid variable further down.
                if (null != fbAndSafeMotion0) {
                    OutPort outPortBtnAck0 = fbAndSafeMotion0.OutPorts.FirstOrDefault();
                    InPort inPortBtnAck0 = fbMonSS1.InPorts.FirstOrDefault(p => p.ObjectIndex == 10);
                    WiredLink wlBtnAck0 = new WiredLink(outPortBtnAck0, inPortBtnAck0);
                    inPortBtnAck0.InPortSettings.ReloadCurrentState();
                    inPortBtnAck0.InPortSettings.ActivateSingleChannel();
                    inPortBtnAck0.InPortSettings.BreakContact();
                    inPortBtnAck0.InPortSettings.SetCurrentState();
                }

                if (null != fbAndSafeMotion1) {
                    OutPort outPortBtnAck1 = fbAndSafeMotion1.OutPorts.FirstOrDefault();
                    InPort inPortBtnAck1 = fbMonSS1.InPorts.FirstOrDefault(p => p.ObjectIndex == 11);
                    WiredLink wlBtnAck1 = new WiredLink(outPortBtnAck1, inPortBtnAck1);
                    inPortBtnAck1.InPortSettings.ReloadCurrentState();
                    inPortBtnAck1.InPortSettings.ActivateSingleChannel();
                    inPortBtnAck1.InPortSettings.BreakContact();
                    inPortBtnAck1.InPortSettings.SetCurrentState();
                }

                // SS1 monitor output 1 goes to input 8 of the error-state OR as a make contact.
                // The same output is also given the SS1 variable further down.
                OutPort outPortErrorAck = fbMonSS1.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                InPort inPortErrorAck = fbOrInvertErrorState.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                WiredLink wlErrorAck = new WiredLink(outPortErrorAck, inPortErrorAck);
                inPortErrorAck.InPortSettings.ReloadCurrentState();
                inPortErrorAck.InPortSettings.ActivateSingleChannel();
                inPortErrorAck.InPortSettings.MakeContact();
                inPortErrorAck.InPortSettings.SetCurrentState();

                // SS1 monitor output 2 feeds input 9 of the STO monitor as a break contact, which
                // chains the two monitors.
                OutPort outPortSs1ToSto = fbMonSS1.OutPorts.FirstOrDefault(x => x.ObjectIndex == 2);
                InPort inPortMonSTO = fbMonSTO.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
                WiredLink wlSs1ToSto = new WiredLink(outPortSs1ToSto, inPortMonSTO);
                inPortMonSTO.InPortSettings.ReloadCurrentState();
                inPortMonSTO.InPortSettings.ActivateSingleChannel();
                inPortMonSTO.InPortSettings.BreakContact();
                inPortMonSTO.InPortSettings.SetCurrentState();

                // STO monitor output 1 goes to input 8 of the STO-state OR as a make contact, and
                // the STO variable is attached to the same output further down.
                OutPort outPortStoErrAck = fbMonSTO.OutPorts.FirstOrDefault(x => x.ObjectIndex == 1);
                InPort inPortErrorAck_Ss1_active = fbOrInvertStoState.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                WiredLink wlStoErrorAck = new WiredLink(outPortStoErrAck, inPortErrorAck_Ss1_active);
                inPortErrorAck_Ss1_active.InPortSettings.ReloadCurrentState();
                inPortErrorAck_Ss1_active.InPortSettings.ActivateSingleChannel();
                inPortErrorAck_Ss1_active.InPortSettings.MakeContact();
                inPortErrorAck_Ss1_active.InPortSettings.SetCurrentState();

                // Input 8 of the fault OR is bound for every supported flavour. Most flavours look
                // up the device by channel index plus the DriveDevice_FB_Fault_8bitVarLength
                // meaning; two flavours use the channel index alone. Any other flavour throws.
                InPort inPortSafeOutFault = fbOrFaults.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                IAliasDeviceIO safeOutFaultAliasDevice = null;
                switch (channel.ProjectGenerationFlavour) {
                    case 8911:
                    case 1057497:
                    case 1057498:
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
                        safeOutFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.DriveDevice_FB_Fault_8bitVarLength);
                        break;
                    case 6750320:
                    case 6750321:
                        safeOutFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex);
                        break;
                    default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                }
                // The alias device is wrapped as an IO specifier. A new global variable is linked
                // both to that specifier and to the port, and the port then receives a global
                // variable reference.
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeOutFaultIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeOutFaultAliasDevice);
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeOutFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeOutFaultVariableName);
                // Each fault variable is added to the GVL held in mGvls for this channel index, so
                // all of a channel's fault variables share one container.
                this.mGvls[channel.ChannelIndex].Add(safeOutFaultGlobalVariable);
                safeOutFaultGlobalVariable.AddUsage(safeOutFaultIoSpecifier);
                safeOutFaultGlobalVariable.AddUsage(inPortSafeOutFault);
                // The reference text is the container name, a dot and the variable name; container
                // C and variable V give "C.V".
                inPortSafeOutFault.AddGlobalVariableReference(safeOutFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeOutFaultGlobalVariable.Name);
                inPortSafeOutFault.InPortSettings.ReloadCurrentState();
                inPortSafeOutFault.InPortSettings.ActivateSingleChannel();
                inPortSafeOutFault.InPortSettings.BreakContact();
                inPortSafeOutFault.InPortSettings.SetCurrentState();

                // Input 9 uses two switches. The first picks the alias device and throws for
                // unknown flavours. The second has no default and binds only the flavours that
                // received a device. Flavours in the empty case leave input 9 without a variable.
                InPort inPortSafeInFault = fbOrFaults.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);
                IAliasDeviceIO safeInFaultAliasDevice = null;
                switch (channel.ProjectGenerationFlavour) {
                    case 6815856:
                    case 6815857:
                    case 6881392:
                    case 6881393:
                    case 6946928:
                    case 6946929:
                        safeInFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.Sts_FB_ApplicationFaultError_Feature);
                        break;
                    case 6750320:
                    case 6750321:
                        // For these two flavours, the int argument is derived from the channel
                        // index: channel 1 gives 1 * 3 + 8 = 11.
                        safeInFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 3 + 8);
                        break;
                    case 8911:
                    case 1057497:
                    case 1057498:
                    case 1581785:
                    case 1581786:
                    case 6815858:
                    case 6815859:
                    case 6881394:
                    case 6881395:
                        break;
                    default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                }
                // The case list here has to match the flavours given a device above. A flavour
                // listed here but left null above would wrap a null alias device.
                switch (channel.ProjectGenerationFlavour) {
                    case 6750320:
                    case 6750321:
                    case 6815856:
                    case 6815857:
                    case 6881392:
                    case 6881393:
                    case 6946928:
                    case 6946929:
                        {
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeInFaultIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeInFaultAliasDevice);
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeInFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeInFaultVariableName);
                            this.mGvls[channel.ChannelIndex].Add(safeInFaultGlobalVariable);
                            safeInFaultGlobalVariable.AddUsage(safeInFaultIoSpecifier);
                            safeInFaultGlobalVariable.AddUsage(inPortSafeInFault);
                            inPortSafeInFault.AddGlobalVariableReference(safeInFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeInFaultGlobalVariable.Name);
                            inPortSafeInFault.InPortSettings.ReloadCurrentState();
                            inPortSafeInFault.InPortSettings.ActivateSingleChannel();
                            inPortSafeInFault.InPortSettings.BreakContact();
                            inPortSafeInFault.InPortSettings.SetCurrentState();
                            break;
                        }
                }

                // Input 10 follows the same two-switch pattern. The five flavours in the empty
                // case leave it unbound.
                InPort inPortSafeBreakFault = fbOrFaults.InPorts.FirstOrDefault(x => x.ObjectIndex == 10);
                IAliasDeviceIO safeBreakFaultAliasDevice = null;
                switch (channel.ProjectGenerationFlavour) {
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
                        safeBreakFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.Sts_FB_Device_InternalFault);
                        break;
                    case 6750320:
                    case 6750321:
                        // The two flavours addressed by number use channel * 2 + 2, so channel 1
                        // gives 4.
                        safeBreakFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 2 + 2);
                        break;
                    case 8911:
                    case 1057497:
                    case 1057498:
                    case 1581785:
                    case 1581786:
                        break;
                    default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                }
                // This binding switch covers exactly the flavours that received a device above,
                // including four that input 9 leaves unbound.
                switch (channel.ProjectGenerationFlavour) {
                    case 6750320:
                    case 6750321:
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
                        {
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeBreakFaultIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeBreakFaultAliasDevice);
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeBreakFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeBreakFaultVariableName);
                            this.mGvls[channel.ChannelIndex].Add(safeBreakFaultGlobalVariable);
                            safeBreakFaultGlobalVariable.AddUsage(safeBreakFaultIoSpecifier);
                            safeBreakFaultGlobalVariable.AddUsage(inPortSafeBreakFault);
                            inPortSafeBreakFault.AddGlobalVariableReference(safeBreakFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeBreakFaultGlobalVariable.Name);
                            inPortSafeBreakFault.InPortSettings.ReloadCurrentState();
                            inPortSafeBreakFault.InPortSettings.ActivateSingleChannel();
                            inPortSafeBreakFault.InPortSettings.BreakContact();
                            inPortSafeBreakFault.InPortSettings.SetCurrentState();
                            break;
                        }
                }

                // Input 11 is bound only when the channel has feedback and a function other than
                // STO_SS1 is selected. Under that condition, any flavour missing from this switch
                // throws, including 8911, 1057497 and 1057498.
                if (hasFeedback && plusSafeBraking) {
                    InPort inPortFbOrFaults = fbOrFaults.InPorts.FirstOrDefault(x => x.ObjectIndex == 11);
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeFeedbackFaultGlobalVariable = null;
                    IAliasDeviceIO safeFeedbackFaultAliasDevice = null;
                    switch (channel.ProjectGenerationFlavour) {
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
                            safeFeedbackFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.FB_Encoder_FeedbackError);
                            break;
                        case 6750320:
                        case 6750321:
                            // The number grows by 84 * 8 = 672 per channel: channel 0 gives 448
                            // and channel 1 gives 1120.
                            safeFeedbackFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 448);
                            break;
                        default:
                            throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                    }
                    // Wrapping and binding match the other fault inputs: a new variable in the
                    // channel GVL, usages for both device and port, then a break contact.
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeFeedbackFaultIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeFeedbackFaultAliasDevice);
                    safeFeedbackFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeFeedbackFaultVariableName);
                    this.mGvls[channel.ChannelIndex].Add(safeFeedbackFaultGlobalVariable);
                    safeFeedbackFaultGlobalVariable.AddUsage(safeFeedbackFaultIoSpecifier);
                    safeFeedbackFaultGlobalVariable.AddUsage(inPortFbOrFaults);
                    inPortFbOrFaults.AddGlobalVariableReference(safeFeedbackFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeFeedbackFaultGlobalVariable.Name);
                    inPortFbOrFaults.InPortSettings.ReloadCurrentState();
                    inPortFbOrFaults.InPortSettings.ActivateSingleChannel();
                    inPortFbOrFaults.InPortSettings.BreakContact();
                    inPortFbOrFaults.InPortSettings.SetCurrentState();
                }

                // Input 12 takes the encoder fault. Of the supported flavours, only 8911 leaves it
                // unbound.
                InPort inPortSafeEncoderFault = fbOrFaults.InPorts.FirstOrDefault(x => x.ObjectIndex == 12);
                IAliasDeviceIO safeEncoderFaultAliasDevice = null;
                switch (channel.ProjectGenerationFlavour) {
                    case 1057497:
                    case 1057498:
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
                        safeEncoderFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.FB_Encoder_Fault);
                        break;
                    case 6750320:
                    case 6750321:
                        // Channel 0 gives 0 + 16 + 2 = 18, and channel 1 gives 22 * 8 + 18 = 194.
                        safeEncoderFaultAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 22 * 8 + 16 + 2);
                        break;
                    case 8911:
                        break;
                    default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                }
                // This list holds every flavour that received a device above, so only 8911 passes
                // through without a binding.
                switch (channel.ProjectGenerationFlavour) {
                    case 1057497:
                    case 1057498:
                    case 1581785:
                    case 1581786:
                    case 6750320:
                    case 6750321:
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
                        {
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeEncoderFaultIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeEncoderFaultAliasDevice);
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeEncoderFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeEncoderFaultVariableName);
                            this.mGvls[channel.ChannelIndex].Add(safeEncoderFaultGlobalVariable);
                            safeEncoderFaultGlobalVariable.AddUsage(safeEncoderFaultIoSpecifier);
                            safeEncoderFaultGlobalVariable.AddUsage(inPortSafeEncoderFault);
                            inPortSafeEncoderFault.AddGlobalVariableReference(safeEncoderFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeEncoderFaultGlobalVariable.Name);
                            inPortSafeEncoderFault.InPortSettings.ReloadCurrentState();
                            inPortSafeEncoderFault.InPortSettings.ActivateSingleChannel();
                            inPortSafeEncoderFault.InPortSettings.BreakContact();
                            inPortSafeEncoderFault.InPortSettings.SetCurrentState();
                            break;
                        }
                }

                // Position valid is bound under the same condition as the feedback fault. Its port
                // depends on AND0: input 8 of AND0 if that block exists, otherwise SS1 monitor
                // input 10. Input 10 is free in exactly that case, because it is wired only when
                // AND0 exists.
                if (hasFeedback && plusSafeBraking) {
                    InPort inPortFeedbackOk = null;
                    if (null != fbAndSafeMotion0)
                        inPortFeedbackOk = fbAndSafeMotion0.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
                    else
                        inPortFeedbackOk = fbMonSS1.InPorts.FirstOrDefault(x => x.ObjectIndex == 10);

                    IAliasDeviceIO safeFeedbackPositionValidAliasDevice = null;
                    switch (channel.ProjectGenerationFlavour) {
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
                            safeFeedbackPositionValidAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.FB_Position_valid);
                            break;
                        case 6750320:
                        case 6750321:
                            // This is two more than the feedback fault number, so channel 1 gives
                            // 1120 + 2 = 1122.
                            safeFeedbackPositionValidAliasDevice = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 448 + 2);
                            break;
                        default:
                            throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                    }
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier safeFeedbackPositionValidIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(safeFeedbackPositionValidAliasDevice);

                    // A new global variable named from the position-valid resource is added to the
                    // channel's GVL. This local is separate from the feedback fault variable in
                    // the earlier block.
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable safeFeedbackFaultGlobalVariable = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(Resources.SafeMotionWizard_SafeFeedbackPositionValid);
                    this.mGvls[channel.ChannelIndex].Add(safeFeedbackFaultGlobalVariable);
                    safeFeedbackFaultGlobalVariable.AddUsage(safeFeedbackPositionValidIoSpecifier);
                    safeFeedbackFaultGlobalVariable.AddUsage(inPortFeedbackOk);
                    inPortFeedbackOk.AddGlobalVariableReference(safeFeedbackFaultGlobalVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + safeFeedbackFaultGlobalVariable.Name);
                    inPortFeedbackOk.InPortSettings.ReloadCurrentState();
                    inPortFeedbackOk.InPortSettings.ActivateSingleChannel();
                    inPortFeedbackOk.InPortSettings.BreakContact();
                    inPortFeedbackOk.InPortSettings.SetCurrentState();
                }

                {
                    // SS1 monitor input 0 is bound to an existing _CMD variable rather than a new
                    // one. Unlike the other bound inputs, its contact settings are not changed
                    // here.
                    InPort inPortSs1Error = fbMonSS1.InPorts.FirstOrDefault(p => p.ObjectIndex == 0);
                    // Picks the input at bit 16*channel+7, so channel 1 gives bit 23. The
                    // "_<channel>" part of its name becomes "_CMD". Both the IO and a GVL variable
                    // of that name must already exist, because both results are dereferenced.
                    IAliasDeviceIO outputAliasDevice = safetyFunction.IOs.FirstOrDefault(io => IoDirection.In == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 7);
                    // Replace swaps every occurrence, so an IO name containing "_" plus the
                    // channel name twice would have both parts turned into "_CMD".
                    string outputVariableName = outputAliasDevice.Name.Replace("_" + channel.Name, "_CMD");
                    // The lookup matches the variable name exactly within the channel's GVL, and
                    // FirstOrDefault returns null when nothing matches.
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable fbInputVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == outputVariableName);
                    fbInputVariable.AddUsage(inPortSs1Error);
                    inPortSs1Error.AddGlobalVariableReference(fbInputVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + fbInputVariable.Name);
                }

                {
                    // SS1 monitor input 8 takes the _CMD variable derived from the input IO at bit
                    // 16 * channel + 1, so channel 1 uses bit 17. A missing IO or variable leads
                    // to a NullReferenceException on the following lines.
                    InPort inPortStoError = fbMonSS1.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);
                    IAliasDeviceIO ss1ErrorOutputAliasDevice = safetyFunction.IOs.FirstOrDefault(io => IoDirection.In == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 1);
                    string ss1ErrorOutputVariableName = ss1ErrorOutputAliasDevice.Name.Replace("_" + channel.Name, "_CMD");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable fbInputVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == ss1ErrorOutputVariableName);
                    fbInputVariable.AddUsage(inPortStoError);
                    inPortStoError.AddGlobalVariableReference(fbInputVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + fbInputVariable.Name);
                    inPortStoError.InPortSettings.ReloadCurrentState();
                    inPortStoError.InPortSettings.ActivateSingleChannel();
                    inPortStoError.InPortSettings.BreakContact();
                    inPortStoError.InPortSettings.SetCurrentState();
                }

                // Output 1 of the SS1 monitor is already wired to the error-state OR. It also gets
                // a diagram variable, obtained through GetOrCreate, whose name is the same
                // formatted text as the SS1 monitor's instance name.
                FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortSafeMotionMaxSpeed = fbMonSS1.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
                FenteFen.SALDesigner.SafetyApplicationLanguage.Variable safeMotionMaxSpeedVariable = FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_Ss1, channel.Name), safetyApplication);
                safeMotionMaxSpeedVariable.AddUsage(outPortSafeMotionMaxSpeed);

                // The variable is also mapped to the first output IO of the channel's entry in
                // mSs1ToNcAliasDevices, so that entry must exist for this channel index.
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier ss1ToNcIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.mSs1ToNcAliasDevices[channel.ChannelIndex].IOs.FirstOrDefault(io => IoDirection.Out == io.Direction));
                safeMotionMaxSpeedVariable.AddUsage(ss1ToNcIoSpecifier);

                // Most flavours also map the variable to the local output carrying the
                // Sts_FB_SafeTorqueOffActive meaning. The two flavours addressed by number add
                // nothing, and any other flavour throws.
                switch (channel.ProjectGenerationFlavour) {
                    case 8911:
                    case 1057497:
                    case 1057498:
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
                        {
                            // The device is looked up as an output of this channel's local alias
                            // devices by meaning flag.
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier stoActiveIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.GetLocalAliasDeviceIO(IoDirection.Out, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOffActive));
                            safeMotionMaxSpeedVariable.AddUsage(stoActiveIoSpecifier);
                            break;
                        }
                    case 6750320:
                    case 6750321:
                        break;
                    default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                }

                {
                    // The STO monitor's input 8 is set up as a break contact after its _CMD
                    // variable is bound.
                    InPort inPortMonSTO_feedback = fbMonSTO.InPorts.FirstOrDefault(p => p.ObjectIndex == 8);

                    // Uses the input at bit 16*channel, so channel 1 gives bit 16. The output at the
                    // same bit gives the STATE variable below, with a different renaming rule.
                    IAliasDeviceIO activeAliasDevice = safetyFunction.IOs.FirstOrDefault(io => IoDirection.In == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8);
                    string activeVariableName = activeAliasDevice.Name.Replace("_" + channel.Name, "_CMD");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable fbInputVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == activeVariableName);
                    fbInputVariable.AddUsage(inPortMonSTO_feedback);
                    inPortMonSTO_feedback.AddGlobalVariableReference(fbInputVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + fbInputVariable.Name);
                    inPortMonSTO_feedback.InPortSettings.ReloadCurrentState();
                    inPortMonSTO_feedback.InPortSettings.ActivateSingleChannel();
                    inPortMonSTO_feedback.InPortSettings.BreakContact();
                    inPortMonSTO_feedback.InPortSettings.SetCurrentState();

                    // STO monitor output 1 gets the diagram variable named like the STO monitor
                    // instance. The switch below then maps that one variable to several device
                    // outputs at once, depending on the flavour.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortStoActive = fbMonSTO.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.Variable stoActiveVariable = FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_Sto, channel.Name), safetyApplication);
                    stoActiveVariable.AddUsage(outPortStoActive);

                    // The number of outputs mapped depends on the flavour group: five meanings for
                    // the first group, three for the second, two for the third, and five numbered
                    // offsets for the last two flavours.
                    switch (channel.ProjectGenerationFlavour) {
                        case 6815856:
                        case 6815857:
                        case 6881392:
                        case 6881393:
                        case 6946928:
                        case 6946929:
                            //### Add all STO outputs to the output variable.
                            foreach (EsiProfileDefinedMeaningFlag meaning in new EsiProfileDefinedMeaningFlag[] { EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOff_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOffActive_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_OutputCommandedOff_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_OutputDisabled_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_ReachedSafeTorqueOff_Feature }) {
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier stoActiveIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.GetLocalAliasDeviceIO(IoDirection.Out, channel.ChannelIndex, meaning));
                                stoActiveVariable.AddUsage(stoActiveIoSpecifier);
                            }
                            break;
                        case 8911:
                        case 6815858:
                        case 6815859:
                        case 6881394:
                        case 6881395:
                            //### Add all STO outputs to the output variable.
                            foreach (EsiProfileDefinedMeaningFlag meaning in new EsiProfileDefinedMeaningFlag[] { EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOff_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOffActive_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_ReachedSafeTorqueOff_Feature }) {
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier stoActiveIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.GetLocalAliasDeviceIO(IoDirection.Out, channel.ChannelIndex, meaning));
                                stoActiveVariable.AddUsage(stoActiveIoSpecifier);
                            }
                            break;
                        case 1057497:
                        case 1057498:
                        case 1581785:
                        case 1581786:
                            foreach (EsiProfileDefinedMeaningFlag meaning in new EsiProfileDefinedMeaningFlag[] { EsiProfileDefinedMeaningFlag.Sts_FB_SafeTorqueOff_Feature, EsiProfileDefinedMeaningFlag.Sts_FB_ReachedSafeTorqueOff_Feature }) {
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier stoActiveIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.GetLocalAliasDeviceIO(IoDirection.Out, channel.ChannelIndex, meaning));
                                stoActiveVariable.AddUsage(stoActiveIoSpecifier);
                            }
                            break;
                        case 6750320:
                        case 6750321:
                            // Offsets 0, 1, 2, 3 and 5 are added to channel * 6, skipping 4, so
                            // channel 1 maps to 6, 7, 8, 9 and 11.
                            foreach (int bitOffsData in new int[] { 0, 1, 2, 3, 5 }) {
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier actIoSpecifier = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(this.GetLocalAliasDeviceIO(IoDirection.Out, channel.ChannelIndex * 6 + bitOffsData));
                                stoActiveVariable.AddUsage(actIoSpecifier);
                            }
                            break;
                        default:
                            throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                    }
                }

                {
                    // The STO-state OR output, fed by STO monitor output 1, is published through
                    // an existing _STATE variable of the channel's GVL.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortSs1Error = fbOrInvertStoState.OutPorts.FirstOrDefault();
                    // The output at the bit of the STO input binding above, but "_active_<channel>" is replaced
                    // by "_STATE". The name must contain that part, or no matching variable is
                    // found.
                    IAliasDeviceIO ss1ErrorAliasDevice = safetyFunction.IOs.FirstOrDefault(io => IoDirection.Out == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8);
                    // Example: an IO named A_active_X on channel X yields the variable name
                    // A_STATE.
                    string ss1ErrorVariableName = ss1ErrorAliasDevice.Name.Replace("_active_" + channel.Name, "_STATE");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable fbOutputVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == ss1ErrorVariableName);
                    fbOutputVariable.AddUsage(outPortSs1Error);
                    outPortSs1Error.AddGlobalVariableReference(fbOutputVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + fbOutputVariable.Name);
                }

                {
                    // The error-state OR output, fed by SS1 monitor output 1, is published the
                    // same way through a _STATE variable.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortStoError = fbOrInvertErrorState.OutPorts.FirstOrDefault();
                    // The output at the bit of the SS1 input 0 binding, 16*channel+7, renamed with
                    // "_STATE" instead of "_CMD".
                    IAliasDeviceIO stoErrorAliasDevice = safetyFunction.IOs.FirstOrDefault(io => IoDirection.Out == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 7);
                    // Only "_" plus the channel name is replaced, so on channel X an IO named B_X
                    // yields B_STATE.
                    string stoErrorVariableName = stoErrorAliasDevice.Name.Replace("_" + channel.Name, "_STATE");
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable fbOutputVariable = this.mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == stoErrorVariableName);
                    fbOutputVariable.AddUsage(outPortStoError);
                    outPortStoError.AddGlobalVariableReference(fbOutputVariable.Id, this.mGvls[channel.ChannelIndex].VariableContainerName + "." + fbOutputVariable.Name);
                }
                // Commit runs only after every block, link and variable binding is in place.
                // Nothing is committed if any earlier step throws.
                transaction.Commit();
            }

            // Alignment runs after the using block has ended, on the committed store and safety
            // application, and is called through an explicit cast to IFunctionBlocksAlignment.
            var fBasAlignmentInstance = new FunctionBlocksStoSs1Alignment();
            ((IFunctionBlocksAlignment)fBasAlignmentInstance).FunctionBlocksAlignment(store, safetyApplication);
        }
    }
}
