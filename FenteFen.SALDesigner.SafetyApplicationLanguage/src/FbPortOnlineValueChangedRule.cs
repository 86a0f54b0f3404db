/*
 * Makes a change to a function block port's OnlineValue reach every FbPortUsage that refers to
 * that port. At top-level commit it raises a VariableUsage.OnlineValue change notification on each
 * usage.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(FunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class FbPortOnlineValueChangedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            FunctionBlockPort port = e.ModelElement as FunctionBlockPort;
            if (port != null && (e.DomainProperty.Id == FunctionBlockPort.OnlineValueDomainPropertyId || e.DomainProperty.Id == FunctionBlockPort.OnlineValueDomainPropertyId))
            {
                if (port.FbPortUsages != null)
                {
                    // The property info is looked up once and reused for every usage.
                    // NotifyValueChange only raises change events so that dependents read the
                    // value again; it writes nothing.
                    DomainPropertyInfo variableUsageOnlineValueDomainPropertyInfo = port.Store.DomainDataDirectory.FindDomainProperty(VariableUsage.OnlineValueDomainPropertyId);
                    foreach (FbPortUsage item in port.FbPortUsages)
                    {
                        variableUsageOnlineValueDomainPropertyInfo.NotifyValueChange(item);
                    }
                }
            }
        }
    }
}
