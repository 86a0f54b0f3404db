/*
 * Verifies three kinds of EL6910 safety function blocks: compare, scaling and speed. Each method
 * starts from Valid, runs a fixed series of checks, reports each failure through
 * AddFunctionBlockError and sets the result to Invalid. Results from shared helpers are merged in
 * with &=. The compare check counts connected inputs through VerifyInPorts and matches that count
 * to the voting mode. The scaling and speed checks require an active, connected first input and
 * connected meta inputs, then range-check parameter ports with IsGivenValueValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using System.Windows.Controls;

using EnvDTE;
using Microsoft.VisualStudio.Modeling;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            #region FBCompare
            protected virtual VerificationResult VerifyFbCompare(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // A direct check that fails assigns Invalid outright, while helper results are
                // folded in with &=.
                VerificationResult result = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;

                // Every VerifyInPorts call below adds to this counter by ref, so it ends up as the
                // total for all input pairs.
                int nrConnectedInputs = 0;
                // The wrapped block is expected to be an FBCompare, because its mode flags and
                // parameter ports are read from this cast.
                FBCompare fbCompare = fb as FBCompare;

                string message = string.Empty;

                // The three mode flags are tested on their own, apart from the CompareMode value
                // in the switch below. If none is set, an error is added, but the input-count
                // check still runs.
                if (!fbCompare.CompareMode_1oo2 &&
                    !fbCompare.CompareMode_2oo3 &&
                    !fbCompare.CompareMode_3oo5)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCompare_OneOfComparisonModesHasToBeActive, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, new[] { fb });
                    result = VerificationResult.Invalid;
                }

                // Each pair of input ports comes with its own file node, and that node is passed
                // on instead of the block's node.
                foreach (KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode> input in GetInPorts(fbw, safetyFileNode))
                {
                    SafetyFileNode safetyFileNodeTemp = input.Value;
                    result &= VerifyInPorts(input.Key, fbw, safetyFileNodeTemp, ref nrConnectedInputs);
                }

                // Check the proper amount of active and connected inports
                switch ((FBCompareMode)fbCompare.CompareMode)
                {
                    // The count must be exactly 2. For example, three connected inputs in 1oo2
                    // mode fail just as one would.
                    case FBCompareMode.FBCompareMode_1OutOf2:
                        {
                            if (nrConnectedInputs != 2)
                            {
                                message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCompare_First2InPortsHaveToBeActiveAndConnected, fb.InstanceName);
                                AddFunctionBlockError(message, safetyFileNode, fbw, new[] { fb });
                                result = VerificationResult.Invalid;
                            }

                            break;
                        }

                    // As in the 1oo2 case, the count must match exactly: two or four connected
                    // inputs both give this error.
                    case FBCompareMode.FBCompareMode_2OutOf3:
                        {
                            if (nrConnectedInputs != 3)
                            {
                                message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCompare_First3InPortsHaveToBeActiveAndConnected, fb.InstanceName);
                                AddFunctionBlockError(message, safetyFileNode, fbw, new[] { fb });
                                result = VerificationResult.Invalid;
                            }

                            break;
                        }

                    // 3oo5 needs all five inputs counted. Any count from 0 to 4 fails here.
                    case FBCompareMode.FBCompareMode_3OutOf5:
                        {
                            if (nrConnectedInputs != 5)
                            {
                                message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbCompare_AllInPortsHaveToBeActiveAndConnected, fb.InstanceName);
                                AddFunctionBlockError(message, safetyFileNode, fbw, new[] { fb });
                                result = VerificationResult.Invalid;
                            }

                            break;
                        }
                }


                // Check params
                var inactiveTolerancePort = (ParameterPort)fbCompare.ParameterPorts.First();
                // The first parameter port is range-checked against 0 to 4294967295, the full
                // unsigned 32-bit range.
                result &= IsGivenValueValid(false, inactiveTolerancePort.Timing, true, true, 0, 4294967295, inactiveTolerancePort, 0, inactiveTolerancePort.PortName, fbw);

                var resultErrorsResetPort = (ParameterPort)fbCompare.ParameterPorts.Last();
                // The last parameter port gets the unsigned 16-bit range 0 to 65535. Its first
                // flag and offset argument (true, -10) differ from the call above.
                result &= IsGivenValueValid(true, resultErrorsResetPort.Timing, true, true, 0, 65535, resultErrorsResetPort, -10, resultErrorsResetPort.PortName, fbw);

                return result;
            }
            #endregion

            #region FBScaling
            /// <summary>
            /// The wrapped block is cast to FBScaling, whose named parameter ports and AnalogOut
            /// port are read below.
            /// </summary>
            protected virtual VerificationResult VerifyFbScaling(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;
                FBScaling fbScaling = fb as FBScaling;

                string message = string.Empty;

                // Verify the AnalogIn
                InPort input = fb.InPorts.First();

                // First() throws on an empty port list, so this test only skips a null first
                // element.
                if (input != null)
                {
                    // An inactive input and an unconnected input give the same error. It is
                    // attached to the input port, not the whole block.
                    if (!IsInPortStandaloneActive(input) || !IsPortConnected(input))
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbScaling_InPortHasToBeActiveAndConnected, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, new ModelElement[] { input });
                        result = VerificationResult.Invalid;
                    }
                }

                // Verify the MetaInPorts
                result &= VerifyMetaInportsConnected(fbw, safetyFileNode);


                // Verify the Scaling Factor Multiplier
                var scalingFactorMultiplier = (ParameterPort)fbScaling.ParameterPorts.First(pm => pm.Name == "Scaling Factor Multiplier");
                // Parameter ports are found by exact name, so First throws
                // InvalidOperationException if no port has that name. The multiplier may range
                // from 0 to 65535.
                result &= IsGivenValueValid(false, scalingFactorMultiplier.Timing, false, true, 0, 65535, (FunctionBlockPort)scalingFactorMultiplier, 0, "Scaling Factor Multiplier", fbw);

                // Verify the Scaling Factor Divisor
                var scalingFactorDivisor = (ParameterPort)fbScaling.ParameterPorts.First(pm => pm.Name == "Scaling Factor Divisor");
                // The divisor is checked against the same 0 to 65535 range and flags as the
                // multiplier.
                result &= IsGivenValueValid(false, scalingFactorDivisor.Timing, false, true, 0, 65535, (FunctionBlockPort)scalingFactorDivisor, 0, "Scaling Factor Divisor", fbw);

                // Verify the Scaling Offset
                var scalingFactorOffset = (ParameterPort)fbScaling.ParameterPorts.First(pm => pm.Name == "Scaling Offset");
                // AnalogOut has only signed, so use only Min/Max - signed
                TwinSAFEFBPortDataType outputDataType = (TwinSAFEFBPortDataType)((FunctionBlockPort)fbScaling.OutPorts.First(p => p.Name == "AnalogOut")).PortDataType;

                // The offset range follows the AnalogOut type. Types that match no case leave the
                // offset unchecked.
                switch (outputDataType)
                {
                    case TwinSAFEFBPortDataType.INT:
                    // A 16-bit output allows offsets from -32768 to 32767.
                    case TwinSAFEFBPortDataType.AT15TIMER_INT: result &= IsGivenValueValid(false, scalingFactorOffset.Timing, true, true, -32768, 32767, (FunctionBlockPort)scalingFactorOffset, 0, "Scaling Offset", fbw); break;
                    case TwinSAFEFBPortDataType.DINT:
                    // A 32-bit output allows offsets from -2147483648 to 2147483647.
                    case TwinSAFEFBPortDataType.AT15TIMER_DINT: result &= IsGivenValueValid(false, scalingFactorOffset.Timing, true, true, -2147483648, 2147483647, (FunctionBlockPort)scalingFactorOffset, 0, "Scaling Offset", fbw); break;
                }


                // Verify the Watchdog
                var watchdogTime = (ParameterPort)fbScaling.ParameterPorts.First(pm => pm.Name == "Watchdog (ms)");
                // 655350 is ten times 65535. The offset argument -10 matches the one used for the
                // compare block's last parameter.
                result &= IsGivenValueValid(true, watchdogTime.Timing, true, true, 0, 655350, watchdogTime, -10, "Watchdog (ms)", fbw);

                return result;
            }
            #endregion

            #region FBSpeed
            /// <summary>
            /// The FBSpeed cast is kept in a variable named fbScaling, and only its Overflow flag
            /// is read.
            /// </summary>
            protected virtual VerificationResult VerifyFbSpeed(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;
                FBSpeed fbScaling = fb as FBSpeed;

                string message = string.Empty;

                // Verify the AnalogIn
                InPort input = fb.InPorts.First();

                if (input != null)
                {
                    if (!IsInPortStandaloneActive(input) || !IsPortConnected(input))
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbSpeed_InPortHasToBeActiveAndConnected, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, new ModelElement[] { input });
                        result = VerificationResult.Invalid;
                    }
                }

                // Verify the MetaInPorts
                result &= VerifyMetaInportsConnected(fbw, safetyFileNode);


                // Verify the Time Interval
                var timeInterval = (ParameterPort)fb.ParameterPorts.First();
                // The first parameter port is treated as the time interval and checked against 0
                // to 65535.
                result &= IsGivenValueValid(false, timeInterval.Timing, false, true, 0, 65535, (FunctionBlockPort)timeInterval, 0, "Time Interval (ms)", fbw);

                
                // Verify the compatibility of the Input and Output types
                OutPort speedOut = fb.OutPorts.Last();
                // The input port's data type is paired with the last output port's type to decide
                // which combination rule below applies.
                var inType = (TwinSAFEFBPortDataType)((FunctionBlockPort)input).PortDataType;
                var outType = (TwinSAFEFBPortDataType)((FunctionBlockPort)speedOut).PortDataType;

                // An AT15TIMER input (INT or DINT) cannot feed a plain INT or DINT output. For
                // example, an AT15TIMER_DINT input with an INT output fails here, and the Overflow
                // check in the else branch is skipped.
                if ((inType == TwinSAFEFBPortDataType.AT15TIMER_INT ||
                     inType == TwinSAFEFBPortDataType.AT15TIMER_DINT) &&

                     (outType == TwinSAFEFBPortDataType.INT ||
                      outType == TwinSAFEFBPortDataType.DINT))
                {
                    message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbSpeed_InPortAndOutPortDataTypeCannotCombine, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, new ModelElement[] { fb });
                    result = VerificationResult.Invalid;
                }
                else
                {
                    // This branch is reached only for a non-timer input or a non-plain output.
                    // Output types other than INT and DINT pass with no further check.
                    if (outType == TwinSAFEFBPortDataType.INT ||
                        outType == TwinSAFEFBPortDataType.DINT)
                    {
                        // A plain INT or DINT speed output is accepted only when Overflow is set
                        // on the block. Otherwise the unsigned-value error is raised.
                        if (!fbScaling.Overflow)
                        {
                            message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFbSpeed_SpeedOutPortIsUnsignedValue, fb.InstanceName);
                            AddFunctionBlockError(message, safetyFileNode, fbw, new ModelElement[] { fb });
                            result = VerificationResult.Invalid;
                        }
                    }
                }
             
                // The result is Invalid if any direct check failed, combined with every helper
                // result through &=.
                return result;
            }
            #endregion
        }
    }
}
