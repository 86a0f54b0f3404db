/*
 * Abstract base for the command types. Each command says whether it accepts a command text in
 * CanExecute and carries it out in Execute, working on the SafetyApplication that
 * CommandLineHandler.AddCommandLine assigns to Safety.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    public abstract class CommandLineBase : ICommandLine
    {
        /// <summary>
        /// Shared pattern pieces for identifiers and type keywords; the derived commands write the
        /// same pieces directly into their own patterns.
        /// </summary>
        protected const string REGEX_SUBPART_FBNAME = "[a-zA-Z_][a-zA-Z0-9_]*";
        protected const string REGEX_SUBPART_FBTYPE = "[a-zA-Z0-9]+";
        protected const string REGEX_SUBPART_NETNAME = "[a-zA-Z_][a-zA-Z0-9_]*";
        protected const string REGEX_SUBPART_PORTNAME = "[a-zA-Z_][a-zA-Z0-9_]*";
        protected const string REGEX_SUBPART_VARNAME = "[a-zA-Z_][a-zA-Z0-9_]*";

        private CommandLineHandler mCommandLineHandler;

        private SafetyApplication mSafety;
        /// <summary>
        /// Stays null until a CommandLineHandler registers the command. While it is null, the
        /// derived CanExecute methods return false.
        /// </summary>
        public SafetyApplication Safety
        {
            get { return mSafety; }
            set { this.mSafety = value; }
        }

        public CommandLineBase(CommandLineHandler commandLineHandler)
        {
            this.mCommandLineHandler = commandLineHandler;
        }

        public abstract void Execute(string commandLineText);

        public abstract bool CanExecute(string commandLineText);
    }
}
