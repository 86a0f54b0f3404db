/*
 * COM interop declaration, matched by GUID and embedded as a type identifier, that exposes a
 * project file's name and its file configurations through late-bound property getters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    [ComImport]
    [Guid("66B46D9E-4EBC-41BD-AD18-B831C6249E80")]
    [TypeIdentifier]
    public interface VCFile : VCProjectItem
    {
        [DispId(403)]
        string Name
        {
            [DispId(403)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Comes back as an untyped object marshalled as IDispatch, so callers reach its members
        /// late-bound.
        /// </summary>
        [DispId(400)]
        object FileConfigurations
        {
            [DispId(400)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
