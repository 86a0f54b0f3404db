using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using Host;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Tests.Project013;
using Tests.Sal;
using Xunit;

namespace Tests.Target013
{
    // J23: a loaded EL6910 project verified as the Verify command does it (the active target
    // configuration's Verify at CompleteLogic level): the verifier and the variable constraint checks
    // it sets up for each group put their messages in the project's error list.
    [Collection("Sal store")]
    public class VerifyProjectTests
    {
        /// <summary>
        /// Writes a group's .sal as the editor's command line builds it (blocks on network Net1, then
        /// variable mappings); the group ports named are connected to variable Run, then deleted.
        /// </summary>
        internal static void WriteGroup(string salFile, string blocks, string mappings, params TwinSAFEGroupAliasPortType[] deletedRunPorts)
        {
            Store store = SalSerializationTests.NewStore();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                app.Networks.Add(new Network(store) { NetworkName = "Net1" });
                t.Commit();
            }
            var lines = new CommandLineHandler(app);
            lines.AddCommandLine(new AddFunctionBlockCommandLine(lines));
            lines.AddCommandLine(new AddVariableMappingCommandLine(lines));
            Assert.True(lines.Execute(blocks));
            Assert.True(lines.Execute(mappings));
            foreach (TwinSAFEGroupAliasPortType port in deletedRunPorts)
            {
                Assert.True(app.Variables.Single(v => v.Name == "Run").AddUsage(port));
                using (Transaction t = store.TransactionManager.BeginTransaction("delete group port"))
                {
                    app.TwinSAFEGroupAliasPorts.Single(p => p.Type == port).Delete();
                    t.Commit();
                }
            }
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), app, salFile);
            store.Dispose();
        }

        /// <summary>Visual Studio's status bar and task list, which the verification and its error list use.</summary>
        internal static SafetyProjectNode WithShellServices(SafetyProjectNode project)
        {
            ((IServiceContainer)project.Package).AddService(typeof(SVsStatusbar), new StatusBar());
            ((IServiceContainer)project.Package).AddService(typeof(SVsTaskList), new TaskList());
            return project;
        }

        internal static string[] ErrorList(SafetyProjectNode project)
        {
            return project.ErrorListHandler.OfType<IVsTaskItem>().Select(t => { string text; t.get_Text(out text); return text; }).ToArray();
        }

        [Fact]
        public void VerifyReportsAWronglyMappedVariableAVanishedAndAnUnusedGroupPort()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                // Wide: a 16 bit sum read by a 1 bit input; Run: an AND output driving the group's
                // Run/Stop input, which is then deleted; the error acknowledge input stays unused.
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeAdd Add1 Net1; safeAnd And1 Net1; safeOr Or1 Net1",
                    "Add1->AnalogOut = Wide; And1->AndIn1 = Wide; And1->AndOut = Run; Or1->OrOut = Ok; And1->AndIn2 = Ok", TwinSAFEGroupAliasPortType.RunStop);
                SafetyProjectNode project = WithShellServices(SafetyProjects.Load(file));

                Assert.Equal(VerificationResult.Invalid, project.TargetSystemHandler.ActiveTargetSystemConfig.Verify(VerificationLevel.CompleteLogic, true));

                string[] messages = ErrorList(project);
                Assert.Contains(messages, m => m.Contains("The port 'AndIn1' of function block 'And1' of TwinSAFE group 'Group1' has the 1 bit data type 'BOOL'") &&
                    m.EndsWith("connected to the 16 bit 'UINT' port 'AnalogOut' of function block 'Add1' in TwinSAFE group 'Group1' by variable 'Wide' of TwinSAFE group 'Group1'."));
                Assert.Contains(messages, m => m.EndsWith("Variable 'Run' of TwinSAFE group 'Group1' is connected to a group port, which does not exist anymore."));
                Assert.Contains(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySingleTwinSAFEGroup_ErrAckGroupPortIsConnected, "Group1",
                    TwinSAFEGroupAliasPortTypeToStringConverter.Convert(TwinSAFEGroupAliasPortType.ErrAck, CultureInfo.CurrentUICulture)), messages);
                Assert.DoesNotContain(messages, m => m.Contains("'Ok'"));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
