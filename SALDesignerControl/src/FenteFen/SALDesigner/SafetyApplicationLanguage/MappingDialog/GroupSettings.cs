/*
 * Flags in which All, 3, combines Local 1 with Other 2.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    [Flags]
    public enum GroupSettings
    {
        None = 0,
        Local = 1,
        Other = 2,
        All = 3
    }
}
