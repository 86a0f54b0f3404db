/*
 * Reports a variable that joins two regular I/Os of safety alias devices when exactly one of the
 * two devices belongs to the group owning the variable's container. That group is the parent node
 * of context.VariableContainerFileNode. Verify validates and casts both usages to
 * AliasDeviceIoUsage, resolves them and compares the three group IDs. If they match the rule and
 * both I/Os are in their IOs lists, it reports one error and returns a result combined with
 * Invalid; otherwise it returns Valid.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    internal sealed class OtherGroupsExternalSafeIoConnectedToSameGroupsExternalSafeIoByLocalVariableCheck :
        IVariableUsagesConstraintCheck
    {
        /// <summary>
        /// Returns false because the exclusive group test and the two IOs tests treat source and
        /// target alike.
        /// </summary>
        public bool CanBeUsedWithSwappedSourceAndTarget
        {
            get { return false; }
        }

        /// <summary>
        /// Both sides require the concrete AliasDeviceIoUsage, the same type Verify casts to.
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
            // Null arguments throw before any cast or lookup.
            if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
            if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            var sourceAliasDeviceIoUsage = sourceUsage as AliasDeviceIoUsage;
            var targetAliasDeviceIoUsage = targetUsage as AliasDeviceIoUsage;
            // A usage of the wrong type throws an ArgumentException instead of yielding a result.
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

            // Stays Valid unless both the group test and the IOs test below succeed.
            var storedVerificationResult = VerificationResult.Valid;
            IAliasDeviceIO resolvedSourceIo;
            IAliasDeviceIO resolvedTargetIo;
            ISafetyHierarchyNode resolvedSourceNode;
            ISafetyHierarchyNode resolvedTargetNode;
            // Resolution and the device checks must pass before the devices' GroupNode values are
            // read.
            if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceIo, out resolvedSourceNode, out resolvedTargetIo, out resolvedTargetNode) &&
                resolvedSourceIo.AliasDevice != null && resolvedTargetIo.AliasDevice != null &&
                resolvedSourceIo.AliasDevice is SafetyAliasDevice && resolvedTargetIo.AliasDevice is SafetyAliasDevice)
            {
                // Reads the three group IDs once so they can be compared below.
                uint idOfSourceIoGroup = resolvedSourceIo.AliasDevice.GroupNode.ID;
                uint idOfTargetIoGroup = resolvedTargetIo.AliasDevice.GroupNode.ID;
                uint idOfConnectingLogicGroup = context.VariableContainerFileNode.Parent.ID;
                // Because && binds tighter than ||, this is an exclusive test: exactly one device
                // is in the logic group. With the logic group 3, source 3 and target 7 match,
                // while 3 and 3, or 4 and 7, do not.
                if (idOfSourceIoGroup == idOfConnectingLogicGroup && idOfTargetIoGroup != idOfConnectingLogicGroup ||
                    idOfSourceIoGroup != idOfConnectingLogicGroup && idOfTargetIoGroup == idOfConnectingLogicGroup)
                {
                    // Only regular I/Os count, so an I/O found only in InternalIOs never produces
                    // a report here.
                    if (resolvedSourceIo.AliasDevice.IOs.Contains(resolvedSourceIo) && resolvedTargetIo.AliasDevice.IOs.Contains(resolvedTargetIo))
                    {
                        // Placeholders 0 to 2 give the variable and its container, 3 to 5 the
                        // target side and 6 to 8 the source side.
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

                        // Combines the stored result with Invalid using the & operator.
                        storedVerificationResult &= VerificationResult.Invalid;
                    }
                }
            }

            return storedVerificationResult;
        }
    }
}
