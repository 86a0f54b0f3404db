using System;
using vsBase = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// Describes the capabilities and limits of the safety logic of a device.
    /// </summary>
    public class TwinSAFELogic
    {
        #region Properties
        /// <summary>
        /// Wrapped deserialized element that every getter of this class reads; it must be non-null
        /// before any member is accessed, or the getters throw a NullReferenceException.
        /// </summary>
        public vsBase.TwinSAFELogic BaseTwinSAFELogic { get; set; }
        #endregion Properties

        #region Members

        /// <summary>
        /// Gets the parent element.
        /// </summary>
        /// <value>The parent element.</value>
        public VendorSpecific Parent { get; protected set; }

        /// <summary>
        /// Gets the logic type.
        /// </summary>
        /// <value>The logic type.</value>
        public UInt32 LogicType
        {
            get
            {
                // Each numeric getter checks the matching "Specified" flag first, so an attribute
                // missing from the description file reads as 0 rather than whatever default the
                // wrapped object holds.
                if (!BaseTwinSAFELogic.LogicTypeSpecified)
                {
                    // Zero doubles as "not specified", so callers cannot tell an explicit 0 in the
                    // file from a missing attribute.
                    return 0;
                }

                return BaseTwinSAFELogic.LogicType;
            }
        }

        /// <summary>
        /// Gets the logic PDO.
        /// </summary>
        /// <value>The logic PDO.</value>
        public UInt32 LogicPDO
        {
            get
            {
                // Same rule as LogicType: an unspecified value yields 0.
                if (!BaseTwinSAFELogic.LogicPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.LogicPdo;
            }
        }

        /// <summary>
        /// Gets the first safety PDO.
        /// </summary>
        /// <value>The first safety PDO.</value>
        public UInt32 FirstSafetyPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.FirstSafetyPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FirstSafetyPdo;
            }
        }

        /// <summary>
        /// Gets the last safety PDO.
        /// </summary>
        /// <value>The last safety PDO.</value>
        public UInt32 LastSafetyPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.LastSafetyPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.LastSafetyPdo;
            }
        }

        /// <summary>
        /// Gets the last PDO.
        /// </summary>
        /// <value>The last PDO.</value>
        public UInt32 LastPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.LastPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.LastPdo;
            }
        }

        /// <summary>
        /// Gets the standard PDO.
        /// </summary>
        /// <value>The standard PDO.</value>
        public UInt32 StandardPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.StandardPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.StandardPdo;
            }
        }

        /// <summary>
        /// Gets the FB info data PDO.
        /// </summary>
        /// <value>The FB info data PDO.</value>
        public UInt32 FbInfoDataPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.FbInfoDataPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FbInfoDataPdo;
            }
        }

        /// <summary>
        /// Gets the connection info data PDO.
        /// </summary>
        /// <value>The connection info data PDO.</value>
        public UInt32 ConnInfoDataPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.ConnInfoDataPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.ConnInfoDataPdo;
            }
        }

        /// <summary>
        /// Gets the group info data PDO.
        /// </summary>
        /// <value>The group info data PDO.</value>
        public UInt32 GroupInfoDataPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.GroupInfoDataPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.GroupInfoDataPdo;
            }
        }

        /// <summary>
        /// Gets the device info data PDO.
        /// </summary>
        /// <value>The device info data PDO.</value>
        public UInt32 DeviceInfoDataPDO
        {
            get
            {
                if (!BaseTwinSAFELogic.DeviceInfoDataPdoSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.DeviceInfoDataPdo;
            }
        }

        /// <summary>
        /// Gets the first connection F soe Rx PDO Entry index.
        /// </summary>
        /// <value>The first connection F soe Rx PDO Entry index.</value>
        public UInt32 FirstConnectionFSoeRxPdoEntryIndex
        {
            get
            {
                // Entry indexes follow the same Specified-or-0 rule; a 0 here means the file gave
                // no first connection entry index.
                if (!BaseTwinSAFELogic.FirstConnectionFSoeRxPdoEntryIndexSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FirstConnectionFSoeRxPdoEntryIndex;
            }
        }

        /// <summary>
        /// Gets the first connection F soe Tx PDO Entry index.
        /// </summary>
        /// <value>The first connection F soe Tx PDO Entry index.</value>
        public UInt32 FirstConnectionFSoeTxPdoEntryIndex
        {
            get
            {
                if (!BaseTwinSAFELogic.FirstConnectionFSoeTxPdoEntryIndexSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FirstConnectionFSoeTxPdoEntryIndex;
            }
        }

        /// <summary>
        /// Gets the F soe Rx PDO sync man.
        /// </summary>
        /// <value>The F soe Rx PDO sync man.</value>
        public UInt32 FSoeRxPdoSyncMan
        {
            get
            {
                // An unspecified sync manager number also reads as 0, which is indistinguishable
                // from sync manager 0.
                if (!BaseTwinSAFELogic.FSoeRxPdoSyncManSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FSoeRxPdoSyncMan;
            }
        }

        /// <summary>
        /// Gets the syncmanager for the safety tx tpdos.
        /// </summary>
        /// <value>The syncmanager fo the safety tx pdos.</value>
        public UInt32 FSoeTxPdoSyncMan
        {
            get
            {
                if (!BaseTwinSAFELogic.FSoeTxPdoSyncManSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FSoeTxPdoSyncMan;
            }
        }

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <value>The groups.</value>
        public UInt32 Groups
        {
            get
            {
                // Counts such as groups, connections and FBs read as 0 when absent, so a consumer
                // treating them as limits would allow none.
                if (!BaseTwinSAFELogic.GroupsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.Groups;
            }
        }

        /// <summary>
        /// Gets the connections.
        /// </summary>
        /// <value>The connections.</value>
        public UInt32 Connections
        {
            get
            {
                if (!BaseTwinSAFELogic.ConnectionsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.Connections;
            }
        }

        /// <summary>
        /// Gets the FB.
        /// </summary>
        /// <value>The FB.</value>
        public UInt32 FBs
        {
            get
            {
                if (!BaseTwinSAFELogic.FBsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.FBs;
            }
        }

        /// <summary>
        /// Gets the std input size.
        /// </summary>
        /// <value>The std input size.</value>
        public UInt32 StdInSize
        {
            get
            {
                if (!BaseTwinSAFELogic.StdInSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.StdInSize;
            }
        }

        /// <summary>
        /// Gets the std output size.
        /// </summary>
        /// <value>The std output size.</value>
        public UInt32 StdOutSize
        {
            get
            {
                if (!BaseTwinSAFELogic.StdOutSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.StdOutSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum near process image.
        /// </summary>
        /// <value>The size of the maximum near process image.</value>
        public UInt32 MaxNearProcessImageSize
        {
            get
            {
                // Size limits follow the same rule; an unspecified limit reads as 0, not as
                // unlimited.
                if (!BaseTwinSAFELogic.MaxNearProcessImageSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxNearProcessImageSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum process image.
        /// </summary>
        /// <value>The size of the maximum process image.</value>
        public UInt32 MaxProcessImageSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxProcessImageSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxProcessImageSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum ether CAT.
        /// </summary>
        /// <value>The size of the maximum ether CAT.</value>
        public UInt32 MaxEtherCATSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxEtherCATSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxEtherCATSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum F soe message.
        /// </summary>
        /// <value>The size of the maximum F soe message.</value>
        public UInt32 MaxFSoEMessageSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxFSoEMessageSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxFSoEMessageSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum F soe user para.
        /// </summary>
        /// <value>The size of the maximum F soe user para.</value>
        public UInt32 MaxFSoEUserParaSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxFSoEUserParaSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxFSoEUserParaSize;
            }
        }

        /// <summary>
        /// Gets the size of the maximum fram data.
        /// </summary>
        /// <value>The size of the maximum fram data.</value>
        public UInt32 MaxFramDataSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxFramDataSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxFramDataSize;
            }
        }

        /// <summary>
        /// Gets the maximum twin SAF esc master connections.
        /// </summary>
        /// <value>The maximum twin SAF esc master connections.</value>
        public UInt32 MaxTwinSAFESCMasterConnections
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxTwinSAFESCMasterConnectionsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxTwinSAFESCMasterConnections;
            }
        }

        /// <summary>
        /// Gets the maximum profisafe master connections.
        /// </summary>
        /// <value>The maximum profisafe master connections.</value>
        public UInt32 MaxProfisafeMasterConnections
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxProfisafeMasterConnectionsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxProfisafeMasterConnections;
            }
        }

        /// <summary>
        /// Gets the maximum profisafe slave connections.
        /// </summary>
        /// <value>The maximum profisafe slave connections.</value>
        public UInt32 MaxProfisafeSlaveConnections
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxProfisafeSlaveConnectionsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxProfisafeSlaveConnections;
            }
        }

        /// <summary>
        /// Gets the size of the maximum profisafe message.
        /// </summary>
        /// <value>The size of the maximum profisafe message.</value>
        public UInt32 MaxProfisafeMessageSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxProfisafeMessageSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxProfisafeMessageSize;
            }
        }

        /// <summary>
        /// Gets the maximum connection CR cs.
        /// </summary>
        /// <value>The maximum connection CR cs.</value>
        public UInt32 MaxConnectionCRCs
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxConnectionCRCsSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxConnectionCRCs;
            }
        }

        /// <summary>
        /// Gets the maximum safe logic pages.
        /// </summary>
        /// <value>The maximum safe logic pages.</value>
        public UInt32 MaxSafeLogicPages
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxSafeLogicPagesSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxSafeLogicPages;
            }
        }

        /// <summary>
        /// Gets the maximum safe user para pages.
        /// </summary>
        /// <value>The maximum safe user para pages.</value>
        public UInt32 MaxSafeUserParaPages
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxSafeUserParaPagesSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxSafeUserParaPages;
            }
        }

        /// <summary>
        /// Gets the maximum safe replace value pages.
        /// </summary>
        /// <value>The maximum safe replace value pages.</value>
        public UInt32 MaxSafeReplaceValuePages
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxSafeReplaceValuePagesSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxSafeReplaceValuePages;
            }
        }

        /// <summary>
        /// Gets the size of the maximum mapping code.
        /// </summary>
        /// <value>The size of the maximum mapping code.</value>
        public UInt32 MaxMappingCodeSize
        {
            get
            {
                if (!BaseTwinSAFELogic.MaxMappingCodeSizeSpecified)
                {
                    return 0;
                }

                return BaseTwinSAFELogic.MaxMappingCodeSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB E stop.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB E stop; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbEStop
        {
            // Boolean capabilities have no Specified check and are passed through as the wrapped
            // element holds them.
            get { return BaseTwinSAFELogic.IsSupportedFbEStop; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB mon.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB mon; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbMon
        {
            get { return BaseTwinSAFELogic.IsSupportedFbMon; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB and.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB and; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbAnd
        {
            get { return BaseTwinSAFELogic.IsSupportedFbAnd; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB or.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB or; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbOr
        {
            get { return BaseTwinSAFELogic.IsSupportedFbOr; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB decoupler.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB decoupler; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbDecoupler
        {
            get { return BaseTwinSAFELogic.IsSupportedFbDecoupler; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB op mode.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB op mode; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbOpMode
        {
            get { return BaseTwinSAFELogic.IsSupportedFbOpMode; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB twohand.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB twohand; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbTwohand
        {
            get { return BaseTwinSAFELogic.IsSupportedFbTwohand; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB edm.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB edm; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbEdm
        {
            get { return BaseTwinSAFELogic.IsSupportedFbEdm; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB muting.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB muting; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbMuting
        {
            get { return BaseTwinSAFELogic.IsSupportedFbMuting; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB rs.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB rs; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbRs
        {
            get { return BaseTwinSAFELogic.IsSupportedFbRs; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB sr.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB sr; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSr
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSr; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB TOF.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB TOF; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbTof
        {
            get { return BaseTwinSAFELogic.IsSupportedFbTof; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB ton.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB ton; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbTon
        {
            get { return BaseTwinSAFELogic.IsSupportedFbTon; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported fb connection shutdown.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported fb connection shutdown; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbConnectionShutdown
        {
            get { return BaseTwinSAFELogic.IsSupportedFbConnectionShutdown; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB XOR.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB XOR; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbXor
        {
            get { return BaseTwinSAFELogic.IsSupportedFbXor; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB ton2.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB ton2; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbTon2
        {
            get { return BaseTwinSAFELogic.IsSupportedFbTon2; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB ton3.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB ton3; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbTon3
        {
            get { return BaseTwinSAFELogic.IsSupportedFbTon3; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB compare.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB compare; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbCompare
        {
            get { return BaseTwinSAFELogic.IsSupportedFbCompare; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB add.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB add; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbAdd
        {
            get { return BaseTwinSAFELogic.IsSupportedFbAdd; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB sub.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB sub; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSub
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSub; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB mul.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB mul; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbMul
        {
            get { return BaseTwinSAFELogic.IsSupportedFbMul; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB div.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB div; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbDiv
        {
            get { return BaseTwinSAFELogic.IsSupportedFbDiv; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB count.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB count; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbCount
        {
            get { return BaseTwinSAFELogic.IsSupportedFbCount; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB limit.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB limit; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbLimit
        {
            get { return BaseTwinSAFELogic.IsSupportedFbLimit; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB scale.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB scale; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbScale
        {
            get { return BaseTwinSAFELogic.IsSupportedFbScale; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB cam mon.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB cam mon; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbCamMon
        {
            get { return BaseTwinSAFELogic.IsSupportedFbCamMon; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB speed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB speed; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSpeed
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSpeed; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB load sensing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB load sensing; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbLoadSensing
        {
            get { return BaseTwinSAFELogic.IsSupportedFbLoadSensing; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB violation counter.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB violation counter; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbViolationCounter
        {
            get { return BaseTwinSAFELogic.IsSupportedFbViolationCounter; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB sli.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB sli; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSli
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSli; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB envelope.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB envelope; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbEnvelope
        {
            get { return BaseTwinSAFELogic.IsSupportedFbEnvelope; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB sli2.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB sli2; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSli2
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSli2; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB speed bug fix I O425.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB speed bug fix I O425; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSpeedBugFixIO425
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSpeedBugFixIO425; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB sli2 bugfix I O425.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB sli2 bugfix I O425; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSli2BugfixIO425
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSli2BugfixIO425; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB SLP.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB SLP; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSLP
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSLP; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB SBT.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB SBT; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbSBT
        {
            get { return BaseTwinSAFELogic.IsSupportedFbSBT; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported FB adv pos mon.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported FB adv pos mon; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedFbAdvPosMon
        {
            get { return BaseTwinSAFELogic.IsSupportedFbAdvPosMon; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported safe user param in FRAM.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported safe user param in FRAM; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedSafeUserParamInFRAM
        {
            get { return BaseTwinSAFELogic.IsSupportedSafeUserParamInFRAM; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported map local io info data bytewise.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported map local io info data bytewise; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedMapLocalIoInfoDataBytewise
        {
            get { return BaseTwinSAFELogic.IsSupportedMapLocalIoInfoDataBytewise; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported no dip switch.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported no dip switch; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedNoDipSwitch
        {
            get { return BaseTwinSAFELogic.IsSupportedNoDipSwitch; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported group run inport optional.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported group run inport optional; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedGroupRunInportOptional
        {
            get { return BaseTwinSAFELogic.IsSupportedGroupRunInportOptional; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported safe motion.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported safe motion; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsSupportedSafeMotion
        {
            get { return BaseTwinSAFELogic.IsSupportedSafeMotion; }
        }

        #endregion Members

        #region Constructor

        /// <summary>
        /// Both arguments are stored as given with no null check; VendorSpecific passes the wrapped
        /// TwinSAFELogic without testing it for null.
        /// </summary>
        internal TwinSAFELogic(VendorSpecific vendorSpecific, vsBase.TwinSAFELogic baseTwinSAFELogic)
        {
            Parent = vendorSpecific;
            BaseTwinSAFELogic = baseTwinSAFELogic;
        }

        #endregion Constructor
    }
}
