/*
 * Validates the SLI function block and its SLI2 variant for the EL6910 target before code is
 * generated, reporting problems to the error list and returning a combined VerificationResult.
 * VerifyFbSli checks every in-port, sharing a running count nCnt across them, and checks each
 * port's safe I/O mappings. It then parses the "Limit pos" and "Limit neg" parameters as unsigned
 * integers and checks that they fit the signed type of the "PositionDiff" output. VerifyFbSli2
 * runs all of those checks first, then adds rules that apply only when overflow is allowed: the
 * analog in-port's type, and how it pairs with the analog out-port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using System.Globalization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE80;
using EnvDTE;

using TargetSystemConfigHSafetyPLC = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigHSafetyPLC;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Verifier to avoid generating code

        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {
            #region Checks for EL6910 FBs
            /// <summary>
            /// Returns Invalid if any in-port check, parameter check or range check fails. There is
            /// no early return, so every problem found in one pass is reported, not just the first.
            /// </summary>
            private VerificationResult VerifyFbSli(
                VerificationLevel verificationLevel,
                FunctionBlockWrapper fbw,
                SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;

                string errMessage = "";

                // Passed by ref to VerifyInPorts, so the count carries across all in-ports of this
                // block instead of restarting for each port.
                int nCnt = 0;

                // Each key pairs two in-ports and comes with its own file node from the dictionary
                // value. Both checks use that node rather than the caller's safetyFileNode, and
                // only the first in-port of the pair is checked for safe I/O mappings.
                foreach (KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode> kvp in GetInPorts(fbw, safetyFileNode))
                {
                    var inPort = kvp.Key.Item1;
                    var fileNode = kvp.Value;

                    // Results are combined with &= so checking goes on over all ports after one of
                    // them fails.
                    result &= VerifyInPorts(kvp.Key, fbw, fileNode, ref nCnt);
                    result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, fileNode);
                }

                // First throws if the block has no "PositionDiff" out-port. That port's data type
                // sets the allowed range for both limits below.
                OutPort outPort = (fb.OutPorts.First(p => p.Name == "PositionDiff"));
                var datatype = (TwinSAFEFBPortDataType)outPort.PortDataType;

                // Length Limit pos
                uint? limitPos = null;
                // The parameter text is held in Timing. It is parsed only after IsGivenValueValid
                // accepts it for the range 0 to uint.MaxValue.
                var limitPosPort = fbw.ParameterPort(fb.ParameterPorts.First(p => p.Name == "Limit pos"));
                if (VerificationResult.Valid ==
                    IsGivenValueValid(false, limitPosPort.Timing, true, true, 0d, uint.MaxValue,
                        limitPosPort, 0, limitPosPort.PortName, fbw))
                {
                    limitPos = uint.Parse(limitPosPort.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    // limitPos stays null here, so the data-type range check below is skipped for
                    // this limit.
                    result = VerificationResult.Invalid;
                }
                // Length Limit neg
                uint? limitNeg = null;
                var limitNegPort = fbw.ParameterPort(fb.ParameterPorts.First(p => p.Name == "Limit neg"));
                if (VerificationResult.Valid ==
                    IsGivenValueValid(false, limitNegPort.Timing, true, true, 0d, uint.MaxValue,
                        limitNegPort, 0, limitNegPort.PortName, fbw))
                {
                    limitNeg = uint.Parse(limitNegPort.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = VerificationResult.Invalid;
                }

                // Example: with an INT output, a limit of 40000 exceeds short.MaxValue (32767) and
                // is rejected, while 30000 passes. With DINT the bound is int.MaxValue
                // (2147483647), so 40000 passes and 3000000000 fails.
                if (datatype == TwinSAFEFBPortDataType.INT)
                {
                    if (limitPos.HasValue && limitPos.Value > short.MaxValue)
                    {
                        errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeOutPort, limitPosPort.Name, fb.InstanceName, outPort.Name, short.MaxValue);
                        // For a meta port the message uses the inner-port wording. The error is
                        // attached to the file node of the safety application that owns the user
                        // function block's network, not to the caller's node.
                        if (limitPosPort.IsMetaPort)
                        {
                            errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort, limitPosPort.Name, fb.InstanceName, outPort.Name, short.MaxValue);
                            // The parameter is reassigned for the rest of this call, so a later
                            // Limit neg error is also filed under this node.
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(errMessage, safetyFileNode, fbw, limitPosPort);
                        result = VerificationResult.Invalid;
                    }
                    if (limitNeg.HasValue && limitNeg.Value > short.MaxValue)
                    {
                        errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeOutPort, limitNegPort.Name, fb.InstanceName, outPort.Name, short.MaxValue);
                        if (limitNegPort.IsMetaPort)
                        {
                            errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort, limitNegPort.Name, fb.InstanceName, outPort.Name, short.MaxValue);
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(errMessage, safetyFileNode, fbw, limitNegPort);
                        result = VerificationResult.Invalid;
                    }
                }
                else if (datatype == TwinSAFEFBPortDataType.DINT)
                {
                    // Same pattern as the INT branch, with int.MaxValue as the bound. Here the
                    // non-meta message uses the "not valid" wording, not the "not compatible" one.
                    if (limitPos.HasValue && limitPos.Value > int.MaxValue)
                    {
                        errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotValidWithDataTypeOutPort, limitPosPort.Name, fb.InstanceName, outPort.Name, int.MaxValue);
                        if (limitPosPort.IsMetaPort)
                        {
                            errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort, limitPosPort.Name, fb.InstanceName, outPort.Name, int.MaxValue);
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(errMessage, safetyFileNode, fbw, limitPosPort);
                        result = VerificationResult.Invalid;
                    }
                    if (limitNeg.HasValue && limitNeg.Value > int.MaxValue)
                    {
                        errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotValidWithDataTypeOutPort, limitNegPort.Name, fb.InstanceName, outPort.Name, int.MaxValue);
                        if (limitNegPort.IsMetaPort)
                        {
                            errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort, limitNegPort.Name, fb.InstanceName, outPort.Name, int.MaxValue);
                            safetyFileNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockMultiSettingError(errMessage, safetyFileNode, fbw, limitNegPort);
                        result = VerificationResult.Invalid;
                    }
                }
                else
                {
                    // Any PositionDiff type other than INT or DINT is an error reported against
                    // the out-port, and neither limit gets a range check.
                    errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli_OutPortHasInvalidDataType, outPort.PortName, fb.InstanceName);
                    AddFunctionBlockError(errMessage, safetyFileNode, fbw, outPort);
                    result = VerificationResult.Invalid;
                }

                return result;
            }

            /// <summary>
            /// Adds SLI2-only rules on top of every SLI check. Errors here are filed under this
            /// method's own safetyFileNode, because a reassignment inside VerifyFbSli does not
            /// reach this copy of the parameter.
            /// </summary>
            private VerificationResult VerifyFbSli2(
                VerificationLevel verificationLevel,
                FunctionBlockWrapper fbw,
                SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerifyFbSli(verificationLevel, fbw, safetyFileNode);                          
            
                var fb = (fbw.FunctionBlock as FBSLI2);
                string errMessage = string.Empty;

                // The rules below run only when OverflowAllowed is set. Otherwise the result is
                // exactly what VerifyFbSli returned.
                if(fb.OverflowAllowed)
                {
                    // Only the first in-port with an analog value type is examined. If there is
                    // none, no further rule applies, including the out-port pairing.
                    InPort InPort = fb.InPorts.FirstOrDefault(i => ((TwinSAFEFBPortDataType)i.PortDataType).IsAnalogValue());
                    
                    if (InPort != null)
                    {
                        TwinSAFEFBPortDataType InPortDataType = (TwinSAFEFBPortDataType)InPort.PortDataType;
                        
                        // When overflow is allowed, a signed INT or DINT input is rejected.
                        if(InPortDataType == TwinSAFEFBPortDataType.INT || InPortDataType == TwinSAFEFBPortDataType.DINT)
                        {
                            errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli2_UnsignedDataTypeValidForInPort,InPort.PortName);
                            AddFunctionBlockError(errMessage, safetyFileNode, fbw, InPort);
                            result = VerificationResult.Invalid;
                        }
                        // This is looked up even when the in-port type was already rejected, so
                        // both errors can be reported together.
                        OutPort OutPort = fb.OutPorts.FirstOrDefault(i => ((TwinSAFEFBPortDataType)i.PortDataType).IsAnalogValue());

                        if (OutPort != null)
                        {
                            TwinSAFEFBPortDataType OutPortDataType = (TwinSAFEFBPortDataType)OutPort.PortDataType;

                            // A 16-bit input paired with a DINT output is rejected, and the error
                            // is attached to the in-port. For example, a 16-bit in-port with a
                            // DINT out-port fails here, while the same in-port with an INT
                            // out-port passes this check.
                            if(InPortDataType.GetBitSize() == 16 && OutPortDataType == TwinSAFEFBPortDataType.DINT)
                            {
                                errMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSli2_CombinationDataTypeInPortAndOutPortNotAllowed,InPort.PortName, OutPort.PortName);
                                AddFunctionBlockError(errMessage, safetyFileNode, fbw, InPort);
                                result = VerificationResult.Invalid;
                            }
                        }
                    }
                }
                // Invalid if VerifyFbSli failed or either overflow rule above fired.
                return result;
            }
            #endregion
        }
        #endregion
    }
}
