namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    ///  This variable constraint check verifies that the port data type of a FB port
    ///   'matches' the port data of a group port it is connected to.
    ///   This means, that the FB port's port data size must equal the group port's port
    ///   data size and the FB port's port data having a user mode (signed / unsigned)
    ///   that is supported by the selected target system.
    /// </summary>
    internal sealed class GroupPortDataTypeMatchesFbPortDataTypeCheck : IVariableUsagesConstraintCheck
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
        /// Initializes a new instance of the <see cref="GroupPortDataTypeMatchesFbPortDataTypeCheck"/> class.
        /// </summary>
        /// <param name="isAllowedMismatchingSign">if set to <c>true</c> a potentially mismatching sign of the ports data type results in a warning.
        /// otherwise an error</param>
        public GroupPortDataTypeMatchesFbPortDataTypeCheck(bool isAllowedMismatchingSign)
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
                return true;
            }
        }

        /// <summary>
        ///   Gets the type of the variable usage that is the source in this constraint check.
        ///   The <see cref="Verify"/> method will verify the following cases:
        ///   <list type="bullet">
        ///     <item>
        ///       source variable usage is of the type indicated by this property and the target variable usage is of type <see cref="IGroupPortUsage"/>
        ///     </item>
        ///     <item>
        ///       source variable usage is of type <see cref="IGroupPortUsage"/> and the target variable usage is of the type indicated by this property
        ///     </item>
        ///   </list>
        /// </summary>
        /// <returns>
        /// a <see cref="Type"/> object that represents the type of the source variable usage
        /// </returns>
        public Type VerifiesSourceVariableUsageType
        {
            get
            {
                return typeof(IFbPortUsage);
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
        ///   This method will be called when the source variable usage is of the type indicated by the
        ///   <see cref="VerifiesSourceVariableUsageType"/> property or of type <see cref="IGroupPortUsage"/>
        ///   and the target variable usage <paramref name="targetUsage"/> is of type <see cref="VerifiesTargetVariableUsageType"/>
        ///   or of type <see cref="IGroupPortUsage"/>.
        ///   This is important, because source and target object may be swapped in some cases!
        /// </summary>
        /// <param name="sourceUsage">the source variable usage to verify <paramref name="targetUsage">against</paramref></param>
        /// <param name="targetUsage">the target variable usage <paramref name="sourceUsage"/></param>
        /// <param name="context">The context of this verification operation.</param>
        /// <returns>the result of verification operation</returns>
        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
        {
            // Null arguments are rejected before any cast so the caller gets the parameter name
            // rather than a later NullReferenceException.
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

            // Source and target may arrive in either order because
            // CanBeUsedWithSwappedSourceAndTarget is true, so each role is taken from whichever
            // argument has the matching type.
            IFbPortUsage fbPortUsage = (sourceUsage as IFbPortUsage) ?? (targetUsage as IFbPortUsage);
            IGroupPortUsage groupPortUsage = (sourceUsage as IGroupPortUsage) ?? (targetUsage as IGroupPortUsage);

            // Only reached when neither argument is an FB port usage; a pair of two FB port usages
            // passes this test but then fails the group port test below.
            if (fbPortUsage == null)
            {
                throw new ArgumentException("'" + "sourceUsage" + "' and " + "'" + "targetUsage" + "'", "Neither '" + "sourceUsage" + "' nor '" + "targetUsage" + "' is of type '" + VerifiesSourceVariableUsageType.Name + "'");
            }

            if (groupPortUsage == null)
            {
                throw new ArgumentException("'" + "sourceUsage" + "' and " + "'" + "targetUsage" + "'", "Neither '" + "sourceUsage" + "' nor '" + "targetUsage" + "' is of type '" + VerifiesTargetVariableUsageType.Name + "'");
            }

            // The result starts valid and is only ever narrowed with &=, so one reported error
            // keeps it invalid for the rest of the method.
            VerificationResult verificationResult = VerificationResult.Valid;
            FunctionBlockPort referencedFbPort = null;
            TwinSAFEGroupAliasPort referencedGroupPort = null;
            ISafetyHierarchyNode fbPortNodeContext = null;
            ISafetyHierarchyNode groupPortNodeContext = null;

            // Nothing is reported when the usages cannot be resolved or the FB port has no owning
            // function block; the messages below need FbBase.InstanceName.
            if (context.TryGetResolvedObjectsAndNodes(fbPortUsage, groupPortUsage, out referencedFbPort, out fbPortNodeContext, out referencedGroupPort, out groupPortNodeContext) && referencedFbPort.FbBase != null)
            {
                // The group port side is taken as Bool here, so its size and sign come from that
                // type and not from the referenced group port.
                TwinSAFEFBPortDataType groupPortDataType = TwinSAFEFBPortDataType.BOOL;
                int groupPortDataSize = groupPortDataType.GetBitSize();
                TwinSAFEFBPortDataType fbPortDataType = (TwinSAFEFBPortDataType)referencedFbPort.PortDataType;
                int fbPortDataSize = fbPortDataType.GetBitSize();

                // A size mismatch is always an error, whatever IsAllowedMismatchingSign says.
                if (fbPortDataSize != groupPortDataSize)
                {
                    // The group name shown in the message is the caption of the folder that holds
                    // the port's file; any missing link in that chain, or an empty caption, gives
                    // "(unknown)".
                    SafetyFileNode fileNodeOfFbPort = fbPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfFbPort = fileNodeOfFbPort != null ? fileNodeOfFbPort.Parent as SafetyFolderNode : null;
                    string functionBlockTgSecCfgName = tgSecCfgFolderNodeOfFbPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfFbPort.Caption) ? tgSecCfgFolderNodeOfFbPort.Caption : "(unknown)";
                    SafetyFileNode fileNodeOfGroupPort = groupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfGroupPort = fileNodeOfGroupPort != null ? fileNodeOfGroupPort.Parent as SafetyFolderNode : null;
                    string groupTgSecCfgName = tgSecCfgFolderNodeOfGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfGroupPort.Caption) ? tgSecCfgFolderNodeOfGroupPort.Caption : "(unknown)";
                    string groupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(referencedGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);

                    // The arguments are ordered by index, not by their place in the text: {3} to
                    // {6} describe the group port and {7} to {11} the FB port.
                    string message = String.Format("The group port '{4}' of TwinSAFE group '{3}' has the {5} bit data type '{6}', " +
                        "but it is connected to the {10} bit '{11}' port '{8}' of function block '{9}' " +
                        "in TwinSAFE group '{7}' by variable '{0}' of {1} '{2}'.", context.VariableName, context.VariableContainerTypeName,
                        context.VariableContainerName, groupTgSecCfgName, groupPortType, groupPortDataSize, groupPortDataType,
                        functionBlockTgSecCfgName, referencedFbPort.PortName, referencedFbPort.FbBase.InstanceName, fbPortDataSize , fbPortDataType);
                    context.ReportError(message, fbPortUsage, referencedFbPort, referencedFbPort.FbBase, groupPortUsage, referencedGroupPort);
                    verificationResult &= VerificationResult.Invalid;
                }

                // Sign is compared after size, and HasFlag(CurrentValid) below skips it once the
                // size check has failed, so one link never gets two reports.
                bool isGroupPortSigned = groupPortDataType.IsSigned();
                bool isFunctionBlockPortSigned = fbPortDataType.IsSigned();
                if (isFunctionBlockPortSigned != isGroupPortSigned && verificationResult.HasFlag(VerificationResult.CurrentValid))
                {
                    SafetyFileNode fileNodeOfFbPort = fbPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfFbPort = fileNodeOfFbPort != null ? fileNodeOfFbPort.Parent as SafetyFolderNode : null;
                    string functionBlockTgSecCfgName = tgSecCfgFolderNodeOfFbPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfFbPort.Caption) ? tgSecCfgFolderNodeOfFbPort.Caption : "(unknown)";
                    SafetyFileNode fileNodeOfGroupPort = groupPortNodeContext as SafetyFileNode;
                    SafetyFolderNode tgSecCfgFolderNodeOfGroupPort = fileNodeOfGroupPort != null ? fileNodeOfGroupPort.Parent as SafetyFolderNode : null;
                    string groupTgSecCfgName = tgSecCfgFolderNodeOfGroupPort != null && !string.IsNullOrEmpty(tgSecCfgFolderNodeOfGroupPort.Caption) ? tgSecCfgFolderNodeOfGroupPort.Caption : "(unknown)";
                    string groupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(referencedGroupPort.Type, System.Globalization.CultureInfo.CurrentUICulture);
                    string signedString = "signed";
                    string unsignedString = "unsigned";

                    string message = String.Format("The group port '{4}' of TwinSAFE group '{3}' has the {5} data type '{6}', " +
                        "but it is connected to the {10} '{11}' port '{8}' of function block '{9}' " +
                        "in TwinSAFE group '{7}' by variable '{0}' of {1} '{2}'", context.VariableName, context.VariableContainerTypeName,
                        context.VariableContainerName, groupTgSecCfgName, groupPortType, isGroupPortSigned ? signedString : unsignedString, groupPortDataType,
                        functionBlockTgSecCfgName, referencedFbPort.PortName, referencedFbPort.FbBase.InstanceName, isFunctionBlockPortSigned ? signedString : unsignedString, fbPortDataType);

                    // Without the target system's permission a sign mismatch is an error and makes
                    // the result invalid.
                    if (!this.IsAllowedMismatchingSign)
                    {
                        message = String.Format("{0}, {1}.", message, "which is not supported by the selected target system");
                        context.ReportError(message, fbPortUsage, referencedFbPort, referencedFbPort.FbBase, groupPortUsage, referencedGroupPort);
                        verificationResult &= VerificationResult.Invalid;
                    }
                    else
                    {
                        // With permission only a warning is reported; &= Valid leaves the result
                        // unchanged.
                        message = String.Format("{0}.", message);
                        context.ReportWarning(message, fbPortUsage, referencedFbPort, referencedFbPort.FbBase, groupPortUsage, referencedGroupPort);
                        verificationResult &= VerificationResult.Valid;
                    }
                }
            }

            return verificationResult;
        }
    }
}
