using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Xunit;

namespace Tests.Sal
{
    // J13 links across networks (as the change-link dialog and the importers make them): ports of
    // one application get one local reference link, however often either side adds it; a port of
    // another application is kept as a global reference by its id; removing by the port clears both.
    [Collection("Sal store")]
    public class SalRefLinkTests
    {
        private static FBAnd AddBlock(Store store, out SafetyApplication app)
        {
            app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
            Network network = new Network(store);
            app.Networks.Add(network);
            FBAnd block = (FBAnd)new FunctionBlockInitializer().createBlock(new FBAnd(store));
            network.FunctionBlocks.Add(block);
            return block;
        }

        [Fact]
        public void RefLinksAreLocalWithinAnApplicationAndGlobalToAnother()
        {
            Store store = SalSerializationTests.NewStore();
            Store otherStore = SalSerializationTests.NewStore();
            InPort in1;
            OutPort out1;
            OutPort remoteOut;
            using (Transaction t = store.TransactionManager.BeginTransaction("blocks"))
            {
                SafetyApplication app;
                FBAnd first = AddBlock(store, out app);
                Network second = new Network(store);
                app.Networks.Add(second);
                FBAnd block = (FBAnd)new FunctionBlockInitializer().createBlock(new FBAnd(store));
                second.FunctionBlocks.Add(block);
                out1 = first.OutPorts.First();
                in1 = block.InPorts.First();
                t.Commit();
            }
            using (Transaction t = otherStore.TransactionManager.BeginTransaction("remote"))
            {
                SafetyApplication remoteApp;
                remoteOut = AddBlock(otherStore, out remoteApp).OutPorts.First();
                t.Commit();
            }

            using (Transaction t = store.TransactionManager.BeginTransaction("link"))
            {
                Assert.True(in1.AddRefLink(out1));
                Assert.True(out1.AddRefLink(in1));
                Assert.True(in1.AddRefLink(remoteOut));
                t.Commit();
            }
            Assert.Single(store.ElementDirectory.AllElements.OfType<LocalReferenceLink>());
            Assert.Equal(remoteOut.Id, in1.FunctionBlockPortReferences.Single().PortId);

            using (Transaction t = store.TransactionManager.BeginTransaction("unlink"))
            {
                Assert.True(out1.RemoveRefLink(in1));
                Assert.True(in1.RemoveRefLink(remoteOut.Id));
                Assert.False(in1.RemoveRefLink(out1));
                t.Commit();
            }
            Assert.Empty(store.ElementDirectory.AllElements.OfType<LocalReferenceLink>());
            Assert.Empty(in1.FunctionBlockPortReferences);
            Assert.False(in1.IsConnected);
        }
    }
}
