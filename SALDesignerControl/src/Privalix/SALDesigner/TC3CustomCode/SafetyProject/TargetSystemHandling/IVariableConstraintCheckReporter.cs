/*
 * Receives findings for one variable type, with a Visual Studio task error category, a message,
 * the variable and extra objects.
 */
using Microsoft.VisualStudio.Shell;
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableConstraintCheckReporter
    {
        Type ReportsVariableType { get; }
        void Report(TaskErrorCategory category, string message, IVariable variable, params object[] objects);
    }
}
