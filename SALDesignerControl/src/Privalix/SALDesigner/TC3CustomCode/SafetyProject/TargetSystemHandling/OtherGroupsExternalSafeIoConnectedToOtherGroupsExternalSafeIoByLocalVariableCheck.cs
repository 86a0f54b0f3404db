/*
 * Reports a variable that joins two regular I/Os of safety alias devices when neither device
 * belongs to the group that owns the variable's container. That group is identified by the ID of
 * the parent node of context.VariableContainerFileNode. Verify validates and casts both usages to
 * AliasDeviceIoUsage and resolves them through the context. When one combined guard holds, it
 * reports one error and returns a result combined with Invalid; otherwise it returns Valid.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class OtherGroupsExternalSafeIoConnectedToOtherGroupsExternalSafeIoByLocalVariableCheck :
        IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because each side faces the same tests, so exchanging the roles gives the
        /// same outcome.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }

        public Type VerifiesSourceVariableUsageType
        {
            get { return typeof(AliasDeviceIoUsage); }
        }

        public Type VerifiesTargetVariableUsageType
        {
            get { return typeof(AliasDeviceIoUsage); }
        }

        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage,
            IVariableConstraintCheckerContext context)
        {
            // Null arguments throw before any cast or lookup happens.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var sourceAliasDeviceIoUsage = sourceUsage as AliasDeviceIoUsage;
            var targetAliasDeviceIoUsage = targetUsage as AliasDeviceIoUsage;
            // A usage that is not an AliasDeviceIoUsage throws an ArgumentException rather than
            // returning a result.
            if (sourceAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("sourceUsage",
                    string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
            }
            if (targetAliasDeviceIoUsage == null)
            {
                throw new ArgumentException("targetUsage",
                    string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
            }

            // Valid is returned unchanged if any guard condition fails.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // The guard runs in order: resolution, non-null SafetyAliasDevice devices, both group
            // IDs different from the container's parent ID, then both I/Os in their regular IOs
            // lists. With the container under group 5, devices in groups 2 and 2 or in groups 2
            // and 7 both match, but any device in group 5 does not.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice &&
                resolvedSourceIo.AliasDevice.GroupNode.ID != context.VariableContainerFileNode.Parent.ID &&
                resolvedTargetIo.AliasDevice.GroupNode.ID != context.VariableContainerFileNode.Parent.ID &&
                resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo) && resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo))
            {
                // Target details fill placeholders 3 to 5 and source details fill 6 to 8, after
                // the variable and container in 0 to 2.
                var errorText = string.Format(
                    "The I/O '{3}' of safety alias device '{4}.{5}' is directly connected to I/O '{6}' of safety alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
                    context.VariableName,
                    context.VariableContainerTypeName,
                    context.VariableContainerName,
                    resolvedTargetIo.Name,
                    resolvedTargetIo.AliasDevice.GroupNode.Caption,
                    resolvedTargetIo.AliasDevice.Name,
                    resolvedSourceIo.Name,
                    resolvedSourceIo.AliasDevice.GroupNode.Caption,
                    resolvedSourceIo.AliasDevice.Name);

                // Reports a single error carrying both usages, devices and I/Os in
                // source-then-target order.
                context.ReportError(errorText,
                    sourceAliasDeviceIoUsage, resolvedSourceIo.AliasDevice, resolvedSourceIo,
                    targetAliasDeviceIoUsage, resolvedTargetIo.AliasDevice, resolvedTargetIo);

                // Folds Invalid into the stored result with the & operator.
                storedVerificationResult &= VerificationResult.Invalid;
            }

            return storedVerificationResult;
        }
    }
}
