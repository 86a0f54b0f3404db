/*
 * Builds the connection-inputs group model for the safe motion wizard inside one modeling
 * transaction, in two passes over the channels of mDeviceModel. The first pass gives each channel
 * a network that routes its selected safety functions' input bits through FBDecouple blocks to
 * per-channel global variables. The second pass gives each channel a network with one FBDecouple
 * that links acknowledge, state, status, warning and, where needed, enable signals to local alias
 * device IOs. The channel's ProjectGenerationFlavour picks each IO, either by ESI meaning flag or
 * by a computed bit offset in mLocalSafetyAliasDevice.InternalIOs. Network order ids and execution
 * order are counters shared by both passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using SafetyApplicationLanguage = FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
	internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
	{
		/// <summary>
		/// groupOrderId is passed straight to CreateGroupModel. mGvls is indexed by each channel's
		/// ChannelIndex, so it must already yield a container for every channel index of
		/// mDeviceModel before this runs.
		/// </summary>
		private void InitConnectionInputsGroupModel(ushort groupOrderId)
		{
			SafetyApplication connectionInputsSafeApp;
			SafetyApplicationLanguageDiagram connectionInputsSafeAppDiagram;
			// Only the created safety application is used below; the diagram returned with it is
			// not touched again.
			CreateGroupModel(groupOrderId, out connectionInputsSafeApp, out connectionInputsSafeAppDiagram);

			// The new application is kept in mConnectionInputsModel before any content is added,
			// so the field refers to the same object that the transaction below fills.
			mConnectionInputsModel = connectionInputsSafeApp;

			Microsoft.VisualStudio.Modeling.Store store = connectionInputsSafeApp.Store;
			// Every element below is created in this single transaction and committed only at the
			// end. If a switch default throws, control leaves the using block before Commit and
			// the transaction is disposed uncommitted.
			using (var transaction = store.TransactionManager.BeginTransaction())
			{
				// The default error-acknowledge/run connection is added before any of the
				// generated networks.
				AddDefaultConnectionOfGroupErrAckGroupRun(connectionInputsSafeApp);

				var fbInitializer = new FunctionBlockInitializer();

				// Both counters are post-incremented and shared by the two loops. With two
				// channels, the input networks get order ids 0 and 1 and the enable networks get 2
				// and 3. Function blocks get consecutive execution orders starting at 1.
				short networkOrderId = 0;
				long order = 1;

				// First pass: one network per channel, holding up to two FBDecouple blocks, one
				// for each byte half of the channel's input bits.
				foreach (var c in mDeviceModel.Channels)
				{
					Network network = null;
					string networkName = string.Format(Resources.SafeMotionWizard_ConnectionInputNetworkName, c.Name);
					List<Microsoft.VisualStudio.Modeling.PropertyAssignment> propAssigNetwork = new List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, networkName));
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, networkName));
					// The current id is used and then incremented, so the next network of either
					// loop gets the following id.
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, networkOrderId++));

					network = new SafetyApplicationLanguage.Network(store, propAssigNetwork.ToArray());
					connectionInputsSafeApp.Networks.Add(network);

					// Collects the input-direction IOs of the selected safety functions only,
					// flattened and sorted by bit offset. A channel with no selected inputs still
					// gets an empty network.
					var localInputAdIOs = c.SafetyFunctions.Where(sf => sf.IsSelected).SelectMany(sf => sf.IOs.Where(io => io.Direction == IoDirection.In)).OrderBy(io => io.BitOffsData).ToList();

					// Splits the inputs by position within a 16-bit word. Offset 19 gives 19 % 16
					// = 3 and goes to list 0; offset 27 gives 11 and goes to list 1.
					var inputAdIOsByByte = new List<IAliasDeviceIO>[]
					{
						localInputAdIOs.Where(io => (io.BitOffsData % 16) < 8).ToList(),
						localInputAdIOs.Where(io => (io.BitOffsData % 16) >= 8).ToList(),
					};

					// bi is both the list index and the number placed in the block name, so a
					// block holding only bits 8–15 is named with 1 even when no block 0 exists.
					for (int bi = 0; bi < inputAdIOsByByte.Length; bi++)
					{
						var inputAdIOs = inputAdIOsByByte[bi];
						// An empty half creates no block and consumes no execution order number.
						if (inputAdIOs.Any())
						{
							string fbName = string.Format(Resources.SafeMotionWizard_ConnectionInputByteFBDecouple, c.Name, bi);
							List<Microsoft.VisualStudio.Modeling.PropertyAssignment> propAssignFb = new List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
							// Execution order continues across channels and across both loops, in
							// creation order.
							propAssignFb.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, order++));
							propAssignFb.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbName));
							propAssignFb.Add(new PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbName));

							FBDecouple decouple = new FBDecouple(store, propAssignFb.ToArray());
							// The block is initialized before its ports are read below; its
							// InPorts and OutPorts are sorted by ObjectIndex so list position
							// matches port number.
							fbInitializer.createBlock(decouple);
							network.FunctionBlocks.Add(decouple);


							var allInports = decouple.InPorts.OrderBy(x => x.ObjectIndex).ToList();
							var allOutports = decouple.OutPorts.OrderBy(x => x.ObjectIndex).ToList();
							foreach (var cio in inputAdIOs)
							{
								// The bit within its byte selects the port pair. Offsets 19 and 27
								// both give port 3, in blocks 0 and 1 respectively.
								var portIndex = cio.BitOffsData % 8;
								var globalVariableSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(cio);
								// The model variable takes the alias IO's name and is used both by
								// the alias IO itself and by the matching decouple input port.
								Variable aliasInVar = Variable.GetOrCreate(cio.Name, connectionInputsSafeApp);
								aliasInVar.AddUsage(globalVariableSource);
								aliasInVar.AddUsage(allInports[portIndex]);

								// The global variable name replaces "_" plus the channel name with
								// "_CMD". For channel "Axis1", the IO "Start_Axis1" becomes
								// "Start_CMD".
								var gv = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable(cio.Name.Replace("_" + c.Name, "_CMD"));
								mGvls[c.ChannelIndex].Add(gv);

								gv.AddUsage(allOutports[portIndex]);
								// The output port references the variable by its id and by the
								// qualified text "container.name" of the channel's GVL.
								allOutports[portIndex].AddGlobalVariableReference(gv.Id, mGvls[c.ChannelIndex].VariableContainerName + "." + gv.Name);
							}
						}
					}
				}

				// Second pass: one network per channel with a single FBDecouple. Port 0 carries
				// acknowledge and status; port 1 carries enable only when both conditions below
				// hold.
				foreach (var c in mDeviceModel.Channels)
				{
					// Feedback counts only when the channel has a feedback object and its encoder
					// type is not None.
					bool needsPositionFeedback = c.Feedback != null && c.Feedback.SafeEncoderType != SafeEncoderType.None;
					// True when any selected safety function has a name other than "STO_SS1".
					bool selFns = c.SafetyFunctions.Any(s => s.IsSelected && "STO_SS1" != s.FunctionName);

					Network network = null;

					string networkName = string.Format(Resources.SafeMotionWizard_EnableModulesNetworkName, c.Name);
					List<Microsoft.VisualStudio.Modeling.PropertyAssignment> propAssigNetwork = new List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, networkName));
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, networkName));
					// Continues the id sequence after all networks from the first pass.
					propAssigNetwork.Add(new Microsoft.VisualStudio.Modeling.PropertyAssignment(SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, networkOrderId++));

					network = new SafetyApplicationLanguage.Network(store, propAssigNetwork.ToArray());
					connectionInputsSafeApp.Networks.Add(network);



					string fbNamedecoupleInputs = string.Format(Resources.SafeMotionWizard_Decouple, c.Name);
					List<Microsoft.VisualStudio.Modeling.PropertyAssignment> propAssignFbdecoupleInputs = new List<Microsoft.VisualStudio.Modeling.PropertyAssignment>();
					propAssignFbdecoupleInputs.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId, order++));
					propAssignFbdecoupleInputs.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbNamedecoupleInputs));
					propAssignFbdecoupleInputs.Add(new PropertyAssignment(SafetyApplicationLanguage.NamedElement.NameDomainPropertyId, fbNamedecoupleInputs));

					FBDecouple decoupleInputs = new FBDecouple(store, propAssignFbdecoupleInputs.ToArray());
					fbInitializer.createBlock(decoupleInputs);
					network.FunctionBlocks.Add(decoupleInputs);



					// Ports are ordered by ObjectIndex, so indices 0 and 1 below address the first
					// and second port pair.
					var allInports = decoupleInputs.InPorts.OrderBy(x => x.ObjectIndex).ToList();
					var allOutports = decoupleInputs.OutPorts.OrderBy(x => x.ObjectIndex).ToList();

					// The acknowledge input variable is named from a resource format with the
					// channel name and feeds input port 0.
					Variable aliasInVar = Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_AcknowledgeModuleFaultInVariableName, c.Name), connectionInputsSafeApp);
					aliasInVar.AddUsage(allInports[0]);
					IAliasDeviceIO localAliasDeviceIo;
					// Flavours in the first group resolve the IO by ESI meaning flag. The second
					// group computes a bit offset in the internal IOs. Any other flavour throws.
					switch (c.ProjectGenerationFlavour)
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
							localAliasDeviceIo = GetLocalAliasDeviceIO(IoDirection.In, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_757_ErrorAcknowledge);
							break;
						case 6750320:
						case 6750321:
							// For channel 0 the offset is 0*20*8 + 176 + 1 = 177; for channel 1 it
							// is 337.
							localAliasDeviceIo = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.In && x.BitOffsData == c.ChannelIndex * 20 * 8 + 176 + 1);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
					}
					var globalVariableSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localAliasDeviceIo);
					aliasInVar.AddUsage(globalVariableSource);

					// Enable input and output on port 1 are wired only when both conditions hold;
					// the same test guards the output side further down.
					if (needsPositionFeedback && selFns)
					{
						Variable aliasInVar2 = Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_EnableModulesInVariableName, c.Name), connectionInputsSafeApp);
						aliasInVar2.AddUsage(allInports[1]);
						// Cleared so the variable is reused only for the enable IO picked below.
						// Flavours 8911, 1057497 and 1057498 are not listed here and throw if they
						// reach this branch.
						localAliasDeviceIo = null;
						switch (c.ProjectGenerationFlavour)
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
								localAliasDeviceIo = GetLocalAliasDeviceIO(IoDirection.In, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_752_Acknowledge);
								break;
							case 6750320:
							case 6750321:
								// For channel 0 the offset is 16 + 3 = 19; for channel 1 it is
								// 1*22*8 + 19 = 195.
								localAliasDeviceIo = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.In && x.BitOffsData == c.ChannelIndex * 22 * 8 + 16 + 3);
								break;
							default:
								throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						}
						globalVariableSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localAliasDeviceIo);
						aliasInVar2.AddUsage(globalVariableSource);
					}


					// The acknowledge output variable on output port 0 collects several sources in
					// turn: acknowledge, connection state, FSoE status, error state and warning,
					// each only for the flavours listed.
					Variable aliasOutVar = Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_AcknowledgeModuleFaultOutVariableName, c.Name), connectionInputsSafeApp);
					aliasOutVar.AddUsage(allOutports[0]);
					IAliasDeviceIO ain = null;
					switch (c.ProjectGenerationFlavour)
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
							ain = GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_602_Acknowledge);
							break;
						case 6750320:
						case 6750321:
							// For channel 1 the offset is 1*6 + 4 = 10.
							ain = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && x.BitOffsData == c.ChannelIndex * 6 + 4);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
					}

					Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(ain);
					aliasOutVar.AddUsage(gvSource);

					IAliasDeviceIO localAliasDeviceInfo = null;
					// The position of the default label among the cases does not affect matching.
					// The five listed flavours leave the value null, and the next switch skips
					// wrapping it for exactly those flavours.
					switch (c.ProjectGenerationFlavour)
					{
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
							localAliasDeviceInfo = GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_676_FsoeConnectionState);
							break;
						case 6750320:
						case 6750321:
							// For channel 1 the offset is 1*2 + 8 + 5 = 15.
							localAliasDeviceInfo = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && x.BitOffsData == c.ChannelIndex * 2 + 8 + 5);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						case 8911:
						case 1057497:
						case 1057498:
						case 1581785:
						case 1581786:
							break;
					}

					// Adds the connection-state IO as a further usage of the acknowledge output
					// variable for the same flavours that set it above.
					switch (c.ProjectGenerationFlavour)
					{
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
							Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvInfoSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localAliasDeviceInfo);
							aliasOutVar.AddUsage(gvInfoSource);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						case 8911:
						case 1057497:
						case 1057498:
						case 1581785:
						case 1581786:
							break;
					}

					// Only a subset of flavours gets an FSoE status source; the other known
					// flavours break without adding one.
					switch (c.ProjectGenerationFlavour)
					{
						case 6815856:
						case 6815857:
						case 6881392:
						case 6881393:
						case 6946928:
						case 6946929:
							Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvStateSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_499_FsoeStatus));
							aliasOutVar.AddUsage(gvStateSource);
							break;
						case 6750320:
						case 6750321:
							// For channel 1 the offset is 1 + 16 + 2 = 19.
							Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvStateInternalSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && x.BitOffsData == c.ChannelIndex + 16 + 2));
							aliasOutVar.AddUsage(gvStateInternalSource);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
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
					}

					// 8911 is the only known flavour without an error-state IO; it stays null and
					// is not wrapped by the following switch.
					IAliasDeviceIO localAliasDeviceStatus = null;
					switch (c.ProjectGenerationFlavour)
					{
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
							localAliasDeviceStatus = GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_758_ErrorState);
							break;
						case 6750320:
						case 6750321:
							// For channel 1 the offset is 1*4*8 + 32 = 64.
							localAliasDeviceStatus = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && x.BitOffsData == c.ChannelIndex * 4 * 8 + 32);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						case 8911:
							break;
					}

					switch (c.ProjectGenerationFlavour)
					{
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
							Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvStatusSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localAliasDeviceStatus);
							aliasOutVar.AddUsage(gvStatusSource);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						case 8911:
							break;
					}

					// Only the listed flavours have a warning IO. Of the two internal-offset
					// flavours, only 6750321 gets one.
					IAliasDeviceIO localAliasDeviceWarning = null;
					switch (c.ProjectGenerationFlavour)
					{
						case 1581785:
						case 1581786:
						case 6815857:
						case 6815859:
						case 6881393:
						case 6881395:
						case 6946929:
							localAliasDeviceWarning = GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_812_WarningInformation);
							break;
						case 6750321:
							// For channel 1 the offset is 1*8*8 + 96 + 1 = 161.
							localAliasDeviceWarning = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && x.BitOffsData == c.ChannelIndex * 8 * 8 + 96 + 1);
							break;
						default:
							throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						case 8911:
						case 1057497:
						case 1057498:
						case 6750320:
						case 6815856:
						case 6815858:
						case 6881392:
						case 6881394:
						case 6946928:
							break;
					}

					// The default here breaks instead of throwing. Unknown flavours have already
					// thrown in earlier switches, so it only covers known flavours with no warning
					// IO.
					switch (c.ProjectGenerationFlavour)
					{
						case 1581785:
						case 1581786:
						case 6750321:
						case 6815857:
						case 6815859:
						case 6881393:
						case 6881395:
						case 6946929:
							Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvWarningSource = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localAliasDeviceWarning);
							aliasOutVar.AddUsage(gvWarningSource);
							break;
						default:
							break;
					}


					if ((needsPositionFeedback && selFns))
					{
						// The enable output variable feeds output port 1, matching the enable
						// input that used input port 1.
						Variable aliasOutVar2 = Variable.GetOrCreate(string.Format(Resources.SafeMotionWizard_EnableModulesOutVariableName, c.Name), connectionInputsSafeApp);
						aliasOutVar2.AddUsage(allOutports[1]);
						IAliasDeviceIO localVarOut = null;
						switch (c.ProjectGenerationFlavour)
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
								localVarOut = GetLocalAliasDeviceIO(IoDirection.Out, c.ChannelIndex, EsiProfileDefinedMeaningFlag.ID_811_PrefailInformation);
								break;
							case 6750320:
							case 6750321:
								// For channel 1 the offset is 1*8*8 + 96 = 160, one bit below the
								// warning offset computed for the same channel.
								localVarOut = mLocalSafetyAliasDevice.InternalIOs.FirstOrDefault(x => x.Direction == IoDirection.Out && (x.BitOffsData == c.ChannelIndex * 8 * 8 + 96));
								break;
							default:
								throw new NotImplementedException($"Case '{c.ProjectGenerationFlavour}' not implemented (yet).");
						}

						Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoSpecifier gvSource2 = new FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands.AliasDeviceIOSpecifierWrapper(localVarOut);
						aliasOutVar2.AddUsage(gvSource2);
					}
				}

				// Commit comes only after both passes, so the networks, blocks and variable usages
				// are kept together or not at all.
				transaction.Commit();
			}
		}
	}
}
