/*
 * Flags a variable that links a regular I/O of a safety alias device outside the variable's own
 * group to an internal I/O that carries a safety flag, in either direction. The variable's group
 * is the ID of the parent node of context.VariableContainerFileNode. Verify validates and casts
 * both usages to AliasDeviceIoUsage, resolves them through the context and classifies each I/O. On
 * a mixed pairing it reports one error and returns a result combined with Invalid; otherwise it
 * returns Valid.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class OtherGroupsExternalSafeIoConnectedToLogicInternalSafeIoByLocalVariableCheck :
        IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because the pair test in Verify checks both orientations itself.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }

        /// <summary>
        /// Both sides require the concrete AliasDeviceIoUsage, matching the casts performed in
        /// Verify.
        /// </summary>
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
            // Null arguments throw before anything is cast or resolved.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var sourceAliasDeviceIoUsage = sourceUsage as AliasDeviceIoUsage;
            var targetAliasDeviceIoUsage = targetUsage as AliasDeviceIoUsage;
            // A usage that is not an AliasDeviceIoUsage throws rather than returning a result.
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

            // Stays Valid when resolution fails, a device is missing or not a SafetyAliasDevice,
            // or no mixed pairing is found.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // Short-circuiting ensures AliasDevice is dereferenced only after resolution succeeds
            // and its null and type checks pass.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice)
            {
                // Regular here needs two things: the device's group ID differs from the
                // container's parent node ID, and the I/O is in IOs. For example, if the device
                // and the container's parent are both in group 5, this is false even for an I/O
                // listed in IOs, so the internal test then runs for it.
                bool isSourceIoInIos = resolvedSourceIo.AliasDevice.GroupNode.ID != context.VariableContainerFileNode.Parent.ID &&
                                       resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo);
                // Only internal I/Os whose SafetyType shares a flag with SafetyAny qualify.
                // Anything with none of these flags yields false. The
                // capability and null checks avoid dereferencing a missing InternalIOs.
                bool isSourceIoInInternalIos = !isSourceIoInIos && (resolvedSourceIo.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown && resolvedSourceIo.AliasDevice.CanHaveInternalIOs &&
                                               resolvedSourceIo.AliasDevice.InternalIOs != null &&
                                               resolvedSourceIo.AliasDevice.InternalIOs.Contains(resolvedSourceIo);
                // Classifies the target the same way against the same parent node ID.
                bool isTargetIoInIos = resolvedTargetIo.AliasDevice.GroupNode.ID != context.VariableContainerFileNode.Parent.ID &&
                                       resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo);
                // The target must also carry at least one safety flag. The internal test runs

                // only when the target was not already classified as regular.
                bool isTargetIoInInternalIos = !isTargetIoInIos && (resolvedTargetIo.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown && resolvedTargetIo.AliasDevice.CanHaveInternalIOs &&
                                               resolvedTargetIo.AliasDevice.InternalIOs != null &&
                                               resolvedTargetIo.AliasDevice.InternalIOs.Contains(resolvedTargetIo);
                // Example: a source in the IOs of a device in group 2, the variable under group 5,
                // and a target internal I/O whose SafetyType shares a flag with SafetyAny give
                // true && true, which is an error. Two regular or two internal I/Os yield false.
                bool areIosConnectedOnlyByVariable = (isSourceIoInIos && isTargetIoInInternalIos) ||
                                                     (isTargetIoInIos && isSourceIoInInternalIos);
                if (areIosConnectedOnlyByVariable)
                {
                    // Placeholders 0 to 2 give the variable and its container, 3 to 5 the target
                    // I/O, its group caption and its device, and 6 to 8 the source.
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

                    // Reports once, passing both usages with their resolved devices and I/Os,
                    // source first.
                    context.ReportError(errorText,
                        sourceAliasDeviceIoUsage, resolvedSourceIo.AliasDevice, resolvedSourceIo,
                        targetAliasDeviceIoUsage, resolvedTargetIo.AliasDevice, resolvedTargetIo);

                    // Combines the stored result with Invalid through the & operator.
                    storedVerificationResult &= VerificationResult.Invalid;
                }
            }

            return storedVerificationResult;
        }
    }
}
