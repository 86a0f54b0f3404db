/*
 * Declares managed views of COM automation interfaces for a system manager, its tree items, tree
 * item collections and a data type system, plus enums for parameter values, failure codes and
 * import modes. No member has a body. Each is marked InternalCall on a ComImport interface, so
 * every call goes through the runtime's COM interop layer to the object behind the interface
 * pointer. The system manager hands out the type system and looks up tree items. Tree items expose
 * child collections. Collections and the type system are enumerated through a marshaler that wraps
 * a COM enumerator as an IEnumerator.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
    /// <summary>
    /// COM interop type bound by Guid, so the Guid, the base interface and the member order must
    /// stay exactly as the COM vtable lays them out.
    /// </summary>
    [ComImport]
    [Guid("3B08AA03-3D86-4E68-BF72-CF9CF6F14B25")]
    public interface ITcSysManager4 : ITcSysManager3
    {
        /// <summary>
        /// This is declared before LookupTreeItemById even though its DispId is higher. For vtable
        /// calls the slot follows declaration order, while the DispId only matters for late-bound
        /// IDispatch calls, so both the order and the numbers must stay as they are.
        /// </summary>
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcTypeSystem GetTypeSystem();

        /// <summary>
        /// Returns the item as the base ITcSmTreeItem. Casting the result to a later interface such
        /// as ITcSmTreeItem9 runs a QueryInterface on the COM object and throws
        /// InvalidCastException if the object does not support it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem LookupTreeItemById([In] int ItemType, [In] int itemId);
    }

    /// <summary>
    /// Tree item interface whose members occupy vtable slots in the order written here. Inserting,
    /// removing or reordering a member shifts every later slot and sends calls to the wrong native
    /// method.
    /// </summary>
    [ComImport]
    [Guid("D9396AC5-4A75-479D-8080-C33C8D4E99DC")]
    public interface ITcSmTreeItem9 : ITcSmTreeItem8
    {
        /// <summary>
        /// The custom marshaler wraps the returned COM enumerator in an IEnumerator. Because the
        /// interface has a public GetEnumerator, a C# foreach can loop over an item directly by
        /// pattern, even though it does not derive from IEnumerable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// The getter and setter share one DispId, and the .NET string crosses the boundary as a
        /// BSTR in both directions.
        /// </summary>
        [DispId(1610743809)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610743811)]
        int ItemType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(1610743812)]
        int ItemSubType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1610743814)]
        string ItemSubTypeName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1610743815)]
        string Comment
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610743817)]
        ITcSmTreeItem Parent
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DISABLED_STATE is declared elsewhere, and its values pass through unchanged as the
        /// enum's integer.
        /// </summary>
        [DispId(1610743818)]
        DISABLED_STATE Disabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1610743820)]
        string PathName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1610743822)]
        int ChildCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// This is the getter of a COM property that takes arguments. C# cannot declare
        /// parameterized properties, so it appears as a get_ method, and SpecialName marks it as an
        /// accessor. n indexes within the group chosen by nInOut.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem get_Var([In] int nInOut, [In] int n);

        /// <summary>
        /// The count for the same nInOut value passed to get_Var, so it bounds the n values that
        /// can be used with that group.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        int get_VarCount([In] int nInOut);

        /// <summary>
        /// Optional and DefaultParameterValue let C# callers leave out trailing arguments: an
        /// omitted nSubType becomes 0 and bstrBefore an empty string. vInfo is marshalled as a
        /// VARIANT (UnmanagedType.Struct), so any value convertible to a VARIANT can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem CreateChild([In][MarshalAs(UnmanagedType.BStr)] string bstrName, [In][Optional][DefaultParameterValue(0)] int nSubType, [In][Optional][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string bstrBefore, [In][Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteChild([In][MarshalAs(UnmanagedType.BStr)] string bstrName);

        /// <summary>
        /// Uses ordinary C# default values instead of attributes. Calling it with no arguments
        /// sends an empty file name, an empty before-name, true for bReconnect and an empty name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem ImportChild([In][MarshalAs(UnmanagedType.BStr)] string bstrFile = "", [In][MarshalAs(UnmanagedType.BStr)] string bstrBefore = "", [In] bool bReconnect = true, [In][MarshalAs(UnmanagedType.BStr)] string bstrName = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportChild([In][MarshalAs(UnmanagedType.BStr)] string bstrName, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile = "");

        /// <summary>
        /// With no argument bRecursive is true, so the XML is requested for the whole subtree
        /// rather than this item alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProduceXml([In] bool bRecursive = true);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConsumeXml([In][MarshalAs(UnmanagedType.BStr)] string bstrXML);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastXmlError();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem LookupChild([In][MarshalAs(UnmanagedType.BStr)] string bstrName);

        [DispId(1610809344)]
        int ResourcesCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Returns ITcSmTreeItem2, not the base interface. bAggressive defaults to true when
        /// omitted, and vInfo is passed as a VARIANT as in CreateChild.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcSmTreeItem2 ChangeChildSubType([In][MarshalAs(UnmanagedType.BStr)] string bstrChild, [In] int nNewSubType, [In][Optional][DefaultParameterValue(true)] bool bAggressive, [In][Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

        /// <summary>
        /// Called without an argument, it sends resource index 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClaimResources([In] int resourceIdx = 1);

        /// <summary>
        /// bRecursive defaults to true. The meaning of the returned integer is decided by the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CompareItem([In][MarshalAs(UnmanagedType.Interface)] ITcSmTreeItem pItem, [In] bool bRecursive = true);

        [DispId(1610940416)]
        uint TreeItemId
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(1610940417)]
        uint ToolWindowId
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Marshalled as a raw IUnknown and surfaced as object. To use it, it must be cast to a
        /// managed COM interface, which queries the underlying object.
        /// </summary>
        [DispId(1610940418)]
        object Project
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }

        [DispId(1611005952)]
        string LanguageIndependentName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1611071488)]
        bool SaveInOwnFile
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611071490)]
        bool SignFile
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611071492)]
        bool EncryptFile
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611071494)]
        string ObjectProtectionLevel
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Gives indexed and counted access to the children, in addition to walking them through
        /// GetEnumerator.
        /// </summary>
        [DispId(1611137024)]
        ITcTreeItemCollection ChildItems
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Returns the owning manager typed as ITcSysManager12, a later interface than
        /// ITcSysManager4 above.
        /// </summary>
        [DispId(1611137025)]
        ITcSysManager12 SystemManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1611202560)]
        object VSProjectItem
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }

        [DispId(1611268096)]
        bool PvDisable
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611268098)]
        bool PvParameter
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611268100)]
        bool PvLink
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1611268102)]
        bool PvDefine
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Holds one of the three TCPV_PARA_VALUES members, marshalled as its integer value.
        /// </summary>
        [DispId(1611268104)]
        TCPV_PARA_VALUES PvSParameter
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Derives from IEnumerable, so foreach and LINQ's Cast work on it, and its items come back
    /// typed as ITcSmTreeItem7.
    /// </summary>
    [ComImport]
    [Guid("70E409DE-DF1F-42B9-9B25-12422919BC38")]
    public interface ITcTreeItemCollection : IEnumerable
    {
        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// DispId 0 is DISPID_VALUE, which makes this the default member for late-bound callers.
        /// The index is sent as a VARIANT, and the COM object decides which kinds of index value it
        /// accepts.
        /// </summary>
        [DispId(0)]
        ITcSmTreeItem7 this[[In][MarshalAs(UnmanagedType.Struct)] object vIndex]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, the standard enumerator member. The new modifier replaces
        /// IEnumerable.GetEnumerator, so foreach gets the marshalled COM enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Type system access: types can be counted, indexed, looked up or deleted by Guid, and created
    /// from an XML description.
    /// </summary>
    [ComImport]
    [Guid("FD56539D-C78A-4A22-9A69-1A7BA9E59E19")]
    public interface ITcTypeSystem : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(1)]
        int TypeCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// IndexerName exposes the indexer as a property named Type to languages other than C#,
        /// while C# still reaches it with this[n].
        /// </summary>
        [DispId(2)]
        [IndexerName("Type")]
        ITcTypeInstance this[[In] int n]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance LookupType([In] Guid Guid);

        /// <summary>
        /// The type definition arrives as an XML string marshalled as a BSTR, and the created type
        /// is returned as ITcTypeInstance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance CreateType([In][MarshalAs(UnmanagedType.BStr)] string xml);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void DeleteType([In] Guid Guid);
    }

    /// <summary>
    /// Redeclares every base member with new, in the same order and with the same DispIds (-4 and 1
    /// through 5), so its first vtable slots match ITcTypeSystem. The three added methods, DispIds
    /// 6 to 8, follow after them.
    /// </summary>
    [ComImport]
    [Guid("B7C53A73-875B-4694-A465-31945EAE9998")]
    public interface ITcTypeSystem2 : ITcTypeSystem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(1)]
        new int TypeCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(2)]
        [IndexerName("Type")]
        new ITcTypeInstance this[[In] int n]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new ITcTypeInstance LookupType([In] Guid Guid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new ITcTypeInstance CreateType([In][MarshalAs(UnmanagedType.BStr)] string xml);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        new void DeleteType([In] Guid Guid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITcTypeInstance2 CreateTemporaryDataType([In][MarshalAs(UnmanagedType.BStr)] string xml);

        /// <summary>
        /// Reports through the bool result and two out parameters: the created type comes back in
        /// pipType and any message in pErrorMessage, both marshalled back only as outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool CreateAlignedDataType([In][MarshalAs(UnmanagedType.BStr)] string xml, [In] int alignmentSizeInBytes, [MarshalAs(UnmanagedType.Interface), Out] out ITcTypeInstance2 pipType, [MarshalAs(UnmanagedType.BStr), Out] out string pErrorMessage);

        /// <summary>
        /// Returns an integer and passes any message back through pErrorMessage. The meaning of the
        /// integer is decided by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        int ImportDataTypesFromTmcFile([In][MarshalAs(UnmanagedType.BStr)] string filePath, [MarshalAs(UnmanagedType.BStr), Out] out string pErrorMessage);
    }

    /// <summary>
    /// The Guid identifies the enum to COM. The members take the implicit values 0, 1 and 2.
    /// </summary>
    [Guid("003E5E39-CD99-4405-B7E5-E57B08FE8CD0")]
    public enum TCPV_PARA_VALUES
    {
        PV_NONE,
        PV_ALL,
        PV_SELECTED
    }

    /// <summary>
    /// Each member after the first is one greater than the one before, for example
    /// TSM_E_INVALIDITEMTYPE is -1739522046 and TSM_E_INVALIDVINFO is -1739522039. All values are
    /// negative, which in HRESULT terms marks a failure code.
    /// </summary>
    public enum TCSYSMANAGERHRESULTS
    {
        TSM_E_ITEMNOTFOUND = -1739522047,
        TSM_E_INVALIDITEMTYPE,
        TSM_E_INVALIDITEMSUBTYPE,
        TSM_E_MISMATCHINGITEMS,
        TSM_E_CORRUPTEDLINK,
        TSM_E_ITEMREFERENCED,
        TSM_E_ITEMDELETED,
        TSM_E_XMLERROR,
        TSM_E_INVALIDVINFO
    }

    /// <summary>
    /// The combined members are sums of the single ones: ADDRENAME is 3 = ADD 1 + RENAME 2, and
    /// ADDOVERWRITE is 5 = ADD 1 + OVERWRITE 4. The enum has no Flags attribute, though.
    /// </summary>
    public enum TCARCHIVE_IMPORTMODE
    {
        ARCHIVE_IMPORTMODE_ADD = 1,
        ARCHIVE_IMPORTMODE_RENAME = 2,
        ARCHIVE_IMPORTMODE_OVERWRITE = 4,
        ARCHIVE_IMPORTMODE_ADDRENAME = 3,
        ARCHIVE_IMPORTMODE_ADDOVERWRITE = 5
    }
}
