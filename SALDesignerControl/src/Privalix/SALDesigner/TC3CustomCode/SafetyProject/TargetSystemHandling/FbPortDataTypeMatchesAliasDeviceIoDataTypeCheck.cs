using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// This check makes sure that the data type of a function block port matches the data type of the connected alias device I/O
    /// </summary>
    sealed class FbPortDataTypeMatchesAliasDeviceIoDataTypeCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// When true, a sign mismatch is downgraded from an error to a warning; a bit-size mismatch
        /// is always an error.
        /// </summary>
        public bool IsAllowedMismatchingSign { get; private set; }

        /// <summary>
        /// The flag is set per target system when the check is constructed and cannot be changed
        /// afterwards.
        /// </summary>
        public FbPortDataTypeMatchesAliasDeviceIoDataTypeCheck(bool isAllowedMismatchingSign)
        {
            IsAllowedMismatchingSign = isAllowedMismatchingSign;
        }
        #region IVariableUsagesConstraintCheck-Implementation

        /// <summary>
        /// Gets whether the check can be used with swapped source and target, i.e. the order of connection does not matter.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

        /// <summary>
        /// Gets the type of variable usage the check verifies as source requirement.
        /// </summary>
        public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

        /// <summary>
        /// Gets the type of variable usage the check verifies as target requirement.
        /// </summary>
        public Type VerifiesTargetVariableUsageType { get { return typeof(IFbPortUsage); } }

        /// <summary>
        /// Verifies whether the specified source and target variable usages fulfill the target system rules.
        /// If both usages are valid, <see cref="VerificationResult.Valid"/> is returned.
        /// If either of both usages is invalid, <see cref="VerificationResult.Invalid"/> is returned.
        /// </summary>
        /// <param name="sourceUsage">The one end of a variable connection.</param>
        /// <param name="targetUsage">The other end of a variable connection.</param>
        /// <param name="context">The context of this check which provides additional information retrieval and error reporting functionality.</param>
        /// <returns>
        /// If both <paramref name="sourceUsage"/> and <paramref name="targetUsage"/> are valid, then <see cref="VerificationResult.Valid"/> is returned.
        /// If either <paramref name="sourceUsage"/> or <paramref name="targetUsage"/> is invalid, then <see cref="VerificationResult.Invalid"/> is returned.
        /// </returns>
        /// <exception cref="T:ArgumentNullException"><paramref name="sourceUsage"/> is <see langword="null" />.</exception>
        /// <exception cref="T:ArgumentNullException"><paramref name="targetUsage"/> is <see langword="null" />.</exception>
        /// <exception cref="T:ArgumentNullException"><paramref name="context"/> is <see langword="null" />.</exception>
        /// <exception cref="T:ArgumentException"><paramref name="sourceUsage"/> is not of type <see cref="System.Type"/> specified by <see cref="VerifiesSourceVariableUsageType"/>.</exception>
        /// <exception cref="T:ArgumentException"><paramref name="targetUsage"/> is not of type <see cref="System.Type"/> specified by <see cref="VerifiesTargetVariableUsageType"/>.</exception>
        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
        {
            // Null arguments are rejected first, so each exception names the parameter that was
            // null.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            // CASTS
            IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
            // Since the ends may be swapped, each usage is taken from whichever argument has the
            // matching type, in either order.
            IFbPortUsage fbPortUsage = sourceUsage as IFbPortUsage ?? targetUsage as IFbPortUsage;
            // An exception is thrown only when neither argument has the required type.
            if (aliasDeviceIoUsage == null) { throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesSourceVariableUsageType.Name)); }
            if (fbPortUsage == null) { throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesTargetVariableUsageType.Name)); }

            // INITIALIZE RESULT
            VerificationResult result = VerificationResult.Valid;
            // These are out parameters from the context lookup; resolvedFbNode is filled but not
            // read here.
            IAliasDeviceIO resolvedAliasDeviceIO;
            FunctionBlockPort resolvedFunctionBlockPort;
            ISafetyHierarchyNode resolvedFbNode;
            ISafetyHierarchyNode resolvedFunctionBlockPortNode;


            // TRY GET RESOLVED OBJECTS
            if (context.TryGetResolvedObjectsAndNodes(aliasDeviceIoUsage, fbPortUsage, out resolvedAliasDeviceIO, out resolvedFbNode, out resolvedFunctionBlockPort, out resolvedFunctionBlockPortNode)
                    && resolvedAliasDeviceIO.AliasDevice != null
                    && resolvedFunctionBlockPort != null
                    && resolvedFunctionBlockPort.FbBase != null)
            {
                // The TwinSAFE group name comes from the folder that holds the port's file node.
                // If there is no such folder, or its caption is empty, "(unknown)" is used, and
                // that value only affects the message text.
                SafetyFileNode fileNode = resolvedFunctionBlockPortNode as SafetyFileNode;
                SafetyFolderNode folderNode = fileNode != null ? fileNode.Parent as SafetyFolderNode : null;
                string groupName = folderNode != null && !string.IsNullOrEmpty(folderNode.Caption) ? folderNode.Caption : "(unknown)";
                // CHECK DATA TYPE
                TwinSAFEFBPortDataType fbPortDataType = (TwinSAFEFBPortDataType)resolvedFunctionBlockPort.PortDataType;
                // The bit size of the port type must equal the I/O's BitSize. For example, a 16
                // bit port wired to an 8 bit I/O is reported.
                int fbDataTypeSize = fbPortDataType.GetBitSize();
                if (fbDataTypeSize != resolvedAliasDeviceIO.BitSize)
                {
                    // In the format string, {6} and {7} describe the port and {11} and {12}
                    // describe the I/O.
                    string err = string.Format("The port '{4}' of function block '{5}' of TwinSAFE group '{3}' has the {6} bit data type '{7}', but it is connected to the {11} bit '{12}' I/O '{8}' of alias device '{9}.{10}' by variable '{0}' of {1} '{2}'"
                        , context.VariableName
                        , context.VariableContainerTypeName
                        , context.VariableContainerName
                        , groupName
                        , resolvedFunctionBlockPort.PortName
                        , resolvedFunctionBlockPort.FbBase.InstanceName
                        , fbDataTypeSize
                        , fbPortDataType
                        , resolvedAliasDeviceIO.Name
                        , resolvedAliasDeviceIO.AliasDevice.GroupNode.Caption
                        , resolvedAliasDeviceIO.AliasDevice.Name
                        , resolvedAliasDeviceIO.BitSize
                        , resolvedAliasDeviceIO.DataType);
                    // The usage, the I/O and its device are passed, along with the port usage, the
                    // port and its function block, so the error can be shown on each of them.
                    context.ReportError(err, aliasDeviceIoUsage, resolvedAliasDeviceIO, resolvedAliasDeviceIO.AliasDevice, fbPortUsage, resolvedFunctionBlockPort, resolvedFunctionBlockPort.FbBase);
                    result &= VerificationResult.Invalid;
                }

                // CHECK SIGN
                bool isSigned = fbPortDataType.IsSigned();
                // Signedness is only compared when the size check passed, so a connection with a
                // size mismatch gets one message, not two.
                if (isSigned != resolvedAliasDeviceIO.IsSigned && result.HasFlag(VerificationResult.CurrentValid))
                {
                    const string signed = "signed";
                    const string unsigned = "unsigned";
                    string msg = string.Format("The port '{4}' of function block '{5}' of TwinSAFE group '{3}' has the {6} data type '{7}', but it is connected to the {11} '{12}' I/O '{8}' of alias device '{9}.{10}' by variable '{0}' of {1} '{2}'"
                        , context.VariableName
                        , context.VariableContainerTypeName
                        , context.VariableContainerName
                        , groupName
                        , resolvedFunctionBlockPort.PortName
                        , resolvedFunctionBlockPort.FbBase.InstanceName
                        , isSigned ? signed : unsigned
                        , fbPortDataType
                        , resolvedAliasDeviceIO.Name
                        , resolvedAliasDeviceIO.AliasDevice.GroupNode.Caption
                        , resolvedAliasDeviceIO.AliasDevice.Name
                        , resolvedAliasDeviceIO.IsSigned ? signed : unsigned
                        , resolvedAliasDeviceIO.DataType);


                    // Whether a sign mismatch is allowed depends on the target system, which is
                    // why this error text adds that suffix.
                    if (!IsAllowedMismatchingSign)
                    {
                        msg = $"{msg}, which is not supported by the selected target system.";
                        context.ReportError(msg, aliasDeviceIoUsage, resolvedAliasDeviceIO, resolvedAliasDeviceIO.AliasDevice, fbPortUsage, resolvedFunctionBlockPort, resolvedFunctionBlockPort.FbBase);
                        result &= VerificationResult.Invalid;
                    }
                    else
                    {
                        // When the mismatch is allowed, a warning is reported and combining with
                        // Valid leaves the result unchanged.
                        msg = $"{msg}.";
                        context.ReportWarning(msg, aliasDeviceIoUsage, resolvedAliasDeviceIO, resolvedAliasDeviceIO.AliasDevice, fbPortUsage, resolvedFunctionBlockPort, resolvedFunctionBlockPort.FbBase);
                        result &= VerificationResult.Valid;
                    }
                }
            }
            // Valid is returned when resolution fails or the port has no FbBase; no type
            // comparison is made in that case.
            return result;
        }
        #endregion
    }
}
