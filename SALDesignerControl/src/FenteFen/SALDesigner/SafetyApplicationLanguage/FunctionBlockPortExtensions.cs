using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Extension methods for class FunctionBlockPort
    /// </summary>
    public static class FunctionBlockPortExtensions
    {
        /// <summary>
        /// Convenience method that may be called on any Port class in order to determine if the port is connected to a standard alias device
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static bool HasStandardAliasDeviceIOConnected(this FunctionBlockPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            // Dispatches to the typed overload; any port that is neither InPort nor OutPort has no
            // IO and yields false.
            if (port is InPort)
            {
                return ((InPort)port).HasStandardAliasDeviceIOConnected(ioResolver, globalVariableReferenceResolver);
            }

            if (port is OutPort)
            {
                return ((OutPort)port).HasStandardAliasDeviceIOConnected(ioResolver, globalVariableReferenceResolver);
            }

            return false;
        }

        /// <summary>
        /// Convenience method that may be called on InPort instances in order to determine if the InPort is connected to a standard alias device
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static bool HasStandardAliasDeviceIOConnected(this InPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            // Null IOs are skipped here, so an unresolved usage never counts as a standard alias
            // device.
            return port.GetConnectedIAliasDeviceIOs(ioResolver, globalVariableReferenceResolver).Any(io => io != null && io.AliasDevice is StandardAliasDevice);
        }

        /// <summary>
        /// Convenience method that may be called on OutPort instances in order to determine if the OutPort is connected to a standard alias device
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static bool HasStandardAliasDeviceIOConnected(this OutPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            return port.GetConnectedIAliasDeviceIOs(ioResolver, globalVariableReferenceResolver).Any(io => io != null && io.AliasDevice is StandardAliasDevice);
        }

        /// <summary>
        /// Convenience method that may be called on any Port class in order to get the instances of IAliasDeviceIO that are involved in the creation of the port.
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static IEnumerable<IAliasDeviceIO> GetConnectedIAliasDeviceIOs(this FunctionBlockPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            if (port is InPort)
            {
                return ((InPort)port).GetConnectedIAliasDeviceIOs(ioResolver, globalVariableReferenceResolver);
            }

            if (port is OutPort)
            {
                return ((OutPort)port).GetConnectedIAliasDeviceIOs(ioResolver, globalVariableReferenceResolver);
            }

            // Ports that are neither InPort nor OutPort return an empty array, never null.
            return new IAliasDeviceIO[0];
        }

        /// <summary>
        /// Convenience method that may be called on InPort instances in order to get the instances of IAliasDeviceIO that are involved in the creation of the port.
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static IEnumerable<IAliasDeviceIO> GetConnectedIAliasDeviceIOs(this InPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            return GetConnectedIAliasDeviceIOsImpl(port, ioResolver, globalVariableReferenceResolver);
        }

        /// <summary>
        /// Convenience method that may be called on OutPort instances in order to get the instances of IAliasDeviceIO that are involved in the creation of the port.
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static IEnumerable<IAliasDeviceIO> GetConnectedIAliasDeviceIOs(this OutPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            return GetConnectedIAliasDeviceIOsImpl(port, ioResolver, globalVariableReferenceResolver);
        }

        /// <summary>
        /// Resolvers are looked up lazily: a null argument is replaced by the one from the port's
        /// SafetyApplication only when a usage actually needs resolving, so a port with no usages
        /// returns an empty list even if no resolver is available.
        /// </summary>
        private static IEnumerable<IAliasDeviceIO> GetConnectedIAliasDeviceIOsImpl(FunctionBlockPort port, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            var resolvedIOResolver = ioResolver;
            var resolvedGlobalVariableReferenceResolver = globalVariableReferenceResolver;
            var ios = new List<IAliasDeviceIO>();

            if (port.FbPortUsages != null)
            {
                foreach (var portUsage in port.FbPortUsages)
                {
                    foreach (var connectedIOVariableUsage in portUsage.GetCounterParts<AliasDeviceIoUsage>())
                    {
                        // The fallback is kept in the local variable, so the SafetyApplication
                        // lookup happens at most once per call.
                        if (resolvedIOResolver == null && port.SafetyApplication != null)
                        {
                            resolvedIOResolver = port.SafetyApplication.AliasDeviceIoUsageResolver;
                        }
                        // Throws only when a usage exists and neither the argument nor the
                        // SafetyApplication supplies a resolver.
                        if (resolvedIOResolver == null)
                        {
                            throw new ArgumentNullException("ioResolver");
                        }
                        // A resolver may return null; it is still added so the count reflects
                        // every usage, and the ordering step keeps it.
                        var io = resolvedIOResolver.Resolve<IAliasDeviceIO>(connectedIOVariableUsage);
                        ios.Add(io);
                    }
                }
            }

            if (port.FbPortGlobalVariableReferences != null)
            {
                foreach (var fbPortGlobalVariableReference in port.FbPortGlobalVariableReferences)
                {
                    if (resolvedGlobalVariableReferenceResolver == null && port.SafetyApplication != null)
                    {
                        resolvedGlobalVariableReferenceResolver = port.SafetyApplication.GlobalVariableReferenceResolver;
                    }
                    if (resolvedGlobalVariableReferenceResolver == null)
                    {
                        throw new ArgumentNullException("globalVariableReferenceResolver");
                    }
                    var connectedIOVariableUsages = fbPortGlobalVariableReference.GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoUsage>(resolvedGlobalVariableReferenceResolver);
                    // A null result from GetCounterParts is treated as no connected IOs rather
                    // than an error.
                    if (connectedIOVariableUsages != null)
                    {
                        foreach (var connectedIO in connectedIOVariableUsages)
                        {
                            if (resolvedIOResolver == null && port.SafetyApplication != null)
                            {
                                resolvedIOResolver = port.SafetyApplication.AliasDeviceIoUsageResolver;
                            }
                            if (resolvedIOResolver == null)
                            {
                                throw new ArgumentNullException("ioResolver");
                            }
                            var io = resolvedIOResolver.Resolve<IAliasDeviceIO>(connectedIO);
                            ios.Add(io);
                        }
                    }
                }
            }

            // The result is reordered only when more than one IO was found and either several port
            // usages, any global variable reference, or a project using features from version
            // 3.1.4024.0 on is involved; otherwise the collection order is kept as found.
            if (ios.Count > 1 &&
                ((port.FbPortUsages != null && port.FbPortUsages.Count > 1) ||
                (port.FbPortGlobalVariableReferences != null && port.FbPortGlobalVariableReferences.Any()) ||
                (port.SafetyApplication != null && port.SafetyApplication.UsesFeaturesIntroducedInOrAfter(new Version(3, 1, 4024, 0)))))
            {
                // Null entries from unresolved usages are kept and placed first, so callers still
                // see them and the ordering below never dereferences a null.
                var resultList = new List<IAliasDeviceIO>();
                resultList.AddRange(from io in ios
                                    where io == null
                                    select io);
                // Sort key order matters: non-standard alias devices come before standard ones
                // (false sorts before true), then by SdsId, then by BitOffsData. Example: a safe
                // IO with SdsId 5 precedes a standard IO with SdsId 1. OrderBy is stable, so equal
                // keys keep their found order.
                var orderedIOs = (from io in ios
                                  where io != null
                                  orderby io.AliasDevice is StandardAliasDevice, io.AliasDevice.SdsId, io.BitOffsData
                                  select io).ToList();
                resultList.AddRange(orderedIOs);
                ios = resultList;
            }

            return ios;
        }


        /// <summary>
        /// Convenience method that may be called on any FunctionBlockPort instance in order to get all FunctionBlockPort instances that are somehow connected to the port. 
        /// The connection may be created by reference links, by connections or by variables in the underlying C code.
        /// </summary>
        /// <param name="port">FunctionBlockPort instance</param>
        /// <param name="globalRefLinkResolver">Global ref link resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        /// <param name="fbPortUsageResolver">FbPortUsage resolver</param>
        /// <param name="includeFbPortsConnectedByVariables">true, if variables in the underlying C program shall be used in order to search for instances that may be connected via variables; otherwise, false</param>
        public static IEnumerable<FunctionBlockPort> GetConnectedFbPorts(this FunctionBlockPort port, IGlobalRefLinkResolver globalRefLinkResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver, IFbPortUsageResolver fbPortUsageResolver, bool includeFbPortsConnectedByVariables)
        {
            if (port is InPort)
            {
                return ((InPort)port).GetConnectedFbPorts(globalRefLinkResolver, globalVariableReferenceResolver, fbPortUsageResolver, includeFbPortsConnectedByVariables);
            }
            
            if (port is OutPort)
            {
                return ((OutPort)port).GetConnectedFbPorts(globalRefLinkResolver, globalVariableReferenceResolver, fbPortUsageResolver, includeFbPortsConnectedByVariables);
            }
            
            // Unknown port kinds return an empty sequence, never null.
            return new FunctionBlockPort[0];
        }

        /// <summary>
        /// Convenience method that may be called on InPort instances in order to get all OutPort instances that are somehow connected to the InPort. 
        /// The connection may be created by reference links, by connections or by variables in the underlying C code.
        /// </summary>
        /// <param name="port">InPort instance</param>
        /// <param name="globalRefLinkResolver">Global ref link resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        /// <param name="fbPortUsageResolver">FbPortUsage resolver</param>
        /// <param name="includeFbPortsConnectedByVariables">true, if variables in the underlying C program shall be used in order to search for instances that may be connected via variables; otherwise, false</param>
        public static IEnumerable<OutPort> GetConnectedFbPorts(this InPort port, IGlobalRefLinkResolver globalRefLinkResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver, IFbPortUsageResolver fbPortUsageResolver, bool includeFbPortsConnectedByVariables)
        {
            return GetConnectedFbPortsImpl<OutPort>(port, globalRefLinkResolver, globalVariableReferenceResolver, fbPortUsageResolver, includeFbPortsConnectedByVariables);
        }

        /// <summary>
        /// Convenience method that may be called on OutPort instances in order to get all InPort instances that are somehow connected to the OutPort. 
        /// The connection may be created by reference links, by connections or by variables in the underlying C code.
        /// </summary>
        /// <param name="port">OutPort instance</param>
        /// <param name="globalRefLinkResolver">Global ref link resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        /// <param name="fbPortUsageResolver">FbPortUsage resolver</param>
        /// <param name="includeFbPortsConnectedByVariables">true, if variables in the underlying C program shall be used in order to search for instances that may be connected via variables; otherwise, false</param>
        public static IEnumerable<InPort> GetConnectedFbPorts(this OutPort port, IGlobalRefLinkResolver globalRefLinkResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver, IFbPortUsageResolver fbPortUsageResolver, bool includeFbPortsConnectedByVariables)
        {
            return GetConnectedFbPortsImpl<InPort>(port, globalRefLinkResolver, globalVariableReferenceResolver, fbPortUsageResolver, includeFbPortsConnectedByVariables);
        }

        /// <summary>
        /// Runs lazily as an iterator: nothing, including the resolver null checks, executes until
        /// enumeration, so an ArgumentNullException surfaces at the caller's foreach, not at this
        /// call.
        /// </summary>
        private static IEnumerable<T> GetConnectedFbPortsImpl<T>(FunctionBlockPort port, IGlobalRefLinkResolver globalRefLinkResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver, IFbPortUsageResolver fbPortUsageResolver, bool includeFbPortsConnectedByVariables) where T: FunctionBlockPort
        {
            if (port.LocalRefLinkTargetFBPorts != null)
            {
                foreach (var fbPort in port.LocalRefLinkTargetFBPorts)
                {
                    if (fbPort is T)
                    {
                        // Local ref links are filtered by type, so a link to a port of the same
                        // direction is skipped.
                        yield return fbPort as T;
                    }
                }
            }
            if (port.LocalRefLinkSourceFBPorts != null)
            {
                foreach (var fbPort in port.LocalRefLinkSourceFBPorts)
                {
                    if (fbPort is T)
                    {
                        yield return fbPort as T;
                    }
                }
            }
            // The resolver is only required when references exist; Any() keeps an empty list from
            // throwing.
            if (port.FunctionBlockPortReferences != null && port.FunctionBlockPortReferences.Any())
            {
                var refLinkResolver = globalRefLinkResolver;
                if (refLinkResolver == null && port.SafetyApplication != null)
                {
                    refLinkResolver = port.SafetyApplication.GlobalRefLinkResolver;
                }
                if (refLinkResolver == null)
                {
                    throw new ArgumentNullException("globalRefLinkResolver");
                }
                foreach (var fbPortReference in port.FunctionBlockPortReferences)
                {
                    var fbPort = refLinkResolver.Resolve(fbPortReference);
                    // Unlike the local links, resolved references and connections are not
                    // filtered: a port of the wrong type or an unresolved one is yielded as null,
                    // so callers must expect null elements.
                    yield return fbPort as T;
                }
            }
            if (port.TargetFunctionBlockPorts != null)
            {
                foreach (var fbPort in port.TargetFunctionBlockPorts)
                {
                    yield return fbPort as T;
                }
            }
            if (port.SourceFunctionBlockPorts != null)
            {
                foreach (var fbPort in port.SourceFunctionBlockPorts)
                {
                    yield return fbPort as T;
                }
            }
            // Variable-based connections are added only on request; with false, only links and
            // connections are reported.
            if (includeFbPortsConnectedByVariables)
            {
                if (port.FbPortUsages != null)
                {
                    foreach (var portUsage in port.FbPortUsages)
                    {
                        foreach (var connectedFbPortUsage in portUsage.GetCounterParts<FbPortUsage>())
                        {
                            var fbPort = connectedFbPortUsage.FunctionBlockPort;
                            yield return fbPort as T;
                        }
                    }
                }
                if (port.FbPortGlobalVariableReferences != null && port.FbPortGlobalVariableReferences.Any())
                {
                    var globalVarResolver = globalVariableReferenceResolver;
                    if (globalVarResolver == null && port.SafetyApplication != null)
                    {
                        globalVarResolver = port.SafetyApplication.GlobalVariableReferenceResolver;
                    }
                    if (globalVarResolver == null)
                    {
                        throw new ArgumentNullException("globalVariableReferenceResolver");
                    }
                    foreach (var fbPortGlobalVariableReference in port.FbPortGlobalVariableReferences)
                    {
                        var connectedUsages = fbPortGlobalVariableReference.GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortUsage>(globalVarResolver);
                        if (connectedUsages != null && connectedUsages.Any())
                        {
                            var portResolver = fbPortUsageResolver;
                            // Checked only when a global variable actually has counterpart usages,
                            // so a null fbPortUsageResolver is accepted for ports without them. No
                            // SafetyApplication fallback exists for this resolver.
                            if (portResolver == null)
                            {
                                throw new ArgumentNullException("fbPortUsageResolver");
                            }
                            foreach (var connectedFbPortUsage in connectedUsages)
                            {
                                var fbPort = portResolver.Resolve(connectedFbPortUsage);
                                yield return fbPort as T;
                            }
                        }
                    }
                }
            }
        }
    }
}
