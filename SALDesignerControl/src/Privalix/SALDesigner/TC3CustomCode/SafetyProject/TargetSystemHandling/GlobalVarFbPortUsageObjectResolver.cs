using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolver that resolves a <see cref="GlobalVariableFbPortUsage"/> to the actually used <see cref="FunctionBlockPort"/>.
  /// </summary>
  internal sealed class GlobalVarFbPortUsageObjectResolver : IVariableUsageObjectResolver
  {
    #region IVariableUsageObjectResolver Members
    
    public Type ResolvesVariableUsageType
    {
      get
      {
        return typeof(GlobalVariableFbPortUsage);
      }
    }

    public void Resolve(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      // Get the global variable port.
      GlobalVariableFbPortUsage gvPortUsage = usage as GlobalVariableFbPortUsage;

      if (gvPortUsage == null)
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", ResolvesVariableUsageType.Name));

      // Dig deep and find the underlying port.
      IFbPortUsageResolver portUsageResolver = new FbPortUsageResolver(context.ProjectNode);

      // A global usage only refers to the port indirectly, so it must be looked up across the
      // project. The result is null when it cannot be found.
      FunctionBlockPort fbPort = portUsageResolver.Resolve(gvPortUsage);

      // If found, follow the function block parent map to the top, the safety application that contains the port and variable.
      SafetyApplication safetyApp = fbPort != null ? fbPort.SafetyApplication : null;

      // The node stays null when the port, its application or the DSL is missing. A null port is
      // still recorded.
      ISafetyHierarchyNode fbNode = null;

      // If the application is found get the file node of the respective safety file of the port.
      if (safetyApp != null)
      {
        // The node is looked up only when the application language is a SafetyDsl. Otherwise it
        // stays null even though the port was found.
        SafetyDsl asDsl = context.ProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;

        if (asDsl != null)
          fbNode = asDsl.GetSafetyFileNodeByModel(safetyApp);
      }

      // Save port and containing file node in the context.
      context.AddResolvedObjectAndNode(gvPortUsage, fbPort, fbNode);
    }

    #endregion
  }
}
