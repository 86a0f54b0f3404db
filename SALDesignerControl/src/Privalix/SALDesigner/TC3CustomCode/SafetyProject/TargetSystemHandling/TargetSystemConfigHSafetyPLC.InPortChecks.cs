/*
 * Checks function block instances in a safety application for a safety PLC target and reports
 * problems as function block errors or warnings. The checks cover whether in-ports and their meta
 * ports are activated and connected, and whether safe in-ports are fed only by safety I/O. Helpers
 * also find channels and list values that are used more than once. GetInPorts and GetMetaInPorts
 * pair each port with the SafetyFileNode that a finding should be reported against. For a meta
 * port whose application is a SAL callback, that node belongs to the wrapper's network; for any
 * other meta port it is looked up by the application's user FB id. The checks read shared instance
 * state: mTscHSafetyPLC, mSafetyProjectNode, mFbInPortActivationVerification, mChnDict and the two
 * resolvers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class VerifierHSafetyPLC : TargetSystemConfig.VerifierSafetyPLC
        {
            /// <summary>
            /// Returns Invalid only when a user function block's in-port, or all its out-ports, map
            /// to meta ports and none of those meta ports is connected. It returns Valid early for
            /// a plain block, for an empty port list, and when any mapped port is not a meta port.
            /// One connected meta port is enough to pass.
            /// </summary>
            protected VerificationResult VerifyMetaPortConnected(FunctionBlockPort origPort, FunctionBlockWrapper fbw)
            {
                // Never changes, so each connected meta port sets portConnected to true.
                bool selListConnected = true;
                var result = VerificationResult.Valid;

                if (fbw.UserFunctionBlock == null)
                    return result;

                var ports = new List<FunctionBlockPort>();
                var text = string.Empty;
                if (origPort is InPort portToCheckForIn)
                    ports.Add(fbw.InPort(portToCheckForIn));
                else if (origPort is OutPort portToCheckForOut)
                {
                    // For out-ports, the reported text starts with this resource and the per-port
                    // messages are appended after it.
                    text = Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected;
                    ports.AddRange(fbw.OutPorts(portToCheckForOut));
                }

                if (!ports.Any())
                    return result;

                if (ports.Any(i => !i.IsMetaPort))
                    return result;

                var portConnected = false;
                var errorsByPort = new List<KeyValuePair<FunctionBlockPort, string>>();

                foreach (var metaPort in ports)
                {
                    // Meta ports of a SAL-callback application count as connected if they have any
                    // connection. Other meta ports must connect to ports of the local group.
                    if (metaPort.SafetyApplication.IsFileExtensionSalCallback())
                    {
                        if (!IsPortConnected(metaPort))
                        {
                            if (origPort is InPort)
                            {
                                var error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, metaPort.PortName, metaPort.FbBase.InstanceName);
                                errorsByPort.Add(new KeyValuePair<FunctionBlockPort, string>(metaPort, error));
                            }
                            else
                            {
                                var error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected_OfComma, metaPort.PortName, metaPort.FbBase.InstanceName);
                                errorsByPort.Add(new KeyValuePair<FunctionBlockPort, string>(metaPort, error));
                            }
                        }
                        else
                        {
                            portConnected |= selListConnected;
                        }
                    }
                    else
                    {
                        var metaPortConnected = IsPortConnectedToLocalGroupFbPorts(metaPort);

                        if (!metaPortConnected)
                        {
                            if (origPort is InPort)
                            {
                                var error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, metaPort.PortName, metaPort.FbBase.InstanceName);
                                errorsByPort.Add(new KeyValuePair<FunctionBlockPort, string>(metaPort, error));
                            }
                            else
                            {
                                var error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected_OfComma, metaPort.PortName, metaPort.FbBase.InstanceName);
                                errorsByPort.Add(new KeyValuePair<FunctionBlockPort, string>(metaPort, error));
                            }
                        }
                        else
                        {
                            portConnected |= selListConnected;
                        }
                    }
                }

                // This branch is reached only if no port was connected, so every port has an entry
                // and Last() cannot fail on an empty list.
                if (!portConnected)
                {
                    // Only the messages whose ports share the last port's safety application Id
                    // are reported, and those same ports are highlighted.
                    var lastPort = errorsByPort.Last().Key;
                    var errorsByPortList = errorsByPort.Where(i => i.Key.SafetyApplication.Id == lastPort.SafetyApplication.Id).ToList();

                    foreach (var error in errorsByPortList)
                        text += error.Value;

                    // Each out-port message is appended in a comma-ending form. Cutting from the
                    // last comma and adding '.' closes the sentence: with two unconnected
                    // out-ports, "prefix A..., B...," becomes "prefix A..., B...".
                    if (origPort is OutPort)
                        text = text.Remove(text.LastIndexOf(',')).Trim() + '.';

                    // The node that receives the error follows the last port's application: the
                    // network's own file for a SAL callback, otherwise the user FB file found by
                    // its id.
                    SafetyFileNode sfn = null;
                    if (errorsByPort.Last().Key.SafetyApplication.IsFileExtensionSalCallback())
                        sfn = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                    else
                        sfn = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(lastPort.SafetyApplication.UserFbId);

                    AddFunctionBlockError(text, sfn, fbw, errorsByPortList.Select(j => j.Key).ToArray());
                    result = VerificationResult.Invalid;
                }

                return result;
            }

            /// <summary>
            /// Returns one (port, port) entry for each in-port of the underlying block, paired with
            /// the given node. For a user function block, a meta in-port also adds a (meta port,
            /// original port) entry. Item1 is the port to check for a connection; Item2 is the port
            /// whose activation is checked.
            /// </summary>
            protected List<KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode>> GetInPorts(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                var result = new List<KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode>>();

                var fb = fbw.FunctionBlock;
                if (fbw.UserFunctionBlock == null)
                {
                    foreach (var ip in fb.InPorts)
                        result.Add(new KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode>(Tuple.Create(ip, ip), safetyFileNode));
                }
                else
                {
                    // Looked up once before the loop. A meta port whose application is not a SAL
                    // callback overwrites it with the node found by its user FB id, and the
                    // variable is not reset afterwards.
                    var sfn = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                    foreach (var ip in fb.InPorts)
                    {
                        result.Add(new KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode>(Tuple.Create(ip, ip), safetyFileNode));

                        if (fbw.InPort(ip) is MetaInPort miP)
                        {
                            if (!miP.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                sfn = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(miP.SafetyApplication.UserFbId);
                            }

                            result.Add(new KeyValuePair<Tuple<InPort, InPort>, SafetyFileNode>(Tuple.Create<InPort, InPort>(miP, ip), sfn));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Like the meta-port half of GetInPorts, but it returns only the meta in-ports. For a
            /// block without a user function block the list is empty.
            /// </summary>
            protected List<KeyValuePair<InPort, SafetyFileNode>> GetMetaInPorts(FunctionBlockWrapper fbw)
            {
                var result = new List<KeyValuePair<InPort, SafetyFileNode>>();

                if (fbw.UserFunctionBlock != null)
                {
                    var fb = fbw.FunctionBlock;
                    var sfn = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                    foreach (var ip in fb.InPorts)
                    {
                        var miP = fbw.InPort(ip) as MetaInPort;
                        if (miP != null)
                        {
                            if (!miP.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                sfn = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(miP.SafetyApplication.UserFbId);
                            }
                            result.Add(new KeyValuePair<InPort, SafetyFileNode>(miP, sfn));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Compares activation of Item2 with the connection of Item1. When both hold, it counts
            /// the port as a plain or a meta port through the ref counters. When neither holds,
            /// nothing is reported and the result is Valid.
            /// </summary>
            protected VerificationResult VerifyFbAndFbOrFbCntInPorts(Tuple<InPort, InPort> inPortEntry, FunctionBlockWrapper fbw, SafetyFileNode sfn, ref int numberOfActivePorts, ref int numberOfActiveMetaPorts)
            {
                var result = VerificationResult.Valid;
                var error = string.Empty;

                var ipIsStandaloneActive = IsInPortStandaloneActive(inPortEntry.Item2);
                var ipIsConnected = IsPortConnected(inPortEntry.Item1);

                if(ipIsStandaloneActive && ipIsConnected)
                {
                    if (inPortEntry.Item1.FbBase is FunctionBlock)
                        ++numberOfActivePorts;
                    else if (inPortEntry.Item1.FbBase is UserFunctionBlock)
                        ++numberOfActiveMetaPorts;
                }
                else if (ipIsStandaloneActive && !ipIsConnected)
                {
                    // An active meta port gets the same "not connected" text that
                    // VerifyMetaPortConnected uses; a plain port gets the "active but not
                    // connected" text.
                    if (inPortEntry.Item1.IsMetaPort)
                    {
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, inPortEntry.Item1.PortName, inPortEntry.Item1.FbBase.InstanceName);
                    }
                    else
                    {
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_ActiveNotConnect, inPortEntry.Item1.PortName, inPortEntry.Item1.FbBase.InstanceName);
                    }
                }
                else if (!ipIsStandaloneActive && ipIsConnected)
                {
                    if (inPortEntry.Item1.IsMetaPort)
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnectMetaPort, inPortEntry.Item1.PortName, inPortEntry.Item1.FbBase.InstanceName);
                    else
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnect, inPortEntry.Item1.PortName, inPortEntry.Item1.FbBase.InstanceName);
                }

                // True exactly when one of the mismatch branches above has filled in error.
                if (ipIsStandaloneActive != ipIsConnected)
                {
                    switch (mFbInPortActivationVerification)
                    {
                        case FbInPortActivationVerificationType.Strict:
                            AddFunctionBlockError(error, sfn, fbw, inPortEntry.Item1);
                            result = VerificationResult.Invalid;
                            break;
                        // In this mode a mismatch is only a warning; ANDing with Valid leaves the
                        // result unchanged.
                        case FbInPortActivationVerificationType.ActivatedOrConnectedAllowed:
                            AddFunctionBlockWarning(error, sfn, fbw, inPortEntry.Item1);
                            result &= VerificationResult.Valid;
                            break;
                        // Any further activation mode has to be handled here, or verification
                        // throws.
                        default:
                            throw new Exception(string.Format("'{0}' not implemented.", mFbInPortActivationVerification));
                    }
                }
                return result;
            }

            /// <summary>
            /// For these block types every in-port must be connected, and every non-meta in-port
            /// must also be standalone active. Each failure adds its own error, so one port can
            /// produce two. Connected ports are also checked for safe I/O mappings.
            /// </summary>
            private VerificationResult VerifyTonTofRsSrInPorts(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                var result = VerificationResult.Valid;
                var error = string.Empty;

                // Because of the (port, port) entries, each in-port of the base block is checked.
                // Meta ports from a user function block are checked as additional entries against
                // their own node.
                var inPortsWithIoInfo = GetInPorts(fbw, safetyFileNode);

                foreach (var inPortWithIoInfo in inPortsWithIoInfo)
                {
                    var inPort = inPortWithIoInfo.Key.Item1;
                    var relatedSfn = inPortWithIoInfo.Value;

                    if (!IsInPortStandaloneActive(inPort) && !(inPort is MetaInPort))
                    {
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsInPortStandaloneActive, inPort.PortName, inPort.FbBase.InstanceName);
                        AddFunctionBlockError(error, relatedSfn, fbw, inPort);
                        result = VerificationResult.Invalid;
                    }

                    if (!IsPortConnected(inPort))
                    {
                        error = string.Format(Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsPortConnected, inPort.PortName, inPort.FbBase.InstanceName);
                        AddFunctionBlockError(error, relatedSfn, fbw, inPort);
                        result = VerificationResult.Invalid;
                    }
                    else
                    {
                        result &= VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, relatedSfn);
                    }
                }

                return result;
            }

            /// <summary>
            /// Reports a port when any non-null alias device I/O connected to it has none of the
            /// SafetyAny bits set. The finding is an error that makes the result Invalid when the
            /// level flag Logic_SafeInPortHasOnlySafeInputMapping is set. Without that flag it is a
            /// warning and the result stays Valid.
            /// </summary>
            protected VerificationResult VerifyPortHasOnlySafeIoMappings(VerificationLevel verificationLevel, InPort port, FunctionBlockWrapper fbw, SafetyFileNode sfn)
            {
                var result = VerificationResult.Valid;

                if (port.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver).Any(
                    io =>
                    io != null &&
                    (io.SafetyType & Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetyAny) == 0))
                {
                    if (verificationLevel.HasFlag(VerificationLevel.Logic_SafeInPortHasOnlySafeInputMapping))
                    {
                        var error = string.Format(Resources.Properties.Resources.ProjectConfigVerification_SafeInPortIsAssignedByStandardSignal_Error, port.PortName, port.FbBase.InstanceName);
                        AddFunctionBlockError(error, "SingleFBVerificationInPortSafetyLevel", sfn, fbw, port);
                        result = VerificationResult.Invalid;
                    }
                    else
                    {
                        var error = string.Format(Resources.Properties.Resources.ProjectConfigVerification_SafeInPortIsAssignedByStandardSignal_Warning, port.PortName, port.FbBase.InstanceName);
                        AddFunctionBlockWarning(error, "SingleFBVerificationInPortSafetyLevel", sfn, fbw, port);
                    }
                }

                return result;
            }

            /// <summary>
            /// Groups mChnDict keys by their first three items and treats the key with Item4 equal
            /// to 0 as the local use. A non-local key is returned when its count plus the local
            /// count exceeds 1. The local key is returned when it has uses and the total exceeds 1.
            /// </summary>
            private IEnumerable<Tuple<int, int, bool, int>> MultipleTimesUsedChannels
            {
                get
                {
                    var result = new List<Tuple<int, int, bool, int>>();

                    foreach (var entriesByDevice in mChnDict.GroupBy(kvp => Tuple.Create(kvp.Key.Item1, kvp.Key.Item2, kvp.Key.Item3)))
                    {
                        // The local count is taken only if the group has exactly one key with
                        // Item4 0; otherwise it is 0.
                        var entriesLocal = entriesByDevice.Where(kvp => kvp.Key.Item4 == 0);

                        var loCntLocal = entriesLocal.Count() == 1 ? entriesLocal.First().Value.Count : 0;
                        var cntNotLocal = 0;
                        foreach (var entry in entriesByDevice)
                            if (entry.Key.Item4 != 0)
                            {
                                // Example: local count 1 and key (a,b,c,2) with count 1 gives 1+1
                                // > 1, so (a,b,c,2) is returned and then (a,b,c,0). Without a
                                // local use, two keys that each have count 1 are not returned.
                                if (entry.Value.Count + loCntLocal > 1)
                                    result.Add(entry.Key);
                                cntNotLocal += entry.Value.Count;
                            }
                        if (loCntLocal > 0 && loCntLocal + cntNotLocal > 1)
                            result.Add(Tuple.Create(entriesByDevice.Key.Item1, entriesByDevice.Key.Item2, entriesByDevice.Key.Item3, 0));
                    }

                    return result;
                }
            }

            /// <summary>
            /// Returns each value that occurs more than once, in order of first occurrence, with
            /// each value listed once. It empties the passed list while doing so; null gives an
            /// empty result.
            /// </summary>
            private List<T> GetListDuplicates<T>(List<T> toSearch)
            {
                var duplicates = new List<T>();
                if (toSearch == null)
                    return duplicates;

                // Each pass counts the first remaining value, then removes all its occurrences, so
                // the loop ends once the list is empty.
                while (toSearch.Count > 0)
                {
                    var cnt = 0;
                    var entry = toSearch[0];
                    foreach (T n in toSearch)
                    {
                        if (entry.Equals(n))
                        {
                            ++cnt;
                        }
                    }
                    if (cnt > 1)
                    {
                        duplicates.Add(entry);
                    }
                    toSearch.RemoveAll(element => element.Equals(entry));
                }
                return duplicates;
            }
        }
    }
}
