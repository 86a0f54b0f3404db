/*
 * Counts how often a global variable is written and read, and reports an error when it has no
 * source, more than one source, or no target. Sources and targets are checked separately, so one
 * call can raise two errors, e.g. zero sources and zero targets. Errors go to the context without
 * related objects, and any error makes the result Invalid.
 */
using System;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Verifies that a global variable is assigned and used only once.
  /// </summary>
  public sealed class GlobalVarNumberOfAssignmentAndUsagesCheck : IVariableConstraintCheck
  {
    #region IVariableConstraintCheck Members

    public Type VerifiesVariableType
    {
      get
      {
        return typeof(GlobalVariable);
      }
    }

    public VerificationResult Verify(IVariable variable, IVariableConstraintCheckerContext context)
    {
      if (variable == null)
        throw new ArgumentNullException("variable");
      if (context == null)
        throw new ArgumentNullException("context");

      GlobalVariable globalVariable = variable as GlobalVariable;

      if (globalVariable == null)
        throw new ArgumentException("variable", string.Format("'variable' is not of type '{0}'", VerifiesVariableType.Name));

      VerificationResult retValue = VerificationResult.Valid;

      // A null SourceUsages or a null Usages list counts as zero sources, which reports 'never
      // assigned' instead of throwing.
      var sources = variable.SourceUsages != null && variable.SourceUsages.Usages != null ? variable.SourceUsages.Usages.Count() : 0;

      if (sources == 0)
      {
        string message = string.Format("Variable '{0}' of {1} '{2}' is never assigned.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);

        context.ReportError(message);

        retValue = VerificationResult.Invalid;
      }
      else if (1 < sources)
      {
        // A count of 2 or more lands here; exactly 1 source passes.
        string message = string.Format("Variable '{0}' of {1} '{2}' is assigned from different sources.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);

        context.ReportError(message);

        retValue = VerificationResult.Invalid;
      }

      // Targets are only checked for zero, so any count from 1 upward is accepted.
      var targets = variable.TargetUsages != null && variable.TargetUsages.Usages != null ? variable.TargetUsages.Usages.Count() : 0;

      if (targets == 0)
      {
        string message = string.Format("Variable '{0}' of {1} '{2}' is never used.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);

        context.ReportError(message);

        retValue = VerificationResult.Invalid;
      }

      return retValue;
    }

    #endregion
  }
}
