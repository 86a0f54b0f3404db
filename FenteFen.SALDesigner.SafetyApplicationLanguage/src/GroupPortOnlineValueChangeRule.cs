/*
 * When a SafetyApplication's OnlineValueGroupPorts property changes, raises a
 * VariableUsage.OnlineValue change notification on GroupPortUsage elements at top-level commit.
 * Each usage then reads its online value again.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(SafetyApplication), FireTime = TimeToFire.TopLevelCommit)]
    public class GroupPortOnlineValueChangeRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            SafetyApplication safetyApplication = e.ModelElement as SafetyApplication;
            if (safetyApplication != null && e.DomainProperty.Id == SafetyApplication.OnlineValueGroupPortsDomainPropertyId)
            {
                DomainPropertyInfo variableUsageOnlineValueDomainPropertyInfo = safetyApplication.Store.DomainDataDirectory.FindDomainProperty(VariableUsage.OnlineValueDomainPropertyId);                
                // The search covers the whole store, not only this application's children, so
                // every GroupPortUsage in the store is notified.
                foreach (GroupPortUsage gpu in safetyApplication.Store.ElementDirectory.FindElements<GroupPortUsage>())
                {
                    variableUsageOnlineValueDomainPropertyInfo.NotifyValueChange(gpu);
                }
            }
        }
    }
}
