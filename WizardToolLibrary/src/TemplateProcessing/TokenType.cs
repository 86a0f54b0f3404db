/*
 * Lists the token kinds: template operators, arithmetic, comparison and logical operators,
 * parentheses, identifiers, strings, whitespace and a catch-all symbol.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal enum TokenType
    {
        OpOutput = 1,
        OpIf = 2,
        OpElse = 3,
        OpEndif = 4,
        OpLoop = 5,
        OpEndloop = 6,
        EndOp = 7,
        Add = 8,
        Sub = 9,
        Assign = 10,
        NotEqual = 11,
        Equal = 12,
        Or = 13,
        And = 14,
        Not = 15,
        LeftParen = 16,
        RightParen = 17,
        IdentifierString = 18,
        String = 19,
        WhiteSpace = 20,
        AnySymbol = 21
    }
}
