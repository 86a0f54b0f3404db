/*
 * Handles commands of the form "fb->port = variable", which bind an input or output port of a
 * named function block to a variable of the SafetyApplication. If no variable has that name yet, a
 * new one is created. The private CanExecute resolves the block, the port and any existing
 * variable, and returns them through out parameters. Execute runs that check again, then in one
 * transaction creates the variable if needed and records the port as a usage of it.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    using System.Linq;
    using System.Text.RegularExpressions;

    using Microsoft.VisualStudio.Modeling;

    internal class AddVariableMappingCommandLine : CommandLineBase
    {
        private const string REGEX_GRP_FBNAME = "fb";
        private const string REGEX_GRP_PORTNAME = "port";
        private const string REGEX_GRP_VARNAME = "variable";

        public AddVariableMappingCommandLine(CommandLineHandler commandLineHandler) : base(commandLineHandler) { }

        /// <summary>
        /// For example "And1-&gt;In1 = Estop_A" gives fb "And1", port "In1" and variable "Estop_A".
        /// Spaces around "=" are optional, but none are allowed around "-&gt;".
        /// </summary>
        private static Regex IsMatchCommand = new Regex(@"^(?<fb>[a-zA-Z_][a-zA-Z0-9_]*)->(?<port>[a-zA-Z_][a-zA-Z0-9_]*)\s*=\s*(?<variable>[a-zA-Z_][a-zA-Z0-9_]*)$");

        public override bool CanExecute(string commandLineText)
        {
            FunctionBlockPort port;
            string variableName;
            Variable variable;
            return this.CanExecute(commandLineText, out port, out variableName, out variable);
        }

        private bool CanExecute(string commandLineText, out FunctionBlockPort port, out string variableName, out Variable variable)
        {
            port = null;
            variableName = null;
            variable = null;

            // Same store-state guard as the other commands, except that ElementFactory is not
            // required because this command creates no element directly.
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

            //check for function block name
            string fbInstanceName = m.Groups[REGEX_GRP_FBNAME].Value;
            if (string.IsNullOrWhiteSpace(fbInstanceName))
            {
                return false;
            }

            var fbs = from x in Safety.Store.ElementDirectory.FindElements<FunctionBlockBase>()
                      where x.InstanceName == fbInstanceName
                      select x;

            // The instance name must match exactly one FunctionBlockBase in the store; a missing
            // or repeated name rejects the command.
            if (fbs.Count() != 1)
            {
                return false;
            }

            FunctionBlockBase fb = fbs.FirstOrDefault();

            if (fb == null)
            {
                return false;
            }

            //check for port name
            string portName = m.Groups[REGEX_GRP_PORTNAME].Value;
            if (string.IsNullOrWhiteSpace(portName))
            {
                return false;
            }

            // The port name is looked up among both the InPorts and the OutPorts of the block. A
            // name that occurs in both lists, or twice in one, counts as ambiguous.
            var ports = from p in fb.InPorts.Where(x => x.PortName == portName).Cast<FunctionBlockPort>().Concat(fb.OutPorts.Where(x => x.PortName == portName).Cast<FunctionBlockPort>())
                        select p;

            if (ports.Count() != 1)
            {
                return false;
            }

            port = ports.FirstOrDefault();

            if (port == null)
            {
                return false;
            }

            // A port that is a ParameterPort is rejected even when it was found by name.
            if (port is ParameterPort)
            {
                return false;
            }

            //check for variable name
            string variableNameProposal = m.Groups[REGEX_GRP_VARNAME].Value;

            if (string.IsNullOrWhiteSpace(variableNameProposal))
            {
                return false;
            }

            var variables = from v in Safety.Variables
                            where v.Name == variableNameProposal
                            select v;

            // Two or more variables with the same name make the target ambiguous, and the command
            // is refused.
            if (1 < variables.Count())
            {
                return false;
            }

            // From here on the result is true whether or not a variable exists. When none exists,
            // variable stays null and Execute creates a variable under this name.
            variableName = variableNameProposal;

            if (1 == variables.Count())
            {
                variable = variables.FirstOrDefault();

                return variable != null;
            }
            else
            {
                return true;
            }
        }

        public override void Execute(string commandLineText)
        {
            FunctionBlockPort port;
            string variableName;
            Variable variable;

            if (!this.CanExecute(commandLineText, out port, out variableName, out variable))
            {
                return;
            }

            using (Microsoft.VisualStudio.Modeling.Transaction tx = Safety.Store.TransactionManager.BeginTransaction("Set Assigned Variable Name"))
            {
                // A missing variable is created with its two usage sets and added to the
                // application before the usage is recorded, all in the same transaction.
                if (variable == null)
                {
                    variable = Variable.GetOrCreate(variableName, Safety);
                }

                // The usage is recorded the same way for an existing variable and for one just
                // created, inside the same transaction.
                variable.AddUsage(port);

                tx.Commit();
            }
        }
    }
}
