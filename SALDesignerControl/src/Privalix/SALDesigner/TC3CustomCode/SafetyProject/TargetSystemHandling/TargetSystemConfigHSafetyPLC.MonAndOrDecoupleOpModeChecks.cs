/*
 * Checks the input wiring and timing parameters of FBMon, AND, OR, decouple and op-mode function
 * blocks when a safety project is verified. Each verify method starts at Valid and folds every
 * per-port check into its result with &=. While doing so it counts connected source ports and meta
 * ports, and it records a function-block error whenever a minimum count is not reached. Errors
 * about the block itself go to the given safety file node. Errors about meta-port counts are
 * attached to the enclosing user function block, in the file node of the network's safety
 * application. VerifyFbMon walks the block's own in-ports and their slave ports, while the other
 * methods work on the port pairs and file nodes returned by GetInPorts.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.VisualStudio.Modeling;

using Privalix.TwinCAT.XAE.Vsx;

using BA = FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            #region virtual methods
            /// <summary>
            /// Validates both channels of each paired input group, the EDM reset times, the Restart
            /// port and the delay-time parameter. It then requires at least one source port on the
            /// first channel of groups 8 to 11, plus a meta-port connection when the block sits
            /// inside a user function block.
            /// </summary>
            protected virtual VerificationResult VerifyFbMon(
                VerificationLevel verificationLevel, BA.FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                BA.FunctionBlock fb = fbw.FunctionBlock;

                // These totals collect only the first-channel counts of ports whose ObjectIndex is
                // 8 to 11; other paired ports are still validated but add nothing.
                int cntSourcePortsChA = 0;
                int cntMetaPortFbsChA = 0;
                int cntMetaPortOfUsercFbsChA = 0;
                string strErrDesc = string.Empty;

                // Remembers the counted first-channel ports so that the meta-port fallback below
                // can visit them again without filtering the ports a second time.
                List<BA.InPort> pairedGroupInPortsFirstChannel = new List<FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>();

                foreach (BA.InPort inPort in fb.InPorts)
                {
                    // Ignore non-group ports
                    switch (((BA.NamedElement)inPort).Name)
                    {
                        // Restart and the EDM ports are matched by element name and excluded from
                        // the two-channel check; they are handled separately after the loop.
                        case "Restart": continue;
                        case "EDM1": continue;
                        case "EDM2": continue;
                        default:
                            break;
                    }

                    // The slave is the port's second channel. Only ports that have one reach the
                    // list below, so GetSlave on a listed port later is expected to return a port.
                    BA.InPort slaveInPort = inPort.GetSlave();
                    // Ignore all meta ports
                    if (null == slaveInPort) continue;

                    // Per-port results written by ArePortsValidOfTwoChannelConfig. The check runs
                    // for every paired port, but these values are added to the totals only when
                    // ObjectIndex is greater than 7 and less than 12, i.e. for indices 8, 9, 10
                    // and 11.
                    int cntSourcePortsChAIt = 0;
                    int cntMetaPortFbsShortAIt = 0;
                    int cntMetaPortsOfUserFbsChAIt = 0;
                    // Check if two channels are configured correct and do not have safe IO mappings
                    result &= ArePortsValidOfTwoChannelConfig(
                        verificationLevel, inPort, slaveInPort, fbw, safetyFileNode,
                        out cntSourcePortsChAIt, out cntMetaPortFbsShortAIt, out cntMetaPortsOfUserFbsChAIt);

                    // We only count for first channel
                    // and only for group ports without EDM ports and Restart ports
                    if (((BA.FunctionBlockPort)inPort).ObjectIndex > 7 &&
                        ((BA.FunctionBlockPort)inPort).ObjectIndex < 12)
                    {
                        // Increment number of source ports if more than one source channel is configured
                        cntSourcePortsChA += cntSourcePortsChAIt;
                        cntMetaPortFbsChA += cntMetaPortFbsShortAIt;
                        cntMetaPortOfUsercFbsChA += cntMetaPortsOfUserFbsChAIt;
                        pairedGroupInPortsFirstChannel.Add(inPort);
                    }
                }

                // Check if EDM input ports have correct reset time
                result &= VerifyEdmInPortsResetTime(fbw, safetyFileNode);

                // Find InPort "Restart"
                BA.InPort restartInPort = fb.InPorts.FirstOrDefault(p => ((BA.FunctionBlockPort)p).PortName == "Restart");

                // The block is used as an FBMon for its ManualFunctionTest flag and for the
                // delay-time parameter lookup below.
                BA.FBMon pbFbMon = fb as BA.FBMon;
                if (null != restartInPort)
                {
                    // Restart must be wired only while manual function test is enabled. If the
                    // block has no port named Restart, none of the restart checks run.
                    if (pbFbMon.ManualFunctionTest)
                    {
                        if (!IsPortConnected(restartInPort))
                        {
                            // The resource text is used as it is, with no format arguments.
                            strErrDesc = string.Format(
                                Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMon);
                            AddFunctionBlockError(strErrDesc, safetyFileNode, fbw, fb);

                            result &= VerificationResult.Invalid;
                        }

                        // Check if restart port inherits meta port connection
                        result &= VerifyMetaPortConnected(restartInPort, fbw);
                    }
                }

                // Verify if min delay time of restart pulse is correct
                BA.ParameterPort pairedGroupDelayTime = pbFbMon.ParameterPorts.First(p => p.PortName == "Delay Time (ms)");
                // The parameter is found by port name with First, so the block must have a port
                // called "Delay Time (ms)" or the lookup throws. Its Timing is checked against the
                // bounds 100 and 30000.
                result &= IsGivenValueValid(
                    true, pairedGroupDelayTime.Timing, false, false,
                    100d,
                    30000d,
                    pairedGroupDelayTime,
                    -10, pairedGroupDelayTime.PortName, fbw);

                // Adding an error to the FB MON if no input port is set
                if (cntSourcePortsChA < 1)
                {
                    // Raised when no source port was counted on the first channel of groups 8 to
                    // 11; a single counted port is enough.
                    strErrDesc = string.Format(
                        Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActivePorts,
                        ((BA.FunctionBlockBase)fb).InstanceName);
                    AddFunctionBlockError(strErrDesc, safetyFileNode, fbw, fb);

                    result &= VerificationResult.Invalid;
                }

                // Adding an error to the FB if min number of meta ports are not connected
                // The higher-level edit control performs this check
                if (null != fbw.UserFunctionBlock && cntMetaPortFbsChA < 1 && cntMetaPortOfUsercFbsChA > 0)
                {
                    // Go through all paired group input ports
                    foreach (BA.InPort ipGpFirstChannel in pairedGroupInPortsFirstChannel)
                    {
                        // When the block is inside a user function block, no meta port was counted
                        // and some meta ports of the user block were counted, each listed group is
                        // recounted channel by channel.
                        BA.InPort ipGpSecondChannel = ipGpFirstChannel.GetSlave();
                        if (IsInPortFirstChannelOfGroupActive(ipGpFirstChannel) &&
                            IsPortConnected(ipGpFirstChannel))
                        {
                            // A connected, active channel counts when its usages list is null or
                            // none of its usages has a variable with no source usages. For
                            // example, one usage whose variable has zero source usages gives a
                            // Count of 1, so that channel is not counted.
                            if (null == ipGpFirstChannel.FbPortUsages || 
                                0 == ipGpFirstChannel.FbPortUsages.Count(
                                    i => null != i.Variable && 
                                    (null == i.Variable.SourceUsages || 0 == i.Variable.SourceUsages.Usages.Count)))
                            {
                                ++cntMetaPortFbsChA;
                            }
                        }

                        // Whether the second channel is active is asked through the first-channel
                        // port. Its connection and usages are then read from the slave port.
                        if (IsInPortSecondChannelOfGroupActive(ipGpFirstChannel) &&
                            IsPortConnected(ipGpSecondChannel))
                        {
                            if (null == ipGpSecondChannel.FbPortUsages || 
                                0 == ipGpSecondChannel.FbPortUsages.Count(
                                    i => null != i.Variable && 
                                    (null == i.Variable.SourceUsages || 0 == i.Variable.SourceUsages.Usages.Count)))
                            {
                                ++cntMetaPortFbsChA;
                            }
                        }
                    }

                    if (cntMetaPortFbsChA < 1)
                    {
                        // The error is reported on the user function block, in the safety file
                        // node of the network's safety application rather than the node passed in.
                        SafetyFileNode safetyFileNodePbSafety = mTscHSafetyPLC
                            .ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);

                        strErrDesc = string.Format(
                            Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActiveMetaPorts,
                            fbw.UserFunctionBlock.InstanceName, // fb name
                            fb.InstanceName); // fbm name
                        AddFunctionBlockError(strErrDesc, safetyFileNodePbSafety, fbw, fbw.UserFunctionBlock);
                        result = VerificationResult.Invalid;
                    }
                }

                return result;
            }

            /// <summary>
            /// Requires at least two connected source ports. When the block is inside a user
            /// function block, it also requires at least two meta ports, counting local group
            /// connections when the first count falls short.
            /// </summary>
            protected virtual VerificationResult VerifyFbAnd(
                VerificationLevel verificationLevel,
                BA.FunctionBlockWrapper fbw,
                SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                BA.FunctionBlock fb = fbw.FunctionBlock;

                // Local counter
                int cntSourcePorts = 0;
                int cntMetaPorts = 0;
                string strErrDesc = string.Empty;

                // Each entry pairs two in-ports with the file node used for errors about them.
                // Item1 is the port that is checked, and Item2 supplies ObjectIndex and the
                // standalone-active test.
                List<KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode>> inPortsAndSafetyFileNodesPair =
                            GetInPorts(fbw, safetyFileNode);

                // Check fb-specific port connection and safe IO mappings
                foreach (KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode> ipFileNodePair in inPortsAndSafetyFileNodesPair)
                {
                    BA.InPort inPort = ipFileNodePair.Key.Item1;
                    SafetyFileNode safetyFileNodeIt = ipFileNodePair.Value;

                    // Updates both counters by reference, so their totals are only complete after
                    // the loop has finished.
                    result &= VerifyFbAndFbOrFbCntInPorts(
                        ipFileNodePair.Key, fbw, safetyFileNodeIt, ref cntSourcePorts, ref cntMetaPorts);

                    // The safe-IO-mapping check is skipped for pairs whose Item2 has ObjectIndex
                    // 8.
                    if (((BA.FunctionBlockPort)ipFileNodePair.Key.Item2).ObjectIndex != 8)
                    {
                        // Check for safe IO mappings only for group ports
                        result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNodeIt);
                    }
                }

                // Adding an error to the FB if min number of source ports are not connected
                if (cntSourcePorts < 2)
                {
                    // An AND block needs at least two source ports, so a count of 0 or 1 marks it
                    // Invalid.
                    strErrDesc = string.Format(
                        Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActivePorts,
                        ((BA.FunctionBlockBase)fb).InstanceName);
                    AddFunctionBlockError(strErrDesc, safetyFileNode, fbw, fb);
                    result = VerificationResult.Invalid;
                }

                // Adding an error to the FB if min number of meta ports are not connected
                // The higher-level edit control performs this check
                if (null != fbw.UserFunctionBlock && cntMetaPorts < 2)
                {
                    // The fallback runs only if at least one Item1 is a meta port. Without any
                    // meta port, a low count raises no error here.
                    if (inPortsAndSafetyFileNodesPair.Any(i => ((BA.FunctionBlockPort)i.Key.Item1).IsMetaPort))
                    {
                        // Adds pairs whose Item1 is not a MetaInPort, whose Item2 is
                        // standalone-active, and whose Item1 is wired to local group FB ports. For
                        // example, 1 counted meta port plus one such pair gives 2, and no error is
                        // raised.
                        cntMetaPorts += inPortsAndSafetyFileNodesPair.Count(
                            i => ((null == i.Key.Item1 as BA.MetaInPort) &&
                            IsInPortStandaloneActive(i.Key.Item2) && IsPortConnectedToLocalGroupFbPorts(i.Key.Item1)));

                        if (cntMetaPorts < 2) // safety limit not yet reached
                        {
                            SafetyFileNode safetyFileNodePbSafety = mTscHSafetyPLC
                                .ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);

                            strErrDesc = string.Format(
                                Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActiveMetaPorts,
                                fbw.UserFunctionBlock.InstanceName, fb.InstanceName);
                            AddFunctionBlockError(strErrDesc, safetyFileNodePbSafety, fbw, fbw.UserFunctionBlock);
                            result = VerificationResult.Invalid;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Same flow as VerifyFbAnd, but one source port and one meta port are enough, and
            /// every pair gets the safe-IO-mapping check with no ObjectIndex exception.
            /// </summary>
            protected virtual VerificationResult VerifyFbOr(
                VerificationLevel verificationLevel,
                BA.FunctionBlockWrapper fbw,
                SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                BA.FunctionBlock fb = fbw.FunctionBlock;

                // Local counter
                int cntSourcePorts = 0;
                int cntMetaPorts = 0;
                string strErrDesc = string.Empty;

                List<KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode>> inPortsAndSafetyFileNodesPair =
                            GetInPorts(fbw, safetyFileNode);

                // Check fb-specific port connection
                foreach (KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode> ipFileNodePair in inPortsAndSafetyFileNodesPair)
                {
                    BA.InPort inPort = ipFileNodePair.Key.Item1;
                    SafetyFileNode safetyFileNodeIt = ipFileNodePair.Value;

                    result &= VerifyFbAndFbOrFbCntInPorts(
                        ipFileNodePair.Key, fbw, safetyFileNodeIt, ref cntSourcePorts, ref cntMetaPorts);

                    result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNodeIt);
                }

                // Adding an error to the FB if min number of source ports are not connected
                if (cntSourcePorts < 1)
                {
                    // Raised only when no source port was counted at all.
                    strErrDesc = string.Format(
                        Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActivePorts,
                        ((BA.FunctionBlockBase)fb).InstanceName);
                    AddFunctionBlockError(strErrDesc, safetyFileNode, fbw, fb);
                    result = VerificationResult.Invalid;
                }

                // Adding an error to the FB if min number of meta ports are not connected
                // The higher-level edit control performs this check
                if (null != fbw.UserFunctionBlock && cntMetaPorts < 1)
                {
                    if (inPortsAndSafetyFileNodesPair.Any(i => ((BA.FunctionBlockPort)i.Key.Item1).IsMetaPort))
                    {
                        // Same fallback count as for AND. With a threshold of 1, a single
                        // qualifying local connection clears the error.
                        cntMetaPorts += inPortsAndSafetyFileNodesPair.Count(
                            i => ((null == i.Key.Item1 as BA.MetaInPort) &&
                            IsInPortStandaloneActive(i.Key.Item2) && IsPortConnectedToLocalGroupFbPorts(i.Key.Item1)));

                        if (cntMetaPorts < 1) // safety limit not yet reached
                        {
                            SafetyFileNode safetyFileNodePbSafety = mTscHSafetyPLC
                                .ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);

                            strErrDesc = string.Format(
                                Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActiveMetaPorts,
                                fbw.UserFunctionBlock.InstanceName, fb.InstanceName);
                            AddFunctionBlockError(strErrDesc, safetyFileNodePbSafety, fbw, fbw.UserFunctionBlock);
                            result = VerificationResult.Invalid;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Checks only that each input has safe IO mappings; no connection counts are enforced.
            /// </summary>
            protected virtual VerificationResult VerifyFbDecouple(
                VerificationLevel verificationLevel,
                BA.FunctionBlockWrapper fbw,
                SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;

                List<KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode>> inPortsAndSafetyFileNodesPair =
                            GetInPorts(fbw, safetyFileNode);

                // Check safe IO mappings of inputs
                foreach (KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode> ipFileNodePair in inPortsAndSafetyFileNodesPair)
                {
                    BA.InPort inPort = ipFileNodePair.Key.Item1;
                    SafetyFileNode safetyFileNodeIt = ipFileNodePair.Value;
                    result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNodeIt);
                }

                return result;
            }

            /// <summary>
            /// Counts connected inputs by the kind of block that owns the port, requires two source
            /// ports and, inside a user function block, two meta ports. It then checks the timeout
            /// parameter.
            /// </summary>
            protected virtual VerificationResult VerifyFbOpMode(
                VerificationLevel verificationLevel, BA.FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult result = VerificationResult.Valid;
                BA.FunctionBlock fb = fbw.FunctionBlock;

                // Local counter
                int cntSourcePorts = 0;
                int cntMetaPorts = 0;
                string strErrDesc = string.Empty;

                List<KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode>> inPortsAndSafetyFileNodesPair =
                            GetInPorts(fbw, safetyFileNode);

                // Pairs whose Item2 has ObjectIndex 0 are left out of both the counting and the
                // safe-IO-mapping check.
                foreach (KeyValuePair<Tuple<BA.InPort, BA.InPort>, SafetyFileNode> ipFileNodePair
                    in inPortsAndSafetyFileNodesPair.Where(
                                        p => ((BA.FunctionBlockPort)p.Key.Item2).ObjectIndex != 0))
                {
                    BA.InPort inPort = ipFileNodePair.Key.Item1;
                    SafetyFileNode safetyFileNodeIt = ipFileNodePair.Value;
                    if (IsPortConnected(inPort))
                    {
                        // A connected port owned by a FunctionBlock counts as a source port, one
                        // owned by a UserFunctionBlock counts as a meta port, and any other owner
                        // is not counted.
                        if (((BA.FunctionBlockPort)inPort).FbBase is BA.FunctionBlock)
                        {
                            ++cntSourcePorts;
                        }
                        else if (((BA.FunctionBlockPort)inPort).FbBase is BA.UserFunctionBlock)
                        {
                            ++cntMetaPorts;
                        }
                    }

                    // Check for safe IO mappings
                    result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNodeIt);
                }

                // Adding an error to the FB if min number of source ports are not connected
                if (cntSourcePorts < 2)
                {
                    // Fewer than two counted source ports marks the block Invalid.
                    strErrDesc = string.Format(
                        Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActivePorts,
                        ((BA.FunctionBlockBase)fb).InstanceName);
                    AddFunctionBlockError(strErrDesc, safetyFileNode, fbw, fb);
                    result = VerificationResult.Invalid;
                }

                // Adding an error to the FB if min number of meta ports are not connected
                // The higher-level edit control performs this check
                if (null != fbw.UserFunctionBlock && cntMetaPorts < 2)
                {
                    if (inPortsAndSafetyFileNodesPair.Any(i => ((BA.FunctionBlockPort)i.Key.Item1).IsMetaPort))
                    {
                        // This fallback counts over all pairs, including those with ObjectIndex 0
                        // that the loop skipped, and it has no standalone-active condition. The
                        // result is added to the meta ports already counted in the loop.
                        cntMetaPorts += inPortsAndSafetyFileNodesPair.Count(
                            i => ((null == i.Key.Item1 as BA.MetaInPort) &&
                            IsPortConnectedToLocalGroupFbPorts(i.Key.Item1)));

                        if (cntMetaPorts < 2) // safety limit not yet reached
                        {
                            SafetyFileNode safetyFileNodePbSafety = mTscHSafetyPLC
                                .ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);

                            strErrDesc = string.Format(
                                Resources.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActiveMetaPorts,
                                fbw.UserFunctionBlock.InstanceName, fb.InstanceName);
                            AddFunctionBlockError(strErrDesc, safetyFileNodePbSafety, fbw, fbw.UserFunctionBlock);
                            result = VerificationResult.Invalid;
                        }
                    }
                }

                // Verify if min timeout is correct
                BA.ParameterPort delayTime = fb.ParameterPorts.FirstOrDefault();
                // The first parameter port, whatever its name, is taken as the timeout and checked
                // against the bounds 100 and 2500. FirstOrDefault returns null when there is none,
                // so the block must have at least one parameter port.
                result &= IsGivenValueValid(
                    true, delayTime.Timing, true, false,
                    100d,
                    2500d,
                    delayTime,
                    -10, delayTime.PortName, fbw);

                return result;
            }
            #endregion
        }
    }
}
