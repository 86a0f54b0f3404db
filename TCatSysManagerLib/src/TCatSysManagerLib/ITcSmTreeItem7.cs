/*
 * Extends the tree-item binding with access to an item's child collection and to the system
 * manager object. It repeats the ITcSmTreeItem6 member list unchanged and in the same order, then
 * appends ChildItems and SystemManager at the end. COM interop lays out this interface's vtable
 * from its own declaration order, so the repeated block must mirror the base exactly. Casting a
 * wrapper to ITcSmTreeItem7 performs a QueryInterface with this GUID, and objects that lack it
 * throw InvalidCastException.
 */
namespace TCatSysManagerLib
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Extends ITcSmTreeItem6 and must keep its GUID.
    /// </summary>
    [ComImport, Guid("7FD2809C-C485-4DC9-9DFA-B2DC8A70D002")]
    public interface ITcSmTreeItem7 : ITcSmTreeItem6
    {
        /// <summary>
        /// The custom marshaler wraps the native IEnumVARIANT as a .NET IEnumerator so foreach
        /// works on items of this interface too.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IEnumerator GetEnumerator();

        /// <summary>
        /// These DispIds duplicate the base values so that late-bound callers reach the same native
        /// members through either interface.
        /// </summary>
        [DispId(0x60020001)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60020003)]
        int ItemType { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x60020004)]
        int ItemSubType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60020006)]
        string ItemSubTypeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x60020007)]
        string Comment { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60020009)]
        ITcSmTreeItem Parent { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x6002000a)]
        DISABLED_STATE Disabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x6002000c)]
        string PathName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x6002000e)]
        int ChildCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// get_Var and get_VarCount are parameterized property accessors, called as methods from
        /// C#. Both take the same nInOut selector.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        ITcSmTreeItem get_Var([In] int nInOut, [In] int n);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        int get_VarCount([In] int nInOut);
        /// <summary>
        /// Omitted optional arguments become nSubType 0 and an empty bstrBefore. vInfo is
        /// marshalled as a VARIANT.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem CreateChild([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [DefaultParameterValue(0), Optional, In] int nSubType, [DefaultParameterValue(""), Optional, In, MarshalAs(UnmanagedType.BStr)] string bstrBefore, [In, MarshalAs(UnmanagedType.Struct), Optional] object vInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteChild([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        /// <summary>
        /// Called with no arguments, this passes empty strings for the file and name and true for
        /// bReconnect.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem ImportChild([In, MarshalAs(UnmanagedType.BStr)] string bstrFile = "", [In, MarshalAs(UnmanagedType.BStr)] string bstrBefore = "", [In] bool bReconnect = true, [MarshalAs(UnmanagedType.BStr), In] string bstrName = "");
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportChild([MarshalAs(UnmanagedType.BStr), In] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile = "");
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string ProduceXml([In] bool bRecursive = true);
        /// <summary>
        /// A failing HRESULT raises an exception, because no member uses PreserveSig.
        /// GetLastXmlError returns its text as a separate BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConsumeXml([In, MarshalAs(UnmanagedType.BStr)] string bstrXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetLastXmlError();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem LookupChild([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        [DispId(0x60030000)]
        int ResourcesCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// This method returns ITcSmTreeItem2 rather than the base interface, so its result needs a
        /// cast to reach later members.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem2 ChangeChildSubType([MarshalAs(UnmanagedType.BStr), In] string bstrChild, [In] int nNewSubType, [DefaultParameterValue(true), Optional, In] bool bAggressive, [Optional, In, MarshalAs(UnmanagedType.Struct)] object vInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClaimResources([In] int resourceIdx = 1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CompareItem([In, MarshalAs(UnmanagedType.Interface)] ITcSmTreeItem pItem, [In] bool bRecursive = true);
        [DispId(0x60050000)]
        uint TreeItemId { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60050001)]
        uint ToolWindowId { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Project comes back as a raw IUnknown-based object and must be cast before use.
        /// </summary>
        [DispId(0x60050002)]
        object Project { [return: MarshalAs(UnmanagedType.IUnknown)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60060000)]
        string LanguageIndependentName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60070000)]
        bool SaveInOwnFile { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60070002)]
        bool SignFile { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60070004)]
        bool EncryptFile { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60070006)]
        string ObjectProtectionLevel { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// This is the first of the two members added here. Its slot follows every repeated base
        /// slot, so new members must be appended after SystemManager, never inserted earlier.
        /// </summary>
        [DispId(0x60080000)]
        ITcTreeItemCollection ChildItems { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// SystemManager returns the ITcSysManager12 interface of the system manager object. On
        /// objects that do not implement ITcSmTreeItem7, this member cannot be reached at all,
        /// because the cast to this interface already fails.
        /// </summary>
        [DispId(0x60080001)]
        ITcSysManager12 SystemManager { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
