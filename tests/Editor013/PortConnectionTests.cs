using System;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Tests.Sal;
using Xunit;

namespace Tests.Editor013
{
    // The user function block dialog rows ask a port whether its global variable references join
    // it to a function block port of its own group: an out port writing a global variable that
    // an in port of another block reads is joined; a port alone on its variable is not.
    [Collection("Sal store")]
    public class PortConnectionTests
    {
        [Fact]
        public void PortsOnTheSameGlobalVariableAreJoinedInTheGroup()
        {
            Store store = SalSerializationTests.NewStore();
            OutPort writer;
            InPort reader;
            InPort alone;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                FBAnd first, second;
                SalEditTests.NewTwoBlocks(store, out first, out second);
                writer = first.OutPorts.First();
                reader = second.InPorts.First(p => p.PortName == "AndIn1");
                alone = second.InPorts.First(p => p.PortName == "AndIn2");

                Guid shared = Guid.NewGuid();
                writer.FbPortGlobalVariableReferences.Add(new FbPortGlobalVariableReference(store) { VariableId = shared });
                reader.FbPortGlobalVariableReferences.Add(new FbPortGlobalVariableReference(store) { VariableId = shared });
                alone.FbPortGlobalVariableReferences.Add(new FbPortGlobalVariableReference(store) { VariableId = Guid.NewGuid() });
                t.Commit();
            }

            Assert.True(writer.IsConnectedToLocalGroupFbPort(null));
            Assert.True(reader.IsConnectedToLocalGroupFbPort(null));
            Assert.False(alone.IsConnectedToLocalGroupFbPort(null));
        }
    }
}
