/*
 * Declares a COM interface that reports a deleted tree item to a project node, with the item
 * marshalled as a COM interface pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CCD4138C-3D50-498A-B2DC-C856A700A908")]
    public interface ITcProjectNodeAO
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TreeItemDeleted([In] [MarshalAs(UnmanagedType.Interface)] ITcSmTreeItem pItem);
    }
}
