using System;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// A renamed variable changes what its ports show as assigned.
    /// </summary>
    [RuleOn(typeof(Variable), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableNameChangedRule : ChangeRule
    {
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            Variable variable = e.ModelElement as Variable;
            if (variable == null || e.DomainProperty.Id != NamedElement.NameDomainPropertyId)
            {
                return;
            }
            DomainPropertyInfo assignedVariable = variable.Store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
            foreach (FbPortUsage usage in variable.Store.ElementDirectory.FindElements<FbPortUsage>().Where(u => u.Variable == variable).ToList())
            {
                if (usage.FunctionBlockPort != null && !usage.FunctionBlockPort.IsDeleted)
                {
                    assignedVariable.NotifyValueChange(usage.FunctionBlockPort);
                }
            }
        }
    }

    /// <summary>
    /// A variable added to an application without its two usage sets (as Variables.AddNew adds it)
    /// gets them, so the 1..1 multiplicity of SourceUsages and TargetUsages holds.
    /// </summary>
    [RuleOn(typeof(Variable), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableAddedRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            Variable variable = e.ModelElement as Variable;
            if (variable == null || variable.Store.InUndoRedoOrRollback || variable.Store.InSerializationTransaction)
            {
                return;
            }
            if (variable.SourceUsages == null)
            {
                variable.SourceUsages = new VariableUsages(variable.Partition);
            }
            if (variable.TargetUsages == null)
            {
                variable.TargetUsages = new VariableUsages(variable.Partition);
            }
        }
    }

    /// <summary>
    /// A link added to an input of a block makes the block's parameter port of the same name read
    /// only (the cam monitor has its own pair of rules).
    /// </summary>
    [RuleOn(typeof(WiredLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    public class DisableParameterPortsRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            InPort port = null;
            if (e.ModelElement is WiredLink) { port = (e.ModelElement as WiredLink).InPort; }
            else if (e.ModelElement is LocalReferenceLink) { port = (e.ModelElement as LocalReferenceLink).InPort; }
            else if (e.ModelElement is GlobalReferenceLink) { port = (e.ModelElement as GlobalReferenceLink).InPort; }
            else if (e.ModelElement is FbPortUsageReferencesFunctionBlockPort) { port = (e.ModelElement as FbPortUsageReferencesFunctionBlockPort).InPort; }
            if (port == null || port.Store.InUndoRedoOrRollback || port.Store.InSerializationTransaction)
            {
                return;
            }
            FunctionBlockBase fb = port.FunctionBlockBase;
            if (fb == null || fb is FBCamMonitor)
            {
                return;
            }
            ParameterPort parameterPort = fb.ParameterPorts.FirstOrDefault(p => p.Name.Equals(port.Name));
            if (parameterPort != null)
            {
                parameterPort.IsReadOnly = true;
            }
        }
    }

    /// <summary>
    /// The rules that act on network swimlanes: the rule classes of this assembly declared on
    /// NetworkSwimLane.
    /// </summary>
    public static class NetworkSwimLaneRulesHelper
    {
        public static Type[] GetCustomNetworkSwimLaneRules()
        {
            Type[] types;
            try
            {
                types = typeof(NetworkSwimLaneRulesHelper).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose base lives in an assembly that cannot be loaded are left aside.
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(IsNetworkSwimLaneRule).ToArray();
        }

        private static bool IsNetworkSwimLaneRule(Type type)
        {
            try
            {
                return typeof(Rule).IsAssignableFrom(type) && !type.IsAbstract &&
                       type.GetCustomAttributes(typeof(RuleOnAttribute), false).Cast<RuleOnAttribute>().Any(a => a.TypeApplyTo == typeof(NetworkSwimLane));
            }
            catch (TypeLoadException)
            {
                // A type built on an assembly that cannot be loaded here is no swimlane rule.
                return false;
            }
        }
    }

    /// <summary>
    /// Where a prototype being merged was copied from ("Toolbox" for the toolbox's prototypes);
    /// kept with the prototype.
    /// </summary>
    public static class CopyOriginContext
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ElementGroupPrototype, string> origins =
            new System.Runtime.CompilerServices.ConditionalWeakTable<ElementGroupPrototype, string>();

        public static void SetCopyOrigin(ElementGroupPrototype prototype, string origin)
        {
            origins.Remove(prototype);
            origins.Add(prototype, origin);
        }

        public static string GetCopyOrigin(ElementGroupPrototype prototype)
        {
            string origin;
            return prototype != null && origins.TryGetValue(prototype, out origin) ? origin : null;
        }
    }
}
