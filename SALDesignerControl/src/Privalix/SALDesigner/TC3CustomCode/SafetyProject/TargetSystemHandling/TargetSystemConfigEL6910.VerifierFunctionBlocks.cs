/*
 * Checks the function blocks of a safety project against the rules of this target system and
 * records errors and warnings against the safety file node each one belongs to.
 * VerifyFunctionBlocks runs the base checks first, then flags connection-shutdown blocks whose
 * timings collide. VerifyFbSpecific runs per-block checks on diagnostic mapping and analog
 * deviation limits, then dispatches on the block's domain class id to one type-specific verifier.
 * Several of those dispatch branches are only taken when the linked device or software version
 * supports the block type. Each type-specific result is combined with the running result using the
 * & operator. Warnings are recorded without changing any result, while errors set the result to
 * Invalid.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Shell.Interop;
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Representing the 'TS_EL6910_0002_GEN' Target-System for TwinSAFE Safety-Project.
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Protected class that represents the verifier of a safety project for 
        /// the 'TS_EL6910_0002_GEN' target system.
        /// </summary>
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            #region Functions

            /// <summary>
            /// Protected function to verify the input 'GroupRunInput' of type 'TwinSAFEGroupAliasPort'.
            /// </summary>
            /// <param name="sApp">Object of type 'SafetyApplication'.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the port is inactive or connected to the 'GroupRun' symbol. 'Invalid' otherwise.</returns>
            protected virtual VerificationResult VerifyGroupRunInput(SafetyApplication sApp, SafetyFileNode safetyFileNode)
            {
                // Stays Valid unless no connected RunStop alias port is found below.
                VerificationResult res = VerificationResult.Valid;

                // When ShouldVerifyGroupRunInput returns false the whole check is skipped, and no
                // error is recorded.
                if (!ShouldVerifyGroupRunInput())
                {
                    return VerificationResult.Valid;
                }

                // Becomes true as soon as one connected RunStop port is seen.
                bool hasGroupRunInput = false;

                // Only RunStop alias ports are inspected. One connected port is enough, so the
                // loop breaks on the first one. If the application has no RunStop ports at all,
                // the flag stays false and the error below is raised.
                foreach (var tsgap in sApp.TwinSAFEGroupAliasPorts.Where(p => p.Type == TwinSAFEGroupAliasPortType.RunStop))
                {
                    // Null entries in the port collection are skipped rather than dereferenced.
                    if (tsgap != null)
                    {
                        if (tsgap.IsConnected)
                        {
                            hasGroupRunInput = true;

                            break;
                        }
                    }
                }

                if (!hasGroupRunInput)
                {
                    // The message combines the caption of the safety file node with the localized
                    // display name of the RunStop port type, using the current UI culture.
                    string spName = safetyFileNode.Caption;
                    string grouprunPortName = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(TwinSAFEGroupAliasPortType.RunStop, CultureInfo.CurrentUICulture);
                    string errMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyGroupRunInput, spName, grouprunPortName);
                    // The error is attached to both the file node and the application, so it shows
                    // up against that safety file.
                    AddSafetyApplicationError(errMsg, safetyFileNode, sApp);

                    // Only reached when no connected RunStop port exists.
                    res = VerificationResult.Invalid;
                }

                return res;
            }

            /// <summary>
            /// Verifies all function blocks.
            /// </summary>
            /// <param name="verificationLevel">Verification level.</param>
            /// <returns>Overall result of verification.</returns>
            public override VerificationResult VerifyFunctionBlocks(VerificationLevel verificationLevel)
            {
                // The base verification runs first and gives the starting result, which the
                // duplicate-timing check below can only turn to Invalid.
                VerificationResult res = base.VerifyFunctionBlocks(verificationLevel);

                // get all connection shutdown function blocks
                var userFunctionBlocks = mTscEL6910
                    .ApplicationLanguage
                        .AllFunctionBlocks
                            .Where(fbw => fbw.FunctionBlock is FBConnShutdown)
                            .ToList();

                // The list holds every FBConnShutdown wrapper in the application language. It is
                // materialized with ToList because it is enumerated again inside the nested loop
                // for every parameter port.
                foreach (var ufbw in userFunctionBlocks)
                {
                    // is the same timing used by more than one block?
                    foreach (var pp in ufbw.FunctionBlock.ParameterPorts)
                    {
                        // Resolves this wrapper's instance of the parameter port, whose Timing
                        // string is compared below.
                        var ufbPp = ufbw.ParameterPort(pp);
                        // Counts blocks whose first parameter port has the same timing as this
                        // port, with both sides trimmed. A block whose first port is the one being
                        // checked matches itself, so a count above 1 means another block shares
                        // the timing. For example, first-port timings "10", " 10" and "20" give a
                        // count of 2 for each of the first two blocks, so both are flagged, while
                        // the third counts 1 and passes.
                        if (userFunctionBlocks
                            .Count(i => ufbPp.Timing.Trim() == i.ParameterPort(i.FunctionBlock.ParameterPorts.FirstOrDefault()).Timing.Trim()) > 1)
                        {
                            // The generic message is used for ordinary ports. Meta ports get a
                            // formatted message that names the port.
                            string errorMessage = ErrorLists.TargetSystemConfigEL6910_VerifyFunctionBlocks;
                            if (ufbPp.IsMetaPort)
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyFunctionBlocks_IsMetaPort, ufbPp.PortName);
                            }

                            // The file node that receives the error depends on where the block
                            // lives. Without a user function block, the node comes from the
                            // block's own network. For a meta port inside a user function block,
                            // it comes from the user block's network. Otherwise it is looked up in
                            // the user function block handler by the port's UserFbId.
                            if (ufbw.UserFunctionBlock == null)
                            {
                                var sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(ufbw.FunctionBlock.Network.SafetyApplication);
                                AddFunctionBlockError(errorMessage, sfn, ufbw, ufbPp);
                            }
                            else if (ufbPp.IsMetaPort)
                            {
                                var sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(ufbw.UserFunctionBlock.Network.SafetyApplication);
                                AddFunctionBlockError(errorMessage, sfn, ufbw, ufbPp);
                            }
                            else
                            {
                                var sfn = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(ufbPp.SafetyApplication.UserFbId);
                                AddFunctionBlockError(errorMessage, sfn, ufbw, ufbPp);
                            }

                            // An error is added for each clashing port of each block, so a pair of
                            // blocks sharing one timing produces at least two errors.
                            res = VerificationResult.Invalid;
                        }
                    }
                }

                return res;
            }

            /// <summary>
            /// Verifier-function checking the specific FB for errors and warnings.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected override VerificationResult VerifyFbSpecific(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Starts Valid. The checks below and the type-specific verifier can each turn it
                // to Invalid.
                VerificationResult res = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;
                // The domain class id drives both the diagnostic byte length lookup and the
                // dispatch to a type-specific verifier further down.
                Guid domainClassId = fb.GetDomainClass().Id;

                {
                    // The inner block scopes this message to the diagnostic check.
                    string warningMessage = string.Empty;

                    // Diagnostic-Bytes within FBs
                    if (fb.MapDiag)
                    {
                        // The block maps diagnostic bytes, but the target reports a length of zero
                        // for this domain class. This only produces a warning, so res is left
                        // unchanged.
                        if (mTscEL6910.FbDiagnoseByteLength(domainClassId) == 0)
                        {
                            warningMessage = string.Format(
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSpecific_MapDiag,
                                fb.InstanceName);

                            AddFunctionBlockWarning(warningMessage, safetyFileNode, fbw, fb);
                        }
                    }
                }

                // Alarm limit value for multisetting inputs
                if (mTsc.IsMultiSetting && fbw.Network.SafetyApplication.VerifyAnalogFBInputsIfStart)
                {
                    // This branch is reached only when the target is multi-setting and the
                    // application enables verification of analog inputs. The message is reported
                    // through AddFunctionBlockMultiSettingError and makes the result Invalid.
                    string warningMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSpecific_IsMultiSetting;
                    // Only in-ports whose data type is an analog value are checked.
                    foreach (InPort inPort in fb.InPorts.Where(i => i.PortDataType.IsAnalogValue()))
                    {
                        // MaxDeviation must lie between 0 and 16383 inclusive. For example, 16383
                        // passes while -1 or 16384 fail. Each offending port is reported on its
                        // own.
                        if (inPort.MaxDeviation < 0 || inPort.MaxDeviation > 16383)
                        {
                            AddFunctionBlockMultiSettingError(warningMessage, safetyFileNode, fbw, inPort);

                            res = VerificationResult.Invalid;
                        }
                    }
                }

                // Exactly one branch runs for each block. Each type-specific result is combined
                // with res using &, so the result of the checks above is carried along rather than
                // overwritten.
                if (domainClassId == FBEstopBase.DomainClassId)
                {
                    res = VerifyFbEstop(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBMonBase.DomainClassId)
                {
                    res = VerifyFbMon(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBAndBase.DomainClassId)
                {
                    res = VerifyFbAnd(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBOrBase.DomainClassId)
                {
                    res = VerifyFbOr(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBDecoupleBase.DomainClassId)
                {
                    res = VerifyFbDecouple(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBOpmodeBase.DomainClassId)
                {
                    res = VerifyFbOpMode(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBTwohandBase.DomainClassId)
                {
                    res = VerifyFbTwoHand(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBEdmBase.DomainClassId)
                {
                    res = VerifyFbEdm(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBMutingBase.DomainClassId)
                {
                    res = VerifyFbMuting(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBRsBase.DomainClassId)
                {
                    res = VerifyFbRs(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSrBase.DomainClassId)
                {
                    res = VerifyFbSr(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBTofBase.DomainClassId)
                {
                    res = VerifyFbTof(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBTonBase.DomainClassId)
                {
                    res = VerifyFbTon(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBTon2Base.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId 
                    && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbTon2 || mTscEL6910.SoftwareVersionAsInt > 3 || mTscEL6910.IsUsedVendorSpecficProjectLimitInfos))
                {
                    // Because && binds tighter than ||, Ton2 is accepted in any of these cases: no
                    // target system object id (-1), a known id whose device reports Ton2 support,
                    // a software version above 3, or vendor-specific project limit infos in use.
                    // If none holds, the block falls through to the unsupported-block error.
                    res = VerifyFbTon2(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBConnShutdownBase.DomainClassId)
                {
                    res = VerifyFbConnShutdown(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBXorBase.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId
                    && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbXor || mTscEL6910.SoftwareVersionAsInt > 3 || mTscEL6910.IsUsedVendorSpecficProjectLimitInfos))
                {
                    // The Xor gate has the same shape as the Ton2 gate, using the device's Xor
                    // support flag with the same version and vendor-limit fallbacks.
                    res = VerifyFbXor(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBAddBase.DomainClassId)
                {
                    res = VerifyFbAdd(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSubBase.DomainClassId)
                {
                    res = VerifyFbSub(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBLimitBase.DomainClassId)
                {
                    res = VerifyFbLimit(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBCompareBase.DomainClassId)
                {
                    res = VerifyFbCompare(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBScalingBase.DomainClassId)
                {
                    res = VerifyFbScaling(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSpeedBase.DomainClassId)
                {
                    res = VerifyFbSpeed(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBCamMonitorBase.DomainClassId)
                {
                    res = VerifyFbCamMonitor(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBMulBase.DomainClassId)
                {
                    res = VerifyFbMul(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBDivBase.DomainClassId)
                {
                    res = VerifyFbDiv(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBCounterBase.DomainClassId)
                {
                    res = VerifyFbCounter(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBLoadSensingBase.DomainClassId)
                {
                    res = VerifyFbLoadSensing(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBEnvelopeBase.DomainClassId)
                {
                    res = VerifyFbEnvelope(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSLIBase.DomainClassId)
                {
                    res = VerifyFbSli(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSLI2Base.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbSli2))
                {
                    // Unlike Ton2 and Xor, Sli2 has no fallback on software version or vendor
                    // limits. It needs either no target system object id or a device that reports
                    // Sli2 support.
                    res = VerifyFbSli2(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBViolationCNTBase.DomainClassId)
                {
                    res = VerifyFbViolationCnt(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSLPBase.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbSLP))
                {
                    // SLP is gated like Sli2, using the device's SLP support flag only.
                    res = VerifyFbSlp(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBSBTBase.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbSBT))
                {
                    // SBT is gated like Sli2, using the device's SBT support flag only.
                    res = VerifyFbSbt(verificationLevel, fbw, safetyFileNode) & res;
                }
                else if (domainClassId == FBAdvPosMonBase.DomainClassId
                    && (-1 == mTsc.TargetSystemObjectId || -1 != mTsc.TargetSystemObjectId && mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedFbAdvPosMon))
                {
                    // AdvPosMon is gated like Sli2, using the device's AdvPosMon support flag
                    // only.
                    res = VerifyFbAdvPosMon(verificationLevel, fbw, safetyFileNode) & res;
                }
                else
                {
                    // Function block is not supported by this target system
                    string errorMessage = string.Format(
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSpecific_VerifyFbViolationCnt,
                        fb.InstanceName);
                    // Reached for any domain class not listed above, and for gated types whose
                    // support condition failed. The error is recorded against the block itself.
                    AddFunctionBlockError(errorMessage, safetyFileNode, fbw, fb);

                    // Set directly instead of combined, so the block counts as Invalid regardless
                    // of the earlier checks.
                    res = VerificationResult.Invalid;
                }

                return res;
            }

            /// <summary>
            /// Protected method for verification of the specific TwinSAFE Function block Estop.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected override VerificationResult VerifyFbEstop(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Keeps the base Estop result and adds a target-specific check on top.
                VerificationResult res = base.VerifyFbEstop(verificationLevel, fbw, safetyFileNode);
                FunctionBlock fb = fbw.FunctionBlock;
                string warningMessage = string.Empty;

                // The cast is used only to read SafeInputsAfterDiscError.
                var fbEstop = fb as FBEstop;

                // Safe inputs remain set after receiving discontinuity error
                if (fbEstop.SafeInputsAfterDiscError)
                {
                    warningMessage = string.Format(
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbEstop,
                        fb.InstanceName);
                    // Only a warning, so the base result is returned unchanged.
                    AddFunctionBlockWarning(warningMessage, safetyFileNode, fbw, fbEstop);
                }

                return res;
            }

            /// <summary>
            /// Protected method for verification of the specific TwinSAFE Function block Mon.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected override VerificationResult VerifyFbMon(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Keeps the base Mon result and adds a target-specific check on top.
                VerificationResult res = base.VerifyFbMon(verificationLevel, fbw, safetyFileNode);
                FunctionBlock fb = fbw.FunctionBlock;
                string warningMessage = string.Empty;

                // The cast is used only to read SafeInputsAfterDiscError.
                var fbMon = fb as FBMon;

                // Safe inputs remain set after receiving discontinuity error
                if (fbMon.SafeInputsAfterDiscError)
                {
                    warningMessage = string.Format(
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbMon,
                        fb.InstanceName);
                    // Only a warning, so the base result is returned unchanged.
                    AddFunctionBlockWarning(warningMessage, safetyFileNode, fbw, fbMon);
                }

                return res;
            }

            /// <summary>
            /// Protected method for verification of the specific TwinSAFE Function block Tof.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected override VerificationResult VerifyFbTof(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult res = base.VerifyFbTof(verificationLevel, fbw, safetyFileNode);
                // The base Tof checks run first, then the target-specific delay time check. The
                // two results are combined with &.
                res = VerifyDelayTimeOfTof(fbw, safetyFileNode) & res;

                return res;
            }

            /// <summary>
            /// Protected method for verification of the specific TwinSAFE Function block Ton.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected override VerificationResult VerifyFbTon(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult res = base.VerifyFbTon(verificationLevel, fbw, safetyFileNode);
                // The base Ton checks run first, then the target-specific delay time check. The
                // two results are combined with &.
                res = VerifyDelayTimeOfTon(fbw, safetyFileNode) & res;

                return res;
            }

            /// <summary>
            /// Protected method for verification of the specific TwinSAFE Function block Ton2.
            /// </summary>
            /// <param name="verificationLevel">Specifies verbosity of verification.</param>
            /// <param name="fbw">Function block wrapper.</param>
            /// <param name="safetyFileNode">The related SafetyFileNode.</param>
            /// <returns>'Valid' if the verification was successfull; 'Invalid' if it has failed.</returns>
            protected virtual VerificationResult VerifyFbTon2(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Ton2 has no base implementation to call, so the result starts Valid.
                VerificationResult res = VerificationResult.Valid;

                string errorMessage = string.Empty;
                // The cast gives access to StartsWithRemainingTime, which decides how the port
                // with object index 9 is treated.
                FBTon2 ton2 = fbw.FunctionBlock as FBTon2;

                // Each entry pairs an in-port with a second port in its key and maps them to the
                // safety file node that receives any error. The key's second port decides the
                // index-8 and index-9 cases, with the in-port's own ObjectIndex also tested for
                // index 9.
                foreach (var item in GetInPorts(fbw, safetyFileNode))
                {
                    var inPort = item.Key.Item1;
                    var sfn = item.Value;

                    // Active was connected
                    if (item.Key.Item2.ObjectIndex == 8)
                    {
                        // The in-port must pass IsInPortStandaloneActive. Meta in-ports are exempt
                        // from this rule.
                        if (!IsInPortStandaloneActive(inPort) && !(inPort is MetaInPort))
                        {
                            errorMessage = string.Format(
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbTon2_Active,
                                inPort.PortName,
                                inPort.FbBase.InstanceName);
                            AddFunctionBlockError(errorMessage, sfn, fbw, inPort);
                            res = VerificationResult.Invalid;
                        }
                    }

                    // not connected
                    if (!IsPortConnected(inPort))
                    {
                        // An unconnected in-port whose key port has index 8 is always an error.
                        if (item.Key.Item2.ObjectIndex == 8)
                        {
                            errorMessage = string.Format(
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbTon2_Connected,
                                inPort.PortName,
                                inPort.FbBase.InstanceName);
                            AddFunctionBlockError(errorMessage, sfn, fbw, inPort);
                            res = VerificationResult.Invalid;
                        }
                        else if (inPort.ObjectIndex == 9 && ton2.StartsWithRemainingTime)
                        {
                            errorMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Active;
                            AddFunctionBlockError(errorMessage, sfn, fbw, inPort);
                            res = VerificationResult.Invalid;
                        }
                    }
                    else
                    {
                        // This mirrors the case above. A connected index-9 port with
                        // StartsWithRemainingTime off is an error, so that port must be connected
                        // exactly when the option is set.
                        if (item.Key.Item2.ObjectIndex == 9)
                        {
                            if (inPort.ObjectIndex == 9 && !ton2.StartsWithRemainingTime)
                            {
                                errorMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Deactive;
                                AddFunctionBlockError(errorMessage, sfn, fbw, inPort);
                                res = VerificationResult.Invalid;
                            }
                        }
                        else
                        {
                            // Every other connected port must have only safe I/O mappings. The
                            // result is folded in with &=.
                            res &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, sfn);
                        }
                    }
                }

                // The delay time check runs once after all ports are checked, and it runs whatever
                // the port results were.
                res = VerifyDelayTimeOfTon(fbw, safetyFileNode) & res;

                return res;
            }

            #endregion
        }
    }
}
