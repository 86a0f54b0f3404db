/*
 * Checks a load-sensing function block on the EL6910 target and reports every problem it finds,
 * not just the first. VerifyFbLoadSensing checks the block's input ports with VarId above 1 for
 * connections, then walks the envelope table in LoadSensingTableRows. The walk finds how many
 * leading rows hold ascending X values. Those rows are then range-checked against the port data
 * types, and their Y bands are checked for order. Each failure is passed to AddFunctionBlockError
 * against the block or a port, and the shared result becomes Invalid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {
            /// <summary>
            /// This method verifies the Load sensing FB.
            /// </summary>
            /// <param name="verificationLevel">the verification level</param>
            /// <param name="fbw">the load sensing fb wrapper</param>
            /// <returns>The verification result</returns>
            protected virtual VerificationResult VerifyFbLoadSensing(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Starts as Valid and is only ever set to Invalid, so any single failed check
                // makes the whole result Invalid while later checks still run and report their own
                // errors.
                VerificationResult verificationResult = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                int count = 0;
                string messageString = string.Empty;
                FBLoadSensing fbLS = fb as FBLoadSensing;
                // Only ports with VarId above 1 are counted, so ports with VarId 0 or 1 are left
                // out of the connection rule; a port without the FunctionBlockPort type would fail
                // in this filter.
                foreach (InPort ip in fb.InPorts.Where((ip) => { return (ip as FunctionBlockPort).VarId > 1; }))
                {
                    if (IsPortConnected(ip))
                    {
                        count++;
                    }
                }

                // One error for the block as a whole when fewer than two of the counted ports are
                // connected; for example, one connected port gives count 1 and triggers it.
                if (count < 2)
                {
                    
                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_BothInPortHaveToBeConnected, fb.InstanceName);
                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                    verificationResult = VerificationResult.Invalid;
                }

                // Checks the same VarId rule a second time over the pairs from GetMetaInPorts, so
                // each unconnected port also gets its own error. That error is attached to the
                // SafetyFileNode paired with the port, not the one passed in.
                foreach (KeyValuePair<InPort, SafetyFileNode> itemIp in GetMetaInPorts(fbw).Where((i) => { return (i.Key as FunctionBlockPort).VarId > 1; }))
                {
                    InPort ip = itemIp.Key;
                    SafetyFileNode safetyFileNodeIn = itemIp.Value;
                    if (!IsPortConnected(ip))
                    {
                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_NotConnected, ip.PortName, ip.FbBase.InstanceName);
                        AddFunctionBlockError(messageString, safetyFileNodeIn, fbw, ip);
                        verificationResult = VerificationResult.Invalid;
                    }
                }


                // Counts the leading table rows whose X values rise strictly. It starts at 1
                // because the first row sets the baseline and counts as the first point.
                uint validXvalues = 1;
                // An empty envelope table gets the same message as a table with too few ascending
                // X values, and all later table checks are skipped.
                if (fbLS.LoadSensingTableRows.Count == 0)
                {
                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustSetCorrectlyInEnvelopeTable, fb.InstanceName);
                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                    verificationResult = VerificationResult.Invalid;
                }
                else
                { 
                    // Holds the X of the last row that was accepted. Each following row is
                    // compared with it, and it moves forward only after a row passes.
                    long LastXvalue = fbLS.LoadSensingTableRows.First().X;
                    // Walks the rows after the first in their stored order. A strictly larger X
                    // extends the valid run. A smaller or equal non-zero X is an ordering error
                    // and stops the walk. A smaller or equal zero X ends the run quietly, so
                    // trailing zero rows act as unused entries. With X = 10, 20, 30, 0, 0 the
                    // count reaches 3 and stops at the first 0.
                    foreach (var item in fbLS.LoadSensingTableRows.Where((t) => { return t.Index > 1; }))
                    {
                        if (item.X > LastXvalue)
                        {
                            validXvalues++;
                        }
                        else if (item.X <= LastXvalue && item.X != 0)
                        {
                            // Only the first out-of-order row is reported, because the break right
                            // after it ends the walk. With X = 10, 5 the count stays at 1, so the
                            // check below also adds the too-few-points error.
                            messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustBeWrittenAscending, fb.InstanceName);
                            AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                            verificationResult = VerificationResult.Invalid;
                            break;
                        }
                        else if (item.X <= LastXvalue && item.X == 0)
                            break;

                        // Only reached when X was larger, since every other branch leaves the
                        // loop.
                        LastXvalue = item.X;
                    }
                    // At least three ascending X points are needed. For example, X = 10, 20, 0
                    // yields 2 and is rejected even though nothing was out of order.
                    if (validXvalues < 3)
                    {
                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustSetCorrectlyInEnvelopeTable, fb.InstanceName);
                        AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                        verificationResult = VerificationResult.Invalid;
                    }
                    // The X values are checked against the first input port whose data type is
                    // analog. Its name is used in the message for that check.
                    var analogIp =  fbLS.InPorts.FirstOrDefault((ip) => ip.PortDataType.IsAnalogValue());
                    string name = analogIp.Name;
                    var portDataType = analogIp.PortDataType;
                    // Only rows inside the valid run take part in the range checks. With
                    // validXvalues 3, rows with Index 1, 2 and 3 get their X checked.
                    foreach (var item in fbLS.LoadSensingTableRows.Where((t) => { return t.Index <= validXvalues; }))
                    {
                        // Each X must fit the value range of the analog port's type; for instance,
                        // with INT an X of 40000 is above Int16.MaxValue and is reported. Types
                        // other than the four listed skip this check.
                        switch ((TwinSAFEFBPortDataType)portDataType)
                        {
                            case TwinSAFEFBPortDataType.INT:
                                if (item.X < Int16.MinValue || item.X > Int16.MaxValue)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType, fb.InstanceName, name);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                                break;
                            case TwinSAFEFBPortDataType.DINT:
                                if (item.X < Int32.MinValue || item.X > Int32.MaxValue)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType, fb.InstanceName, name);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                                break;
                            case TwinSAFEFBPortDataType.UINT:
                                if (item.X < UInt16.MinValue || item.X > UInt16.MaxValue)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType, fb.InstanceName, name);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                                break;
                            case TwinSAFEFBPortDataType.UDINT:
                                if (item.X < UInt32.MinValue || item.X > UInt32.MaxValue)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType, fb.InstanceName, name);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                                break;
                            default:
                                break;
                        }
                        // The Y values are checked against the type of the block's last input port
                        // rather than the analog port used for X; the type is read again for each
                        // row.
                        var portDataTypeLastIn = (TwinSAFEFBPortDataType)(fbLS.InPorts.Last() as FunctionBlockPort).PortDataType;
                        // The strict less-than leaves the last row of the valid run out of the Y
                        // checks. With validXvalues 3, only rows 1 and 2 have their Y1, Y2, WY1
                        // and WY2 checked.
                        if (item.Index < validXvalues)
                        {
                            switch (portDataTypeLastIn)
                            {
                                // All four Y values of a row must fit the range of the last port's
                                // type. One value out of range gives one message for that row, not
                                // one per value.
                                case TwinSAFEFBPortDataType.INT:
                                    if (item.Y1 < Int16.MinValue || item.Y1 > Int16.MaxValue || item.Y2 < Int16.MinValue || item.Y2 > Int16.MaxValue ||
                                        item.WY1 < Int16.MinValue || item.WY1 > Int16.MaxValue || item.WY2 < Int16.MinValue || item.WY2 > Int16.MaxValue)
                                    {
                                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType, fb.InstanceName, fbLS.InPorts.Last().Name);
                                        AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                        verificationResult = VerificationResult.Invalid;
                                    }
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    if (item.Y1 < Int32.MinValue || item.Y1 > Int32.MaxValue || item.Y2 < Int32.MinValue || item.Y2 > Int32.MaxValue ||
                                        item.WY1 < Int32.MinValue || item.WY1 > Int32.MaxValue || item.WY2 < Int32.MinValue || item.WY2 > Int32.MaxValue)
                                    {
                                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType, fb.InstanceName, fbLS.InPorts.Last().Name);
                                        AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                        verificationResult = VerificationResult.Invalid;
                                    }
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    if (item.Y1 < UInt16.MinValue || item.Y1 > UInt16.MaxValue || item.Y2 < UInt16.MinValue || item.Y2 > UInt16.MaxValue ||
                                        item.WY1 < UInt16.MinValue || item.WY1 > UInt16.MaxValue || item.WY2 < UInt16.MinValue || item.WY2 > UInt16.MaxValue)
                                    {
                                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType, fb.InstanceName, fbLS.InPorts.Last().Name);
                                        AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                        verificationResult = VerificationResult.Invalid;
                                    }
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    if (item.Y1 < UInt32.MinValue || item.Y1 > UInt32.MaxValue || item.Y2 < UInt32.MinValue || item.Y2 > UInt32.MaxValue ||
                                        item.WY1 < UInt32.MinValue || item.WY1 > UInt32.MaxValue || item.WY2 < UInt32.MinValue || item.WY2 > UInt32.MaxValue)
                                    {
                                        messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType, fb.InstanceName, fbLS.InPorts.Last().Name);
                                        AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                        verificationResult = VerificationResult.Invalid;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // Outside selects which of two band layouts the row must follow, and
                            // each layout has its own message.
                            if (fbLS.Outside == true)
                            {
                                // For the outside layout, the order must be strictly WY1 < Y1 < Y2
                                // < WY2. For example, 10, 20, 30, 40 passes, while WY1 = Y1 = 20
                                // fails.
                                if (item.WY1 >= item.Y1 || item.Y1 >= item.Y2 || item.Y2 >= item.WY2)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderWY1Y1Y2WY2, fb.InstanceName);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                            }
                            else
                            {
                                // For the other layout, Y1 <= WY1 < WY2 <= Y2 is required, so the
                                // outer bounds may equal the inner ones. For example, Y1 = WY1 =
                                // 10 with WY2 = Y2 = 20 passes, while WY1 = WY2 fails.
                                if (item.Y1 > item.WY1 || item.WY1 >= item.WY2 || item.WY2 > item.Y2)
                                {
                                    messageString = string.Format(Resources.ErrorLists.TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderY1WY1WY2Y2, fb.InstanceName);
                                    AddFunctionBlockError(messageString, safetyFileNode, fbw, fb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                            }
                        }
                    }
                }

                // Invalid when any check above added an error, otherwise still Valid; callers find
                // the details through the errors that were added.
                return verificationResult;
            }

        }
       
    }
}
