/*
 * Verifies multiply, divide and counter function blocks for the EL6910 target. Multiply and divide
 * reuse the add-block check, and multiply also rejects a 16-bit output when either input is 32
 * bits wide. The counter check tallies qualifying inputs through a shared helper that updates two
 * counters by reference, then reports blocks without an active, connected input. It finally checks
 * the preset value and counter limit against the numeric range of the output type. Errors are
 * recorded through AddFunctionBlockError, and each method returns a combined VerificationResult.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Microsoft.VisualStudio.Modeling;
    using System;
    using System.Linq;

    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region VerifierEL6910
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            #region FunctionBlocks
            protected virtual VerificationResult VerifyFbMul(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                string msg = String.Empty;

                // The add-block result replaces the initial Valid, so any failure found there
                // carries into the multiply result. The size check below can only set Invalid.
                result = VerifyFbAdd(verificationLevel, fbw, safetyFileNode);

                // Takes the first and last in-ports as the two operands and the last out-port as
                // the product. First and Last throw on an empty port list.
                InPort in1 = fb.InPorts.First();
                InPort in2 = fb.InPorts.Last();
                OutPort out1 = fb.OutPorts.Last();

                // Example: in1 is 32 bits, in2 is 16 bits and out1 is 16 bits, so an error is
                // added. With both inputs at 16 bits, this check is skipped.
                if (((TwinSAFEFBPortDataType)in1.PortDataType).GetBitSize() == 32 || ((TwinSAFEFBPortDataType)in2.PortDataType).GetBitSize() == 32)
                {
                    if (((TwinSAFEFBPortDataType)out1.PortDataType).GetBitSize() == 16)
                    {
                        msg = String.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbMul_AnalogIn1And2Is32BitAnalogOut16Bit, fb.InstanceName);
                        this.AddFunctionBlockError(msg, safetyFileNode, fbw, new ModelElement[] { fb });
                        result = VerificationResult.Invalid;
                    }
                }
                
                return result;
            }

            protected virtual VerificationResult VerifyFbDiv(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                return this.VerifyFbAdd(verificationLevel, fbw, safetyFileNode);
            }
            #endregion

            #region PosFunctionBlocks
            protected virtual VerificationResult VerifyFbCounter(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                FBCounter fbCnt = fb as FBCounter;

                const int minCount = 1;

                int standaloneAndConnectedIn1Count = 0;
                int standaloneAndConnectedIn2Count = 0;
                string msg = String.Empty;

                var fbInPorts = this.GetInPorts(fbw, safetyFileNode);

                // Only inputs whose VarId is above 1 are counted. The helper raises the two
                // counters by reference, and its result is merged into the result with &=.
                foreach (var fbInput in fbInPorts.Where(i => i.Key.Item2.VarId > 1))
                {
                    var fbSafetyFileNode = fbInput.Value;
                    result &= VerifyFbAndFbOrFbCntInPorts(fbInput.Key, fbw, fbSafetyFileNode, ref standaloneAndConnectedIn1Count, ref standaloneAndConnectedIn2Count);
                }

                // With minCount at 1, the error fires only when no qualifying first-group input
                // was counted.
                if (standaloneAndConnectedIn1Count < minCount)
                {
                    msg = String.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCounter_FBDoesNotHaveActiveAndConnectedInPort, fb.InstanceName);
                    this.AddFunctionBlockError(msg, safetyFileNode, fbw, new ModelElement[] { fb });
                    result = VerificationResult.Invalid;
                }

                // This extra check runs only when the block sits inside a user function block.
                if (fbw.UserFunctionBlock != null)
                {
                    if (standaloneAndConnectedIn2Count < minCount)
                    {
                        // Ports linked to the enclosing group are considered only if some port is
                        // a meta port. Non-meta ports that are standalone-active and connected to
                        // local group block ports are added to the second count, with no VarId
                        // filter.
                        if (fbInPorts.Any(i => i.Key.Item1.IsMetaPort))
                        {
                            standaloneAndConnectedIn2Count += fbInPorts.Count(i => !(i.Key.Item1 is MetaInPort) &&
                                                                                    this.IsInPortStandaloneActive(i.Key.Item2) &&
                                                                                    this.IsPortConnectedToLocalGroupFbPorts(i.Key.Item1));

                            if (standaloneAndConnectedIn2Count < minCount)
                            {
                                // The error goes to the safety file node of the network's safety
                                // application rather than the node passed in. It marks the
                                // enclosing user function block, and its message names both
                                // instances.
                                SafetyFileNode fbSafetyApplication = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                                msg = String.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCounter_InnerFBDoesNotHaveActiveAndConnectedInPort, fbw.UserFunctionBlock.InstanceName, fb.InstanceName);
                                this.AddFunctionBlockError(msg, fbSafetyApplication, fbw, new ModelElement[] { fbw.UserFunctionBlock });
                                result = VerificationResult.Invalid;
                            }
                        }
                    }
                }
                
                // The counter's last out-port type chooses the allowed range for both parameters.
                // The fb-as-FBCounter cast gives null for other block types, so this line needs a
                // counter.
                OutPort fbCntOu1 = fbCnt.OutPorts.Last();

                // First with a predicate throws if no parameter port has exactly this name.
                ParameterPort fbCntCntLmt = fbCnt.ParameterPorts.First(p => p.PortName == "Counter Limit");
                ParameterPort fbCntPstVal = fbCnt.ParameterPorts.First(p => p.PortName == "Preset Value");
                // The ranges are UINT 0..65535, UDINT 0..4294967295, INT -32768..32767 and DINT
                // -2147483648..2147483647. Any other output type skips the parameter range checks.
                switch ((TwinSAFEFBPortDataType)fbCntOu1.PortDataType)
                {
                    case TwinSAFEFBPortDataType.UINT:
                        result &= IsGivenValueValid(false, fbCntPstVal.Timing, true, true, 0, Math.Pow(2, 16) - 1, fbCntPstVal, 0, fbCntPstVal.PortName, fbw);
                        result &= IsGivenValueValid(false, fbCntCntLmt.Timing, true, true, 0, Math.Pow(2, 16) - 1, fbCntCntLmt, 0, fbCntCntLmt.PortName, fbw);
                        break;
                    case TwinSAFEFBPortDataType.UDINT:
                        result &= IsGivenValueValid(false, fbCntPstVal.Timing, true, true, 0, Math.Pow(2, 32) - 1, fbCntPstVal, 0, fbCntPstVal.PortName, fbw);
                        result &= IsGivenValueValid(false, fbCntCntLmt.Timing, true, true, 0, Math.Pow(2, 32) - 1, fbCntCntLmt, 0, fbCntCntLmt.PortName, fbw);
                        break;
                    case TwinSAFEFBPortDataType.INT:
                        result &= IsGivenValueValid(false, fbCntPstVal.Timing, true, true, -Math.Pow(2, 15), Math.Pow(2, 15) - 1, fbCntPstVal, 0, fbCntPstVal.PortName, fbw);
                        result &= IsGivenValueValid(false, fbCntCntLmt.Timing, true, true, -Math.Pow(2, 15), Math.Pow(2, 15) - 1, fbCntCntLmt, 0, fbCntCntLmt.PortName, fbw);
                        break;
                    case TwinSAFEFBPortDataType.DINT:
                        result &= IsGivenValueValid(false, fbCntPstVal.Timing, true, true, -Math.Pow(2, 31), Math.Pow(2, 31) - 1, fbCntPstVal, 0, fbCntPstVal.PortName, fbw);
                        result &= IsGivenValueValid(false, fbCntCntLmt.Timing, true, true, -Math.Pow(2, 31), Math.Pow(2, 31) - 1, fbCntCntLmt, 0, fbCntCntLmt.PortName, fbw);
                        break;
                }
         
                // This can be Invalid from the input-count errors even when both parameter checks
                // pass.
                return result;
            }
            #endregion
        } 
        #endregion


    }
}
