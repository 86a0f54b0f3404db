/*
 * Stores, for a local group port usage, the TwinSAFE group alias port held by the usage together
 * with the context's variable container file node. No lookup through the project is made, in
 * contrast to the global variant. The pair is saved with AddResolvedObjectAndNode, so checks that
 * run later can read it back by usage.
 */
using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolves a <see cref="GroupPortUsage"/> to the actually used <see cref="TwinSAFEGroupAliasPort"/>.
  /// </summary>
  internal sealed class LocalVarGroupPortUsageObjectResolver : IVariableUsageObjectResolver
  {
    #region IVariableUsageObjectResolver Members

    public Type ResolvesVariableUsageType
    {
      get
      {
        return typeof(GroupPortUsage);
      }
    }

    public void Resolve(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      GroupPortUsage groupPortUsage = usage as GroupPortUsage;

      if (groupPortUsage == null)
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", ResolvesVariableUsageType.Name));

      TwinSAFEGroupAliasPort groupPort = groupPortUsage.TwinSAFEGroupAliasPort;

      // The context's container node is reused instead of being looked up from the port's safety
      // application.
      ISafetyHierarchyNode containingNode = context.VariableContainerFileNode;

      context.AddResolvedObjectAndNode(groupPortUsage, groupPort, containingNode);
    }

    #endregion
  }
}
