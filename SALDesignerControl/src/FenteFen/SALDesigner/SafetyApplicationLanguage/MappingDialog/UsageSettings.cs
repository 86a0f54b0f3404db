/*
 * Filter choice: unused items only is 1, used and unused is 2.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    [Flags]
    public enum UsageSettings
    {
        UnusedOnly = 1,
        UsedAndUnused = 2
    }
}
