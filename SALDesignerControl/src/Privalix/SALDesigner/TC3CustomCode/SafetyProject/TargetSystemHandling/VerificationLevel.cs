/*
 * Bit flags that select verifications: the low 32 bits are logic checks and the high 32 bits are
 * hardware checks.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{

    [Flags]
    public enum VerificationLevel : ulong
    {
        /// <summary>
        /// The only individual check defined here, bit 0 of the logic half.
        /// </summary>
        Logic_SafeInPortHasOnlySafeInputMapping = 0x1,

        CompleteLogic = 0x00000000ffffffff,
        CompleteHardware = 0xffffffff00000000,
        Complete = 0xffffffffffffffff,
    }
}
