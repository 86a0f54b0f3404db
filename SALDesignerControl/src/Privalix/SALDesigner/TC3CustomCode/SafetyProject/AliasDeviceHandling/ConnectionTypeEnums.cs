/*
 * Encodes a safety connection's protocol and role in one uint. The mode (master 0x01, slave 0x02)
 * sits in the low byte, and the type takes single bits from 0x100 upward.
 * ConnectionTypeAndModeEnum holds both parts OR-ed together: FSoE 0x100 | master 0x01 gives
 * FSoE_master 0x101. Masking splits a combined value again: 0x2001 & 0xFF = 0x01 (master) and
 * 0x2001 & 0xFFFFFF00 = 0x2000 (TwinSafeScCrc3).
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum ConnectionModeEnum : uint
    {
        /// <summary>
        /// AND a combined value with this to keep only the mode byte.
        /// </summary>
        mask = 0xFF,
        [Description("master")]
        master = 0x01,
        [Description("slave")]
        slave = 0x02,
    }

    public enum ConnectionTypeEnum : uint
    {
        /// <summary>
        /// AND a combined value with this to keep only the type bits and drop the mode byte.
        /// </summary>
        mask = 0xFFFFFF00,
        [Description("FSoE")]
        FSoE = 0x100,
        [Description("PROFIsafe")]
        PROFIsafe = 0x200,
        [Description("TwinSAFE SC CRC 1")]
        TwinSafeScCrc1 = 0x400,
        [Description("TwinSAFE SC CRC 2")]
        TwinSafeScCrc2 = 0x800,
        /// <summary>
        /// 0x1000 is already taken by TwinSafeScCustomCrc, so the numbered CRC types continue at
        /// 0x2000.
        /// </summary>
        [Description("TwinSAFE SC CRC 3")]
        TwinSafeScCrc3 = 0x2000,
        [Description("TwinSAFE SC CRC 4")]
        TwinSafeScCrc4 = 0x4000,
        [Description("TwinSAFE SC CRC 5")]
        TwinSafeScCrc5 = 0x8000,
        [Description("TwinSAFE SC CRC 6")]
        TwinSafeScCrc6 = 0x10000,
        [Description("TwinSAFE SC CRC 7")]
        TwinSafeScCrc7 = 0x20000,
        [Description("TwinSAFE SC CRC 8")]
        TwinSafeScCrc8 = 0x40000,
        [Description("Custom CRC")]
        TwinSafeScCustomCrc = 0x1000,
    }

    /// <summary>
    /// The converter is named by its full type name string rather than by typeof.
    /// </summary>
    [TypeConverter("Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeToStringTypeConverter")]
    public enum ConnectionTypeAndModeEnum : uint
    {
        [Description("FSoE master")]
        FSoE_master = 0x101,
        [Description("FSoE slave")]
        FSoE_slave = 0x102,
        [Description("PROFIsafe master")]
        PROFIsafe_master = 0x201,
        [Description("PROFIsafe slave")]
        PROFIsafe_slave = 0x202,
        [Description("TwinSAFE SC CRC 1 master")]
        TwinSafeScCrc1_master = 0x401,
        [Description("TwinSAFE SC CRC 2 master")]
        TwinSafeScCrc2_master = 0x801,
        [Description("TwinSAFE SC CRC 3 master")]
        TwinSafeScCrc3_master = 0x2001,
        [Description("TwinSAFE SC CRC 4 master")]
        TwinSafeScCrc4_master = 0x4001,
        [Description("TwinSAFE SC CRC 5 master")]
        TwinSafeScCrc5_master = 0x8001,
        [Description("TwinSAFE SC CRC 6 master")]
        TwinSafeScCrc6_master = 0x10001,
        [Description("TwinSAFE SC CRC 7 master")]
        TwinSafeScCrc7_master = 0x20001,
        [Description("TwinSAFE SC CRC 8 master")]
        TwinSafeScCrc8_master = 0x40001,
        [Description("TwinSAFE SC custom CRC master")]
        TwinSafeScCustomCrc_master = 0x1001,
        /// <summary>
        /// Same mask values as in the two enums above, repeated here so a combined value can be
        /// split without casting to them.
        /// </summary>
        TypeMask = 0xFFFFFF00,
        ModeMask = 0xFF,
        [Description("TSoE master")]
        TSoE_master = 0x80001,

    }
}
