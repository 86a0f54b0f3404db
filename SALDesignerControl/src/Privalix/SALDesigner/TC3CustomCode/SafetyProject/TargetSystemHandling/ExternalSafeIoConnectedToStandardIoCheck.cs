/*
 * Flags a variable that directly links an I/O of a safety alias device, as source, to an I/O of a
 * non-safety alias device, as target. Verify rejects null or wrongly typed usages, asks the
 * context to resolve both usages to I/O objects, and then tests the device kinds and each I/O's
 * membership in its device's IOs list. A match is passed to context.ReportError and Invalid is
 * combined into the result. The two type properties name the usage type that Verify accepts.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal sealed class ExternalSafeIoConnectedToStandardIoCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// Returns false because the test below requires the safety device on the source side only, so
    /// source and target roles are not interchangeable.
    /// </summary>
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
        return typeof(IAliasDeviceIoUsage);
      }
    }

    public Type VerifiesTargetVariableUsageType
    {
      get
      {
        return typeof(IAliasDeviceIoUsage);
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

      // The as cast yields null for a usage of any other type, and the next checks turn that into
      // an ArgumentException naming the expected type.
      IAliasDeviceIoUsage sourceAliasDeviceIOUsage = sourceUsage as IAliasDeviceIoUsage;
      IAliasDeviceIoUsage targetAliasDeviceIOUsage = targetUsage as IAliasDeviceIoUsage;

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
      // If the context cannot resolve the usages, nothing is reported and Valid is returned.
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // AliasDevice is null-checked first so the IOs accesses later in the chain never run on a
        // null device. Both I/Os must be listed in their own device's IOs, not merely refer to the
        // device.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          sourceIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          !(targetIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice) &&
          sourceIO.AliasDevice.IOs.Contains(sourceIO) &&
          targetIO.AliasDevice.IOs.Contains(targetIO))
        {
          // Placeholders 0 to 2 name the variable and its container, 3 to 5 the target and 6 to 8
          // the source, so the message names the target I/O first.
          string errorMessage = string.Format("The I/O '{3}' of standard alias device '{4}.{5}' is directly connected to I/O '{6}' of safety alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
            context.VariableName,
            context.VariableContainerTypeName,
            context.VariableContainerName,
            targetIO.Name,
            targetIO.AliasDevice.GroupNode.Caption,
            targetIO.AliasDevice.Name,
            sourceIO.Name,
            sourceIO.AliasDevice.GroupNode.Caption,
            sourceIO.AliasDevice.Name);

          // The related objects are passed in a fixed order: source usage, device and I/O, then
          // the same three for the target.
          context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

          result &= VerificationResult.Invalid;
        }
      }

      return result;
    }
  }
}
