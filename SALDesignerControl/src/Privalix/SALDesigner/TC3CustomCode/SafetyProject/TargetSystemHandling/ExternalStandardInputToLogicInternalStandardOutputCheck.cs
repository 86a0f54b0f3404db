/*
 * Reports a variable that links an I/O of a non-safety alias device, as source, to an internal
 * standard I/O, as target. Verify checks and casts both usages and resolves them through the
 * context. It then requires the target to be listed in its device's InternalIOs with no SafetyAny
 * bit set in its SafetyType. The constructor flag decides whether a target that is a channel error
 * acknowledge I/O is exempt. Every other match is reported and Invalid is combined into the
 * result.
 */
using System;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Reports an error when an I/O of a non-safety device is linked to an internal I/O whose
  /// SafetyType has no SafetyAny bits. An exception can be made for a channel error acknowledge
  /// output.
  /// </summary>
  internal sealed class ExternalStandardInputToLogicInternalStandardOutputCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// Set once in the constructor and read by every Verify call. True exempts targets whose
    /// IsChannelsErrorAck is set.
    /// </summary>
    public bool IsAllowedAtChannelsErrorAckOutput { get; private set; }

    public ExternalStandardInputToLogicInternalStandardOutputCheck(bool isAllowedAtChannelsErrorAckOutput)
    {
      IsAllowedAtChannelsErrorAckOutput = isAllowedAtChannelsErrorAckOutput;
    }

    /// <summary>
    /// Returns false because the device kind is tested on the source while internal membership and
    /// SafetyType are tested on the target.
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

      // A usage of another type gives null here, which the checks below report as an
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
      // A failed resolution skips every test, so Valid is returned with no error.
      if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIOUsage, targetAliasDeviceIOUsage, out sourceIO, out sourceNode, out targetIO, out targetNode))
      {
        // (SafetyType & SafetyAny) == 0 selects a standard target I/O. An I/O with any bit in
        // SafetyAny is excluded.
        if (sourceIO.AliasDevice != null && targetIO.AliasDevice != null &&
          !(sourceIO.AliasDevice is AliasDeviceHandling.SafetyAliasDevice) &&
          (targetIO.SafetyType & AliasDeviceHandling.IoSafetyType.SafetyAny) == 0 &&
          targetIO.AliasDevice.CanHaveInternalIOs && targetIO.AliasDevice.InternalIOs != null &&
          targetIO.AliasDevice.InternalIOs.Contains(targetIO))
        {
          // Example: with the flag false every matching target is reported. With the flag true, a
          // target with IsChannelsErrorAck true is skipped, while one with it false is still
          // reported.
          if (!(targetIO.IsChannelsErrorAck && IsAllowedAtChannelsErrorAckOutput))
          {
            // Placeholders 3 to 5 describe the target and 6 to 8 the source, so the target I/O is
            // named first.
            string errorMessage = string.Format("The I/O '{3}' of alias device '{4}.{5}' is directly connected to I/O '{6}' of standard alias device '{7}.{8}' by variable '{0}' of {1} '{2}'.",
              context.VariableName,
              context.VariableContainerTypeName,
              context.VariableContainerName,
              targetIO.Name,
              targetIO.AliasDevice.GroupNode.Caption,
              targetIO.AliasDevice.Name,
              sourceIO.Name,
              sourceIO.AliasDevice.GroupNode.Caption,
              sourceIO.AliasDevice.Name);

            // The objects go in a fixed order: source usage, device and I/O, then target usage,
            // device and I/O.
            context.ReportError(errorMessage, new object[] { sourceAliasDeviceIOUsage, sourceIO.AliasDevice, sourceIO, targetAliasDeviceIOUsage, targetIO.AliasDevice, targetIO });

            // Reached only after ReportError. Skipped or non-matching pairs leave the result at
            // Valid.
            result &= VerificationResult.Invalid;
          }
        }
      }

      return result;
    }
  }
}
