/*
 * COM interop view of a project filter, matched by GUID, with a readable and writable BStr name
 * and a method that adds a file to the filter by path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    [ComImport]
    [Guid("3EEA69D5-3A07-426F-8969-0A9FFC45A1FC")]
    [TypeIdentifier]
    public interface VCFilter : VCProjectItem
    {
        [DispId(2342)]
        string Name
        {
            [DispId(2342)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2342)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The added item comes back untyped, marshalled as an IDispatch object rather than as a
        /// typed interface.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(2348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object AddFile([MarshalAs(UnmanagedType.BStr)] string bstrPath);
    }
}
