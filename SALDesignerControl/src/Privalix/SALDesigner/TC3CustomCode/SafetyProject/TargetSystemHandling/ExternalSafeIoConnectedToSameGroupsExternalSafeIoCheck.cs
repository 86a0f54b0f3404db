/*
 * Reports a variable that ties together two regular I/Os of safety alias devices belonging to the
 * same group. Verify validates and casts both usages and resolves them through the checker
 * context. When one combined guard holds, it reports a single error and returns a result combined
 * with Invalid; otherwise it returns Valid without reporting. Apart from the == group comparison
 * and the message wording, the flow matches the other-groups variant.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class ExternalSafeIoConnectedToSameGroupsExternalSafeIoCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because an == comparison of group IDs plus both IOs tests gives the same
        /// answer with the roles exchanged.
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

            // Remains Valid whenever resolution fails or any part of the guard is false.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // The devices are null-checked and type-tested before GroupNode is read. Equal group
            // IDs are required, say both 4. The same device may appear on both sides, since
            // nothing here requires distinct devices or I/Os.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice &&
                resolvedSourceIo.AliasDevice.GroupNode.ID == resolvedTargetIo.AliasDevice.GroupNode.ID &&
                resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo) && resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo))
            {
                // The text states that both devices share a group. Target details fill
                // placeholders 3 to 5 and source details fill 6 to 8.
                var errorText = string.Format(
                    "The I/O '{3}' of safety alias device '{4}.{5}' is directly connected to I/O '{6}' of safety alias device '{7}.{8}' in the same TwinSAFE group by variable '{0}' of {1} '{2}'.",
                    context.VariableName,
                    context.VariableContainerTypeName,
                    context.VariableContainerName,
                    resolvedTargetIo.Name,
                    resolvedTargetIo.AliasDevice.GroupNode.Caption,
                    resolvedTargetIo.AliasDevice.Name,
                    resolvedSourceIo.Name,
                    resolvedSourceIo.AliasDevice.GroupNode.Caption,
                    resolvedSourceIo.AliasDevice.Name);

                // A single report is made with both usages, devices and I/Os, source first.
                context.ReportError(errorText,
                    sourceAliasDeviceIoUsage, resolvedSourceIo.AliasDevice, resolvedSourceIo,
                    targetAliasDeviceIoUsage, resolvedTargetIo.AliasDevice, resolvedTargetIo);

                // Combines the stored result with Invalid via the & operator instead of assigning
                // it.
                storedVerificationResult &= VerificationResult.Invalid;
            }

            return storedVerificationResult;
        }
    }
}
