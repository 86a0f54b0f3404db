using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Xunit;

namespace Tests.Sal
{
    // A new block gets its default ports from FunctionBlockInitializer; the wired link
    // builder accepts an output of one block to an input of another and refuses two inputs.
    [Collection("Sal store")]
    public class SalEditTests
    {
        // Two AND blocks with their default ports in a new network of a new application, in the
        // caller's transaction (SalConnectTests and Editor013's PortConnectionTests use it too).
        internal static void NewTwoBlocks(Store store, out FBAnd first, out FBAnd second)
        {
            SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
            Network network = new Network(store);
            app.Networks.Add(network);
            FunctionBlockInitializer initializer = new FunctionBlockInitializer();
            first = (FBAnd)initializer.createBlock(new FBAnd(store));
            second = (FBAnd)initializer.createBlock(new FBAnd(store));
            network.FunctionBlocks.Add(first);
            network.FunctionBlocks.Add(second);
        }

        [Fact]
        public void CreatedBlocksGetDefaultPortsAndAreWired()
        {
            Store store = SalSerializationTests.NewStore();
            using (Transaction t = store.TransactionManager.BeginTransaction("edit"))
            {
                FBAnd first, second;
                NewTwoBlocks(store, out first, out second);

                InPort in1 = second.InPorts.First(p => p.PortName == "AndIn1");
                Assert.Equal((int)in1.PossibleDataTypes[0], in1.PortDataType);
                OutPort out1 = first.OutPorts.First();
                Assert.False(in1.IsConnected);

                Assert.True(WiredLinkConnectionBuilder.CanAcceptSourceAndTarget(out1, in1));
                Assert.False(WiredLinkConnectionBuilder.CanAcceptSourceAndTarget(first.InPorts.First(), in1));
                Assert.Equal(new[] { "AndIn1", "AndIn2" }, first.InPorts.Take(2).Select(p => p.PortName).ToArray());
                t.Commit();
            }
        }

        // The instance name of an added block is its class's display name (read from the
        // domain model's resources) without spaces, numbered across the application's networks.
        [Fact]
        public void AddedBlocksAreNamedFromTheirClassDisplayName()
        {
            Store store = SalSerializationTests.NewStore();
            FBAnd[] blocks = new FBAnd[2];
            using (Transaction t = store.TransactionManager.BeginTransaction("edit"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                for (int i = 0; i < blocks.Length; i++)
                {
                    Network network = new Network(store);
                    app.Networks.Add(network);
                    using (Transaction add = store.TransactionManager.BeginTransaction("add"))
                    {
                        blocks[i] = new FBAnd(store);
                        network.FunctionBlocks.Add(blocks[i]);
                        add.Commit();
                    }
                }
                t.Commit();
            }
            Assert.Equal("FB And", blocks[0].GetDomainClass().DisplayName);
            Assert.Equal(new[] { "FBAnd1", "FBAnd2" }, blocks.Select(b => b.InstanceName).ToArray());
        }
    }
}
