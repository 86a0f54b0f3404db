/*
 * Declares a COM interface, matched by its GUID, whose one method takes a component name as a BSTR
 * and returns a BSTR string.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [ComImport]
    [Guid("2DC71697-BC29-4DB5-93E8-A63F54D252FD")]
    [TypeIdentifier]
    public interface ITcRemoteManager
    {
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetComponentVersion([In, MarshalAs(UnmanagedType.BStr)] string bstrComponent);
    }
}
