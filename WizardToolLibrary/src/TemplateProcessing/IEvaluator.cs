/*
 * Callback contract notified on entering and leaving a production rule and whenever a token is
 * processed.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal interface IEvaluator
    {
        void Enter(ProductionRule rule);
        void Exit(ProductionRule rule);
        void ProcessToken(Token token);
    }
}
