/*
 * Alias device kinds as bit flags, so they can be combined; 2 is not used, and Unknown (0) means
 * no flag is set.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    [Flags]
    public enum AliasDeviceTypeEnum
    {
        Unknown = 0,
        Standard = 1,
        Esi = 4,
        LegacyKL = 8,
        CustomFSoE = 16,
        PROFIsafe = 32,
    }
}
