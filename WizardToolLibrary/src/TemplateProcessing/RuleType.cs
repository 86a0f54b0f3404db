/*
 * Lists the grammar rule kinds for template parsing and how often a rule element may occur; both
 * enums start at 1, so 0 is not a defined member of either.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal enum RuleType
    {
        Template = 1,
        Block = 2,
        Text = 3,
        IfStatement = 4,
        ElseStatement = 5,
        OutputStatement = 6,
        Expression = 7,
        ExpressionTail = 8,
        Term = 9,
        TermTail = 10,
        Factor = 11,
        FactorTail = 12,
        Atom =13,
        Output = 14
    }

    internal enum ProductionRuleElementOccurrence
    {
        OneTime = 1,
        OneOrMoreTimes = 2,
    }
}
