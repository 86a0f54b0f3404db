/*
 * Flags alias device I/O usages whose direction conflicts with how the variable uses them: an
 * output combined with an assignment, or an input combined with a usage. It reads the I/O object
 * that a resolver stored earlier in the shared context through AddResolvedObjectAndNode, so
 * resolution must run before this check. When nothing was stored, it returns Valid and leaves the
 * reporting to the resolvability check. Each conflict is reported through the context with the
 * usage, I/O and device attached, and turns the result to Invalid.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Introduces a <see cref="IVariableUsageConstraintCheck"/> that checks the direction of the alias device I/O variable usage.
  /// </summary>
  internal sealed class AliasDeviceIoDirectionCheck : IVariableUsageConstraintCheck
  {
    #region IVariableUsageConstraintCheck Members

    /// <summary>
    /// Tells the checker which usage type this check accepts; Verify throws for any usage not
    /// implementing it.
    /// </summary>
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

      // A false result means no I/O was resolved for this usage, so the whole check is skipped and
      // Valid is returned.
      if (context.TryGetResolvedObjectAndNode<IAliasDeviceIO>(ioUsage, out ioObject, out safetyHierarchyNode))
      {
        // Resolve the I/O's owning alias device.
        AliasDevice aliasDevice = ioObject.AliasDevice ?? context.ProjectNode.AliasDeviceDirectory.GetAliasDevice(ioUsage.SdsId);

        // Error reporting.

        // Direction checking: Report an error, if an assignment is made at an output.
        if (ioObject.Direction == IoDirection.Out && ioUsage.IsAssignment)
        {
          string message = string.Format("Variable '{0}' of {1} '{2}' is assigned by the output '{3}' of alias device '{4}.{5}'.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, ioObject.Name, aliasDevice.GroupNode.Caption, aliasDevice.Name);

          // The I/O object and alias device are attached to the error along with the usage as
          // related objects.
          context.ReportError(message, ioUsage, ioObject, aliasDevice);

          rc = VerificationResult.Invalid;
        }

          // Direction checking: Report an error, if an usage is made at an input.
        else if (ioObject.Direction == IoDirection.In && ioUsage.IsUsage)
        {
          // The format indexes 0 to 5 take the same argument order as the output message, only
          // placed differently in the text.
          string message = string.Format("The input '{3}' of alias device '{4}.{5}' is assigned by variable '{0}' of {1} '{2}'.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, ioObject.Name, aliasDevice.GroupNode.Caption, aliasDevice.Name);

          context.ReportError(message, ioUsage, ioObject, aliasDevice);

          rc = VerificationResult.Invalid;
        }

        else if (!ioUsage.IsUsage && !ioUsage.IsAssignment)
          throw new Exception("Usage is neither an usage nor an assignment");
      }      

      // Out with IsUsage, or In with IsAssignment, passes all branches and stays Valid; a usage
      // with neither flag set throws instead, unless an earlier branch already matched.
      return rc;
    }

    #endregion
  }
}
