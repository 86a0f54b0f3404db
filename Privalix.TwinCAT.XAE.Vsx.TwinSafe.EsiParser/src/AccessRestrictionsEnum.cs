using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// Bits: 1 = PreOp, 2 = SafeOp, 4 = Op. Combined values are their OR, e.g. PreOP_OP = 1 | 4 =
    /// 5.
    /// </summary>
    [Flags]
    public enum AccessRestrictionsEnum : int
    {
        //   _____ Safe-Operational
        //  |____ Pre-Operational
        //  | _
        // PS O

        /// <summary>
        /// No restrictions (___)
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Pre-Operational (P__)
        /// </summary>
        PreOp = 0x1,
        /// <summary>
        /// Pre-Operational and Safe-Operational (PS_)
        /// </summary>
        PreOP_SafeOP = 0x3,
        /// <summary>
        /// Pre-Operational and Operational (P_O)
        /// </summary>
        PreOP_OP = 0x5,

        //   _____ Safe-Operational
        //  |____ Pre-Operational
        //  | _
        // PS O

        /// <summary>
        /// Safe-Operational (_S_)
        /// </summary>
        SafeOP = 0x2,
        /// <summary>
        /// Safe-Operational and Operational (_SO)
        /// </summary>
        SafeOP_OP = 0x6,

        //   _____ Safe-Operational
        //  |____ Pre-Operational
        //  | _
        // PS O

        /// <summary>
        /// Operational (__O)
        /// </summary>
        OP = 0x4,

        /// <summary>
        /// All (PSO)
        /// </summary>
        All = 0x7,
    }
}
