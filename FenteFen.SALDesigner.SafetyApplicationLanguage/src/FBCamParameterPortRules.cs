/*
 * Keeps the read-only flag of an FBCamMonitor's parameter ports in step with whether the input
 * port of the same name is connected. An add rule and a delete rule both fire at top-level commit
 * for four kinds of link and take the InPort end of the link. The add rule locks the matching
 * parameter port. The delete rule unlocks it only once that input has no connection left.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(WiredLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class DisableFBCamMonitorParameterPortsRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            InPort port = null;
            // Each branch reads the InPort end of its own link type; any other element leaves the
            // rule with no effect.
            if (e.ModelElement is WiredLink) { port = (e.ModelElement as WiredLink).InPort; }
            else if (e.ModelElement is LocalReferenceLink) { port = (e.ModelElement as LocalReferenceLink).InPort; }
            else if (e.ModelElement is GlobalReferenceLink) { port = (e.ModelElement as GlobalReferenceLink).InPort; }
            else if (e.ModelElement is FbPortUsageReferencesFunctionBlockPort) { port = (e.ModelElement as FbPortUsageReferencesFunctionBlockPort).InPort; }
            else { return; }

            // Undo, redo, rollback and serialization are skipped, so loading or replaying a model
            // leaves the stored flags as they are.
            if (port != null && !port.Store.InUndoRedoOrRollback && !port.Store.InSerializationTransaction)
            {
                FBCamMonitor fb = port.FunctionBlockBase as FBCamMonitor;
                if (fb != null)
                {
                    foreach (var p in fb.ParameterPorts)
                    {
                        // Names are matched exactly and case-sensitively, and only the first
                        // parameter port with that name is changed.
                        if (p.Name.Equals(port.Name))
                        {
                            p.IsReadOnly = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    [RuleOn(typeof(WiredLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class EnableFBCamMonitorParameterPortsRule : DeleteRule
    {
        public override void ElementDeleted(ElementDeletedEventArgs e)
        {
            base.ElementDeleted(e);
            InPort port = null;
            if (e.ModelElement is WiredLink) { port = (e.ModelElement as WiredLink).InPort; }
            else if (e.ModelElement is LocalReferenceLink) { port = (e.ModelElement as LocalReferenceLink).InPort; }
            else if (e.ModelElement is GlobalReferenceLink) { port = (e.ModelElement as GlobalReferenceLink).InPort; }
            else if (e.ModelElement is FbPortUsageReferencesFunctionBlockPort) { port = (e.ModelElement as FbPortUsageReferencesFunctionBlockPort).InPort; }
            else { return; }

            if (port != null && !port.Store.InUndoRedoOrRollback && !port.Store.InSerializationTransaction)
            {
                FBCamMonitor fb = port.FunctionBlockBase as FBCamMonitor;
                // A port can have several links, so deleting one does not unlock the parameter
                // while IsConnected still reports another link.
                if (fb != null && !port.IsConnected)
                {
                    foreach (var p in fb.ParameterPorts)
                    {
                        if (p.Name.Equals(port.Name))
                        {
                            p.IsReadOnly = false;
                            break;
                        }
                    }
                }
            }
        }
    }
}
