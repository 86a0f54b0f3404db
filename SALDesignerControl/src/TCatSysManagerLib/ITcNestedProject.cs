/*
 * Declares a COM interface through which a nested project learns of data type additions or
 * deletions, identified by type GUID. It also learns of target state changes, given as ADS state,
 * device state and restart index.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("95DA4822-3076-4DCC-A154-039854E92637")]
    public interface ITcNestedProject
    {
        /// <summary>
        /// The GUID is passed by reference as an input-only COM parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DatatypeChanged([In] ref Guid typeGuid, [In] DATATYPE_CHANGES changeType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TargetStateChanged([In] ushort adsState, [In] ushort deviceState, [In] ushort restartIndex);
    }
}
