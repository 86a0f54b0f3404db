/*
 * Bit flags classifying an IO's data, so one value can combine a safety level with Standard or
 * ProtocolData.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface
{
    [Flags]
    public enum ExchangeIoSafetyType
    {
        Unknown = 0,
        Standard = 1 << 0,
        SafetySil1 = 1 << 1,
        SafetySil2 = 1 << 2,
        SafetySil3 = 1 << 3,
        SafetyCustom = 1 << 4,
        /// <summary>
        /// (1 &lt;&lt; 5) - 2 = 32 - 2 = 30 = 2 + 4 + 8 + 16, which sets bits 1 to 4 and leaves
        /// Standard's bit 0 clear.
        /// </summary>
        SafetyAny = (1 << 5) - 2,  // sum of all safety types
        ProtocolData = 1 << 16
    }
}
