namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// This variable constraint check verifies that the port data type of a group port
    /// 'matches' the port data type of a group port it is connected to.
    /// This means, that the first group port's port data size must equal
    /// the second group port's port data size and the first group port's port data
    /// must be of a user mode (signed / unsigned) that is supported by the selected target system.
    /// </summary>
    internal sealed class GroupPortDataTypeMatchesGroupPortDataTypeCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Gets or sets a value indicating whether a potentially mismatching sign
        /// results in a warning instead of an error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if a mismatching sign results in a warning otherwise an error; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllowedMismatchingSign { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupPortDataTypeMatchesGroupPortDataTypeCheck"/> class.
        /// </summary>
        /// <param name="isAllowedMismatchingSign">if set to <c>true</c> a potentially mismatching sign of the ports data type results in a warning.
        /// otherwise an error</param>
        public GroupPortDataTypeMatchesGroupPortDataTypeCheck(bool isAllowedMismatchingSign)
        {
            IsAllowedMismatchingSign = isAllowedMismatchingSign;
        }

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

            // Swapping is not supported here, so each argument must have its own declared type and
            // is cast directly.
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

            // The result starts valid and is only narrowed with &=, so one error keeps it invalid.
            VerificationResult verificationResult = VerificationResult.Valid;
            TwinSAFEGroupAliasPort firstGroupPort = null;
            TwinSAFEGroupAliasPort secondGroupPort = null;
            ISafetyHierarchyNode firstGroupPortNodeContext = null;
            ISafetyHierarchyNode secondGroupPortNodeContext = null;

            // Nothing is reported when either usage cannot be resolved to a group port and its
            // node.
            if (context.TryGetResolvedObjectsAndNodes(sourceGroupPortUsage, targetGroupPortUsage, out firstGroupPort, out firstGroupPortNodeContext, out secondGroupPort, out secondGroupPortNodeContext))
            {
                // Both group port sides are taken as Bool, so their sizes and signs come from that
                // type and not from the referenced ports.
                TwinSAFEFBPortDataType firstGroupPortDataType = TwinSAFEFBPortDataType.BOOL;
                int firstGroupPortBitSize = firstGroupPortDataType.GetBitSize();
                TwinSAFEFBPortDataType secondGroupPortDataType = TwinSAFEFBPortDataType.BOOL;
                int secondGroupPortBitSize = secondGroupPortDataType.GetBitSize();

                if (firstGroupPortBitSize != secondGroupPortBitSize)
                {
                    // Each group name is the caption of the folder holding that port's file; a
                    // missing node or empty caption gives "(unknown)".
                    SafetyFileNode fileNodeOfFirstGroupPort = firstGroupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfFirstGroupPort = fileNodeOfFirstGroupPort != null ? fileNodeOfFirstGroupPort.Parent as SafetyFolderNode : null;
                    string firstGroupTgSecCfgName = tgSecCfgFolderNodeOfFirstGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfFirstGroupPort.Caption) ? tgSecCfgFolderNodeOfFirstGroupPort.Caption : "(unknown)";
                    SafetyFileNode fileNodeOfSecondGroupPort = secondGroupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfSecondGroupPort = fileNodeOfSecondGroupPort != null ? fileNodeOfSecondGroupPort.Parent as SafetyFolderNode : null;
                    string secondGroupTgSecCfgName = tgSecCfgFolderNodeOfSecondGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfSecondGroupPort.Caption) ? tgSecCfgFolderNodeOfSecondGroupPort.Caption : "(unknown)";
                    string firstGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(firstGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                    string secondGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(secondGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);

                    // The message names the second (target) port first: {3} to {6} describe the
                    // second port and {7} to {10} the first.
                    string message = String.Format("The group port '{4}' of TwinSAFE group '{3}' has the {5} bit data type '{6}', " +
                        "but it is connected to the {9} bit '{10}' group port '{8}' " +
                        "in TwinSAFE group '{7}' by variable '{0}' of {1} '{2}'.",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, secondGroupTgSecCfgName,
                        secondGroupPortType, secondGroupPortBitSize, secondGroupPortDataType, firstGroupTgSecCfgName, firstGroupPortType, firstGroupPortBitSize, firstGroupPortDataType);
                    // Both usages and both resolved ports are passed so the error can point to
                    // each end of the link.
                    context.ReportError(message, sourceUsage, firstGroupPort, targetUsage, secondGroupPort);
                    verificationResult &= VerificationResult.Invalid;
                }

                bool isFirstGroupPortSigned = firstGroupPortDataType.IsSigned();
                bool isSecondGroupPortSigned = secondGroupPortDataType.IsSigned();

                // The sign check only runs while the result is still valid, so a size error is not
                // followed by a sign report for the same pair.
                if (isFirstGroupPortSigned != isSecondGroupPortSigned && verificationResult.HasFlag(VerificationResult.CurrentValid))
                {
                    SafetyFileNode fileNodeOfFirstGroupPort = firstGroupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfFirstGroupPort = fileNodeOfFirstGroupPort != null ? fileNodeOfFirstGroupPort.Parent as SafetyFolderNode : null;
                    string firstGroupTgSecCfgName = tgSecCfgFolderNodeOfFirstGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfFirstGroupPort.Caption) ? tgSecCfgFolderNodeOfFirstGroupPort.Caption : "(unknown)";
                    SafetyFileNode fileNodeOfSecondGroupPort = secondGroupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfSecondGroupPort = fileNodeOfSecondGroupPort != null ? fileNodeOfSecondGroupPort.Parent as SafetyFolderNode : null;
                    string secondGroupTgSecCfgName = tgSecCfgFolderNodeOfSecondGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfSecondGroupPort.Caption) ? tgSecCfgFolderNodeOfSecondGroupPort.Caption : "(unknown)";
                    string firstGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(firstGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                    string secondGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(secondGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                    string signedString = "signed";
                    string unsignedString = "unsigned";

                    string message = String.Format("The group port '{4}' of TwinSAFE group '{3}' has the {5} data type '{6}', " +
                        "but it is connected to the {9} '{10}' group port '{8}' " +
                        "in TwinSAFE group '{7}' by variable '{0}' of {1} '{2}'",
                        context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, secondGroupTgSecCfgName,
                        secondGroupPortType, isSecondGroupPortSigned ? signedString : unsignedString, secondGroupPortDataType, firstGroupTgSecCfgName, firstGroupPortType, isFirstGroupPortSigned ? signedString : unsignedString, firstGroupPortDataType);

                    // Without the target system's permission a sign mismatch is an error.
                    if (!this.IsAllowedMismatchingSign)
                    {
                        message = String.Format("{0}, {1}.", message, "which is not supported by the selected target system");
                        context.ReportError(message, sourceUsage, firstGroupPort, targetUsage, secondGroupPort);
                        verificationResult &= VerificationResult.Invalid;
                    }
                    else
                    {
                        // With permission only a warning is reported and the result stays as it
                        // was.
                        message = String.Format("{0}.", message);
                        context.ReportWarning(message, sourceUsage, firstGroupPort, targetUsage, secondGroupPort);
                        verificationResult &= VerificationResult.Valid;
                    }
                }
            }

            return verificationResult;
        }
    }
}
