/*
 * Declares the managed view of a native COM tree-item interface so that .NET code can call it
 * through a runtime callable wrapper. Each member is an InternalCall stub with no managed body.
 * Its attributes tell the interop marshaller how to convert values: strings cross as BSTRs,
 * interfaces as COM pointers, and untyped objects as VARIANTs or IUnknown. No state is kept on the
 * managed side, so every property read goes to the native object.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
  /// <summary>
  /// COM-imported interface matched to the native type by its GUID, so the GUID must not change.
  /// Members are redeclared from the base chain because a COM vtable is laid out in
  /// declaration order, and moving or dropping one shifts every later slot.
  /// </summary>
  [ComImport]
  [Guid("78CC4030-82E4-4D5B-A6CE-7EDB53D897E4")]
  public interface ITcSmTreeItem4 : ITcSmTreeItem3
  {
    /// <summary>
    /// The custom marshaler wraps the native IEnumVARIANT in an IEnumerator, so foreach can walk
    /// whatever the native enumerator yields. The assembly-qualified marshaler name must load at
    /// runtime, or the call fails before reaching native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IEnumerator GetEnumerator();

    /// <summary>
    /// A DispId is the identifier that late-bound IDispatch callers use. Changing it would route
    /// those calls to a different member or to none.
    /// </summary>
    [DispId(1610743809)]
    string Name
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In, MarshalAs(UnmanagedType.BStr)] set;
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
      [param: In] set;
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
      [param: In, MarshalAs(UnmanagedType.BStr)] set;
    }

    [DispId(1610743817)]
    ITcSmTreeItem Parent
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

    [DispId(1610743818)]
    DISABLED_STATE Disabled
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In] set;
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
    /// C# cannot declare a property with parameters, so the indexed accessor is exposed as a
    /// SpecialName method. get_VarCount takes the same nInOut argument, so a count is read for one
    /// nInOut value and items are fetched with that same value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [SpecialName]
    ITcSmTreeItem get_Var([In] int nInOut, [In] int n);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [SpecialName]
    int get_VarCount([In] int nInOut);

    /// <summary>
    /// Only bstrName is required. If they are omitted, nSubType becomes 0 and bstrBefore an empty
    /// string. vInfo has no default, so it is passed as Type.Missing, which reaches COM as the
    /// VARIANT meaning a missing optional argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem CreateChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [Optional] [DefaultParameterValue(0)] int nSubType, [In] [Optional] [DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string bstrBefore, [In] [Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DeleteChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

    /// <summary>
    /// Ordinary C# defaults fill omitted arguments at the call site: empty strings for file, before
    /// and name, and true for bReconnect.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem ImportChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrFile = "", [In] [MarshalAs(UnmanagedType.BStr)] string bstrBefore = "", [In] bool bReconnect = true, [In] [MarshalAs(UnmanagedType.BStr)] string bstrName = "");

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ExportChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrFile = "");

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string ProduceXml([In] bool bRecursive = true);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConsumeXml([In] [MarshalAs(UnmanagedType.BStr)] string bstrXML);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLastXmlError();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem LookupChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

    [DispId(1610809344)]
    int ResourcesCount
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    /// <summary>
    /// The result is typed as ITcSmTreeItem2. To reach later members, a caller still casts the
    /// wrapper, which performs a QueryInterface. bAggressive is true when omitted.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem2 ChangeChildSubType([In] [MarshalAs(UnmanagedType.BStr)] string bstrChild, [In] int nNewSubType, [In] [Optional] [DefaultParameterValue(true)] bool bAggressive, [In] [Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

    /// <summary>
    /// If no index is given, resourceIdx is 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ClaimResources([In] int resourceIdx = 1);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int CompareItem([In] [MarshalAs(UnmanagedType.Interface)] ITcSmTreeItem pItem, [In] bool bRecursive = true);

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
    /// Project is marshalled as a bare IUnknown, so the caller receives an untyped object. Casting
    /// it to an interface performs QueryInterface and throws InvalidCastException if the native
    /// object lacks that interface.
    /// </summary>
    [DispId(1610940418)]
    object Project
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.IUnknown)]
      get;
    }
  }
}
