/*
 * Verifies EL6910-specific settings of function blocks in a safety application: the delay of a TON
 * timer, the two-channel inputs of XOR, the inputs of ADD and SUB, the inputs and limit constants
 * of LIMIT, and the inputs of SBT and AdvPosMon. Each method returns a VerificationResult that
 * starts as Valid and is combined with &= or set to Invalid, and it reports problems as errors or
 * warnings attached to a safety file node. SUB and AdvPosMon reuse the ADD and SBT checks. The
 * methods read the owning configuration through mTscEL6910 and follow the
 * mFbInPortActivationVerification policy, and the TON check sets the shared
 * mAnySoftwareVersionDependentError flag.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Microsoft.VisualStudio.Modeling;
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// this claas implements the basic safety plc specific features of a target system
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Interfaces
        /// <summary>
        /// the verifier of this target system
        /// </summary>
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            /// <summary>
            /// verify Ton delay time of safety timer FB
            /// </summary>
            /// <param name="fbw">FB to check</param>
            /// <param name="safetyFileNode">own safety file</param>
            /// <returns>verification result of this function block</returns>
            private VerificationResult VerifyDelayTimeOfTon(
                FunctionBlockWrapper fbw, 
                SafetyFileNode safetyFileNode)
            
            {
                // The result starts as Valid; the checks below either fold their results in with
                // &= or assign Invalid outright.
                VerificationResult result = VerificationResult.Valid;
             
                // The first parameter port of the block is taken as the delay time, and it is the
                // only setting this method reads.
                var timingParameter = fbw.FunctionBlock.ParameterPorts.FirstOrDefault();
                double value = 0;
                // check if it is embedded User FB: if so, take parameter port of the user FB
                if (fbw.UserFunctionBlock != null)
                {
                    // Inside a user FB the port is swapped for the one fbw maps it to, so the
                    // value and the names in messages come from that mapped port.
                    timingParameter = fbw.ParameterPort(timingParameter);

                    // For a meta port, messages go to the safety file node looked up from the user
                    // FB's network rather than to the file node passed in.
                    if (timingParameter.IsMetaPort)
                    {
                         safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                    ((FunctionBlockBase)fbw.UserFunctionBlock).Network.SafetyApplication);
                    }
                  }
                
                // The same message text serves the parse failure, the out-of-grid case and the
                // firmware warning below.
                string msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyDelayTime, timingParameter.PortName, timingParameter.FbBase.InstanceName);
                // Parsing uses the invariant culture with NumberStyles.Float, so a period is the
                // decimal separator regardless of UI culture and an exponent is allowed. An
                // unparsable string is reported as an error on this setting, and no range is
                // checked.
                if (!double.TryParse(timingParameter.Timing, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    AddFunctionBlockMultiSettingError(msg, safetyFileNode, fbw, timingParameter);
                    result = VerificationResult.Invalid;
                }
                else
                {
                    // check if FW is supporting the long delay times
                    bool isSupportedFw = this.mTscEL6910.mDeviceOrModuleTwinSAFELogic == null || this.mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbTon3;
                        
                    // isSupportedFw above treats a missing device or module entry as supporting
                    // long delays. This flag records that a value would only be valid with such
                    // firmware.
                    bool isVersionDepenedentWrongValue = false;

                    // check the ranges
                    double valueInMs = Math.Round(value * 1000, 6);
                    // The delay is converted to ms and rounded to six decimals so that binary
                    // error in value*1000 cannot leave a tiny remainder. Its remainder modulo 10
                    // ms picks the branch. Worked: 0.005 s gives 5 ms, remainder 5, so the first
                    // branch is taken; 1.5 s gives 1500 ms, remainder 0 and not above 600 s, so
                    // the second branch is taken.
                    double unusedTimeFragment = valueInMs % 10;
                    if (unusedTimeFragment > 0)
                    {
                        // Values whose ms are not on a 10 ms step are range-checked against 0.001
                        // to 60 s.
                        result &= this.IsGivenValueValid(true, timingParameter.Timing, false, false, 0.001, 60.0, timingParameter, 1000, timingParameter.PortName, fbw);
                    }
                    else if (unusedTimeFragment == 0 && value <= 600)
                    {
                        // Multiples of 10 ms up to 600 s are range-checked against 0.010 to 600 s.
                        result &= this.IsGivenValueValid(true, timingParameter.Timing, false, false, 0.010, 600.0, timingParameter, 1000, timingParameter.PortName, fbw);
                    }
                    else if (value <= 6000 && (valueInMs % 100) == 0)
                    {
                        // Above 600 s the value must lie on a 100 ms step up to 6000 s; for
                        // example 700 s is 700000 ms with remainder 0. This range requires
                        // long-delay firmware support.
                        if (isSupportedFw)
                        {
                            result &= this.IsGivenValueValid(true, timingParameter.Timing, false, false,0.1, 6000, timingParameter, 1000, timingParameter.PortName, fbw);
                        }
                        else
                        {
                            // Without that support no range check runs and result is not changed
                            // here; only the warning below is raised.
                            isVersionDepenedentWrongValue = true;
                        }
                    }
                    else if (value <= 60000 && (valueInMs % 1000) == 0)
                    {
                        // Values above 6000 s, or off the 100 ms step, must be whole seconds up to
                        // 60000 s, and again only with long-delay support.
                        if (isSupportedFw)
                        {
                            result &= this.IsGivenValueValid(true, timingParameter.Timing, false, false,1, 60000, timingParameter, 1000, timingParameter.PortName, fbw);
                        }
                        else
                        {
                            isVersionDepenedentWrongValue = true;
                        }
                    }
                    else
                    {
                        // Anything else is rejected outright. Examples are 700.05 s (700050 ms,
                        // which is on the 10 ms step but off the 100 and 1000 ms steps and above
                        // 600 s) and anything above 60000 s.
                        AddFunctionBlockMultiSettingError(msg, safetyFileNode, fbw, timingParameter);
                        result = VerificationResult.Invalid;
                    }

                    if (isVersionDepenedentWrongValue)
                    {
                        // The shared flag makes a firmware-dependent value visible beyond this
                        // method, while the setting itself only gets a warning.
                        this.mAnySoftwareVersionDependentError = true;
                        this.AddFunctionBlockMultiSettingWarning(msg, safetyFileNode, fbw, timingParameter);
                    }
                }
                return result;
            }

            /// <summary>
            /// verify FbXor
            /// </summary>
            /// <param name="verificationLevel">level of verification</param>
            /// <param name="fbw">FB to check</param>
            /// <param name="safetyFileNode">own safety file</param>
            /// <returns>verification result of this function block</returns>
            protected virtual VerificationResult VerifyFbXor(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                var fb = fbw.FunctionBlock;
                string msg = string.Empty;

                // Only in ports for which GetSlave returns a second port take part; all others are
                // skipped.
                foreach (InPort inPort in fb.InPorts)
                {
                    InPort slaveInPort = inPort.GetSlave();

                    if (slaveInPort != null)
                    {
                        int countActivatedOrConnectedMasters;
                        int countConnectedSlaves;
                        int countActivatedSlaves;

                        // The pair is checked as a two-channel configuration. The out parameters
                        // return how many masters are activated or connected, and how many slaves
                        // are connected and activated.
                        result &= this.ArePortsValidOfTwoChannelConfig(
                            verificationLevel,
                            inPort,
                            slaveInPort,
                            fbw,
                            safetyFileNode,
                            out countActivatedOrConnectedMasters,
                            out countConnectedSlaves,
                            out countActivatedSlaves);

                        // The total rule below applies only when at least one channel of the pair
                        // is active.
                        if (this.IsInPortFirstChannelOfGroupActive(inPort) || this.IsInPortSecondChannelOfGroupActive(inPort))
                        {
                            // Activated-or-connected masters plus slaves that are connected but
                            // not activated must total exactly 2. Worked: 1 master, 2 connected
                            // slaves and 1 activated slave give 1 + (2 - 1) = 2 and pass; 1 master
                            // and no slaves give 1 and fail.
                            if (countActivatedOrConnectedMasters + (countConnectedSlaves - countActivatedSlaves) != 2)
                            {
                                // The message text tells apart the case where both channels are
                                // active from the case where only one is.
                                if (this.IsInPortFirstChannelOfGroupActive(inPort) && this.IsInPortSecondChannelOfGroupActive(inPort))
                                {
                                    msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbXor_ActivatedButNotConnected, ((FunctionBlockPort)inPort).PortName, ((FunctionBlockPort)slaveInPort).PortName);
                                }
                                else
                                {
                                    msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbXor_InPartActivatedButNotConnected, ((FunctionBlockPort)inPort).PortName, ((FunctionBlockPort)slaveInPort).PortName);
                                }
                                
                                // The error is attached to the block that owns the in port.
                                this.AddFunctionBlockError(msg,
                                    safetyFileNode,
                                    fbw,
                                    ((FunctionBlockPort)inPort).FbBase);

                                 result = VerificationResult.Invalid;
                            }
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// verify FB ADD
            /// </summary>
            /// <param name="verificationLevel">level of verification</param>
            /// <param name="fbw">FB to check</param>
            /// <param name="safetyFileNode">own safety file</param>
            /// <returns>verification result of this function block</returns>
            protected virtual VerificationResult VerifyFbAdd(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                int countActiveAndConnectedGlobalInPort = 0;
                string msg = string.Empty;

                // GetInPorts pairs each in port with the safety file node it is reported in.
                // VerifyInPorts checks one port against that file and may raise the counter it
                // gets by ref.
                foreach (var inPortLinks in this.GetInPorts(fbw, safetyFileNode))
                {
                    SafetyFileNode inPortFileNode = inPortLinks.Value;
                    result &= this.VerifyInPorts(inPortLinks.Key, fbw, inPortFileNode, ref countActiveAndConnectedGlobalInPort);
                }

                // At least two inputs must be counted, and one error naming the instance is raised
                // otherwise. Worked: three inputs of which only one is counted give 1 < 2 and
                // fail.
                if (countActiveAndConnectedGlobalInPort < 2)
                {
                    msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbAdd_AllInPortsHaveToBeActiveAndConnected, fb.InstanceName);
                    this.AddFunctionBlockError(msg,
                        safetyFileNode,
                        fbw,
                        fb);
                    result = VerificationResult.Invalid;
                }

                return result;
            }

            /// <summary>
            /// verify FB SUB
            /// </summary>
            /// <param name="verificationLevel">level of verification</param>
            /// <param name="fbw">FB to check</param>
            /// <param name="safetyFileNode">own safety file</param>
            /// <returns>verification result of this function block</returns>
            protected virtual VerificationResult VerifyFbSub(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // SUB is held to exactly the input rules of ADD, including the minimum of two
                // counted inputs.
                return this.VerifyFbAdd(verificationLevel, fbw, safetyFileNode);
            }

            /// <summary>
            /// verify FB LIMIT
            /// </summary>
            /// <param name="verificationLevel">level of verification</param>
            /// <param name="fbw">FB to check</param>
            /// <param name="safetyFileNode">own safety file</param>
            /// <returns>verification result of this function block</returns>
            protected virtual VerificationResult VerifyFbLimit(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                var fb = fbw.FunctionBlock;
                int countActiveAndConnectedGlobalInPort = 0;

                // Both range results start as Invalid and become Valid only if the switch below
                // checks the matching constant. So an unchecked min or max fails the block
                // whenever no limit input is fully wired.
                var parameterPort1Result = VerificationResult.Invalid;
                var parameterPort2Result = VerificationResult.Invalid;

                // The constant limits are looked up by port name; LINQ First throws if the block
                // lacks either name.
                ParameterPort parameterPort1 = fb.ParameterPorts.First(p => p.PortName == "Minimum Value");
                ParameterPort parameterPort2 = fb.ParameterPorts.First(p => p.PortName == "Maximum Value");

                string msg = string.Empty;

                // The first in port is the main input. Its data type is the reference for the
                // limit inputs and selects the numeric range below.
                InPort inPortGlobal = fb.InPorts.First();

                // The main input must be both standalone-active and connected; if either is
                // missing, an error is raised on that port.
                if ((!this.IsInPortStandaloneActive(inPortGlobal)) || !this.IsPortConnected(inPortGlobal))
                {
                    msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_InPortHasToBeActiveAndConnected, inPortGlobal.Name, fb.InstanceName);
                    this.AddFunctionBlockError(msg,
                        safetyFileNode,
                        fbw,
                        inPortGlobal);
                    result = VerificationResult.Invalid;
                }

                // The meta port check on the main input is folded in whatever the outcome above.
                result &= this.VerifyMetaPortConnected(inPortGlobal, fbw);
                
                // Only entries whose second tuple item has a VarId above 1 are examined. Item2
                // supplies activation and data type; Item1 supplies connection state, VarId and
                // names in messages.
                foreach (var inPortLinks in this.GetInPorts(fbw, safetyFileNode).Where(i => i.Key.Item2.VarId > 1))
                {
                    InPort inPortParameter = inPortLinks.Key.Item1;
                    SafetyFileNode inPortFileNode = inPortLinks.Value;
                    bool isInPortParameterActivated = this.IsInPortStandaloneActive(inPortLinks.Key.Item2);
                    bool isInPortParameterConnected = this.IsPortConnected(inPortParameter);
                    string infoMsg = string.Empty;

                    // A fully wired input on a plain function block must match the main input's
                    // data type. It also counts toward the wired total, which later decides
                    // whether the constant limits are compared.
                    if (isInPortParameterActivated && isInPortParameterConnected && inPortParameter.FbBase is FunctionBlock)
                    {
                        if (inPortLinks.Key.Item2.PortDataType != inPortGlobal.PortDataType)
                        {
                            msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_DataTypeHasToBeTheSame, fb.InstanceName, inPortParameter.Name, fb.InstanceName, inPortGlobal.Name);
                            this.AddFunctionBlockError(msg,
                                safetyFileNode,
                                fbw,
                                inPortParameter);
                            result = VerificationResult.Invalid;
                        }

                        countActiveAndConnectedGlobalInPort++;
                    }
                    else if (isInPortParameterActivated && !isInPortParameterConnected)
                    {
                        // Activated but not connected: the info message depends on whether the
                        // port is a meta port, and it is only reported through the policy switch
                        // below.
                        if (inPortParameter.IsMetaPort)
                        {
                            infoMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_IsNotConnected, inPortParameter.PortName, inPortParameter.FbBase.InstanceName);
                        }
                        else
                        {
                            infoMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_IsActivatedButNotConnected, inPortParameter.PortName, inPortParameter.FbBase.InstanceName);
                        }

                        // The data type rule also applies to a half-configured input, but only
                        // when it sits on a plain function block.
                        if (inPortLinks.Key.Item2.PortDataType != inPortGlobal.PortDataType && inPortParameter.FbBase is FunctionBlock)
                        {
                            msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_DataTypeHasToBeTheSame, fb.InstanceName, inPortParameter.Name, fb.InstanceName, inPortGlobal.Name);
                            this.AddFunctionBlockError(msg,
                                safetyFileNode,
                                fbw,
                                inPortParameter);
                            result = VerificationResult.Invalid;
                        }
                    }
                    else if (!isInPortParameterActivated && isInPortParameterConnected)
                    {
                        // Connected but not activated: the handling matches the previous branch,
                        // with message texts for this case.
                        if (inPortParameter.IsMetaPort)
                        {
                            infoMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_DefinitionPortIsNotActivated, inPortParameter.PortName, inPortParameter.FbBase.InstanceName);
                        }
                        else
                        {
                            infoMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_NotActivatedButConnected, inPortParameter.PortName, inPortParameter.FbBase.InstanceName);
                        }
                         if (inPortLinks.Key.Item2.PortDataType != inPortGlobal.PortDataType && inPortParameter.FbBase is FunctionBlock)
                        {
                            msg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_DataTypeHasToBeTheSame, fb.InstanceName, inPortParameter.Name, fb.InstanceName, inPortGlobal.Name);
                            this.AddFunctionBlockError(msg,
                                safetyFileNode,
                                fbw,
                                inPortParameter);
                            result = VerificationResult.Invalid;
                        }
                    }
                    // handle InPort activation verification configuration
                    if (isInPortParameterActivated != isInPortParameterConnected)
                    {
                        // A half-configured input is reported under the configured policy. Strict
                        // makes it an error and sets Invalid. ActivatedOrConnectedAllowed makes it
                        // a warning and leaves the result as it is. Any other policy value throws.
                        // The message goes to the input's own file node.
                        switch (this.mFbInPortActivationVerification)
                        {
                            case FbInPortActivationVerificationType.Strict:
                            {
                                this.AddFunctionBlockError(infoMsg, inPortFileNode, fbw, inPortParameter);
                                result = VerificationResult.Invalid;
                                break;
                            }
                            case FbInPortActivationVerificationType.ActivatedOrConnectedAllowed:
                            {
                                this.AddFunctionBlockWarning(infoMsg, inPortFileNode, fbw, inPortParameter);
                                result &= VerificationResult.Valid;
                                break;
                            }
                            default:
                            {
                                throw new Exception(
                                    string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_NotImplemented,
                                        this.mFbInPortActivationVerification));
                            }
                        }
                    }

                    // Constant limits are range-checked only for inputs on plain function blocks,
                    // and only for a min or max input that is not fully wired.
                    if (inPortParameter.FbBase is FunctionBlock)
                    {
                        // check INT, DINT, WORD, DWORD
                        switch ((TwinSAFEFBPortDataType)inPortGlobal.PortDataType)
                        {
                            // INT limits must fit -32768 to 32767. DINT, UINT and UDINT below use
                            // the full int, ushort and uint ranges; for example, UINT allows 0 to
                            // 65535. Other data types get no check and leave both results Invalid.
                            case TwinSAFEFBPortDataType.INT:
                            {
                                if (inPortParameter.VarId == (int) TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MIN_VALUE &&
                                    !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort1Result = this.IsGivenValueValid(false, parameterPort1.Timing, true,
                                        true, short.MinValue, short.MaxValue, parameterPort1, 0,
                                        parameterPort1.PortName, fbw);
                                }
                                else if (inPortParameter.VarId == (int) TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MAX_VALUE
                                         && !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort2Result = this.IsGivenValueValid(false, parameterPort2.Timing, true,
                                        true, short.MinValue, short.MaxValue, parameterPort2, 0,
                                        parameterPort2.PortName, fbw);
                                }
                            }
                                break;
                            case TwinSAFEFBPortDataType.DINT:
                                if (inPortParameter.VarId == (int)TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MIN_VALUE &&
                                    !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort1Result = this.IsGivenValueValid(false, parameterPort1.Timing, true,
                                        true, int.MinValue, int.MaxValue, parameterPort1, 0,
                                        parameterPort1.PortName, fbw);
                                }
                                else if (inPortParameter.VarId == (int)TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MAX_VALUE
                                         && !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort2Result = this.IsGivenValueValid(false, parameterPort2.Timing, true,
                                        true, int.MinValue, int.MaxValue, parameterPort2, 0,
                                        parameterPort2.PortName, fbw);
                                }
                                break;
                            case TwinSAFEFBPortDataType.UINT:
                            {
                                if (inPortParameter.VarId == (int) TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MIN_VALUE &&
                                    !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort1Result = this.IsGivenValueValid(false, parameterPort1.Timing, true,
                                        true, ushort.MinValue, ushort.MaxValue, parameterPort1, 0,
                                        parameterPort1.PortName, fbw);
                                }
                                else if (inPortParameter.VarId == (int) TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MAX_VALUE
                                         && !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort2Result = this.IsGivenValueValid(false, parameterPort2.Timing, true,
                                        true, ushort.MinValue, ushort.MaxValue, parameterPort2, 0,
                                        parameterPort2.PortName, fbw);
                                }
                            }
                                break;
                            case TwinSAFEFBPortDataType.UDINT:
                                {
                                if (inPortParameter.VarId == (int)TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MIN_VALUE &&
                                    !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort1Result = this.IsGivenValueValid(false, parameterPort1.Timing, true,
                                        true, uint.MinValue, uint.MaxValue, parameterPort1, 0,
                                        parameterPort1.PortName, fbw);
                                }
                                else if (inPortParameter.VarId == (int)TwinSAFEFBPortIoVarId.PORT_IO_LIMIT_IN_MAX_VALUE
                                         && !(isInPortParameterActivated && isInPortParameterConnected))
                                {
                                    parameterPort2Result = this.IsGivenValueValid(false, parameterPort2.Timing, true,
                                        true, uint.MinValue, uint.MaxValue, parameterPort2, 0,
                                        parameterPort2.PortName, fbw);
                                }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                //check also for meta port settings
                if (countActiveAndConnectedGlobalInPort == 0)
                {
                    

                    // This part is reached only when no limit input is fully wired. Both constants
                    // must then have passed their range checks; otherwise the block is made
                    // invalid without a further message from this method.
                    if (parameterPort1Result == VerificationResult.Valid && parameterPort2Result == VerificationResult.Valid)
                    {
                        // The original file node is kept so the max-value message can return to it
                        // after the min-value step may have switched to the user FB's file.
                        SafetyFileNode safetyFileNodeParameter = safetyFileNode;
                        // For an embedded user FB the values are read from the ports fbw maps
                        // these to, which may be meta ports.
                        parameterPort1 = fbw.ParameterPort(parameterPort1);
                        parameterPort2 = fbw.ParameterPort(parameterPort2);
                        // Both values are parsed as long and compared, and equal limits pass.
                        // Worked: min 100 and max 50 give 100 > 50, and both ports get an error.
                        if (long.Parse(parameterPort1.Timing) > long.Parse(parameterPort2.Timing))
                        {
                            if (parameterPort1.IsMetaPort)
                            {
                                safetyFileNode = this.mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                    ((FunctionBlockBase) fbw.UserFunctionBlock).Network.SafetyApplication);
                            }
                            // Each of the two ports gets its own message, in the file node that
                            // matches that port.
                            msg = ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbLimit_MinValueGreaterThanMaxValue;
                            this.AddFunctionBlockMultiSettingError(msg,
                                safetyFileNode,
                                fbw,
                                parameterPort1);
                            // max value
                            
                            if (parameterPort2.IsMetaPort)
                            {
                                safetyFileNode = this.mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                    ((FunctionBlockBase) fbw.UserFunctionBlock).Network.SafetyApplication);
                            }
                            else
                            {
                                safetyFileNode = safetyFileNodeParameter;
                            }
                            msg = ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbLimit_MaxValueSmallerThanMinValue;
                            
                            this.AddFunctionBlockMultiSettingError(msg,
                                safetyFileNode,
                                fbw,
                                parameterPort2);

                            result = VerificationResult.Invalid;
                        }
                    }
                    else
                    {
                        result = VerificationResult.Invalid;
                    }
                }
                // When one or more limit inputs are fully wired, neither the min/max comparison
                // nor the two range results enter the returned result.
                return result;
            }

            /// <summary>
            /// verify FB SBT: each input that is activated must be connected and each connected input activated
            /// </summary>
            protected virtual VerificationResult VerifyFbSbt(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                // The counter exists only to satisfy VerifyInPorts' ref parameter. Unlike ADD, the
                // count is not checked afterwards.
                int countActiveAndConnectedInPort = 0;

                foreach (var inPortLinks in this.GetInPorts(fbw, safetyFileNode))
                {
                    result &= this.VerifyInPorts(inPortLinks.Key, fbw, inPortLinks.Value, ref countActiveAndConnectedInPort);
                }

                return result;
            }

            /// <summary>
            /// verify FB AdvPosMon: the inputs are checked as for the SBT
            /// </summary>
            protected virtual VerificationResult VerifyFbAdvPosMon(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Any change to VerifyFbSbt applies to AdvPosMon as well.
                return this.VerifyFbSbt(verificationLevel, fbw, safetyFileNode);
            }
        }

        #endregion

    }
}
