/*
 * Passes a change of a VariableUsage's DataType on to its variable by raising a Variable.DataType
 * change notification at top-level commit; usages with no variable are ignored. Together with the
 * port data type rule, a port's type change reaches its port usages and then their variables.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(VariableUsage), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableUsagePortDataTypeChangedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            if (e.DomainProperty.Id == VariableUsage.DataTypeDomainPropertyId && e.ModelElement is VariableUsage)
            {
                VariableUsage varUsage = e.ModelElement as VariableUsage;
                if (varUsage != null && varUsage.Variable != null)
                {
                    varUsage.Store.DomainDataDirectory.FindDomainProperty(Variable.DataTypeDomainPropertyId).NotifyValueChange(varUsage.Variable);
                }
            }
        }
    }
}
