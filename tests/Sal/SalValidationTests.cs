using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;

namespace Tests.Sal
{
    // Validating the store reports a repeated network name, a non C compliant instance
    // name and a wired link between a boolean and an integer port, and nothing else.
    [Collection("Sal store")]
    public class SalValidationTests
    {
        [Fact]
        public void ValidationReportsNameAndDataTypeFaults()
        {
            Store store = SalSerializationTests.NewStore();
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                Network network = new Network(store);
                Network twin = new Network(store);
                app.Networks.Add(network);
                app.Networks.Add(twin);
                FunctionBlockInitializer initializer = new FunctionBlockInitializer();
                FBAnd first = (FBAnd)initializer.createBlock(new FBAnd(store));
                FBAnd second = (FBAnd)initializer.createBlock(new FBAnd(store));
                network.FunctionBlocks.Add(first);
                network.FunctionBlocks.Add(second);
                second.InstanceName = "1 and";
                WiredLinkConnectionBuilder.Connect(first.OutPorts.First(), second.InPorts.First());
                t.Commit();
            }
            // A serializing transaction, as when a file is loaded: NetworkAddRule renames a network
            // added under a taken name and the name handler refuses it in an edit.
            using (Transaction t = store.TransactionManager.BeginTransaction("faults", true))
            {
                Network[] networks = store.ElementDirectory.FindElements<Network>().ToArray();
                networks[1].NetworkName = networks[0].NetworkName;
                store.ElementDirectory.FindElements<OutPort>().First(p => p.IsConnected).PortDataType = (int)TwinSAFEFBPortDataType.INT;
                t.Commit();
            }
            // Custom: the category every check here is marked with (the moniker check runs on
            // Open/Load/Menu only).
            ValidationController controller = new ValidationController();
            Assert.False(controller.Validate(store, ValidationCategories.Custom));
            string[] codes = controller.ValidationMessages.Select(m => m.Code).OrderBy(c => c).ToArray();
            Assert.Equal(new[] { "CCompliantFunctionBlockInstanceName", "RepeatNetworkName", "RepeatNetworkName", "SameFbPortDataTypes" }, codes);
            Assert.Contains("1 and", controller.ValidationMessages.First(m => m.Code == "CCompliantFunctionBlockInstanceName").Description);
        }
    }
}
