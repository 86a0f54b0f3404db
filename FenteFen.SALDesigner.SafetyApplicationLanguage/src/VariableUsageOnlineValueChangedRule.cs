/*
 * Passes a change of a VariableUsage's OnlineValue on to the variable it uses by raising a
 * Variable.OnlineValue change notification at top-level commit. The variable's value is then read
 * again. Usages with no variable are ignored.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(VariableUsage), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableUsageOnlineValueChangedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            if (e.DomainProperty.Id == VariableUsage.OnlineValueDomainPropertyId && e.ModelElement is VariableUsage)
            {
                VariableUsage varUsage = e.ModelElement as VariableUsage;
                if (varUsage != null && varUsage.Variable != null)
                {
                    varUsage.Store.DomainDataDirectory.FindDomainProperty(Variable.OnlineValueDomainPropertyId).NotifyValueChange(varUsage.Variable);
                }
            }
        }
    }
}
