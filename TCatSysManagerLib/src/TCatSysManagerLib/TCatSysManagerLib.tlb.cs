namespace TCatSysManagerLib
{
	/// <summary>
	///   <para>Interface: ITcSmTreeItem8 </para>
	/// Derives from ITcSmTreeItem7. Provides access to additional properties of ITcTreeItemCollection object class.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[global::System.Runtime.InteropServices.Guid("513aa442-47f1-43b5-a729-66a843b700b0")]
	[global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual)]
	[global::System.Runtime.InteropServices.ComVisible(true)]
	public interface ITcSmTreeItem8 : ITcSmTreeItem7
	{
		/// <summary>
		///   <para>Method: GetEnumerator </para>
		/// Returns an enumerator over the child items.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
		new global::System.Collections.IEnumerator GetEnumerator();

		/// <summary>
		///   <para>Property Get: Name </para>
		/// Gets the item name.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020001)]
		string Name
		{
			// The getter and setter of Name share DispId 0x60020001 with the property, as a
			// propget/propput pair. A late-bound script resolves "Name" to this one id and chooses
			// read or write by invoke kind. If the accessor ids drift apart from the property id
			// or from the type library, the IDispatch path and the vtable path reach different
			// members.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			// The incoming string is marshaled one way as a BSTR. An empty .NET string becomes an
			// empty BSTR and null becomes a null BSTR, so the COM side may treat those two
			// differently when renaming.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}


		/// <summary>
		///   <para>Property Get: ItemType </para>
		/// Gets the item type.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020003)]
		int ItemType
		{
			// ItemType is read only. No put accessor is declared, so a late-bound write to this
			// DispId fails at the COM layer, not in managed code.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
		}


		/// <summary>
		///   <para>Property: ItemSubType </para>
		/// Gets or sets the item sub-type.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020004)]
		int ItemSubType
		{
			// ItemSubType is read and written through DispId 0x60020004. Its name is readable
			// separately through ItemSubTypeName under 0x60020006, which has no setter, so writing
			// the number is the only way to change the sub-type from this property.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020004)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
			// The value passes as a plain 32-bit integer with no range check on the managed side.
			// Any number reaches the COM implementation and is accepted or rejected there with an
			// HRESULT, which surfaces as a COMException.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020004)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}


		/// <summary>
		///   <para>Property Get: ItemSubTypeName </para>
		/// Gets the item sub-type name. This value is not set by the user but rather determined by the system.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020006)]
		string ItemSubTypeName
		{
			// Read only, and the existing summary says the system derives it. A script that sets
			// ItemSubType should read this property again afterwards rather than cache the earlier
			// text.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020006)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}


		/// <summary>
		///   <para>Property Get: Comment </para>
		/// Gets the item comment.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020007)]
		string Comment
		{
			// The Comment getter returns a newly marshaled BSTR on each call. Repeated reads
			// allocate new strings and do not hand back a shared buffer.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020007)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			// The setter shares DispId 0x60020007 with the getter. The string is marshaled in as a
			// BSTR, and null reaches COM as a null BSTR rather than as an empty one.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020007)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}


		/// <summary>
		///   <para>Property Get: Parent </para>
		/// Gets the parent of the item.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60020009)]
		new global::TCatSysManagerLib.ITcSmTreeItem Parent
		{
			// Parent is redeclared with "new" so that this interface repeats the slot from its
			// base. With ComImport the runtime builds the vtable strictly from declaration order
			// in this interface, so moving or removing any redeclared member shifts every later
			// early-bound slot and calls the wrong native method. The result is marshaled as a COM
			// interface pointer wrapped in a runtime callable wrapper, and it can be null for an
			// item with no parent.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60020009)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}


		/// <summary>
		///   <para>Property: Disabled </para>
		/// Gets or sets the activation state of an item.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// 	<para> A value of TREEITEM_DISABLED_STATE denotes the disabled state of the tree item. :	  Value 0 sets the item disabled not preset. </para>
		/// 	<para> Value 1 sets the item disabled as preset. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x6002000a)]
		new global::TCatSysManagerLib.DISABLED_STATE Disabled
		{
			// The getter returns the DISABLED_STATE enum, which marshals as its underlying
			// integer. An unknown numeric value from COM still casts into the enum without an
			// exception, so callers should not assume it is one of the named members.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x6002000a)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
			// Writing Disabled goes through the same DispId 0x6002000a as the read. The enum is
			// passed by value as an integer, so out-of-range casts are not blocked here.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x6002000a)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}


		/// <summary>
		///   <para>Property Get: PathName </para>
		/// Gets the path name of the item.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x6002000c)]
		new string PathName
		{
			// PathName is read only and is the string that LookupChild accepts. Its BSTR is copied
			// into a new managed string on every read.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x6002000c)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}


		/// <summary>
		///   <para>Property Get: ChildCount </para>
		/// Gets the number of child items of an item.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x6002000e)]
		new int ChildCount
		{
			// ChildCount is a snapshot of the tree at the moment of the call. After CreateChild,
			// DeleteChild or ImportChild it must be read again before indexing children.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x6002000e)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
		}


		/// <summary>
		///   <para>Property Get: Var </para>
		/// Gets a variable definition by index.
		/// </summary>
		/// <param name="nInOut"> 
		/// 	<para> nInOut (type System.Int32): Variable group (1 = inputs, 2 = outputs, 3 = placeholders). </para>
		/// </param>
		/// <param name="n"> 
		/// 	<para> n (type System.Int32): Variable index starting with 1. </para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[global::System.Runtime.CompilerServices.SpecialName]
		new global::TCatSysManagerLib.ITcSmTreeItem get_Var([global::System.Runtime.InteropServices.In] int nInOut, [global::System.Runtime.InteropServices.In] int n);


		/// <summary>
		///   <para>Property Get: VarCount </para>
		/// Gets the number of variable descriptions.
		/// </summary>
		/// <param name="nInOut"> 
		/// 	<para> nInOut (type System.Int32): Variable group (1 = inputs, 2 = outputs). </para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[global::System.Runtime.CompilerServices.SpecialName]
		new int get_VarCount([global::System.Runtime.InteropServices.In] int nInOut);


		/// <summary>
		///   <para>Method: CreateChild </para>
		/// Creates a new child item.
		/// </summary>
		/// <param name="bstrName"> 
		/// 	<para> @ bstrName (type System.String): Name of the newly created is tem (If bstrName is empty and vInfo is set (Having a Name property), the name from vInfo will be used).</para>
		/// </param>
		/// <param name="nSubType"> 
		/// 	<para> @ nSubType (type System.Int32): Sub-type of the newly created item (refer to \infosys\areas\bas_frame\subtypes.htm for a detailed list, 0 = default).</para>
		/// </param>
		/// <param name="bstrBefore"> 
		/// 	<para> bstrBefore (type System.String): Name of the item to insert the new item before.</para>
		/// </param>
		/// <param name="vInfo"> 
		/// 	<para> @ vInfo (type System.Object): Optional further information. Mapping/Linking is done by passing a VARIANT structure or an VARIANT array set. First possible member is a BSTR containing the source. This syntax is is given below (C++ like).    
		///
		///
		///	V = [“PATHNAME_OF_TARGET", “PATHNAME_OF_MASTERTERMINAL", “VARINDEX_OF_MASTERTERMINAL"];
		///	V = [“s#17.1.1", “s#17.1.1.2", “1"];				Map terminal ‚#17.1.1" of device with pathname "#17.1.1" to variable with index '1'. The pathname mapping is virtual and performed on network startup.
		///	V = [“s#17.1.1", {0x498BCE24, 0xFB3E,	0x11D3,	0xB7, 0x99,	0x00, 0x05, 0xE2, 0x84, 0x38, 0x72}, “1"];		Device and target are directly mapped by explicit meta assignment on offline startup.
		///	V = [“s#17.1.1", “s#17.1.1.2", {0x498BC024, 0xFB3E,	0x11D3,	0xB7, 0x99,	0x00, 0x05, 0xE2, 0x84, 0x38, 0x72}];	Map terminal ‚#17.1.1" of device with pathname "#17.1.1" to terminal using ONLT meta assignment.
		///	V = “s#17.1.1”;							The target of the newly created node is implicitly and permanently set to “s#17.1.1".
		///	V = [“s#17.1.1", “s#17.1.1.1", “1", “15”, “-44.001”];		Further enhances the second example. Sets the repetition number to 15 and the fixed amplification to -44.001.
		///	V = “x500”;							Opens the item static configuration editor with the height of "500".
		///
		///	If nSubType is &lt; 0 vInfo should be a VARIANT array or combined.</para>
		/// </param>
		/// <returns> 
		/// 	<para> ITcSmTreeItem: The newly created item. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new global::TCatSysManagerLib.ITcSmTreeItem CreateChild([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(0)] int nSubType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue("")] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrBefore, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vInfo);


		/// <summary>
		///   <para>Method: DeleteChild </para>
		/// Deletes a child item.
		/// </summary>
		/// <param name="bstrName"> 
		/// 	<para> bstrName (type System.String): Name of the child item to be deleted. </para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new void DeleteChild([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);


		/// <summary>
		///   <para>Method: ImportChild </para>
		/// Imports a system item from an XPE file.
		/// </summary>
		/// <param name="bstrFile"> 
		/// 	<para> @ bstrFile (type System.String): Path of the import file.</para>
		/// </param>
		/// <param name="bstrBefore"> 
		/// 	<para> bstrBefore (type System.String): Name of the item to insert the new item before.</para>
		/// </param>
		/// <param name="bReconnect"> 
		/// 	<para> @ bReconnect (type System.Boolean): Enable reconnection of system parts.</para>
		/// </param>
		/// <param name="bstrName"> 
		/// 	<para> @ bstrName (type System.String): Name of the newly imported item.</para>
		/// </param>
		/// <returns> 
		/// 	<para> ITcSmTreeItem: The item that was imported from the file. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new global::TCatSysManagerLib.ITcSmTreeItem ImportChild([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] [global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue("")] string bstrFile, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] [global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue("")] string bstrBefore, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(true)] bool bReconnect, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] [global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue("")] string bstrName);


		/// <summary>
		///   <para>Method: ExportChild </para>
		/// Exports the child item.
		/// </summary>
		/// <param name="bstrName"> 
		/// 	<para> @ bstrName (type System.String): Name of the child to be exported.</para>
		/// </param>
		/// <param name="bstrFile"> 
		/// 	<para> @ bstrFile (type System.String): Path of the export file.</para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new void ExportChild([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] [global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue("")] string bstrFile);


		/// <summary>
		///   <para>Method: ProduceXml </para>
		/// Creates an XML document of the item and, optionally its subtree. 
		/// </summary>
		/// <param name="bRecursive"> 
		/// 	<para> @ bRecursive (type System.Boolean): Creation type (True = XML for item and subtree, False = XML for item only).</para>
		/// </param>
		/// <returns> 
		/// 	<para> bstrXML (type System.String): XML document. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new string ProduceXml([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(true)] bool bRecursive);


		/// <summary>
		///   <para>Method: ConsumeXml </para>
		/// Reads an XML document and restore the item and, optionally its subtree.
		/// </summary>
		/// <param name="bstrXML"> 
		/// 	<para> @ bstrXML (type System.String): Reference to the XML document to be consumed.</para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new void ConsumeXml([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);


		/// <summary>
		///   <para>Method: GetLastXmlError </para>
		/// Queries the last error response for the XML (__Export_Xml()__ and __Import_Xml()__) interface.
		/// </summary>
		/// <returns> 
		/// 	<para> bstrXML (type System.String): The last error response for __Export_Xml()__ and __Import_Xml()__. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new string GetLastXmlError();


		/// <summary>
		///   <para>Method: LookupChild </para>
		/// Returns child at given PathName.
		/// </summary>
		/// <param name="bstrName"> 
		/// 	<para> @ bstrName (type System.String): PathName to look up.</para>
		/// </param>
		/// <returns> 
		/// 	<para> ITcSmTreeItem: ITcSmTreeItem interface of child item. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new global::TCatSysManagerLib.ITcSmTreeItem LookupChild([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);


		/// <summary>
		///   <para>Property Get: ResourcesCount </para>
		/// Gets the number of available resource types. 
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60030000)]
		new int ResourcesCount
		{
			// ResourcesCount is read only under DispId 0x60030000. The 0x6003 prefix is a
			// different group from the 0x6002 members above, so ids must be copied from the type
			// library and not renumbered into one sequence.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
		}


		/// <summary>
		///   <para>Method: ChangeChildSubType </para>
		/// Change a child's sub type.
		/// </summary>
		/// <param name="bstrChild"> 
		/// 	<para> @ bstrChild (type System.String): Name of the child item to be changed.</para>
		/// </param>
		/// <param name="nNewSubType"> 
		/// 	<para> @ nNewSubType (type System.Int32): Sub-type to be changed to (refer to \infosys\areas\bas_frame\subtypes.htm for a detailed list, 0 = default).</para>
		/// </param>
		/// <param name="bAggressive"> 
		/// 	<para> @ bAggressive (type System.Boolean): Set to true to destroy not compatible child nodes (default is false, so such nodes will not be touched).</para>
		/// </param>
		/// <param name="vInfo"> 
		/// 	<para> @ vInfo (type System.Object): Additional optional information.</para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </param>
		/// <returns> 
		/// 	<para> ITcSmTreeItem2: Changed item </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new global::TCatSysManagerLib.ITcSmTreeItem2 ChangeChildSubType([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrChild, [global::System.Runtime.InteropServices.In] int nNewSubType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(true)] bool bAggressive, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vInfo);


		/// <summary>
		///   <para>Method: ClaimResources </para>
		/// Claim the required resources of an item. 
		/// </summary>
		/// <param name="resourceIdx"> 
		/// 	<para> @ resourceIdx (type System.Int32): Resource index to claim resources for.</para>
		/// </param>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new void ClaimResources([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(1)] int resourceIdx);


		/// <summary>
		///   <para>Method: CompareItem </para>
		/// Checks if the given item is equal to this one.
		/// </summary>
		/// <param name="pItem"> 
		/// 	<para> @ pItem (type TCatSysManagerLib.ITcSmTreeItem): Item to check against.</para>
		/// </param>
		/// <param name="bRecursive"> 
		/// 	<para> @ bRecursive (type System.Boolean): Switch for recursion.</para>
		/// </param>
		/// <returns> 
		/// 	<para> Unnamed parameter 1 (type System.Int32): Comparison result. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		new int CompareItem([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::TCatSysManagerLib.ITcSmTreeItem pItem, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional(), global::System.Runtime.InteropServices.DefaultParameterValue(true)] bool bRecursive);


		/// <summary>
		///   <para>Property Get: TreeItemId </para>
		/// Gets the tree item Id.
		/// </summary>
		/// <returns> 
		/// 	<para> TreeItemID (type System.UInt32): Tree item ID. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60050000)]
		new uint TreeItemId
		{
			// The tree item id is an unsigned 32-bit value. Storing it in an int wraps ids at or
			// above 0x80000000 to negative numbers, so keep it as uint when comparing or
			// persisting it.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60050000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
		}


		/// <summary>
		///   <para>Property Get: ToolWindowId </para>
		/// Gets the assigned tool Id of the tree item. 
		/// </summary>
		/// <returns> 
		/// 	<para> ToolWindowID (type System.UInt32): Tool Id. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60050001)]
		new uint ToolWindowId
		{
			// ToolWindowId is also unsigned 32-bit and read only. The same rule against narrowing
			// to int applies.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60050001)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
		}


		/// <summary>
		///   <para>Property Get: Project </para>
		/// Reference to the Visual Studio's project object of the TwinCAT project.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60050002)]
		new object Project
		{
			// The Project object is marshaled as IUnknown and arrives as a plain object. Callers
			// must cast or query it for the interface they need, and the cast fails with
			// InvalidCastException if that interface is not supported.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60050002)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
			get;
		}


		/// <summary>
		///   <para>Property Get: LanguageIndependentName </para>
		/// Gets the tree item's language independent name.
		/// </summary>
		/// <returns> 
		/// 	<para> LanguageIndependentName (type System.String): Name. </para>
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60060000)]
		new string LanguageIndependentName
		{
			// LanguageIndependentName is read only and separate from Name. Renaming through the
			// Name setter does not give a writable path for this value from this interface.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60060000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}


		/// <summary>
		///   <para>Property Get: SaveInOwnFile </para>
		/// Gets or sets the option to save the item in an own file.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60070000)]
		new bool SaveInOwnFile
		{
			// The getter of SaveInOwnFile returns a bool. Because no MarshalAs is given, the
			// default COM interop mapping for bool applies, and the declaration must keep matching
			// the type library for the vtable call to read the right width.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
			// The setter shares DispId 0x60070000 with the getter.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}


		/// <summary>
		///   <para>Property Get: SignFile </para>
		/// Gets or sets the option to sign the item's file.
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60070002)]
		new bool SignFile
		{
			// SignFile uses DispId 0x60070002, skipping one number from SaveInOwnFile. Each of
			// these option properties has its get and put under a single id, so the gaps are not
			// free slots to fill.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070002)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
			// The setter passes the flag by value under the same DispId as the getter.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070002)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}


		/// <summary>
		///   <para>Property Get: EncryptFile </para>
		/// Gets or sets the option to encrypt the item's file
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60070004)]
		new bool EncryptFile
		{
			// EncryptFile uses DispId 0x60070004 and follows the same get/put pattern as SignFile.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070004)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			get;
			// The setter passes the flag by value under DispId 0x60070004.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070004)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}


		/// <summary>
		///   <para>Property Get: ObjectProtectionLevel </para>
		/// Gets or sets the object protection name (see ChangeObjectProtectionLevel on ITcSysManager13 for a full list of all available names)
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60070006)]
		new string ObjectProtectionLevel
		{
			// ObjectProtectionLevel is exchanged as a name string, not a number. Comparisons must
			// use the exact text that the COM side returns.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070006)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			// The name is marshaled in as a BSTR, and a text that is not recognised is reported by
			// COM as an HRESULT, which surfaces as a COMException.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60070006)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[param: global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}


		/// <summary>
		///   <para>Property Get: ChildItems </para>
		/// Gets a reference to the ITcTreeItemCollection object
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60080000)]
		new global::TCatSysManagerLib.ITcTreeItemCollection ChildItems
		{
			// The collection is returned as an interface pointer. Each read may yield a new
			// wrapper, so obtain it again after the children change.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60080000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}


		/// <summary>
		///   <para>Property Get: SystemManager </para>
		/// Gets a reference to the ITcSysManager12 interface
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60080001)]
		new global::TCatSysManagerLib.ITcSysManager12 SystemManager
		{
			// SystemManager is typed as ITcSysManager12 and marshaled as an interface pointer. If
			// the COM side cannot supply that interface, the call fails and does not fall back to
			// an older one.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60080001)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}


		/// <summary>
		///   <para>Property Get: VSProjectItem </para>
		/// Gets a reference to the Visual Studio's project item of the TwinCAT project item node
		/// </summary>
		/// <returns> 
		/// 	<para> HResult. S_OK if succeeded, anything else is a COM error. </para>
		/// </returns>
		[global::System.Runtime.InteropServices.DispId(0x60090000)]
		new object VSProjectItem
		{
			// VSProjectItem, like Project, arrives as IUnknown in a plain object and must be cast
			// to the wanted interface by the caller.
			[global::System.Runtime.InteropServices.DispIdAttribute(0x60090000)]
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
			get;
		}

	}

}
