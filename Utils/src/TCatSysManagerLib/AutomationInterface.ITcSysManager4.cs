/*
 * Declares the COM interface ITcSysManager4, extending ITcSysManager3 with GetTypeSystem, dispatch
 * ID 20, returning ITcTypeSystem marshalled as an interface pointer.
 */
using System;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
    [TypeIdentifier]
	[Guid("3B08AA03-3D86-4E68-BF72-CF9CF6F14B25")]
	[ComImport()]
	public interface ITcSysManager4 : ITcSysManager3
	{
		[DispId(20)]
        [return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		ITcTypeSystem GetTypeSystem();
	}
}
