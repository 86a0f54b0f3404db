/*
 * One check for a single variable; VerifiesVariableType declares which variable type it applies
 * to.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableConstraintCheck
    {
        Type VerifiesVariableType { get; }
        VerificationResult Verify(IVariable variable, IVariableConstraintCheckerContext context);
    }
}
