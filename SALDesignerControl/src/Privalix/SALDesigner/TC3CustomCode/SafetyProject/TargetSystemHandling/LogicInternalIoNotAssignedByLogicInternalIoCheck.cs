/*
 * Reports a variable that connects an internal I/O of a safety alias device, as source, to an
 * internal I/O of a safety alias device, as target. After the argument checks and resolution
 * through the context, both I/Os must belong to safety devices that can have internal I/Os and
 * must be listed in those devices' InternalIOs. A match is reported with the variable's name and
 * container and both devices' group captions and names, and Invalid is combined into the result.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal sealed class LogicInternalIoNotAssignedByLogicInternalIoCheck : IVariableUsagesConstraintCheck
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

      // A usage of another type gives null here, which the following checks reject with an
      // ArgumentException.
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
      // If the context cannot resolve the usages, the method returns Valid without reporting.
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // The conditions are the same for both sides, and each InternalIOs null test precedes its
        // Contains. The I/O's own SafetyType is not consulted, so a standard internal I/O matches
        // as well as a safe one.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          sourceIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          targetIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice &&
          sourceIO.AliasDevice.CanHaveInternalIOs && targetIO.AliasDevice.CanHaveInternalIOs &&
          sourceIO.AliasDevice.InternalIOs != null && targetIO.AliasDevice.InternalIOs != null &&
          sourceIO.AliasDevice.InternalIOs.Contains(sourceIO) &&
          targetIO.AliasDevice.InternalIOs.Contains(targetIO))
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

          // The array order is source usage, device and I/O, then target usage, device and I/O.
          context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

          result &= VerificationResult.Invalid;
        }
      }

      return result;
    }
  }
}
