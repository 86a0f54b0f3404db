/*
 * Keeps function block ports' LocalReferenceLinkPath notifications current when a name that the
 * rule watches changes. For a renamed network the change rule collects every port of its blocks;
 * for a renamed block instance, that block's ports; for a renamed port, the port itself. It hands
 * these ports to the helper, which looks up the path property once and raises a change
 * notification on each port still in the model. Nothing is written to the ports; only
 * notifications are raised.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class LocalReferenceLinkPathChangeRulesHelper
    {
        /// <summary>
        /// Returns the single rule type defined in this file, as a new array on each call.
        /// </summary>
        public static System.Type[] GetLocalReferenceLinkPathChangeRules()
        {
            return new System.Type[]
            {
                typeof(LocalReferenceLinkPathPartRenamedRule),
            };
        }

        /// <summary>
        /// Single-port overload that wraps the port in a one-item array.
        /// </summary>
        public static void NotifyLocalReferenceLinkPathChanged(FunctionBlockPort affectedPort)
        {
            NotifyLocalReferenceLinkPathChanged(new FunctionBlockPort[] { affectedPort });
        }

        public static void NotifyLocalReferenceLinkPathChanged(IEnumerable<FunctionBlockPort> affectedPorts)
        {
            if (affectedPorts != null)
            {
                // The first port supplies the store used for the property lookup for the whole
                // sequence. An empty sequence or a null first item ends the call without notifying
                // anyone.
                FunctionBlockPort affectedPort = affectedPorts.FirstOrDefault<FunctionBlockPort>();
                if (affectedPort != null)
                {
                    DomainPropertyInfo lrLinkPathPropertyInfo = affectedPort.Store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.LocalReferenceLinkPathDomainPropertyId);
                    if (lrLinkPathPropertyInfo != null)
                    {
                        NotifyLocalReferenceLinkPathChanged(affectedPorts, lrLinkPathPropertyInfo);
                    }
                }
            }
        }

        private static void NotifyLocalReferenceLinkPathChanged(IEnumerable<FunctionBlockPort> affectedPorts, DomainPropertyInfo domainPropertyInfo)
        {
            if (affectedPorts != null && domainPropertyInfo != null)
            {
                foreach (FunctionBlockPort item in affectedPorts)
                {
                    // Ports that are already deleted or are being deleted are skipped, so only
                    // ports still in the model are notified.
                    if (!item.IsDeleted && !item.IsDeleting)
                    {
                        domainPropertyInfo.NotifyValueChange(item);
                    }
                }
            }
        }
    }

    [RuleOn(typeof(Network), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FunctionBlockBase), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class LocalReferenceLinkPathPartRenamedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);

            List<FunctionBlockPort> affectedPorts = new List<FunctionBlockPort>();

            // IsDerivedFrom also accepts subclasses of Network. The property check stops other
            // Network changes from starting any work.
            if (e.DomainClass.IsDerivedFrom(Network.DomainClassId) && e.DomainProperty.Id == Network.NetworkNameDomainPropertyId)
            {
                Network network = (e.ModelElement as Network);
                if (network != null)
                {
                    // The inputs and then the outputs of every block in the network are added;
                    // blocks with no ports add nothing.
                    affectedPorts.AddRange(network.FunctionBlockBases.SelectMany(fb => fb.InPorts));
                    affectedPorts.AddRange(network.FunctionBlockBases.SelectMany(fb => fb.OutPorts));
                }
            }
            else if (e.DomainClass.IsDerivedFrom(FunctionBlockBase.DomainClassId) && e.DomainProperty.Id == FunctionBlockBase.InstanceNameDomainPropertyId)
            {
                FunctionBlockBase fb = (e.ModelElement as FunctionBlockBase);
                if (fb != null)
                {
                    affectedPorts.AddRange(fb.InPorts);
                    affectedPorts.AddRange(fb.OutPorts);
                }
            }
            else if (e.DomainClass.IsDerivedFrom(FunctionBlockPort.DomainClassId) && e.DomainProperty.Id == FunctionBlockPort.PortNameDomainPropertyId)
            {
                FunctionBlockPort port = (e.ModelElement as FunctionBlockPort);
                if (port != null)
                {
                    affectedPorts.Add(port);
                }
            }

            // Any other property change leaves the list empty, and then no notification is raised.
            if (affectedPorts.Count > 0)
            {
                LocalReferenceLinkPathChangeRulesHelper.NotifyLocalReferenceLinkPathChanged(affectedPorts);
            }
        }
    }
}
