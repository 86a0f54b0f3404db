/*
 * Handles usages of the type it declares, working through the shared checker context.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableUsageObjectResolver
    {
        Type ResolvesVariableUsageType { get; }
        void Resolve(IVariableUsage usage, IVariableConstraintCheckerContext context);
    }
}
