/*
 * Checks an envelope function block against the EL6910 target system and returns an overall
 * verification result, recording each problem as an error tied to the offending port. Each input
 * port returned by GetInPorts is checked for its connections and its I/O mappings. The data type
 * of the "InValue" port then sets an upper limit for values. The four parameter ports are parsed
 * into nullable numbers. Limit and ordering checks run only on values that parsed, and a failure
 * in any step leaves the result Invalid without stopping the later checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using EnvDTE;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Resources;
using TwinCAT.Ads;
using TCatSysManagerLib;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Manages the Target System and the verification of Safety Configurations for EL6910 based Safety Systems.
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region class VerifierEL6910 ==========================================
        /// <summary>
        /// Verifies the Compliance of the element with the Target System
        /// </summary>
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            /// <summary>
            /// Verifies the Compliance of Function Block Envelope with the Target System
            /// </summary>
            /// <param name="verificationLevel">Level of the Verification</param>
            /// <param name="fbw">Target of the Compliance Verification</param>
            protected virtual VerificationResult VerifyFbEnvelope(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Starts as Valid and is only lowered by later checks, so one failure anywhere
                // makes the method return Invalid.
                VerificationResult verificationResult = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                string message = string.Empty;
                // The method relies on fb being an FBEnvelope; for any other block fbEnvelope is
                // null and the first InPorts access below throws.
                FBEnvelope fbEnvelope = fb as FBEnvelope;
                // Passed by ref to every VerifyInPorts call, so it carries a running value from
                // one input port to the next rather than restarting per port.
                int inPortDimRefByState = 0;
                // Stays at uint.MaxValue if the data type is unsupported, so the later limit
                // checks never trigger in that case; the default branch has already marked the
                // result Invalid.
                uint upperLimitTimeOut = uint.MaxValue;

                // Each entry pairs a port tuple with the safety file node the port belongs to,
                // which may differ from the node passed in, so errors are reported against the
                // port's own file.
                foreach (KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode> inPortsStructWithSafetyFile in GetInPorts(fbw, safetyFileNode))
                {
                    InPort inPort = inPortsStructWithSafetyFile.Key.Item1;
                    SafetyFileNode safetyFileNodeOfInPort = inPortsStructWithSafetyFile.Value;

                    // Verify connection between inport and FbErrors output port
                    verificationResult &= VerifyInPorts(inPortsStructWithSafetyFile.Key, fbw, safetyFileNodeOfInPort, ref inPortDimRefByState);

                    // Folded into the running result with &= so that one port's failure is not
                    // overwritten by a later port that passes.
                    verificationResult &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNodeOfInPort);
                }

                // Verify data type of "InValue" inport and Compute upper limit of time out constant
                InPort inPortOfIn = fbEnvelope.InPorts.First(
                    p => p.PortName == "InValue");

                // First throws if no port is named exactly "InValue"; the same holds for each
                // parameter port lookup below.
                TwinSAFEFBPortDataType inPortOfInDataType = (TwinSAFEFBPortDataType) inPortOfIn.PortDataType;
                switch (inPortOfInDataType)
                {
                    // Safe types get the signed maximum of their width, for example 32767 instead
                    // of 65535 for the 16-bit safe type, while the plain UINT and UDINT types get
                    // their full unsigned maximum.
                    case TwinSAFEFBPortDataType.Safe16_TO_UINT:
                        // to have some reserve compared to max value of Safe16_TO_UINT
                        upperLimitTimeOut = (uint)Int16.MaxValue;
                        break;
                    case TwinSAFEFBPortDataType.UINT:
                        upperLimitTimeOut = (uint)UInt16.MaxValue;
                        break;
                    case TwinSAFEFBPortDataType.Safe32_TO_UDINT:
                        // to have some reserve compared to max value of Safe32_TO_UDINT
                        upperLimitTimeOut = (uint)Int32.MaxValue;
                        break;
                    case TwinSAFEFBPortDataType.UDINT:
                        upperLimitTimeOut = (uint)UInt32.MaxValue;
                        break;
                    default:
                        // The message names the port and the block instance; the error is attached
                        // to the InValue port so the user is led to the port whose type must
                        // change.
                        message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_NotSupportSelectedDataType,
                            inPortOfIn.PortName, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, new ModelElement[] { inPortOfIn });
                        verificationResult = VerificationResult.Invalid;
                        break;
                }

                // In some cases we need a value from metadata port
                uint? parameterPortValueTimingLimits = null;
                // fbw.ParameterPort maps the block's declared port to the wrapper's own instance,
                // whose Timing text holds the value configured for this placement.
                ParameterPort ppTargetValue = fbw.ParameterPort(fbEnvelope.ParameterPorts.First(
                        p => p.PortName == "Target Value"));
                // Target Value is checked against the full UInt32 range; only when the check
                // passes is the text parsed, so Parse sees text that has already passed the range
                // check.
                if (VerificationResult.Valid == IsGivenValueValid(
                    false,
                    ppTargetValue.Timing,
                    true,
                    true,
                    System.Convert.ToDouble(UInt32.MinValue),
                    System.Convert.ToDouble(UInt32.MaxValue),
                    ppTargetValue, //objWithUserSafetyECBindingsStruct
                    0,
                    ppTargetValue.PortName, //We need a clear text name 
                    fbw))
                {
                    parameterPortValueTimingLimits = UInt32.Parse(ppTargetValue.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    // The nullable stays null here, which makes the Target Value limit check
                    // further down skip this port.
                    verificationResult = VerificationResult.Invalid;
                }

                ushort? parameterPortValueOffset = null;
                ParameterPort ppOffset = fbw.ParameterPort(fbEnvelope.ParameterPorts.First(
                        p => p.PortName == "Offset"));
                // Offset is limited to the UInt16 range, so as a ushort it can only exceed
                // upperLimitTimeOut when InValue is the 16-bit safe type with its limit of 32767.
                if (VerificationResult.Valid == IsGivenValueValid(
                    false,
                    ppOffset.Timing,
                    true,
                    true,
                    System.Convert.ToDouble(UInt16.MinValue),
                    System.Convert.ToDouble(UInt16.MaxValue),
                    ppOffset, //objWithUserSafetyECBindingsStruct
                    0,
                    ppOffset.PortName, //We need a clear text name 
                    fbw))
                {
                    parameterPortValueOffset = UInt16.Parse(ppOffset.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verificationResult = VerificationResult.Invalid;
                }

                ushort? parameterPortValueTimeBeforeDisconnect = null;
                ParameterPort ppTimeAfterInTarget = fbw.ParameterPort(fbEnvelope.ParameterPorts.First(
                        p => p.PortName == "Time after in target (ms)"));
                // The first argument is true here and for Max Time, but false for Target Value and
                // Offset; Max Time also passes false as the third argument where the other three
                // pass true.
                if (VerificationResult.Valid == IsGivenValueValid(
                    true,
                    ppTimeAfterInTarget.Timing,
                    true,
                    true,
                    System.Convert.ToDouble(UInt16.MinValue),
                    System.Convert.ToDouble(UInt16.MaxValue),
                    ppTimeAfterInTarget, //objWithUserSafetyECBindingsStruct
                    0,
                    ppTimeAfterInTarget.PortName, //We need a clear text name 
                    fbw))
                {
                    parameterPortValueTimeBeforeDisconnect = UInt16.Parse(ppTimeAfterInTarget.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verificationResult = VerificationResult.Invalid;
                }

                // Both timing values must parse for the comparison further down to run; if either
                // fails, only its own error and the Invalid result remain.
                ushort? parameterPortValueMaxTime = null;
                ParameterPort ppMaxTime = fbw.ParameterPort(fbEnvelope.ParameterPorts.First(
                        p => p.PortName == "Max Time (ms)"));
                if (VerificationResult.Valid == IsGivenValueValid(
                    true,
                    ppMaxTime.Timing,
                    false,
                    true,
                    System.Convert.ToDouble(UInt16.MinValue),
                    System.Convert.ToDouble(UInt16.MaxValue),
                    ppMaxTime, //objWithUserSafetyECBindingsStruct
                    0,
                    ppMaxTime.PortName, //We need a clear text name 
                    fbw))
                {
                    parameterPortValueMaxTime = UInt16.Parse(ppMaxTime.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verificationResult = VerificationResult.Invalid;
                }

                // Verify targetvalue port
                if (parameterPortValueTimingLimits != null)
                {
                    // Example: a Target Value of 70000 with InValue typed UINT exceeds the limit
                    // of 65535 and is reported, while the same value with UDINT passes.
                    if (parameterPortValueTimingLimits > upperLimitTimeOut)
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataType,
                                ppTargetValue.PortName, fb.InstanceName,
                                inPortOfIn.PortName);
                        // A meta port gets the inner-block wording, and the error moves to the
                        // safety file of the enclosing user function block's safety application.
                        if (ppTargetValue.IsMetaPort)
                        {
                            message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataTypeInnerFB,
                                            ppTargetValue.PortName, fb.InstanceName,
                                            inPortOfIn.PortName);
                            // This reassigns the method parameter, so every later error in this
                            // call, including those for non-meta ports, is also reported against
                            // the enclosing application's file.
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(message, safetyFileNode, fbw, new ModelElement[] { ppTargetValue });
                        verificationResult = VerificationResult.Invalid;
                    }
                }

                // Verify offset port
                if (parameterPortValueOffset != null)
                {
                    // Example: an Offset of 40000 with InValue typed as the 16-bit safe type
                    // exceeds 32767 and is reported; with UINT or wider types a ushort offset can
                    // never exceed the limit.
                    if (parameterPortValueOffset > upperLimitTimeOut)
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataType,
                                ppOffset.PortName, fb.InstanceName,
                                inPortOfIn.PortName);
                        if (ppOffset.IsMetaPort)
                        {
                            message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataTypeInnerFB,
                                            ppOffset.PortName, fb.InstanceName,
                                            inPortOfIn.PortName);
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(message, safetyFileNode, fbw, new ModelElement[] { ppOffset });
                        verificationResult = VerificationResult.Invalid;
                    }
                }

                // Verify max connection time with "time before disconnect" port
                if (parameterPortValueMaxTime != null && parameterPortValueTimeBeforeDisconnect != null)
                {
                    System.UInt16 maxTime = (System.UInt16) parameterPortValueMaxTime;
                    int? timeBeforeDisconnect = parameterPortValueTimeBeforeDisconnect;
                    // Max Time must be strictly greater than the time after reaching the target:
                    // Max Time 500 with 500 ms after target fails, as does 400 with 500, while 501
                    // with 500 passes.
                    if (maxTime <= timeBeforeDisconnect)
                    {
                        // The message form depends on which of the two ports are meta ports, so
                        // the text names each value where the user can find it.
                        if (!ppTimeAfterInTarget.IsMetaPort && !ppMaxTime.IsMetaPort)
                        {
                            message = string.Format(
                                ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueOfNotSmallerThanAnotherValue,
                                ppTimeAfterInTarget.PortName, fb.InstanceName, ppMaxTime.PortName);
                        }
                        else if (ppTimeAfterInTarget.IsMetaPort)
                        {
                            if (!ppMaxTime.IsMetaPort)
                            {
                                message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherInnerParameterPortValue,
                                ppTimeAfterInTarget.PortName, fb.InstanceName, ppMaxTime.PortName);
                            }
                            else
                            {
                                // When both are meta ports the block instance is left out of the
                                // message, since both values belong to the enclosing block rather
                                // than to this instance.
                                message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherValue,
                                ppTimeAfterInTarget.PortName, ppMaxTime.PortName);
                            }
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        else if (ppMaxTime.IsMetaPort)
                        {
                            // Only Max Time is inherited, so its full path of application model
                            // name, network, instance and port is spelled out, while the error
                            // stays on the current safety file node.
                            string portNamespace = mTscEL6910.ApplicationLanguage.GetModelName(fbw.UserFunctionBlock.Network.SafetyApplication) +
                             "." + ppMaxTime.FbBase.Network.NetworkName + "." + ppMaxTime.FbBase.InstanceName + "." + ppMaxTime.PortName;
                            message = string.Format(
                            ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbEnvelope_ValueOfNotSmallerThanAnotherValue,
                            ppTimeAfterInTarget.PortName, fb.InstanceName, portNamespace);
                        }
                        // The error is always attached to the "Time after in target" port, even
                        // when Max Time is the value coming from the enclosing block.
                        AddFunctionBlockMultiSettingError(message, safetyFileNode, fbw, new ModelElement[] { ppTimeAfterInTarget });
                        verificationResult = VerificationResult.Invalid;
                    }
                }

                // Invalid if any in-port check, type check, range check, limit check or timing
                // comparison failed; otherwise Valid as initialised.
                return verificationResult;
            }

        }
        #endregion class VerifierEL6910
    }
}
