/*
 * Builds a two-hand block with its default ports in a fresh store, then sets its first input's
 * channel interface three times, each in its own committed transaction. After each commit it
 * records one pipe-joined snapshot of the port's mode, channel 2 contact type and discrepancy
 * time. The three snapshots are compared as one array at the end, so a failure shows every state
 * together.
 */
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Xunit;

namespace Tests.Sal
{
    // A two-hand block's input, whose settings are two-channel, goes from single-channel to
    // two-channel mode and back when its channel interface is set: channel 2's contact type and
    // the discrepancy time come and go with it.
    [Collection("Sal store")]
    public class SalInPortSettingsTests
    {
        [Fact]
        public void TwoHandInputSwitchesBetweenSingleAndTwoChannel()
        {
            Store store = SalSerializationTests.NewStore();
            FBTwohand block;
            using (Transaction t = store.TransactionManager.BeginTransaction("add"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                Network network = new Network(store);
                app.Networks.Add(network);
                // createBlock supplies the default ports that InPorts.First() below depends on.
                block = (FBTwohand)new FunctionBlockInitializer().createBlock(new FBTwohand(store));
                network.FunctionBlocks.Add(block);
                t.Commit();
            }
            InPort port = block.InPorts.First();
            string[] seen = new string[3];
            using (Transaction t = store.TransactionManager.BeginTransaction("single"))
            {
                port.ChannelInterface = "Single-Channel 1 Activated";
                t.Commit();
            }
            // The first snapshot reads ChannelInterface rather than TwoChannelMode. Empty or null
            // settings join as empty strings, giving for example "Single-Channel 1 Activated||".
            seen[0] = port.ChannelInterface + "|" + port.Deactivate2 + "|" + port.DiscrepancyTime;
            using (Transaction t = store.TransactionManager.BeginTransaction("two"))
            {
                port.ChannelInterface = "Two-Channel";
                t.Commit();
            }
            seen[1] = port.TwoChannelMode + "|" + port.Deactivate2 + "|" + port.DiscrepancyTime;
            using (Transaction t = store.TransactionManager.BeginTransaction("back"))
            {
                port.ChannelInterface = "Single-Channel 1 Activated";
                t.Commit();
            }
            seen[2] = port.TwoChannelMode + "|" + port.Deactivate2 + "|" + port.DiscrepancyTime;
            // After "Two-Channel", channel 2 gets the break-contact default and the discrepancy
            // time reads 100. Going back to single-channel clears both, so the last snapshot is
            // "False||".
            Assert.Equal(new[] { "Single-Channel 1 Activated||", "True|Break Contact (NC)|100", "False||" }, seen);
        }
    }
}
