/*
 * Passes on the side effects of port property changes at top-level commit. When PortDataType
 * changes, the rule signals the type-dependent properties of an InPort (MaxDeviation) or an
 * OutPort (both replacement values). It also signals the DataType shown on each FbPortUsage of the
 * port, so dependents read these again. When Timing changes on a parameter port of an FBSLP block,
 * the block recomputes its scaled parameters if the port's name contains "turn".
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [RuleOn(typeof(FunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class FunctionBlockPortPortDataTypeChangedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            if (e.DomainProperty.Id == FunctionBlockPort.PortDataTypeDomainPropertyId)
            {
                // InPort is tested first and each branch returns, so a port that is neither an
                // InPort nor an OutPort is left alone.
                if (e.ModelElement is InPort)
                {
                    InPort port = e.ModelElement as InPort;
                    port.Store.DomainDataDirectory.FindDomainProperty(InPort.MaxDeviationDomainPropertyId).NotifyValueChange(port);
                    NotifyVariableUsages(port);
                    return;
                }

                if (e.ModelElement is OutPort)
                {
                    OutPort port = e.ModelElement as OutPort;
                    port.Store.DomainDataDirectory.FindDomainProperty(OutPort.ReplacementValueDomainPropertyId).NotifyValueChange(port);
                    port.Store.DomainDataDirectory.FindDomainProperty(OutPort.ReplacementValueGroupNotInRunDomainPropertyId).NotifyValueChange(port);
                    NotifyVariableUsages(port);
                    return;
                }
            }
            else if (e.DomainProperty.Id == ParameterPort.TimingDomainPropertyId)
            {
                if (e.ModelElement is ParameterPort)
                {
                    ParameterPort port = e.ModelElement as ParameterPort;
                    if (port.FbBase is FBSLP)
                    {
                        FBSLP fb = port.FbBase as FBSLP;
                        if (port.Name.Contains("turn"))
                            fb.UpdateScaledParameters();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Raises a change notification for VariableUsage.DataType on every usage of the port; a
        /// null usage collection means there is nothing to notify.
        /// </summary>
        private void NotifyVariableUsages(FunctionBlockPort port)
        {
            if (port.FbPortUsages != null)
            {
                DomainPropertyInfo pdtPropertyInfo = port.Store.DomainDataDirectory.FindDomainProperty(VariableUsage.DataTypeDomainPropertyId);
                foreach (FbPortUsage item in port.FbPortUsages)
                {
                    pdtPropertyInfo.NotifyValueChange(item);
                }
            }
        }
    }
}
