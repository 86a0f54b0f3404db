/*
 * Declares a COM interface, bound by its GUID and based on IUnknown, that reads an EtherCAT
 * slave's vendor id and product code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("7111C292-9A3D-43B4-9291-1DB6C3B6AFFB")]
    public interface ITcEtherCATSlave
    {
        /// <summary>
        /// COM calls go by vtable slot, and slots follow declaration order, so these getters must
        /// not be reordered.
        /// </summary>
        [DispId(0x60010000)]
        uint vendorId
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(0x60010001)]
        uint ProductCode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
