/*
 * Records which device channels the variable checks report as used, and checks safety variables,
 * global variable lists and local and global reference links, posting each problem to the
 * project's error list. Each verify method starts from VerificationResult.Valid and folds every
 * check's outcome into it with &=. The shared state is mChnDict, which maps (sdsId, chnId,
 * isInput, functionId) to a list of usage objects, and mSdsDict, which keeps one counter per
 * sdsId. AddUsage is handed to the variable constraint checkers as their usage callback in
 * VerifyVariables and in the per-list global variable check, so the usage queries only see what
 * those verifications reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Modeling;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            #region Usage object #462952 | [H] [C#] Validierung auf mehrere Zuordnung von Alias-Namen

            /// <summary>
            /// A functionId of 0 acts as a wildcard. Example: with entries (1,2,true,0)-&gt;[a],
            /// (1,2,true,5)-&gt;[b] and (1,2,true,7)-&gt;[c], GetUsage(1,2,true,0) gives a, b and
            /// c, while GetUsage(1,2,true,5) gives [b,a]. A new list is returned on each call, and
            /// it is empty when nothing matches.
            /// </summary>
            protected List<object> GetUsage(int sdsId, int chnId, bool isInput, int functionId)
            {
                List<object> usages;
                if (functionId == 0)
                {
                    // The wildcard case scans every dictionary entry and joins the lists of all
                    // function ids for this sds, channel and direction, in the order the
                    // dictionary enumerates them.
                    usages = mChnDict.Where(kvp => kvp.Key.Item1 == sdsId && kvp.Key.Item2 == chnId && kvp.Key.Item3 == isInput).SelectMany(kvp => kvp.Value).ToList();
                }
                else
                {
                    usages = new List<Object>();
                    var key = Tuple.Create(sdsId, chnId, isInput, functionId);
                    var key0 = Tuple.Create(sdsId, chnId, isInput, 0);

                    // Usages under the exact function id come first, and usages recorded with
                    // function id 0 are appended after them, because those also count for every
                    // specific function.
                    if (mChnDict.ContainsKey(key))
                    {
                        usages.AddRange(mChnDict[key]);
                    }

                    if (mChnDict.ContainsKey(key0))
                    {
                        usages.AddRange(mChnDict[key0]);
                    }
                }

                return usages;
            }

            /// <summary>
            /// Counts the same set that GetUsage returns, so function id 0 follows the same
            /// wildcard and merge rules.
            /// </summary>
            protected int GetUsageCounter(int sdsId, int chnId, bool isInput, int functionId)
            {
                return GetUsage(sdsId, chnId, isInput, functionId).Count;
            }

            /// <summary>
            /// Counts every AddUsage call for this sdsId over all channels, directions and function
            /// ids, and returns 0 for an sds that was never reported.
            /// </summary>
            protected int GetUsageCounter(int sdsId)
            {
                return mSdsDict.ContainsKey(sdsId) ? mSdsDict[sdsId] : 0;
            }

            /// <summary>
            /// The signature matches Action&lt;int,int,bool,int,object&gt;, so this method can be
            /// passed directly as the usage callback. Reporting the same object twice stores it
            /// twice and counts it twice.
            /// </summary>
            protected void AddUsage(int sdsId, int chnId, bool isInput, int functionId, object at)
            {
                var key = Tuple.Create(sdsId, chnId, isInput, functionId);
                if (!mChnDict.ContainsKey(key))
                {
                    mChnDict[key] = new List<object>();
                }
                mChnDict[key].Add(at);

                // The per-sds counter is created at 0 on first use so that the increment below
                // always finds a key.
                if (!mSdsDict.ContainsKey(sdsId))
                {
                    mSdsDict[sdsId] = 0;
                }
                mSdsDict[sdsId]++;
            }

            /// <summary>
            /// Builds a checker for a user function block's variable container. Its usage callback
            /// does nothing, so these variables never reach mChnDict or mSdsDict. Errors are
            /// reported under the code "singleTSGroupVerification", and the listed constraints run
            /// on FB port usages resolved from local variables.
            /// </summary>
            protected IVariableConstraintsChecker CreateUserFbVariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName)
            {
                // All three arguments are checked before anything is built, so a null argument
                // throws ArgumentNullException and no checker is created.
                if (null == variableContainer)
                {
                    throw new ArgumentNullException("variableContainer");
                }

                if (null == variableContainerFileNode)
                {
                    throw new ArgumentNullException("variableContainerFileNode");
                }

                if (null == variableContainerName)
                {
                    throw new ArgumentNullException("variableContainerName");
                }

                // A no-op callback, so alias device I/O usages found in this container are not
                // counted in the usage dictionaries.
                Action<int, int, bool, int, object> reportAliasDeviceIoUsage =
                    (int sdsId, int chnId, bool isInput, int functionId, object usedAt) =>
                    {
                    }
                ;

                VariableConstraintsChecker variableConstraintsChecker =
                    new VariableConstraintsChecker(variableContainer, variableContainerFileNode, variableContainerName, reportAliasDeviceIoUsage);

                // The chained calls configure the checker object itself, and that object is then
                // returned. The value returned by the chain is not used.
                variableConstraintsChecker
                    .AddReporter(new LocalVariableConstraintCheckReporter(mSafetyProjectNode.ErrorListHandler, "singleTSGroupVerification", variableContainerFileNode))
                    .AddResolver(new LocalVarFbPortUsageObjectResolver())
                    .AddConstraint(new FbPortCanBeResolvedCheck())
                    .AddConstraint(new FbPortDirectionCheck())
                    .AddConstraint(new FbPortDataTypeMatchesFbPortDataTypeCheck(false))
                    ;
                return variableConstraintsChecker;
            }

            #endregion

            /// <summary>
            /// Checks every variable of the application with a checker whose usage callback is
            /// AddUsage, so checking also fills the usage dictionaries. An application whose
            /// Variables is null gives Valid.
            /// </summary>
            protected VerificationResult VerifyVariables(SafetyApplication safetyApplication, SafetyFileNode safetyApplicationFileNode, string groupName)
            {
                VerificationResult allVariablesValid = VerificationResult.Valid;

                Action<int, int, bool, int, object> reportAliasDeviceIoUsage = AddUsage;

                var variableConstraintsChecker =
                    CreateVariableConstraintsChecker(safetyApplication, safetyApplicationFileNode, groupName, reportAliasDeviceIoUsage);

                if (safetyApplication.Variables != null)
                {
                    foreach (Variable variable in safetyApplication.Variables)
                    {
                        allVariablesValid &= variableConstraintsChecker.Verify(variable);
                    }
                }

                return allVariablesValid;
            }

            internal VerificationResult VerifyGlobalVariables()
            {
                // Clears earlier messages with this code before new ones are added, so repeated
                // runs do not pile up duplicate entries.
                mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("globalVariablesVerification");

                var allVariablesValid = VerificationResult.Valid;

                if (null != mSafetyProjectNode)
                {
                    GlobalVariablesDirectory gvlDir = mSafetyProjectNode.GlobalVariablesDirectory;
                    if (null != gvlDir)
                    {
                        // Each list file that failed to load adds one error task attached to its
                        // file node and makes the result Invalid, even though no variables can be
                        // checked for it.
                        foreach (SafetyFileNode invalidNode in gvlDir.SafetyFileNodesWithLoadingFailure)
                        {
                            GlobalVariableListErrorTask errorTask =
                                new GlobalVariableListErrorTask(
                                    string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GVLFile,
                                                  GlobalVariablesDirectory.GetProjectRelativePath(invalidNode)),
                                    TaskErrorCategory.Error,
                                    "globalVariablesVerification",
                                    invalidNode);

                            mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);

                            allVariablesValid &= VerificationResult.Invalid; // a gvl that failed to load gives a failure
                        }

                        // Every list that did load is checked by the overload below, and its
                        // result is folded in.
                        foreach (GlobalVariableList gvl in gvlDir.GlobalVariableLists)
                        {
                            allVariablesValid &= VerifyGlobalVariables(gvl);
                        }
                    }
                }

                return allVariablesValid;
            }

            /// <summary>
            /// Checks one list in three steps: duplicate variable names, a file checksum mismatch,
            /// and then the constraints on each variable. All three steps run and each can add its
            /// own error.
            /// </summary>
            private VerificationResult VerifyGlobalVariables(GlobalVariableList gvl)
            {
                var allVariablesValid = VerificationResult.Valid;

                SafetyFileNode fileNode = mSafetyProjectNode.GlobalVariablesDirectory.GetFileNode(gvl) as SafetyFileNode;

                // The checker is built before the null check on Variables and uses AddUsage, so
                // checking global variables also records channel usage.
                var variableConstraintsChecker = CreateVariableConstraintsChecker(gvl, fileNode, gvl.VariableContainerName, AddUsage);
                if (gvl.Variables != null)
                {
                    // Groups the list's entries by Name. Example: three variables named X form one
                    // group of count 3, which gives a single error task with the first X as the
                    // main item and the other two passed as extra items.
                    var groupedGVLVariables = gvl.GroupBy(v => v.Name);
                    foreach (var varGroup in groupedGVLVariables)
                    {
                        if (varGroup.Count() > 1)
                        {
                            string errText = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GlobalVariable, varGroup.Key, GlobalVariablesDirectory.GetProjectRelativePath(fileNode));

                            GlobalVariableErrorTask errorTask = new GlobalVariableErrorTask(errText, TaskErrorCategory.Error, "globalVariablesVerification", fileNode, varGroup.First(), varGroup.Skip(1).ToArray());

                            mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);

                            allVariablesValid &= VerificationResult.Invalid;
                        }
                    }

                    // FileCrcMismatch adds one error for the whole list, tied to its file node and
                    // not to any single variable.
                    if (gvl.FileCrcMismatch)
                    {
                        string errText = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalVariables__GlobalVariableChecksum, gvl.VariableContainerName);

                        GlobalVariableListErrorTask errorTask = new GlobalVariableListErrorTask(errText, TaskErrorCategory.Error, "globalVariablesVerification", fileNode);

                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);

                        allVariablesValid &= VerificationResult.Invalid;
                    }

                    // Constraint checks still run on every variable after a duplicate or checksum
                    // error, so all problems are reported in one pass.
                    foreach (GlobalVariable gvlVariable in gvl.Variables)
                    {
                        allVariablesValid &= variableConstraintsChecker.Verify(gvlVariable);
                    }
                }

                return allVariablesValid;
            }

            /// <summary>
            /// Checks every LocalReferenceLink found in the application's model store. A link must
            /// have both ends, the two ports must be of different runtime types, and their data
            /// types must match. Each failing link adds one error and makes the result Invalid.
            /// </summary>
            protected VerificationResult VerifyLocalReferenceLinks(SafetyApplication safetyApplication, SafetyFileNode safetyApplicationFileNode, string groupName)
            {
                VerificationResult allLinksValid = VerificationResult.Valid;

                foreach (LocalReferenceLink refLink in safetyApplication.Store.ElementDirectory.FindElements<LocalReferenceLink>())
                {
                    // Exactly one end is null, which is an exclusive-or of the two null tests.
                    if ((null == refLink.SourceFunctionBlockPort && null != refLink.TargetFunctionBlockPort) || (null != refLink.SourceFunctionBlockPort && null == refLink.TargetFunctionBlockPort))
                    {
                        // The ?? picks whichever end is present, so the error can name that port
                        // and its function block instance.
                        FunctionBlockPort functionBlockPort = refLink.SourceFunctionBlockPort ?? refLink.TargetFunctionBlockPort;
                        string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkPortFunctionBlock, groupName, functionBlockPort.PortName, functionBlockPort.FbBase.InstanceName);
                        this.AddSafetyApplicationError(message, safetyApplicationFileNode, functionBlockPort);
                        allLinksValid &= VerificationResult.Invalid;
                    }
                    else if ((null == refLink.SourceFunctionBlockPort && null == refLink.TargetFunctionBlockPort))
                    {
                        string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_DetectRefLink, groupName);
                        this.AddSafetyApplicationError(message, safetyApplicationFileNode, safetyApplication);
                        allLinksValid &= VerificationResult.Invalid;
                    }
                    else
                    {
                        FunctionBlockPort sourceFBPort = refLink.SourceFunctionBlockPort;
                        FunctionBlockPort targetFBPort = refLink.TargetFunctionBlockPort;

                        // Both data types are cast to the same enum, so the later inequality
                        // compares their underlying values.
                        TwinSAFEFBPortDataType sourcePortDataType = (TwinSAFEFBPortDataType)sourceFBPort.PortDataType;
                        TwinSAFEFBPortDataType targetPortDataType = (TwinSAFEFBPortDataType)targetFBPort.PortDataType;

                        // Ports of the same runtime class on both ends are reported without
                        // checking data types, because the data type test is in the else-if
                        // branch.
                        if (sourceFBPort.GetType() == targetFBPort.GetType())
                        {
                            string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkFunctionBlock, groupName, sourceFBPort.GetType().Name, targetFBPort.PortName, targetFBPort.FbBase.InstanceName, sourceFBPort.PortName, sourceFBPort.FbBase.InstanceName);
                            this.AddSafetyApplicationError(message, safetyApplicationFileNode, sourceFBPort, targetFBPort);
                            allLinksValid &= VerificationResult.Invalid;
                        }
                        else if (sourcePortDataType != targetPortDataType)
                        {
                            string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkTwinSAFEGroup, groupName, targetFBPort.PortName, targetFBPort.FbBase.InstanceName, sourceFBPort.LocalReferenceLinkPath);
                            this.AddSafetyApplicationError(message, safetyApplicationFileNode, sourceFBPort, targetFBPort);
                            allLinksValid &= VerificationResult.Invalid;
                        }
                    }
                }

                return allLinksValid;
            }

            /// <summary>
            /// Checks every GlobalReferenceLink in the store in this order: a local port must
            /// exist, a port reference must exist, the reference must resolve to a remote port, the
            /// remote port must link back, and the data types must match. The last two checks both
            /// run, so one link can produce two errors.
            /// </summary>
            protected VerificationResult VerifyGlobalReferenceLinks(SafetyApplication safetyApplication, SafetyFileNode safetyApplicationFileNode, string groupName)
            {
                VerificationResult allLinksValid = VerificationResult.Valid;

                foreach (GlobalReferenceLink refLink in safetyApplication.Store.ElementDirectory.FindElements<GlobalReferenceLink>())
                {
                    if (refLink.FunctionBlockPort == null)
                    {
                        string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectRefLinkTwinSAFEGroup, groupName);
                        this.AddSafetyApplicationError(message, safetyApplicationFileNode, safetyApplication);
                        allLinksValid &= VerificationResult.Invalid;
                    }
                    else if (refLink.FunctionBlockPortReference == null)
                    {
                        string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectNotDefine, groupName, refLink.FunctionBlockPort.LocalReferenceLinkPath);
                        this.AddSafetyApplicationError(message, safetyApplicationFileNode, refLink.FunctionBlockPort, safetyApplication);
                        allLinksValid &= VerificationResult.Invalid;
                    }
                    else
                    {
                        FunctionBlockPort localPort = refLink.FunctionBlockPort;
                        // The remote counterpart is looked up through
                        // mGlobalReferenceLinkResolver. A null result means the referenced port
                        // cannot be found.
                        FunctionBlockPort remotePort = mGlobalReferenceLinkResolver.Resolve(refLink.FunctionBlockPortReference);

                        if (remotePort == null)
                        {
                            string remotePortName = refLink.FunctionBlockPortReference.LastKnownPath;
                            // Example: a LastKnownPath of A.B becomes "'A.B' " with a trailing
                            // space. A null or blank path becomes an empty string, so the message
                            // simply leaves out the remote name.
                            remotePortName = (!string.IsNullOrWhiteSpace(remotePortName)) ? string.Format("'{0}' ", remotePortName) : string.Empty;
                            string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_CounterPart, groupName, localPort.PortName, localPort.FbBase.InstanceName, remotePortName);
                            this.AddSafetyApplicationError(message, safetyApplicationFileNode, localPort);
                            allLinksValid &= VerificationResult.Invalid;
                        }
                        else
                        {
                            // A link back exists only if one of the remote port's references has a
                            // PortId equal to the local port's Id. A null reference collection
                            // counts as a missing link back.
                            if (remotePort.FunctionBlockPortReferences == null || !remotePort.FunctionBlockPortReferences.Any(refBack => refBack.PortId == localPort.Id))
                            {
                                string remoteAddress = mGlobalReferenceLinkResolver.ToString(refLink.FunctionBlockPortReference);
                                string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__LinkBackIsMissing, groupName, localPort.PortName, localPort.FbBase.InstanceName, remoteAddress);
                                this.AddSafetyApplicationError(message, safetyApplicationFileNode, localPort);
                                allLinksValid &= VerificationResult.Invalid;
                            }

                            // The remote type is cast to the enum and back to int, which keeps its
                            // numeric value, so this compares the raw values of both ports.
                            int localPortDataType = localPort.PortDataType;

                            TwinSAFEFBPortDataType remotePortDataType = (TwinSAFEFBPortDataType)remotePort.PortDataType;

                            if (localPortDataType != (int)remotePortDataType)
                            {
                                string remoteAddress = mGlobalReferenceLinkResolver.ToString(refLink.FunctionBlockPortReference);
                                string message = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__DataTypeNotEqual, groupName, localPort.PortName, localPort.FbBase.InstanceName, remoteAddress);
                                this.AddSafetyApplicationError(message, safetyApplicationFileNode, localPort);
                                allLinksValid &= VerificationResult.Invalid;
                            }
                        }
                    }
                }

                return allLinksValid;
            }
        }
    }
}
