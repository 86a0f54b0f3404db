using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Introduces a <see cref="IVariableUsageConstraintCheck"/> that checks the domain resolution of alias device I/O variable usages.
  /// </summary>
  internal sealed class AliasDeviceIoCanBeResolvedCheck : IVariableUsageConstraintCheck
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

      // Read the previously resolved alias device I/O.
      IAliasDeviceIO ioObject = null;
      ISafetyHierarchyNode safetyHierarchyNode = null;

      // The return value is ignored. A usage that was never resolved leaves ioObject null and is
      // handled below.
      context.TryGetResolvedObjectAndNode<IAliasDeviceIO>(ioUsage, out ioObject, out safetyHierarchyNode);

      // Resolve the I/O's owning alias device.
      AliasDevice aliasDevice = ioObject != null ? ioObject.AliasDevice : context.ProjectNode.AliasDeviceDirectory.GetAliasDevice(ioUsage.SdsId);

      // Error reporting.

      // Deep resolution reporting: Report an error, if the device does not exist.
      if (aliasDevice == null)
      {
        string message = string.Format("Variable '{0}' of {1} '{2}' is connected to an alias device, which does not exist anymore.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);

        context.ReportError(message, ioUsage);

        rc = VerificationResult.Invalid;
      }

        // Deep resolution reporting: Report an error, if the device's I/O does not exist.
      else if (ioObject == null)
      {
        string message = string.Format("Variabe '{0}' of {1} '{2}' is connected to an I/O of alias device {3}, which has changed or does not exist anymore.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName, aliasDevice.Name);

        context.ReportError(message, ioUsage);

        rc = VerificationResult.Invalid;
      }

      return rc;
    }

    #endregion
  }
}
