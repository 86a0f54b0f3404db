using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// This check makes sure that a Safety Alias Device is not used by a function block port of another TwinSAFE group
    /// </summary>
    sealed class FbPortConnectedToOtherGroupsExternalSafeIoCheck : IVariableUsagesConstraintCheck
    {
        #region IVariableUsagesConstraintCheck-Implementation

        /// <summary>
        /// Gets whether the check can be used with swapped source and target, i.e. the order of connection does not matter.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

        /// <summary>
        /// Gets the type of variable usage the check verifies as source requirement.
        /// </summary>
        public Type VerifiesSourceVariableUsageType { get { return typeof(IFbPortUsage); } }

        /// <summary>
        /// Gets the type of variable usage the check verifies as target requirement.
        /// </summary>
        public Type VerifiesTargetVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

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
            // Null arguments are rejected before the type lookups.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            // CASTS
            IFbPortUsage fbPortUsage = sourceUsage as IFbPortUsage ?? targetUsage as IFbPortUsage;
            // Either argument may hold either usage, because this check can be used with source
            // and target swapped.
            IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
            // The exception is thrown only when neither argument is a function block port usage.
            if (fbPortUsage == null) { throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesSourceVariableUsageType.Name)); }
            if (aliasDeviceIoUsage == null) { throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesTargetVariableUsageType.Name)); }

            // INITIALIZE RESULT
            VerificationResult result = VerificationResult.Valid;
            // These are out parameters filled by TryGetResolvedObjectsAndNodes;
            // resolvedOriginFbNode is not used.
            IAliasDeviceIO resolvedAliasDeviceIO;
            FunctionBlockPort resolvedFunctionBlockPort;
            ISafetyHierarchyNode resolvedOriginFbNode;
            ISafetyHierarchyNode resolvedFunctionBlockPortNode;


            // TRY GET RESOLVED OBJECTS
            if (context.TryGetResolvedObjectsAndNodes(aliasDeviceIoUsage, fbPortUsage, out resolvedAliasDeviceIO, out resolvedOriginFbNode, out resolvedFunctionBlockPort, out resolvedFunctionBlockPortNode)
                && resolvedAliasDeviceIO.AliasDevice != null
                && resolvedFunctionBlockPort != null
                && resolvedAliasDeviceIO.AliasDevice is SafetyAliasDevice
                && resolvedAliasDeviceIO.AliasDevice.IOs.Contains(resolvedAliasDeviceIO)
                && resolvedFunctionBlockPortNode != null)
            {
                // The port's group is the folder that holds its file node. When that cannot be
                // found, no error is reported, so only a confirmed group difference is flagged.
                SafetyFileNode fileNode = resolvedFunctionBlockPortNode as SafetyFileNode;
                SafetyFolderNode folderNode = fileNode != null ? fileNode.Parent as SafetyFolderNode : null;
                // Groups are compared by ID, not by caption, so two groups with the same caption
                // still count as different.
                if (folderNode != null && resolvedAliasDeviceIO.AliasDevice.GroupNode.ID != folderNode.ID)
                {
                    // The caption is used only for display and falls back to "(unknown)" when it
                    // is empty.
                    string groupName = !string.IsNullOrEmpty(folderNode.Caption) ? folderNode.Caption : "(unknown)";
                    string err = string.Format("A Safety Alias Device (in this case '{3}.{4}') is used in the other TwinSAFE group '{5}' at '{6}' by variable '{0}' of {1} '{2}'"
                        , context.VariableName
                        , context.VariableContainerTypeName
                        , context.VariableContainerName
                        , resolvedAliasDeviceIO.AliasDevice.GroupNode.Caption
                        , resolvedAliasDeviceIO.AliasDevice.Name
                        , groupName, resolvedFunctionBlockPort.LocalReferenceLinkPath);
                    // The suffix marks this as a limitation of the selected target system.
                    err = $"{err}, which is not supported by the selected target system.";
                    context.ReportError(err, aliasDeviceIoUsage, resolvedAliasDeviceIO, resolvedAliasDeviceIO.AliasDevice, fbPortUsage, resolvedFunctionBlockPort);
                    // &= keeps Invalid sticky.
                    result &= VerificationResult.Invalid;
                }
            }
            return result;
        }
        #endregion
    }
}
