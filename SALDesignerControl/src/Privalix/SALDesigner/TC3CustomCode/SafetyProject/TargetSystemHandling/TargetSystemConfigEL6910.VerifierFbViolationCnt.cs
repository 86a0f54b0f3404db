/*
 * Checks one violation-counter function block instance on the EL6910 target. It first verifies
 * each input port pair and its IO mappings. It then checks the ActViolationCnt output data type
 * and the Counter Limit, Increment Error and Decrement No Error parameters. Each check either
 * folds its result into one VerificationResult with &= or sets it to Invalid, and each error is
 * reported through AddFunctionBlockError. Errors involving meta ports are attached to the safety
 * application's file node instead of the node that was passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using EnvDTE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.CSharp;
using Microsoft.VisualStudio.Modeling;
using EnvDTE80;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using TwinCAT.Ads;
using TCatSysManagerLib;
using IServiceProvider = System.IServiceProvider;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {

            #region Verification of special TwinSAFE FbTypes

            /// <summary>
            /// Parameter and output ports are looked up by fixed names with First, so an instance
            /// lacking any of them throws instead of returning Invalid. A failed parse leaves that
            /// parameter's nullable value null, and the cross-checks that need it are skipped.
            /// </summary>
            private VerificationResult VerifyFbViolationCnt(VerificationLevel verificationLevel,
                FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                var verifyFbResult = VerificationResult.Valid;
                var fb = fbw.FunctionBlock;
                var errorMsg = string.Empty;

                // The same counter is passed by ref to VerifyInPorts for every pair, so it
                // accumulates across all input ports of this block.
                int nConnectionCount = 0;
                // Each entry pairs two input ports with the file node they belong to. Only Item1
                // goes through the safe-IO-mapping check, while VerifyInPorts receives the whole
                // pair.
                foreach (KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode> kvpInPortPair in GetInPorts(fbw, safetyFileNode))
                {
                    var currInPort = kvpInPortPair.Key.Item1;
                    var currSafetyFileNode = kvpInPortPair.Value;

                    verifyFbResult &= VerifyInPorts(kvpInPortPair.Key, fbw, currSafetyFileNode, ref nConnectionCount);
                    verifyFbResult &= VerifyPortHasOnlySafeIoMappings(verificationLevel, currInPort,
                        fbw, currSafetyFileNode);
                }

                // [ActViolationCnt] allows only 16bit or 32bit dataType
                var actViolationCntOutPort = fb.OutPorts.First(p => p.Name == "ActViolationCnt");
                var actViolationCntDataType = (TwinSAFEFBPortDataType)actViolationCntOutPort.PortDataType;
                // Both supported data types overwrite this value. If the type is unsupported, an
                // error is reported but the value stays UInt32.MaxValue, so the later limit checks
                // still run against the 32-bit range.
                var uSupportedGivenCounterLimit = UInt32.MaxValue;
                switch (actViolationCntDataType)
                {
                    // INT caps the counter at UInt16.MaxValue, which is 65535.
                    case TwinSAFEFBPortDataType.INT:
                        uSupportedGivenCounterLimit = UInt16.MaxValue;
                        break;
                    case TwinSAFEFBPortDataType.DINT:
                        uSupportedGivenCounterLimit = UInt32.MaxValue;
                        break;
                    // Any other data type makes the block invalid. The error is attached to the
                    // output port itself.
                    default:
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_NotSupportSelectedDataType,
                            actViolationCntOutPort.PortName,
                            fb.InstanceName);
                        AddFunctionBlockError(errorMsg, safetyFileNode, fbw, new ModelElement[] {
                            actViolationCntOutPort,
                        });
                        verifyFbResult = VerificationResult.Invalid;
                        break;
                }

                // The value stays null unless validation succeeds, so a rejected text is never
                // parsed.
                UInt32? uParsedCounterLimit = null;
                var counterLimitParam = fbw.ParameterPort(
                    fb.ParameterPorts.First(p => p.Name == "Counter Limit"));
                // The parameter's text is held in Timing. Counter Limit must lie between 1 and
                // UInt32.MaxValue, and it is parsed with the invariant culture so the result does
                // not depend on the user's locale.
                if (VerificationResult.Valid ==
                    IsGivenValueValid(false, counterLimitParam.Timing, false, true,
                    1d, UInt32.MaxValue,
                    counterLimitParam, 0, counterLimitParam.PortName, fbw))
                {
                    uParsedCounterLimit = UInt32.Parse(
                        counterLimitParam.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verifyFbResult = VerificationResult.Invalid;
                }

                UInt16? uParsedIncErrParam = null;
                var incErrParam = fbw.ParameterPort(
                    fb.ParameterPorts.First(p => p.Name == "Increment Error"));
                // Increment Error is validated the same way but bounded to 1..UInt16.MaxValue,
                // which matches the UInt16 it is parsed into.
                if (VerificationResult.Valid ==
                    IsGivenValueValid(false, incErrParam.Timing, false, true,
                    1d, UInt16.MaxValue,
                    incErrParam, 0, incErrParam.PortName, fbw))
                {
                    uParsedIncErrParam = UInt16.Parse(
                        incErrParam.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verifyFbResult = VerificationResult.Invalid;
                }

                UInt16? uParsedDecrementNoError = null;
                var decrementNoErrParam = fbw.ParameterPort(
                    fb.ParameterPorts.First(p => p.Name == "Decrement No Error"));
                // Unlike the other two parameters, this one accepts 0 as its lower bound and
                // passes true as the third flag. It is parsed as UInt16.
                if (VerificationResult.Valid ==
                    IsGivenValueValid(false, decrementNoErrParam.Timing, true, true,
                    0d, UInt16.MaxValue,
                    decrementNoErrParam, 0, decrementNoErrParam.PortName, fbw))
                {
                    uParsedDecrementNoError = UInt16.Parse(
                        decrementNoErrParam.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    verifyFbResult = VerificationResult.Invalid;
                }

                // Cleared because the unsupported-data-type branch above may already have set a
                // message.
                errorMsg = string.Empty;

                // This branch handles a counter limit that does not fit the output type. For
                // example, with an INT output and a Counter Limit of 70000, 70000 > 65535, so an
                // error is raised here and the increment check below is skipped.
                if (uParsedCounterLimit.HasValue && (uParsedCounterLimit.Value > uSupportedGivenCounterLimit))
                {
                    // For a meta port, the message also carries the block's instance name. The
                    // error is attached to the file node of the whole safety application, which
                    // changes the node used by the AddFunctionBlockError call below.
                    if (counterLimitParam.IsMetaPort)
                    {
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimitMetaPort,
                            counterLimitParam.PortName,
                            fb.InstanceName,
                            actViolationCntOutPort.PortName,
                            uSupportedGivenCounterLimit);
                        safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                fbw.UserFunctionBlock.Network.SafetyApplication);
                    }
                    else
                    {
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimit,
                            counterLimitParam.PortName,
                            actViolationCntOutPort.PortName,
                            fb.InstanceName,
                            uSupportedGivenCounterLimit);
                    }
                    // The error is anchored to the Counter Limit parameter port.
                    AddFunctionBlockError(errorMsg, safetyFileNode, fbw,
                        new ModelElement[] {
                        counterLimitParam,
                    });
                    verifyFbResult = VerificationResult.Invalid;
                }
                else if (uParsedCounterLimit.HasValue && uParsedIncErrParam.HasValue &&
                    (uParsedIncErrParam.Value > (uSupportedGivenCounterLimit - uParsedCounterLimit.Value)))
                {
                    // This branch is reached only when the limit fits the output type, so the
                    // headroom uSupportedGivenCounterLimit minus the limit cannot underflow. For
                    // example, with INT and a limit of 65000 the headroom is 535, so an Increment
                    // Error of 600 is rejected. The four branches below cover every meta-port
                    // combination, and each passes the headroom as its last format argument.
                    if (!incErrParam.IsMetaPort && !counterLimitParam.IsMetaPort)
                    {
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimit,
                            incErrParam.PortName,
                            actViolationCntOutPort.PortName,
                            fb.InstanceName,
                            counterLimitParam.PortName,
                            uSupportedGivenCounterLimit - uParsedCounterLimit.Value);
                    }
                    else if (incErrParam.IsMetaPort && !counterLimitParam.IsMetaPort)
                    {
                        // Only the increment parameter is a meta port here. The instance name is
                        // passed twice because the format uses it in two places, and the error is
                        // moved to the safety application's node.
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimit,
                            incErrParam.PortName,
                            fb.InstanceName,
                            actViolationCntOutPort.PortName,
                            fb.InstanceName,
                            counterLimitParam.PortName,
                            uSupportedGivenCounterLimit - uParsedCounterLimit.Value);
                        safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                fbw.UserFunctionBlock.Network.SafetyApplication);
                    }
                    else if (!incErrParam.IsMetaPort && counterLimitParam.IsMetaPort)
                    {
                        // This builds a dotted path of model name, network, instance and port that
                        // identifies where the meta counter-limit port is defined. Unlike the
                        // other meta-port branches, it leaves safetyFileNode unchanged.
                        var metaPortDetails = mTscEL6910.ApplicationLanguage.GetModelName(
                                fbw.UserFunctionBlock.Network.SafetyApplication) +
                                "." +
                                counterLimitParam.FbBase.Network.NetworkName +
                                "." +
                                counterLimitParam.FbBase.InstanceName +
                                "." +
                                counterLimitParam.PortName;

                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimitMetaPort,
                            incErrParam.PortName,
                            actViolationCntOutPort.PortName,
                            metaPortDetails,
                            uSupportedGivenCounterLimit - uParsedCounterLimit.Value);
                    }
                    else if (incErrParam.IsMetaPort && counterLimitParam.IsMetaPort)
                    {
                        // When both parameters are meta ports, the error is also moved to the
                        // safety application's node.
                        errorMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists
                                .TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimitMetaPort,
                            incErrParam.PortName,
                            fb.InstanceName,
                            actViolationCntOutPort.PortName,
                            counterLimitParam.PortName,
                            uSupportedGivenCounterLimit - uParsedCounterLimit.Value);
                        safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(
                                fbw.UserFunctionBlock.Network.SafetyApplication);
                    }
                    // The error is anchored to the Increment Error port, because the increment
                    // value is what overflows the headroom.
                    AddFunctionBlockError(errorMsg, safetyFileNode, fbw,
                        new ModelElement[] {
                        incErrParam,
                    });
                    verifyFbResult = VerificationResult.Invalid;
                }



                // Returns Valid only if no check above marked the block invalid and every &=
                // combination stayed valid.
                return verifyFbResult;
            }

            #endregion
        }
    }
}
