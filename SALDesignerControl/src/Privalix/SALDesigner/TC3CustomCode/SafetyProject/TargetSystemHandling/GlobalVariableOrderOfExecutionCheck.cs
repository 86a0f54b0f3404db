/*
 * Warns when a variable written by one function block port is read by another port that the logic
 * runs earlier, so the reader gets the previous cycle's value. Both ports are resolved through the
 * context and are compared first by the group order of their safety applications. Only when the
 * groups are equal are they compared by the execution order of their function blocks. Only
 * warnings are raised, so the result returned is always Valid.
 */
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The source is the port that assigns the variable and the target is the port that reads it, and
  /// the two roles are never swapped.
  /// </summary>
  sealed internal class GlobalVariableOrderOfExecutionCheck : IVariableUsagesConstraintCheck
  {
    #region IVariableUsagesConstraintCheck Members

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
        // Both sides must be global-variable port usages. Verify itself only casts them to
        // IFbPortUsage.
        return typeof(GlobalVariableFbPortUsage);
      }
    }

    public Type VerifiesTargetVariableUsageType
    {
      get
      {
        return typeof(GlobalVariableFbPortUsage);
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

      // Determine the variable usage of referencing location.
      var sourceFbPortUsage = (sourceUsage as IFbPortUsage);
      var targetFbPortUsage = (targetUsage as IFbPortUsage);

      // Ensure that the source usage is a reference usage
      if (sourceFbPortUsage == null)
      {
        throw new ArgumentException("'sourceUsage'", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
      }
      // Ensure that the target usage is a definition usage
      if (targetFbPortUsage == null)
      {
        throw new ArgumentException("'targetUsage'", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
      }

      // No branch below changes this value, so an ordering problem never makes the connection
      // invalid.
      var result = VerificationResult.Valid;

      FunctionBlockPort sourceFbPort = null;
      FunctionBlockPort targetFbPort = null;
      ISafetyHierarchyNode sourceFbPortNode = null;
      ISafetyHierarchyNode targetFbPortNode = null;
      // Besides the function block instances, both ports must belong to a safety application,
      // because that is where GroupOrderId is read. Without one the check is skipped.
      if ((context.TryGetResolvedObjectsAndNodes(
        sourceFbPortUsage, targetFbPortUsage,
        out sourceFbPort, out sourceFbPortNode,
        out targetFbPort, out targetFbPortNode) == true)
        && (sourceFbPort.FbBase != null)
        && (targetFbPort.FbBase != null)
        && (sourceFbPort.SafetyApplication != null)
        && (targetFbPort.SafetyApplication != null))
      {
        // Check that the target is assigned later in the SafetyApplication logic execution flow than the source (warn if not)
        if (sourceFbPort.SafetyApplication.GroupOrderId > targetFbPort.SafetyApplication.GroupOrderId)
        {
          // This branch is taken when the source group runs later than the target group. For
          // example, source group 2 and target group 1 give a warning, while source group 1 and
          // target group 2 give none, whatever the function block order.
          var sourceFbPortNodeSafetyFile = sourceFbPortNode as SafetyFileNode;
          var sourceFbPortNodeSafetyFolder = sourceFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string sourceFbPortNodeSafetyFolderCaption =
            ((sourceFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(sourceFbPortNodeSafetyFolder.Caption) == false)) ?
              sourceFbPortNodeSafetyFolder.Caption : "(unknown)";
          var targetFbPortNodeSafetyFile = targetFbPortNode as SafetyFileNode;
          var targetFbPortNodeSafetyFolder = targetFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string targetFbPortNodeSafetyFolderCaption =
            ((targetFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(targetFbPortNodeSafetyFolder.Caption) == false)) ?
              targetFbPortNodeSafetyFolder.Caption : "(unknown)";
          // The ports are named by their LocalReferenceLinkPath rather than by port and instance
          // name, and {3} is the reading group while {5} is the writing group.
          var msg = string.Format("Variable '{0}' of {1} '{2}' is used in TwinSAFE group '{3}' which will be executed by the logic before the variable is assigned by FunctionBlock port '{6}'" +
            " of TwinSAFE group '{5}', so the value from the last update cycle will be used.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            targetFbPortNodeSafetyFolderCaption, targetFbPort.LocalReferenceLinkPath,
            sourceFbPortNodeSafetyFolderCaption, sourceFbPort.LocalReferenceLinkPath);
          // The warning is attached only to the two ports, not to the usages or the function
          // blocks.
          context.ReportWarning(msg, sourceFbPort, targetFbPort);
        }
        // Ensure that the target is assigned later in the function block logic execution flow than the source (warn if not)
        else if ((sourceFbPort.SafetyApplication.GroupOrderId == targetFbPort.SafetyApplication.GroupOrderId)
          && (sourceFbPort.FbBase.OrderOfExecution >= targetFbPort.FbBase.OrderOfExecution))
        {
          // This branch is taken within one group when the writer's function block does not run
          // before the reader's. For example, orders 5 then 3 warn, equal orders 4 and 4 also
          // warn, and 3 then 5 does not.
          var sourceFbPortNodeSafetyFile = sourceFbPortNode as SafetyFileNode;
          var sourceFbPortNodeSafetyFolder = sourceFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string sourceFbPortNodeSafetyFolderCaption =
            ((sourceFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(sourceFbPortNodeSafetyFolder.Caption) == false)) ?
              sourceFbPortNodeSafetyFolder.Caption : "(unknown)";
          var targetFbPortNodeSafetyFile = targetFbPortNode as SafetyFileNode;
          var targetFbPortNodeSafetyFolder = targetFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string targetFbPortNodeSafetyFolderCaption =
            ((targetFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(targetFbPortNodeSafetyFolder.Caption) == false)) ?
              targetFbPortNodeSafetyFolder.Caption : "(unknown)";
          // This message names the reading port by {4} and the writing port by {6}. The writer's
          // group caption is passed as {5} but is not placed in the text.
          var msg = string.Format("Variable '{0}' of {1} '{2}' is used in TwinSAFE group '{3}' at FunctionBlock port {4} which will be executed by the logic before the variable is assigned by '{6}'" +
            ", so the value from the last update cycle will be used.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            targetFbPortNodeSafetyFolderCaption, targetFbPort.LocalReferenceLinkPath,
            sourceFbPortNodeSafetyFolderCaption, sourceFbPort.LocalReferenceLinkPath);
          context.ReportWarning(msg, sourceFbPort, targetFbPort);
        }
      }

      // The result is always Valid here, and anything the caller sees comes through the reported
      // warnings.
      return result;
    }

    #endregion
  }
}
