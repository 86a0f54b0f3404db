/*
 * COM interop view of a project, matched by GUID, that gives late-bound access to its filter
 * collection and lets callers check and add filters by name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    [ComImport]
    [Guid("0BBF7245-57DC-45DD-804F-B337A15D1418")]
    [TypeIdentifier]
    public interface VCProject : VCProjectItem
    {
        [DispId(818)]
        object Filters
        {
            [DispId(818)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Lets a caller test a filter name before calling AddFilter, whose result also comes back
        /// as an untyped IDispatch object.
        /// </summary>
        [DispId(815)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool CanAddFilter([In][MarshalAs(UnmanagedType.BStr)] string Filter);
        
        [DispId(814)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object AddFilter([MarshalAs(UnmanagedType.BStr)] string bstrFilterName);
    }
}
