/*
 * Records, for a local function block port usage, the port it points to, with the context's own
 * variable container file node as its location. Unlike the global variant, no resolver search is
 * made: the port comes straight from the usage and the node from the context, and both are stored
 * for later checks to read back.
 */
using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolver that resolves an <see cref="FbPortUsage"/> to the actually used <see cref="FunctionBlockPort"/>.
  /// </summary>
  internal sealed class LocalVarFbPortUsageObjectResolver : IVariableUsageObjectResolver
  {
    #region IVariableUsageObjectResolver Members

    public Type ResolvesVariableUsageType
    {
      get
      {
        return typeof(FbPortUsage);
      }
    }

    public void Resolve(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage usage, IVariableConstraintCheckerContext context)
    {
      if (usage == null)
        throw new ArgumentNullException("usage");
      if (context == null)
        throw new ArgumentNullException("context");

      FbPortUsage fbPortUsage = usage as FbPortUsage;

      if (fbPortUsage == null)
        throw new ArgumentException("usage", string.Format("'usage' is not of type '{0}'", ResolvesVariableUsageType.Name));

      // Whatever FunctionBlockPort holds, null included, is stored unchanged.
      FunctionBlockPort fbPort = fbPortUsage.FunctionBlockPort;

      ISafetyHierarchyNode referencedFunctionBlockNode = context.VariableContainerFileNode;

      context.AddResolvedObjectAndNode(fbPortUsage, fbPort, referencedFunctionBlockNode);
    }

    #endregion
  }
}
