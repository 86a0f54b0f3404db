using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Abstract base class of resolvers that resolve alias device I/O variable usages into <see cref="IAliasDeviceIO"/> objects and their owning alias devices/nodes.
  /// </summary>
  internal abstract class AliasDeviceIoUsageObjectResolver : IVariableUsageObjectResolver
  {
    #region IVariableUsageObjectResolver Members

    /// <summary>
    /// The subclasses set this to the concrete usage type that Resolve accepts.
    /// </summary>
    public abstract Type ResolvesVariableUsageType { get; }

    /// <summary>
    /// Resolves an alias device I/O variable usage.
    /// </summary>
    /// <param name="usage">alias device I/O variable usage to resolve.</param>
    /// <param name="context">A context for cross-references and resolving results.</param>
    public void Resolve(IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      IAliasDeviceIoUsage ioUsage = usage as IAliasDeviceIoUsage;

      // Each subclass accepts only its own usage type, so a local usage passed to the global
      // resolver throws even though both implement IAliasDeviceIoUsage.
      if (ioUsage == null || !ResolvesVariableUsageType.IsAssignableFrom(ioUsage.GetType()))
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", ResolvesVariableUsageType.Name));

      // Report the alias device usage.
      context.ReportAliasDeviceIoUsage(ioUsage.SdsId, ioUsage.ChannelId, ioUsage.IsAssignment, ioUsage.FunctionId, ioUsage.VariableUsages.Variable);

      // Resolve the alias device I/O e.g. resolve the I/O object and its owning alias device.
      IAliasDeviceIoUsageResolver resolver = new AliasDeviceIoUsageResolver(context.ProjectNode);
      // The result may be null when the device or its I/O no longer exists. That null is still
      // stored, and the later checks rely on it.
      var aliasDeviceIO = resolver.Resolve<IAliasDeviceIO>(ioUsage) as IAliasDeviceIO;
      ISafetyHierarchyNode variableContainerFileNode = null;
      // The node stays null unless both the I/O and its owning device resolve.
      if (aliasDeviceIO != null && aliasDeviceIO.AliasDevice != null)
        variableContainerFileNode = aliasDeviceIO.AliasDevice.SafetyFileNode;

      // Save the I/O resolving result.
      context.AddResolvedObjectAndNode(ioUsage, aliasDeviceIO, variableContainerFileNode);      
    }

    #endregion
  }
}
