/*
 * Keeps the AssignedVariable value of function block ports current for anything that watches it.
 * An add rule and a delete rule fire at top-level commit for four link types that tie ports to
 * usages and to local or global references. Each rule works out which port or ports the added or
 * removed link touches. For each such port it raises a value-change notification for the
 * AssignedVariable property through the store's domain data directory. Nothing in the model is
 * written; only change notifications are raised.
 */
#region Using directives

using System.Drawing;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MsPoint = System.Drawing.Point;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Variable Rules

    #region Add Rules

    /// <summary>
    /// Each attribute registers the rule for one link type. All four types share this one handler,
    /// so the DomainClass checks in the method tell them apart.
    /// </summary>
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableUsageAddedRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);

            // A port usage link notifies the port it refers to and then stops.
            if (e.DomainClass.Id == FbPortUsageReferencesFunctionBlockPort.DomainClassId)
            {
                FbPortUsageReferencesFunctionBlockPort portUsage = e.ModelElement as FbPortUsageReferencesFunctionBlockPort;
                if (null != portUsage && null != portUsage.FunctionBlockPort)
                {
                    Store store = portUsage.Store;

                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(portUsage.FunctionBlockPort);
                    return;
                }
            }
            // A local reference link joins two ports, so both the source end and the target end
            // are notified while they still exist.
            if (e.DomainClass.Id == LocalReferenceLink.DomainClassId)
            {
                LocalReferenceLink link = e.ModelElement as LocalReferenceLink;
                if (null != link)
                {
                    if (null != link.SourceFunctionBlockPort && !link.SourceFunctionBlockPort.IsDeleted)
                    {
                        Store store = link.Store;
                        DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                        isUsedBy.NotifyValueChange(link.SourceFunctionBlockPort);
                    }
                    if (null != link.TargetFunctionBlockPort && !link.TargetFunctionBlockPort.IsDeleted)
                    {
                        Store store = link.Store;
                        DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                        isUsedBy.NotifyValueChange(link.TargetFunctionBlockPort);
                        return;
                    }
                }
            }
            // A global reference link touches a single port, and only that port is notified.
            if (e.DomainClass.Id == GlobalReferenceLink.DomainClassId)
            {
                GlobalReferenceLink link = e.ModelElement as GlobalReferenceLink;
                if (null != link && null != link.FunctionBlockPort && !link.FunctionBlockPort.IsDeleted)
                {
                    Store store = link.Store;
                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(link.FunctionBlockPort);
                    return;
                }
            }
            // A port-to-global-variable link also touches a single port. This branch is the last
            // check, so it needs no early return.
            if (e.DomainClass.Id == FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId)
            {
                FunctionBlockPortHasFbPortGlobalVariableReferences link = e.ModelElement as FunctionBlockPortHasFbPortGlobalVariableReferences;
                if (null != link && null != link.FunctionBlockPort && !link.FunctionBlockPort.IsDeleted)
                {
                    Store store = link.Store;
                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(link.FunctionBlockPort);
                }
            }
        }
    }

    #endregion

    #region Delete Rules

    /// <summary>
    /// Covers the same four link types as the add rule and handles them the same way once a link is
    /// removed.
    /// </summary>
    [RuleOn(typeof(FbPortUsageReferencesFunctionBlockPort), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(LocalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(GlobalReferenceLink), FireTime = TimeToFire.TopLevelCommit)]
    [RuleOn(typeof(FunctionBlockPortHasFbPortGlobalVariableReferences), FireTime = TimeToFire.TopLevelCommit)]
    public class VariableUsageDeleteRule : DeleteRule
    {
        public override void ElementDeleted(ElementDeletedEventArgs e)
        {
            base.ElementDeleted(e);
            if (e.DomainClass.Id == FbPortUsageReferencesFunctionBlockPort.DomainClassId)
            {
                FbPortUsageReferencesFunctionBlockPort portUsage = e.ModelElement as FbPortUsageReferencesFunctionBlockPort;
                // The port may itself be removed in the same transaction, so ports that are
                // already deleted are skipped and only surviving ports are notified.
                if (null != portUsage && null != portUsage.FunctionBlockPort && !portUsage.FunctionBlockPort.IsDeleted)
                {
                    Store store = portUsage.Store;
                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(portUsage.FunctionBlockPort);
                    return;
                }
            }
            // Both ends of a removed local reference link are checked separately, because either
            // port may be gone while the other remains.
            if (e.DomainClass.Id == LocalReferenceLink.DomainClassId)
            {
                LocalReferenceLink link = e.ModelElement as LocalReferenceLink;
                if (null != link)
                {
                    if (null != link.SourceFunctionBlockPort && !link.SourceFunctionBlockPort.IsDeleted)
                    {
                        Store store = link.Store;
                        DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                        isUsedBy.NotifyValueChange(link.SourceFunctionBlockPort);
                    }
                    if (null != link.TargetFunctionBlockPort && !link.TargetFunctionBlockPort.IsDeleted)
                    {
                        Store store = link.Store;
                        DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                        isUsedBy.NotifyValueChange(link.TargetFunctionBlockPort);
                        return;
                    }
                }
            }
            if (e.DomainClass.Id == GlobalReferenceLink.DomainClassId)
            {
                GlobalReferenceLink link = e.ModelElement as GlobalReferenceLink;
                if (null != link && null != link.FunctionBlockPort && !link.FunctionBlockPort.IsDeleted)
                {
                    Store store = link.Store;
                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(link.FunctionBlockPort);
                    return;
                }
            }
            // A removed port-to-global-variable link notifies its port only if that port has not
            // been deleted as well.
            if (e.DomainClass.Id == FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId)
            {
                FunctionBlockPortHasFbPortGlobalVariableReferences link = e.ModelElement as FunctionBlockPortHasFbPortGlobalVariableReferences;
                if (null != link && null != link.FunctionBlockPort && !link.FunctionBlockPort.IsDeleted)
                {
                    Store store = link.Store;
                    DomainPropertyInfo isUsedBy = store.DomainDataDirectory.FindDomainProperty(FunctionBlockPort.AssignedVariableDomainPropertyId);
                    isUsedBy.NotifyValueChange(link.FunctionBlockPort);
                }
            }
        }
    }

    #endregion

    #endregion
}
