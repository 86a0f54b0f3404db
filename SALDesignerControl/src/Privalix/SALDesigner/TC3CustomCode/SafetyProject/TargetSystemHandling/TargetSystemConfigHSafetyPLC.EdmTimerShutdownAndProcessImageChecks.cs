/*
 * Checks a safety project against the limits and block rules of an HSafetyPLC target system,
 * inside that target's nested verifier. The block methods handle EDM blocks, timer and set/reset
 * blocks and connection shutdown blocks, and VerifyProcessImage checks the whole project. Each
 * check reports every problem it finds through the error-list helpers and marks the result Invalid
 * without stopping, so a single run can list several errors. The methods share mTscHSafetyPLC,
 * mTsc and mSafetyProjectNode. VerifyProcessImage runs the base check first, recalculates byte
 * addresses before it compares sizes, and refills mFsoeSafeParameters as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Microsoft.VisualStudio.Modeling;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            #region methods
            /// <summary>
            /// Verifies an EDM block: its first input's channel interface, connection of both
            /// inputs, meta inputs, and the two monitoring times, where both times set to zero
            /// counts as an error. The result starts as Valid and is downgraded to Invalid by each
            /// failed check.
            /// </summary>
            protected virtual VerificationResult VerifyFbEdm(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult returnValue = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;
                // Reads the first two inputs by index, so the block must have at least two
                // in-ports.
                InPort ip1 = fb.InPorts[0];
                InPort ip2 = fb.InPorts[1];

                string tmpString = String.Empty;
                // The first input must carry exactly this channel-interface setting; any other
                // value is reported, and the remaining checks still run.
                if (ip1.ChannelInterface != Resources.SA_FB_Port_Status_Single_Channel_Both_Activated)
                {
                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceActive, fb.InstanceName);
                    AddFunctionBlockError(tmpString, safetyFileNode, fbw, fb);
                    returnValue = VerificationResult.Invalid;
                }

                // A single error covers either input being unconnected.
                if (!(IsPortConnected(ip1) && IsPortConnected(ip2)))
                {
                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceConnect, fb.InstanceName);
                    AddFunctionBlockError(tmpString, safetyFileNode, fbw, fb);
                    returnValue = VerificationResult.Invalid;
                }

                // The meta-inport result is folded into the running result with the & operator
                // rather than replacing it.
                returnValue &= VerifyMetaInportsConnected(fbw, safetyFileNode);
                               
                // verify switch off monitoring delay time and switch on monitoring delay time
                ParameterPort param1 = fb.ParameterPorts.First(p => p.PortName == "Switch On Monitoring (ms)");
                // Enumerable.First throws InvalidOperationException if no parameter port has this
                // exact name, so the block type must define both monitoring ports.
                ParameterPort param2 = fb.ParameterPorts.First(p => p.PortName == "Switch Off Monitoring (ms)");
                // Each time is validated on its own, so a bad value in either port is reported
                // against that port even when the other is fine; the literals are passed unchanged
                // to IsGivenValueValid.
                VerificationResult returnValue1 = IsGivenValueValid(true, param1.Timing, true, false, 100, 10000, param1, -10, param1.PortName, fbw);
                VerificationResult returnValue2 = IsGivenValueValid(true, param2.Timing, true, false, 100, 10000, param2, -10, param2.PortName, fbw);
                returnValue &= (returnValue1 & returnValue2);
                // The zero check runs only when both values passed validation, because the timings
                // are converted to integers below.
                if (VerificationResult.Valid == returnValue1 && VerificationResult.Valid == returnValue2)
                {
                    // has to be recalculated
                    param1 = fbw.ParameterPort(param1);
                    param2 = fbw.ParameterPort(param2);

                    // Only the case where both timings are zero is an error: Timing "0" and "0"
                    // fails, while "0" and "200" passes this check.
                    if (Convert.ToInt32(param1.Timing) == 0 && Convert.ToInt32(param2.Timing) == 0)
                    {
                        // Builds a readable location such as "Net1.EDM_1.Switch On Monitoring
                        // (ms)" from network name, instance name and port name, and joins the two
                        // with the localized "or".
                        var applicationLanguage1 = String.Format("{0}.{1}.{2}", param1.FbBase.Network.NetworkName, param1.FbBase.InstanceName, param1.PortName);
                        var applicationLanguage2 = String.Format("{0}.{1}.{2}", param2.FbBase.Network.NetworkName, param2.FbBase.InstanceName, param2.PortName);
                        var combinedApplicationLanguage = $"{applicationLanguage1} {Resources.GeneralStrings_Or} {applicationLanguage2}";

                        // With no meta port involved, both values belong to this block, so the
                        // error goes to the current file node and the block itself.
                        if (!param1.IsMetaPort && !param2.IsMetaPort)
                        {
                            tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, combinedApplicationLanguage);
                            AddFunctionBlockError(tmpString, safetyFileNode, fbw, fb);
                        }
                        else
                        {
                            // Both nodes default to the current file node; each one is replaced
                            // below, possibly with null.
                            SafetyFileNode fileNode1 = safetyFileNode;
                            SafetyFileNode fileNode2 = safetyFileNode;

                            //if we are into a MSSA thumbnail we can't get the var fileNode1 and var fileNode2, 
                            //because model1 or model2 might be in a userFB, then SafetyFileNodeByGuid is needed
                            //for UserFBs, the safetyFileNode will not change
                            //alert messages will be displayed only if model1 and/or model2 are in the current shown safetyFileNode

                            if (param1.SafetyApplication.UserFbId == Guid.Empty)
                            {
                                // An empty UserFbId means the port's application is not a user FB,
                                // so its file node is found from the model.
                                fileNode1 = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(param1.SafetyApplication);
                            }
                            else
                            {
                                // Inside a user FB, the file node is resolved from the user FB id
                                // through the project's user FB handler.
                                fileNode1 = this.mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(param1.SafetyApplication.UserFbId);
                            }

                            if (param2.SafetyApplication.UserFbId == Guid.Empty)
                            {
                                fileNode2 = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(param2.SafetyApplication);
                            }
                            else
                            {
                                fileNode2 = this.mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(param2.SafetyApplication.UserFbId);
                            }

                            // this just for error context information, is only something like a readable context but will not be searched in code < 02.10.2018>
                            if (fileNode1 != null) { applicationLanguage1 = $"{fileNode1.GetRelationalName()}.{param1.FbBase.Network.NetworkName}.{param1.FbBase.InstanceName}.{param1.PortName}"; }
                            // When a file node was found, the location is prefixed with that
                            // node's relational name so the message shows which file each value
                            // sits in.
                            if (fileNode2 != null) { applicationLanguage2 = $"{fileNode2.GetRelationalName()}.{param2.FbBase.Network.NetworkName}.{param2.FbBase.InstanceName}.{param2.PortName}"; }

                            // The file-qualified text is used when the two ports may be reported
                            // in different files; the plain text is kept for the same-file and
                            // no-file cases.
                            var fileCombinedApplicationLanguage = $"{applicationLanguage1} {Resources.GeneralStrings_Or} {applicationLanguage2}";

                            // Chooses where the error is placed: one file, both files, whichever
                            // file was found, or the current node when neither was found.
                            if ((fileNode1 != null) && (fileNode2 != null))
                            {
                                // Both ports sit in the same file, so a single error anchored at
                                // the first parameter port is enough.
                                if (fileNode2.ID == fileNode1.ID)
                                {
                                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, combinedApplicationLanguage);
                                    AddFunctionBlockError(tmpString, fileNode1, fbw, param1);
                                }
                                else
                                {
                                    // The two ports are in different files, so the same message is
                                    // added once in each file and anchored at its own port.
                                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, fileCombinedApplicationLanguage);
                                    AddFunctionBlockError(tmpString, fileNode1, fbw, param1);
                                    AddFunctionBlockError(tmpString, fileNode2, fbw, param2);
                                }
                            }
                            else
                            {   //<FB33254>
                                // Only the first port's file could be resolved, so the error
                                // appears only there.
                                if ((fileNode1 != null) && (fileNode2 == null))
                                {
                                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, fileCombinedApplicationLanguage);
                                    AddFunctionBlockError(tmpString, fileNode1, fbw, param1);
                                }
                                if ((fileNode1 == null) && (fileNode2 != null))
                                {
                                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, fileCombinedApplicationLanguage);
                                    AddFunctionBlockError(tmpString, fileNode2, fbw, param2);
                                }
                                // Neither file node could be resolved, so the error falls back to
                                // the current file node and the block, as in the non-meta case.
                                if ((fileNode1 == null) && (fileNode2 == null))
                                {
                                    tmpString = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming, combinedApplicationLanguage);
                                    AddFunctionBlockError(tmpString, safetyFileNode, fbw, fb);
                                }
                            }
                        }

                        // The result is Invalid whichever branch placed the message.
                        returnValue = VerificationResult.Invalid;
                    }
                }
                return returnValue;
            }

            /// <summary>
            /// SR, RS, TOF and TON blocks all get the same in-port check from
            /// VerifyTonTofRsSrInPorts; each has its own virtual entry point so a derived verifier
            /// can override one block type separately.
            /// </summary>
            protected virtual VerificationResult VerifyFbSr(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                return VerifyTonTofRsSrInPorts(verificationLevel, fbw, safetyFileNode);
            }

            protected virtual VerificationResult VerifyFbRs(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                return VerifyTonTofRsSrInPorts(verificationLevel, fbw, safetyFileNode);
            }

            protected virtual VerificationResult VerifyFbTof(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                return VerifyTonTofRsSrInPorts(verificationLevel, fbw, safetyFileNode);
            }

            protected virtual VerificationResult VerifyFbTon(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                return VerifyTonTofRsSrInPorts(verificationLevel, fbw, safetyFileNode);
            }

            /// <summary>
            /// Verifies a connection shutdown block: the two-channel setup of its input when a
            /// slave port exists, then that its connection parameter names an existing FSoE alias
            /// device.
            /// </summary>
            protected virtual VerificationResult VerifyFbConnShutdown(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult returnValue = VerificationResult.Valid;
                FunctionBlock fb = fbw.FunctionBlock;
                string tmpString = String.Empty;

                var connFb = fb as FBConnShutdown;
                // The first in-port is the master channel; the second channel is found through
                // GetSlave instead of by index.
                var masterPort = connFb.InPorts.FirstOrDefault();
                InPort slavePort = null;

                if (masterPort != null)
                {
                    // GetSlave may return null, and in that case the two-channel check below is
                    // skipped.
                    slavePort = masterPort.GetSlave();
                }

                if (slavePort != null)
                {
                    int MI1 = 0;
                    int MI2 = 0;
                    int SI = 0;

                    // MI1, MI2 and SI are needed only to satisfy the out parameters; this method
                    // uses just the returned result.
                    returnValue &= ArePortsValidOfTwoChannelConfig(verificationLevel, masterPort, slavePort, fbw, safetyFileNode, out MI1, out MI2, out SI);
                }

                //ConnectionId
                var connIdPort = connFb.ParameterPorts.FirstOrDefault();
                // The connection id is checked against 0 to 65535 before it is parsed; if this
                // fails, the result becomes Invalid without a message being added in this method.
                if (VerificationResult.Valid == IsGivenValueValid(false, connIdPort.Timing, true, true, 0, 65535, connIdPort, 0, connIdPort.PortName, fbw))
                {
                    // has to be recalculated
                    ParameterPort tmpParamPort = fbw.ParameterPort(connIdPort);
                    if (tmpParamPort.IsMetaPort)
                    {
                        // For a meta port, the error target moves to the file node of the port's
                        // own model so the message appears where the value is set.
                        safetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(tmpParamPort.SafetyApplication);
                    }

                    // Int32.Parse relies on the validation above having accepted Timing as a
                    // number; otherwise it would throw.
                    int connId = Int32.Parse(tmpParamPort.Timing);
                    SafetyAliasDevice tmpDev = null;

                    // Depending on the application, the id is matched against ConnectionNo or
                    // ConnectionId; for example, id 5 finds the first device whose ConnectionNo is
                    // 5 in the first case and whose ConnectionId is 5 in the second.
                    if (connFb.Network.SafetyApplication.NeedsFixConnectionShutdownConnIds())
                    {
                        tmpDev = mTsc.SafetyAliasDevices.FirstOrDefault(a => a.ConnectionNo == connId);
                    }
                    else
                    {
                        tmpDev = mTsc.SafetyAliasDevices.FirstOrDefault(a => a.ConnectionId == connId);
                    }
                    
                    // No matching alias device: a meta port's message also names the port, while a
                    // plain port's message names only the block instance.
                    if (tmpDev == null)
                    {
                        if (tmpParamPort.IsMetaPort)
                        {
                            tmpString = String.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_MetaConnection, tmpParamPort.PortName, tmpParamPort.FbBase.InstanceName);
                        }
                        else
                        {
                            tmpString = String.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_Connection, tmpParamPort.FbBase.InstanceName);
                        }
                        AddFunctionBlockMultiSettingError(tmpString, safetyFileNode, fbw, tmpParamPort);
                        returnValue = VerificationResult.Invalid;
                    }
                    else if (tmpDev.ConnectionType != ConnectionTypeEnum.FSoE)
                    {
                        // A matching device with any connection type other than FSoE is reported
                        // with a fixed message that has no format arguments.
                        tmpString = ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_ConnectionType;
                        AddFunctionBlockMultiSettingError(tmpString, safetyFileNode, fbw, tmpParamPort);
                        returnValue = VerificationResult.Invalid;
                    }
                }
                else
                {
                    // Reached only when the connection id value failed validation.
                    returnValue = VerificationResult.Invalid;
                }

                return returnValue;
            }
            #endregion methods

            #region Verification


            /// <summary>
            /// Checks project-wide limits for this target: process image size, number of groups,
            /// connections, FSoE user parameter size, function block count, and groups that have no
            /// function blocks.
            /// </summary>
            public override VerificationResult VerifyProcessImage(VerificationLevel verLevel)
            {
                VerificationResult returnValue = VerificationResult.Valid;

                // Both lists are read before the base check runs, so the counts below use the
                // lists as they were at that point.
                List<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication> allModels = mTscHSafetyPLC.ApplicationLanguage.GetAllModels();
                List<SafetyAliasDevice> allSafetyAliasDevices = this.mTsc.SafetyAliasDevices;

                // The base result replaces the initial Valid, and every check below can only set
                // the result to Invalid.
                returnValue = base.VerifyProcessImage(verLevel);


                // Byte addresses must be recalculated before TotalByteSizeProcessImage is read;
                // otherwise the size check would compare a stale total.
                mTscHSafetyPLC.CalculateByteAddressesForInternalProcessImage();

                // The comparison is strict, so a total equal to the maximum passes: a maximum of
                // 1024 accepts 1024 bytes and rejects 1025.
                if (mTscHSafetyPLC.TotalByteSizeProcessImage > mTscHSafetyPLC.Max_ByteSizeOfInternalProcessImage)
                {
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage, mTscHSafetyPLC.TargetSystemObjectName, mTscHSafetyPLC.Max_ByteSizeOfInternalProcessImage),
                                                                             "ProjectDownload", this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    returnValue = VerificationResult.Invalid;
                }

                // if there are no models
                if (!allModels.Any())
                {
                    // Process-image errors are added against the project file at position 0,0
                    // under the "ProjectDownload" category, as they do not belong to one block.
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_AllModels, mTscHSafetyPLC.TargetSystemObjectName),
                                                                             "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    returnValue = VerificationResult.Invalid;
                }

                // more models than allowed
                if (allModels.Count > mTscHSafetyPLC.Max_GroupNumber)
                {
                    // As with the other limits, a model count equal to Max_GroupNumber is
                    // accepted.
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxGroupNumber, mTscHSafetyPLC.TargetSystemObjectName, mTscHSafetyPLC.Max_GroupNumber),
                        "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    returnValue = VerificationResult.Invalid;
                }

                //more connections than allowed
                if (allSafetyAliasDevices.Count > mTscHSafetyPLC.Max_TsConnnectionNumber)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxTsConnnectionNumber, mTscHSafetyPLC.TargetSystemSubType, mTscHSafetyPLC.Max_TsConnnectionNumber),
                        "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    returnValue = VerificationResult.Invalid;
                }

                // The FSoE parameter map is rebuilt on every run, so entries for deleted or
                // changed devices do not remain from an earlier run.
                mTscHSafetyPLC.mFsoeSafeParameters.Clear();
                foreach (SafetyAliasDevice safeAlias in allSafetyAliasDevices.Where(sappl => sappl.ConnectionType == ConnectionTypeEnum.FSoE))
                {
                    byte[] safeParam = safeAlias.GetSafeParameterBytes();                    
                    // The entry is added before the null check, so a device whose parameter bytes
                    // are null still gets an entry keyed by its SdsId.
                    mTscHSafetyPLC.mFsoeSafeParameters.Add(safeAlias.SdsId, safeParam);

                    // A null byte array and an oversized array are reported separately, and both
                    // errors point to the safety parameters tab of that alias device.
                    if (safeParam == null)
                    {
                        string error = ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_SafeUserParameterBytes;
                        AddSdsConfigurationError(error, "verifyProcessImage", safeAlias, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.SafetyParametersTab);
                        returnValue = VerificationResult.Invalid;
                    }
                    else if (safeParam.Length > mTscHSafetyPLC.Max_FSoEUserParaSize)
                    {
                        string errorMsg = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFSoEUserParaSize, safeAlias.Name, mTscHSafetyPLC.TargetSystemSubType, mTscHSafetyPLC.Max_FSoEUserParaSize);
                        AddSdsConfigurationError(errorMsg, "verifyProcessImage", safeAlias, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.SafetyParametersTab);
                        returnValue = VerificationResult.Invalid;
                    }
                }

                // check for more function blocks than allowed per project
                if (mTscHSafetyPLC.ApplicationLanguage.AllFunctionBlocks.Count > mTscHSafetyPLC.Max_FunctionBlockNumber)
                {
                    // The function block count is taken from AllFunctionBlocks across the whole
                    // application language, not per model.
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFunctionBlockNumber, mTscHSafetyPLC.TargetSystemSubType, mTscHSafetyPLC.Max_FunctionBlockNumber),
                       "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    returnValue = VerificationResult.Invalid;
                }

                // Models without any FunctionBlocks allowed?
                foreach (SafetyApplication safetyApplication in mTscHSafetyPLC.ApplicationLanguage.GetAllModelsWithoutAnyFb())
                {
                    // The folder node is looked up so the group's alias devices can be found
                    // through the alias device directory.
                    SafetyFolderNode folderNode = mTscHSafetyPLC.ApplicationLanguage.GetFolderNodeByModel(safetyApplication);

                    // An empty group can be accepted only when the target supports such groups and
                    // both the folder node and the alias device directory exist; in every other
                    // case the else branch reports the group.
                    if ((mTscHSafetyPLC.IsSupportedGroupWithoutFbs) && folderNode != null && mSafetyProjectNode.AliasDeviceDirectory != null)
                    {
                        // Even when empty groups are supported, a group must still have at least
                        // one alias device in its folder; a group with neither blocks nor
                        // connections is reported.
                        if (!mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(folderNode).Any())
                        {
                            SALErrorListTask errTask3 = new SALErrorListTask(string.Format(ErrorLists.
                                TargetSystemConfigHSafetyPLC_VerifyProcessImage_NoFunctionBlocksAndNoConnections, mTscHSafetyPLC.ApplicationLanguage.GetModelName(safetyApplication)), TaskErrorCategory.Error,
                                  "verifyProcessImage",
                                  mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(safetyApplication),
                                  safetyApplication);

                            this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(errTask3);
                            returnValue = VerificationResult.Invalid;
                        }
                    }
                    else
                    {
                        // The error is attached to the model's file node and model, so it appears
                        // in that group's file and not against the project file.
                        SALErrorListTask errTask2 = new SALErrorListTask(string.Format(ErrorLists.
                            TargetSystemConfigHSafetyPLC_VerifyProcessImage_FunctionBlockBases, mTscHSafetyPLC.ApplicationLanguage.GetModelName(safetyApplication)), TaskErrorCategory.Error,
                              "verifyProcessImage",
                              mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(safetyApplication),
                              safetyApplication);

                        this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(errTask2);
                        returnValue = VerificationResult.Invalid;
                    }
                }

                // Invalid if the base check or any check above failed; otherwise this is the
                // result returned by the base check.
                return returnValue;
            }

            #endregion Verification            
        }
    }
}
