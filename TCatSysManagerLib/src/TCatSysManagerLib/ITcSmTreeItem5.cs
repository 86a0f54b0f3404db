/*
 * Extends ITcSmTreeItem4 with one read-only string property, LanguageIndependentName. Every
 * ITcSmTreeItem4 member is repeated in the same order with the same DispIds, which keeps the
 * vtable prefix identical to the base. COM lays slots out in declaration order, so the new
 * property must stay last: inserting it earlier would shift the slots after it and send managed
 * calls to the wrong native functions. An existing item wrapper reaches this interface by a cast,
 * which queries for the GUID declared below.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
  /// <summary>
  /// QueryInterface matches this interface by this GUID. Casting a wrapper whose native object does
  /// not implement it throws InvalidCastException.
  /// </summary>
  [ComImport]
  [Guid("54A66FEE-32BC-40B4-90B2-FCE34EF9C941")]
  public interface ITcSmTreeItem5 : ITcSmTreeItem4
  {
    /// <summary>
    /// A foreach over an ITcSmTreeItem5 reference uses this GetEnumerator. The native IEnumVARIANT
    /// is adapted into an IEnumerator by the marshaler named here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IEnumerator GetEnumerator();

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

    /// <summary>
    /// The setter passes the int by value into the native object. A later read goes back to native
    /// code, because nothing is cached here.
    /// </summary>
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

    /// <summary>
    /// DISABLED_STATE is an enum, so it crosses the boundary as its underlying integral value in
    /// both directions.
    /// </summary>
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
    /// These two SpecialName methods are raw accessors of an indexed property. C# code calls them
    /// as methods, passing the same nInOut to both.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [SpecialName]
    ITcSmTreeItem get_Var([In] int nInOut, [In] int n);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [SpecialName]
    int get_VarCount([In] int nInOut);

    /// <summary>
    /// vInfo is marshalled as a VARIANT. If it is omitted, it carries Type.Missing, so native code
    /// sees the argument as absent.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem CreateChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [Optional] [DefaultParameterValue(0)] int nSubType, [In] [Optional] [DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string bstrBefore, [In] [Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DeleteChild([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

    /// <summary>
    /// These defaults are compiled into each caller. Editing them here does not change callers that
    /// are already built until those are recompiled.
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
    /// If bAggressive is omitted, true is sent. The returned ITcSmTreeItem2 can be cast to
    /// ITcSmTreeItem5 only when the native object supports it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ITcSmTreeItem2 ChangeChildSubType([In] [MarshalAs(UnmanagedType.BStr)] string bstrChild, [In] int nNewSubType, [In] [Optional] [DefaultParameterValue(true)] bool bAggressive, [In] [Optional][MarshalAs(UnmanagedType.Struct)] object vInfo);

    /// <summary>
    /// If resourceIdx is omitted, 1 is sent, not 0.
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
    /// IUnknown marshalling gives an untyped object, so any use needs a cast that queries the
    /// native object.
    /// </summary>
    [DispId(1610940418)]
    object Project
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.IUnknown)]
      get;
    }

    /// <summary>
    /// This property is the only member not found in ITcSmTreeItem4. The marshaller copies the
    /// returned BSTR into a managed string and frees the native one, so the caller holds no native
    /// memory.
    /// </summary>
    [DispId(1611005952)]
    string LanguageIndependentName
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
  }
}
