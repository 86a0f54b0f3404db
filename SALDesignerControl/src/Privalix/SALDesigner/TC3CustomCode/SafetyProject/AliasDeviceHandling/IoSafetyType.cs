using System;

using TCatSysManagerLib;



using System.Security.Cryptography;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Flags enum: SafetyAny (0x1E) is the union of SIL1, SIL2, SIL3 and Custom, so a test against
    /// it matches any safety level but not Standard or ProtocolData.
    /// </summary>
    [Flags]
    public enum IoSafetyType
    {
        Unknown = 0x00000000,
        // The names the communication error acknowledge and the data type use for no safety type
        // (same value).
        Unset = Unknown,
        None = Unknown,
        Standard = 0x00000001,
        SafetySil1 = 0x00000002,
        SafetySil2 = 0x00000004,
        SafetySil3 = 0x00000008,
        SafetyCustom = 0x00000010,
        SafetyAny = 0x0000001E,
        /// <summary>
        /// ProtocolData sits in the upper word (0x10000), clear of the safety-level bits, so it can
        /// be combined with them.
        /// </summary>
        ProtocolData = 0x00010000,
    }
}
