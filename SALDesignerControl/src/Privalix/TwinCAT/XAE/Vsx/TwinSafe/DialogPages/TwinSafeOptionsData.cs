using System;
using System.Runtime.InteropServices;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    /// <summary>
    /// Base of the option data a custom options page shows and hands out as its automation
    /// object; the derived data class holds the option values.
    /// </summary>
    [CLSCompliant(false), ComVisible(true)]
    public abstract class TwinSafeOptionsData
    {
    }
}
