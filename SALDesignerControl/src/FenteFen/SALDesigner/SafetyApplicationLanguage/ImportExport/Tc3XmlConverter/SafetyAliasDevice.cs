namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

	/// <summary>
	/// A safety alias device element in the exchange XML. Each optional value is kept in a nullable
	/// field, so "not specified" can be told apart from a real zero or false. The public getters
	/// return a default instead of null, and the matching Specified property reports whether a
	/// value was actually set.
	/// </summary>
	public class SafetyAliasDevice : AliasDevice
	{
		/// <summary>Element name for serialization.</summary>
		public new const string XML_NAME = "SafetyAliasDevice";

		/// <summary>Attribute name for serialization.</summary>
		private const string XML_ATTRIBUTE_NAME_ISEXTERNAL = "IsExternal";

		/// <summary>Attribute name for serialization.</summary>
		private const string XML_ATTRIBUTE_NAME_SAFECONNECTIONCRC = "SafeConnectionCRC";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_VENDORID = "VendorId";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_PRODUCTCODE = "ProductCode";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_REVISIONNO = "RevisionNo";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_TYPE = "Type";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_SUBTYPE = "SubType";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CONNECTIONTYPE = "ConnectionType";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_LOGICTYPE = "LogicType";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CUSTOMCRC = "CustomCRC";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CONNECTIONNAMETXPDO = "ConnectionNameTxPdo";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CONNECTIONNAMERXPDO = "ConnectionNameRxPdo";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CONNECTIONID = "ConnectionId";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID = "CustomFsoeConnectionGuid";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_SAFEADDRESS = "SafeAddress";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_WATCHDOG = "Watchdog";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_MODULEFAULTASCOMERR = "ModuleFaultAsComErr";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_MAPSTATE = "MapState";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_MAPDIAG = "MapDiag";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_MAPINPUTS = "MapInputs";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_MAPOUTPUTS = "MapOutputs";

		/// <summary>Element name for serialization.</summary>
		private const string XML_ELEMENT_NAME_INCREMENTALDOWNLOADENABLED = "IncrementalDownloadEnabled";


		#region Private Fields

		/// <summary>Backing field of public property.</summary>
		private bool? mIsExternal;

		/// <summary>Backing field of public property.</summary>
		private int? mSafeConnectionCrc;

		/// <summary>Backing field of public property.</summary>
		private int? mVendorId;

		/// <summary>Backing field of public property.</summary>
		private int? mProductCode;

		/// <summary>Backing field of public property.</summary>
		private int? mRevisionNo;

		/// <summary>Backing field of public property.</summary>
		private int? mType;

		/// <summary>Backing field of public property.</summary>
		private int? mSubType;

		/// <summary>Backing field of public property.</summary>
		private ConnectionTypeEnum mConnectionType;

		/// <summary>Backing field of public property.</summary>
		private string mLogicType;

		/// <summary>Backing field of public property.</summary>
		private uint? mCustomCrc;

		/// <summary>Backing field of public property.</summary>
		private uint? mConnectionId;

		/// <summary>Backing field of public property.</summary>
		private Guid? mCustomFsoeConnectionGuid;

		/// <summary>Backing field of public property.</summary>
		private int? mSafeAddress;

		/// <summary>Backing field of public property.</summary>
		private SafetyAliasDeviceDynPortionSafeAddress mDynPortionSafeAddress;

		/// <summary>Backing field of public property.</summary>
		private ushort? mWatchdog;

		/// <summary>Backing field of public property.</summary>
		private SafetyAliasDeviceComErrAck mComErrAck;

		/// <summary>Backing field of public property.</summary>
		private bool? mModuleFaultAsComErr;

		/// <summary>Backing field of public property.</summary>
		private bool? mMapState;

		/// <summary>Backing field of public property.</summary>
		private bool? mMapDiag;

		/// <summary>Backing field of public property.</summary>
		private bool? mMapInputs;

		/// <summary>Backing field of public property.</summary>
		private bool? mMapOutputs;

		/// <summary>Backing field of public property.</summary>
		private bool? mIncrementalDownloadEnabled;

		#endregion Private Fields


		/// <summary>
		/// Names of the connection types as they appear in the XML text; parsing and writing both
		/// use these names. Unknown marks an unset value and is never accepted from a file or
		/// written to one.
		/// </summary>
		public enum ConnectionTypeEnum
		{
			Unknown,
			FSoEMaster,
			FSoESlave,
			TwinSafeScCrc8master,
			TwinSafeScCrc7master,
			TwinSafeScCrc6master,
			TwinSafeScCrc5master,
			TwinSafeScCrc4master,
			TwinSafeScCrc3master,
			TwinSafeScCrc2master,
			TwinSafeScCrc1master,
			TwinSafeScCustomCrcMaster,
			PROFIsafeMaster,
			PROFIsafeSlave,
			Local
		}


		#region Public Properties

		/// <summary>Gets all known direct children of this node.</summary>
		override public IEnumerable<SerializationElement> Children
		{
			get
			{
				// Starts from the base children and appends the nested objects of this class in a
				// fixed order: safety parameters, then ComErrAck, then the dynamic safe address
				// portion. Each is included only when present.
				List<SerializationElement> children = base.Children.ToList();
				if (SafetyParametersSpecified) children.Add(SafetyParameters);
				if (ComErrAckSpecified) children.Add(ComErrAck);
				if (DynPortionSafeAddressSpecified) children.Add(DynPortionSafeAddress);
				return children;
			}
		}

		/// <summary>Gets a value indicating whether IsExternal is specified.</summary>
		public bool IsExternalSpecified { get => mIsExternal.HasValue; }
		/// <summary>Gets the IsExternal of an alias device.</summary>
		public bool IsExternal
		{
			// Unset reads as false. Check IsExternalSpecified to tell "not set" apart from an
			// explicit false.
			get => mIsExternal ?? false;
			internal set => mIsExternal = value;
		}

		/// <summary>Gets a value indicating whether safe connection CRC is specified.</summary>
		public bool SafeConnectionCrcSpecified { get => mSafeConnectionCrc.HasValue; }
		/// <summary>Gets the Safe Connection Crc.</summary>
		public int SafeConnectionCrc
		{
			// Unset reads as 0. The setter is private, so only loading assigns this value.
			get => mSafeConnectionCrc ?? 0;
			private set => mSafeConnectionCrc = value;
		}


		/// <summary>Gets a value indicating whether VendorId is specified.</summary>
		public bool VendorIdSpecified { get => mVendorId.HasValue; }
		/// <summary>Gets the VendorId of an alias device.</summary>
		public int VendorId
		{
			get => mVendorId ?? 0;
			internal set => mVendorId = value;
		}

		/// <summary>Gets a value indicating whether ProductCode is specified.</summary>
		public bool ProductCodeSpecified { get => mProductCode.HasValue; }
		/// <summary>Gets the ProductCode of an alias device.</summary>
		public int ProductCode
		{
			get => mProductCode ?? 0;
			internal set => mProductCode = value;
		}

		/// <summary>Gets a value indicating whether RevisionNo is specified.</summary>
		public bool RevisionNoSpecified { get => mRevisionNo.HasValue; }
		/// <summary>Gets the RevisionNo of an alias device.</summary>
		public int RevisionNo
		{
			get => mRevisionNo ?? 0;
			internal set => mRevisionNo = value;
		}

		/// <summary>Gets a value indicating whether Type is specified.</summary>
		public bool TypeSpecified { get => mType.HasValue; }
		/// <summary>Gets the Type of an alias device.</summary>
		public int Type
		{
			get => mType ?? 0;
			internal set => mType = value;
		}

		/// <summary>Gets a value indicating whether SubType is specified.</summary>
		public bool SubTypeSpecified { get => mSubType.HasValue; }
		/// <summary>Gets the SubType of an alias device.</summary>
		public int SubType
		{
			get => mSubType ?? 0;
			internal set => mSubType = value;
		}

		/// <summary>Gets a value indicating whether type of connection is specified.</summary>
		public bool ConnectionTypeSpecified { get => mConnectionType != ConnectionTypeEnum.Unknown; }
		/// <summary>Gets the type of connection.</summary>
		public ConnectionTypeEnum ConnectionType
		{
			// An unset connection type reads as FSoEMaster, so callers always get a usable value,
			// while ConnectionTypeSpecified still reports whether one was actually loaded or set.
			// Setting Unknown clears it back to "not specified".
			get => (mConnectionType == ConnectionTypeEnum.Unknown) ? ConnectionTypeEnum.FSoEMaster : mConnectionType;
			internal set => mConnectionType = value;
		}

		/// <summary>Gets a value indicating whether Logic Type is specified.</summary>
		public bool LogicTypeSpecified { get => !string.IsNullOrWhiteSpace(mLogicType); }
		/// <summary>Gets the Logic Type.</summary>
		public string LogicType
		{
			get => mLogicType;
			internal set => mLogicType = value;
		}

		/// <summary>Gets a value indicating whether Custom CRC is specified.</summary>
		public bool CustomCrcSpecified { get => mCustomCrc.HasValue; }
		/// <summary>Gets the Custom CRC.</summary>
		public uint CustomCrc
		{
			get => mCustomCrc ?? 0u;
			internal set => mCustomCrc = value;
		}

		/// <summary>Gets a value indicating whether the ConnectionNameTxPdo is specified.</summary>
		public bool ConnectionNameTxPdoSpecified { get => !string.IsNullOrEmpty(ConnectionNameTxPdo); }
		/// <summary>Gets the Connection Name of the TX PDO, if defined.</summary>
		public string ConnectionNameTxPdo { get; private set; }

		/// <summary>Gets a value indicating whether the ConnectionNameRxPdo is specified.</summary>
		public bool ConnectionNameRxPdoSpecified { get => !string.IsNullOrEmpty(ConnectionNameRxPdo); }
		/// <summary>Gets the Connection Name of the RX PDO, if defined.</summary>
		public string ConnectionNameRxPdo { get; private set; }

		/// <summary>Gets a value indicating whether IoPath is specified.</summary>
		public bool IoPathSpecified { get => !string.IsNullOrWhiteSpace(IoPath); }
		/// <summary>Gets the io path (PLC variable or comment).</summary>
		public string IoPath { get; internal set; }

		/// <summary>Gets a value indicating whether the CnnId is specified.</summary>
		public bool ConnectionIdSpecified { get => mConnectionId.HasValue; }
		/// <summary>Gets the connection id (this is the same as the task manager pointer for externals).</summary>
		public uint ConnectionId
		{
			get => mConnectionId ?? 0u;
			internal set => mConnectionId = value;
		}

		/// <summary>Gets a value indicating whether the CustomFsoeConnectionGuid is specified.</summary>
		public bool CustomFsoeConnectionGuidSpecified { get => mCustomFsoeConnectionGuid.HasValue; }
		/// <summary>Gets the CustomFsoeConnectionGuid (Guid.Empty = absent).</summary>
		public Guid? CustomFsoeConnectionGuid
		{
			// Reads as Guid.Empty when nothing was set, never null, even though the type is
			// nullable. Use CustomFsoeConnectionGuidSpecified to tell absence from a stored empty
			// Guid.
			get => mCustomFsoeConnectionGuid.HasValue ? mCustomFsoeConnectionGuid.Value : Guid.Empty;
			internal set => mCustomFsoeConnectionGuid = value;
		}

		/// <summary>Gets a value indicating whether the SafeAddress is specified.</summary>
		public bool SafeAddressSpecified { get => mSafeAddress.HasValue; }
		/// <summary>Gets the FSOE address.</summary>
		public int SafeAddress
		{
			get => mSafeAddress ?? 0;
			internal set => mSafeAddress = value;
		}

		/// <summary>Gets a value indicating whether the DynPortionSafeAddress is specified.</summary>
		public bool DynPortionSafeAddressSpecified { get => (mDynPortionSafeAddress != null); }
		/// <summary>Gets the dynamic portion of the FSOE address (relevant for dynamic positioning).</summary>
		public SafetyAliasDeviceDynPortionSafeAddress DynPortionSafeAddress
		{
			get => mDynPortionSafeAddress;
			internal set => mDynPortionSafeAddress = value;
		}

		/// <summary>Gets a value indicating whether the WatchDog is specified.</summary>
		public bool WatchdogSpecified { get => mWatchdog.HasValue; }
		/// <summary>Gets the watchdog.</summary>
		public UInt16 Watchdog
		{
			// Unset reads as 0. WatchdogSpecified is what export checks, so an unset watchdog is
			// reported as missing rather than written as 0.
			get => mWatchdog ?? 0;
			internal set => mWatchdog = value;
		}

		/// <summary>Gets a value indicating whether SafetyParameters are specified.</summary>
		public bool SafetyParametersSpecified { get => (SafetyParameters != null); }
		/// <summary>Gets the SafetyParameters.</summary>
		public SafetyParameters SafetyParameters { get; internal set; }

		/// <summary>Gets a value indicating whether ComErrAck is specified.</summary>
		public bool ComErrAckSpecified { get => (mComErrAck != null); }
		/// <summary>Gets the ComErrAck.</summary>
		public SafetyAliasDeviceComErrAck ComErrAck
		{
			get => mComErrAck;
			internal set => mComErrAck = value;
		}

		/// <summary>Gets a value indicating whether ModuleFaultAsComErr is specified.</summary>
		public bool ModuleFaultAsComErrSpecified { get => mModuleFaultAsComErr.HasValue; }
		/// <summary>Gets the ModuleFaultAsComErr.</summary>
		public bool ModuleFaultAsComErr
		{
			get => mModuleFaultAsComErr ?? false;
			internal set => mModuleFaultAsComErr = value;
		}

		/// <summary>Gets a value indicating whether MapState is specified.</summary>
		public bool MapStateSpecified { get => mMapState.HasValue; }
		/// <summary>Gets the MapState.</summary>
		public bool MapState
		{
			get => mMapState ?? false;
			internal set => mMapState = value;
		}

		/// <summary>Gets a value indicating whether MapDiag is specified.</summary>
		public bool MapDiagSpecified { get => mMapDiag.HasValue; }
		/// <summary>Gets the MapDiag.</summary>
		public bool MapDiag
		{
			get => mMapDiag ?? false;
			internal set => mMapDiag = value;
		}

		/// <summary>Gets a value indicating whether MapInputs is specified.</summary>
		public bool MapInputsSpecified { get => mMapInputs.HasValue; }
		/// <summary>Gets the MapInputss.</summary>
		public bool MapInputs
		{
			get => mMapInputs ?? false;
			internal set => mMapInputs = value;
		}

		/// <summary>Gets a value indicating whether MapOutputs is specified.</summary>
		public bool MapOutputsSpecified { get => mMapOutputs.HasValue; }
		/// <summary>Gets the MapOutputs.</summary>
		public bool MapOutputs
		{
			get => mMapOutputs ?? false;
			internal set => mMapOutputs = value;
		}

		/// <summary>Gets a value indicating whether IncrementalDownloadEnabled is specified.</summary>
		public bool IncrementalDownloadEnabledSpecified { get => mIncrementalDownloadEnabled.HasValue; }
		/// <summary>Gets the IncrementalDownloadEnabled.</summary>
		public bool IncrementalDownloadEnabled
		{
			get => mIncrementalDownloadEnabled ?? false;
			internal set => mIncrementalDownloadEnabled = value;
		}

		#endregion Public Properties


		#region Constructors
		/// <summary>Initializes a new instance of the <see cref="SafetyAliasDevice" /> class.</summary>
		public SafetyAliasDevice(AliasDevices parent)
			: base(parent)
		{
			// Puts every optional value into its "not specified" state, so the Specified
			// properties start out false. The exception is LogicType, which starts as "None".
			Initialize();
		}
		#endregion Constructors


		#region Initialization

		/// <summary>Initializes the instance.</summary>
		override protected void Initialize()
		{
			// The base state is reset first, so the base class's own fields are in a known state
			// before this class's fields are cleared.
			base.Initialize();
			mIsExternal = null;
			mSafeConnectionCrc = null;
			mVendorId = null;
			mProductCode = null;
			mRevisionNo = null;
			mType = null;
			mSubType = null;
			mConnectionType = ConnectionTypeEnum.Unknown;
			// LogicType starts as "None" rather than null, so LogicTypeSpecified is already true
			// after initialization and the element is written even when no file supplied it. Only
			// an empty or whitespace value, which loading can store from an empty LogicType
			// element, suppresses it on export.
			mLogicType = "None";
			mCustomCrc = null;
			ConnectionNameTxPdo = null;
			ConnectionNameRxPdo = null;
			mConnectionId = null;
			mCustomFsoeConnectionGuid = null;
			mSafeAddress = null;
			mDynPortionSafeAddress = null;
			mWatchdog = null;
			SafetyParameters = null;
			mComErrAck = null;
			mModuleFaultAsComErr = null;
			mMapState = null;
			mMapDiag = null;
			mMapInputs = null;
			mMapOutputs = null;
		}

		#endregion Initialization


		#region Deserialization

		/// <summary>Load the content of an XmlNode.</summary>
		/// <param name="result">Conversion result messages.</param>
		/// <param name="node">XmlNode.</param>
		override public void Load(ConversionMessages result, XmlNode node)
		{
			base.Load(result, node);
			if (result.Failed) return;

			LoadAttributes(result, node);
			if (result.Failed) return;

			LoadChildNodes(result, node);
			if (result.Failed) return;
		}

		/// <summary>
		/// Both attributes are optional. A value that cannot be parsed is reported and the property
		/// is left unset, and the attribute count is still checked afterwards.
		/// </summary>
		private void LoadAttributes(ConversionMessages result, XmlNode node)
		{
			XmlAttribute attribute;

			attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ISEXTERNAL) as XmlAttribute;
			if (attribute != null)
			{
				// Surrounding whitespace is trimmed before parsing, so values padded with spaces
				// in the file are still accepted.
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(attribute.Value.Trim(), out bool value))
				{
					IsExternal = value;
				}
				else ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ISEXTERNAL, attribute.Value.Trim(), typeof(bool));
			}
			CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ISEXTERNAL, attribute, true);
			if (result.Failed) return;

			attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_SAFECONNECTIONCRC) as XmlAttribute;
			if (attribute != null)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(attribute.Value.Trim(), out int value))
				{
					SafeConnectionCrc = value;
				}
				else ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_SAFECONNECTIONCRC, attribute.Value.Trim(), typeof(int));
			}
			CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_SAFECONNECTIONCRC, attribute, true);
		}

		/// <summary>
		/// Reads each child element in turn. Only the first matching element is parsed;
		/// CheckElementCount then reports any count outside the allowed minimum and maximum.
		/// VendorId, Type, SubType, ConnectionId, SafeAddress and Watchdog must appear exactly
		/// once. Everything else may appear at most once.
		/// </summary>
		private void LoadChildNodes(ConversionMessages result, XmlNode node)
		{
			XmlNodeList nodes;

			// SelectNodes with a plain name matches only direct children of this node, not deeper
			// descendants.
			nodes = node.SelectNodes(XML_ELEMENT_NAME_VENDORID);
			if (nodes.Count > 0)
			{
				// Accepts either hexadecimal or decimal text through the shared parsing helper. A
				// failure is recorded in the result but does not return here; the count check
				// below still runs, and the early return happens only if the result is marked
				// failed.
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					VendorId = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_VENDORID, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_VENDORID, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_PRODUCTCODE);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					ProductCode = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PRODUCTCODE, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_PRODUCTCODE, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_REVISIONNO);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					RevisionNo = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_REVISIONNO, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_REVISIONNO, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					Type = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TYPE, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_SUBTYPE);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					SubType = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SUBTYPE, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_SUBTYPE, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CONNECTIONTYPE);
			if (nodes.Count > 0)
			{
				// Unknown is rejected even though Enum.TryParse accepts it, because Unknown is the
				// "not specified" marker. Accepting it would leave the property looking unset
				// after a successful load. Enum.TryParse also accepts numeric text, so "2" parses
				// as FSoESlave.
				if (Enum.TryParse<ConnectionTypeEnum>(nodes[0].InnerText.Trim(), out ConnectionTypeEnum value) && (value != ConnectionTypeEnum.Unknown))
				{
					ConnectionType = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONNECTIONTYPE, nodes[0].InnerText.Trim(), typeof(ConnectionTypeEnum));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CONNECTIONTYPE, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_LOGICTYPE);
			if (nodes.Count > 0)
			{
				// Stored without any validation. An empty element yields an empty string, which
				// makes LogicTypeSpecified false, so the element is dropped on the next export.
				mLogicType = nodes[0].InnerText.Trim();
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_LOGICTYPE, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CUSTOMCRC);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out uint value))
				{
					CustomCrc = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CUSTOMCRC, nodes[0].InnerText.Trim(), typeof(uint));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CUSTOMCRC, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CONNECTIONNAMETXPDO);
			if (nodes.Count > 0)
			{
				// An empty element stores an empty string, which counts as not specified, so it is
				// not written back.
				ConnectionNameTxPdo = nodes[0].InnerText.Trim();
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CONNECTIONNAMETXPDO, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CONNECTIONNAMERXPDO);
			if (nodes.Count > 0)
			{
				ConnectionNameRxPdo = nodes[0].InnerText.Trim();
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CONNECTIONNAMERXPDO, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_IOPATH);
			if (nodes.Count > 0)
			{
				IoPath = nodes[0].InnerText.Trim();
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_IOPATH, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CONNECTIONID);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out uint value))
				{
					ConnectionId = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONNECTIONID, nodes[0].InnerText.Trim(), typeof(uint));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CONNECTIONID, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID);
			if (nodes.Count > 0)
			{

				if (Guid.TryParse(nodes[0].InnerText.Trim(), out Guid value))
				{
					CustomFsoeConnectionGuid = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, nodes[0].InnerText.Trim(), typeof(Guid));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_SAFEADDRESS);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out int value))
				{
					SafeAddress = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SAFEADDRESS, nodes[0].InnerText.Trim(), typeof(int));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_SAFEADDRESS, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes("DynamicPortionSafeAddress");
			if (nodes.Count > 0)
			{
				// The nested object is created and attached before it is loaded. If loading it
				// fails, the partly loaded object remains assigned, and the failed result stops
				// the load at the next check.
				DynPortionSafeAddress = new SafetyAliasDeviceDynPortionSafeAddress(this);
				DynPortionSafeAddress.Load(result, nodes[0]);
			}
			CheckElementCount(result, node, "DynamicPortionSafeAddress", nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_WATCHDOG);
			if (nodes.Count > 0)
			{
				// Parsed as ushort, so values above 65535 or below zero fail to parse and are
				// reported rather than truncated.
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(nodes[0].InnerText.Trim(), out ushort value))
				{
					Watchdog = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_WATCHDOG, nodes[0].InnerText.Trim(), typeof(UInt16));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_WATCHDOG, nodes, 1, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes("SafetyParameters");
			if (nodes.Count > 0)
			{
				// Built with this device as its parent, the same as the other nested objects in
				// this method.
				SafetyParameters = new SafetyParameters(this);
				SafetyParameters.Load(result, nodes[0]);
			}
			CheckElementCount(result, node, "SafetyParameters", nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes("ComErrAck");
			if (nodes.Count > 0)
			{
				ComErrAck = new SafetyAliasDeviceComErrAck(this);
				ComErrAck.Load(result, nodes[0]);
			}
			CheckElementCount(result, node, "ComErrAck", nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_MODULEFAULTASCOMERR);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					ModuleFaultAsComErr = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MODULEFAULTASCOMERR, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_MODULEFAULTASCOMERR, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_MAPSTATE);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					MapState = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPSTATE, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_MAPSTATE, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_MAPDIAG);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					MapDiag = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPDIAG, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_MAPDIAG, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_MAPINPUTS);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					MapInputs = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPINPUTS, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_MAPINPUTS, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_MAPOUTPUTS);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					MapOutputs = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPOUTPUTS, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_MAPOUTPUTS, nodes, 0, 1);
			if (result.Failed) return;

			nodes = node.SelectNodes(XML_ELEMENT_NAME_INCREMENTALDOWNLOADENABLED);
			if (nodes.Count > 0)
			{
				if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(nodes[0].InnerText.Trim(), out bool value))
				{
					IncrementalDownloadEnabled = value;
				}
				else ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_INCREMENTALDOWNLOADENABLED, nodes[0].InnerText.Trim(), typeof(bool));
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_INCREMENTALDOWNLOADENABLED, nodes, 0, 1);
			if (result.Failed) return;
		}

		#endregion Deserialization


		#region Serialization

		/// <summary>Write content to the XmlTextWriter.</summary>
		/// <param name="result">Conversion result messages.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="version">Version number to use for serialization.</param>
		override public void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			// Any version below 0.19 is reported as unsupported. For example, 0.18 is reported and
			// 0.19 passes.
			if (version < new Version(0, 19))
			{
				ExportMessages.NotSupportedVersionNumber(result, this, version);
			}
			// check for required setting
			if (!IdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
			if (!VendorIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_VENDORID);
			if (!TypeSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TYPE);
			if (!SubTypeSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SUBTYPE);
			if (!AliasNameSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ALIASNAME);
			if (!ConnectionIdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_CONNECTIONID);
			if (!SafeAddressSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_SAFEADDRESS);
			if (!WatchdogSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_WATCHDOG);
			if (result.Failed) return;
			// write
			writer.WriteStartElement(XML_NAME);
			writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
			if (IsExternalSpecified)
			{
				// IsExternal is left out for a Local connection even when it has a value, so a
				// Local device is always exported without the IsExternal attribute.
				if (!(ConnectionTypeSpecified && ConnectionType == ConnectionTypeEnum.Local))
				{
					writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ISEXTERNAL, XmlConvert.ToString(IsExternal));
				}
			}
			// Written with XmlConvert in decimal. Loading accepts hexadecimal or decimal text, so
			// a hexadecimal value read in is written back in decimal form.
			if (SafeConnectionCrcSpecified) writer.WriteAttributeString(XML_ATTRIBUTE_NAME_SAFECONNECTIONCRC, XmlConvert.ToString(SafeConnectionCrc));
			writer.WriteElementString(XML_ELEMENT_NAME_VENDORID, XmlConvert.ToString(VendorId));
			if (ProductCodeSpecified) writer.WriteElementString(XML_ELEMENT_NAME_PRODUCTCODE, XmlConvert.ToString(ProductCode));
			if (RevisionNoSpecified) writer.WriteElementString(XML_ELEMENT_NAME_REVISIONNO, XmlConvert.ToString(RevisionNo));
			writer.WriteElementString(XML_ELEMENT_NAME_TYPE, XmlConvert.ToString(Type));
			writer.WriteElementString(XML_ELEMENT_NAME_SUBTYPE, XmlConvert.ToString(SubType));
			if (ConnectionTypeSpecified) writer.WriteElementString(XML_ELEMENT_NAME_CONNECTIONTYPE, ConnectionType.ToString());
			if (LogicTypeSpecified) writer.WriteElementString(XML_ELEMENT_NAME_LOGICTYPE, LogicType.ToString());
			if (CustomCrcSpecified) writer.WriteElementString(XML_ELEMENT_NAME_CUSTOMCRC, XmlConvert.ToString(CustomCrc));
			if (ConnectionNameTxPdoSpecified) writer.WriteElementString(XML_ELEMENT_NAME_CONNECTIONNAMETXPDO, ConnectionNameTxPdo);
			if (ConnectionNameRxPdoSpecified) writer.WriteElementString(XML_ELEMENT_NAME_CONNECTIONNAMERXPDO, ConnectionNameRxPdo);
			writer.WriteElementString(XML_ELEMENT_NAME_ALIASNAME, AliasName);
			if (IoPathSpecified) writer.WriteElementString(XML_ELEMENT_NAME_IOPATH, IoPath);
			writer.WriteElementString(XML_ELEMENT_NAME_CONNECTIONID, XmlConvert.ToString(ConnectionId));
			// The cast is safe because the Specified check guarantees the backing field holds a
			// value.
			if (CustomFsoeConnectionGuidSpecified) writer.WriteElementString(XML_ELEMENT_NAME_CUSTOMFSOECONNECTIONGUID, XmlConvert.ToString((Guid)CustomFsoeConnectionGuid));
			writer.WriteElementString(XML_ELEMENT_NAME_SAFEADDRESS, XmlConvert.ToString(SafeAddress));
			if (DynPortionSafeAddressSpecified) DynPortionSafeAddress.Write(result, writer, version);
			writer.WriteElementString(XML_ELEMENT_NAME_WATCHDOG, XmlConvert.ToString(Watchdog));
			if (SafetyParametersSpecified) SafetyParameters.Write(result, writer, version);
			if (RxPdosSpecified) foreach (RxPdo pdo in RxPdos) pdo.Write(result, writer, version);
			if (TxPdosSpecified) foreach (TxPdo pdo in TxPdos) pdo.Write(result, writer, version);
			if (ComErrAckSpecified) ComErrAck.Write(result, writer, version);
			if (ModuleFaultAsComErrSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MODULEFAULTASCOMERR, XmlConvert.ToString(ModuleFaultAsComErr));
			if (MapStateSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MAPSTATE, XmlConvert.ToString(MapState));
			if (MapDiagSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MAPDIAG, XmlConvert.ToString(MapDiag));
			if (MapInputsSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MAPINPUTS, XmlConvert.ToString(MapInputs));
			if (MapOutputsSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MAPOUTPUTS, XmlConvert.ToString(MapOutputs));
			if (IncrementalDownloadEnabledSpecified) writer.WriteElementString(XML_ELEMENT_NAME_INCREMENTALDOWNLOADENABLED, XmlConvert.ToString(IncrementalDownloadEnabled));
			writer.WriteEndElement();
		}

		#endregion Serialization
	}
}
