using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;

namespace Tests.Sal
{
    // Networks and blocks merged into an application as the editor and the command line add
    // them (an element group merged into its parent) get names, so the menu validation's moniker
    // check finds each wired port under a name of its own; an in-port and a parameter port of one
    // block may share a name (their monikers name their classes).
    [Collection("Sal store")]
    public class SalMonikerTests
    {
        [Fact]
        public void MenuValidationOfMergedWiredBlocksFindsNoAmbiguousMoniker()
        {
            Store store = SalSerializationTests.NewStore();
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                ElementOperations operations = new ElementOperations(store, store.DefaultPartition);
                for (int n = 0; n < 2; n++)
                {
                    ElementGroup networkGroup = new ElementGroup(store);
                    networkGroup.Add(new Network(store), true);
                    operations.MergeElementGroup(app, networkGroup);
                }
                foreach (Network network in app.Networks)
                {
                    foreach (System.Guid type in new[] { FBAnd.DomainClassId, FBAnd.DomainClassId, FBCamMonitor.DomainClassId })
                    {
                        FunctionBlock block = new FunctionBlockInitializer().createBlock((FunctionBlock)store.ElementFactory.CreateElement(type));
                        ElementGroup group = new ElementGroup(store);
                        group.Add(block, true);
                        group.AddRange(block.InPorts);
                        group.AddRange(block.OutPorts);
                        group.AddRange(block.ParameterPorts);
                        operations.MergeElementGroup(network, group);
                    }
                    WiredLinkConnectionBuilder.Connect(network.FunctionBlocks[0].OutPorts.First(), network.FunctionBlocks[1].InPorts.First());
                }
                t.Commit();
            }
            ValidationController controller = new ValidationController();
            controller.Validate(store, ValidationCategories.Menu);
            Assert.DoesNotContain(controller.ValidationMessages, m => m.Code == "AmbiguousMoniker");
            Assert.Equal(2, store.ElementDirectory.FindElements<WiredLink>().Count);
        }
    }
}
