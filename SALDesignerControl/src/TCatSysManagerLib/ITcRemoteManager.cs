using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    /// <summary>
    /// There is no InterfaceType attribute here, so the default COM interface kind applies, unlike
    /// the other declarations, which are IUnknown.
    /// </summary>
    [ComImport]
    [Guid("2DC71697-BC29-4DB5-93E8-A63F54D252FD")]
    public interface ITcRemoteManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetComponentVersion([In] [MarshalAs(UnmanagedType.BStr)] string bstrComponent);

        /// <summary>
        /// Sets the version of a component to load ("default" for the installed default).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetComponentVersion([In] [MarshalAs(UnmanagedType.BStr)] string bstrComponent, [In] [MarshalAs(UnmanagedType.BStr)] string bstrVersion);
    }
}
