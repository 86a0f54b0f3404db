/*
 * Collects what a TwinSAFE group alias port is wired to, either function block ports or alias
 * device IOs, by following the port's direct usages and then its global variable references. Each
 * resolver argument may be null: the port's SafetyApplication supplies one the first time it is
 * actually needed, and an ArgumentNullException is thrown if neither is available.
 * GetConnectedFbPorts is a lazy iterator, so its exceptions surface only during enumeration.
 * GetConnectedIAliasDeviceIOs builds its list eagerly and may reorder it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Extension methods for class TwinSAFEGroupAliasPort
    /// </summary>
    public static class TwinSAFEGroupAliasPortExtensions
    {
        /// <summary>
        /// Convenience method that may be called on TwinSAFEGroupAliasPort instance in order to get all FunctionBlockPort instances that are somehow connected to the port. 
        /// The connection may be created by connections or by variables in the underlying C code.
        /// </summary>
        /// <param name="groupPort">TwinSAFEGroupAliasPort instance</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        /// <param name="fbPortUsageResolver">FbPortUsage resolver</param>
        public static IEnumerable<FunctionBlockPort> GetConnectedFbPorts(this TwinSAFEGroupAliasPort groupPort, IGlobalVariableReferenceResolver globalVariableReferenceResolver, IFbPortUsageResolver fbPortUsageResolver)
        {
            // The locals start as the arguments and are replaced by application-level resolvers
            // only when needed, so a port without global variable references never requires a
            // resolver.
            var varResolver = globalVariableReferenceResolver;
            var portResolver = fbPortUsageResolver;
            if (groupPort.GroupPortUsages != null)
            {
                foreach (var groupPortUsage in groupPort.GroupPortUsages)
                {
                    // Usages reached directly need no resolver, because the counterpart
                    // FbPortUsage already carries its FunctionBlockPort.
                    foreach (var connectedFbPortUsage in groupPortUsage.GetCounterParts<FbPortUsage>())
                    {
                        var fbPort = connectedFbPortUsage.FunctionBlockPort;
                        yield return fbPort;
                    }
                }
            }
            if (groupPort.GroupPortGlobalVariableReferences != null)
            {
                foreach (var groupPortGlobalVariableReference in groupPort.GroupPortGlobalVariableReferences)
                {
                    // The fallback sits inside the loop, so an empty reference list never touches
                    // SafetyApplication and never throws.
                    if (varResolver == null && groupPort.SafetyApplication != null)
                    {
                        varResolver = groupPort.SafetyApplication.GlobalVariableReferenceResolver;
                    }
                    if (varResolver == null)
                    {
                        throw new ArgumentNullException("globalVariableReferenceResolver");
                    }
                    var connectedUsages = groupPortGlobalVariableReference.GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortUsage>(varResolver);
                    if (connectedUsages != null)
                    {
                        foreach (var connectedFbPortUsage in connectedUsages)
                        {
                            // Unlike the variable resolver, this one has no SafetyApplication
                            // fallback. A null argument throws only once a referenced variable
                            // actually yields an FbPortUsage.
                            if (portResolver == null)
                            {
                                throw new ArgumentNullException("fbPortUsageResolver");
                            }
                            // The result is yielded unchecked, so callers may receive null ports
                            // if resolution fails to find one.
                            var fbPort = portResolver.Resolve(connectedFbPortUsage);
                            yield return fbPort;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience method that may be called on TwinSAFEGroupAliasPort instances in order to get the instances of IAliasDeviceIO that are involved in the creation of the port.
        /// </summary>
        /// <param name="ioResolver">Alias device resolver</param>
        /// <param name="globalVariableReferenceResolver">Global variable reference resolver</param>
        public static IEnumerable<IAliasDeviceIO> GetConnectedIAliasDeviceIOs(this TwinSAFEGroupAliasPort groupPort, IAliasDeviceIoUsageResolver ioResolver, IGlobalVariableReferenceResolver globalVariableReferenceResolver)
        {
            // The IO resolver may be filled from the application in either loop below, and the
            // first loop's choice carries over into the second.
            var resolvedIOResolver = ioResolver;
            var resolvedGlobalVariableReferenceResolver = globalVariableReferenceResolver;
            var ios = new List<IAliasDeviceIO>();

            if (groupPort.GroupPortUsages != null)
            {
                foreach (var portUsage in groupPort.GroupPortUsages)
                {
                    // Each counterpart is resolved and added even if Resolve returns null; the
                    // sorting step below allows for null entries.
                    foreach (var connectedIOVariableUsage in portUsage.GetCounterParts<AliasDeviceIoUsage>())
                    {
                        if (resolvedIOResolver == null && groupPort.SafetyApplication != null)
                        {
                            resolvedIOResolver = groupPort.SafetyApplication.AliasDeviceIoUsageResolver;
                        }
                        if (resolvedIOResolver == null)
                        {
                            throw new ArgumentNullException("ioResolver");
                        }
                        var io = resolvedIOResolver.Resolve<IAliasDeviceIO>(connectedIOVariableUsage);
                        ios.Add(io);
                    }
                }
            }

            if (groupPort.GroupPortGlobalVariableReferences != null)
            {
                foreach (var groupPortGlobalVariableReference in groupPort.GroupPortGlobalVariableReferences)
                {
                    if (resolvedGlobalVariableReferenceResolver == null && groupPort.SafetyApplication != null)
                    {
                        resolvedGlobalVariableReferenceResolver = groupPort.SafetyApplication.GlobalVariableReferenceResolver;
                    }
                    if (resolvedGlobalVariableReferenceResolver == null)
                    {
                        throw new ArgumentNullException("globalVariableReferenceResolver");
                    }
                    // These are the variable-layer usage interfaces. They still go through the IO
                    // resolver, the same way direct usages do.
                    var connectedIOVariableUsages = groupPortGlobalVariableReference.GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoUsage>(resolvedGlobalVariableReferenceResolver);
                    if (connectedIOVariableUsages != null)
                    {
                        foreach (var connectedIO in connectedIOVariableUsages)
                        {
                            if (resolvedIOResolver == null && groupPort.SafetyApplication != null)
                            {
                                resolvedIOResolver = groupPort.SafetyApplication.AliasDeviceIoUsageResolver;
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

            // Sorting happens only when there is more than one IO and at least one of these holds:
            // the port has more than one group port usage, it has any global variable reference,
            // or the application uses features from version 3.1.4024.0 on. Otherwise the IOs keep
            // their resolution order.
            if (ios.Count > 1 &&
                ((groupPort.GroupPortUsages != null && groupPort.GroupPortUsages.Count > 1) ||
                (groupPort.GroupPortGlobalVariableReferences != null && groupPort.GroupPortGlobalVariableReferences.Any()) ||
                (groupPort.SafetyApplication != null && groupPort.SafetyApplication.UsesFeaturesIntroducedInOrAfter(new Version(3, 1, 4024, 0)))))
            {
                var resultList = new List<IAliasDeviceIO>();
                // Null entries are kept and placed first. They are separated out because the
                // ordering keys below dereference AliasDevice.
                resultList.AddRange(from io in ios
                                    where io == null
                                    select io);
                // Sort keys are non-standard before standard devices (false orders before true),
                // then SdsId, then BitOffsData. For example, [A standard/SdsId 2, null, B
                // non-standard/SdsId 5, C non-standard/SdsId 1] becomes [null, C, B, A].
                var orderedIOs = (from io in ios
                                  where io != null
                                  orderby io.AliasDevice is StandardAliasDevice, io.AliasDevice.SdsId, io.BitOffsData
                                  select io).ToList();
                resultList.AddRange(orderedIOs);
                ios = resultList;
            }

            return ios;
        }
    }
}
