namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// Reports every resolved direct link between two group ports as an error; the ports' types and
    /// sizes are not looked at.
    /// </summary>
    internal sealed class GroupPortConnectedToGroupPortCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        ///   Gets a value indicating whether this instance can be used with swapped source and target variable usage context;
        ///   this means that this instance can be a source and a target variable usage.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///   Gets the type of variable usage that is the source in this constraint check.
        ///   The <see cref="Verify"/> method will be called if the variable usage that is tested as the source
        ///   is of the type indicated by this property.
        /// </summary>
        /// <returns>
        /// a <see cref="Type"/> object that represents the type of the source variable usage
        /// </returns>
        public Type VerifiesSourceVariableUsageType
        {
            get
            {
                return typeof(IGroupPortUsage);
            }
        }

        /// <summary>
        /// Gets the type of variable usage that is the 'target' variable usage in this constraint validation.
        /// This property is of interest if the verification method needs to know which one of the variable usages is the source and which one is the target.
        /// </summary>
        /// <returns>
        /// a <see cref="Type"/> object that represents the type of the variable usage that is verified as the target variable usage
        /// </returns>
        public Type VerifiesTargetVariableUsageType
        {
            get
            {
                return typeof(IGroupPortUsage);
            }
        }

        /// <summary>
        ///   Verifies the specified variable usages constraint.
        ///   This method will be called if the source variable usage is of the type indicated by
        ///   the <see cref="VerifiesSourceVariableUsageType"/>
        ///   and the target variable usage <paramref name="targetUsage"/> is of type <see cref="VerifiesTargetVariableUsageType"/>.
        /// </summary>
        /// <param name="sourceUsage">the source variable usage to verify <paramref name="targetUsage">against</paramref></param>
        /// <param name="targetUsage">the target variable usage <paramref name="sourceUsage"/></param>
        /// <param name="context">The context of this verification operation.</param>
        /// <returns>the result of verification operation</returns>
        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
        {
            // Null arguments are rejected first so the caller sees the parameter name.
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

            // Swapping is not supported, so both arguments must be group port usages in their
            // given roles.
            IGroupPortUsage sourceGroupPortUsage = sourceUsage as IGroupPortUsage;
            IGroupPortUsage targetGroupPortUsage = targetUsage as IGroupPortUsage;

            if (sourceGroupPortUsage == null)
            {
                throw new ArgumentException("'" + "sourceUsage" + "'", "'" + "sourceUsage" + "' is not of type '" + VerifiesSourceVariableUsageType.Name + "'");
            }

            if (targetGroupPortUsage == null)
            {
                throw new ArgumentException("'" + "targetUsage" + "'", "'" + "targetUsage" + "' is not of type '" + VerifiesTargetVariableUsageType.Name + "'");
            }

            VerificationResult verificationResult = VerificationResult.Valid;
            TwinSAFEGroupAliasPort firstGroupPort = null;
            TwinSAFEGroupAliasPort secondGroupPort = null;
            ISafetyHierarchyNode firstGroupPortNodeContext = null;
            ISafetyHierarchyNode secondGroupPortNodeContext = null;

            // Usages that cannot be resolved produce no report and leave the result valid.
            if (context.TryGetResolvedObjectsAndNodes(sourceGroupPortUsage, targetGroupPortUsage, out firstGroupPort, out firstGroupPortNodeContext, out secondGroupPort, out secondGroupPortNodeContext))
            {
                // Each group name is the caption of the folder holding that port's file, or
                // "(unknown)" when a node is missing or the caption is empty.
                SafetyFileNode fileNodeOfFirstGroupPort = firstGroupPortNodeContext as SafetyFileNode;
                SafetyFolderNode tgSecCfgFolderNodeOfFirstGroupPort = fileNodeOfFirstGroupPort != null ? fileNodeOfFirstGroupPort.Parent as SafetyFolderNode : null;
                string firstGroupTgSecCfgName = tgSecCfgFolderNodeOfFirstGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfFirstGroupPort.Caption) ? tgSecCfgFolderNodeOfFirstGroupPort.Caption : "(unknown)";
                SafetyFileNode fileNodeOfSecondGroupPort = secondGroupPortNodeContext as SafetyFileNode;
                SafetyFolderNode tgSecCfgFolderNodeOfSecondGroupPort = fileNodeOfSecondGroupPort != null ? fileNodeOfSecondGroupPort.Parent as SafetyFolderNode : null;
                string secondGroupTgSecCfgName = tgSecCfgFolderNodeOfSecondGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfSecondGroupPort.Caption) ? tgSecCfgFolderNodeOfSecondGroupPort.Caption : "(unknown)";
                string firstGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(firstGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                string secondGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(secondGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);

                // The target's group and port ({3}, {4}) are named before the source's ({5}, {6}).
                string message = String.Format("The group port '{4}' of TwinSAFE group '{3}' is connected to group port '{6}' " +
                    "in TwinSAFE group '{5}' by variable '{0}' of {1} '{2}'.", context.VariableName, context.VariableContainerTypeName,
                    context.VariableContainerName, secondGroupTgSecCfgName, secondGroupPortType, firstGroupTgSecCfgName, firstGroupPortType);
                context.ReportError(message, sourceUsage, firstGroupPort, targetUsage, secondGroupPort);
                verificationResult &= VerificationResult.Invalid;
            }

            return verificationResult;
        }
    }
}
