/*
 * Checks an FBCamMonitor function block's wiring and parameter values and combines every outcome
 * into one VerificationResult. VerifyFbCamMonitor first looks up the block's named ports. It then
 * enforces required and forbidden connections, which depend on pendulum and excentric mode, and
 * requires analog ports to share the Position port's data type. After that it range-checks the
 * parameters behind unconnected limit inputs, the timing properties and Max Position. Finally it
 * checks that the limit values keep a fixed order with jitter margins. Each failure is recorded
 * through AddFunctionBlockError, and the results stored by the range checks decide which ordering
 * checks may run, so the range checks must come first.
 */
using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target System Config sepcific settings for EL6910
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Specialized Verifiction process for the TargetSystemConfigEL6910
        /// </summary>
        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {
            /// <summary>
            /// Verification of FBCamMonitor
            /// </summary>
            /// <param name="verficationLevel">General verification level</param>
            /// <param name="fbw">Function block to verify</param>
            /// <param name="safetyFileNode">Project Node of function block</param>
            /// <returns>VerificationResult for FBCamMonitor</returns>
            protected virtual VerificationResult VerifyFbCamMonitor(VerificationLevel verficationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // The result starts Valid. A failed rule sets it to Invalid directly, and helper
                // results are merged in with &=. No check returns early, so all rules run and
                // report their errors in one pass.
                VerificationResult verificationResult = VerificationResult.Valid;

                FunctionBlock camMonitorFb = fbw.FunctionBlock;
                // The method expects the wrapper to hold an FBCamMonitor. With any other block,
                // the as-cast yields null and the first port lookup below throws a
                // NullReferenceException.
                FBCamMonitor camMonitorFbSpecific = camMonitorFb as FBCamMonitor;
                // This flag starts true and is cleared by any analog port whose data type differs
                // from Position's. It later decides which range applies to Max Position and
                // whether that result is merged into the overall result.
                bool isAllAnalogPortsHasSameDataType = true;
                // One message variable is reused by every error report. Each report formats it
                // fresh, so no earlier text carries over.
                string errorMessage = string.Empty;

                // First throws InvalidOperationException when no in-port has the given PortName.
                // The block must therefore expose all fourteen input ports looked up here, even
                // those a mode requires to stay unconnected.
                InPort settingModeIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "SettingMode");
                InPort positionIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "Position");
                InPort resetIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "Reset");
                InPort pressStartedIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "PressStarted");
                InPort backwardsMoveIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "BackwardsMove");
                InPort overrunCamIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "OverrunCam");
                InPort upwardCamIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "UpwardCam");
                InPort overrunMaxIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "OverrunMax");
                InPort tdc1_lowerLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "TDC1_LowerLimit");
                InPort tdc1_upperLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "TDC1_UpperLimit");
                InPort tdc2_lowerLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "TDC2_LowerLimit");
                InPort tdc2_upperLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "TDC2_UpperLimit");
                InPort bdc_lowerLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "BDC_LowerLimit");
                InPort bdc_upperLimitIp = camMonitorFbSpecific.InPorts.First(ip => ip.PortName == "BDC_UpperLimit");

                // Out-ports are matched by Name rather than PortName, and FirstOrDefault yields
                // null when a port is absent. Only overrunStopOp is null-checked before use, at
                // the PressStarted rule.
                OutPort overrunTdcOp = camMonitorFbSpecific.OutPorts.FirstOrDefault(op => op.Name == "OverrunTDC");
                OutPort overrunStopOp = camMonitorFbSpecific.OutPorts.FirstOrDefault(op => op.Name == "OverrunStop");

                // Position must always be connected, and the error is attached to the port itself.
                // The meta-port check after it is merged in whether or not this check passed.
                if (!mTscEL6910.Verifier.IsPortConnected(positionIp))
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeConnected, positionIp.PortName, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, positionIp);
                    verificationResult = VerificationResult.Invalid;
                }
                verificationResult &= VerifyMetaPortConnected(positionIp, fbw);

                // Reset follows the same rule as Position: it must be connected, and its meta-port
                // result is merged in either way.
                if (!mTscEL6910.Verifier.IsPortConnected(resetIp))
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeConnected, resetIp.PortName, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, resetIp);
                    verificationResult = VerificationResult.Invalid;
                }
                verificationResult &= VerifyMetaPortConnected(resetIp, fbw);

                #region PendulumModeChecks

                // In pendulum mode, OverrunTDC, BackwardsMove, OverrunCam, UpwardCam and
                // OverrunMax must all be unconnected. Each connected one gets its own error
                // attached to that port.
                if (camMonitorFbSpecific.PendulumMode)
                {
                    if (mTscEL6910.Verifier.IsPortConnected(overrunTdcOp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_OutPortHasToBeDisconnectedInPendulumMode, overrunTdcOp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, overrunTdcOp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (mTscEL6910.Verifier.IsPortConnected(backwardsMoveIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode, backwardsMoveIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, backwardsMoveIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (mTscEL6910.Verifier.IsPortConnected(overrunCamIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode, overrunCamIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, overrunCamIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (mTscEL6910.Verifier.IsPortConnected(upwardCamIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode, upwardCamIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, upwardCamIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (mTscEL6910.Verifier.IsPortConnected(overrunMaxIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode, overrunMaxIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, overrunMaxIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    // In pendulum mode, a connected SettingMode input forbids connecting any of
                    // the six TDC1, TDC2 and BDC limit inputs. The || chain stops at the first
                    // connected port, and one error is raised against the whole block rather than
                    // a port.
                    if (mTscEL6910.Verifier.IsPortConnected(settingModeIp, fbw))
                    {
                        if (mTscEL6910.Verifier.IsPortConnected(tdc1_lowerLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(tdc1_upperLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(tdc2_lowerLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(tdc2_upperLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(bdc_lowerLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(bdc_upperLimitIp, fbw)
                            )
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsPendulumMode, settingModeIp.PortName, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }
                    }
                }

                #endregion

                #region ExcentricModeChecks

                // The excentric-mode rules are evaluated independently of the pendulum block, so
                // when both flags are set both rule sets apply. Here both TDC2 limit inputs must
                // be unconnected.
                if (camMonitorFbSpecific.ExcentricMode)
                {
                    if (mTscEL6910.Verifier.IsPortConnected(tdc2_lowerLimitIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInExcentricMode, tdc2_lowerLimitIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, tdc2_lowerLimitIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (mTscEL6910.Verifier.IsPortConnected(tdc2_upperLimitIp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInExcentricMode, tdc2_upperLimitIp.PortName, camMonitorFb.InstanceName);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, tdc2_upperLimitIp);
                        verificationResult = VerificationResult.Invalid;
                    }
                    // In excentric mode, a connected SettingMode input forbids the TDC1 and BDC
                    // limit inputs and also OverrunMax. TDC2 is not listed because the checks just
                    // above already forbid it in this mode.
                    if (mTscEL6910.Verifier.IsPortConnected(settingModeIp, fbw))
                    {
                        if (mTscEL6910.Verifier.IsPortConnected(tdc1_lowerLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(tdc1_upperLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(bdc_lowerLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(bdc_upperLimitIp, fbw)
                            || mTscEL6910.Verifier.IsPortConnected(overrunMaxIp, fbw)
                            )
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsExcentricMode, settingModeIp.PortName, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }
                    }
                }

                #endregion

                // When PressStarted is unconnected, OverrunStop must not be connected either; a
                // missing OverrunStop port passes. The meta-port check for PressStarted is
                // evaluated only inside this unconnected branch.
                if (!mTscEL6910.Verifier.IsPortConnected(pressStartedIp, fbw))
                {
                    if (overrunStopOp != null && mTscEL6910.Verifier.IsPortConnected(overrunStopOp, fbw))
                    {
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToConnectedIfOutPortConnected, pressStartedIp.PortName, camMonitorFb.InstanceName, overrunStopOp.Name);
                        AddFunctionBlockError(errorMessage, safetyFileNode, fbw, pressStartedIp);
                        verificationResult = VerificationResult.Invalid;
                    }

                    verificationResult &= VerifyMetaPortConnected(pressStartedIp, fbw);
                }

                #region AllAnalogueValuesOfTypeSameDataType

                // Every analog in-port is compared to Position's data type, whether connected or
                // not. Position is in this set and trivially matches itself.
                foreach (InPort analogueInPort in camMonitorFbSpecific.InPorts.Where(ip => ip.PortDataType.IsAnalogValue()))
                {
                    // Ports that a mode requires to be unconnected are left out of the type
                    // comparison: OverrunMax in pendulum mode, and both TDC2 limits in excentric
                    // mode.
                    if (camMonitorFbSpecific.PendulumMode && analogueInPort.PortName == "OverrunMax")
                        continue;

                    if (camMonitorFbSpecific.ExcentricMode && (analogueInPort.PortName == "TDC2_LowerLimit" || analogueInPort.PortName == "TDC2_UpperLimit"))
                        continue;

                    // AND-ing with true leaves the flag unchanged and AND-ing with false clears
                    // it. Once any port differs, the flag stays false for the rest of both loops.
                    if (analogueInPort.PortDataType == positionIp.PortDataType)
                    {
                        //All AnalogueValues have same data type
                        isAllAnalogPortsHasSameDataType &= true;
                    }
                    else
                    {
                        //Analogue InPort has different data type than position
                        isAllAnalogPortsHasSameDataType &= false;
                    }
                }

                // Analog out-ports count toward the common-type rule only when they are connected.
                // An unconnected analog out-port of another type is ignored.
                foreach (OutPort analogueOutPort in camMonitorFbSpecific.OutPorts.Where(op => op.PortDataType.IsAnalogValue() && mTscEL6910.Verifier.IsPortConnected(op, fbw)))
                {
                    if (analogueOutPort.PortDataType == positionIp.PortDataType)
                    {
                        //All AnalogueValues have same data type
                        isAllAnalogPortsHasSameDataType &= true;
                    }
                    else
                    {
                        //Analogue OutPort has different data type than position
                        isAllAnalogPortsHasSameDataType &= false;
                    }
                }

                // However many ports differ in type, only one error is raised, and it names the
                // block rather than the offending ports.
                if (!isAllAnalogPortsHasSameDataType)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllAnalogPortHaveSameDataType, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                #endregion

                #region VerifyValuesOfAnalogueInPorts

                // Each limit input has a parameter variable and a result variable. The parameter
                // stays null unless its in-port is unconnected and handled by the switch below.
                // The result stays Valid unless that port's range check fails. The ordering checks
                // later require both a non-null parameter and a Valid result.
                var tdc1UpperParameter = default(ParameterPort);
                var tdc1UpperParameterResult = VerificationResult.Valid;

                var tdc2UpperParameter = default(ParameterPort);
                var tdc2UpperParameterResult = VerificationResult.Valid;

                var tdc2LowerParameter = default(ParameterPort);
                var tdc2LowerParameterResult = VerificationResult.Valid;

                var tdc1LowerParameter = default(ParameterPort);
                var tdc1LowerParameterResult = VerificationResult.Valid;

                var bdcLowerParameter = default(ParameterPort);
                var bdcLowerParameterResult = VerificationResult.Valid;

                var bdcUpperParameter = default(ParameterPort);
                var bdcUpperParameterResult = VerificationResult.Valid;

                var overrunMaxParameter = default(ParameterPort);
                var overrunMaxParameterResult = VerificationResult.Valid;

                // Only unconnected in-ports have their matching ParameterPort captured and
                // range-checked. A connected limit input leaves its parameter null, so every
                // ordering check involving it is skipped.
                foreach (InPort inport in camMonitorFbSpecific.InPorts)
                {
                    if (!mTscEL6910.Verifier.IsPortConnected(inport, fbw))
                    {
                        // Only UINT and UDINT trigger a range check. For any other data type the
                        // parameter is still captured and its result stays Valid, so the ordering
                        // checks below still parse its Timing.
                        TwinSAFEFBPortDataType inportDataType = (TwinSAFEFBPortDataType)inport.PortDataType;
                        switch (inport.Name)
                        {
                            case "TDC1_UpperLimit":
                                // The parameter is looked up by the in-port's Name, and First
                                // throws InvalidOperationException if the block has no parameter
                                // port of that name.
                                tdc1UpperParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                // The excentric and non-excentric calls for TDC1_UpperLimit differ
                                // only in the third boolean argument; the range comes from the
                                // port's data type in both.
                                if (camMonitorFbSpecific.ExcentricMode)
                                {
                                    if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                    {
                                        // UINT maps to the UInt16 range 0..65535, and UDINT maps
                                        // to the UInt32 range 0..4294967295.
                                        tdc1UpperParameterResult &= IsGivenValueValid(false, tdc1UpperParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, tdc1UpperParameter, 0, inport.PortName, fbw);
                                    }
                                    else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        tdc1UpperParameterResult &= IsGivenValueValid(false, tdc1UpperParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, tdc1UpperParameter, 0, inport.PortName, fbw);
                                    }
                                }
                                else
                                {
                                    if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                    {
                                        tdc1UpperParameterResult &= IsGivenValueValid(false, tdc1UpperParameter.Timing, false, true, UInt16.MinValue, UInt16.MaxValue, tdc1UpperParameter, 0, inport.PortName, fbw);
                                    }
                                    else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        tdc1UpperParameterResult &= IsGivenValueValid(false, tdc1UpperParameter.Timing, false, true, UInt32.MinValue, UInt32.MaxValue, tdc1UpperParameter, 0, inport.PortName, fbw);
                                    }
                                }
                                // The per-port result is kept separately so the ordering checks
                                // can tell whether this value passed. It is also merged into the
                                // overall result.
                                verificationResult &= tdc1UpperParameterResult;
                                break;

                            case "TDC2_UpperLimit":
                                tdc2UpperParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                // Outside excentric mode, TDC2_UpperLimit is range-checked by data
                                // type. In excentric mode a 0..0 range is passed instead.
                                if (!camMonitorFbSpecific.ExcentricMode)
                                {
                                    if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                    {
                                        tdc2UpperParameterResult &= IsGivenValueValid(false, tdc2UpperParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, tdc2UpperParameter, 0, inport.PortName, fbw);
                                    }
                                    else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        tdc2UpperParameterResult &= IsGivenValueValid(false, tdc2UpperParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, tdc2UpperParameter, 0, inport.PortName, fbw);
                                    }
                                }
                                else
                                {
                                    // In excentric mode this outcome goes straight into the
                                    // overall result, and tdc2UpperParameterResult stays Valid.
                                    // The TDC2 ordering checks run only outside excentric mode, so
                                    // they never read it in that case.
                                    verificationResult &= IsGivenValueValid(false, tdc2UpperParameter.Timing, true, true, 0, 0, tdc2UpperParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= tdc2UpperParameterResult;
                                break;

                            // TDC2_LowerLimit mirrors TDC2_UpperLimit: a range by data type
                            // outside excentric mode, and a 0..0 range merged directly into the
                            // overall result inside it.
                            case "TDC2_LowerLimit":
                                tdc2LowerParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                if (!camMonitorFbSpecific.ExcentricMode)
                                {
                                    if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                    {
                                        tdc2LowerParameterResult &= IsGivenValueValid(false, tdc2LowerParameter.Timing, false, true, UInt16.MinValue, UInt16.MaxValue, tdc2LowerParameter, 0, inport.PortName, fbw);
                                    }
                                    else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        tdc2LowerParameterResult &= IsGivenValueValid(false, tdc2LowerParameter.Timing, false, true, UInt32.MinValue, UInt32.MaxValue, tdc2LowerParameter, 0, inport.PortName, fbw);
                                    }
                                }
                                else
                                {
                                    verificationResult &= IsGivenValueValid(false, tdc2LowerParameter.Timing, true, true, 0, 0, tdc2LowerParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= tdc2LowerParameterResult;
                                break;

                            // TDC1_LowerLimit, BDC_LowerLimit and BDC_UpperLimit are range-checked
                            // the same way in every mode, with the range chosen only by the port's
                            // data type.
                            case "TDC1_LowerLimit":
                                tdc1LowerParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                {
                                    tdc1LowerParameterResult &= IsGivenValueValid(false, tdc1LowerParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, tdc1LowerParameter, 0, inport.PortName, fbw);
                                }
                                else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                {
                                    tdc1LowerParameterResult &= IsGivenValueValid(false, tdc1LowerParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, tdc1LowerParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= tdc1LowerParameterResult;
                                break;

                            case "BDC_LowerLimit":
                                bdcLowerParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                {
                                    bdcLowerParameterResult &= IsGivenValueValid(false, bdcLowerParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, bdcLowerParameter, 0, inport.PortName, fbw);
                                }
                                else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                {
                                    bdcLowerParameterResult &= IsGivenValueValid(false, bdcLowerParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, bdcLowerParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= bdcLowerParameterResult;
                                break;

                            case "BDC_UpperLimit":
                                bdcUpperParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                {
                                    bdcUpperParameterResult &= IsGivenValueValid(false, bdcUpperParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, bdcUpperParameter, 0, inport.PortName, fbw);
                                }
                                else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                {
                                    bdcUpperParameterResult &= IsGivenValueValid(false, bdcUpperParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, bdcUpperParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= bdcUpperParameterResult;
                                break;

                            // OverrunMax gets a data-type range only in excentric mode.
                            case "OverrunMax":
                                overrunMaxParameter = camMonitorFbSpecific.ParameterPorts.First(p => p.Name == inport.Name);
                                if (camMonitorFbSpecific.ExcentricMode)
                                {
                                    if (inportDataType == TwinSAFEFBPortDataType.UINT)
                                    {
                                        overrunMaxParameterResult &= IsGivenValueValid(false, overrunMaxParameter.Timing, true, true, UInt16.MinValue, UInt16.MaxValue, overrunMaxParameter, 0, inport.PortName, fbw);
                                    }
                                    else if (inportDataType == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        overrunMaxParameterResult &= IsGivenValueValid(false, overrunMaxParameter.Timing, true, true, UInt32.MinValue, UInt32.MaxValue, overrunMaxParameter, 0, inport.PortName, fbw);
                                    }
                                }
                                else
                                {
                                    // Outside excentric mode, OverrunMax is checked against 0..0
                                    // regardless of data type, and the fourth boolean argument is
                                    // false here, unlike every other call in this method.
                                    overrunMaxParameterResult &= IsGivenValueValid(false, overrunMaxParameter.Timing, true, false, 0, 0, overrunMaxParameter, 0, inport.PortName, fbw);
                                }
                                verificationResult &= overrunMaxParameterResult;
                                break;
                        }
                    }
                }

                // Each timing property must lie within the UInt16 range 0..65535 and gets its own
                // error against the block. MinPositionChange, further down, is held to the UInt32
                // range instead.
                if (camMonitorFbSpecific.StopDetectionTime < UInt16.MinValue || camMonitorFbSpecific.StopDetectionTime > UInt16.MaxValue)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_StopDetectionTimeTypeUINT, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                if (camMonitorFbSpecific.AllowedPositionJitter < UInt16.MinValue || camMonitorFbSpecific.AllowedPositionJitter > UInt16.MaxValue)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPOsitionJitterTypeUINT, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                if (camMonitorFbSpecific.PressStartDelayTime < UInt16.MinValue || camMonitorFbSpecific.PressStartDelayTime > UInt16.MaxValue)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_PressStartDelayTimeUINT, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                if (camMonitorFbSpecific.MoveDetectionTime < UInt16.MinValue || camMonitorFbSpecific.MoveDetectionTime > UInt16.MaxValue)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_MoveDetectionTime, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                if (camMonitorFbSpecific.MinPositionChange < UInt32.MinValue || camMonitorFbSpecific.MinPositionChange > UInt32.MaxValue)
                {
                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_MinPositionChangeUDINT, camMonitorFb.InstanceName);
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                    verificationResult = VerificationResult.Invalid;
                }

                // The parameter port named "Max Position", with a space, is always fetched, and
                // First throws if it is missing. Unlike the limit parameters it is never null, so
                // its ordering checks depend only on maxPositionResult.
                ParameterPort maxPosition = camMonitorFbSpecific.ParameterPorts.First(pp => pp.PortName == "Max Position");
                VerificationResult maxPositionResult = VerificationResult.Valid;

                // When all analog types agree, Max Position's range follows Position's type: UDINT
                // gives 0..4294967295 and UINT gives 0..65535. Any other Position type skips the
                // check and leaves the result Valid.
                if (isAllAnalogPortsHasSameDataType)
                {
                    if (positionIp != null)
                    {
                        TwinSAFEFBPortDataType dataTypePosInPort = (TwinSAFEFBPortDataType)positionIp.PortDataType;
                        if (dataTypePosInPort == TwinSAFEFBPortDataType.UDINT)
                        {
                            maxPositionResult &= IsGivenValueValid(false, maxPosition.Timing, false, true, UInt32.MinValue, UInt32.MaxValue, maxPosition, 0, maxPosition.PortName, fbw);
                        }
                        else if (dataTypePosInPort == TwinSAFEFBPortDataType.UINT)
                        {
                            maxPositionResult &= IsGivenValueValid(false, maxPosition.Timing, false, true, UInt16.MinValue, UInt16.MaxValue, maxPosition, 0, maxPosition.PortName, fbw);
                        }
                    }
                    else
                    {
                        maxPositionResult &= IsGivenValueValid(false, maxPosition.Timing, false, true, UInt32.MinValue, UInt32.MaxValue, maxPosition, 0, maxPosition.PortName, fbw);
                    }
                    verificationResult &= maxPositionResult;
                }
                else
                {
                    // When the analog types disagree, the UInt32 range is used and the outcome is
                    // stored only in maxPositionResult. The ordering checks below read that value.
                    maxPositionResult &= IsGivenValueValid(false, maxPosition.Timing, false, true, UInt32.MinValue, UInt32.MaxValue, maxPosition, 0, maxPosition.PortName, fbw);
                }

                #endregion

                #region TimingTDC_UL_LL_OVR_lowerBDC_Max

                // From here on, Timing values are compared pairwise with margins of one or two
                // AllowedPositionJitter. Each comparison runs only when both values were captured
                // and their range checks returned Valid, so long.Parse only reads values that
                // passed those checks.
                if (camMonitorFbSpecific.ExcentricMode)
                {
                    // In excentric mode, TDC1_UpperLimit must exceed the jitter. For example, with
                    // a jitter of 10, an upper limit of 10 fails and 11 passes.
                    if (tdc1UpperParameterResult == VerificationResult.Valid && tdc1UpperParameter != null)
                    {
                        long tdc1TimingValue = long.Parse(fbw.ParameterPort(tdc1UpperParameter).Timing);

                        if (tdc1TimingValue <= camMonitorFbSpecific.AllowedPositionJitter)
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC1UpperLimit, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }

                        if (overrunMaxParameter != null && overrunMaxParameterResult == VerificationResult.Valid)
                        {
                            long overrunMaxTimingValue = long.Parse(fbw.ParameterPort(overrunMaxParameter).Timing);

                            // OverrunMax must exceed TDC1_UpperLimit plus twice the jitter. For
                            // example, with TDC1 upper at 100 and jitter 10, an OverrunMax of 120
                            // fails (100 + 20 >= 120) and 121 passes.
                            if (tdc1TimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= overrunMaxTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanOverrunMax, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                        }
                    }
                    // The OverrunMax versus BDC lower check runs whenever OverrunMax passed its
                    // range check, even if TDC1_UpperLimit was connected or failed its range
                    // check.
                    if (overrunMaxParameter != null && overrunMaxParameterResult == VerificationResult.Valid)
                    {
                        long overrunMaxTimingValue = long.Parse(fbw.ParameterPort(overrunMaxParameter).Timing);

                        if (bdcLowerParameter != null && bdcLowerParameterResult == VerificationResult.Valid)
                        {
                            long bdcLowerTimingValue = long.Parse(fbw.ParameterPort(bdcLowerParameter).Timing);

                            // BDC_LowerLimit must exceed OverrunMax plus twice the jitter. For
                            // example, with OverrunMax at 200 and jitter 5, a BDC lower of 210
                            // fails and 211 passes.
                            if (overrunMaxTimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= bdcLowerTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndOverrunMaxGreaterThanBDCLowerLimit, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                        }
                    }
                    if (maxPositionResult == VerificationResult.Valid)
                    {
                        long maxPositionTimingValue = long.Parse(fbw.ParameterPort(maxPosition).Timing);

                        if (tdc1LowerParameter != null && tdc1LowerParameterResult == VerificationResult.Valid)
                        {
                            long tdc1LowerTimingValue = long.Parse(fbw.ParameterPort(tdc1LowerParameter).Timing);

                            // This comparison uses > rather than >=, so TDC1 lower plus jitter may
                            // equal Max Position. For example, 990 + 10 against a Max Position of
                            // 1000 passes, while 991 + 10 fails.
                            if (tdc1LowerTimingValue + camMonitorFbSpecific.AllowedPositionJitter > maxPositionTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanMaxPosition, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                        }
                    }
                }
                else
                {
                    // Outside excentric mode the chain runs through TDC2 instead of OverrunMax.
                    // TDC2_UpperLimit must exceed the jitter, and TDC2_LowerLimit must exceed TDC2
                    // upper plus twice the jitter.
                    if (tdc2UpperParameterResult == VerificationResult.Valid && tdc2UpperParameter != null)
                    {
                        long tdc2UpperTimingValue = long.Parse(fbw.ParameterPort(tdc2UpperParameter).Timing);

                        if (tdc2UpperTimingValue <= camMonitorFbSpecific.AllowedPositionJitter)
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC2UpperLimit, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }

                        if (tdc2LowerParameter != null && tdc2LowerParameterResult == VerificationResult.Valid)
                        {
                            long tdc2LowerTimingValue = long.Parse(fbw.ParameterPort(tdc2LowerParameter).Timing);

                            // For example, with TDC2 upper at 50 and jitter 5, a TDC2 lower of 60
                            // fails (50 + 10 >= 60) and 61 passes.
                            if (tdc2UpperTimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= tdc2LowerTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2UpperLimitGreaterThanTDC2LowerLimit, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                        }
                    }

                    // BDC_LowerLimit must exceed TDC2_LowerLimit plus twice the jitter. The check
                    // is nested so that it runs only when both values passed their range checks.
                    if (bdcLowerParameter != null && bdcLowerParameterResult == VerificationResult.Valid)
                    {
                        long bdcLowerTimingValue = long.Parse(fbw.ParameterPort(bdcLowerParameter).Timing);

                        if (tdc2LowerParameter != null && tdc2LowerParameterResult == VerificationResult.Valid)
                        {
                            long tdc2LowerTimingValue = long.Parse(fbw.ParameterPort(tdc2LowerParameter).Timing);

                            if (tdc2LowerTimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= bdcLowerTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2LowerLimitGreaterThanBDCLowerLimit, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                        }
                    }

                    // TDC1_UpperLimit must exceed TDC1_LowerLimit plus twice the jitter, and must
                    // itself stay below Max Position by more than the jitter. The Max Position
                    // check is reached only when TDC1_LowerLimit is also usable.
                    if (tdc1UpperParameter != null && tdc1UpperParameterResult == VerificationResult.Valid)
                    {
                        long tdc1UpperTimingValue = long.Parse(fbw.ParameterPort(tdc1UpperParameter).Timing);

                        if (tdc1LowerParameter != null && tdc1LowerParameterResult == VerificationResult.Valid)
                        {
                            long tdc1LowerTimingValue = long.Parse(fbw.ParameterPort(tdc1LowerParameter).Timing);

                            if (tdc1LowerTimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= tdc1UpperTimingValue)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanTDC1UpperLimit, camMonitorFb.InstanceName);
                                AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                verificationResult = VerificationResult.Invalid;
                            }
                            if (maxPositionResult == VerificationResult.Valid)
                            {
                                long maxPositionTimingValue = long.Parse(fbw.ParameterPort(maxPosition).Timing);

                                // For example, with TDC1 upper at 990, jitter 10 and Max Position
                                // 1000, 990 + 10 >= 1000 fails. Outside excentric mode, the upper
                                // limit must be at most 989.
                                if (tdc1UpperTimingValue + camMonitorFbSpecific.AllowedPositionJitter >= maxPositionTimingValue)
                                {
                                    errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanMaxPosition, camMonitorFb.InstanceName);
                                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                                    verificationResult = VerificationResult.Invalid;
                                }
                            }
                        }
                    }
                }

                // The BDC checks apply in both modes. BDC_LowerLimit plus the jitter must stay
                // below half of Max Position, where the halving uses integer division.
                if (bdcLowerParameter != null && bdcLowerParameterResult == VerificationResult.Valid)
                {
                    long bdcLowerTimingValue = long.Parse(fbw.ParameterPort(bdcLowerParameter).Timing);

                    if (maxPositionResult == VerificationResult.Valid)
                    {
                        long maxPositionTimingValue = long.Parse(fbw.ParameterPort(maxPosition).Timing);

                        // For example, a Max Position of 1001 halves to 500. A BDC lower of 490
                        // with jitter 10 then fails (490 + 10 >= 500), and 489 passes.
                        if (bdcLowerTimingValue + camMonitorFbSpecific.AllowedPositionJitter >= maxPositionTimingValue / 2)
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCLowrLimitGreaterThanMaxPosition, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }
                    }
                }
                // BDC_UpperLimit must exceed half of Max Position plus the jitter. BDC_UpperLimit
                // plus twice the jitter must also stay below TDC1_LowerLimit.
                if (bdcUpperParameter != null && bdcUpperParameterResult == VerificationResult.Valid)
                {
                    long bdcUpperTimingValue = long.Parse(fbw.ParameterPort(bdcUpperParameter).Timing);

                    if (maxPositionResult == VerificationResult.Valid)
                    {
                        long maxPositionTimingValue = long.Parse(fbw.ParameterPort(maxPosition).Timing);

                        // For example, with Max Position 1000 (half 500) and jitter 10, a BDC
                        // upper of 510 fails and 511 passes.
                        if (maxPositionTimingValue / 2 + camMonitorFbSpecific.AllowedPositionJitter >= bdcUpperTimingValue)
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndMaxPositionGeraterThanBDCUpperLimit, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }
                    }
                    if (tdc1LowerParameter != null && tdc1LowerParameterResult == VerificationResult.Valid)
                    {
                        long tdc1LowerTimingValue = long.Parse(fbw.ParameterPort(tdc1LowerParameter).Timing);

                        // For example, with BDC upper at 600 and jitter 10, a TDC1 lower of 620
                        // fails (600 + 20 >= 620) and 621 passes.
                        if (bdcUpperTimingValue + 2 * camMonitorFbSpecific.AllowedPositionJitter >= tdc1LowerTimingValue)
                        {
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCUpperLimitGreaterThanTDC1LowerLimit, camMonitorFb.InstanceName);
                            AddFunctionBlockError(errorMessage, safetyFileNode, fbw, camMonitorFb);
                            verificationResult = VerificationResult.Invalid;
                        }
                    }
                }

                #endregion

                // The caller receives the combined result; the individual errors have already been
                // recorded through AddFunctionBlockError. Any rule that failed directly leaves
                // this result Invalid.
                return verificationResult;
            }
        }
    }
}
