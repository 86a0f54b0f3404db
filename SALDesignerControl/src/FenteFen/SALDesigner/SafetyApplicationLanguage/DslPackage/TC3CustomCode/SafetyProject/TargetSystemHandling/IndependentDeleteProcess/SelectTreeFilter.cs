/*
 * Carries the selection criteria handed down the tree. Boxes match against the allowed
 * target-system subtypes; the dip-switch flag starts true and the optional object id starts unset.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public class SelectTreeFilter
    {
        internal List<TargetSystemTemplateSettings.TargetSystemSubType> AllowedTypes { get; set; }
        internal bool AllowViewDevicesWithDipSwitch { get; set; }
        internal uint? ObjectId { get; set; }

        internal SelectTreeFilter(List<TargetSystemTemplateSettings.TargetSystemSubType> allowedTypes)
        {
            AllowedTypes = allowedTypes;
            AllowViewDevicesWithDipSwitch = true;
        }
    }
}
