/*
 * Reports a variable that connects two I/Os of safety alias devices when both devices lie in the
 * group whose ID is the ID of the parent of the variable container's file node. Verify checks and
 * casts both usages to the concrete AliasDeviceIoUsage class and asks the context to resolve them.
 * It then compares both group IDs with that parent ID and requires each I/O to be listed in its
 * device's IOs. This is the case that the same-group-to-internal check earlier in the document
 * leaves out.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal sealed class SameGroupsExternalSafeIoConnectedToSameGroupsExternalSafeIoByLocalVariableCheck : IVariableUsagesConstraintCheck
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
        // Only the concrete class is accepted, so a usage that merely implements
        // IAliasDeviceIoUsage fails the cast below and raises an ArgumentException.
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

      // Null from these casts is rejected by the two checks that follow.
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
      // When the usages cannot be resolved, no condition is tested and Valid is returned.
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // The null tests come first so GroupNode and IOs are never read from a null device. Both
        // group IDs are compared with the same parent ID, so both devices must be in the variable
        // container's own group.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          sourceIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          targetIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          sourceIO.AliasDevice.GroupNode.ID == context.VariableContainerFileNode.Parent.ID &&
          targetIO.AliasDevice.GroupNode.ID == context.VariableContainerFileNode.Parent.ID &&
          sourceIO.AliasDevice.IOs.Contains(sourceIO) &&
          targetIO.AliasDevice.IOs.Contains(targetIO))
        {
          // Placeholders 0 to 2 describe the variable, 3 to 5 the target and 6 to 8 the source.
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

          // The array order is source usage, device and I/O, then target usage, device and I/O.
          context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

          // A pair that does not match leaves the result at Valid.
          result &= VerificationResult.Invalid;
        }
      }

      return result;
    }
  }
}
