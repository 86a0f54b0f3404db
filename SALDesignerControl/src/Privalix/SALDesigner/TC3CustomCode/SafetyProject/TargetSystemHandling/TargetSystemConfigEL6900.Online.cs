/*
 * Turns the data sets read from an EL6900 into state texts, colours and port values on the safety
 * application diagrams. OnlineViewEL6900 gives its base class two helpers through factory
 * overrides. One is a group state converter; the other is a wrapper factory that reads each port
 * as one bit of a function block's input or output image. UpdateOnlineView walks the blocks of one
 * group in execution order and writes their values inside a single store transaction with undo
 * turned off. The other overrides map numeric states and diagnosis codes to resource texts and
 * colour classes, and unknown codes fall back to unknown, undefined or NO_DIAGNOSIS_INFO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Online view of the EL6900. The device reports per function block its type (the codes of
        /// FbTypeConverter), state, two diag bytes and its inputs and outputs as 16 bit images
        /// indexed by port ObjectIndex; per group its state, diag and one byte of group inputs and
        /// outputs (the bit order of the group data sets).
        /// </summary>
        protected class OnlineViewEL6900 : OnlineViewHSafetyPLC
        {
            /// <summary>
            /// This is the shared fallback of GetFunctionBlockDiagInfo and GetLowBitsDiagInfo. It
            /// is a fixed string, unlike the other texts, which are read from Resources.
            /// </summary>
            private const string NO_DIAGNOSIS_INFO = "No Diagnosis info";

            /// <summary>
            /// These are the block type codes compared against fbType below. An int with no member
            /// here is still a legal cast in C#; it matches no case and takes the default path.
            /// </summary>
            private enum FbType
            {
                Estop = 11, Mon = 12, And = 13, Or = 14, Decoupler = 15, Mode = 16, Twohand = 20,
                Edm = 21, Muting = 22, Rs = 23, Sr = 24, Tof = 25, Ton = 26, ConnectionShutdown = 27
            }

            public OnlineViewEL6900(SafetyProjectNode spn) : base(spn)
            {
            }

            /// <summary>
            /// Supplies the converter for group states, which is defined at the end of this file.
            /// </summary>
            protected override IGroupStateToTextConverter CreateGroupStateToTextConverter()
            {
                return new EL6900GroupStateToTextConverter();
            }

            /// <summary>
            /// Supplies the bit-image wrapper factory. UpdateOnlineView calls
            /// CreateFbOnlineDataWrapper on FbOnlineDataWrapperFactory for each block.
            /// </summary>
            protected override IFbOnlineDataWrapperFactory CreateFbOnlineDataWrapperFactory()
            {
                return new EL6900FbOnlineDataWrapperFactory();
            }

            protected override GroupPortOnlineViewValues GetGroupPortOnlineViewValues(GroupOnlineData groupOnlineData)
            {
                var retVal = new GroupPortOnlineViewValues();
                // BitArray numbers bits from the least significant bit of the first byte, so
                // inputs[0] is bit 0 of InputData[0]. Bits 0 to 2 of the group input byte are
                // RunStop, ErrAck and ModuleFault.
                var inputs = new BitArray(groupOnlineData.InputData);
                retVal[TwinSAFEGroupAliasPortType.RunStop] = inputs[0];
                retVal[TwinSAFEGroupAliasPortType.ErrAck] = inputs[1];
                retVal[TwinSAFEGroupAliasPortType.ModuleFault] = inputs[2];
                // Each of the eight output bits is one group status flag. For example, an output
                // byte of 0x41 has bits 0 and 6 set, so FbErr and FbRun are true and every other
                // flag is false.
                var outputs = new BitArray(groupOnlineData.OutputData);
                retVal[TwinSAFEGroupAliasPortType.FbErr] = outputs[0];
                retVal[TwinSAFEGroupAliasPortType.ComErr] = outputs[1];
                retVal[TwinSAFEGroupAliasPortType.OutErr] = outputs[2];
                retVal[TwinSAFEGroupAliasPortType.OtherErr] = outputs[3];
                retVal[TwinSAFEGroupAliasPortType.ComStartup] = outputs[4];
                retVal[TwinSAFEGroupAliasPortType.FbDeactive] = outputs[5];
                retVal[TwinSAFEGroupAliasPortType.FbRun] = outputs[6];
                retVal[TwinSAFEGroupAliasPortType.InRun] = outputs[7];
                return retVal;
            }

            protected override void UpdateFbStateOnlineData(FBOnlineData fbData, FunctionBlock fbIntern, out string state, out bool isInError, out bool isInRun, out bool isInSafe, out bool isInStart)
            {
                // The raw state is shown in hex however it is classed; for example, state 10 gives
                // "State: 0x0A". For each of states 1 to 6 and 8 to 17, exactly one of the four
                // flags is set. State 7, state 0 and any value above 17 leave all four flags
                // false. The fbIntern argument is not read.
                state = string.Format("State: 0x{0:X2}", fbData.State);
                // 1 run, 8 delay out, 9-17 the running sub-states of the blocks; 2 stop and 4
                // error; 3 safe; 5 reset and 6 start.
                isInRun = fbData.State == 1 || (fbData.State >= 8 && fbData.State <= 17);
                isInError = fbData.State == 2 || fbData.State == 4;
                isInSafe = fbData.State == 3;
                isInStart = fbData.State == 5 || fbData.State == 6;
            }

            /// <summary>
            /// Shows the group's state and the online values of its function block ports.
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, int groupIndex, OnlineDataInformation onlineDataInfo, List<FunctionBlockWrapper> fbsInOrder, ref int fbOffsetCounter)
            {
                // With no open diagram view there is nothing to draw, so this cycle's data is
                // dropped.
                if (diagram.ActiveDiagramView == null)
                    return;

                // When called from another thread, the whole call is repeated on the view's own
                // thread through Invoke, and this pass returns without touching the model.
                if (diagram.ActiveDiagramView.InvokeRequired)
                {
                    diagram.ActiveDiagramView.Invoke(new UpdateOnlineViewDelegate(UpdateOnlineView), new object[] { diagram, groupIndex, onlineDataInfo, fbsInOrder, fbOffsetCounter });
                    return;
                }

                try
                {
                    var sa = diagram.ModelElement as SafetyApplication;
                    ActivateSafetyApplicationOnlineValueState(sa, diagram);

                    // Values are written only while the application is in its online data view;
                    // otherwise the pass ends after the activation call above.
                    if (fbsInOrder != null && sa.IsInOnlineDataView)
                    {
                        // Undo is turned off without flushing the stack, so the cyclic value
                        // writes do not become undo steps and the user's undo history stays. The
                        // finally block below restores the previous setting even when the update
                        // throws.
                        var curState = sa.Store.UndoManager.UndoState;
                        sa.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                        try
                        {
                            // All state and port writes for one group go into one transaction,
                            // which is committed once, after the loop. If anything throws before
                            // the commit, the transaction is disposed without being committed.
                            using (var transaction = diagram.Store.TransactionManager.BeginTransaction("UpdateOnlineDataValues"))
                            {
                                UpdateGroupOnlineData(sa, groupIndex, onlineDataInfo);

                                foreach (var fbw in fbsInOrder)
                                {
                                    // fbOffsetCounter is the index of this group's first block in
                                    // FbDataSetList, and OrderOfExecution counts from 1. For
                                    // example, an offset of 5 and an order of 3 pick entry 7. A
                                    // data set of another kind becomes null through the as cast,
                                    // and the wrapper factory then rejects it with
                                    // ArgumentNullException.
                                    var fbOnlineData = onlineDataInfo.FbDataSetList[fbOffsetCounter + Convert.ToInt32(fbw.OrderOfExecution) - 1] as FBOnlineData;
                                    // The block of this diagram's store with the same execution order.
                                    var fb = sa.Store.ElementDirectory.FindElements<FunctionBlock>().FirstOrDefault(fBlock => fBlock.OrderOfExecution == fbw.OrderOfExecution) ?? fbw.FunctionBlock;

                                    UpdateFbStateOnlineData(fbOnlineData, fb);

                                    var fbOnlineDataWrapper = FbOnlineDataWrapperFactory.CreateFbOnlineDataWrapper(fbOnlineData, fb);
                                    // Input and output ports are handled the same way: each port
                                    // gets one byte from the block's image. A null result, which
                                    // means the ObjectIndex lies past the image, sets OnlineValue
                                    // to null instead of leaving the value from the last cycle.
                                    foreach (var port in fb.InPorts.Cast<FunctionBlockPort>().Concat(fb.OutPorts.Cast<FunctionBlockPort>()))
                                    {
                                        var val = fbOnlineDataWrapper.GetPortOnlineDataBytes(port);
                                        port.OnlineValue = val != null ? new OnlineValue(port, val, ((TwinSAFEFBPortDataType)port.PortDataType).IsAnalogValue()) : null;
                                    }
                                }

                                transaction.Commit();
                            }
                        }
                        finally
                        {
                            diagram.Store.UndoManager.UndoState = curState;
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// The EL6900 runs only its fixed function blocks (FbTypeConverter), so a user function
            /// block diagram has no online data.
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<SafetyFileNode, SafetyApplication> kvp)
            {
            }

            /// <summary>
            /// As above, for user function blocks of a library.
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> kvp)
            {
            }

            /// <summary>
            /// Uses the same state numbers as EL6900GroupStateToTextConverter.GetMessage, but
            /// returns the plain resource text without passing it through GetMessage. State 0, and
            /// any state above 7, gives the unknown text.
            /// </summary>
            public override string GetTSGroupStateInfo(int state)
            {
                switch (state)
                {
                    case 1: return Resources.TwinSAFEGroupState_1;
                    case 2: return Resources.TwinSAFEGroupState_2;
                    case 3: return Resources.TwinSAFEGroupState_3;
                    case 4: return Resources.TwinSAFEGroupState_4;
                    case 5: return Resources.TwinSAFEGroupState_5;
                    case 6: return Resources.TwinSAFEGroupState_6;
                    case 7: return Resources.TwinSAFEGroupState_7;
                    default: return Resources.TwinSAFEGroupState_Unknown;
                }
            }

            public override SafeConnectionOnlineViewToolWindow.ColorBrushs GetTSGroupStateColor(int state)
            {
                // Uses the same grouping as the converter's colours at the end of this file. The
                // one difference is unknown states: they get Invalid here, while the converter
                // gives them its ErrorInfo colours.
                switch (state)
                {
                    case 1:
                        return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                    case 2:
                    case 3:
                    case 5:
                    case 6:
                        return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                    case 4:
                    case 7:
                        return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                    default:
                        return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                }
            }

            /// <summary>
            /// States 1-8 mean the same for every block; 9-17 are the sub-states of the block type.
            /// </summary>
            public override string GetFunctionBlockStateInfo(int fbType, int state)
            {
                // The common states are checked first whatever the block type, so a type-specific
                // text is looked up only for states 7 and 9 and above. No block type lists state
                // 7, so it ends as undefined. For example, fbType 22 (Muting) with state 12 passes
                // this switch and returns FunctionBlockState_12_Muting.
                switch (state)
                {
                    case 1: return GetFbStateRunString();
                    case 2: return GetFbStateStoptring();
                    case 3: return GetFbStateSafeString();
                    case 4: return GetFbStateErrorString();
                    case 5: return GetFbStateResetString();
                    case 6: return GetFbStateStartString();
                    case 8: return GetFbStateDelayoutString();
                }

                // The cast does not fail for a code that has no FbType member; such a code matches
                // no case and reaches the undefined text at the end.
                switch ((FbType)fbType)
                {
                    case FbType.Mon:
                        return state == 9 ? Resources.FunctionBlockState_9_Mon : GetFbStateUndefinedString();
                    case FbType.Rs:
                        return state == 9 ? Resources.FunctionBlockState_9_Rs : GetFbStateUndefinedString();
                    case FbType.Sr:
                        return state == 9 ? Resources.FunctionBlockState_9_Sr : GetFbStateUndefinedString();
                    case FbType.Ton:
                        return state == 9 ? Resources.FunctionBlockState_9_Ton : GetFbStateUndefinedString();
                    case FbType.Twohand:
                        // An inner switch with no matching state breaks out to the undefined text
                        // at the end. Block types with no case here (Estop, And, Or, Decoupler,
                        // Mode and Tof) also end there.
                        switch (state)
                        {
                            case 11: return Resources.FunctionBlockState_11_Twohand;
                            case 12: return Resources.FunctionBlockState_12_Twohand;
                            case 13: return Resources.FunctionBlockState_13_Twohand;
                        }
                        break;
                    case FbType.Edm:
                        switch (state)
                        {
                            case 14: return Resources.FunctionBlockState_14_Edm;
                            case 15: return Resources.FunctionBlockState_15_Edm;
                        }
                        break;
                    case FbType.ConnectionShutdown:
                        switch (state)
                        {
                            case 10: return Resources.FunctionBlockState_10_ConnShutdown;
                            case 11: return Resources.FunctionBlockState_11_ConnShutdown;
                        }
                        break;
                    case FbType.Muting:
                        switch (state)
                        {
                            case 9: return Resources.FunctionBlockState_9_Muting;
                            case 10: return Resources.FunctionBlockState_10_Muting;
                            case 11: return Resources.FunctionBlockState_11_Muting;
                            case 12: return Resources.FunctionBlockState_12_Muting;
                            case 13: return Resources.FunctionBlockState_13_Muting;
                            case 14: return Resources.FunctionBlockState_14_Muting;
                            case 15: return Resources.FunctionBlockState_15_Muting;
                            case 16: return Resources.FunctionBlockState_16;
                            case 17: return Resources.FunctionBlockState_17;
                        }
                        break;
                }
                return GetFbStateUndefinedString();
            }

            public override SafeConnectionOnlineViewToolWindow.ColorBrushs GetFunctionBlockStateColor(int fbType, int state)
            {
                // The colour depends only on the state, never on fbType: 0 is Invalid, 1 is Ok, 4
                // is Error and every other state is Info. So stop (state 2) is shown as Info here,
                // although UpdateFbStateOnlineData counts it as an error.
                switch (state)
                {
                    case 0: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                    case 1: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                    case 4: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Error;
                    default: return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                }
            }

            public override string GetFunctionBlockDiagInfo(int fbType, int diagIntMasked)
            {
                Dictionary<int, string> diagInfo;
                // Only Estop, Mon, Mode, Twohand, Muting, Edm and ConnectionShutdown have a
                // diagnosis table. And, Or, Decoupler, Rs, Sr, Tof and Ton return
                // NO_DIAGNOSIS_INFO without any lookup.
                switch ((FbType)fbType)
                {
                    case FbType.Estop: diagInfo = GetSupportedFbEstopDiagInfo(); break;
                    case FbType.Mon: diagInfo = GetSupportedFbMonDiagInfo(); break;
                    case FbType.Mode: diagInfo = GetSupportedFbOpModeDiagInfo(); break;
                    case FbType.Twohand: diagInfo = GetSupportedFbTwohandDiagInfo(); break;
                    case FbType.Muting: diagInfo = GetSupportedFbMutingDiagInfo(); break;
                    case FbType.Edm: diagInfo = GetSupportedFbEdmDiagInfo(); break;
                    case FbType.ConnectionShutdown: diagInfo = GetSupportedFbConnectionShutdownDiagInfo(); break;
                    default: return NO_DIAGNOSIS_INFO;
                }
                string text;
                // The code is looked up exactly as passed in. A missing key and a null entry both
                // give NO_DIAGNOSIS_INFO.
                return diagInfo.TryGetValue(diagIntMasked, out text) && text != null ? text : NO_DIAGNOSIS_INFO;
            }

            /// <summary>
            /// FSoE diagnosis 1-15; any other code and connection mode gives NO_DIAGNOSIS_INFO,
            /// which targets with more connection modes take as "not handled here".
            /// </summary>
            public override string GetLowBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                // Both FSoE modes share one table. The range check keeps diag - 1 inside the 15
                // entries: diag 3 returns SafeConnectionDiagnosis_3, while diag 0 or 16 returns
                // the fallback.
                if ((connTypeMode != ConnectionTypeAndModeEnum.FSoE_master && connTypeMode != ConnectionTypeAndModeEnum.FSoE_slave) || diag < 1 || diag > 15)
                    return NO_DIAGNOSIS_INFO;
                return new[]
                {
                    Resources.SafeConnectionDiagnosis_1, Resources.SafeConnectionDiagnosis_2, Resources.SafeConnectionDiagnosis_3,
                    Resources.SafeConnectionDiagnosis_4, Resources.SafeConnectionDiagnosis_5, Resources.SafeConnectionDiagnosis_6,
                    Resources.SafeConnectionDiagnosis_7, Resources.SafeConnectionDiagnosis_8, Resources.SafeConnectionDiagnosis_9,
                    Resources.SafeConnectionDiagnosis_10, Resources.SafeConnectionDiagnosis_11, Resources.SafeConnectionDiagnosis_12,
                    Resources.SafeConnectionDiagnosis_13, Resources.SafeConnectionDiagnosis_14, Resources.SafeConnectionDiagnosis_15
                }[diag - 1];
            }

            private class EL6900FbOnlineDataWrapperFactory : IFbOnlineDataWrapperFactory
            {
                public IFbOnlineDataWrapper CreateFbOnlineDataWrapper(FBOnlineData fBOnlineData, FunctionBlock fb)
                {
                    // A null data set is rejected here, before any port is read. The fb argument
                    // is passed on unchecked.
                    if (fBOnlineData == null)
                        throw new ArgumentNullException("fBOnlineData");
                    return new EL6900FbOnlineDataWrapper(fBOnlineData, fb);
                }
            }

            /// <summary>
            /// Input and output data are bit images: the value of a port is the bit of its ObjectIndex.
            /// </summary>
            private class EL6900FbOnlineDataWrapper : IFbOnlineDataWrapper
            {
                public EL6900FbOnlineDataWrapper(FBOnlineData fbOnlineData, FunctionBlock fb)
                {
                    SourceOnlineData = fbOnlineData;
                    FunctionBlock = fb;
                }

                public FBOnlineData SourceOnlineData { get; private set; }

                public FunctionBlock FunctionBlock { get; private set; }

                public byte[] GetPortOnlineDataBytes(FunctionBlockPort port)
                {
                    // The port's class decides which image is read; a port that is neither an
                    // InPort nor an OutPort is an argument error.
                    byte[] image = port is InPort ? SourceOnlineData.InputData : port is OutPort ? SourceOnlineData.OutputData : null;
                    if (image == null)
                        throw new ArgumentException("'port' is neither an InPort nor an OutPort.", "port");
                    // A two-byte image gives a BitArray of 16 bits, counted from the least
                    // significant bit. For example, ObjectIndex 9 reads bit 1 of the second byte.
                    // An index past the image gives null, and UpdateOnlineView turns that into a
                    // null OnlineValue.
                    var bits = new BitArray(image);
                    if (port.ObjectIndex >= bits.Length)
                        return null;
                    // The result is always a single byte: 1 for a set bit and 0 for a clear one.
                    return new byte[] { (byte)(bits[port.ObjectIndex] ? 1 : 0) };
                }
            }
        }

        /// <summary>
        /// Group state texts and colours of the EL6900: 1 run, 4 and 7 error, 2, 3, 5, 6 info.
        /// </summary>
        protected class EL6900GroupStateToTextConverter : GroupStateToTextConverterBase
        {
            /// <summary>
            /// The bool passed to the base GetMessage is false only for state 1 (run). Every other
            /// state, including unknown ones, passes true.
            /// </summary>
            public override string GetMessage(int groupState)
            {
                switch (groupState)
                {
                    case 1: return GetMessage(Resources.TwinSAFEGroupState_1, false);
                    case 2: return GetMessage(Resources.TwinSAFEGroupState_2, true);
                    case 3: return GetMessage(Resources.TwinSAFEGroupState_3, true);
                    case 4: return GetMessage(Resources.TwinSAFEGroupState_4, true);
                    case 5: return GetMessage(Resources.TwinSAFEGroupState_5, true);
                    case 6: return GetMessage(Resources.TwinSAFEGroupState_6, true);
                    case 7: return GetMessage(Resources.TwinSAFEGroupState_7, true);
                    default: return GetMessage(Resources.TwinSAFEGroupState_Unknown, true);
                }
            }

            public override Color GetMessageBackColor(int groupState)
            {
                // Back colour and fore colour use the same grouping, so the text and background
                // for a state always come from the same class. Unknown states get the ErrorInfo
                // pair.
                switch (groupState)
                {
                    case 1: return RunBackColor;
                    case 4:
                    case 7: return ErrorBackColor;
                    case 2:
                    case 3:
                    case 5:
                    case 6: return InfoBackColor;
                    default: return ErrorInfoBackColor;
                }
            }

            public override Color GetMessageForeColor(int groupState)
            {
                switch (groupState)
                {
                    case 1: return RunForeColor;
                    case 4:
                    case 7: return ErrorForeColor;
                    case 2:
                    case 3:
                    case 5:
                    case 6: return InfoForeColor;
                    default: return ErrorInfoForeColor;
                }
            }
        }
    }
}
