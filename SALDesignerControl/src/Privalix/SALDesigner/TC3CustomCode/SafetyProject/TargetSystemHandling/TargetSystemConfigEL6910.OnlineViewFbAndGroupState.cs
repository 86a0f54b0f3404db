/*
 * Shows live values in the EL6910 online view. For each function block instance of a safety
 * application group, it finds the matching model element, updates its state and puts the decoded
 * port bytes on that block's ports, or on the ports of the enclosing user function block. It also
 * reads group alias port bits, folds raw block state codes into run/safe/error/start flags, and
 * maps group state and diagnostic codes to resource texts and brush colors. UpdateFbOnlineData
 * depends on mAllFbws having the same order as onlineDataInfo.FbDataSetList, because a wrapper's
 * position in the first picks its data set in the second.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 :
        TargetSystemConfigHSafetyPLC
    {

        protected partial class OnlineViewEL6910 :
            OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Walks one level of the user FB hierarchy. It updates state once per block, or once
            /// per enclosing user function block, and then writes an OnlineValue onto every target
            /// port derived from each inner block port.
            /// </summary>
            void UpdateFbOnlineData(Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbHierarchy userFbHierarchy,
                                    OnlineDataInformation onlineDataInfo,
                                    SafetyApplication safetyApplication,
                                    bool libraryElements)
            {
                // Gets the block wrappers of the group's application, keyed by the group order id
                // of the hierarchy's group application.
                var fbws = mDictSappAndFbws[((SafetyApplicationBase)userFbHierarchy.GroupAppl).GroupOrderId];
                // Keeps only the wrappers that MatchFbw accepts for this hierarchy level; the
                // filtered list is also what the user function block update below receives.
                fbws = fbws.Where(i => userFbHierarchy.MatchFbw(i)).ToList();
                var lstUfbUpdated = new List<UserFunctionBlock>();
                // Runs in execution order, so the first inner block that resolves to a given user
                // function block triggers that user block's state update.
                foreach (var fbwi in fbws.OrderBy(i => i.OrderOfExecution))
                {
                    // The wrapper's position in the full list is the index of its data set in the
                    // online data.
                    var index = mAllFbws.IndexOf(fbwi);
                    // The `as` cast gives null when the entry at this index is not an
                    // FBOnlineData.
                    var data = onlineDataInfo.FbDataSetList[index] as FBOnlineData;
                    // Looks for a store block with the same execution order and Id. The library
                    // test does not depend on fBlock, so it lets every candidate through or none.
                    // For example, if libraryElements is true and the wrapper's
                    // IsFunctionBlockNotLibraryElement is also true, nothing matches and fb stays
                    // null.
                    var fb = safetyApplication.Store.ElementDirectory.FindElements<FunctionBlock>().FirstOrDefault(fBlock => fBlock.OrderOfExecution == fbwi.FunctionBlock.OrderOfExecution && fBlock.Id == fbwi.FunctionBlock.Id && fbwi.IsFunctionBlockNotLibraryElement != libraryElements);
                    UserFunctionBlock ufb = null;
                    if (fb == null)
                    {
                        // With no store match, the wrapper's own block is used and the owning user
                        // function block is resolved instead.
                        fb = fbwi.FunctionBlock;
                        // Takes the first block of the hierarchy application whose Id appears
                        // among the wrapper's user function blocks and reads its execution order.
                        var ufbOrder = userFbHierarchy.Application.Functionblocks.FirstOrDefault(i => fbwi.UserFunctionBlocks.Any(j => j.Id == i.Id)).OrderOfExecution;
                        // The store's user function block is matched by execution order alone.
                        ufb = safetyApplication.Store.ElementDirectory.FindElements<UserFunctionBlock>().FirstOrDefault(i => i.OrderOfExecution == ufbOrder);
                    }
                    if (ufb == null)
                    {
                        // A plain block gets its state directly from its own data set.
                        UpdateFbStateOnlineData(data, fb);
                    }
                    else if (!lstUfbUpdated.Any(i => i.Id == ufb.Id))
                    {
                        // Several inner blocks can lead to the same user function block; recording
                        // its Id makes its state update run once per call.
                        lstUfbUpdated.Add(ufb);
                        UpdateUfbStateOnlineData(ufb, onlineDataInfo, fbws);
                    }
                    // Called in both cases; ufb is null for a plain block.
                    UpdateFbParameterPortOnlineData(ufb, fb, fbwi);
                    // The wrapper reads the port bytes out of the data set in the layout for this
                    // block.
                    IFbOnlineDataWrapper wrapper = FbOnlineDataWrapperFactory.CreateFbOnlineDataWrapper(data, fb);
                    // Inputs are handled before outputs; both share the loop body below.
                    foreach (var port in fb.InPorts.Cast<FunctionBlockPort>().Concat(fb.OutPorts.Cast<FunctionBlockPort>()))
                    {
                        var onlinedata = wrapper.GetPortOnlineDataBytes(port);
                        var p = port;
                        // Collects the ports that receive this value. That is the port itself for
                        // a plain block, or the matching user function block ports for an inner
                        // block.
                        var lstPorts = new List<FunctionBlockPort>();
                        if (ufb != null)
                        {
                            if (p is InPort)
                            {
                                // Follows the inner input port up to the port it is wired to at
                                // the user function block level.
                                FunctionBlockPort funcPort = fbwi.InPort((InPort)p, userFbHierarchy.UserFb);
                                if (!(funcPort is MetaInPort))
                                {
                                    // Der Port wurde sicher zu einem Parameter-Port geroutet.
                                    continue;
                                }
                                // The MetaInPort's Id is matched to the store's user function
                                // block input; if nothing matches, no value is written.
                                funcPort = ufb.InPorts.FirstOrDefault(j => j.Id == funcPort.Id);
                                if (funcPort != null)
                                {
                                    lstPorts.Add(funcPort);
                                }
                            }
                            else if (p is OutPort)
                            {
                                // An output can feed several ports at the user function block
                                // level.
                                var funcPorts = fbwi.OutPorts((OutPort)p, userFbHierarchy.UserFb);
                                // Output values are forwarded only when every connected port is a
                                // MetaOutPort. An empty set passes this test but then adds no
                                // target.
                                if (!funcPorts.All(i => i is MetaOutPort))
                                {
                                    // Dies ist sicher ein Aliasport, alles was nicht an einem MetaPort verbunden ist
                                    // können wir entfernen und den Rest übernemen.
                                    continue;
                                }

                                // The All test above is what makes the MetaOutPort cast in this
                                // loop hold.
                                foreach (MetaOutPort mo in funcPorts)
                                {
                                    // Each meta output is matched by Id to an output of the
                                    // store's user function block; unmatched ones are skipped.
                                    var funcPort = ufb.OutPorts.FirstOrDefault(j => j.Id == mo.Id);
                                    if (funcPort != null)
                                    {
                                        lstPorts.Add(funcPort);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a plain block the value goes onto the block's own port.
                            lstPorts.Add(p);
                        }

                        foreach (var funcPort in lstPorts)
                        {
                            // Null bytes clear the shown value. The analog flag always comes from
                            // the inner block port's data type, even when the target is a user
                            // function block port.
                            funcPort.OnlineValue = (onlinedata == null) ? null : new OnlineValue(funcPort, onlinedata, port.PortDataType.IsAnalogValue());
                        }
                    }
                }
            }



            /// <summary>
            /// Bits are read through BitArray, which numbers them from the least significant bit of
            /// the first byte. For example, InputData {0x05} sets EstopBtn1Cu1 and ResetBtnCu1 to
            /// true and EstopBtn1Cu2 to false. OutputData must hold at least one byte, because bit
            /// 7 is read.
            /// </summary>
            protected override GroupPortOnlineViewValues GetGroupPortOnlineViewValues(GroupOnlineData groupOnlineData)
            {
                var retVal = new GroupPortOnlineViewValues();
                var bInputData = new BitArray(groupOnlineData.InputData);
                retVal[TwinSAFEGroupAliasPortType.EstopBtn1Cu1_1A1_1] = bInputData[0];
                retVal[TwinSAFEGroupAliasPortType.EstopBtn1Cu2_1A1_2] = bInputData[1];
                retVal[TwinSAFEGroupAliasPortType.ResetBtnCu1_1A2_1] = bInputData[2];
                var bOutputData = new BitArray(groupOnlineData.OutputData);  // Bit 3 wird nicht angezeigt
                retVal[TwinSAFEGroupAliasPortType.ErrorCu_1K1_1] = bOutputData[0];
                retVal[TwinSAFEGroupAliasPortType.ErrorEst_1K2_1] = bOutputData[1];
                retVal[TwinSAFEGroupAliasPortType.Active_1CA1_1] = bOutputData[2];
                retVal[TwinSAFEGroupAliasPortType.ErrorCuChannel1_1A1_1] = bOutputData[4];
                retVal[TwinSAFEGroupAliasPortType.ErrorEstChannel0_1A1_2] = bOutputData[5];
                retVal[TwinSAFEGroupAliasPortType.ErrorEstChannel1_1A1_3] = bOutputData[6];
                retVal[TwinSAFEGroupAliasPortType.WarnLampCu_1A1_4] = bOutputData[7];
                return retVal;
            }

            protected override void UpdateFbStateOnlineData(FBOnlineData fbData,
                                                            FunctionBlock fbIntern,
                                                            out string state,
                                                            out bool isInError,
                                                            out bool isInRun,
                                                            out bool isInSafe,
                                                            out bool isInStart)
            {
                // Only a local copy is changed below, so the text always shows the raw code while
                // the flags may use a remapped one.
                var stateValue = fbData.State;
                if (stateValue < 10)
                {
                    // Codes 0 to 9 look the same in decimal and hex, so prefixing a 0 gives two
                    // hex digits; for example, 9 gives "State: 0x09".
                    state = string.Format("State: 0x0{0}", stateValue);
                }
                else
                {
                    // Codes from 10 up are written as two uppercase hex digits; for example, 26
                    // gives "State: 0x1A".
                    state = string.Format("State: 0x{0:X02}", stateValue);
                }

                // Grundlage für die Anzeige der Icons im Onlineview
                // ist der State, der für die TC2-FBs definiert wurde.
                // => Extra Abfrage der FB-Types

                // SS1 FB Type = 33 (21h)
                if (fbData.Type == 33
                    && stateValue == 9) // SS11 DelayOut
                {
                    // An SS1 block in code 9 takes the flags of code 6, while its text still reads
                    // "State: 0x09".
                    stateValue = 6;
                }
                // SS2 FB Type = 38 (26h)
                // SS2: Aufgrund der Komplexität der Abläufe im SS2-FB
                // fasst man alle auf Level3-Icon (Safe)
                else if (fbData.Type == 38
                    && (stateValue == 11
                    || stateValue == 12
                    || stateValue == 13)
                    )
                {
                    // Codes 11, 12 and 13 of SS2 all become code 3.
                    stateValue = 3;
                }
                // FB BaseSMAnalogMonitor
                else if (fbData.Type == 74
                    && stateValue == 16 // 10	SMMonInact (Level2)
                                        // Hack da Analoge Checks Level3 anzeigen
                    )
                {
                    stateValue = 0; // RUN STATE zugeordnet
                }
                else if (fbData.Type == 79)
                {
                    // Only codes 16 and 21 are changed for type 79; any other code reaches the
                    // switch unchanged.
                    if (stateValue == 16 // 10		AccDRInactive (Orange Level2)
                        || stateValue == 21 // 15	AccDRRestart (Orange Level2)
                        )
                    {
                        stateValue = 4; // ERROR STATE zugeordnet
                    }
                }


                // In every listed case exactly one flag is set. Any code not listed, including
                // values with no FbState member, clears all four flags.
                switch ((FbState)stateValue)
                {
                    case FbState.Run:
                    case FbState.Delayout:
                    case FbState.Delayin:
                    case FbState.Muting2:
                    case FbState.Button1:
                    case FbState.Button2:
                    case FbState.Release:
                    case FbState.MonOff:
                    case FbState.MonOn:
                    case FbState.Muting8:
                    case FbState.Muting9:
                    case FbState.MoveDown:
                    case FbState.MoveUp:
                    case FbState.MoveTDC:
                    case FbState.MoveDownClockwise:
                    case FbState.MoveUpClockwise:
                    case FbState.MoveUpTDC1:
                    case FbState.MoveStopTDC1:
                    case FbState.MoveStartTDC1:
                    case FbState.MoveDownContraClockwise:
                    case FbState.MoveUpContraClockwise:
                    case FbState.MoveUpTDC2:
                    case FbState.MoveStopTDC2:
                    case FbState.MoveStartTDC2:
                        isInRun = true;
                        isInSafe = false;
                        isInError = false;
                        isInStart = false;
                        break;
                    case FbState.Stop:
                    case FbState.Error:
                        isInRun = false;
                        isInSafe = false;
                        isInError = true;
                        isInStart = false;
                        break;
                    case FbState.Safe:
                        isInRun = false;
                        isInSafe = true;
                        isInError = false;
                        isInStart = false;
                        break;
                    case FbState.Reset:
                    case FbState.Start:
                        isInRun = false;
                        isInSafe = false;
                        isInError = false;
                        isInStart = true;
                        break;
                    default:
                        isInRun = false;
                        isInSafe = false;
                        isInError = false;
                        isInStart = false;
                        break;
                }
            }
            /// <summary>
            /// Only codes 1, 2, 4, 5, 6, 7, 16 and 17 have their own text; any other code, for
            /// example 3, gets the unknown text.
            /// </summary>
            public override string GetTSGroupStateInfo(int state)
            {
                switch (state)
                {
                    case 1: return Resources.TwinSAFEGroupState_1;
                    case 2: return Resources.TwinSAFEGroupState_2;
                    case 4: return Resources.TwinSAFEGroupState_4;
                    case 5: return Resources.TwinSAFEGroupState_5;
                    case 6: return Resources.TwinSAFEGroupState_6;
                    case 7: return Resources.TwinSAFEGroupState_7;
                    case 16: return Resources.TwinSAFEGroupState_16;
                    case 17: return Resources.TwinSAFEGroupState_17;
                    default: return Resources.TwinSAFEGroupState_Unknown;
                }
            }
            /// <summary>
            /// Codes 1, 2, 4, 5, 6, 7, 16 and 17 get a color; every other code keeps Invalid, in
            /// line with the unknown text from GetTSGroupStateInfo.
            /// </summary>
            public override SafeConnectionOnlineViewToolWindow.ColorBrushs GetTSGroupStateColor(int state)
            {
                var colorBrushState = SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                switch (state)
                {
                    case 1:
                        colorBrushState = SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                        break;
                    case 2:
                    case 5:
                    case 6:
                    case 16:
                        colorBrushState = SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        break;
                    case 4:
                    case 7:
                    case 17:
                        colorBrushState = SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                        break;
                }
                return colorBrushState;
            }
            /// <summary>
            /// Diagnostic codes 1 to 6 have EL6910-specific texts; 0, negative values and anything
            /// above 6 give the unknown text.
            /// </summary>
            public override string GetTSGroupDiagInfo(int diag)
            {
                switch (diag)
                {
                    case 1: return Resources.TwinSAFEGroupDiag_EL6910_1;
                    case 2: return Resources.TwinSAFEGroupDiag_EL6910_2;
                    case 3: return Resources.TwinSAFEGroupDiag_EL6910_3;
                    case 4: return Resources.TwinSAFEGroupDiag_EL6910_4;
                    case 5: return Resources.TwinSAFEGroupDiag_EL6910_5;
                    case 6: return Resources.TwinSAFEGroupDiag_EL6910_6;
                    default: return Resources.TwinSAFEGroupDiag_Unknown;
                }
            }
        }
    }
}
