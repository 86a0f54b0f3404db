/*
 * Builds the per-channel safety group for a Safe Motion project. It creates the group model,
 * attaches it to the safety function, and then, in one store transaction, adds a network holding
 * an OR block and a state AND block. The ports of both blocks are wired to each other and to
 * per-channel global variables; some variables are found by names derived from alias device IO
 * names, and others are created on first use. After the commit, the OR output goes to
 * CreateGlobalReference with a port from the communication-state block registered for the channel
 * and the channel's error-handling group name.
 */
using System.Linq;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
   internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
   {
      /// <summary>
      /// Expects mGvls to hold a variable list at channel.ChannelIndex that already contains the
      /// '_CMD' and '_STATE' variables looked up below; the two feedback variables are added if
      /// absent.
      /// </summary>
      private void CreateSdinGroupContent(Channel channel, SafetyFunction safetyFunction, ushort groupOrderId)
      {
         SafetyApplication safetyApplication = null;
         SafetyApplicationLanguageDiagram safetyApplicationLanguageDiagram = null;
         CreateGroupModel(groupOrderId, out safetyApplication, out safetyApplicationLanguageDiagram);
         safetyFunction.SafetyApplication = safetyApplication;
         // The formatted name is stored as GroupName and later passed as the group argument of
         // CreateGlobalReference at the end of this method.
         string safetyFunctionName = string.Format(Resources.SafeMotionWizard_SdlnGroupName, channel.Name);
         safetyFunction.GroupName = safetyFunctionName;

         // add FBOr which provides 'default high' at its output port and add it to SdlnFunction
         FBOr fbOr = null;
         var store = safetyApplication.Store;
         // Every model element below is created inside this transaction; if a step throws, such as
         // a default switch case, the using block disposes it uncommitted and the store changes
         // are rolled back.
         using (Transaction transaction = store.TransactionManager.BeginTransaction())
         {
            // Add default connection where ErrAck is directly connected with GroupRun
            AddDefaultConnectionOfGroupErrAckGroupRun(safetyApplication, channel);
            var fbInitializer = new FunctionBlockInitializer();
            // Post-increment gives the network order id 0; the counter is not read again in this
            // method.
            short sdlnNetworkOrderIdCounter = 0;

            // Execution order starts at 1: fbOr gets 1 and fbAndState gets 2, placing the OR ahead
            // of the AND that reads its output.
            long sdlnFunctionBlockOrderOfExecutionCounter = 1;
            Network sdlnNetwork = null;
            string sdlnNetworkName = string.Format(Resources.SafeMotionWizard_Sdln, channel.Name);
            sdlnNetwork = new Network(
                store,
                new PropertyAssignment(Network.NetworkNameDomainPropertyId, sdlnNetworkName),
                new PropertyAssignment(NamedElement.NameDomainPropertyId, sdlnNetworkName),
                new PropertyAssignment(Network.NetworkOrderIdDomainPropertyId, sdlnNetworkOrderIdCounter++));
            safetyApplication.Networks.Add(sdlnNetwork);

            // Uses the same format resource as the network name, so the network and the OR block
            // share one name.
            string sdlnFunctionBlockName = string.Format(Resources.SafeMotionWizard_Sdln, channel.Name);
            fbOr = new FBOr(
                store,
                new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, sdlnFunctionBlockOrderOfExecutionCounter++),
                new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, sdlnFunctionBlockName),
                new PropertyAssignment(NamedElement.NameDomainPropertyId, sdlnFunctionBlockName));
            // Ports looked up by ObjectIndex below are queried only after createBlock has run for
            // each block.
            fbInitializer.createBlock(fbOr);
            sdlnNetwork.FunctionBlocks.Add(fbOr);

            FBAnd fbAndState = null;
            string sdlnFunctionBlockStateFbAndName = string.Format(Resources.SafeMotionWizard_SdlnStateFbAnd, channel.Name);
            fbAndState = new FBAnd(
                store,
                new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, sdlnFunctionBlockOrderOfExecutionCounter++),
                new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, sdlnFunctionBlockStateFbAndName),
                new PropertyAssignment(NamedElement.NameDomainPropertyId, sdlnFunctionBlockStateFbAndName));
            fbInitializer.createBlock(fbAndState);
            sdlnNetwork.FunctionBlocks.Add(fbAndState);

            var fbOrHighOutputPort = fbOr.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1); // the FBOR has 'default high' at its output port on index 1
            // Input 9 of the state AND is fed by the OR's high output; the next four calls give it
            // the settings sequence used for every configured input here: reload, single channel,
            // contact type, set.
            var fbOrHighInputPort1 = fbAndState.InPorts.FirstOrDefault(p => p.ObjectIndex == 9);
            WiredLink wiredLink = new WiredLink(fbOrHighOutputPort, fbOrHighInputPort1);
            fbOrHighInputPort1.InPortSettings.ReloadCurrentState();
            fbOrHighInputPort1.InPortSettings.ActivateSingleChannel();
            fbOrHighInputPort1.InPortSettings.BreakContact();
            fbOrHighInputPort1.InPortSettings.SetCurrentState();

            // SR: connect in port 8 with  _Cmd
            {
               var fbOrSrInputPort = fbOr.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);
               // Finds the channel's input IO at bit offset ChannelIndex * 16 + 6, so channel 2
               // gives 38. The CMD variable name replaces '_' plus the channel name: 'X_Ax2' with
               // channel 'Ax2' becomes 'X_CMD', and that variable must already exist in the
               // channel's GVL.
               IAliasDeviceIO aliasDeviceIO = safetyFunction.IOs.FirstOrDefault(io => io.Direction == IoDirection.In && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 6);
               string gvlVarName = aliasDeviceIO.Name.Replace("_" + channel.Name, "_CMD"); // remove channel.Name from name and add "_CMD"
               var globalVariable = mGvls[channel.ChannelIndex].Variables
                   .FirstOrDefault(v => v.Name == gvlVarName);
               globalVariable.AddUsage(fbOrSrInputPort);
               // The reference string joins the container name and variable name with a dot, the
               // qualified form used for every reference in this method.
               fbOrSrInputPort.AddGlobalVariableReference(globalVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + globalVariable.Name);
               fbOrSrInputPort.InPortSettings.ReloadCurrentState();
               fbOrSrInputPort.InPortSettings.ActivateSingleChannel();
               // OR input 8 and state AND inputs 8 and 9 use BreakContact, while OR input 9 below
               // uses MakeContact.
               fbOrSrInputPort.InPortSettings.BreakContact();
               fbOrSrInputPort.InPortSettings.SetCurrentState();
            }

            // SR: connect in port 9 with the safe feedback alias device input.
            {
               var fbOrSrOutputPort = fbOr.InPorts.FirstOrDefault(x => x.ObjectIndex == 9);

               // provided by ESI
               int profileDefinedMeaningFlag = channel.ProjectGenerationFlavour;
               IAliasDeviceIO aliasDeviceIO = null;
               // The same two groups of flavour values appear again in the second switch below;
               // any other value throws NotImplementedException, which leaves the transaction
               // uncommitted.
               switch (profileDefinedMeaningFlag)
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
                     {
                        aliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.AliasSafeFeedback);
                     }
                     break;
                  case 6750320:
                  case 6750321:
                     {
                        // This group finds the IO by a computed position instead of a meaning
                        // flag: ChannelIndex * 672 + 451, so channel 0 gives 451 and channel 1
                        // gives 1123; the inverted lookup below uses +4 instead of +3.
                        aliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 56 * 8 + 3);
                     }
                     break;
                  default:
                     throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
               }

               IAliasDeviceIoSpecifier sdnAndSelFbIoSpecifier = new AliasDeviceIOSpecifierWrapper(aliasDeviceIO);
               string gvlVarName = Resources.SafeMotionWizard_SafeFeedbackSdlpVariableName;
               // The feedback variable is shared within the channel's GVL. It is created and
               // linked to the alias device IO only on first use, while the port usage and
               // reference below are added on every call.
               var globalVariable = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == gvlVarName);
               if (globalVariable == null)
               {
                  globalVariable = new GlobalVariable(gvlVarName);
                  mGvls[channel.ChannelIndex].Add(globalVariable);
                  globalVariable.AddUsage(sdnAndSelFbIoSpecifier);
               }
               globalVariable.AddUsage(fbOrSrOutputPort);
               fbOrSrOutputPort.AddGlobalVariableReference(globalVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + globalVariable.Name);
               fbOrSrOutputPort.InPortSettings.ReloadCurrentState();
               fbOrSrOutputPort.InPortSettings.ActivateSingleChannel();
               fbOrSrOutputPort.InPortSettings.MakeContact();
               fbOrSrOutputPort.InPortSettings.SetCurrentState();

               // Add '_STATE' alias device output.
               var fbAndStateOutputPort = fbAndState.OutPorts.FirstOrDefault();
               {
                  // Uses the same bit offset as the CMD input lookup but for the Out direction;
                  // '_active_' plus the channel name is replaced by '_STATE', and that variable
                  // must already exist.
                  IAliasDeviceIO stateAliasDeviceIO = safetyFunction.IOs.FirstOrDefault(io => IoDirection.Out == io.Direction && io.BitOffsData == channel.ChannelIndex * 2 * 8 + 6);
                  string name = stateAliasDeviceIO.Name.Replace("_active_" + channel.Name, "_STATE");
                  var stateGlobalVariable = mGvls[channel.ChannelIndex].Variables.FirstOrDefault(v => v.Name == name);
                  // The output port gets only a usage and a reference; no InPortSettings sequence
                  // applies to it.
                  stateGlobalVariable.AddUsage(fbAndStateOutputPort);
                  fbAndStateOutputPort.AddGlobalVariableReference(stateGlobalVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + stateGlobalVariable.Name);
               }

               // Add '_Safe_Feedback_sdln' alias device input with 1.
               {
                  var fbAndStateInputPort = fbAndState.InPorts.FirstOrDefault(x => x.ObjectIndex == 8);

                  // provided by ESI
                  profileDefinedMeaningFlag = channel.ProjectGenerationFlavour;
                  IAliasDeviceIO sdlnAliasDeviceIO = null;
                  switch (profileDefinedMeaningFlag)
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
                        {
                           // Selects the inverted feedback for input 8 of the state AND, paired
                           // with the non-inverted feedback wired to OR input 9.
                           sdlnAliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex, EsiProfileDefinedMeaningFlag.AliasSafeFeedbackInverted);
                        }
                        break;
                     case 6750320:
                     case 6750321:
                        {
                           sdlnAliasDeviceIO = GetLocalAliasDeviceIO(IoDirection.In, channel.ChannelIndex * 84 * 8 + 56 * 8 + 4);
                        }
                        break;
                     default:
                        throw new System.NotImplementedException($"Case '{channel.ProjectGenerationFlavour}' not implemented (yet).");
                  }

                  IAliasDeviceIoSpecifier sdnFbIoSpecifier = new AliasDeviceIOSpecifierWrapper(sdlnAliasDeviceIO);
                  // A different variable name from the SDLP one, so both feedback variables can
                  // live in the same channel GVL.
                  gvlVarName = Resources.SafeMotionWizard_SafeFeedbackSdlnVariableName;
                  globalVariable = mGvls[channel.ChannelIndex].FirstOrDefault(x => x.Name == gvlVarName);
                  if (globalVariable == null)
                  {
                     globalVariable = new GlobalVariable(gvlVarName);
                     mGvls[channel.ChannelIndex].Add(globalVariable);
                     globalVariable.AddUsage(sdnFbIoSpecifier);
                  }
                  globalVariable.AddUsage(fbAndStateInputPort);
                  fbAndStateInputPort.AddGlobalVariableReference(globalVariable.Id, mGvls[channel.ChannelIndex].VariableContainerName + "." + globalVariable.Name);
                  fbAndStateInputPort.InPortSettings.ReloadCurrentState();
                  fbAndStateInputPort.InPortSettings.ActivateSingleChannel();
                  fbAndStateInputPort.InPortSettings.BreakContact();
                  fbAndStateInputPort.InPortSettings.SetCurrentState();
               }
            }

            // Commit is reached only if both switches matched; the lookups below run after the
            // transaction has closed.
            transaction.Commit();
         }

         InPort fbOrGenericInputPort = null;
         FBAnd fbCommunicationState = null;
         // Prefers the AND block registered for the channel in mFbAndsSafeMotion0, using its input
         // 15, and falls back to the FBMon in mFbMonSS1, using its input 10; if neither holds the
         // channel, the port passed on stays null.
         mFbAndsSafeMotion0.TryGetValue(channel.ChannelIndex, out fbCommunicationState);
         if (fbCommunicationState != null)
         {
            fbOrGenericInputPort = fbCommunicationState.InPorts.FirstOrDefault(x => x.ObjectIndex == 15);
         }
         else
         {
            FBMon fbCommunicationStateMonitoring = null;
            mFbMonSS1.TryGetValue(channel.ChannelIndex, out fbCommunicationStateMonitoring);
            if (fbCommunicationStateMonitoring != null)
            {
               fbOrGenericInputPort = fbCommunicationStateMonitoring.InPorts.FirstOrDefault(x => x.ObjectIndex == 10);
            }
         }

         string errorHandlingGroupName = string.Empty;
         // Because the callee must assign an out parameter, the string.Empty initializer is always
         // replaced by what TryGetValue yields for the channel.
         mErrorHandlingGroupName.TryGetValue(channel.ChannelIndex, out errorHandlingGroupName);
         // Passes the OR block's first output port, the group name set at the start, the port
         // chosen above and the error-handling group name.
         CreateGlobalReference(fbOr.OutPorts.FirstOrDefault(), safetyFunction.GroupName, fbOrGenericInputPort, errorHandlingGroupName);
      }
   }
}
