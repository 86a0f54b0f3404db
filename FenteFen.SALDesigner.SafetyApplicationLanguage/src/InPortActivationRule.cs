/*
 * Activates an input port when a link that feeds it is added. The links covered are wired links,
 * local and global reference links, usage-to-port references and global variable references on a
 * port. The rule runs at top-level commit. It does nothing during undo, redo, rollback or
 * serialization, so loading or replaying a model does not activate ports again.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(WiredLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FbPortGlobalVariableReference), FireTime = TimeToFire.TopLevelCommit)]
    public class InPortActivationRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            InPort port = null;
            if (e.ModelElement is WiredLink) { port = (e.ModelElement as WiredLink).InPort; }
            else if (e.ModelElement is LocalReferenceLink) { port = (e.ModelElement as LocalReferenceLink).InPort; }
            else if (e.ModelElement is GlobalReferenceLink) { port = (e.ModelElement as GlobalReferenceLink).InPort; }
            else if (e.ModelElement is FbPortUsageReferencesFunctionBlockPort) { port = (e.ModelElement as FbPortUsageReferencesFunctionBlockPort).InPort; }
            else if (e.ModelElement is FbPortGlobalVariableReference) { port = (e.ModelElement as FbPortGlobalVariableReference).FunctionBlockPort as InPort; }
            else { return; }

            if (port != null && !port.Store.InUndoRedoOrRollback && !port.Store.InSerializationTransaction)
            {
                port.ActivatePort();
            }
        }
    }
}
