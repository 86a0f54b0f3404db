/*
 * Gathers every object linked to a function block port or a group alias port, returning the
 * results in a fresh list in the order it visits each kind of link. For function block ports it
 * walks direct links, local reference links, global reference links, port variable usages and
 * global variable references; group alias ports only go through their variable usages. Link kinds
 * stored as references or usages are turned into model objects by resolvers built from the shared
 * SafetyProjectNode. Each resolver is created on first need, once per call. Ports that are
 * deleting or deleted yield an empty list, and the same object can appear more than once because
 * nothing removes duplicates.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using EnvDTE;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class ConnectedToResolver
    {
        /// <summary>
        /// Handed to every resolver this class builds. Resolve skips alias device, function block
        /// port and group port usages when it is null, but the global link and global variable
        /// resolvers receive it unchecked.
        /// </summary>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        public ConnectedToResolver(SafetyProjectNode safetyProjectNode)
        {
            SafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Appends in a fixed order: target ports, source ports, local link targets, local link
        /// sources, global link ports, objects reached through port usages, then objects reached
        /// through global variable references.
        /// </summary>
        public IEnumerable<object> GetConnectedObjects(FunctionBlockPort port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            List<object> connectedTo = new List<object>();

            // A port being removed from the store is not walked, so callers get an empty list
            // rather than links of a vanishing element.
            if (port.IsDeleting || port.IsDeleted)
            {
                return connectedTo;
            }

            // Target FunctionBlocksPorts
            foreach (FunctionBlockPort targetFbPort in port.TargetFunctionBlockPorts)
            {
                connectedTo.Add(targetFbPort);
            }

            // Source FunctionBlocksPorts
            foreach (FunctionBlockPort sourceFbPort in port.SourceFunctionBlockPorts)
            {
                connectedTo.Add(sourceFbPort);
            }

            // Target Port local reference link
            foreach (FunctionBlockPort localTargetFbPort in port.LocalRefLinkTargetFBPorts)
            {
                connectedTo.Add(localTargetFbPort);
            }

            // Source Port local reference link
            foreach (FunctionBlockPort localSourceFbPort in port.LocalRefLinkSourceFBPorts)
            {
                connectedTo.Add(localSourceFbPort);
            }

            // Port global reference link
            GlobalRefLinkResolver grlResolver = null;
            // The resolver is built only when the first reference is seen, so ports without global
            // links construct none; references that resolve to null are dropped.
            foreach (FunctionBlockPortReference grlRef in port.FunctionBlockPortReferences)
            {
                if (grlResolver == null)
                {
                    grlResolver = new GlobalRefLinkResolver(this.SafetyProjectNode);
                }

                FunctionBlockPort grlPort = grlResolver.Resolve(grlRef);
                if (grlPort != null)
                {
                    connectedTo.Add(grlPort);
                }
            }

            // Port category usages
            foreach (FbPortUsage fbPort in port.FbPortUsages)
            {
                // A usage with a target variable contributes only that variable's TargetUsages;
                // SourceUsages are read only when no target variable is set, so a usage holding
                // both yields the target side alone.
                if (fbPort != null && fbPort.VariableUsages != null)
                {
                    if (fbPort.VariableUsages.TargetVariable != null)
                    {
                        Variable targetVariable = fbPort.VariableUsages.TargetVariable;
                        if (targetVariable.TargetUsages != null)
                        {
                            connectedTo.AddRange(Resolve(targetVariable.TargetUsages));
                        }
                    }
                    else
                    {
                        if (fbPort.VariableUsages.SourceVariable != null)
                        {
                            Variable sourceVariable = fbPort.VariableUsages.SourceVariable;
                            if (sourceVariable.SourceUsages != null)
                            {
                                connectedTo.AddRange(Resolve(sourceVariable.SourceUsages));
                            }
                        }
                    }
                }
            }

            // Port global variable reference
            GlobalVariableReferenceResolver gvrResolver = null; 
            // Null references are skipped before the resolver is created, so a list holding only
            // nulls builds no resolver.
            foreach (FbPortGlobalVariableReference gvrRef in port.FbPortGlobalVariableReferences)
            {
                if (gvrRef != null)
                {
                    if (gvrResolver == null)
                    {
                        gvrResolver = new GlobalVariableReferenceResolver(this.SafetyProjectNode);
                    }
                    IVariable gvrVar = gvrResolver.Resolve<IVariable>(gvrRef);
                    if (gvrVar != null)
                    {
                        // Picks the usage set of the resolved variable that targets this port.
                        IVariableUsages itu = UsageTargetSpecifierHelper.GetTargetedUsages(gvrVar, port);
                        if(itu != null && itu.Usages != null)
                        {
                            // Only when that set really contains a function block port usage with
                            // this port's Id are the variable's other usage sets resolved; Except
                            // leaves out the port's own set. Example: a variable with usage sets A
                            // (holding this port), B and C adds the objects of B and C.
                            if (itu.Usages.OfType<IFbPortUsage>().Any(u => u.FbPortId == port.Id))
                            {
                                foreach (var u in gvrVar.Usages.Except(new[] { itu }))
                                {
                                    connectedTo.AddRange(Resolve(u));
                                }
                            }
                        }
                    }
                }
            }

            return connectedTo;
        }

        /// <summary>
        /// Unlike the function block port overload, a group alias port has no direct, local or
        /// global links here, so only the variables behind its usages contribute.
        /// </summary>
        public IEnumerable<object> GetConnectedObjects(TwinSAFEGroupAliasPort port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            List<object> connectedTo = new List<object>();

            if (port.IsDeleting || port.IsDeleted)
            {
                return connectedTo;
            }

            // Port category usages
            foreach (GroupPortUsage fbPort in port.GroupPortUsages)
            {
                if (fbPort != null && fbPort.VariableUsages != null)
                {
                    if (fbPort.VariableUsages.TargetVariable != null)
                    {
                        Variable targetVariable = fbPort.VariableUsages.TargetVariable;
                        if (targetVariable.TargetUsages != null)
                        {
                            connectedTo.AddRange(Resolve(targetVariable.TargetUsages));
                        }
                    }
                    else
                    {
                        if (fbPort.VariableUsages.SourceVariable != null)
                        {
                            Variable sourceVariable = fbPort.VariableUsages.SourceVariable;
                            if (sourceVariable.SourceUsages != null)
                            {
                                connectedTo.AddRange(Resolve(sourceVariable.SourceUsages));
                            }
                        }
                    }
                }
            }

            return connectedTo;
        }

        /// <summary>
        /// Maps each usage to a model object by its runtime type: alias device usages to
        /// IAliasDeviceIO, function block port usages to FunctionBlockPort, group port usages to
        /// TwinSAFEGroupAliasPort. A null set or null Usages returns an empty list, and usages that
        /// resolve to null are left out.
        /// </summary>
        private IEnumerable<object> Resolve(IVariableUsages usages)
        {
            List<object> connectedTo = new List<object>();
            if (usages != null && usages.Usages!=null)
            {
                IAliasDeviceIoUsageResolver resolver = null;
                IFbPortUsageResolver fbPortResolver = null;
                IGroupPortUsageResolver groupPortResolver = null;
                foreach (var usage in usages.Usages)
                {
                    IAliasDeviceIoUsage safetyUsage = usage as IAliasDeviceIoUsage;
                    if (safetyUsage != null)
                    {
                        if (resolver == null && SafetyProjectNode!=null)
                        {
                            resolver = new AliasDeviceIoUsageResolver(this.SafetyProjectNode);
                        }
                        if (resolver != null)
                        {
                            IAliasDeviceIO aliasDevice = resolver.Resolve<IAliasDeviceIO>(safetyUsage);
                            if (aliasDevice != null)
                            {
                                connectedTo.Add(aliasDevice);
                            }
                        }
                        // An alias device usage is finished here and is not tested against the
                        // port usage kinds.
                        continue;
                    }

                    IFbPortUsage fbPortUsage = usage as IFbPortUsage;
                    if (fbPortUsage != null)
                    {
                        if (fbPortResolver == null && SafetyProjectNode != null)
                        {
                            fbPortResolver = new FbPortUsageResolver(this.SafetyProjectNode);
                        }
                        if (fbPortResolver != null)
                        {
                            FunctionBlockPort functionBlockPort = fbPortResolver.Resolve(fbPortUsage);
                            if (functionBlockPort != null)
                            {
                                connectedTo.Add(functionBlockPort);
                            }
                        }
                    }

                    // This check runs whether or not the function block port branch matched, so a
                    // usage implementing both interfaces adds a result from each resolver.
                    IGroupPortUsage groupPortUsage = usage as IGroupPortUsage;
                    if(groupPortUsage != null)
                    {
                        if (groupPortResolver == null && SafetyProjectNode != null)
                        {
                            groupPortResolver = new GroupPortUsageResolver(this.SafetyProjectNode);
                        }
                        if (groupPortResolver != null)
                        {
                            TwinSAFEGroupAliasPort groupPort = groupPortResolver.Resolve(groupPortUsage);
                            if (groupPort != null)
                            {
                                connectedTo.Add(groupPort);
                            }
                        }
                    }

                }
            }
            return connectedTo;
        }
    }
}
