/*
 * Handles commands of the form "fb1->port1 = fb2->port2" and connects the two ports with a
 * WiredLink. GetPort turns each block and port name pair into a single port. CanConnect then
 * requires both ports to belong to blocks in the same network. Execute repeats these checks and
 * calls Connect inside a transaction, and Connect checks the networks once more before creating
 * the link.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    using System.Linq;
    using System.Text.RegularExpressions;

    using Microsoft.VisualStudio.Modeling;

    internal class AddWiredLinkCommandLine : CommandLineBase
    {
        private const string REGEX_GRP_FB1NAME = "fb1";
        private const string REGEX_GRP_FB2NAME = "fb2";
        private const string REGEX_GRP_PORT1NAME = "port1";
        private const string REGEX_GRP_PORT2NAME = "port2";

        public AddWiredLinkCommandLine(CommandLineHandler commandLineHandler) : base(commandLineHandler) { }

        /// <summary>
        /// For example "And1-&gt;Out = Or1-&gt;In1" gives fb1 "And1", port1 "Out", fb2 "Or1" and
        /// port2 "In1". Spaces are allowed only around "=".
        /// </summary>
        private static Regex IsMatchCommand = new Regex(@"^(?<fb1>[a-zA-Z_][a-zA-Z0-9_]*)->(?<port1>[a-zA-Z_][a-zA-Z0-9_]*)\s*=\s*(?<fb2>[a-zA-Z_][a-zA-Z0-9_]*)->(?<port2>[a-zA-Z_][a-zA-Z0-9_]*)$");

        public override bool CanExecute(string commandLineText)
        {
            FunctionBlockPort port1;
            FunctionBlockPort port2;

            return this.CanExecute(commandLineText, out port1, out port2);
        }

        private bool CanExecute(string commandLineText, out FunctionBlockPort port1, out FunctionBlockPort port2)
        {
            port1 = null;
            port2 = null;

            // Same store-state guard as the other commands; the factory is not checked because the
            // link is created through its constructor.
            if (Safety == null || Safety.IsDeleted || Safety.IsDeleting || Safety.IsInOnlineDataView || Safety.Store == null || Safety.Store.InUndoRedoOrRollback || Safety.Store.InSerializationTransaction || Safety.Store.ElementDirectory == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(commandLineText))
            {
                return false;
            }

            Match m = IsMatchCommand.Match(commandLineText);
            if (!m.Success)
            {
                return false;
            }

            // Both lookups run even when the first one fails, so on a false result one of the out
            // ports may still be set.
            port1 = GetPort(m.Groups[REGEX_GRP_FB1NAME].Value, m.Groups[REGEX_GRP_PORT1NAME].Value);
            port2 = GetPort(m.Groups[REGEX_GRP_FB2NAME].Value, m.Groups[REGEX_GRP_PORT2NAME].Value);

            // A port that is not found short-circuits the check before CanConnect runs.
            return port1 != null && port2 != null && CanConnect(port1, port2);
        }

        /// <summary>
        /// Returns null unless the block name matches exactly one FunctionBlockBase and the port
        /// name occurs exactly once across that block's InPorts and OutPorts together.
        /// </summary>
        private FunctionBlockPort GetPort(string fbInstanceName, string portName)
        {
            if (string.IsNullOrWhiteSpace(fbInstanceName))
            {
                return null;
            }

            var fbs = from x in Safety.Store.ElementDirectory.FindElements<FunctionBlockBase>()
                      where x.InstanceName == fbInstanceName
                      select x;

            if (fbs.Count() != 1)
            {
                return null;
            }

            FunctionBlockBase fb = fbs.FirstOrDefault();

            if (fb == null)
            {
                return null;
            }

            //check for port name
            if (string.IsNullOrWhiteSpace(portName))
            {
                return null;
            }

            var ports = from p in fb.InPorts.Where(x => x.PortName == portName).Cast<FunctionBlockPort>().Concat(fb.OutPorts.Where(x => x.PortName == portName).Cast<FunctionBlockPort>())
                        select p;

            if (ports.Count() != 1)
            {
                return null;
            }

            return ports.FirstOrDefault();
        }

        /// <summary>
        /// Only network membership is checked: both ports need an owning block, both blocks need a
        /// network, and the two networks must be the same. The order of the ports is passed on as
        /// written in the command.
        /// </summary>
        private bool CanConnect(FunctionBlockPort port1, FunctionBlockPort port2)
        {
            if (port1 == null || port2 == null)
            {
                return false;
            }

            if (port1.FbBase != null && port1.FbBase.Network != null && port2.FbBase != null && port2.FbBase.Network != null && port1.FbBase.Network == port2.FbBase.Network)
            {
                return true;
            }

            return false;
        }

        public override void Execute(string commandLineText)
        {
            FunctionBlockPort port1;
            FunctionBlockPort port2;

            if (!this.CanExecute(commandLineText, out port1, out port2))
            {
                return;
            }

            using (Microsoft.VisualStudio.Modeling.Transaction tx = Safety.Store.TransactionManager.BeginTransaction("Add Connection"))
            {
                Connect(port1, port2);

                tx.Commit();
            }
        }

        /// <summary>
        /// Repeats the network check from CanConnect, so a direct call with ports in different
        /// networks, or without an owning block or network, creates nothing.
        /// </summary>
        private void Connect(FunctionBlockPort port1, FunctionBlockPort port2)
        {
            if (port1 == null || port2 == null)
            {
                return;
            }

            if (port1.FbBase != null && port1.FbBase.Network != null && port2.FbBase != null && port2.FbBase.Network != null && port1.FbBase.Network == port2.FbBase.Network)
            {
                // Constructing the link with both ports as its ends is what adds it to the model;
                // the returned object is not kept.
                new WiredLink(port1, port2);
            }
        }
    }
}
