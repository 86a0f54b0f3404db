/*
 * Lets callers test command-line text with CanExecute and run it with Execute.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    public interface ICommandLine
    {
        void Execute(string commandLineText);
        bool CanExecute(string commandLineText);
    }
}
