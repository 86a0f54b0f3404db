/*
 * Extension methods that detect and upgrade SafetyApplication models loaded from an older DSL
 * version. There are two independent paths. One rewrites the Connection ID parameter of
 * connection-shutdown function blocks from the alias device directory. The other turns the old
 * assignment strings on ports and group alias ports into Variable objects, variable usages, port
 * ref links and cross-application port references. Each path pairs a Needs… check with a worker
 * that repeats the check, works inside store transactions and then sets a persisted flag on the
 * application so later loads skip it. Split parses the old semicolon- and dot-separated strings
 * that feed the variable upgrade.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Every public entry point is an internal extension on SafetyApplication. Each test is driven
    /// by LoadedDslVersion compared against a SerializationConstants version plus a per-application
    /// flag, so the same model can need one upgrade path, both, or neither.
    /// </summary>
    internal static class SafetyApplicationExtensions
    {
        #region unsupported DslVersion - fix existing models

        #region Needs Fix / Perform Fix
        /// <summary>
        /// True only when three things hold: the loaded DSL version is older than the constant, the
        /// persisted flag is still false, and at least one connection-shutdown block belongs to
        /// this application. An old model without such blocks reports false here, while its flag
        /// stays unset.
        /// </summary>
        internal static bool NeedsFixConnectionShutdownConnIds(this SafetyApplication safetyApplication)
        {
            bool needsFix = false;

            // The Version constructor throws on a null or malformed string, and nothing here
            // catches it. Components compare numerically, so "1.9" is older than "1.10", which
            // would not hold for a plain string comparison.
            Version modelVersion = new Version(safetyApplication.LoadedDslVersion);
            Version fixedVersion = SerializationConstants.FixedFBConnShutdownConnectionIdsDslVersion;
            if (modelVersion < fixedVersion && !safetyApplication.FBConnShutdownConnIdFixed)
            {
                // The query is lazy and searches the whole store, so Count() walks every matching
                // element just to test for one.
                needsFix = GetConnectionShutdownFBs(safetyApplication).Count() > 0;
            }

            return needsFix;
        }

        /// <summary>
        /// Reports through the out values how many blocks were found and how many were rewritten.
        /// It returns true when the two counts match, which includes the case where nothing was
        /// found (0 == 0) and the case where the version check fails (both stay 0).
        /// </summary>
        internal static bool FixConnectionShutdownConnIds(this SafetyApplication safetyApplication, AliasDeviceDirectory aliasDeviceDirectory, out int nFBsToFix, out int nFBsFixed)
        {
            nFBsToFix = 0;
            nFBsFixed = 0;

            Version modelVersion = new Version(safetyApplication.LoadedDslVersion);
            Version fixedVersion = SerializationConstants.FixedFBConnShutdownConnectionIdsDslVersion;
            if (modelVersion < fixedVersion && !safetyApplication.FBConnShutdownConnIdFixed)
            {
                IEnumerable<FBConnShutdown> connectionShutdownFBs = GetConnectionShutdownFBs(safetyApplication);

                // The lazy query is evaluated here for the count and evaluated again inside the
                // helper, so both walks see the same store contents only because nothing changes
                // in between.
                nFBsToFix = connectionShutdownFBs.Count();
                // Delegates to the private overload, which opens its own transaction and commits
                // or rolls back as a whole.
                nFBsFixed = FixConnectionShutdownConnIds(connectionShutdownFBs, aliasDeviceDirectory);

                // Set even when some blocks could not be rewritten, so
                // NeedsFixConnectionShutdownConnIds returns false for this application from now on
                // and the work is not retried.
                safetyApplication.FBConnShutdownConnIdFixed = true;
            } // if: fix necessary

            return nFBsToFix == nFBsFixed;
        }

        #region support methods
        /// <summary>
        /// Elements are looked up store-wide by domain class and then kept only when their network
        /// belongs to the given application, because the store can hold elements of other
        /// applications. The sequence is deferred until enumerated.
        /// </summary>
        private static IEnumerable<FBConnShutdown> GetConnectionShutdownFBs(SafetyApplication safetyApplication)
        {
            IEnumerable<FBConnShutdown> connectionShutdownFBs = safetyApplication.Store.ElementDirectory.FindElements(FBConnShutdown.DomainClassId)
                                                                                                        .Cast<FBConnShutdown>()
                                                                                                        .Where(fb => fb.Network.SafetyApplication == safetyApplication);

            return connectionShutdownFBs;
        }

        /// <summary>
        /// Runs every per-block rewrite inside one outer transaction. It commits only if at least
        /// one block changed and rolls back otherwise, so a run where nothing matched leaves the
        /// store untouched. Returns the number of blocks that were rewritten.
        /// </summary>
        private static int FixConnectionShutdownConnIds(IEnumerable<FBConnShutdown> connectionShutdownFBs, AliasDeviceDirectory aliasDeviceDirectory)
        {
            int nFixed = 0;

            // A null or empty sequence returns 0 before any store access. This guard is what makes
            // taking the first element on the next line valid.
            if (connectionShutdownFBs == null || connectionShutdownFBs.Count() == 0)
            {
                return nFixed;
            }

            // The application, and through it the store, is taken from the first block; every
            // block in the sequence is assumed to share that store.
            SafetyApplication safetyApplication = connectionShutdownFBs.ElementAt(0).Network.SafetyApplication;
            // Captured before anything changes so the finally block can put it back.
            UndoState undoState = safetyApplication.Store.UndoManager.UndoState;

            try
            {
                // The undo state is touched only at top level. Inside a caller's transaction it is
                // left as the caller set it.
                if (!safetyApplication.Store.TransactionActive)
                {
                    // do not put the store's undo manager into the Running state because the upgrade transaction here will get discarded again. 
                    // Putting the undo manager into the Running state here would result in the safetyApplication being opened later as if changed...
                    // even if no changes where made afterwards.
                    safetyApplication.Store.UndoManager.UndoState = UndoState.Disabled;
                }

                // Each FixConnectionShutdownConnId call opens a nested transaction under this one.
                // Their commits become final only if this outer transaction commits.
                using (Transaction transaction = safetyApplication.Store.TransactionManager.BeginTransaction("Fix FB ConnectionShutdowns' Connection ID values"))
                {
                    foreach (FBConnShutdown connectionShutdownFB in connectionShutdownFBs)
                    {
                        if (FixConnectionShutdownConnId(connectionShutdownFB, aliasDeviceDirectory))
                        {
                            nFixed++;
                        }
                    }

                    // If no block could be parsed and matched, the rollback discards the outer
                    // transaction as a whole.
                    if (nFixed > 0)
                        transaction.Commit();
                    else
                        transaction.Rollback();
                }
            }
            finally
            {
                // Checked after the using block has disposed the transaction, so TransactionActive
                // again reflects only an outer caller's transaction. This mirrors the condition
                // that disabled undo at entry.
                if (!safetyApplication.Store.TransactionActive)
                {
                    // restore previous undo manager state
                    safetyApplication.Store.UndoManager.UndoState = undoState;
                }
            } // try...finally

            return nFixed;
        }

        /// <summary>
        /// Finds the parameter port named exactly "Connection ID", whose Timing string holds a
        /// connection number. It looks up the alias device with that ConnectionNo and writes the
        /// device's ConnectionId back into Timing. Example: Timing "3" and a device with
        /// ConnectionNo 3 and ConnectionId 17 gives "17"; if no device matches, Timing becomes "0".
        /// Returns false, with no change, when the port is missing or Timing is not an integer.
        /// </summary>
        private static bool FixConnectionShutdownConnId(FBConnShutdown connectionShutdownFB, AliasDeviceDirectory aliasDeviceDirectory)
        {
            bool fixedFB = false;

            ParameterPort connIdParameterPort = connectionShutdownFB.ParameterPorts.FirstOrDefault(pp => pp.Name == "Connection ID");
            if (connIdParameterPort != null)
            {
                int connectionNo;
                // Invariant integer parsing accepts surrounding whitespace and a sign, so " -2 "
                // parses to -2, while "3.0" or an empty string fails and leaves the block
                // unchanged.
                if (int.TryParse(connIdParameterPort.Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out connectionNo))
                {
                    // find Number element value for ID lookup in AliasDeviceDirectory
                    SafetyAliasDevice safetyAliasDevice = aliasDeviceDirectory.SafetyAliasDevices.FirstOrDefault(a => a.ConnectionNo == connectionNo);

                    // update aliasDevice ID to latest value & stop hanging onto old lookup (which was manually changed in model)
                    int fixedConnId = safetyAliasDevice != null ? safetyAliasDevice.ConnectionId : 0;

                    // The transaction name is built from a resource format string with the block's
                    // instance name as argument.
                    using (Transaction transaction = connectionShutdownFB.Store.TransactionManager.BeginTransaction(
                                                            string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.SafetyApplicationExtensions_FixConnectionShutdownConnId, connectionShutdownFB.InstanceName)))
                    {
                        // XmlConvert writes culture-invariant digits, so the new value round-trips
                        // through the invariant parse above on a later run.
                        connIdParameterPort.Timing = XmlConvert.ToString(fixedConnId);
                        transaction.Commit();

                        // Reached only after Commit returns. An exception from the transaction
                        // propagates out through the caller's loop instead of returning false.
                        fixedFB = true;
                    }
                }
            } // if: conn id parameter found on FB

            return fixedFB;
        }
        #endregion
        #endregion

        #region Handle Upgrade from PreMultiVariable DSL version

        /// <summary>
        /// The same version-plus-flag test as the connection-shutdown check, using a different
        /// constant and flag. Unlike that check, it does not look for any elements, so every older
        /// model not yet upgraded qualifies.
        /// </summary>
        internal static bool NeedsUpgradeFromPreMultiVariableUsage(this SafetyApplication safetyApplication)
        {
            Version modelVersion = new Version(safetyApplication.LoadedDslVersion);
            Version fixedVersion = SerializationConstants.FirstVariableIncludingDslVersion;
            return modelVersion < fixedVersion && !safetyApplication.PreMultiVariableUsageVersionUpgraded;
        }

        /// <summary>
        /// Converts old per-port assignment strings, old group alias ports and local direct
        /// mappings into variables and references, all in one transaction. Returns true when no
        /// upgrade is needed or when it completes. Returns false when any exception escapes; then
        /// the transaction is disposed without commit and the flag stays unset. The disabled rule,
        /// the undo state and the swapped resolver are restored in every case.
        /// </summary>
        internal static bool UpgradeFromPreMultiVariableUsage(this SafetyApplication safetyApplication, SafetyDsl safetyApplicationLanguagesContainer, AliasDeviceDirectory aliasDeviceDirectory)
        {
            if (NeedsUpgradeFromPreMultiVariableUsage(safetyApplication))
            {
                // Both values are captured before the try so the finally block can restore them
                // even when setup fails part way.
                UndoState undoState = safetyApplication.Store.UndoManager.UndoState;
                IGlobalRefLinkResolver globalRefLinkResolver = safetyApplication.GlobalRefLinkResolver;
                try
                {
                    // Keeps that rule from firing on the port changes made by the upgrade; the
                    // finally block turns it back on.
                    safetyApplication.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
                    // A temporary resolver based on the project node; the global ref-link step
                    // later calls its ToString to build the last-known path of a found port.
                    safetyApplication.GlobalRefLinkResolver = new GlobalRefLinkResolver(aliasDeviceDirectory.SafetyProjectNode);

                    // The current application is removed from the list so that only the other
                    // applications are used as targets for four-part references.
                    List<SafetyApplication> otherSafetyApplications = safetyApplicationLanguagesContainer.GetFreshestModels();
                    otherSafetyApplications.Remove(safetyApplication);
                    Dictionary<string, SafetyApplication> otherSafetyApplicationsByName = new Dictionary<string, SafetyApplication>();
                    foreach (SafetyApplication sa in otherSafetyApplications)
                    {
                        string modelName = safetyApplicationLanguagesContainer.GetModelName(sa);
                        // Dictionary.Add throws if two models share a name. The outer catch then
                        // makes the whole upgrade return false before any transaction is opened.
                        otherSafetyApplicationsByName.Add(modelName, sa);
                    }

                    // The folder node is matched against each local alias device's GroupNode to
                    // pick the direct mappings of this application.
                    SafetyFolderNode folderNode = safetyApplicationLanguagesContainer.GetFolderNodeByModel(safetyApplication);
                    // The model name serves as the group name that prefixes entries in the old
                    // assignment strings.
                    string groupName = safetyApplicationLanguagesContainer.GetModelName(safetyApplication);

                    List<FunctionBlockPort> assignedPorts = new List<FunctionBlockPort>();

                    // The same top-level-only rule as in the connection-shutdown path. Here,
                    // though, the finally block restores the captured state unconditionally.
                    if (!safetyApplication.Store.TransactionActive)
                    {
                        // do not put the store's undo manager into the Running state because the upgrade transaction here will get discarded again. 
                        // Putting the undo manager into the Running state here would result in the safetyApplication being opened later as if changed...
                        // even if no changes where made afterwards.
                        safetyApplication.Store.UndoManager.UndoState = UndoState.Disabled;
                    }

                    using (Transaction transaction = safetyApplication.Store.TransactionManager.BeginTransaction("Upgrade variables"))    // heavy lifting -> "silent rename"
                    {
                        // The old group ports are copied into a list before the collection is
                        // cleared, so their types, names and alias usages can still be read by the
                        // group-port steps below.
                        List<TwinSAFEGroupAliasPort> oldGroupPorts = new List<TwinSAFEGroupAliasPort>();
                        if (safetyApplication.TwinSAFEGroupAliasPorts != null)
                        {
                            oldGroupPorts.AddRange(safetyApplication.TwinSAFEGroupAliasPorts);
                            safetyApplication.TwinSAFEGroupAliasPorts.Clear();
                        }

                        // The true flag also includes derived block types; the store-wide search is
                        // filtered to the networks of this application.
                        foreach (FunctionBlock fb in safetyApplication.Store.ElementDirectory.FindElements<FunctionBlock>(true)
                                                                                            .Where(fb2 => fb2.Network != null && fb2.Network.SafetyApplication == safetyApplication))
                        {
                            // Input and output ports are handled alike. A port whose upgrade
                            // throws returns false and does not stop the remaining ports.
                            List<FunctionBlockPort> ports = new List<FunctionBlockPort>();
                            ports.AddRange(fb.InPorts);
                            ports.AddRange(fb.OutPorts);

                            foreach (FunctionBlockPort port in ports)
                            {
                                // track ports with a valid assignment
                                if (UpgradeFromPreMultiVariableUsage(port, groupName, otherSafetyApplicationsByName, aliasDeviceDirectory))
                                {
                                    assignedPorts.Add(port);
                                }
                            } // foreach: port
                        } // foreach: fb

                        // create groupports if not existing
                        UpgradeFromPreMultiVariableUsageRecreateGroupPorts(safetyApplication);

                        // group groupport linked to old group ports by new GroupPortTyp
                        IEnumerable<IGrouping<TwinSAFEGroupAliasPortType, TwinSAFEGroupAliasPort>> oldGroupPortsByGroupPortType = oldGroupPorts.GroupBy(gp => gp.Type);

                        // Each group-port type is handled once, with every old port of that type.
                        // Types with no old ports get only the empty ports created just above.
                        foreach (var oldGroupPortsByGroupPortTypeGrouping in oldGroupPortsByGroupPortType)
                        {
                            UpgradeFromPreMultiVariableUsageGroupPort(oldGroupPortsByGroupPortTypeGrouping.Key, oldGroupPortsByGroupPortTypeGrouping, groupName, safetyApplication, otherSafetyApplicationsByName, aliasDeviceDirectory);
                        }

                        // create internal variables from direct mappings
                        if (aliasDeviceDirectory.LocalSafetyAliasDevices != null)
                        {
                            // Only EsiFsoeAliasDevice entries are considered. Whether a device
                            // belongs to this application is checked inside the helper.
                            foreach (EsiFsoeAliasDevice localAliasDevice in aliasDeviceDirectory.LocalSafetyAliasDevices.OfType<EsiFsoeAliasDevice>())
                            {
                                UpgradeFromPreMultiVariableUsageDirectMappings(localAliasDevice, safetyApplication, folderNode, groupName, aliasDeviceDirectory);
                            }
                        }

                        // Everything from clearing the group ports to the direct mappings is
                        // committed together; an exception before this point discards all of it.
                        transaction.Commit();
                    }

                    // Set after the commit, so a failed upgrade leaves the model flagged as still
                    // needing one.
                    safetyApplication.PreMultiVariableUsageVersionUpgraded = true;
                }
                catch
                {
                    // The finally block still runs before this value is returned.
                    return false;
                }
                finally
                {
                    safetyApplication.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    safetyApplication.Store.UndoManager.UndoState = undoState;
                    safetyApplication.GlobalRefLinkResolver = globalRefLinkResolver;
                } // try...finally
            } // if: fix necessary

            return true;
        }

        #region support methods

        /// <summary>
        /// Upgrades one block port from its old AssignedVariablePreVariable string. It creates or
        /// reuses a variable from the first usable entry and adds the port plus the matching alias
        /// or group-port usages. It then rebuilds local port ref links and adds a
        /// FunctionBlockPortReference for each cross-application entry. Any exception makes it
        /// return false; changes made before the exception stay in the enclosing transaction.
        /// </summary>
        private static bool UpgradeFromPreMultiVariableUsage(FunctionBlockPort port, string groupName, Dictionary<string, SafetyApplication> otherSafetyApplications, AliasDeviceDirectory aliasDeviceDirectory)
        {
            try
            {
                SafetyApplication safetyApplication = port.FbBase.Network.SafetyApplication;

                // check if assigned variable name was (yes/no):
                // variable  - plain variable, RefLink to Group-Port - Name must be unique in this application
                // groupName.groupPortType  - Group AliasPort in this app - use GroupPortType as Variable name
                // groupName.fbInstanceName.portName  - RefLink loaded from local app - create unique variable name from FB.PortName
                // appName.groupName.fbInstanceName.portName  - RefLink loaded from remote app - create unique variable name from FB.PortName

                List<string> oldVariableNames;
                List<string[]> oldGroupPortRefLinks;
                List<string[]> oldLocalRefLinks;
                List<string[]> oldGlobalRefLinks;

                // Passing the group name lets Split turn four-part entries that start with this
                // application's name into three-part local links.
                Split(port.AssignedVariablePreVariable, groupName, out oldVariableNames, out oldGroupPortRefLinks, out oldLocalRefLinks, out oldGlobalRefLinks);

                // Only the first port mapping is examined, and it counts only when it has at least
                // one alias port.
                bool usedInAliasDevices = port.PortMappings != null && port.PortMappings.Count > 0 && port.PortMappings[0].AliasPorts != null && port.PortMappings[0].AliasPorts.Count > 0;

                // The variable name is chosen by precedence: plain variable names first, then
                // group-port links, then an alias mapping. When none applies, newVarName stays
                // null and no variable is created, although ref links are still restored below.
                string newVarName = null;
                if (oldVariableNames.Count > 0)
                {
                    // take first of old variable names
                    newVarName = oldVariableNames.FirstOrDefault(v => !String.IsNullOrWhiteSpace(v));
                    if (newVarName != null)
                    {
                        // makes sure there are no duplicates
                        newVarName = safetyApplication.CreateAutoVarName(newVarName);
                    }
                }
                else if (oldGroupPortRefLinks.Count > 0)
                {
                    // take first group port refLink
                    string[] oldGroupPortRefLink = oldGroupPortRefLinks.FirstOrDefault(v => v != null && v.Length == 2 && v.All(p => !String.IsNullOrWhiteSpace(p)));
                    if (oldGroupPortRefLink != null)
                    {
                        newVarName = String.Format("{0}_{1}", oldGroupPortRefLink[0], oldGroupPortRefLink[1]);
                        newVarName = StringValidation.MakeCCompliant(newVarName);
                    }
                    // makes sure there are no duplicates
                    newVarName = safetyApplication.CreateAutoVarName(String.Format("{0}_{1}", port.FbBase.InstanceName, port.PortName));
                }
                else if (usedInAliasDevices)
                {
                    // makes sure there are no duplicates
                    newVarName = safetyApplication.CreateAutoVarName(String.Format("{0}_{1}", port.FbBase.InstanceName, port.PortName));
                }

                // if an assigned variable was found, set variable names and reconnects to ports will be in place
                if (!String.IsNullOrWhiteSpace(newVarName))
                {
                    // The port is registered under the new name, and Variable.Get then fetches
                    // that variable so the opposite side of the link can be filled in.
                    safetyApplication.AddVariableUsage(newVarName, port);
                    Variable var = Variable.Get(newVarName, safetyApplication);
                    if (var != null)
                    {
                        VariableUsages otherDirectionVariableUsages = null;
                        // An in port reads from the variable, so the variable's other side is its
                        // source usages; an out port mirrors this with the target usages.
                        if (port is InPort)
                        {
                            otherDirectionVariableUsages = var.SourceUsages;
                        }
                        else if (port is OutPort)
                        {
                            otherDirectionVariableUsages = var.TargetUsages;
                        }

                        // instead of using AddVariableUsage for each mapping usages can be added directly
                        if (usedInAliasDevices)
                        {
                            // restore usages for direct mapping FB Port
                            foreach (AliasPort aliasPort in port.PortMappings[0].AliasPorts)
                            {
                                // Alias ports are added straight to the opposite-side usages with
                                // their sds id, channel id and function id.
                                otherDirectionVariableUsages.AddUsage(aliasPort.sdsId, aliasPort.channelId, aliasPort.FunctionId);
                            }
                        }

                        // restore usages for group-port of this safety app
                        foreach (string[] oldGroupPortRefLink in oldGroupPortRefLinks)
                        {
                            TwinSAFEGroupAliasPortType groupPortType;
                            // Enum.TryParse is case-sensitive here and also accepts numeric text.
                            // Entries whose second part is not a group-port type name are ignored.
                            if (Enum.TryParse<TwinSAFEGroupAliasPortType>(oldGroupPortRefLink[1], out groupPortType))
                            {
                                if (oldGroupPortRefLink[0] == groupName) // belongs to this application
                                {
                                    otherDirectionVariableUsages.AddUsage(groupPortType);
                                }
                            }
                        }
                    }
                }
                
                // restore local FB-Port references
                foreach (string[] oldLocalRefLink in oldLocalRefLinks)
                {
                    // A local link is [network name, instance name, port name]. Its first element
                    // is matched against network names, and an in port is linked to an out port of
                    // the other block or vice versa. The entry is dropped silently if any part
                    // cannot be found.
                    Network network = safetyApplication.Networks.FirstOrDefault(net => net.NetworkName == oldLocalRefLink[0]);
                    FunctionBlock fb = network == null ? null : network.FunctionBlocks.FirstOrDefault(fb2 => fb2.InstanceName == oldLocalRefLink[1]);
                    FunctionBlockPort connectedPort = null;
                    if (fb != null)
                    {
                        if (port is InPort)
                        {
                            connectedPort = fb.OutPorts.FirstOrDefault(p => p.PortName == oldLocalRefLink[2]);
                        }
                        else if (port is OutPort)
                        {
                            connectedPort = fb.InPorts.FirstOrDefault(p => p.PortName == oldLocalRefLink[2]);
                        }
                    }
                    if (connectedPort != null)
                    {
                        port.AddRefLink(connectedPort);
                    }
                }

                // restore global references
                foreach (string[] oldGlobalRefLink in oldGlobalRefLinks)
                {
                    // A global link is [application, network, instance, port]. Unlike local links,
                    // a reference is added even when the target cannot be resolved.
                    SafetyApplication safetyApplication2 = null;
                    otherSafetyApplications.TryGetValue(oldGlobalRefLink[0], out safetyApplication2);
                    Network network = safetyApplication2 == null ? null : safetyApplication2.Networks.FirstOrDefault(net => net.NetworkName == oldGlobalRefLink[1]);
                    FunctionBlock fb = network == null ? null : network.FunctionBlocks.FirstOrDefault(fb2 => fb2.InstanceName == oldGlobalRefLink[2]);
                    FunctionBlockPort connectedPort = null;
                    if (fb != null)
                    {
                        if (port is InPort)
                        {
                            connectedPort = fb.OutPorts.FirstOrDefault(p => p.PortName == oldGlobalRefLink[3]);
                        }
                        else if (port is OutPort)
                        {
                            connectedPort = fb.InPorts.FirstOrDefault(p => p.PortName == oldGlobalRefLink[3]);
                        }
                    }
                    // The default path is the four parts joined back with dots, paired with an
                    // empty port id. Example: "AppB.Net1.FB2.Out" with AppB not loaded keeps
                    // LastKnownPath "AppB.Net1.FB2.Out" and PortId Guid.Empty.
                    string groupGroupName = String.Join(".", oldGlobalRefLink[0], oldGlobalRefLink[1], oldGlobalRefLink[2], oldGlobalRefLink[3]);
                    Guid groupRefPortID = Guid.Empty;
                    if (connectedPort != null)
                    {
                        // When the port is found, the path comes from the temporary resolver
                        // installed by the caller and the reference stores the port's Id.
                        groupGroupName = safetyApplication.GlobalRefLinkResolver.ToString(connectedPort);
                        groupRefPortID = connectedPort.Id;
                    }

                    PropertyAssignment[] refLinkRefAssignments = new PropertyAssignment[] {
                        new PropertyAssignment(FunctionBlockPortReference.LastKnownPathDomainPropertyId, groupGroupName),
                        new PropertyAssignment(FunctionBlockPortReference.PortIdDomainPropertyId, groupRefPortID)
                    };

                    // The reference is created in the port's own partition and attached through
                    // the port's references collection.
                    FunctionBlockPortReference fbPortRef = new FunctionBlockPortReference(port.Partition, refLinkRefAssignments);
                    port.FunctionBlockPortReferences.Add(fbPortRef);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one group port for each TwinSAFEGroupAliasPortType value that has no port yet,
        /// named by the enum member's name. The caller has just cleared the collection, so normally
        /// every type is created here.
        /// </summary>
        private static void UpgradeFromPreMultiVariableUsageRecreateGroupPorts(SafetyApplication safetyApplication)
        {
            // create missing group ports (TwinSAFEGroupAlias editors need these)
            foreach (TwinSAFEGroupAliasPortType groupPortType in Enum.GetValues(typeof(TwinSAFEGroupAliasPortType)).Cast<TwinSAFEGroupAliasPortType>())
            {
                TwinSAFEGroupAliasPort _groupPort = safetyApplication.TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == groupPortType);
                if (_groupPort == null)
                {
                    PropertyAssignment[] propertyAssignments = new PropertyAssignment[] {
                        new PropertyAssignment(TwinSAFEGroupAliasPort.TypeDomainPropertyId, groupPortType),
                        new PropertyAssignment(TwinSAFEGroupAliasPort.NameDomainPropertyId, String.Format("{0}", groupPortType)),
                    };
                    TwinSAFEGroupAliasPort groupPort = new TwinSAFEGroupAliasPort(safetyApplication.Partition, propertyAssignments);

                    safetyApplication.TwinSAFEGroupAliasPorts.Add(groupPort);
                }
            }
        }

        /// <summary>
        /// ModuleFault ports take the name-parsing path below; every other type goes to the
        /// alias-usage path. The return value is not used by the caller.
        /// </summary>
        private static bool UpgradeFromPreMultiVariableUsageGroupPort(TwinSAFEGroupAliasPortType groupPortType, IEnumerable<TwinSAFEGroupAliasPort> groupPorts, string groupName, SafetyApplication safetyApplication, Dictionary<string, SafetyApplication> otherSafetyApplications, AliasDeviceDirectory aliasDeviceDirectory)
        {
            // ModuleFault group ports keep FB connections in their names and need the
            // separate handling below; all other types hold alias-port usages.
            if (TwinSAFEGroupAliasPortType.ModuleFault != groupPortType)
            {
                return UpgradeFromPreMultiVariableUsageGroupPortNonModuleFault(groupPortType, groupPorts, groupName, safetyApplication, otherSafetyApplications, aliasDeviceDirectory);
            }
            else
            {
                return UpgradeFromPreMultiVariableUsageGroupPortModuleFault(groupPortType, groupPorts, groupName, safetyApplication, otherSafetyApplications, aliasDeviceDirectory);
            }
        }

        /// <summary>
        /// Does nothing and returns true when the group has no old ports. Otherwise it creates a
        /// variable named from "GroupPort_" and the type through CreateAutoVarName, gives it the
        /// group-port usage, and copies every old port's alias usage onto the variable side
        /// matching the type's direction.
        /// </summary>
        private static bool UpgradeFromPreMultiVariableUsageGroupPortNonModuleFault(TwinSAFEGroupAliasPortType groupPortType, IEnumerable<TwinSAFEGroupAliasPort> groupPorts, string groupName, SafetyApplication safetyApplication, Dictionary<string, SafetyApplication> otherSafetyApplications, AliasDeviceDirectory aliasDeviceDirectory)
        {
            try
            {
                TwinSAFEGroupAliasPort oldGroupPort = groupPorts.FirstOrDefault();
                if (oldGroupPort != null)
                {
                    Variable var = Variable.GetOrCreate(safetyApplication.CreateAutoVarName(String.Format("GroupPort_{0}", groupPortType)), safetyApplication);
                    var.AddUsage(groupPortType);

                    VariableUsages variableUsages = null;
                    // An input group-port type feeds the variable, so old alias usages go to the
                    // source side; an output type goes to the target side.
                    if (groupPortType.IsInput())
                    {
                        variableUsages = var.SourceUsages;
                    }
                    else if (groupPortType.IsOutput())
                    {
                        variableUsages = var.TargetUsages;
                    }

                    // A type that is neither input nor output returns false, after the variable
                    // and its group-port usage have already been added.
                    if (variableUsages == null)
                    {
                        return false;
                    }

                    // support restoring usages from old group ports to new Variable instance
                    foreach (TwinSAFEGroupAliasPort groupPort in groupPorts)
                    {
                        variableUsages.AddUsage(groupPort.sdsId, groupPort.channelId, groupPort.FunctionId); // without the side effect of adding group port variable...
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each old ModuleFault port name is parsed by Split as if it were an assignment string.
        /// Only local three-part links (or four-part ones naming this application) are acted on;
        /// the other kinds of entry are dropped. For each such link it adds a variable with a
        /// group-port usage, plus a usage of the block port when that port is found, unless a
        /// current ModuleFault port already reaches that block port.
        /// </summary>
        private static bool UpgradeFromPreMultiVariableUsageGroupPortModuleFault(TwinSAFEGroupAliasPortType groupPortType, IEnumerable<TwinSAFEGroupAliasPort> groupPorts, string groupName, SafetyApplication safetyApplication, Dictionary<string, SafetyApplication> otherSafetyApplications, AliasDeviceDirectory aliasDeviceDirectory)
        {
            try
            {
                TwinSAFEGroupAliasPort oldGroupPort = groupPorts.FirstOrDefault();
                if (oldGroupPort != null)
                {
                    // case RefLink to  GroupPort in this app -> nothing to restore...
                    foreach (TwinSAFEGroupAliasPort groupPort in groupPorts)
                    {
                        // list connections to FB-Port and variables with target FB-Port via GroupPort
                        List<string> oldVariableNames;
                        List<string[]> oldGroupPortRefLinks;
                        List<string[]> oldLocalRefLinks;
                        List<string[]> oldGlobalRefLinks;
                        Split(groupPort.Name, groupName, out oldVariableNames, out oldGroupPortRefLinks, out oldLocalRefLinks, out oldGlobalRefLinks);

                        foreach (string[] oldLocalRefLink in oldLocalRefLinks)
                        {
                            // The same network, instance and port lookup as for block ports,
                            // except that the direction comes from the group-port type: an input
                            // type connects to the block's out ports.
                            Network network = safetyApplication.Networks.FirstOrDefault(n => n.NetworkName == oldLocalRefLink[0]);
                            FunctionBlock fb = network == null ? null : network.FunctionBlocks.FirstOrDefault(fb2 => fb2.InstanceName == oldLocalRefLink[1]);
                            FunctionBlockPort connectedPort = null;
                            if (fb != null)
                            {
                                if (groupPortType.IsInput())
                                {
                                    connectedPort = fb.OutPorts.FirstOrDefault(p => p.PortName == oldLocalRefLink[2]);
                                }
                                else if (groupPortType.IsOutput())
                                {
                                    connectedPort = fb.InPorts.FirstOrDefault(p => p.PortName == oldLocalRefLink[2]);
                                }

                            }
                            bool alreadyUpgraded = false;
                            if (safetyApplication.TwinSAFEGroupAliasPorts != null && connectedPort != null)
                            {
                                // check all TwinSAFEGroupAliasPorts for connection to port in use...
                                foreach (TwinSAFEGroupAliasPort upgradedGroupPort in safetyApplication.TwinSAFEGroupAliasPorts.Where(gp => gp.Type == groupPortType))
                                {
                                    // The flags are OR-ed over every current group port of this
                                    // type, so one existing connection is enough to skip the link.
                                    alreadyUpgraded |= upgradedGroupPort.GetConnectedFbPorts(null, null).Contains(connectedPort);
                                }
                            }

                            // restore usages for local FB-Port of this safety app
                            if (!alreadyUpgraded)
                            {
                                Variable var = Variable.GetOrCreate(safetyApplication.CreateAutoVarName(String.Format("GroupPort_{0}", groupPortType)), safetyApplication);
                                var.AddUsage(groupPortType);
                                // If the block port could not be resolved, the variable keeps only
                                // its group-port usage.
                                if (connectedPort != null)
                                {
                                    var.AddUsage(connectedPort);
                                }
                            }
                        } // foreach: oldLocalRefLinks

                        // groups of aliasports as target in port mapping are ignored, since this is by design...
                    } // foreach: groupPort
                } // if: group port
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Acts only on devices whose GroupNode ID equals this application's folder node. Each
        /// InternalIODirectMappings set gets one variable, created on its first mapping, with the
        /// device IO on the wide side and each mapping on the narrow side. Example: an Out IO with
        /// three mappings gives one variable with one target usage and three source usages. A set
        /// with no mappings creates no variable.
        /// </summary>
        private static void UpgradeFromPreMultiVariableUsageDirectMappings(EsiFsoeAliasDevice localAliasDevice, SafetyApplication safetyApplication, SafetyFolderNode groupNode, string groupName, AliasDeviceDirectory aliasDeviceDirectory)
        {
            if (localAliasDevice.InternalDirectMappings != null && localAliasDevice.GroupNode.ID == groupNode.ID)
            {
                foreach (InternalIODirectMappings internalDirectMappings in localAliasDevice.InternalDirectMappings)
                {
                    Variable var = null;
                    VariableUsages varUsagesWide = null;
                    VariableUsages varUsagesNarrow = null;
                    foreach (InternalIODirectMappings.InternalIODirectMapping directMapping in internalDirectMappings.Mappings)
                    {
                        if (var == null)
                        {
                            var = Variable.GetOrCreate(safetyApplication.CreateAutoVarName("DirectMapping", true), safetyApplication);

                            // For an Out IO the device side is the variable's target and the
                            // mapped entries are its sources; any other direction swaps the two.
                            if (internalDirectMappings.EsiFsoeAliasDeviceIO.Direction == IoDirection.Out)
                            {
                                varUsagesWide = var.TargetUsages;
                                varUsagesNarrow = var.SourceUsages;
                            }
                            else
                            {
                                varUsagesWide = var.SourceUsages;
                                varUsagesNarrow = var.TargetUsages;
                            }

                            // The IO's bit offset plus one is passed in the position where other
                            // AddUsage calls pass a channel id; the mappings below use the same
                            // plus-one.
                            varUsagesWide.AddUsage(internalDirectMappings.EsiFsoeAliasDeviceIO.AliasDevice.SdsId, internalDirectMappings.EsiFsoeAliasDeviceIO.BitOffsData + 1, internalDirectMappings.EsiFsoeAliasDeviceIO.FunctionId);
                        }
                        varUsagesNarrow.AddUsage(directMapping.SdsId, directMapping.BitOffset + 1, directMapping.FunctionId);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the entries of an old assignment string by the number of dot-separated parts.
        /// Example, with groupName "App1": "Var1; App1.Net1.FB1.Out
        /// ;AppB.Net2.FB3.In;App1.ModuleFault;a.b.c.d.e" gives the variable names ["Var1"] and the
        /// local links [["Net1","FB1","Out"]]. It also gives the global links
        /// [["AppB","Net2","FB3","In"]] and the group-port links [["App1","ModuleFault"]]; the
        /// five-part entry is dropped. All four lists are always non-null, even for empty input.
        /// </summary>
        private static void Split(string oldAssignedVariable, string groupName, out List<string> oldVariableNames, out List<string[]> oldGroupPortRefLinks, out List<string[]> oldLocalRefLinks, out List<string[]> oldGlobalRefLinks)
        {
            oldVariableNames = new List<string>();
            oldGroupPortRefLinks = new List<string[]>();
            oldLocalRefLinks = new List<string[]>();
            oldGlobalRefLinks = new List<string[]>();

            // restore variables and RefLink's

            if (String.IsNullOrWhiteSpace(oldAssignedVariable))
            {
                return;
            }

            // Split keeps empty pieces, so ";;" yields empty entries, which the whitespace check
            // below skips. Only whole entries are trimmed; spaces around the dots stay in the
            // parts.
            string[] oldAssignedVariables = oldAssignedVariable.Trim().Split(';');
            foreach (string oldAssignedVariable2 in oldAssignedVariables)
            {
                if (!String.IsNullOrWhiteSpace(oldAssignedVariable2))
                {
                    string[] oldRefLink = oldAssignedVariable2.Trim().Split('.');
                    switch (oldRefLink.Length)
                    {
                        case 1: // var
                            oldVariableNames.Add(oldRefLink[0]);
                            break;
                        case 2: // group.groupport
                            // groupport name contains TwinSAFEGroupAliasPortType
                            oldGroupPortRefLinks.Add(oldRefLink);
                            break;
                        case 3: // group.fb.port
                            oldLocalRefLinks.Add(oldRefLink);
                            break;
                        case 4: // app1.group.fb.port
                            // A four-part entry for this application loses its first element and
                            // is stored in the same three-part form as a local link.
                            if (oldRefLink[0] == groupName)
                            {
                                oldLocalRefLinks.Add(oldRefLink.Skip(1).ToArray());
                            }
                            else
                            {
                                oldGlobalRefLinks.Add(oldRefLink);
                            }
                            break;
                        // Entries with five or more parts are dropped; continue behaves the same
                        // as break at this point.
                        default:
                            // skip invalid entries
                            continue;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
