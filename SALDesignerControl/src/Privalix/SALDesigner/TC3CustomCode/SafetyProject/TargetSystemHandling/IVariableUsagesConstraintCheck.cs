/*
 * A check over a pair of usages. It declares the source and target usage types it expects, and
 * whether it also applies with the two roles swapped.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableUsagesConstraintCheck
    {
        Type VerifiesSourceVariableUsageType { get; }
        Type VerifiesTargetVariableUsageType { get; }
        bool CanBeUsedWithSwappedSourceAndTarget { get; }
        VerificationResult Verify(IVariableUsage source, IVariableUsage target, IVariableConstraintCheckerContext context);
    }
}
