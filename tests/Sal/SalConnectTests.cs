using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Xunit;

namespace Tests.Sal
{
    // A rule: a wired link made by WiredLinkConnectionBuilder.Connect fires
    // InPortActivationRule at commit, which activates the target input port (its single-channel
    // settings write the break-contact default that InPort's literal checks accept).
    [Collection("Sal store")]
    public class SalConnectTests
    {
        [Fact]
        public void ConnectingTwoBlocksActivatesTheInputPort()
        {
            Store store = SalSerializationTests.NewStore();
            InPort in1;
            OutPort out1;
            using (Transaction t = store.TransactionManager.BeginTransaction("connect"))
            {
                FBAnd first, second;
                SalEditTests.NewTwoBlocks(store, out first, out second);
                in1 = second.InPorts.First(p => p.PortName == "AndIn1");
                out1 = first.OutPorts.First();
                t.Commit();
            }
            Assert.Equal("Deactivated", in1.ChannelInterface);
            using (Transaction t = store.TransactionManager.BeginTransaction("link"))
            {
                WiredLinkConnectionBuilder.Connect(out1, in1);
                t.Commit();
            }
            Assert.True(in1.IsConnected);
            Assert.Equal("Activated", in1.ChannelInterface);
            Assert.Equal("Break Contact (NC)", in1.Deactivate1);
        }
    }
}
