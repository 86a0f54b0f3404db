/*
 * Flags a variable that links a regular I/O of one safety alias device to an internal I/O of a
 * safety alias device, in either direction. Verify checks and casts both usages, then asks the
 * checker context to resolve them to their I/O objects. It classifies each resolved I/O by which
 * list of its alias device holds it. On a regular-to-internal pairing it reports one error through
 * the context and returns a result combined with Invalid; otherwise it returns Valid.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class ExternalSafeIoConnectedToLogicInternalIoCheck : IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because the pair test in Verify already covers both orientations: source
        /// regular with target internal, and the reverse.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }

        public Type VerifiesSourceVariableUsageType
        {
            get { return typeof(IAliasDeviceIoUsage); }
        }

        /// <summary>
        /// The target is declared as the concrete AliasDeviceIoUsage, while Verify casts both
        /// usages to the IAliasDeviceIoUsage interface.
        /// </summary>
        public Type VerifiesTargetVariableUsageType
        {
            get { return typeof(AliasDeviceIoUsage); }
        }

        public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage,
            IVariableConstraintCheckerContext context)
        {
            // Null arguments throw before any cast or context lookup happens.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
            var targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
            // A usage of the wrong type throws instead of yielding Valid, so only matching usage
            // types may be routed here.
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

            // Stays Valid unless the error branch runs. A failed resolution, or a device that is
            // not a SafetyAliasDevice, returns Valid without reporting anything.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // The && chain short-circuits. The resolved I/Os are touched only after
            // TryGetResolvedObjectsAndNodes succeeds, and AliasDevice is null-checked before the
            // type tests and later member access.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice)
            {
                // An I/O found in IOs counts as regular. The internal test runs only when it is
                // not regular, the device supports internal I/Os and InternalIOs is non-null, so
                // an I/O in neither list is classed as neither.
                bool isSourceIoInIos = resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo);
                bool isSourceIoInInternalIos = !isSourceIoInIos && resolvedSourceIo.AliasDevice.CanHaveInternalIOs &&
                                               resolvedSourceIo.AliasDevice.InternalIOs != null &&
                                               resolvedSourceIo.AliasDevice.InternalIOs.Contains(resolvedSourceIo);
                bool isTargetIoInIos = resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo);
                bool isTargetIoInInternalIos = !isTargetIoInIos && resolvedTargetIo.AliasDevice.CanHaveInternalIOs &&
                                               resolvedTargetIo.AliasDevice.InternalIOs != null &&
                                               resolvedTargetIo.AliasDevice.InternalIOs.Contains(resolvedTargetIo);
                // Only the mixed pairing triggers. For example, a source in IOs with a target in
                // InternalIOs gives true && true, which is an error. Two regular or two internal
                // I/Os give false here.
                bool areIosConnectedOnlyByVariable = (isSourceIoInIos && isTargetIoInInternalIos) ||
                                                     (isTargetIoInIos && isSourceIoInInternalIos);
                if (areIosConnectedOnlyByVariable)
                {
                    // Placeholders 0 to 2 name the variable and its container. Placeholders 3 to 5
                    // describe the target I/O, its group caption and its device, and 6 to 8
                    // describe the source.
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

                    // Passes both usages with their resolved devices and I/Os in
                    // source-then-target order, the reverse of their order in the message text.
                    context.ReportError(errorText,
                        sourceAliasDeviceIoUsage, resolvedSourceIo.AliasDevice, resolvedSourceIo,
                        targetAliasDeviceIoUsage, resolvedTargetIo.AliasDevice, resolvedTargetIo);

                    // Combines the stored result with Invalid through the & operator of
                    // VerificationResult rather than overwriting it.
                    storedVerificationResult &= VerificationResult.Invalid;
                }
            }

            return storedVerificationResult;
        }
    }
}
