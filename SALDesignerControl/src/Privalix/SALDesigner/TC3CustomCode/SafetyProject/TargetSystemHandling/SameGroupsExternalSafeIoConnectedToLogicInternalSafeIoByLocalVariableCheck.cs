/*
 * Reports a variable that links an I/O of a safety alias device in the variable's own group to a
 * safe internal I/O of a safety alias device outside that group, in either direction. Verify
 * checks and casts both usages to the concrete AliasDeviceIoUsage class and resolves them through
 * the context. It then computes two flags per side, "same" and "logic safe internal", and reports
 * when one side is same and the other logic safe internal. Pairs that are both same are not
 * reported here; the check at the end of the document covers them.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal sealed class SameGroupsExternalSafeIoConnectedToLogicInternalSafeIoByLocalVariableCheck : IVariableUsagesConstraintCheck
  {
    public bool CanBeUsedWithSwappedSourceAndTarget
    {
      get
      {
        return false;
      }
    }

    public Type VerifiesSourceVariableUsageType
    {
      get
      {
        // A concrete class is required rather than the IAliasDeviceIoUsage interface, so a usage
        // that implements only the interface fails the cast below.
        return typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage);
      }
    }

    public Type VerifiesTargetVariableUsageType
    {
      get
      {
        return typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage);
      }
    }

    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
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

      // Null from these casts is turned into an ArgumentException by the checks that follow.
      FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage sourceAliasDeviceIOUsage = sourceUsage as FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage;
      FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage targetAliasDeviceIOUsage = targetUsage as FenteFen.SALDesigner.SafetyApplicationLanguage.AliasDeviceIoUsage;

      if (sourceAliasDeviceIOUsage == null)
      {
        throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
      }

      if (targetAliasDeviceIOUsage == null)
      {
        throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
      }

      VerificationResult result = VerificationResult.Valid;

      AliasDeviceHandling.IAliasDeviceIO sourceIO, targetIO;
      ISafetyHierarchyNode sourceNode, targetNode;
      // If resolution fails, no flags are computed and Valid is returned.
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // Both devices must be safety alias devices. GroupNode and the I/O lists are only read
        // inside this block.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          sourceIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          targetIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice)
        {
          // Same means the device's GroupNode.ID equals the ID of the parent of the variable
          // container's file node, and the I/O is listed in the device's IOs rather than
          // InternalIOs.
          bool isSourceSame = sourceIO.AliasDevice.GroupNode.ID == context.VariableContainerFileNode.Parent.ID && sourceIO.AliasDevice.IOs.Contains(sourceIO);
          // The "logic internal" flag requires that the I/O is not "same", that its SafetyType
          // shares at least one bit with SafetyAny, and that it is listed in InternalIOs.
          // InternalIOs is tested for null before Contains, so a device without internal I/Os just
          // yields false.
          bool isSourceLogicSafeInternal = (!isSourceSame) && (sourceIO.SafetyType & AliasDeviceHandling.IoSafetyType.SafetyAny) != 0 && sourceIO.AliasDevice.CanHaveInternalIOs && sourceIO.AliasDevice.InternalIOs != null && sourceIO.AliasDevice.InternalIOs.Contains(sourceIO);
          // The target flags are computed like the source ones. Because logic safe internal
          // requires not same, at most one of the two flags is true for each side.
          bool isTargetSame = targetIO.AliasDevice.GroupNode.ID == context.VariableContainerFileNode.Parent.ID && targetIO.AliasDevice.IOs.Contains(targetIO);
          bool isTargetLogicSafeInternal = (!isTargetSame) && (targetIO.SafetyType & AliasDeviceHandling.IoSafetyType.SafetyAny) != 0 && targetIO.AliasDevice.CanHaveInternalIOs && targetIO.AliasDevice.InternalIOs != null && targetIO.AliasDevice.InternalIOs.Contains(targetIO);
          // Example: the source device's group ID matches the container's parent ID and the source
          // is in IOs, so isSourceSame is true. The target's device is in another group, shares a
          // SafetyAny bit and lists the target in InternalIOs, so isTargetLogicSafeInternal is
          // true and the pair is reported. With the roles reversed, the second operand matches
          // instead.
          if ((isSourceSame && isTargetLogicSafeInternal) || (isTargetSame && isSourceLogicSafeInternal))
          {
            // Placeholders 3 to 5 describe the target and 6 to 8 the source, so the target I/O is
            // named first.
            string errorMessage = string.Format("The I/O '{3}' of safety alias device '{4}.{5}' is directly connected to I/O '{6}' of safety alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
              context.VariableName,
              context.VariableContainerTypeName,
              context.VariableContainerName,
              targetIO.Name,
              targetIO.AliasDevice.GroupNode.Caption,
              targetIO.AliasDevice.Name,
              sourceIO.Name,
              sourceIO.AliasDevice.GroupNode.Caption,
              sourceIO.AliasDevice.Name);

            // Array order is source usage, device and I/O, then target usage, device and I/O.
            context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

            // Only reached when a pair was reported.
            result &= VerificationResult.Invalid;
          }
        }
      }

      return result;
    }
  }
}
