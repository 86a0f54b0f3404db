/*
 * Declares the COM interop interface ITcEnumTypeGuid, whose single Next method takes a requested
 * count and returns one GUID plus the number fetched.
 */
using System;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B00C3739-8A59-4546-BAAF-24080D12BB1D")]
    [ComImport()]
    public interface ITcEnumTypeGuid
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Next([In] uint celt, out Guid rgVar, out uint pCeltFetched);
    }
}
