using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolves a <see cref="GlobalVariableGroupPortUsage"/> to the actually used <see cref="TwinSAFEGroupAliasPort"/>.
  /// </summary>
  internal sealed class GlobalVarGroupPortUsageObjectResolver : IVariableUsageObjectResolver
  {
    #region IVariableUsageObjectResolver Members

    public Type ResolvesVariableUsageType
    {
      get
      {
        return typeof(GlobalVariableGroupPortUsage);
      }
    }

    public void Resolve(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      // Get the global variable port usage.
      GlobalVariableGroupPortUsage gvPortUsage = usage as GlobalVariableGroupPortUsage;

      if (gvPortUsage == null)
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", ResolvesVariableUsageType.Name));

      // Dig deep and find the underlying port.
      IGroupPortUsageResolver portUsageResolver = new GroupPortUsageResolver(context.ProjectNode);

      // This is a cross-file lookup for global variables. It returns null when the port is
      // missing.
      TwinSAFEGroupAliasPort twinSAFEGroupAliasPort = portUsageResolver.Resolve(gvPortUsage);

      // If found, follow the function block parent map to the top, the safety application that contains the port and variable.
      SafetyApplication safetyApp = twinSAFEGroupAliasPort != null ? twinSAFEGroupAliasPort.SafetyApplication : null;

      ISafetyHierarchyNode fbNode = null;

      // If the application is found, get the file node of the respective "*.safetyAppl" file of the port.
      if (safetyApp != null)
      {
        // The node lookup works only when the active language is a SafetyDsl; otherwise the node
        // stays null.
        SafetyDsl asDsl = context.ProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;

        if (asDsl != null)
          fbNode = asDsl.GetSafetyFileNodeByModel(safetyApp);
      }

      // Save the port and containing file node in the context.
      context.AddResolvedObjectAndNode(gvPortUsage, twinSAFEGroupAliasPort, fbNode);
    }

    #endregion
  }
}
