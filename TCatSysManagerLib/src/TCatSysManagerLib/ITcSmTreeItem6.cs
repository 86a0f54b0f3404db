/*
 * Lets .NET code read and edit a node of a configuration tree. It covers the node's name, type,
 * comment and parent, its children and variables, XML import and export, and file storage flags.
 * Every member is an InternalCall stub, so the runtime callable wrapper forwards each call over
 * COM. Strings cross as BSTRs and objects as interfaces or VARIANTs. COM interop assigns vtable
 * slots from this declaration's order alone. Adding, removing or reordering any entry shifts every
 * later slot, and calls then reach the wrong native method.
 */
namespace TCatSysManagerLib
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interop view of a configuration tree item; [ComImport] binds it by its GUID, so the
    /// GUID must not change.
    /// </summary>
    [ComImport, Guid("33316A3B-AF99-4AF0-893A-D665D23A11BC")]
    public interface ITcSmTreeItem6 : ITcSmTreeItem5
    {
        /// <summary>
        /// The custom marshaler turns the IEnumVARIANT returned by the native object into a .NET
        /// IEnumerator, which lets foreach run directly over an item. The assembly-qualified
        /// marshaler name must resolve at runtime, or the call fails when the marshaler is loaded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IEnumerator GetEnumerator();

        /// <summary>
        /// DispId values serve only late-bound IDispatch callers and must match the native type
        /// library. They are separate from the vtable order, which early-bound calls use.
        /// </summary>
        [DispId(0x60020001)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60020003)]
        int ItemType { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// ItemSubType can be set, but ItemType is read-only. Both are raw integers with no managed
        /// enum attached.
        /// </summary>
        [DispId(0x60020004)]
        int ItemSubType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60020006)]
        string ItemSubTypeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x60020007)]
        string Comment { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Parent is typed as the base ITcSmTreeItem. Reaching members declared here takes a cast,
        /// which performs a QueryInterface on the wrapper.
        /// </summary>
        [DispId(0x60020009)]
        ITcSmTreeItem Parent { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// DISABLED_STATE crosses COM as its underlying integer value.
        /// </summary>
        [DispId(0x6002000a)]
        DISABLED_STATE Disabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x6002000c)]
        string PathName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x6002000e)]
        int ChildCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// SpecialName marks get_Var and get_VarCount as accessors of parameterized properties,
        /// which C# cannot declare, so C# callers invoke them as plain methods. get_VarCount takes
        /// the same nInOut selector that get_Var pairs with the index n.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        ITcSmTreeItem get_Var([In] int nInOut, [In] int n);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        int get_VarCount([In] int nInOut);
        /// <summary>
        /// Because of Optional and DefaultParameterValue, CreateChild("x") sends nSubType 0 and an
        /// empty bstrBefore. vInfo travels as a VARIANT, so it can hold any type or be left out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem CreateChild([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, Optional, DefaultParameterValue(0)] int nSubType, [In, DefaultParameterValue(""), Optional, MarshalAs(UnmanagedType.BStr)] string bstrBefore, [In, MarshalAs(UnmanagedType.Struct), Optional] object vInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteChild([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// If every argument is omitted, the call sends empty file and name strings with bReconnect
        /// true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem ImportChild([In, MarshalAs(UnmanagedType.BStr)] string bstrFile = "", [In, MarshalAs(UnmanagedType.BStr)] string bstrBefore = "", [In] bool bReconnect = true, [MarshalAs(UnmanagedType.BStr), In] string bstrName = "");
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportChild([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile = "");
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string ProduceXml([In] bool bRecursive = true);
        /// <summary>
        /// No method here uses PreserveSig, so a failing HRESULT from any call surfaces as a .NET
        /// exception rather than a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConsumeXml([MarshalAs(UnmanagedType.BStr), In] string bstrXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetLastXmlError();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem LookupChild([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        [DispId(0x60030000)]
        int ResourcesCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Unlike CreateChild and LookupChild, this method returns ITcSmTreeItem2. Callers who need
        /// other interfaces must cast the result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITcSmTreeItem2 ChangeChildSubType([MarshalAs(UnmanagedType.BStr), In] string bstrChild, [In] int nNewSubType, [DefaultParameterValue(true), In, Optional] bool bAggressive, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vInfo);
        /// <summary>
        /// When resourceIdx is omitted, the call passes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClaimResources([In] int resourceIdx = 1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CompareItem([MarshalAs(UnmanagedType.Interface), In] ITcSmTreeItem pItem, [In] bool bRecursive = true);
        [DispId(0x60050000)]
        uint TreeItemId { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60050001)]
        uint ToolWindowId { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// UnmanagedType.IUnknown hands back the raw COM object as object. Callers must cast it to
        /// a known interface before use.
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
    }
}
