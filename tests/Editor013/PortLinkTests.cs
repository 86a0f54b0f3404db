/*
 * Builds SAL model elements in fresh stores and drives the port link API on them. Each test
 * creates its blocks inside a committed transaction, then adds and removes links or global
 * variable references outside it, and checks which collection records the result. Ports of one
 * application share a single local link, seen from the out port as a source, while a port in
 * another store's application gets a FunctionBlockPortReferences entry carrying the other port's
 * Id. NewBlockInNewNetwork gives each block its own network, so even the in-application link joins
 * ports of different networks.
 */
using System;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Tests.Sal;
using Xunit;

namespace Tests.Editor013
{
    // The change/clear link editors link ports of different networks by reference: within
    // one application a single local link joins both ports, across applications each port keeps a
    // reference by the other's id; global variables are referenced once per port.
    [Collection("Sal store")]
    public class PortLinkTests
    {
        /// <summary>
        /// Adds a new network to the application and an AND block to that network; the block goes
        /// through FunctionBlockInitializer.createBlock first, and the tests take the first in or
        /// out port, so the block must come back with ports. Every call here sits inside an open
        /// transaction because it adds elements to the store.
        /// </summary>
        private static FBAnd NewBlockInNewNetwork(Store store, SafetyApplication app)
        {
            Network network = new Network(store);
            app.Networks.Add(network);
            FBAnd block = (FBAnd)new FunctionBlockInitializer().createBlock(new FBAnd(store));
            network.FunctionBlocks.Add(block);
            return block;
        }

        /// <summary>
        /// The application is the model root, created by the serialization helper in the store's
        /// default partition.
        /// </summary>
        private static SafetyApplication NewApplication(Store store)
        {
            return SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
        }

        [Fact]
        public void LinkWithinAnApplicationIsOneLocalLinkForBothPorts()
        {
            Store store = SalSerializationTests.NewStore();
            InPort inPort;
            OutPort outPort;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = NewApplication(store);
                inPort = NewBlockInNewNetwork(store, app).InPorts.First();
                outPort = NewBlockInNewNetwork(store, app).OutPorts.First();
                t.Commit();
            }

            // Both directions are linked, yet the asserts find one local link: the out port lists
            // the in port as its source and the in port holds no port references.
            inPort.AddRefLink(outPort);
            outPort.AddRefLink(inPort);

            Assert.Equal(new FunctionBlockPort[] { inPort }, outPort.LocalRefLinkSourceFBPorts.ToArray());
            Assert.Empty(inPort.FunctionBlockPortReferences);
            // Removing from the out port's side returns true and leaves both ports unconnected, so
            // the one shared link is gone for both ends.
            Assert.True(outPort.RemoveRefLink(inPort));
            Assert.False(inPort.IsConnected);
            Assert.False(outPort.IsConnected);
        }

        [Fact]
        public void LinkAcrossApplicationsIsAReferenceByPortId()
        {
            Store store = SalSerializationTests.NewStore();
            // A second store puts the out port in a separate application, which is what makes this
            // link cross-application.
            Store otherStore = SalSerializationTests.NewStore();
            InPort inPort;
            OutPort outPort;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                inPort = NewBlockInNewNetwork(store, NewApplication(store)).InPorts.First();
                t.Commit();
            }
            using (Transaction t = otherStore.TransactionManager.BeginTransaction("build"))
            {
                outPort = NewBlockInNewNetwork(otherStore, NewApplication(otherStore)).OutPorts.First();
                t.Commit();
            }

            inPort.AddRefLink(outPort);
            // Linking the same port twice; the Single below shows the duplicate is not recorded.
            inPort.AddRefLink(outPort);

            Assert.Equal(outPort.Id, inPort.FunctionBlockPortReferences.Single().PortId);
            Assert.Empty(inPort.LocalRefLinkTargetFBPorts);
            // The reference lives only on the in port, so the out port does not count as
            // connected.
            Assert.False(outPort.IsConnected);
            // Across applications the link is removed by the other port's id rather than by the
            // port.
            Assert.True(inPort.RemoveRefLink(outPort.Id));
            Assert.Empty(inPort.FunctionBlockPortReferences);
        }

        [Fact]
        public void GlobalVariableIsReferencedOncePerPort()
        {
            Store store = SalSerializationTests.NewStore();
            OutPort outPort;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                outPort = NewBlockInNewNetwork(store, NewApplication(store)).OutPorts.First();
                t.Commit();
            }
            Guid variableId = Guid.NewGuid();

            Assert.True(outPort.AddGlobalVariableReference(variableId, "Gvl1.Var1"));
            // Adding the same variable again still returns true, yet Single shows one reference
            // per variable id, keeping its path.
            Assert.True(outPort.AddGlobalVariableReference(variableId, "Gvl1.Var1"));

            FbPortGlobalVariableReference reference = outPort.FbPortGlobalVariableReferences.Single();
            Assert.Equal("Gvl1.Var1", reference.LastKnownPath);
            Assert.True(outPort.RemoveGlobalVariableReference(variableId));
            // The second removal finds nothing left and returns false.
            Assert.False(outPort.RemoveGlobalVariableReference(variableId));
            Assert.Empty(outPort.FbPortGlobalVariableReferences);
        }
    }
}
