using System;
using System.Linq;
using System.Text;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Verification i.e. check for the constraint that a <see cref="IFbPortUsage"/> refers to an existing function block port.
    /// </summary>
    internal sealed class FbPortCanBeResolvedCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(IFbPortUsage); }
        }


        /// <summary>
        /// Verifies the resolving of the safety variable.
        /// </summary>
        /// <param name="usage">Usage which shall be verified.</param>
        /// <param name="context">Context of the variable which shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IFbPortUsage fbPortUsage = usage as IFbPortUsage;
            // The usage must be of the type that VerifiesVariableUsageType declares. Any other
            // type is a caller error and throws instead of being reported.
            if (fbPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            // The result starts valid, and only a reported error sets it invalid.
            var verificationResult = VerificationResult.Valid;

            FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort port;
            ISafetyHierarchyNode portSafetyFile;

            // Failing to resolve means the link refers to a port that has been removed from the
            // safety file.
            if (!context.TryGetResolvedObjectAndNode(fbPortUsage, out port, out portSafetyFile))
            {
                string message = string.Format("Variable '{0}' of {1} '{2}' is connected to a function block port, which does not exist anymore.",
                    context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);
                context.ReportError(message, fbPortUsage);

                verificationResult = VerificationResult.Invalid;
            }
            else
            {
                /// check if the function block instance is deleted
                var portAssociatedFb = port.FbBase;
                // The port object can still resolve after its function block instance has been
                // deleted. A null FbBase marks that case, which is reported separately from a port
                // that no longer exists.
                if (portAssociatedFb == null)
                {
                    string message = string.Format("Variable '{0}' of {1} '{2}' is connected to Port '{3}' of a function block, which does not exist anymore.",
                    context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, port.PortName);
                    context.ReportError(message, fbPortUsage, port);

                    verificationResult = VerificationResult.Invalid;
                }
            }

            return verificationResult;
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a data entry with access type <see cref="AccessType.Write"/>
    /// is not connected to an <see cref="FenteFen.SALDesigner.SafetyApplicationLanguage.InPort"/> and
    /// that a data entry with access type <see cref="AccessType.Read"/> is not connected to an <see cref="FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort"/>.
    /// </summary>
    internal sealed class FbPortDirectionCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(IFbPortUsage); }
        }


        /// <summary>
        /// Verifies the access types of the safety variables.
        /// </summary>
        /// <param name="usage">Usage which shall be verified.</param>
        /// <param name="context">Context of the variable which shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IFbPortUsage targetFbPortUsage = usage as IFbPortUsage;
            if (targetFbPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort port;
            ISafetyHierarchyNode portSafetyFile;

            // Ports that do not resolve, or whose function block instance is gone, are not
            // reported here. FbPortCanBeResolvedCheck covers those, so a broken link is not
            // reported twice.
            if (context.TryGetResolvedObjectAndNode(targetFbPortUsage, out port, out portSafetyFile) &&
                port.FbBase != null)
            {
                // An InPort may only be read from, so a variable assigned from it is reported. An
                // OutPort may only be written to, so a variable read from it is reported.
                if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.InPort &&
                usage.IsAssignment)
                {
                    string message = string.Format("Variable '{0}' of {1} '{2}' is assigned by the InPort '{3}' of function block '{4}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        port.PortName, port.FbBase.InstanceName);
                    context.ReportError(message, targetFbPortUsage, port);

                    verificationResult = VerificationResult.Invalid;
                }
                else if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort &&
                         usage.IsUsage)
                {
                    string message = string.Format("OutPort '{3}' of function block '{4}' is assigned by variable '{0}' of {1} '{2}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        port.PortName, port.FbBase.InstanceName);
                    context.ReportError(message, targetFbPortUsage, port);

                    verificationResult = VerificationResult.Invalid;
                }
                else if (!usage.IsUsage && !usage.IsAssignment)
                {
                    throw new Exception("Usage is neither an usage nor an assignment");
                }
            }

            return verificationResult;        
        }
    }


    /// <summary>
    /// Verification i.e. check for the constraint that a safety variable with a link to a receipt
    /// (in most cases to an existing variable too) and / or to an existing variable
    /// has a link to it in order to maintain a reliable linkage.
    /// </summary>
    internal sealed class GlobalVariableReferenceExistsAtFbPortCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(GlobalVariableFbPortUsage); }
        }


        /// <summary>
        /// Verifies the presence of the back linkage at the given safety variable.
        /// </summary>
        /// <param name="usage">Safety variable which acceptors shall be verified.</param>
        /// <param name="context">Context of the variable which acceptor shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // This check accepts only the concrete GlobalVariableFbPortUsage, which is narrower
            // than the IFbPortUsage used by the other function block port checks.
            GlobalVariableFbPortUsage globalVariableFbPortUsage = usage as GlobalVariableFbPortUsage;
            if (globalVariableFbPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort safetyVariable;
            ISafetyHierarchyNode portSafetyFile;

            if (context.TryGetResolvedObjectAndNode(globalVariableFbPortUsage, out safetyVariable, out portSafetyFile))
            {
                // The back link is matched by the variable's Id, so renaming the variable does not
                // break the match.
                var variableId = context.Variable.Id;

                // A null reference list counts the same as a list without this variable, so the
                // back link is reported as missing.
                var variableReferenceExists = safetyVariable.FbPortGlobalVariableReferences != null &&
                    safetyVariable.FbPortGlobalVariableReferences.Any(r => r.VariableId == variableId);

                if (!variableReferenceExists)
                {
                    var safetyFileNode = portSafetyFile as SafetyFileNode;
                    var plcProjectNode = safetyFileNode != null ? safetyFileNode.Parent as SafetyFolderNode : null;
                    // When the file is not under a SafetyFolderNode or the caption is empty,
                    // "(unknown)" is shown as the group name.
                    var plcProjectName = plcProjectNode != null && !string.IsNullOrEmpty(plcProjectNode.Caption) ? plcProjectNode.Caption : "(unknown)";

                    // {4} appears twice on purpose, because the port's link path names both where
                    // the variable is connected and where the back link is missing.
                    string message = string.Format("Variable '{0}' of {1} '{2}' is connected to port '{4}' in TwinSAFE group '{3}', but at '{4}' the link back is missing.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, plcProjectName,
                        safetyVariable.LocalReferenceLinkPath);
                    context.ReportError(message, globalVariableFbPortUsage, safetyVariable);

                    verificationResult = VerificationResult.Invalid;
                }
            }

            return verificationResult;
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a <see cref="IGroupPortUsage"/> refers to an existing group port.
    /// </summary>
    internal sealed class GroupPortCanBeResolvedCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(IGroupPortUsage); }
        }


        /// <summary>
        /// Verifies the resolving of the safety variable.
        /// </summary>
        /// <param name="usage">Usage which shall be verified.</param>
        /// <param name="context">Context of the variable which shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IGroupPortUsage groupPortUsage = usage as IGroupPortUsage;
            if (groupPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort resolvedGroupPort;
            ISafetyHierarchyNode safetyFile;

            // Only whether the port can be resolved is checked here. Direction and support are
            // handled by the other group port checks.
            if (!context.TryGetResolvedObjectAndNode(groupPortUsage, out resolvedGroupPort, out safetyFile))
            {
                string message = string.Format("Variable '{0}' of {1} '{2}' is connected to a group port, which does not exist anymore.",
                    context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);
                context.ReportError(message, groupPortUsage);

                verificationResult = VerificationResult.Invalid;
            }

            return verificationResult;
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a data entry with type <see cref="TwinSAFEGroupAliasPortType.Input"/>
    /// is not assigned and that a data entry with type <see cref="TwinSAFEGroupAliasPortType.Output"/> is not used.
    /// </summary>
    internal sealed class GroupPortDirectionCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(IGroupPortUsage); }
        }


        /// <summary>
        /// Verifies the access types of the safety variables.
        /// </summary>
        /// <param name="usage">Usage which shall be verified.</param>
        /// <param name="context">Context of the variable which shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IGroupPortUsage targetGroupPortUsage = usage as IGroupPortUsage;
            if (targetGroupPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort port;
            ISafetyHierarchyNode portSafetyFile;

            // Unresolved group ports are left to GroupPortCanBeResolvedCheck, so only resolved
            // ports are checked for direction.
            if (context.TryGetResolvedObjectAndNode(targetGroupPortUsage, out port, out portSafetyFile))
            {
                // Input group ports must not be assigned and output group ports must not be used.
                // Any other port type passes unless the usage has no direction.
                if (port.Type.IsInput() &&
                usage.IsAssignment)
                {
                    string message = string.Format("Variable '{0}' of {1} '{2}' is assigned by the input group port '{3}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(port.Type, System.Globalization.CultureInfo.CurrentUICulture));
                    context.ReportError(message, targetGroupPortUsage, port);

                    verificationResult = VerificationResult.Invalid;
                }
                else if (port.Type.IsOutput() &&
                         usage.IsUsage)
                {
                    string message = string.Format("The output group port '{3}' is assigned by variable '{0}' of {1} '{2}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(port.Type, System.Globalization.CultureInfo.CurrentUICulture));
                    context.ReportError(message, targetGroupPortUsage, port);

                    verificationResult = VerificationResult.Invalid;
                }
                else if (!usage.IsUsage && !usage.IsAssignment)
                {
                    throw new Exception("Usage is neither an usage nor an assignment");
                }
            }

            return verificationResult;        
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a <see cref="IGroupPortUsage"/> 
    /// does not refer to a <see cref="TwinSAFEGroupAliasPort"/> of type <see cref="GroupPortType"/>.
    /// </summary>
    internal sealed class GroupPortSupportedCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Type of the <see cref="TwinSAFEGroupAliasPort"/> which shall be verified.
        /// </summary>
        public FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType GroupPortType { get; private set; }


        /// <summary>
        /// Tells of the target system allows GroupPortType for this safety linker tool / verification run.
        /// </summary>
        public bool IsAllowed { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="GroupPortSupportedCheck"/> class.
        /// </summary>
        /// <param name="groupPortType">Type of the <see cref="TwinSAFEGroupAliasPort"/> which shall be verified.</param>
        /// <param name="inpPortOptional">Tells of the target system allows <paramref name="groupPortType"/> for this safety linker tool / verification run.</param>
        public GroupPortSupportedCheck(FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType groupPortType, bool inpPortOptional) :
            base()
        {
            // Each instance checks exactly one group port type. Several port types need several
            // instances.
            GroupPortType = groupPortType;
            IsAllowed = inpPortOptional;
        }


        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(IGroupPortUsage); }
        }


        /// <summary>
        /// Verifies the resolving of the safety variable.
        /// </summary>
        /// <param name="usage">Usage which shall be verified.</param>
        /// <param name="context">Context of the variable which shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IGroupPortUsage groupPortUsage = usage as IGroupPortUsage;
            if (groupPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort resolvedGroupPort;
            ISafetyHierarchyNode safetyFile;

            // Only ports whose type equals the configured GroupPortType are reported. Ports that
            // do not resolve are left to GroupPortCanBeResolvedCheck.
            if (context.TryGetResolvedObjectAndNode(groupPortUsage, out resolvedGroupPort, out safetyFile) &&
                resolvedGroupPort.Type == GroupPortType)
            {
                var safetyFileNode = safetyFile as SafetyFileNode;
                var plcProjectNode = safetyFileNode != null ? safetyFileNode.Parent as SafetyFolderNode : null;
                // When the caption is missing or blank, the message falls back to "(unknown)"
                // instead of failing.
                var plcProjectName = plcProjectNode != null && !string.IsNullOrWhiteSpace(plcProjectNode.Caption) ? plcProjectNode.Caption : "(unknown)";
                var groupPortTypeName = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(GroupPortType, System.Globalization.CultureInfo.CurrentUICulture);
                string message = string.Format("The group I/O '{4}' of the TwinSAFE Group '{3}' is connected by variable '{0}' of {1} '{2}', but is not supported by the selected target system.",
                    context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, plcProjectName, groupPortTypeName);

                // A group port type that is allowed is still reported, but only as a warning, and
                // it leaves the result valid.
                var category = IsAllowed ? Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning : Microsoft.VisualStudio.Shell.TaskErrorCategory.Error;

                context.Report(category, message, groupPortUsage, resolvedGroupPort);

                if (!IsAllowed)
                {
                    verificationResult = VerificationResult.Invalid;
                }
            }

            return verificationResult;
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a safety variable with a link to a receipt
    /// (in most cases to an existing variable too) and / or to an existing variable
    /// has a link to it in order to maintain a reliable linkage.
    /// </summary>
    internal sealed class GlobalVariableReferenceExistsAtGroupPortCheck : IVariableUsageConstraintCheck
    {
        /// <summary>
        /// Tells which variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesVariableUsageType
        {
            get { return typeof(GlobalVariableGroupPortUsage); }
        }


        /// <summary>
        /// Verifies the presence of the back linkage at the given safety variable.
        /// </summary>
        /// <param name="usage">Safety variable which acceptors shall be verified.</param>
        /// <param name="context">Context of the variable which acceptor shall be verified.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("usage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // This check accepts only the concrete GlobalVariableGroupPortUsage, which is narrower
            // than IGroupPortUsage.
            GlobalVariableGroupPortUsage globalVariableGroupPortUsage = usage as GlobalVariableGroupPortUsage;
            if (globalVariableGroupPortUsage == null)
            {
                throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort safetyVariable;
            ISafetyHierarchyNode portSafetyFile;

            // A port that does not resolve is not reported here. GroupPortCanBeResolvedCheck
            // covers that case.
            if (context.TryGetResolvedObjectAndNode(globalVariableGroupPortUsage, out safetyVariable, out portSafetyFile))
            {
                var variableId = context.Variable.Id;

                // As with the function block port check, a null list is treated as a missing back
                // link.
                var variableReferenceExists = safetyVariable.GroupPortGlobalVariableReferences != null &&
                    safetyVariable.GroupPortGlobalVariableReferences.Any(r => r.VariableId == variableId);

                if (!variableReferenceExists)
                {
                    var safetyFileNode = portSafetyFile as SafetyFileNode;
                    var plcProjectNode = safetyFileNode != null ? safetyFileNode.Parent as SafetyFolderNode : null;
                    var plcProjectName = plcProjectNode != null && !string.IsNullOrEmpty(plcProjectNode.Caption) ? plcProjectNode.Caption : "(unknown)";
                    // The group I/O is named by its port type, because it has no link path of its
                    // own.
                    var groupPortTypeName = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(safetyVariable.Type, System.Globalization.CultureInfo.CurrentUICulture);

                    // {4} is repeated on purpose, so the same group I/O is named as both the
                    // connection point and the place of the missing back link.
                    string message = string.Format("Variable '{0}' of {1} '{2}' is connected to the group I/O '{4}' of the TwinSAFE Group '{3}', but at '{4}' the link back is missing.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, plcProjectName,
                        groupPortTypeName);
                    context.ReportError(message, globalVariableGroupPortUsage, safetyVariable);

                    verificationResult = VerificationResult.Invalid;
                }
            }

            return verificationResult;
        }
    }

    /// <summary>
    /// Verification i.e. check for the constraint that a safe output simple I/O is not directly assigned by a standard input simple I/O.
    /// </summary>
    internal sealed class SafeOutputNotAssignedByStandardInputCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Tells if the verification shall be successful when it found an assignment of an safe output by an standard input
        /// which is a channel error acknowledge.
        /// </summary>
        public bool IsAllowedAtChannelsErrorAckOutput { get; private set; }


        /// <summary>
        /// Tells if the verification shall be successful with a warning when it found an assignment of an safe output by an standard input.
        /// </summary>
        public bool IsAllowedWithWarning { get; private set; }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="SafeOutputNotAssignedByStandardInputCheck"/> class.
        /// </summary>
        /// <param name="isAllowedAtChannelsErrorAck">
        /// Tells if the verification shall be successful when it found an assignment of an safe output by an standard input
        /// which is a channel error acknowledge.
        /// </param>
        public SafeOutputNotAssignedByStandardInputCheck(bool isAllowedAtChannelsErrorAck) :
            this(isAllowedAtChannelsErrorAck, false)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SafeOutputNotAssignedByStandardInputCheck"/> class.
        /// </summary>
        /// <param name="isAllowedAtChannelsErrorAck">
        /// Tells if the verification shall be successful when it found an assignment of an safe output by an standard input
        /// which is a channel error acknowledge.
        /// </param>
        /// <param name="isAllowedWithWarning">
        /// Tells if the verification shall be successful with a warning when it found an assignment of an safe output by an standard input.
        /// </param>
        public SafeOutputNotAssignedByStandardInputCheck(bool isAllowedAtChannelsErrorAck, bool isAllowedWithWarning) :
            base()
        {
            IsAllowedAtChannelsErrorAckOutput = isAllowedAtChannelsErrorAck;
            IsAllowedWithWarning = isAllowedWithWarning;
        }


        /// <summary>
        /// Tells if current verification instance can be used with swapped source and target
        /// (i.e. variable A verified against variable B as well as variable B against variable A)
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            // The check is directional: a standard source with a safe target is reported, but the
            // swapped pair is not, so it must not be run with source and target swapped.
            get { return false; }
        }


        /// <summary>
        /// Tells which source variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesSourceVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }


        /// <summary>
        /// Tells which target variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesTargetVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }


        /// <summary>
        /// Verifies the variable usages.
        /// </summary>
        /// <param name="sourceUsage">Usage of which source shall be verified.</param>
        /// <param name="targetUsage">Usage of which target shall be verified.</param>
        /// <param name="context">Context of the source variable.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
        {
            if (sourceUsage == null)
            {
                throw new ArgumentNullException("sourceUsage");
            }
            if (targetUsage == null)
            {
                throw new ArgumentNullException("targetUsage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IAliasDeviceIoUsage sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
            IAliasDeviceIoUsage targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
            // Both ends must be alias device I/O usages, and each is checked separately so that
            // the exception names the argument at fault.
            if (sourceAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
            }
            if (targetAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
            }

            var verificationResult = VerificationResult.Valid;
            
            IAliasDeviceIO source, target;
            ISafetyHierarchyNode sourceSafetyFile, targetSafetyFile;

            // The pair is checked only when both ends resolve and both have an alias device,
            // because the messages below read AliasDevice.GroupNode and AliasDevice.Name of both
            // ends. Unresolved ends pass silently here.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage,
                                                      out source, out sourceSafetyFile, out target, out targetSafetyFile) &&
                source.AliasDevice != null &&
                target.AliasDevice != null)
            {
                // The I/O counts as safe if any of its safety bits (SafetyAny) is set.
                // Any other SafetyType counts as standard.
                bool isSourceSafetyIO =
                    (source.SafetyType & IoSafetyType.SafetyAny) != 0;
                bool isTargetSafetyIO =
                    (target.SafetyType & IoSafetyType.SafetyAny) != 0;

                // a standard I/O must not directly assign a safe I/O, unless the target is a channel's error acknowledge and this is allowed
                if (!isSourceSafetyIO && isTargetSafetyIO &&
                    (!target.IsChannelsErrorAck || !IsAllowedAtChannelsErrorAckOutput))
                {
                    string message = string.Format("The standard input '{3}' of alias device '{4}.{5}' is directly connected to the safe output '{6}' of alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        source.Name, source.AliasDevice.GroupNode.Caption, source.AliasDevice.Name,
                        target.Name, target.AliasDevice.GroupNode.Caption, target.AliasDevice.Name);

                    // IsAllowedWithWarning downgrades the finding to a warning instead of
                    // rejecting the connection.
                    if (!IsAllowedWithWarning)
                    {
                        context.ReportError(message, sourceUsage, source, source.AliasDevice, targetUsage, target, target.AliasDevice);

                        verificationResult = VerificationResult.Invalid;
                    }
                    else
                    {
                        context.ReportWarning(message, sourceUsage, source, source.AliasDevice, targetUsage, target, target.AliasDevice);

                        // A warning leaves the result valid. Only the error branch above sets
                        // Invalid.
                        verificationResult &= VerificationResult.Valid;
                    }
                }
            }

            return verificationResult;        
        }
    }
    
    /// <summary>
    /// Verification i.e. check for the constraint that the data type of an alias device I/O matches
    /// the data type of the alias device I/O it is connected to.
    /// </summary>
    internal sealed class AliasDeviceIoDataTypeMatchesAliasDeviceIoDataTypeCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Tells if the verification shall be successful when it found a data type difference in sign.
        /// </summary>
        public bool IsAllowedMismatchingSign { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="AliasDeviceIoDataTypeMatchesAliasDeviceIoDataTypeCheck"/> class.
        /// </summary>
        /// <param name="isAllowedMismatchingSign">Tells if the verification shall be successful when it found a data type difference in sign.</param>
        public AliasDeviceIoDataTypeMatchesAliasDeviceIoDataTypeCheck(bool isAllowedMismatchingSign) :
            base()
        {
            IsAllowedMismatchingSign = isAllowedMismatchingSign;
        }


        /// <summary>
        /// Tells if current verification instance can be used with swapped source and target
        /// (i.e. variable A verified against variable B as well as variable B against variable A)
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }


        /// <summary>
        /// Tells which source variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesSourceVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }


        /// <summary>
        /// Tells which target variable acceptor is verified by this verification / check.
        /// </summary>
        public Type VerifiesTargetVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }


        /// <summary>
        /// Verifies the variable usages.
        /// </summary>
        /// <param name="sourceUsage">Usage of which source shall be verified.</param>
        /// <param name="targetUsage">Usage of which target shall be verified.</param>
        /// <param name="context">Context of the source variable.</param>
        /// <returns>Result of the verification.</returns>
        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
        {
            if (sourceUsage == null)
            {
                throw new ArgumentNullException("sourceUsage");
            }
            if (targetUsage == null)
            {
                throw new ArgumentNullException("targetUsage");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            IAliasDeviceIoUsage sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
            IAliasDeviceIoUsage targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
            if (sourceAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
            }
            if (targetAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
            }

            // The result starts valid and is only ever combined with later results, so an earlier
            // Invalid cannot be turned back to valid.
            var verificationResult = VerificationResult.Valid;
            
            IAliasDeviceIO source, target;
            ISafetyHierarchyNode sourceSafetyFile, targetSafetyFile;

            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage,
                                                      out source, out sourceSafetyFile, out target, out targetSafetyFile) &&
                source.AliasDevice != null &&
                target.AliasDevice != null)
            {
                if (source.BitSize != target.BitSize)
                {
                    // The message names the target first ({3} to {7}) and the source second ({8}
                    // to {12}), so the indices do not follow the order of the parameters in
                    // Verify.
                    string message = string.Format("The I/O '{3}' of alias device '{4}.{5}' has the {6} bit data type '{7}', but it is connected to the {11} bit '{12}' I/O '{8}' of alias device '{9}.{10}' by variable '{0}' of {1} '{2}'",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        target.Name, target.AliasDevice.GroupNode.Caption, target.AliasDevice.Name,
                        target.BitSize, target.DataType,
                        source.Name, source.AliasDevice.GroupNode.Caption, source.AliasDevice.Name,
                        source.BitSize, source.DataType);
                    context.ReportError(message, sourceUsage, source, source.AliasDevice,
                                        targetUsage, target, target.AliasDevice);
                    // Combining with Invalid clears the valid state that the sign check tests
                    // next, which keeps the sign check from running after a bit size mismatch.
                    verificationResult &= VerificationResult.Invalid;
                }
                // The sign check runs only while the result is still CurrentValid, so a pair whose
                // bit size already differs gets one error and no second sign message. For example,
                // a 16 bit signed source linked to a 32 bit unsigned target reports only the bit
                // size.
                if (source.IsSigned != target.IsSigned && verificationResult.HasFlag(VerificationResult.CurrentValid))
                {
                    string signedTypeName = "signed";
                    string unsignedTypeName = "unsigned";
                    string message = string.Format("The I/O '{3}' of alias device '{4}.{5}' has the {6} data type '{7}', but it is connected to the {11} '{12}' I/O '{8}' of alias device '{9}.{10}' by variable '{0}' of {1} '{2}'",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
                        target.Name, target.AliasDevice.GroupNode.Caption, target.AliasDevice.Name,
                        target.IsSigned ? signedTypeName : unsignedTypeName, target.DataType,
                        source.Name, source.AliasDevice.GroupNode.Caption, source.AliasDevice.Name,
                        source.IsSigned ? signedTypeName : unsignedTypeName, source.DataType);

                    // Whether a sign mismatch is an error or only a warning depends on the target
                    // system. Only the error case gets the extra "not supported" phrase.
                    if (!IsAllowedMismatchingSign)
                    {
                        // The suffix is added only to errors, and both branches end the sentence
                        // with a period.
                        message = string.Format("{0}, {1}.", message, "which is not supported by the selected target system");
                        context.ReportError(message, source, source.AliasDevice, targetUsage, target, target.AliasDevice);
                        verificationResult &= VerificationResult.Invalid;
                    }
                    else
                    {
                        message = string.Format("{0}.", message);
                        context.ReportWarning(message, source, source.AliasDevice, targetUsage, target, target.AliasDevice);
                        // A warning leaves the result as it was, so a sign mismatch that is
                        // allowed never makes the pair invalid.
                        verificationResult &= VerificationResult.Valid;
                    }
                }
            }

            return verificationResult;        
        }
    }
}
