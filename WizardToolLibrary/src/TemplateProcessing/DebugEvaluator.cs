namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// Sample evaluator
    /// </summary>
    internal class DebugEvaluator : IEvaluator
    {

        #region IEvaluator Members

        // See IEvaluator.Enter
        public void Enter(ProductionRule rule)
        {
        }

        // See IEvaluator.Exit
        public void Exit(ProductionRule rule)
        {
        }

        // See IEvaluator.ProcessToken
        public void ProcessToken(Token token)
        {
        }
        #endregion
    }
}
