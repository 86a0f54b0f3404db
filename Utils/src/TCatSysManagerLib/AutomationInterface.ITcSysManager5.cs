/*
 * Declares the COM interface ITcSysManager5, which adds GetTargetNetId returning a BSTR string,
 * and redeclares GetTypeSystem with new and the same dispatch ID 20 so it is declared directly on
 * this interface too.
 */
using System;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCatSysManagerLib
{
	[TypeIdentifier]
	[Guid("17F52E34-8BF2-40B3-AF1D-E81A510204B1")]
	[ComImport()]
	public interface ITcSysManager5 : ITcSysManager4
	{
		[DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string GetTargetNetId();

		[DispId(20)]
        [return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new ITcTypeSystem GetTypeSystem();
	}
}
