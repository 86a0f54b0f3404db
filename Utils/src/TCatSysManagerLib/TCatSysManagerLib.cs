/*
 * Declares managed views of COM interfaces for a type system. Type instances report a name, GUID,
 * C declaration, child count and byte size. A type system enumerates, looks up, creates and
 * deletes types, and the later versions add temporary and aligned type creation, file import and a
 * hidden-type query. Each interface is matched to its COM counterpart by its Guid attribute. The
 * derived interfaces restate their base members first, in the same order, because calls go through
 * vtable slots in declaration order, so moving or removing a member shifts every later slot.
 */
namespace TCatSysManagerLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface identifier requested from the COM object. With ComImport and
    /// TypeIdentifier, any interop type carrying the same Guid is treated as this same type, so
    /// changing it breaks both the COM match and that equivalence.
    /// </summary>
    [Guid("8325CBCA-52DE-4DEF-B1E4-5E621EF70D8F")]
    [ComImport]
    [TypeIdentifier]
    public interface ITcTypeInstance
    {
        /// <summary>
        /// DispId 3 and 4 are the dispatch numbers used by late-bound callers. ITcTypeInstance8
        /// repeats the same numbers for Name and Guid.
        /// </summary>
        [DispId(3)]
        string Name { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        Guid Guid { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [Guid("CE19403E-D8B2-4F74-9165-DD1461A46BF5")]
    [TypeIdentifier]
    [ComImport]
    public interface ITcTypeInstance8 : ITcTypeInstance7
    {
        /// <summary>
        /// C# callers that omit bRecursive pass true, so the COM side receives an explicit value on
        /// every call.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ExportXml([In] bool bRecursive = true);
        [DispId(3)]
        string Name { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        Guid Guid { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(8)]
        string CDeclaration { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(11)]
        int ChildItemCount { [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// 0x12 is DispId 18. ByteSize is unsigned, so code mixing it with int sizes needs an
        /// explicit cast.
        /// </summary>
        [DispId(0x12)]
        uint ByteSize { [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport]
    [Guid("FD56539D-C78A-4A22-9A69-1A7BA9E59E19")]
    [TypeIdentifier]
    public interface ITcTypeSystem : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enum dispatch number. The custom marshaler wraps the
        /// returned COM enumerator as an IEnumerator, which lets foreach run over the type system.
        /// The new modifier hides IEnumerable.GetEnumerator so that calls reach this COM slot.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(1)]
        int TypeCount { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance LookupType([In] Guid Guid);
        /// <summary>
        /// The type definition is passed as XML in a BSTR, and the created type comes back as a COM
        /// interface pointer wrapped for managed use.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance CreateType([In, MarshalAs(UnmanagedType.BStr)] string xml);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteType([In] Guid Guid);
    }

    [ComImport]
    [Guid("B7C53A73-875B-4694-A465-31945EAE9998")]
    [TypeIdentifier]
    public interface ITcTypeSystem2 : ITcTypeSystem
    {
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(1)]
        int TypeCount { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance LookupType([In] Guid Guid);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance CreateType([In, MarshalAs(UnmanagedType.BStr)] string xml);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteType([In] Guid Guid);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance2 CreateTemporaryDataType([In, MarshalAs(UnmanagedType.BStr)] string xml);
        /// <summary>
        /// The call returns a bool and also hands back the created type and an error message text
        /// through out parameters. The alignment is passed as a plain int byte count.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        bool CreateAlignedDataType([In, MarshalAs(UnmanagedType.BStr)] string xml, [In] int alignmentSizeInBytes, [MarshalAs(UnmanagedType.Interface)] out ITcTypeInstance2 pipType, [MarshalAs(UnmanagedType.BStr)] out string pErrorMessage);
        /// <summary>
        /// The call returns an int and passes error text back through pErrorMessage. Both values
        /// are produced by the COM side.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        int ImportDataTypesFromTmcFile([In, MarshalAs(UnmanagedType.BStr)] string filePath, [MarshalAs(UnmanagedType.BStr)] out string pErrorMessage);
    }

    /// <summary>
    /// Restates all eight ITcTypeSystem2 members before its single new method.
    /// </summary>
    [ComImport]
    [Guid("3CE21707-2830-47AA-8711-01DAF0C0E803")]
    [TypeIdentifier]
    public interface ITcTypeSystem3 : ITcTypeSystem2
    {
        #region Standard interface members
        /// <summary>
        /// The region holds the restated members, which must keep this exact order ahead of
        /// QueryHiddenThroughTypes.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(1)]
        int TypeCount { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance LookupType([In] Guid Guid);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance CreateType([In, MarshalAs(UnmanagedType.BStr)] string xml);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteType([In] Guid Guid);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance2 CreateTemporaryDataType([In, MarshalAs(UnmanagedType.BStr)] string xml);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        bool CreateAlignedDataType([In, MarshalAs(UnmanagedType.BStr)] string xml, [In] int alignmentSizeInBytes, [MarshalAs(UnmanagedType.Interface)] out ITcTypeInstance2 pipType, [MarshalAs(UnmanagedType.BStr)] out string pErrorMessage);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        int ImportDataTypesFromTmcFile([In, MarshalAs(UnmanagedType.BStr)] string filePath, [MarshalAs(UnmanagedType.BStr)] out string pErrorMessage);
        #endregion
        /// <summary>
        /// Takes a type GUID and returns an ITcEnumTypeGuid. Its slot follows the eight restated
        /// members.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcEnumTypeGuid QueryHiddenThroughTypes([In] Guid Guid);
    }
}
