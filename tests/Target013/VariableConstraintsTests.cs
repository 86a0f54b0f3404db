using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Xunit;

namespace Tests.Target013
{
    // The variable checks a hardware target's verifier runs on each variable of a global
    // variable list (as its CreateEL6910BasedCommonVariableConstraintsChecker sets them up); the
    // messages go to the VS error list there, here to a reporter that keeps them. A group's
    // variables are checked through the loaded project's verification (VerifyProjectTests).
    [Collection("Sal store")]
    public class VariableConstraintsTests
    {
        private class KeptMessages : IVariableConstraintCheckReporter
        {
            public readonly List<string> Messages = new List<string>();
            public Type ReportsVariableType { get { return typeof(IVariable); } }
            public void Report(TaskErrorCategory category, string message, IVariable variable, params object[] objects) { Messages.Add(category + ": " + message); }
        }

        [Fact]
        public void GlobalVariableWithNoCNameNeverAssignedNorUsedIsReportedForItsList()
        {
            var list = new GlobalVariableList { QueryCanChangeCallback = () => true };
            var spare = new GlobalVariable("2Spare");
            list.Add(spare);

            var messages = new KeptMessages();
            IVariableConstraintsChecker checker = new VariableConstraintsChecker(list, null, "Gvl1", null)
                .AddReporter(messages)
                .AddConstraint(new GlobalVariableCCompliantNameCheck())
                .AddConstraint(new GlobalVarNumberOfAssignmentAndUsagesCheck());

            Assert.Equal(VerificationResult.Invalid, checker.Verify(spare));
            Assert.Equal(new[]
            {
                "Error: Name of variable '2Spare' in global variable list 'Gvl1' is not compliant with C variable naming rules.",
                "Error: Variable '2Spare' of global variable list 'Gvl1' is never assigned.",
                "Error: Variable '2Spare' of global variable list 'Gvl1' is never used."
            }, messages.Messages);
        }
    }
}
