/*
 * Flags in which Both, 3, combines Type 1 with Size 2.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    [Flags]
    public enum VariableTypeSettings
    {
        None = 0,
        Type = 1,
        Size = 2,
        Both = 3
    }
}
