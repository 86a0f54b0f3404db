/*
 * Reports a global variable whose name fails the IsCCompliant string test, raising one error
 * through the context and returning Invalid; a compliant name returns Valid. The variable must be
 * a GlobalVariable, or an ArgumentException is thrown before the name is looked at.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Verifies the C-compliancy of the name of a global variable.
  /// </summary>
  internal sealed class GlobalVariableCCompliantNameCheck : IVariableConstraintCheck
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

      VerificationResult rc = VerificationResult.Valid;

      GlobalVariable globalVariable = variable as GlobalVariable;

      if (globalVariable == null)
        throw new ArgumentException("variable", string.Format("'variable' is not of type '{0}'", VerifiesVariableType.Name));

      // The test reads variable.Name directly, while the message text takes its name, container
      // type and container name from the context.
      if (!variable.Name.IsCCompliant())
      {
        string displayName = variable.GetDisplayName();

        string message = string.Format("Name of variable '{0}' in {1} '{2}' is not compliant with C variable naming rules.", context.VariableName, context.VariableContainerTypeName, context.VariableContainerName);

        // The error carries no related objects, only the message.
        context.ReportError(message);

        rc = VerificationResult.Invalid;
      }

      return rc;
    }

    #endregion IVariableConstraintCheck Members
  }
}
