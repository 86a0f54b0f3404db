/*
 * One check for a single variable usage, applying to the usage type named by
 * VerifiesVariableUsageType.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableUsageConstraintCheck
    {
        Type VerifiesVariableUsageType { get; }
        VerificationResult Verify(IVariableUsage usage, IVariableConstraintCheckerContext context);
    }
}
