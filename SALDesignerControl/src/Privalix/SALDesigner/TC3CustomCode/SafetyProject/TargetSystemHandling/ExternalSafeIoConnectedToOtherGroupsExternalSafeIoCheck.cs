/*
 * Reports a variable that ties a regular I/O of a safety alias device to a regular I/O of a safety
 * alias device in a different group. Verify validates and casts both usages and resolves them
 * through the checker context. When every condition of a single guard holds, it reports one error
 * and returns a result combined with Invalid; in all other cases it returns Valid without
 * reporting.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class ExternalSafeIoConnectedToOtherGroupsExternalSafeIoCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because comparing group IDs with != and testing both IOs lists is
        /// symmetric, so exchanging the roles would not change the outcome.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }

        public Type VerifiesSourceVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }

        public Type VerifiesTargetVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }

        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage,
            IVariableConstraintCheckerContext context)
        {
            // Null arguments throw, and a usage that is not an IAliasDeviceIoUsage throws an
            // ArgumentException below.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
            var targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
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

            // Returned unchanged as Valid when resolution fails or any guard condition is false.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // Resolution, the non-null device checks and the SafetyAliasDevice tests come before
            // GroupNode is read. The group IDs must differ (say 3 and 7), and both I/Os must be in
            // their devices' regular IOs lists, so an I/O found only in InternalIOs never matches.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice &&
                resolvedSourceIo.AliasDevice.GroupNode.ID != resolvedTargetIo.AliasDevice.GroupNode.ID &&
                resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo) && resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo))
            {
                // The text adds that the other device sits in another group. Target details fill
                // placeholders 3 to 5 and source details fill 6 to 8.
                var errorText = string.Format(
                    "The I/O '{3}' of safety alias device '{4}.{5}' is directly connected to I/O '{6}' of safety alias device '{7}.{8}' in another TwinSAFE group by variable '{0}' of {1} '{2}'.",
                    context.VariableName,
                    context.VariableContainerTypeName,
                    context.VariableContainerName,
                    resolvedTargetIo.Name,
                    resolvedTargetIo.AliasDevice.GroupNode.Caption,
                    resolvedTargetIo.AliasDevice.Name,
                    resolvedSourceIo.Name,
                    resolvedSourceIo.AliasDevice.GroupNode.Caption,
                    resolvedSourceIo.AliasDevice.Name);

                // Reports once per call, with both usages, devices and I/Os in source-then-target
                // order.
                context.ReportError(errorText,
                    sourceAliasDeviceIoUsage, resolvedSourceIo.AliasDevice, resolvedSourceIo,
                    targetAliasDeviceIoUsage, resolvedTargetIo.AliasDevice, resolvedTargetIo);

                // Combines the stored result with Invalid through the & operator.
                storedVerificationResult &= VerificationResult.Invalid;
            }

            return storedVerificationResult;
        }
    }
}
