/*
 * Exposes the TwinSAFE logic capabilities of a device's vendor-specific description as read-only
 * properties, each forwarding to the member of the same name on a wrapped object from the Base
 * namespace. Nothing is copied or cached: every getter reads the wrapped object on each call, so
 * it returns whatever that object holds at that moment. The constructor only stores its two
 * arguments, so both must be set for the getters to work.
 */
using System;
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	[DebuggerDisplay("{GetType().Name} ({LogicType})")]
	public class DeviceInfoTwinSAFELogic
	{
		#region Properties

		/// <summary>
		/// Source of every capability value below, set once by the constructor. A null here is not
		/// rejected at construction, but any getter that reads it then throws
		/// NullReferenceException.
		/// </summary>
		protected Base.DeviceInfoTwinSAFELogic BaseTwinSAFELogicV2 { get; set; }

		/// <summary>
		/// Back-link to the vendor-specific owner; the protected setter lets derived types repoint
		/// it, while outside code can only read it.
		/// </summary>
		public DeviceInfoVendorSpecific Parent { get; protected set; }

		/// <summary>
		/// Resolved through Parent on every call rather than stored, so it throws
		/// NullReferenceException when Parent is null.
		/// </summary>
		public Device Device { get { return this.Parent.Device; } }

		/// <summary>
		/// Counts, sizes and flag words in this block pass through unchanged with the unsigned
		/// width of the base values; no range checks or unit conversion happen here.
		/// </summary>
		public UInt32 LogicType { get { return this.BaseTwinSAFELogicV2.LogicType; } }
		public UInt16 LogicPdo { get { return this.BaseTwinSAFELogicV2.LogicPdo; } }
		public UInt16 Groups { get { return this.BaseTwinSAFELogicV2.Groups; } }
		public UInt16 Connections { get { return this.BaseTwinSAFELogicV2.Connections; } }
		public UInt16 FBs { get { return this.BaseTwinSAFELogicV2.FBs; } }
		/// <summary>
		/// The two raw flag words sit alongside the booleans below, but this class does no bit
		/// decoding of its own: each boolean comes straight from the base object rather than being
		/// derived from these words here.
		/// </summary>
		public UInt32 FbSupportFlags1 { get { return this.BaseTwinSAFELogicV2.FbSupportFlags1; } }
		public UInt32 FbSupportFlags2 { get { return this.BaseTwinSAFELogicV2.FbSupportFlags2; } }
		public UInt16 StdInSize { get { return this.BaseTwinSAFELogicV2.StdInSize; } }
		public UInt16 StdOutSize { get { return this.BaseTwinSAFELogicV2.StdOutSize; } }
		public UInt32 MaxProcessImageSize { get { return this.BaseTwinSAFELogicV2.MaxProcessImageSize; } }
		public UInt32 MaxEtherCATSize { get { return this.BaseTwinSAFELogicV2.MaxEtherCATSize; } }
		public UInt32 MaxFSoEMessageSize { get { return this.BaseTwinSAFELogicV2.MaxFSoEMessageSize; } }
		public UInt32 MaxFSoEUserParaSize { get { return this.BaseTwinSAFELogicV2.MaxFSoEUserParaSize; } }
		public UInt32 MaxFramDataSize { get { return this.BaseTwinSAFELogicV2.MaxFramDataSize; } }
		public UInt16 MaxTwinSAFESCMasterConnections { get { return this.BaseTwinSAFELogicV2.MaxTwinSAFESCMasterConnections; } }
		public UInt16 MaxProfisafeMasterConnections { get { return this.BaseTwinSAFELogicV2.MaxProfisafeMasterConnections; } }
		public UInt16 MaxProfisafeSlaveConnections { get { return this.BaseTwinSAFELogicV2.MaxProfisafeSlaveConnections; } }
		public UInt32 MaxProfisafeMessageSize { get { return this.BaseTwinSAFELogicV2.MaxProfisafeMessageSize; } }

		/// <summary>
		/// Each IsSupportedFb property says whether one function block kind is available, taken
		/// as-is from the base object; a new kind needs a matching member on the base type first,
		/// since every getter here reads a member of the same name.
		/// </summary>
		public Boolean IsSupportedFbEStop { get { return this.BaseTwinSAFELogicV2.IsSupportedFbEStop; } }
		public Boolean IsSupportedFbMon { get { return this.BaseTwinSAFELogicV2.IsSupportedFbMon; } }
		public Boolean IsSupportedFbAnd { get { return this.BaseTwinSAFELogicV2.IsSupportedFbAnd; } }
		public Boolean IsSupportedFbOr { get { return this.BaseTwinSAFELogicV2.IsSupportedFbOr; } }
		public Boolean IsSupportedFbDecoupler { get { return this.BaseTwinSAFELogicV2.IsSupportedFbDecoupler; } }
		public Boolean IsSupportedFbOpMode { get { return this.BaseTwinSAFELogicV2.IsSupportedFbOpMode; } }
		public Boolean IsSupportedFbTwohand { get { return this.BaseTwinSAFELogicV2.IsSupportedFbTwohand; } }
		public Boolean IsSupportedFbEdm { get { return this.BaseTwinSAFELogicV2.IsSupportedFbEdm; } }
		public Boolean IsSupportedFbMuting { get { return this.BaseTwinSAFELogicV2.IsSupportedFbMuting; } }
		public Boolean IsSupportedFbRs { get { return this.BaseTwinSAFELogicV2.IsSupportedFbRs; } }
		public Boolean IsSupportedFbSr { get { return this.BaseTwinSAFELogicV2.IsSupportedFbSr; } }
		public Boolean IsSupportedFbTof { get { return this.BaseTwinSAFELogicV2.IsSupportedFbTof; } }
		public Boolean IsSupportedFbTon { get { return this.BaseTwinSAFELogicV2.IsSupportedFbTon; } }
		public Boolean IsSupportedFbConnectionShutdown { get { return this.BaseTwinSAFELogicV2.IsSupportedFbConnectionShutdown; } }
		public Boolean IsSupportedFbCompare { get { return this.BaseTwinSAFELogicV2.IsSupportedFbCompare; } }
		public Boolean IsSupportedFbAdd { get { return this.BaseTwinSAFELogicV2.IsSupportedFbAdd; } }
		public Boolean IsSupportedFbSub { get { return this.BaseTwinSAFELogicV2.IsSupportedFbSub; } }
		public Boolean IsSupportedFbMul { get { return this.BaseTwinSAFELogicV2.IsSupportedFbMul; } }
		public Boolean IsSupportedFbDiv { get { return this.BaseTwinSAFELogicV2.IsSupportedFbDiv; } }
		public Boolean IsSupportedFbCount { get { return this.BaseTwinSAFELogicV2.IsSupportedFbCount; } }
		public Boolean IsSupportedFbLimit { get { return this.BaseTwinSAFELogicV2.IsSupportedFbLimit; } }
		public Boolean IsSupportedFbScale { get { return this.BaseTwinSAFELogicV2.IsSupportedFbScale; } }
		public Boolean IsSupportedFbCamMon { get { return this.BaseTwinSAFELogicV2.IsSupportedFbCamMon; } }
		public Boolean IsSupportedFbSpeed { get { return this.BaseTwinSAFELogicV2.IsSupportedFbSpeed; } }
		public Boolean IsSupportedFbLoadSensing { get { return this.BaseTwinSAFELogicV2.IsSupportedFbLoadSensing; } }
		public Boolean IsSupportedFbViolationCounter { get { return this.BaseTwinSAFELogicV2.IsSupportedFbViolationCounter; } }
		public Boolean IsSupportedFbSli { get { return this.BaseTwinSAFELogicV2.IsSupportedFbSli; } }
		public Boolean IsSupportedFbEnvelope { get { return this.BaseTwinSAFELogicV2.IsSupportedFbEnvelope; } }

		/// <summary>
		/// Each PDO number below is paired with a Specified flag, and both getters read the base
		/// object independently: the number's getter does not consult its flag, so callers check
		/// the flag before trusting the number.
		/// </summary>
		public Boolean StandardPdoSpecified { get { return this.BaseTwinSAFELogicV2.StandardPdoSpecified; } }
		public UInt32 StandardPdo { get { return this.BaseTwinSAFELogicV2.StandardPdo; } }
		public Boolean FbInfoDataPdoSpecified { get { return this.BaseTwinSAFELogicV2.FbInfoDataPdoSpecified; } }
		public UInt32 FbInfoDataPdo { get { return this.BaseTwinSAFELogicV2.FbInfoDataPdo; } }
		public Boolean ConnInfoDataPdoSpecified { get { return this.BaseTwinSAFELogicV2.ConnInfoDataPdoSpecified; } }
		public UInt32 ConnInfoDataPdo { get { return this.BaseTwinSAFELogicV2.ConnInfoDataPdo; } }
		public Boolean GroupInfoDataPdoSpecified { get { return this.BaseTwinSAFELogicV2.GroupInfoDataPdoSpecified; } }
		public UInt32 GroupInfoDataPdo { get { return this.BaseTwinSAFELogicV2.GroupInfoDataPdo; } }
		public Boolean DeviceInfoDataPdoSpecified { get { return this.BaseTwinSAFELogicV2.DeviceInfoDataPdoSpecified; } }
		public UInt32 DeviceInfoDataPdo { get { return this.BaseTwinSAFELogicV2.DeviceInfoDataPdo; } }

		#endregion

		#region Construction
		/// <summary>
		/// Internal, so instances are built only inside this assembly by code that already holds
		/// the owner and the parsed logic entry; neither argument is checked for null.
		/// </summary>
		internal DeviceInfoTwinSAFELogic(DeviceInfoVendorSpecific vendorSpecific, Base.DeviceInfoTwinSAFELogic baseTwinSAFELogicV2)
		{
			this.Parent = vendorSpecific;

			this.BaseTwinSAFELogicV2 = baseTwinSAFELogicV2;
		}
		#endregion
	}
}
