/*
 * Abstract base for port assignment editors: subclasses supply CanEdit and Edit, and share one
 * check of whether a model transaction may be opened on a port.
 */
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    abstract class FbPortAssignmentEditorBase : IFbPortAssignmentEditor
    {
        public abstract bool CanEdit(FunctionBlockPort port);
        public abstract void Edit(FunctionBlockPort port);

        protected bool IsTransactionPossible(FunctionBlockPort port)
        {
            Store store = port?.Store;
            SafetyApplication sa = port?.SafetyApplication;
            // A null port gets past the null-conditional reads above, and this check then returns
            // false before any member of port or store is used.
            return port != null && 
                    !port.IsDeleted && 
                    !port.IsDeleting &&
                    store != null && 
                    !store.InSerializationTransaction && 
                    !store.InUndoRedoOrRollback && 
                    !sa.IsInOnlineDataView;
        }
    }
}
