/*
 * Builds and writes the safe-motion wizard's connection groups. The outputs group gets one alias
 * device per channel from InitSs1ToNcAliasDevices, then InitConnectionOutputsGroupModel builds a
 * diagram model. That model has one network per channel, whose decoupling blocks link each
 * selected output IO to a global state variable. The Init methods fill fields that the Write
 * methods later pass to WriteGroup, so initialisation must run first. Helper methods bind ErrAck
 * and RunStop group ports to local safety IOs, dispatch safety-function group creation by name,
 * and look up local alias device IOs either by profile meaning or by bit offset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        /// <summary>
        /// Writes the inputs group from the model and group name in the shared fields, along with
        /// the external connection, ErrAck, RunStop and local safety alias devices.
        /// </summary>
        private void WriteConnectionInputsGroup(Project buildProject)
        {
            this.WriteGroup(buildProject, mConnectionInputsGroupName, mConnectionInputsModel, mExternalConnectionAliasDevice, mErrAckAliasDevice, mRunStopAliasDevice, mLocalSafetyAliasDevice);
        }

        /// <summary>
        /// Joins the channel names with "_" to make the group name; channels "X" and "Y" give "X_Y"
        /// inside the resource format. The alias devices are created before the model.
        /// </summary>
        private void InitConnectionOutputsGroup(ushort groupOrderId)
        {
            var channelsName = string.Join("_", mDeviceModel.Channels.Select(c => c.Name));
            mConnectionOutputsGroupName = string.Format(Resources.SafeMotionWizard_ConnectionOutput, channelsName);

            this.InitSs1ToNcAliasDevices();
            this.InitConnectionOutputsGroupModel(groupOrderId);
        }

        /// <summary>
        /// Creates a standard alias device for each channel from the prototype directory and
        /// registers it with a file name built from the channel name. Its SDS id is the size of
        /// mAliasDevices right after the add, so ids follow registration order. The device is also
        /// indexed by ChannelIndex for WriteConnectionOutputsGroup.
        /// </summary>
        private void InitSs1ToNcAliasDevices()
        {
            foreach (var channel in mDeviceModel.Channels)
            {
                var type = new AliasDeviceType(AliasDeviceTypeEnum.Standard, 2);
                var aliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(type) as StandardAliasDevice;

                var fileName = string.Format(Resources.SafeMotionWizard_Ss1ToNcFileName, channel.Name, ".sds");
                mAliasDevices.Add(aliasDevice, fileName);
                aliasDevice.SetSdsId(mAliasDevices.Count);

                mSs1ToNcAliasDevices.Add(channel.ChannelIndex, aliasDevice);
            }
        }

        /// <summary>
        /// Creates the outputs group model and stores it in mConnectionOutputsModel. All model
        /// elements are created inside one transaction, so an exception before Commit leaves the
        /// store without them.
        /// </summary>
        private void InitConnectionOutputsGroupModel(ushort groupOrderId)
        {
            SafetyApplication safetyApplication;
            SafetyApplicationLanguageDiagram safetyApplicationLanguageDiagram;
            CreateGroupModel(groupOrderId, out safetyApplication, out safetyApplicationLanguageDiagram);
            mConnectionOutputsModel = safetyApplication;
            var store = safetyApplication.Store;

            using (var transaction = store.TransactionManager.BeginTransaction())
            {
                this.AddDefaultConnectionOfGroupErrAckGroupRun(safetyApplication);

                var fbInitializer = new FunctionBlockInitializer();

                // Network order ids start at 0 and rise per channel. Execution order starts at 1
                // and keeps counting across every channel's blocks, so no two blocks in the group
                // share a position.
                short networkOrderId = 0;
                long fbOrderOfExecution = 1;

                foreach (var channel in mDeviceModel.Channels)
                {
                    Network network = null;
                    var networkName = string.Format(Resources.SafeMotionWizard_ConnectionOutputNetworkName, channel.Name);
                    var networkPropertyAssignmentList = new List<PropertyAssignment>();
                    networkPropertyAssignmentList.Add(new PropertyAssignment(Network.NetworkNameDomainPropertyId, networkName));
                    networkPropertyAssignmentList.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, networkName));
                    networkPropertyAssignmentList.Add(new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, networkOrderId++));
                    network = new Network(store, networkPropertyAssignmentList.ToArray());
                    safetyApplication.Networks.Add(network);

                    // Only output IOs of selected safety functions are used, sorted by bit offset
                    // so ports are filled in data order.
                    var ios = channel.SafetyFunctions.Where(sf => sf.IsSelected)
                        .SelectMany(sf => sf.IOs.Where(io => io.Direction == IoDirection.Out))
                        .OrderBy(io => io.BitOffsData)
                        .ToList();

                    // Splits IOs by their position inside a 16-bit word. Offset 3 (3 % 16 = 3) and
                    // offset 21 (21 % 16 = 5) fall in the first list, while offset 12 falls in the
                    // second. Each non-empty list gets its own decouple block.
                    var bytesIos = ios.Where(io => io.BitOffsData % 16 < 8).ToList();
                    var wordsAllIos = ios.Where(io => io.BitOffsData % 16 >= 8).ToList();
                    var wordsIos = new[] { bytesIos, wordsAllIos };

                    for (var i = 0; i < wordsIos.Length; i++)
                    {
                        var wordsIo = wordsIos[i];
                        // An empty list gets no block, so a channel can have zero, one or two
                        // decouple blocks.
                        if (!wordsIo.Any()) continue;

                        // The index i (0 or 1) in the instance name tells the two blocks of a
                        // channel apart.
                        var fbInstanceName = string.Format(Resources.SafeMotionWizard_ConnectionOutputByteFBDecouple, channel.Name, i);
                        var fbPropertyAssignmentList = new List<PropertyAssignment>();
                        fbPropertyAssignmentList.Add(new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, fbOrderOfExecution++));
                        fbPropertyAssignmentList.Add(new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbInstanceName));
                        fbPropertyAssignmentList.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, fbInstanceName));
                        var fbDecouple = new FBDecouple(store, fbPropertyAssignmentList.ToArray());
                        fbInitializer.createBlock(fbDecouple);
                        network.FunctionBlocks.Add(fbDecouple);

                        // Ports are sorted by ObjectIndex so a list position matches the bit
                        // position inside the byte.
                        var inports = fbDecouple.InPorts.OrderBy(x => x.ObjectIndex).ToList();
                        var outports = fbDecouple.OutPorts.OrderBy(x => x.ObjectIndex).ToList();

                        foreach (var io in wordsIo)
                        {
                            // The port is picked by the bit within the byte: offset 12 gives 12 %
                            // 8 = 4, so port 4 of the second block.
                            var outPortIndex = io.BitOffsData % 8;

                            IAliasDeviceIoSpecifier ioWrapper = new AliasDeviceIOSpecifierWrapper(io);

                            // The IO and the block's output port share one variable named after
                            // the IO, which links them in the model.
                            var variable = Variable.GetOrCreate(io.Name, safetyApplication);
                            variable.AddUsage(ioWrapper);
                            variable.AddUsage(outports[outPortIndex]);

                            // Derives the global state variable name by replacing the channel
                            // suffix. For channel "A", "SLS_active_A" becomes "SLS_STATE" and
                            // "STO_A" becomes "STO_STATE". The variable goes into that channel's
                            // GVL.
                            var gvar = new GlobalVariable(io.Name.Replace("_active_" + channel.Name, "_STATE").Replace("_" + channel.Name, "_STATE"));
                            this.mGvls[channel.ChannelIndex].Add(gvar);

                            gvar.AddUsage(inports[outPortIndex]);
                            // The input port gets a reference qualified with the GVL container
                            // name, in the form "Container.Name".
                            inports[outPortIndex].AddGlobalVariableReference(gvar.Id, string.Format("{0}.{1}", this.mGvls[channel.ChannelIndex].VariableContainerName, gvar.Name));
                        }
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Writes the outputs group using the per-channel alias devices created by
        /// InitSs1ToNcAliasDevices, so that method must have run first.
        /// </summary>
        private void WriteConnectionOutputsGroup(Project buildProject)
        {
            var outputs = new List<AliasDevice>();
            outputs.AddRange(mSs1ToNcAliasDevices.Values);
            this.WriteGroup(buildProject, mConnectionOutputsGroupName, mConnectionOutputsModel, outputs.ToArray());
        }

        /// <summary>
        /// Adds ErrAck and RunStop group alias ports to the application and ties each to a local
        /// safety input through a named variable. The input is found by profile meaning for one set
        /// of flavours and by fixed bit offset for another. Any other flavour throws before Commit,
        /// so the ports are not committed.
        /// </summary>
        private void AddDefaultConnectionOfGroupErrAckGroupRun(SafetyApplication safetyApplication, Channel channel)
        {
            var store = safetyApplication.Store;

            using (var transaction = store.TransactionManager.BeginTransaction())
            {
                var groupPortType = TwinSAFEGroupAliasPortType.ErrAck;

                var groupErrAckPort = new TwinSAFEGroupAliasPort(store,
                    new PropertyAssignment(NamedElement.NameDomainPropertyId, groupPortType.ToString()),
                    new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, groupPortType));
                safetyApplication.TwinSAFEGroupAliasPorts.Add(groupErrAckPort);

                IAliasDeviceIO ioErrAck = null;
                switch (channel.ProjectGenerationFlavour)
                {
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
                        ioErrAck = GetLocalAliasDeviceIO(
                                IoDirection.In,
                                channel.ChannelIndex,
                                EsiProfileDefinedMeaningFlag.InputsToLogic
                        );
                        break;

                    // For these flavours the ErrAck input is found by absolute bit offset.
                    // Channels are spaced 20 * 8 = 160 bits apart, so ChannelIndex 1 gives 160 +
                    // 176 + 1 = 337.
                    case 6750320:
                    case 6750321:
                        {
                            var bitOffsData = channel.ChannelIndex * 20 * 8 + 176 + 1;
                            ioErrAck = GetLocalAliasDeviceIO(IoDirection.In, bitOffsData);
                        }

                        break;
                    default:
                        throw new NotImplementedException(
                            string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                }


                // ioErrAck can be null if no local safety alias device is set or no IO matches.
                IAliasDeviceIoSpecifier ioWrapper = new AliasDeviceIOSpecifierWrapper(ioErrAck);

                // The variable is looked up or created by a resource name, so it connects the
                // found input to the ErrAck port.
                var pbVarName = Resources.SafeMotionWizard_GroupPortErrAck;
                var variable = Variable.GetOrCreate(pbVarName, safetyApplication);
                variable.AddUsage(ioWrapper);
                variable.AddUsage(groupErrAckPort);

                // The same pattern repeats for the RunStop port; only the port type, the profile
                // meaning and the resource variable name differ.
                groupPortType = TwinSAFEGroupAliasPortType.RunStop;

                var groupRunPort = new TwinSAFEGroupAliasPort(store,
                    new PropertyAssignment(NamedElement.NameDomainPropertyId, groupPortType.ToString()),
                    new PropertyAssignment(TwinSAFEGroupAliasPortBase.TypeDomainPropertyId, groupPortType));
                safetyApplication.TwinSAFEGroupAliasPorts.Add(groupRunPort);

                IAliasDeviceIO ioRun = null;
                switch (channel.ProjectGenerationFlavour)
                {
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
                        ioRun = GetLocalAliasDeviceIO(
                                IoDirection.In,
                                channel.ChannelIndex,
                                EsiProfileDefinedMeaningFlag.InputToDriveToAllowMotion
                        );
                        break;

                    case 6750320:
                    case 6750321:
                        {
                            // The run input sits one bit before ErrAck: ChannelIndex 1 gives 336.
                            var bitOffsData = channel.ChannelIndex * 20 * 8 + 176;
                            ioRun = GetLocalAliasDeviceIO(IoDirection.In, bitOffsData);
                        }

                        break;
                    default:
                        throw new NotImplementedException(
                            string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                }


                ioWrapper = new AliasDeviceIOSpecifierWrapper(ioRun);

                pbVarName = Resources.SafeMotionWizard_GroupPortRun;
                variable = Variable.GetOrCreate(pbVarName, safetyApplication);
                variable.AddUsage(ioWrapper);
                variable.AddUsage(groupRunPort);
                transaction.Commit();
            }

        }

        /// <summary>
        /// Dispatches group content creation on the exact, case-sensitive function name. A name not
        /// listed creates nothing and raises no error.
        /// </summary>
        private void InitSafetyFunctionGroup(Channel channel, SafetyFunction safetyFunction, ushort groupOrderId)
        {
            switch (safetyFunction.FunctionName)
            {
                case "STO_SS1":
                    this.CreateStoSs1ErrorHandlingGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SS2_SOS":
                    this.CreateSs2SosGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SSM":
                    this.CreateSsmGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SSR":
                    this.CreateSsrGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SDIp":
                    this.CreateSdipGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SDIn":
                    this.CreateSdinGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SLS":
                    this.CreateSlsGroupContent(channel, safetyFunction, groupOrderId);
                    break;
                case "SLP":
                    this.CreateSlpGroupContent(channel, safetyFunction, groupOrderId);
                    break;
            }
        }

        /// <summary>
        /// Returns the first FSoE ESI IO of the local safety alias device that matches the
        /// direction, the channel id (callers pass ChannelIndex) and the profile-defined meaning.
        /// It returns null when no local device is set or nothing matches.
        /// </summary>
        private IAliasDeviceIO GetLocalAliasDeviceIO(IoDirection direction, int channelId, EsiProfileDefinedMeaningFlag esiProfileDefinedMeaningFlag)
        {
            var localSafetyAliasDevice = this.mLocalSafetyAliasDevice;
            if (localSafetyAliasDevice == null) return null;

            return localSafetyAliasDevice.InternalIOs
                .OfType<EsiFsoeAliasDeviceIO>()
                .FirstOrDefault(io => direction == io.Direction && io.Channel != null && io.Channel.Id == channelId && esiProfileDefinedMeaningFlag == io.GetEsiProfileDefinedMeaningFlag());
        }


        /// <summary>
        /// Matches any IO type by direction and exact bit offset, but only IOs that have a channel.
        /// It returns null when no local device is set or nothing matches.
        /// </summary>
        private IAliasDeviceIO GetLocalAliasDeviceIO(IoDirection direction, int bitOffsData)
        {
            var localSafetyAliasDevice = this.mLocalSafetyAliasDevice;
            if (localSafetyAliasDevice == null) return null;

            return localSafetyAliasDevice.InternalIOs.FirstOrDefault(io => direction == io.Direction && io.Channel != null && bitOffsData == io.BitOffsData);
        }
    }
}
