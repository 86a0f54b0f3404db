/*
 * Lists the kinds of template operation (conditionals, output and loops), with explicit values
 * starting at 1.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal enum OperationKind
    {
        If = 1,
        Else = 2,
        EndIf = 3,
        Output = 4,
        Loop = 5,
        EndLoop = 6,
    }
}
