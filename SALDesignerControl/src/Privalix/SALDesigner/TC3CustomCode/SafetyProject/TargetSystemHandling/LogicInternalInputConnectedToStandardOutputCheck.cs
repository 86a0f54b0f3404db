/*
 * Reports a variable whose source is an internal I/O of an alias device and whose target is an I/O
 * of a non-safety alias device. Verify checks and casts both usages and resolves them through the
 * context. It reports a match with the variable's name and container plus both devices' group
 * captions and names. Nothing is reported when resolution fails.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal sealed class LogicInternalInputConnectedToStandardOutputCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// Returns false because only the target's device kind and only the source's internal
    /// membership are tested.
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

      // A failed cast leaves null, and the checks below turn that into an ArgumentException.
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
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // The source device's kind is not tested, only that the source I/O is listed in its
        // device's InternalIOs. CanHaveInternalIOs and the null test run before Contains, so a
        // device without internal I/Os ends the chain as false.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          !(targetIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice) &&
          sourceIO.AliasDevice.CanHaveInternalIOs && sourceIO.AliasDevice.InternalIOs != null &&
          sourceIO.AliasDevice.InternalIOs.Contains(sourceIO))
        {
          // Placeholders 3 to 5 describe the target and 6 to 8 the source, so the target is named
          // first.
          string errorMessage = string.Format("The I/O '{3}' of standard alias device '{4}.{5}' is directly connected to I/O '{6}' of alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
            context.VariableName,
            context.VariableContainerTypeName,
            context.VariableContainerName,
            targetIO.Name,
            targetIO.AliasDevice.GroupNode.Caption,
            targetIO.AliasDevice.Name,
            sourceIO.Name,
            sourceIO.AliasDevice.GroupNode.Caption,
            sourceIO.AliasDevice.Name);

          // Source usage, device and I/O come first in the array, then the same three for the
          // target.
          context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

          // Reached only after ReportError. A non-matching pair leaves the result at Valid.
          result &= VerificationResult.Invalid;
        }
      }

      return result;
    }
  }
}
