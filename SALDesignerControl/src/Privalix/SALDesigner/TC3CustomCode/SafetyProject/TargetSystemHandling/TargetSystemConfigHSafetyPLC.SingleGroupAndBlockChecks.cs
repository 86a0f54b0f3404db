/*
 * Checks one group's safety application and its function blocks during verification, and reports
 * each problem as an error tied to a file node and a model element. VerifySingleTwinSAFEGroup
 * takes the group name from the parent folder of the application's file node. It then runs the
 * variable, local link, global link and global-variable-reference checks, and finally requires a
 * connected error-acknowledge group port. VerifyGlobalVariableReferences checks, for every
 * port-to-global link in the model store, that both ends exist, that the global resolves and that
 * the global records a matching usage back. VerifySingleFunctionBlock picks the file node for a
 * block before the block-specific checks run, and VerifyFbEstop checks a block by its Restart,
 * EDM, paired input and Delay Time ports.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides the basic target system config for a safety controller.
    /// </summary>
    /// <seealso cref="TargetSystemConfig" />
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        #region vars
        #endregion

        #region constructor
        #endregion

        #region properties
        #endregion

        #region functions

        /// <summary>
        /// Verifies the safety controller for the given safety project.
        /// </summary>
        /// <seealso cref="TargetSystemConfig.VerifierSafetyPLC" />
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            #region vars
            #endregion

            #region constructor
            #endregion

            #region properties
            #endregion

            #region functions
            /// <summary>
            /// Verifies the global variable references.
            /// </summary>
            /// <param name="safetyApplication">The safety application.</param>
            /// <param name="safetyApplicationFileNode">The safety application file node.</param>
            /// <param name="groupName">Name of the group.</param>
            /// <returns>The verification result</returns>
            private VerificationResult VerifyGlobalVariableReferences(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication, SafetyFileNode safetyApplicationFileNode, string groupName)
            {
                // Starts as Valid, and each failed check folds Invalid into it with &, so checking
                // goes on after a failure and one pass reports every broken reference rather than
                // only the first.
                VerificationResult result = VerificationResult.Valid;

                // Check if FB port variables refer to global variables
                foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences fbPortRef in safetyApplication.Store.ElementDirectory.FindElements<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences>())
                {
                    // Check if reference is missing
                    if (fbPortRef.FunctionBlockPort == null)
                    {
                        // Without a port there is no element to point at, so the error names only
                        // the group and is attached to the application as a whole.
                        string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_FBPortNotExist, groupName);
                        AddSafetyApplicationError(message, safetyApplicationFileNode, safetyApplication);
                        // The loop does not stop here; the remaining link elements are still
                        // checked.
                        result &= VerificationResult.Invalid;
                    }
                    else if (fbPortRef.FbPortGlobalVariableReference == null)
                    {
                        // The port exists but has nothing to point at, so the message uses the
                        // port's LocalReferenceLinkPath to say which port is affected.
                        string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_CounterPartNotDefine, groupName, fbPortRef.FunctionBlockPort.LocalReferenceLinkPath);
                        // This overload also receives the port, so the error can be tied to that
                        // port rather than only to the application.
                        AddSafetyApplicationError(message, safetyApplicationFileNode, fbPortRef.FunctionBlockPort, safetyApplication);
                        result &= VerificationResult.Invalid;
                    }
                    else
                    {
                        // Kept in a local because the later message arguments use its PortName,
                        // FbBase.InstanceName and Id several times.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort localPort = fbPortRef.FunctionBlockPort;

                        // Check if reference is resolvable
                        var globVar = mGlobalVariableReferenceResolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>(fbPortRef.FbPortGlobalVariableReference);
                        // A null result means the stored reference no longer leads to a
                        // GlobalVariable, for example after the global was removed or renamed.
                        if (globVar == null)
                        {
                            // LastKnownPath is the only name still available when the reference
                            // cannot be resolved.
                            string variableName = fbPortRef.FbPortGlobalVariableReference.LastKnownPath;
                            // A non-blank path such as Main.Stop becomes "'Main.Stop' " with
                            // quotes and a trailing space, and a blank or null path becomes empty,
                            // so the message gets either a quoted name followed by a space or
                            // nothing.
                            variableName = !string.IsNullOrWhiteSpace(variableName) ? variableName = string.Format("'{0}' ", variableName) : string.Empty;

                            // The arguments are, in order, the group, the port name, the owning
                            // block's instance name and the optional quoted variable name built
                            // above.
                            string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GlobalSpecifiedNotExist, groupName, localPort.PortName, localPort.FbBase.InstanceName, variableName);
                            AddSafetyApplicationError(message, safetyApplicationFileNode, localPort);
                            // The link itself is fine but the target is gone, so this path counts
                            // as invalid.
                            result &= VerificationResult.Invalid;
                        }
                        else
                        {
                            // Check if the global has a complementary usage
                            var targettedGlobalUsages = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.UsageTargetSpecifierHelper.GetTargetedUsages(globVar, localPort) as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableUsages;
                            // The link must be mutual. The global's usages aimed at this port must
                            // contain an FbPortUsage whose FbPortId equals this port's Id. A
                            // failed cast, null usages or no matching entry all count as a missing
                            // back-link.
                            if (targettedGlobalUsages == null || targettedGlobalUsages.Usages == null || !targettedGlobalUsages.Usages.OfType<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableFbPortUsage>().Any(r => r.FbPortId == localPort.Id))
                            {
                                // The resolver builds the display path from the resolved global,
                                // not from LastKnownPath, so the message shows the current name.
                                string globalVarPath = mGlobalVariableReferenceResolver.ToString(globVar);
                                string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ConnectButLinkMissing, groupName, localPort.PortName, localPort.FbBase.InstanceName, globalVarPath);
                                // Attached to the local port, so the error points at the side that
                                // holds the one-sided reference.
                                AddSafetyApplicationError(message, safetyApplicationFileNode, localPort);
                                // A port reference without a matching usage on the global is
                                // treated the same as an unresolved reference.
                                result &= VerificationResult.Invalid;
                            }
                        }
                    }
                }

                // Check if group port variables refer to global group port variables
                foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences tsgapGpvRef in safetyApplication.Store.ElementDirectory.FindElements<FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>())
                {
                    // Check if reference is missing
                    if (tsgapGpvRef.TwinSAFEGroupAliasPort == null)
                    {
                        // The same message resource as the null-reference case below is used, but
                        // here only the group name is passed, because no port type is available
                        // without a port.
                        string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortHasGlobalVarRef, groupName);
                        AddSafetyApplicationError(message, safetyApplicationFileNode, safetyApplication);
                        // As in the first loop, a failure folds Invalid into the result and the
                        // loop goes on to the next link element.
                        result &= VerificationResult.Invalid;
                    }
                    else if (tsgapGpvRef.GroupPortGlobalVariableReference == null)
                    {
                        // Group alias ports are named by their type, converted to a display string
                        // for the current UI culture, since the code uses no port name for them.
                        string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(tsgapGpvRef.TwinSAFEGroupAliasPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                        string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortHasGlobalVarRef, groupName, groupPortType);
                        // The alias port and the application are both passed, so the error can be
                        // tied to the port.
                        AddSafetyApplicationError(message, safetyApplicationFileNode, tsgapGpvRef.TwinSAFEGroupAliasPort, safetyApplication);
                        // A group port whose reference has no target counts as invalid.
                        result &= VerificationResult.Invalid;
                    }
                    else
                    {
                        // Kept in a local for the resolution and the back-link check below, which
                        // both need it.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort localGroupPort = tsgapGpvRef.TwinSAFEGroupAliasPort;

                        // Check if reference is resolvable
                        var globVar = mGlobalVariableReferenceResolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>(tsgapGpvRef.GroupPortGlobalVariableReference);
                        // Group ports follow the same three steps as function block ports: the
                        // link ends must exist, the reference must resolve and the global must
                        // carry a matching usage.
                        if (globVar == null)
                        {
                            string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(tsgapGpvRef.TwinSAFEGroupAliasPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                            string variableName = tsgapGpvRef.GroupPortGlobalVariableReference.LastKnownPath;
                            // Same formatting as for block ports: a quoted path with a trailing
                            // space, or an empty string when no path was recorded.
                            variableName = !string.IsNullOrWhiteSpace(variableName) ? variableName = string.Format("'{0}' ", variableName) : string.Empty;

                            // The arguments are the group, the port type text and the optional
                            // quoted name.
                            string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ReferencedVariable, groupName, groupPortType, variableName);
                            AddSafetyApplicationError(message, safetyApplicationFileNode, localGroupPort);
                            result &= VerificationResult.Invalid;
                        }
                        else
                        {
                            // Check if the global has a complementary usage
                            var targettedGlobalUsages = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.UsageTargetSpecifierHelper.GetTargetedUsages(globVar, localGroupPort) as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableUsages;
                            // Here the global must hold a GroupPortUsage whose GroupPortId equals
                            // this alias port's Id; usages of other kinds are ignored by OfType.
                            if (targettedGlobalUsages == null || targettedGlobalUsages.Usages == null || !targettedGlobalUsages.Usages.OfType<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableGroupPortUsage>().Any(r => r.GroupPortId == localGroupPort.Id))
                            {
                                string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(tsgapGpvRef.TwinSAFEGroupAliasPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                                // The current path of the resolved global, used in the message in
                                // place of the stored LastKnownPath.
                                string globalVarPath = mGlobalVariableReferenceResolver.ToString(globVar);

                                string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortLinkMissing, groupName, groupPortType, globalVarPath);
                                AddSafetyApplicationError(message, safetyApplicationFileNode, localGroupPort);
                                // Marks the one-sided group port link as invalid.
                                result &= VerificationResult.Invalid;
                            }
                        }
                    }
                }

                // Valid only if neither loop hit an error path, including when the store holds no
                // link elements of either kind.
                return result;
            }

            /// <summary>
            /// Verifies the single twin safe group.
            /// </summary>
            /// <param name="sApp">The s application.</param>
            /// <returns>The verification result</returns>
            protected virtual VerificationResult VerifySingleTwinSAFEGroup(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication sApp)
            {
                // Each sub-check below is folded in with &, so all four run and report their own
                // errors even after an earlier one fails.
                VerificationResult result = VerificationResult.Valid;
                string message;

                // The group name is taken from the folder that holds the application's file; with
                // no file node or no folder parent the null-conditional chain gives null.
                SafetyFileNode safetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(sApp);
                SafetyFolderNode safetyFolderNode = safetyFileNode?.Parent as SafetyFolderNode;
                // Falls back to an empty string so that string.Format in the sub-checks never
                // receives a null group name.
                string groupName = safetyFolderNode?.Caption != null ? safetyFolderNode.Caption : string.Empty;

                result &= VerifyVariables(sApp, safetyFileNode, groupName);
                result &= VerifyLocalReferenceLinks(sApp, safetyFileNode, groupName);
                result &= VerifyGlobalReferenceLinks(sApp, safetyFileNode, groupName);
                // Checks that port-to-global links are complete and mutual; see
                // VerifyGlobalVariableReferences.
                result &= VerifyGlobalVariableReferences(sApp, safetyFileNode, groupName);

                // Check for acknowledge group ports
                bool IsConnected = false;
                // Only ErrAck alias ports count, and one connected ErrAck port is enough, so the
                // loop stops at the first one found.
                foreach (var x in sApp.TwinSAFEGroupAliasPorts.Where(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ErrAck))
                {
                    if (x != null && x.IsConnected)
                    {
                        IsConnected = true;
                        break;
                    }
                }
                // Also true when the application has no ErrAck alias ports at all, so a group
                // without one is always reported.
                if (!IsConnected)
                {
                    // The message shows the ErrAck type as display text, because there may be no
                    // port instance to name.
                    string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ErrAck, System.Globalization.CultureInfo.CurrentUICulture);
                    message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifySingleTwinSAFEGroup_ErrAckGroupPortIsConnected, groupName, groupPortType);
                    AddSafetyApplicationError(message, safetyFileNode, sApp);
                    // Assigned directly, not folded in, so the result is Invalid whatever the
                    // earlier sub-checks returned.
                    result = VerificationResult.Invalid;
                }

                return result;
            }

            /// <summary>
            /// Verifies the single function block.
            /// </summary>
            /// <param name="verificationLevel">The verification level.</param>
            /// <param name="fbw">The FBW.</param>
            /// <param name="inPortLinkDataTypeMisMatch">The in port link data type mismatch.</param>
            /// <returns>The verification result</returns>
            protected virtual VerificationResult VerifySingleFunctionBlock(VerificationLevel verificationLevel, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockWrapper fbw, List<FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> inPortLinkDataTypeMisMatch)
            {
                // The list parameter is not read here; only the block wrapper and the verification
                // level are passed on.
                VerificationResult result = VerificationResult.Valid;
                SafetyFileNode safetyFileNode = null;
                // A block with no user function block wrapper lies directly in a group network, so
                // its file is the one of that network's application.
                if (fbw.UserFunctionBlock == null)
                {
                    safetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                }
                else
                {
                    // Inside a user function block the file is found by the UserFbId of the
                    // application that owns the block's network, through the project's user FB
                    // handler.
                    safetyFileNode = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(fbw.FunctionBlock.Network.SafetyApplication.UserFbId);
                }
                // The file node found above is where VerifyFbSpecific and the checks it calls
                // attach their errors.
                result &= VerifyFbSpecific(verificationLevel, fbw, safetyFileNode);

                return result;
            }

            /// <summary>
            /// Verifies the given function block and all attached ports for a valid usage, names and types.
            /// </summary>
            /// <param name="verificationLevel">The verification level.</param>
            /// <param name="fbw">The FBW.</param>
            /// <param name="safetyFileNode">The safety file node.</param>
            /// <returns>
            /// The TwinSAFE verification results.
            /// </returns>
            protected virtual VerificationResult VerifyFbEstop(VerificationLevel verificationLevel, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Errors are reported one by one as they are found, and the result ends Invalid if
                // any check fails.
                VerificationResult result = VerificationResult.Valid;
                FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock block = fbw.FunctionBlock;
                // Sums of the active, meta-active and invalid counts that
                // ArePortsValidOfTwoChannelConfig returns for each paired input.
                int inPortsOfFbActiveCount = 0;
                int inPortsOfMetaPortsActiveCount = 0;
                int inPortsOfFbInvalidCount = 0;
                string message = string.Empty;
                // Holds only the paired (master) inputs that went through the two-channel check,
                // so the meta-port recount below can revisit them.
                List<FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> checkedInPorts = new List<FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>();
                foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.InPort inPort in block.InPorts)
                {
                    // Ports are told apart by their exact PortName text, so a renamed port falls
                    // to the default branch.
                    string portName = ((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)inPort).PortName;
                    switch (portName)
                    {
                        case "Restart":
                            // Restart must be connected. The error is added and the result set to
                            // Invalid, and the meta-port check still runs after it.
                            if (!IsPortConnected((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)inPort))
                            {
                                message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEstop, inPort.Name, block.InstanceName);
                                AddFunctionBlockError(message, safetyFileNode, fbw, inPort);
                                result = VerificationResult.Invalid;
                            }
                            // Folded in with &, so a meta-port failure is added to any Restart
                            // error rather than replacing it.
                            result &= VerifyMetaPortConnected(inPort, fbw);
                            break;

                        // EdmPorts are verified in VerifyEdmInPortsResetTime
                        case "EDM1":
                        // These cases are left out here so the EDM inputs are not also counted as
                        // paired inputs in the default branch.
                        case "EDM2":
                            break;

                        default:
                            // Only inputs with a second channel are checked here; an input without
                            // one is neither counted nor added to checkedInPorts.
                            FenteFen.SALDesigner.SafetyApplicationLanguage.InPort slave = inPort.GetSlave();
                            if (slave != null)
                            {
                                int inPortOfFbActiveCount = 0;
                                int inPortOfMetaPortsActiveCount = 0;
                                int inPortOfFbInvalidCount = 0;
                                // Returns this pair's counts through out parameters, and they are
                                // added to the block-wide sums below.
                                result &= ArePortsValidOfTwoChannelConfig(verificationLevel, inPort, slave, fbw, safetyFileNode, out inPortOfFbActiveCount, out inPortOfMetaPortsActiveCount, out inPortOfFbInvalidCount);
                                inPortsOfFbActiveCount += inPortOfFbActiveCount;
                                inPortsOfMetaPortsActiveCount += inPortOfMetaPortsActiveCount;
                                inPortsOfFbInvalidCount += inPortOfFbInvalidCount;
                                // Recorded only after the pair was checked, so the recount below
                                // works on the same set of ports.
                                checkedInPorts.Add(inPort);
                            }
                            break;
                    }
                }

                // Check reset times of EDM InPorts
                result = VerifyEdmInPortsResetTime(fbw, safetyFileNode) & result;

                // Check delay time
                var delayTimePort = block.ParameterPorts.First(p => ((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)p).PortName == "Delay Time (ms)");
                // The parameter port is found by its exact name; First throws
                // InvalidOperationException if no such port exists. Its Timing value goes to
                // IsGivenValueValid together with the other arguments shown.
                result &= IsGivenValueValid(true, delayTimePort.Timing, false, false, 100, 30000, delayTimePort, -10, ((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)delayTimePort).PortName, fbw);

                // At least one paired input must count as active on the block itself. If all pairs
                // return zero, or the block has no paired inputs, the block is reported.
                if (inPortsOfFbActiveCount < 1)
                {
                    message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActivePorts, block.InstanceName);
                    AddFunctionBlockError(message, safetyFileNode, fbw, block);
                    // Overwrites the result, so it is Invalid here whatever came before.
                    result = VerificationResult.Invalid;
                }

                // Check for active meta ports if user twinsafe function block is used
                if (fbw.UserFunctionBlock != null && inPortsOfMetaPortsActiveCount < 1 && inPortsOfFbInvalidCount > 0)
                {
                    // This only runs for a block inside a user function block when no pair
                    // reported an active meta port but at least one reported an invalid one. Each
                    // checked pair is then counted again.
                    foreach (var port in checkedInPorts)
                    {
                        // The second channel of the pair. A port in checkedInPorts always had a
                        // non-null slave when it was added.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.InPort metaPortSlave = port.GetSlave();
                        // The first channel counts as a meta port only if it is active and
                        // connected, and has no usage whose variable lacks source usages.
                        if (IsInPortFirstChannelOfGroupActive(port) && IsPortConnected((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)port))
                        {
                            // Counts usages with a variable whose SourceUsages is null or empty. A
                            // null usage list, or a count of zero, makes this channel count as an
                            // active meta port. Example: one usage whose variable has no source
                            // usages gives 1, so the port is not counted.
                            if (((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)port).FbPortUsages == null || ((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)port).FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                ++inPortsOfMetaPortsActiveCount;
                            }
                        }
                        // The same test for the second channel, made on the slave port.
                        if (IsInPortSecondChannelOfGroupActive(port) && IsPortConnected((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)metaPortSlave))
                        {
                            if (((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)metaPortSlave).FbPortUsages == null || ((FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)metaPortSlave).FbPortUsages.Count(i => i.Variable != null && (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                ++inPortsOfMetaPortsActiveCount;
                            }
                        }
                    }
                    // Still zero after the recount means no channel of the user block reaches an
                    // input that is fed from outside.
                    if (inPortsOfMetaPortsActiveCount < 1)
                    {
                        // The error goes to the file of the network that holds this wrapper, so it
                        // shows up at the user function block instance and not inside its
                        // definition.
                        var netFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                        message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActiveMetaPorts, fbw.UserFunctionBlock.InstanceName, block.InstanceName);
                        // The user function block instance is passed as the element, so the error
                        // points at the instance in the network that uses it.
                        AddFunctionBlockError(message, netFileNode, fbw, new Microsoft.VisualStudio.Modeling.ModelElement[] { fbw.UserFunctionBlock });
                        result = VerificationResult.Invalid;
                    }
                }

                // Combines the Restart, meta-port, paired-input, EDM, delay-time and active-count
                // checks.
                return result;
            }
            #endregion
        }
        #endregion
    }
}
