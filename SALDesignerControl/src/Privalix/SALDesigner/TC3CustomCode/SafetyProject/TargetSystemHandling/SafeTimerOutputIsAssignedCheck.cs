/*
 * Reports an error when a usage marked IsUsage refers to an alias device output that is flagged as
 * a safe timer. Like the direction check, it depends on the I/O object stored earlier in the
 * context by the alias device resolver, and does nothing when none was stored. Only the
 * combination of output direction, IsUsage and IsSafeTimer gives an Invalid result; inputs,
 * assignments and non-timer outputs pass.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Introduces a <see cref="IVariableUsageConstraintCheck"/> that checks, that safe timer outputs are not used.
  /// </summary>
  internal sealed class SafeTimerOutputIsAssignedCheck : IVariableUsageConstraintCheck
  {
    #region IVariableUsageConstraintCheck Members

    public Type VerifiesVariableUsageType
    {
      get
      {
        return typeof(IAliasDeviceIoUsage);
      }
    }

    public VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      IAliasDeviceIoUsage ioUsage = usage as IAliasDeviceIoUsage;

      if (ioUsage == null)
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", VerifiesVariableUsageType.Name));

      VerificationResult rc = VerificationResult.Valid;

      // Read the resolution result.
      IAliasDeviceIO ioObject = null;
      ISafetyHierarchyNode safetyHierarchyNode = null;

      // Without a stored I/O the result stays Valid; unresolved I/Os are reported by the
      // resolvability check instead.
      if (context.TryGetResolvedObjectAndNode<IAliasDeviceIO>(ioUsage, out ioObject, out safetyHierarchyNode))
      {
        // Resolve the I/O's owning alias device.
        AliasDevice aliasDevice = ioObject.AliasDevice ?? context.ProjectNode.AliasDeviceDirectory.GetAliasDevice(ioUsage.SdsId);

        // Error reporting.

        // Direction checking: Report an error, if the output of a safety timer is used.
        if (ioObject.Direction == IoDirection.Out && ioUsage.IsUsage && ioObject.IsSafeTimer)
        {
          string message = string.Format("The timer output '{3}' of alias device '{4}.{5}' is assigned by the variable '{0}' of {1} '{2}.'", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, ioObject.Name, aliasDevice.GroupNode.Caption, aliasDevice.Name);

          // The I/O and device are attached to the error along with the usage, as in the direction
          // check.
          context.ReportError(message, ioUsage, ioObject, aliasDevice);

          rc = VerificationResult.Invalid;
        }
      }

      return rc;
    }

    #endregion
  }
}
