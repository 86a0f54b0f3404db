/*
 * Runs a layout pass over a SafetyApplication inside one store transaction, while subclasses do
 * the actual shape placement in LayoutWithoutTransaction.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
    using Microsoft.VisualStudio.Modeling;

    public abstract class AbstractLayoutCreator : ILayoutCreator
    {
        #region Public Methods

        public abstract void LayoutWithoutTransaction(SafetyApplication application);

        public virtual void Layout(SafetyApplication application)
        {
            // If LayoutWithoutTransaction throws, the transaction is disposed without Commit, so
            // the store rolls back any partial moves.
            using (Transaction transaction = application.Store.TransactionManager.BeginTransaction("Layout"))
            {
                LayoutWithoutTransaction(application);
                transaction.Commit();
            }
        }

        #endregion

        #region Constructor

        protected AbstractLayoutCreator()
        {
        }

        #endregion Constructor
    }
}
