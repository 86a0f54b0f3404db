/*
 * Verifies how a muting function block is configured and returns one combined result. The single
 * method range-checks three timing parameters and then passes three two-channel input groups to
 * ArePortsValidOfTwoChannelConfig: Muting1, OSSDIn1 and Muting3, each paired with its slave port.
 * It applies rules that depend on the block's SequentialInputs, BackwardsMode and
 * OSSDCheckOptional flags. If a group fails locally and the block sits inside a user function
 * block, the group is counted again at the meta level, and any error is filed against that user
 * block. No check returns early, so all problems found are reported in one pass.
 */
using System;
using System.Linq;
using System.Globalization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using DTE = EnvDTE.DTE;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        #region Classes

        public abstract partial class VerifierHSafetyPLC : TargetSystemConfig.VerifierSafetyPLC
        {
            #region Methods

            /// <summary>
            /// Verify the muting function block.
            /// </summary>
            /// <param name="verificationLevel">Verification level from which this functuion is called. Can be: Build, Rebuild, Activate</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">Safety file node.</param>
            /// <returns>
            /// VerificationResult.Valid if Yes.
            /// VerificationResult.Invalid if No.
            /// </returns>
            protected virtual VerificationResult VerifyFbMuting(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Starts as Valid. Each check below either folds its own result in with & or
                // overwrites result with Invalid after adding an error entry.
                VerificationResult result = VerificationResult.Valid;
                var fb = fbw.FunctionBlock;
                string message = string.Empty;

                // The wrapped block must be an FBMuting. Otherwise the as-cast gives null and the
                // ParameterPorts access below throws. Each First lookup by port name also throws
                // InvalidOperationException if no port has that name.
                FBMuting fbMuting = fb as FBMuting;

                // verify at first "Delay Time"
                ParameterPort parameterPort = fbMuting.ParameterPorts.First(p => p.PortName == "Delay Time (ms)");
                // Delay Time is checked against the bounds 100 and 30000, and its outcome is
                // combined into result with &.
                result &= IsGivenValueValid(true, parameterPort.Timing, true, false, 100, 30000, parameterPort, -10, parameterPort.PortName, fbw);

                // verify "Max. Muting Time"
                parameterPort = fbMuting.ParameterPorts.First(p => p.PortName == "Max. Muting Time (minutes)");
                // Max. Muting Time is checked the same way, with the bounds 0 and 10.
                result &= IsGivenValueValid(true, parameterPort.Timing, true, false, 0, 10, parameterPort, -1, parameterPort.PortName, fbw);

                // Only the Filter Time parameter below sets this flag. When it is set, the Muting1
                // and Muting3 groups may not use the two-channel interface (see the checks near
                // the end).
                bool isMaxMutingTime = false;

                // verify "Filter Time"
                parameterPort = fbMuting.ParameterPorts.First(p => p.PortName == "Filter Time Muting (ms)");
                // Filter Time uses the bounds 100 and 500. Its result is kept apart from result
                // because a failure here has two effects: it marks result Invalid and it sets
                // isMaxMutingTime.
                VerificationResult returnResult = IsGivenValueValid(true, parameterPort.Timing, true, false,
                                                                             100, 500,
                                                                             parameterPort, -10, parameterPort.PortName, fbw);
                if (VerificationResult.Valid != returnResult)
                {
                    // An invalid Filter Time is handled as if a filter time were in use. This
                    // makes the two-channel interface checks further down also report against it.
                    isMaxMutingTime = true;
                    result = VerificationResult.Invalid;
                }
                else
                {
                    // check if parameter 'Filter Time' is used
                    double number = 0;
                    // The timing is read through the wrapper's ParameterPort view and parsed with
                    // the invariant culture. For example, "250" or "2.5e2" give 250 and set the
                    // flag. An empty or unparsable value leaves number at 0, so the flag stays
                    // false.
                    double.TryParse(fbw.ParameterPort(parameterPort).Timing, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                    if (number > 0)
                    {
                        isMaxMutingTime = true;
                    }
                }

                // OSSDCheckOptional is accepted only together with SequentialInputs. The error is
                // attached to the block itself.
                if (fbMuting.OSSDCheckOptional && !fbMuting.SequentialInputs)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // ports Enable and Override
                InPort portEnable = fb.InPorts.First(p => p.Name == "Enable");
                // Enable must be wired locally. VerifyMetaPortConnected runs whether or not this
                // check passed, so both checks can report the same port.
                if (!IsPortConnected(portEnable))
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_EnablePort, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, portEnable);

                    result = VerificationResult.Invalid;
                }
                result &= VerifyMetaPortConnected(portEnable, fbw);

                // verify the input ports (if configured correctly)
                InPort port11 = fb.InPorts.First(p => p.Name == "Muting1");
                // The slave of Muting1 is the second channel of the group, and both ports go to
                // the validator as one pair.
                InPort port12 = port11.GetSlave();
                int portChannelCheckOK;
                int portMetaChannelOK;
                int portMetaChannelNOK;
                // The validator is called before the & with result, so it always runs and always
                // fills the three counters. The first counter holds the channels that passed the
                // local two-channel check. The other two hold meta-level passes and failures,
                // which are used by the user function block recount below.
                result = ArePortsValidOfTwoChannelConfig(verificationLevel, port11, port12, fbw, safetyFileNode, out portChannelCheckOK, out portMetaChannelOK, out portMetaChannelNOK) & result;

                if (!fbMuting.SequentialInputs)
                {
                    // Without sequential inputs, at least one channel of the Muting1 group must
                    // pass the local check, so a count of 0 is an error.
                    if (portChannelCheckOK == 0)
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotSequentialInputs, port11.PortName, port12.PortName, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                        result = VerificationResult.Invalid;
                    }
                    // only meta FB needed if it is not ok until now
                    if (fbw.UserFunctionBlock != null && portMetaChannelOK == 0 && portMetaChannelNOK > 0)
                    {
                        // 1. At least one function block input port of group has to be configured and connected.
                        if (IsInPortFirstChannelOfGroupActive(port11) && IsPortConnected(port11))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (port11.FbPortUsages == null || port11.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                // A channel counts only if none of its port usages leads to a
                                // variable without source usages. Usages with a null Variable are
                                // not counted against it.
                                portMetaChannelOK++;
                            }
                        }
                        // Whether the second channel is active is asked of the group's first port,
                        // port11. Whether it is connected is checked on the slave, port12.
                        if (IsInPortSecondChannelOfGroupActive(port11) && IsPortConnected(port12))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (port12.FbPortUsages == null || port12.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                portMetaChannelOK++;
                            }
                        }

                        // If the count is still 0, no channel of the group passes through the
                        // enclosing user function block. The error goes to the file node found for
                        // fbw.Network.SafetyApplication and targets the user block instead of fb.
                        if (portMetaChannelOK == 0)
                        {
                            SafetyFileNode metaSafetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                            message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotMetaSequentialInputs,
                                fbw.UserFunctionBlock.InstanceName, port11.PortName, port12.PortName, fb.InstanceName);
                            AddFunctionBlockError(message, metaSafetyFileNode, fbw, fbw.UserFunctionBlock);

                            result = VerificationResult.Invalid;
                        }
                    }
                }

                if (fbMuting.SequentialInputs)
                {
                    // Sequential inputs need both channels to pass the local check. A count of 1,
                    // for example, still fails here.
                    if (portChannelCheckOK != 2)
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_SequentialInputs, port11.PortName, port12.PortName, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                        result = VerificationResult.Invalid;
                    }
                    // only meta FB needed if it is not ok until now
                    if (fbw.UserFunctionBlock != null && portMetaChannelOK < 2 && portMetaChannelNOK > 0)
                    {
                        // 1. At least one function block input port of group has to be configured and connected.
                        if (IsInPortFirstChannelOfGroupActive(port11) && IsPortConnected(port11))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (port11.FbPortUsages == null || port11.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                portMetaChannelOK++;
                            }
                        }
                        if (IsInPortSecondChannelOfGroupActive(port11) && IsPortConnected(port12))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (port12.FbPortUsages == null || port12.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                portMetaChannelOK++;
                            }
                        }

                        // Example: a meta count of 1 from the validator plus one channel passing
                        // the recount gives 2, and no error is raised. If no channel passes the
                        // recount, the count stays at 1 and the meta error is added.
                        if (portMetaChannelOK < 2)
                        {
                            // As in the non-sequential case, the error is filed in the safety
                            // application's file node and names the user function block.
                            SafetyFileNode metaSafetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                            message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaSequentialInputs,
                                port11.PortName, port12.PortName, fb.InstanceName, fbw.UserFunctionBlock.InstanceName);
                            AddFunctionBlockError(message, metaSafetyFileNode, fbw, fbw.UserFunctionBlock);

                            result = VerificationResult.Invalid;
                        }
                    }
                }
                // In sequential mode, Muting1 must not use the two-channel interface value from
                // Resources. The message key for this error refers to the discrepancy time.
                if (fbMuting.SequentialInputs && port11.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_NoDiscrepancyTime, port11.PortName, port12.PortName, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // When a filter time is in use, or the Filter Time check failed, the two-channel
                // interface is also ruled out for Muting1.
                if (isMaxMutingTime && port11.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_ChannelInterface, port11.PortName, port12.PortName, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // verify the input ports OSSDIn1 and OSSDIn2 (if configured correctly)
                InPort port21 = fbMuting.InPorts.First(p => p.PortName == "OSSDIn1");
                // The slave of OSSDIn1 forms the second OSSD channel, and the two are validated as
                // one pair.
                InPort port22 = port21.GetSlave();
                int portOSSDCheckOK;
                int portOSSDMetaChannelOK;
                int portOSSDMetaChannelNOK;
                result = ArePortsValidOfTwoChannelConfig(verificationLevel, port21, port22, fbw, safetyFileNode, out portOSSDCheckOK, out portOSSDMetaChannelOK, out portOSSDMetaChannelNOK) & result;
                // The OSSD pair is checked in every mode: zero locally passing channels is always
                // an error. The Muting1 pair is different, because its rule depends on
                // SequentialInputs.
                if (portOSSDCheckOK == 0)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_OSSD, port21.PortName, port22.PortName, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // only meta FB needed if it is not ok until now
                if (fbw.UserFunctionBlock != null && portOSSDMetaChannelOK == 0 && portOSSDMetaChannelNOK > 0)
                {
                    // 1. At least one function block input port of group has to be configured and connected.
                    if (IsInPortFirstChannelOfGroupActive(port21) && IsPortConnected(port21))
                    {
                        // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                        if (port21.FbPortUsages == null || port21.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                        {
                            portOSSDMetaChannelOK++;
                        }
                    }
                    if (IsInPortSecondChannelOfGroupActive(port21) && IsPortConnected(port22))
                    {
                        // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                        if (port22.FbPortUsages == null || port22.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                        {
                            portOSSDMetaChannelOK++;
                        }
                    }

                    // This is the same meta recount as for Muting1 without sequential inputs: one
                    // channel passing through the user function block is enough.
                    if (portOSSDMetaChannelOK == 0)
                    {
                        SafetyFileNode metaSafetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                        message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaOSSD, port21.PortName, port22.PortName, fb.InstanceName, fbw.UserFunctionBlock.InstanceName);
                        AddFunctionBlockError(message, metaSafetyFileNode, fbw, fbw.UserFunctionBlock);

                        result = VerificationResult.Invalid;
                    }
                }

                // ports Muting3 and Muting6 (only used with function limited backwards and OSSD recovery time)
                InPort portM3 = fb.InPorts.First(p => p.Name == "Muting3");
                // The slave of Muting3 forms the second channel of this group.
                InPort portM6 = portM3.GetSlave();

                int portBackwardsChannelCheckOK;
                int portBackwardsMetaChannelOK;
                int portBackwardsMetaChannelNOK;
                // The validator runs in every mode, so its result is folded in even when the mode
                // rule below does not apply.
                result = ArePortsValidOfTwoChannelConfig(verificationLevel, portM3, portM6, fbw, safetyFileNode, out portBackwardsChannelCheckOK, out portBackwardsMetaChannelOK, out portBackwardsMetaChannelNOK) & result;
                 // The Muting3 pair must have a locally passing channel unless the block is
                 // sequential and has neither BackwardsMode nor OSSDCheckOptional set.
                 if (!fbMuting.SequentialInputs || fbMuting.BackwardsMode || fbMuting.OSSDCheckOptional)
                {
                    if (portBackwardsChannelCheckOK == 0)
                    {
                        message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_BackwardMode, portM3.PortName, portM6.PortName, fb.InstanceName);
                        AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                        result = VerificationResult.Invalid;
                    }
                    // only meta FB needed if it is not ok until now
                    if (fbw.UserFunctionBlock != null && portBackwardsMetaChannelOK == 0 && portBackwardsMetaChannelNOK > 0)
                    {
                        // 1. At least one function block input port of group has to be configured and connected.
                        if (IsInPortFirstChannelOfGroupActive(portM3) && IsPortConnected(portM3))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (portM3.FbPortUsages == null || portM3.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                portBackwardsMetaChannelOK++;
                            }
                        }
                        if (IsInPortSecondChannelOfGroupActive(portM3) && IsPortConnected(portM6))
                        {
                            // check, if "Open Variable Source(F-Fbi)" does not lead to a variable
                            if (portM6.FbPortUsages == null || portM6.FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                portBackwardsMetaChannelOK++;
                            }
                        }

                        // This meta error is shaped like the OSSD one but uses the backwards-mode
                        // message, with the user block's instance name last.
                        if (portBackwardsMetaChannelOK == 0)
                        {
                            SafetyFileNode metaSafetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                            message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaBackwardMode,
                                portM3.PortName, portM6.PortName, fb.InstanceName, fbw.UserFunctionBlock.InstanceName);
                            AddFunctionBlockError(message, metaSafetyFileNode, fbw, fbw.UserFunctionBlock);

                            result = VerificationResult.Invalid;
                        }
                    }
                }
                 // Like Muting1, the Muting3 pair may not use the two-channel interface when
                 // inputs are sequential.
                 if (fbMuting.SequentialInputs && portM3.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel)
                {
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_Muting3Port, portM3.PortName, portM6.PortName, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // This uses the same isMaxMutingTime flag as the Muting1 check, now applied to the
                // Muting3 group.
                if (isMaxMutingTime && portM3.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel)
                {
                    // parameterPort was last assigned the Filter Time port, so that port's name is
                    // the one placed in this message.
                    message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbMuting_FilterTime, parameterPort.PortName, portM3.PortName, portM6.PortName, fb.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, fb);

                    result = VerificationResult.Invalid;
                }

                // The EDM inputs and the reset time are checked last and folded in with &, after
                // all muting-specific errors have been added.
                result &= VerifyEdmInPortsResetTime(fbw, safetyFileNode);

                // The combined result is returned. Any branch above that assigned Invalid has
                // already added its error entry.
                return result;
            }
            #endregion
        }
        #endregion
    }
}
