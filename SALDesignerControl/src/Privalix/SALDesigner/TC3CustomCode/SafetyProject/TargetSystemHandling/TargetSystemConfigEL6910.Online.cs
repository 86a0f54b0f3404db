/*
 * Copies live data read from an EL6910 safety PLC onto the model elements behind a safety
 * application diagram, so that function blocks, ports, user FBs and alias device I/O show their
 * online values. Each of the three UpdateOnlineView overloads covers one case: a group's function
 * block list, a user FB reached through a safety file node, and a user FB library entry. Each
 * overload first moves onto the view's UI thread through Invoke and then activates the online
 * value state. Only while the application is in online data view does it write values, inside one
 * store transaction with undo disabled, and it restores the previous undo state afterwards. Any
 * exception is discarded, so that update cycle is simply not committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910
    {
        protected partial class OnlineViewEL6910 : OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Updates the online value state of all FBs / ports and the online input and output values
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, int groupIndex, OnlineDataInformation onlineDataInfo, List<FunctionBlockWrapper> fbsInOrder, ref int fbOffsetCounter)
            {
                // Without an active view nothing is shown, so the model is left untouched.
                if (diagram.ActiveDiagramView == null)
                    return;

                // Invoke runs this same method synchronously on the view's thread, and the return
                // keeps the body from also running on the calling thread.
                if (diagram.ActiveDiagramView.InvokeRequired)
                {
                    diagram.ActiveDiagramView.Invoke(new UpdateOnlineViewDelegate(UpdateOnlineView), new object[] { diagram, groupIndex, onlineDataInfo, fbsInOrder, fbOffsetCounter });


                    return;
                }

                try
                {
                    var sa = diagram.ModelElement as SafetyApplication;
                    ActivateSafetyApplicationOnlineValueState(sa, diagram);

                    // A null function block list skips the whole model update, and so does an
                    // application that is not in online data view.
                    if (fbsInOrder != null && sa.IsInOnlineDataView)
                    {
                        // Writing cyclic online values must not fill the undo history, so undo is
                        // disabled without flushing the existing stack; the finally block puts the
                        // saved state back even when the transaction throws.
                        var curState = sa.Store.UndoManager.UndoState;
                        sa.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                        try
                        {
                            // All value writes for one update go into a single transaction, and
                            // only the Commit at the end applies them.
                            using (var transaction = diagram.Store.TransactionManager.BeginTransaction("UpdateOnlineDataValues"))
                            {
                                UpdateGroupOnlineData(sa, groupIndex, onlineDataInfo);

                                foreach (var fbw in fbsInOrder)
                                {
                                    // Orders of execution start at 1 and are offset by the group's
                                    // first data set. With fbOffsetCounter 10 and order 3 the
                                    // index is 10 + 3 - 1 = 12. An index outside the list throws,
                                    // and the outer catch then ends the whole update.
                                    var fbOnlineData = onlineDataInfo.FbDataSetList[fbOffsetCounter + Convert.ToInt32(fbw.OrderOfExecution) - 1] as FBOnlineData;
                                    // The block is looked up in the store by order of execution
                                    // rather than taken from the wrapper, so the values land on
                                    // the element the diagram shows.
                                    var fb = sa.Store.ElementDirectory.FindElements<FunctionBlock>().FirstOrDefault(fBlock => fBlock.OrderOfExecution == fbw.OrderOfExecution);

                                    UserFunctionBlock ufb = null;
                                    // No store block with that order means the block lives inside
                                    // a user FB. The wrapper's own block is used for decoding, and
                                    // the user FB instance in the store is found by the user FB's
                                    // order of execution.
                                    if (fb == null)
                                    {
                                        fb = fbw.FunctionBlock;
                                        ufb = sa.Store.ElementDirectory.FindElements<UserFunctionBlock>().FirstOrDefault(fBlock => fBlock.OrderOfExecution == fbw.UserFunctionBlock.OrderOfExecution);
                                    }

                                    // A plain block gets its state from its own data set, while a
                                    // user FB's state is derived from the complete online data and
                                    // block list.
                                    if (ufb == null)
                                        UpdateFbStateOnlineData(fbOnlineData, fb);
                                    else
                                        UpdateUfbStateOnlineData(ufb, onlineDataInfo, fbsInOrder);

                                    // The wrapper decodes the raw data set into a byte slice for
                                    // each port of fb.
                                    var fbOnlineDataWrapper = FbOnlineDataWrapperFactory.CreateFbOnlineDataWrapper(fbOnlineData, fb);

                                    // Inputs are handled first, then outputs, each with the bytes
                                    // decoded for that inner port.
                                    foreach (var port in (fb.InPorts.Cast<FunctionBlockPort>()).Concat(fb.OutPorts.Cast<FunctionBlockPort>()))
                                    {
                                        var val = fbOnlineDataWrapper.GetPortOnlineDataBytes(port);
                                        var pin = port;
                                        List<FunctionBlockPort> ports = new List<FunctionBlockPort>();

                                        // For a user FB the value of an inner port is shown on the
                                        // matching boundary port of the user FB element, matched
                                        // by Id. Inner ports that do not connect to a boundary
                                        // port are skipped.
                                        if (ufb != null)
                                        {
                                            if (pin is InPort)
                                            {
                                                var uport = fbw.InPort(pin as InPort);
                                                if (!(uport is MetaInPort))
                                                    continue;
                                                else
                                                    uport = ufb.InPorts.FirstOrDefault(j => j.Id == uport.Id);
                                                if (uport != null)
                                                    ports.Add(uport);
                                            }
                                            else if (pin is OutPort)
                                            {
                                                // One inner output can feed several boundary
                                                // outputs. It is used only when every target is a
                                                // MetaOutPort, and each one found by Id gets the
                                                // same value; an empty list passes the All check but
                                                // adds nothing.
                                                var outports = fbw.OutPorts(pin as OutPort);
                                                if (outports.All(i => i is MetaOutPort))
                                                    foreach (MetaOutPort mo in outports)
                                                    {
                                                        var uport = ufb.OutPorts.FirstOrDefault(j => j.Id == mo.Id);
                                                        {
                                                            if (uport != null)
                                                                ports.Add(uport);
                                                        }
                                                    }
                                                else
                                                    continue;
                                            }
                                        }
                                        else
                                            ports.Add(pin);

                                        // Null bytes clear the displayed value. The analog flag
                                        // comes from the inner port's data type, not from the
                                        // target port.
                                        foreach (var variable in ports)
                                            variable.OnlineValue = val != null ? new OnlineValue(variable, val, port.PortDataType.IsAnalogValue()) : null;
                                    }
                                    //update Parameter ports for UFBs
                                    UpdateFbParameterPortOnlineData(ufb, fb, fbw);
                                }

                                // Alias device channels are refreshed for every usage in the
                                // store, regardless of which group was passed in.
                                foreach (var device in sa.Store.ElementDirectory.FindElements<AliasDeviceIoUsage>())
                                {
                                    byte[] data = null;
                                    // With channelId 1 the XAE channel index is 0.
                                    int channel = device.channelId - 1;      //alias device handling counts all channels of all devices incl. those without iolist; xae counts only channels with iolist!
                                    // An assignment reads from the device and is looked up as
                                    // input data; any other usage is looked up as output data.
                                    IoDirection dir = device.IsAssignment ? IoDirection.In : IoDirection.Out;
                                    // A value is set only when online data exists for that device,
                                    // channel and direction; otherwise the previous value stays.
                                    if (onlineDataInfo.GetAliasDeviceIoOnlineValue(device.sdsId, channel, dir, out data))
                                        device.SetOnlineValueValue(new OnlineValue(device, data, ((TwinSAFEFBPortDataType)device.DataType).IsAnalogValue()));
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
            /// Updates the online value state of all FBs / ports and the online input and output values
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<SafetyFileNode, SafetyApplication> kvp)
            {
                // Without an active view nothing is shown, so the model is left untouched.
                if (diagram.ActiveDiagramView == null)
                    return;
                if (diagram.ActiveDiagramView.InvokeRequired)
                {
                    // Invoke runs this same method synchronously on the view's thread, and the
                    // return keeps the body from also running on the calling thread.
                    diagram.ActiveDiagramView.Invoke(new UpdateOnlineViewUFbDelegate(UpdateOnlineView), new object[] { diagram, onlineDataInfo, kvp });

                    return;
                }

                try
                {
                    var sa = diagram.ModelElement as SafetyApplication;

                    UserFbHierarchy ufbHierarchy = null;
                    // Resolves the user FB hierarchy for the file node; a null result means there
                    // is nothing in the PLC program to show.
                    GetFunctionBlockWrapperFromUfbPath(kvp.Key, diagram, out ufbHierarchy);

                    //user function blck not exisiting in plc program because not implemented
                    if (ufbHierarchy == null)
                        return;

                    ActivateSafetyApplicationOnlineValueState(sa, diagram);

                    // Values are written only while the application is in online data view.
                    if (sa.IsInOnlineDataView)
                    {
                        var curState = sa.Store.UndoManager.UndoState;
                        // Undo is disabled without flushing while values are written, and the
                        // finally block restores the saved state.
                        sa.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;

                        try
                        {
                            using (var transaction = diagram.Store.TransactionManager.BeginTransaction("UpdateOnlineDataValues"))
                            {
                                // The group index is the position of the group application whose
                                // GroupOrderId matches the hierarchy's group. If none matches,
                                // IndexOf receives null and returns -1.
                                var groupAppl = mAllGroupSafetyApplications.FirstOrDefault(i => i.GroupOrderId == ufbHierarchy.GroupAppl.GroupOrderId);
                                int groupidx = mAllGroupSafetyApplications.IndexOf(groupAppl);
                                UpdateGroupOnlineData(sa, groupidx, onlineDataInfo);

                                // The last argument is false here, while the library overload
                                // passes true.
                                UpdateFbOnlineData(ufbHierarchy, onlineDataInfo, sa, false);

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
            /// Updates the online value state of all FBs / ports and the online input and output values
            /// </summary>
            protected override void UpdateOnlineView(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<string, Tuple<UserFbLibrary, SafetyApplication>> kvp)
            {
                if (diagram.ActiveDiagramView == null)
                    return;

                if (diagram.ActiveDiagramView != null && diagram.ActiveDiagramView.InvokeRequired)
                {
                    // Invoke runs this same method synchronously on the view's thread, and the
                    // return keeps the body from also running on the calling thread.
                    diagram.ActiveDiagramView.Invoke(new UpdateOnlineViewUFbLibraryDelegate(UpdateOnlineView), new object[] { diagram, onlineDataInfo, kvp });

                    return;
                }

                try
                {
                    var sa = diagram.ModelElement as SafetyApplication;

                    UserFbHierarchy ufbHierarchy = null;
                    // Only the library and application pair in kvp.Value is used to resolve the
                    // hierarchy; the string key plays no part here.
                    GetFunctionBlockWrapperFromUfbPath(kvp.Value, diagram, out ufbHierarchy);

                    //user function blck not exisiting in plc program because not implemented
                    if (ufbHierarchy == null)
                        return;

                    ActivateSafetyApplicationOnlineValueState(sa, diagram);

                    // As in the other overloads, undo is disabled without flushing and one
                    // transaction holds the group and block updates.
                    if (sa.IsInOnlineDataView)
                    {
                        var curState = sa.Store.UndoManager.UndoState;
                        sa.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;

                        try
                        {
                            using (var transaction = diagram.Store.TransactionManager.BeginTransaction("UpdateOnlineDataValues"))
                            {
                                // The group index is the position of the group application whose
                                // GroupOrderId matches the hierarchy's group; with no match it is
                                // -1.
                                var groupAppl = mAllGroupSafetyApplications.FirstOrDefault(i => i.GroupOrderId == ufbHierarchy.GroupAppl.GroupOrderId);
                                var groupIndex = mAllGroupSafetyApplications.IndexOf(groupAppl);
                                UpdateGroupOnlineData(sa, groupIndex, onlineDataInfo);

                                // Passing true marks this as the library case, in contrast to
                                // false in the file node overload.
                                UpdateFbOnlineData(ufbHierarchy, onlineDataInfo, sa, true);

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
        }
    }
}
