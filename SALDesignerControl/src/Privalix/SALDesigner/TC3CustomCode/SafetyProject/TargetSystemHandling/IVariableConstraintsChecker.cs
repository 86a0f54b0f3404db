/*
 * Builder for verifying variables. Each Add method registers a check, resolver or reporter and
 * returns the checker, so calls can be chained. Verify takes one variable and returns a
 * VerificationResult flag set.
 */
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableConstraintsChecker
    {
        IVariableConstraintsChecker AddConstraint(IVariableConstraintCheck variableConstraintCheck);
        IVariableConstraintsChecker AddConstraint(IVariableUsageConstraintCheck usageConstraintCheck);
        IVariableConstraintsChecker AddConstraint(IVariableUsagesConstraintCheck usagesConstraintCheck);
        IVariableConstraintsChecker AddResolver(IVariableUsageObjectResolver usageObjectResolver);
        VerificationResult Verify(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable variable);
        IVariableConstraintsChecker AddReporter(IVariableConstraintCheckReporter reporter);
    }
}
