using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    /// <summary>
    /// The name and values match the type with the same name in the system manager's type library.
    /// </summary>
    public enum DATATYPE_CHANGES
    {
        DTCG_ADD,
        DTCG_DEL,
    }

    [Guid("28568BF9-C1AC-4922-AB75-F622EC80FCB7")]
    public enum DISABLED_STATE
    {
        SMDS_NOT_DISABLED,
        SMDS_DISABLED,
        SMDS_PARENT_DISABLED,
        SMDS_VARIANT_DISABLED,
    }

    /// <summary>
    /// Works like the standard COM enumerator pattern: pCeltFetched tells how many items came back,
    /// but only one rgVar slot is declared.
    /// </summary>
    [ComImport]
    [Guid("8914D1BA-DA8F-43F6-8A09-16AA563E7D9E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITcSmEnumTreeItem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out ITcSmTreeItem rgVar, out uint pCeltFetched);
    }
}
