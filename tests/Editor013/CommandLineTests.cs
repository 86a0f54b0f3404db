using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using Microsoft.VisualStudio.Modeling;
using Tests.Sal;
using Xunit;

namespace Tests.Editor013
{
    // The command line adds blocks to a network, maps a port to a variable and wires two
    // blocks, all in one transaction; a statement no command accepts rolls the whole line back.
    [Collection("Sal store")]
    public class CommandLineTests
    {
        // An application with network Net1 (where withDiagram is set, with its diagram and the diagram
        // rules on) and a command line on it with the designer's commands; EditorDocumentTests uses it.
        internal static CommandLineHandler NewHandler(out SafetyApplication app, out Network network, bool withDiagram = false)
        {
            Store store = SalSerializationTests.NewStore();
            if (withDiagram)
            {
                SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            }
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                if (withDiagram)
                {
                    SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(store.DefaultPartition, app);
                }
                network = new Network(store);
                network.NetworkName = "Net1";
                app.Networks.Add(network);
                t.Commit();
            }
            CommandLineHandler handler = new CommandLineHandler(app);
            handler.AddCommandLine(new AddFunctionBlockCommandLine(handler));
            handler.AddCommandLine(new AddWiredLinkCommandLine(handler));
            handler.AddCommandLine(new AddVariableMappingCommandLine(handler));
            handler.AddCommandLine(new SearchFunctionBlockCommandLine(handler));
            return handler;
        }

        [Fact]
        public void LineAddsBlocksMapsVariableAndWires()
        {
            SafetyApplication app;
            Network network;
            CommandLineHandler handler = NewHandler(out app, out network);

            Assert.True(handler.Execute("safeAnd And1 Net1; safeAnd And2 Net1"));
            FunctionBlockBase and1 = network.FunctionBlocks.Single(f => f.InstanceName == "And1");
            FunctionBlockBase and2 = network.FunctionBlocks.Single(f => f.InstanceName == "And2");
            Assert.IsType<FBAnd>(and1);
            Assert.NotEmpty(and1.InPorts);
            string in1 = and1.InPorts.First().PortName;
            string out1 = and1.OutPorts.First().PortName;

            Assert.True(handler.Execute("And1->" + in1 + " = Var1; And1->" + out1 + " = And2->" + in1));

            Variable var1 = app.Variables.Single(v => v.Name == "Var1");
            Assert.Contains("Var1", and1.InPorts.First().AssignedVariable);
            Assert.True(and2.InPorts.First().IsConnected);
            Assert.NotNull(var1);
        }

        [Fact]
        public void UnknownStatementRollsBackTheWholeLine()
        {
            SafetyApplication app;
            Network network;
            CommandLineHandler handler = NewHandler(out app, out network);

            Assert.False(handler.Execute("safeAnd And1 Net1; And1 is not a command"));
            Assert.Empty(network.FunctionBlocks);
            // A block in a network that does not exist is refused the same way.
            Assert.False(handler.Execute("safeAnd And1 NoSuchNet"));
            Assert.Empty(network.FunctionBlocks);
        }

        [Fact]
        public void RefusedStatementsLeaveTheModelUnchanged()
        {
            SafetyApplication app;
            Network network;
            CommandLineHandler handler = NewHandler(out app, out network);
            Network net2;
            using (Transaction t = app.Store.TransactionManager.BeginTransaction("net2"))
            {
                net2 = new Network(app.Store);
                net2.NetworkName = "Net2";
                app.Networks.Add(net2);
                t.Commit();
            }
            Assert.True(handler.Execute("safeAnd And1 Net1; safeOr Or1 Net2"));
            string out1 = network.FunctionBlocks.Single().OutPorts.First().PortName;
            string in1 = net2.FunctionBlocks.Single().InPorts.First().PortName;

            // A second block of the same name, a link across networks and an unknown block type.
            Assert.False(handler.Execute("safeAnd And1 Net2"));
            Assert.False(handler.Execute("And1->" + out1 + " = Or1->" + in1));
            Assert.False(handler.Execute("safeNope X1 Net1"));
            Assert.Single(network.FunctionBlocks);
            Assert.Single(net2.FunctionBlocks);
            Assert.False(net2.FunctionBlocks.Single().InPorts.First().IsConnected);

            // Mapping two ports to one name reuses the variable made by the first.
            Assert.True(handler.Execute("And1->" + out1 + " = Sig; Or1->" + in1 + " = Sig"));
            Assert.Single(app.Variables.Where(v => v.Name == "Sig"));
        }
    }
}
