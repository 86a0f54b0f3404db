using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// The read and write masks take separate bytes, so rw equals ro | wo.
    /// </summary>
    [Flags]
    public enum AccessEnum : int
    {
        //   r____
        /// <summary>
        /// Read-only (r____)
        /// </summary>
        ro = 0xff,

        //   _w___
        /// <summary>
        /// Write-only (_w___)
        /// </summary>
        wo = 0xff00,

        //   rw___
        /// <summary>
        /// Read-write (rw___)
        /// </summary>
        rw = 0xffff,
    }
}
