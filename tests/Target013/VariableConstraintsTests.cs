using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Tests.Sal;
using Xunit;

namespace Tests.Target013
{
    // J23: the variable checks a hardware target's verifier runs on each variable of a TwinSAFE
    // group (as its CreateEL6910BasedCommonVariableConstraintsChecker sets them up for function
    // block and group ports). The verifier itself is nested in the target configuration, which
    // holds WPF views and doesn't load under Mono; the messages go to the VS error list there, here
    // to a reporter that keeps them. The group port checks that name the port type (direction,
    // data type, supported) call 011's WPF value converter and are left out: followed.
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
        public void WronglyMappedVariableAndDeletedGroupPortAreReported()
        {
            Store store = SalSerializationTests.NewStore();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                var network = new Network(store);
                network.NetworkName = "Net1";
                app.Networks.Add(network);
                t.Commit();
            }
            var lines = new CommandLineHandler(app);
            lines.AddCommandLine(new AddFunctionBlockCommandLine(lines));
            lines.AddCommandLine(new AddVariableMappingCommandLine(lines));
            // Wide: a 16 bit sum read by a 1 bit input; Run: an AND output driving the group's
            // Run/Stop input, which is then deleted; Ok: an OR output read by an AND input.
            Assert.True(lines.Execute("safeAdd Add1 Net1; safeAnd And1 Net1; safeOr Or1 Net1"));
            Assert.True(lines.Execute("Add1->AnalogOut = Wide; And1->AndIn1 = Wide; And1->AndOut = Run; Or1->OrOut = Ok; And1->AndIn2 = Ok"));
            Assert.True(app.Variables.Single(v => v.Name == "Run").AddUsage(TwinSAFEGroupAliasPortType.RunStop));
            using (Transaction t = store.TransactionManager.BeginTransaction("delete group port"))
            {
                app.TwinSAFEGroupAliasPorts.Single().Delete();
                t.Commit();
            }

            var messages = new KeptMessages();
            IVariableConstraintsChecker checker = new VariableConstraintsChecker(app, null, "Group1", null)
                .AddReporter(messages)
                .AddResolver(new LocalVarFbPortUsageObjectResolver())
                .AddResolver(new LocalVarGroupPortUsageObjectResolver())
                .AddConstraint(new FbPortCanBeResolvedCheck())
                .AddConstraint(new GroupPortCanBeResolvedCheck())
                .AddConstraint(new FbPortDirectionCheck())
                .AddConstraint(new FbPortDataTypeMatchesFbPortDataTypeCheck(false));

            Func<string, VerificationResult> verify = name => checker.Verify(app.Variables.Single(v => v.Name == name));
            Assert.Equal(VerificationResult.Invalid, verify("Wide"));
            Assert.Equal(VerificationResult.Invalid, verify("Run"));
            Assert.Equal(VerificationResult.Valid, verify("Ok"));

            Assert.Equal(2, messages.Messages.Count);
            Assert.StartsWith("Error: The port 'AndIn1' of function block 'And1'", messages.Messages[0]);
            Assert.Contains("16 bit 'UINT' port 'AnalogOut' of function block 'Add1'", messages.Messages[0]);
            Assert.EndsWith("by variable 'Wide' of TwinSAFE group 'Group1'.", messages.Messages[0]);
            Assert.Equal("Error: Variable 'Run' of TwinSAFE group 'Group1' is connected to a group port, which does not exist anymore.", messages.Messages[1]);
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
