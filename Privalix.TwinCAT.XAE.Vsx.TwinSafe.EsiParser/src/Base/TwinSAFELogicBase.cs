/*
 * Reads the direct children of one XML element into a set of optional numeric settings and exposes
 * them as read-only properties, along with single-bit capability tests. The protected constructor
 * is the only writer. It walks the child nodes once, matches each child's local name against the
 * element-name constants, and hands the child's text to StringParsing.TryParseHexDecValue. A field
 * is filled only when that call reports success, so every field stays null until a matching child
 * parses. Each setting is read through a pair of properties: one says whether a value was stored,
 * the other returns it or zero. The IsSupported properties test single bits of the three flag
 * words through IsBitSet.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    /// <summary>
    /// Abstract, so a derived type must pass the node on from its own constructor. Every stored
    /// value is set during that call, and no member of this class changes it afterwards, because
    /// all setters are private and only the constructor calls them.
    /// </summary>
    public abstract class TwinSAFELogicBase
    {
        /// <summary>
        /// Element local names matched by the constructor's switch. A C# string switch compares
        /// exactly and case-sensitively, so a child named LogicType matches but one named logicType
        /// or LOGICTYPE falls through and is ignored.
        /// </summary>
        private const string XML_LOGICTYPE = @"LogicType";
        private const string XML_LOGICPDO = @"LogicPDO";
        private const string XML_GROUPS = @"Groups";
        private const string XML_CONNECTIONS = @"Connections";
        private const string XML_FBS = @"FBs";
        private const string XML_FBSUPPORTFLAGS1 = @"FBSupportFlags1";
        private const string XML_FBSUPPORTFLAGS2 = @"FBSupportFlags2";
        private const string XML_FEATUREFLAGS = @"FeatureFlags";
        /// <summary>
        /// StdInSize and StdOutSize feed ushort fields. Nearly all of the Max… names that follow
        /// feed uint fields; the three connection-count names are the exception.
        /// </summary>
        private const string XML_STDINSIZE = @"StdInSize";
        private const string XML_STDOUTSIZE = @"StdOutSize";
        private const string XML_MAXPROCESSIMAGESIZE = @"MaxProcessImageSize";
        private const string XML_MAXETHERCATSIZE = @"MaxEtherCATSize";
        private const string XML_MAXFSOEMESSAGESIZE = @"MaxFSoEMessageSize";
        private const string XML_MAXFSOEUSERPARASIZE = @"MaxFSoEUserParaSize";
        private const string XML_MAXFRAMDATASIZE = @"MaxFramDataSize";
        private const string XML_MAXTWINSAFESCMASTERCONNECTIONS = @"MaxTwinSAFESCMasterConnections";
        private const string XML_MAXPROFISAFEMASTERCONNECTIONS = @"MaxProfisafeMasterConnections";
        private const string XML_MAXPROFISAFESLAVECONNECTIONS = @"MaxProfisafeSlaveConnections";
        private const string XML_MAXPROFISAFEMESSAGESIZE = @"MaxProfisafeMessageSize";
        /// <summary>
        /// The PDO-related names from here down all feed uint fields, unlike LogicPDO above, which
        /// feeds a ushort.
        /// </summary>
        private const string XML_FIRSTSAFETYPDO = @"FirstSafetyPDO";
        private const string XML_LASTSAFETYPDO = @"LastSafetyPDO";
        private const string XML_LASTPDO = @"LastPDO";
        private const string XML_STANDARDPDO = @"StandardPDO";
        /// <summary>
        /// A second spelling that lands in the same field as StandardPDO. If a node carries both
        /// elements, each successful parse overwrites the last, so whichever appears later in
        /// document order wins.
        /// </summary>
        private const string XML_STANDARDCPDO = @"StandardcPDO";
        private const string XML_FBINFODATAPDO = @"FbInfoDataPDO";
        private const string XML_CONNINFODATAPDO = @"ConnInfoDataPDO";
        private const string XML_GROUPINFODATAPDO = @"GroupInfoDataPDO";
        private const string XML_DEVICEINFODATAPDO = @"DeviceInfoDataPDO";
        private const string XML_FIRSTCONNECTIONFSOERXPDOENTRYINDEX = @"FirstConnectionFSoeRxPdoEntryIndex";
        private const string XML_FIRSTCONNECTIONFSOETXPDOENTRYINDEX = @"FirstConnectionFSoeTxPdoEntryIndex";
        private const string XML_FSOERXPDOSYNCMAN = @"FSoeRxPdoSyncMan";
        private const string XML_FSOETXPDOSYNCMAN = @"FSoeTxPdoSyncMan";
        private const string XML_MAXNEARPROCESSIMAGESIZE = @"MaxNearProcessImageSize";
        private const string XML_MAXCONNECTIONCRCS = @"MaxConnectionCRCs";
        private const string XML_MAXSAFELOGICPAGES = @"MaxSafeLogicPages";
        private const string XML_MAXSAFEUSERPARAPAGES = @"MaxSafeUserParaPages";
        private const string XML_MAXSAFEREPLACEVALUEPAGES = @"MaxSafeReplaceValuePages";
        private const string XML_MAXMAPPINGCODESIZE = @"MaxMappingCodeSize";

        #region Member variables
        /// <summary>
        /// Backing fields are nullable, so an element that was missing or failed to parse (null)
        /// can be told apart from one that parsed to zero.
        /// </summary>
        private uint? mLogicType;
        /// <summary>
        /// Each field's C# width matches the out variable the constructor passes to the parse
        /// helper. ushort fields receive ushort out values and uint fields receive uint, which
        /// selects the matching overload of the helper.
        /// </summary>
        private ushort? mLogicPdo;
        private ushort? mGroups;
        private ushort? mConnections;
        private ushort? mFBs;
        /// <summary>
        /// Raw bit words that the IsSupported properties decode. FbSupportFlags1 is read at bits 0
        /// through 16, FbSupportFlags2 at bits 0 through 19, and FeatureFlags at bits 1 through 5.
        /// </summary>
        private uint? mFbSupportFlags1;
        private uint? mFbSupportFlags2;
        private uint? mFeatureFlags;
        private ushort? mStdInSize;
        private ushort? mStdOutSize;
        private uint? mMaxProcessImageSize;
        private uint? mMaxEtherCATSize;
        private uint? mMaxFSoEMessageSize;
        private uint? mMaxFSoEUserParaSize;
        private uint? mMaxFramDataSize;
        /// <summary>
        /// The three connection counts are ushort, while the message-size limit right after them is
        /// uint.
        /// </summary>
        private ushort? mMaxTwinSAFESCMasterConnections;
        private ushort? mMaxProfisafeMasterConnections;
        private ushort? mMaxProfisafeSlaveConnections;
        private uint? mMaxProfisafeMessageSize;
        private uint? mFirstSafetyPdo;
        private uint? mLastSafetyPdo;
        private uint? mLastPdo;
        /// <summary>
        /// The only field filled from two element names, StandardPDO and StandardcPDO.
        /// </summary>
        private uint? mStandardPdo;
        private uint? mFbInfoDataPdo;
        private uint? mConnInfoDataPdo;
        private uint? mGroupInfoDataPdo;
        private uint? mDeviceInfoDataPdo;
        private uint? mFirstConnectionFSoeRxPdoEntryIndex;
        private uint? mFirstConnectionFSoeTxPdoEntryIndex;
        private uint? mFSoeRxPdoSyncMan;
        private uint? mFSoeTxPdoSyncMan;
        private uint? mMaxNearProcessImageSize;
        private uint? mMaxConnectionCrcs;
        private uint? mMaxSafeLogicPages;
        private uint? mMaxSafeUserParaPages;
        private uint? mMaxSafeReplaceValuePages;
        private uint? mMaxMappingCodeSize;
        #endregion

        #region Properties
        /// <summary>
        /// True once the constructor has stored a parsed LogicType. Check this rather than
        /// comparing LogicType with zero, because zero is also what an absent element reads as.
        /// </summary>
        public bool LogicTypeSpecified
        {
            get
            {
                return this.mLogicType.HasValue;
            }
        }

        /// <summary>
        /// Returns the stored value, or 0 when none was stored. The setter is private and is
        /// reached only from the constructor's LogicType case.
        /// </summary>
        public uint LogicType
        {
            get
            {
                // Falling back to 0 here avoids reading Value on an empty nullable, which would
                // throw InvalidOperationException. Every value property in the class uses this
                // same guard.
                if (!this.mLogicType.HasValue)
                {
                    return 0;
                }

                return this.mLogicType.Value;
            }
            private set
            {
                this.mLogicType = value;
            }
        }

        /// <summary>
        /// Reports whether a LogicPDO child parsed. The value is held as a ushort, unlike
        /// LogicType, which is a uint.
        /// </summary>
        public bool LogicPdoSpecified
        {
            get
            {
                return this.mLogicPdo.HasValue;
            }
        }

        public ushort LogicPdo
        {
            get
            {
                if (!this.mLogicPdo.HasValue)
                {
                    return 0;
                }

                return this.mLogicPdo.Value;
            }
            private set
            {
                this.mLogicPdo = value;
            }
        }

        /// <summary>
        /// Groups, Connections and FBs share one pattern: ushort storage, a Specified flag, and a
        /// getter that falls back to 0.
        /// </summary>
        public bool GroupsSpecified
        {
            get
            {
                return this.mGroups.HasValue;
            }
        }

        public ushort Groups
        {
            get
            {
                if (!this.mGroups.HasValue)
                {
                    return 0;
                }

                return this.mGroups.Value;
            }
            private set
            {
                this.mGroups = value;
            }
        }

        /// <summary>
        /// False when no Connections child was present, or when every Connections child failed to
        /// parse.
        /// </summary>
        public bool ConnectionsSpecified
        {
            get
            {
                return this.mConnections.HasValue;
            }
        }

        public ushort Connections
        {
            get
            {
                if (!this.mConnections.HasValue)
                {
                    return 0;
                }

                return this.mConnections.Value;
            }
            private set
            {
                this.mConnections = value;
            }
        }

        /// <summary>
        /// Reports only whether a count was read. Nothing here checks the count against the other
        /// limits in this class.
        /// </summary>
        public bool FBsSpecified
        {
            get
            {
                return this.mFBs.HasValue;
            }
        }

        public ushort FBs
        {
            get
            {
                if (!this.mFBs.HasValue)
                {
                    return 0;
                }

                return this.mFBs.Value;
            }
            private set
            {
                this.mFBs = value;
            }
        }

        /// <summary>
        /// Covers only this word. The IsSupported properties read FbSupportFlags1 through its
        /// getter, so an absent word looks to them like all bits clear; this flag is the only way
        /// to tell the two cases apart.
        /// </summary>
        public bool FbSupportFlags1Specified
        {
            get
            {
                return this.mFbSupportFlags1.HasValue;
            }
        }

        /// <summary>
        /// Example: element text that parses to 5 (binary 101) sets bits 0 and 2, so
        /// IsSupportedFbEStop and IsSupportedFbAnd read true and every other FbSupportFlags1 test
        /// reads false.
        /// </summary>
        public uint FbSupportFlags1
        {
            get
            {
                if (!this.mFbSupportFlags1.HasValue)
                {
                    return 0;
                }

                return this.mFbSupportFlags1.Value;
            }
            private set
            {
                this.mFbSupportFlags1 = value;
            }
        }

        public bool FbSupportFlags2Specified
        {
            get
            {
                return this.mFbSupportFlags2.HasValue;
            }
        }

        /// <summary>
        /// Example: a parsed value of 0x80000 has only bit 19 set, so IsSupportedFbAdvPosMon alone
        /// reads true among the FbSupportFlags2 tests.
        /// </summary>
        public uint FbSupportFlags2
        {
            get
            {
                if (!this.mFbSupportFlags2.HasValue)
                {
                    return 0;
                }

                return this.mFbSupportFlags2.Value;
            }
            private set
            {
                this.mFbSupportFlags2 = value;
            }
        }

        public bool FeatureFlagsSpecified
        {
            get
            {
                return this.mFeatureFlags.HasValue;
            }
        }

        /// <summary>
        /// Bit 0 of this word is not tested by any property here. A value of 1 therefore leaves
        /// every feature test false, while 0x3E (bits 1 through 5) makes all five true.
        /// </summary>
        public uint FeatureFlags
        {
            get
            {
                if (!this.mFeatureFlags.HasValue)
                {
                    return 0;
                }

                return this.mFeatureFlags.Value;
            }
            private set
            {
                this.mFeatureFlags = value;
            }
        }

        /// <summary>
        /// Both standard sizes are ushort, so each can hold at most 65535.
        /// </summary>
        public bool StdInSizeSpecified
        {
            get
            {
                return this.mStdInSize.HasValue;
            }
        }

        public ushort StdInSize
        {
            get
            {
                if (!this.mStdInSize.HasValue)
                {
                    return 0;
                }

                return this.mStdInSize.Value;
            }
            private set
            {
                this.mStdInSize = value;
            }
        }

        public bool StdOutSizeSpecified
        {
            get
            {
                return this.mStdOutSize.HasValue;
            }
        }

        public ushort StdOutSize
        {
            get
            {
                if (!this.mStdOutSize.HasValue)
                {
                    return 0;
                }

                return this.mStdOutSize.Value;
            }
            private set
            {
                this.mStdOutSize = value;
            }
        }

        /// <summary>
        /// The size limits from here on are uint. Like every other value they read as 0 when
        /// missing, so a limit of zero and an unstated limit look the same unless the Specified
        /// flag is checked.
        /// </summary>
        public bool MaxProcessImageSizeSpecified
        {
            get
            {
                return this.mMaxProcessImageSize.HasValue;
            }
        }

        public uint MaxProcessImageSize
        {
            get
            {
                if (!this.mMaxProcessImageSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxProcessImageSize.Value;
            }
            private set
            {
                this.mMaxProcessImageSize = value;
            }
        }

        public bool MaxEtherCATSizeSpecified
        {
            get
            {
                return this.mMaxEtherCATSize.HasValue;
            }
        }

        public uint MaxEtherCATSize
        {
            get
            {
                if (!this.mMaxEtherCATSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxEtherCATSize.Value;
            }
            private set
            {
                this.mMaxEtherCATSize = value;
            }
        }

        public bool MaxFSoEMessageSizeSpecified
        {
            get
            {
                return this.mMaxFSoEMessageSize.HasValue;
            }
        }

        public uint MaxFSoEMessageSize
        {
            get
            {
                if (!this.mMaxFSoEMessageSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxFSoEMessageSize.Value;
            }
            private set
            {
                this.mMaxFSoEMessageSize = value;
            }
        }

        public bool MaxFSoEUserParaSizeSpecified
        {
            get
            {
                return this.mMaxFSoEUserParaSize.HasValue;
            }
        }

        public uint MaxFSoEUserParaSize
        {
            get
            {
                if (!this.mMaxFSoEUserParaSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxFSoEUserParaSize.Value;
            }
            private set
            {
                this.mMaxFSoEUserParaSize = value;
            }
        }

        /// <summary>
        /// Filled only from the MaxFramDataSize element; no other name maps here.
        /// </summary>
        public bool MaxFramDataSizeSpecified
        {
            get
            {
                return this.mMaxFramDataSize.HasValue;
            }
        }

        public uint MaxFramDataSize
        {
            get
            {
                if (!this.mMaxFramDataSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxFramDataSize.Value;
            }
            private set
            {
                this.mMaxFramDataSize = value;
            }
        }

        /// <summary>
        /// Each of the three connection counts comes from its own element and is stored
        /// independently, so any subset of them may be present.
        /// </summary>
        public bool MaxTwinSAFESCMasterConnectionsSpecified
        {
            get
            {
                return this.mMaxTwinSAFESCMasterConnections.HasValue;
            }
        }

        public ushort MaxTwinSAFESCMasterConnections
        {
            get
            {
                if (!this.mMaxTwinSAFESCMasterConnections.HasValue)
                {
                    return 0;
                }

                return this.mMaxTwinSAFESCMasterConnections.Value;
            }
            private set
            {
                this.mMaxTwinSAFESCMasterConnections = value;
            }
        }

        public bool MaxProfisafeMasterConnectionsSpecified
        {
            get
            {
                return this.mMaxProfisafeMasterConnections.HasValue;
            }
        }

        public ushort MaxProfisafeMasterConnections
        {
            get
            {
                if (!this.mMaxProfisafeMasterConnections.HasValue)
                {
                    return 0;
                }

                return this.mMaxProfisafeMasterConnections.Value;
            }
            private set
            {
                this.mMaxProfisafeMasterConnections = value;
            }
        }

        public bool MaxProfisafeSlaveConnectionsSpecified
        {
            get
            {
                return this.mMaxProfisafeSlaveConnections.HasValue;
            }
        }

        public ushort MaxProfisafeSlaveConnections
        {
            get
            {
                if (!this.mMaxProfisafeSlaveConnections.HasValue)
                {
                    return 0;
                }

                return this.mMaxProfisafeSlaveConnections.Value;
            }
            private set
            {
                this.mMaxProfisafeSlaveConnections = value;
            }
        }

        public bool MaxProfisafeMessageSizeSpecified
        {
            get
            {
                return this.mMaxProfisafeMessageSize.HasValue;
            }
        }

        /// <summary>
        /// The only uint among the four values parsed next to the ushort connection counts.
        /// </summary>
        public uint MaxProfisafeMessageSize
        {
            get
            {
                if (!this.mMaxProfisafeMessageSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxProfisafeMessageSize.Value;
            }
            private set
            {
                this.mMaxProfisafeMessageSize = value;
            }
        }

        /// <summary>
        /// Bit 0 of FbSupportFlags1. The IsSupported properties recompute from the stored word on
        /// every read and cache nothing. Like all of them, this one reads false when the word was
        /// absent.
        /// </summary>
        public bool IsSupportedFbEStop
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 0);
            }
        }

        public bool IsSupportedFbMon
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 1);
            }
        }

        public bool IsSupportedFbAnd
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 2);
            }
        }

        public bool IsSupportedFbOr
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 3);
            }
        }

        public bool IsSupportedFbDecoupler
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 4);
            }
        }

        public bool IsSupportedFbOpMode
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 5);
            }
        }

        public bool IsSupportedFbTwohand
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 6);
            }
        }

        public bool IsSupportedFbEdm
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 7);
            }
        }

        public bool IsSupportedFbMuting
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 8);
            }
        }

        public bool IsSupportedFbRs
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 9);
            }
        }

        /// <summary>
        /// Bit 10 of FbSupportFlags1; the bit just below it, 9, belongs to IsSupportedFbRs.
        /// </summary>
        public bool IsSupportedFbSr
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 10);
            }
        }

        public bool IsSupportedFbTof
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 11);
            }
        }

        public bool IsSupportedFbTon
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 12);
            }
        }

        public bool IsSupportedFbConnectionShutdown
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 13);
            }
        }

        public bool IsSupportedFbXor
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 14);
            }
        }

        /// <summary>
        /// Bit 15 is the top bit of a 16-bit value. The next test uses bit 16, which a ushort could
        /// not hold, so FbSupportFlags1 is stored as uint.
        /// </summary>
        public bool IsSupportedFbTon2
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 15);
            }
        }

        public bool IsSupportedFbTon3
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags1, 16);
            }
        }

        /// <summary>
        /// FbSupportFlags2 starts again at bit 0. Its bit positions are independent of
        /// FbSupportFlags1, so the same position means a different block in each word.
        /// </summary>
        public bool IsSupportedFbCompare
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 0);
            }
        }

        public bool IsSupportedFbAdd
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 1);
            }
        }

        public bool IsSupportedFbSub
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 2);
            }
        }

        public bool IsSupportedFbMul
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 3);
            }
        }

        public bool IsSupportedFbDiv
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 4);
            }
        }

        public bool IsSupportedFbCount
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 5);
            }
        }

        public bool IsSupportedFbLimit
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 6);
            }
        }

        public bool IsSupportedFbScale
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 7);
            }
        }

        public bool IsSupportedFbCamMon
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 8);
            }
        }

        public bool IsSupportedFbSpeed
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 9);
            }
        }

        /// <summary>
        /// Bit 10 of FbSupportFlags2; set and clear independently of bit 10 in FbSupportFlags1.
        /// </summary>
        public bool IsSupportedFbLoadSensing
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 10);
            }
        }

        public bool IsSupportedFbViolationCounter
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 11);
            }
        }

        public bool IsSupportedFbSli
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 12);
            }
        }

        public bool IsSupportedFbEnvelope
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 13);
            }
        }

        public bool IsSupportedFbSli2
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 14);
            }
        }

        /// <summary>
        /// Bit 15 of FbSupportFlags2; the next property reads bit 16 of the same word.
        /// </summary>
        public bool IsSupportedFbSpeedBugFixIO425
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 15);
            }
        }

        public bool IsSupportedFbSli2BugfixIO425
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 16);
            }
        }

        /// <summary>
        /// Bits 17 through 19 of FbSupportFlags2 are the highest positions tested anywhere in this
        /// class.
        /// </summary>
        public bool IsSupportedFbSLP
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 17);
            }
        }

        public bool IsSupportedFbSBT
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 18);
            }
        }

        public bool IsSupportedFbAdvPosMon
        {
            get
            {
                return this.IsBitSet(this.FbSupportFlags2, 19);
            }
        }

        /// <summary>
        /// FeatureFlags tests start at bit 1, and nothing in this class reads bit 0. A word of 2
        /// makes only this property true.
        /// </summary>
        public bool IsSupportedMapLocalIoInfoDataBytewise
        {
            get
            {
                return this.IsBitSet(this.FeatureFlags, 1);
            }
        }

        public bool IsSupportedNoDipSwitch
        {
            get
            {
                return this.IsBitSet(this.FeatureFlags, 2);
            }
        }

        public bool IsSupportedGroupRunInportOptional
        {
            get
            {
                return this.IsBitSet(this.FeatureFlags, 3);
            }
        }

        public bool IsSupportedSafeMotion
        {
            get
            {
                return this.IsBitSet(this.FeatureFlags, 4);
            }
        }

        /// <summary>
        /// Bit 5 is the highest FeatureFlags position tested; any higher bits in the stored word
        /// are kept but not read here.
        /// </summary>
        public bool IsSupportedSafeUserParamInFRAM
        {
            get
            {
                return this.IsBitSet(this.FeatureFlags, 5);
            }
        }

        /// <summary>
        /// FirstSafetyPdo, LastSafetyPdo and LastPdo are separate uint values. Nothing here checks
        /// that they form an ordered range, and each reads 0 when its element is absent.
        /// </summary>
        public bool FirstSafetyPdoSpecified
        {
            get
            {
                return this.mFirstSafetyPdo.HasValue;
            }
        }

        public uint FirstSafetyPdo
        {
            get
            {
                if (!this.mFirstSafetyPdo.HasValue)
                {
                    return 0;
                }

                return this.mFirstSafetyPdo.Value;
            }
            private set
            {
                this.mFirstSafetyPdo = value;
            }
        }

        public bool LastSafetyPdoSpecified
        {
            get
            {
                return this.mLastSafetyPdo.HasValue;
            }
        }

        public uint LastSafetyPdo
        {
            get
            {
                if (!this.mLastSafetyPdo.HasValue)
                {
                    return 0;
                }

                return this.mLastSafetyPdo.Value;
            }
            private set
            {
                this.mLastSafetyPdo = value;
            }
        }

        public bool LastPdoSpecified
        {
            get
            {
                return this.mLastPdo.HasValue;
            }
        }

        public uint LastPdo
        {
            get
            {
                if (!this.mLastPdo.HasValue)
                {
                    return 0;
                }

                return this.mLastPdo.Value;
            }
            private set
            {
                this.mLastPdo = value;
            }
        }

        /// <summary>
        /// True if either StandardPDO or StandardcPDO parsed; the flag does not say which of the
        /// two supplied the value.
        /// </summary>
        public bool StandardPdoSpecified
        {
            get
            {
                return this.mStandardPdo.HasValue;
            }
        }

        public uint StandardPdo
        {
            get
            {
                if (!this.mStandardPdo.HasValue)
                {
                    return 0;
                }

                return this.mStandardPdo.Value;
            }
            private set
            {
                this.mStandardPdo = value;
            }
        }

        /// <summary>
        /// The four InfoData PDO values each come from their own element and are stored
        /// independently of one another.
        /// </summary>
        public bool FbInfoDataPdoSpecified
        {
            get
            {
                return this.mFbInfoDataPdo.HasValue;
            }
        }

        public uint FbInfoDataPdo
        {
            get
            {
                if (!this.mFbInfoDataPdo.HasValue)
                {
                    return 0;
                }

                return this.mFbInfoDataPdo.Value;
            }
            private set
            {
                this.mFbInfoDataPdo = value;
            }
        }

        public bool ConnInfoDataPdoSpecified
        {
            get
            {
                return this.mConnInfoDataPdo.HasValue;
            }
        }

        public uint ConnInfoDataPdo
        {
            get
            {
                if (!this.mConnInfoDataPdo.HasValue)
                {
                    return 0;
                }

                return this.mConnInfoDataPdo.Value;
            }
            private set
            {
                this.mConnInfoDataPdo = value;
            }
        }

        public bool GroupInfoDataPdoSpecified
        {
            get
            {
                return this.mGroupInfoDataPdo.HasValue;
            }
        }

        public uint GroupInfoDataPdo
        {
            get
            {
                if (!this.mGroupInfoDataPdo.HasValue)
                {
                    return 0;
                }

                return this.mGroupInfoDataPdo.Value;
            }
            private set
            {
                this.mGroupInfoDataPdo = value;
            }
        }

        public bool DeviceInfoDataPdoSpecified
        {
            get
            {
                return this.mDeviceInfoDataPdo.HasValue;
            }
        }

        public uint DeviceInfoDataPdo
        {
            get
            {
                if (!this.mDeviceInfoDataPdo.HasValue)
                {
                    return 0;
                }

                return this.mDeviceInfoDataPdo.Value;
            }
            private set
            {
                this.mDeviceInfoDataPdo = value;
            }
        }

        /// <summary>
        /// The Rx and Tx entry indexes and the two sync manager values come from four distinct
        /// elements. Any of them may be present without the others.
        /// </summary>
        public bool FirstConnectionFSoeRxPdoEntryIndexSpecified
        {
            get
            {
                return this.mFirstConnectionFSoeRxPdoEntryIndex.HasValue;
            }
        }

        public uint FirstConnectionFSoeRxPdoEntryIndex
        {
            get
            {
                if (!this.mFirstConnectionFSoeRxPdoEntryIndex.HasValue)
                {
                    return 0;
                }

                return this.mFirstConnectionFSoeRxPdoEntryIndex.Value;
            }
            private set
            {
                this.mFirstConnectionFSoeRxPdoEntryIndex = value;
            }
        }

        public bool FirstConnectionFSoeTxPdoEntryIndexSpecified
        {
            get
            {
                return this.mFirstConnectionFSoeTxPdoEntryIndex.HasValue;
            }
        }

        public uint FirstConnectionFSoeTxPdoEntryIndex
        {
            get
            {
                if (!this.mFirstConnectionFSoeTxPdoEntryIndex.HasValue)
                {
                    return 0;
                }

                return this.mFirstConnectionFSoeTxPdoEntryIndex.Value;
            }
            private set
            {
                this.mFirstConnectionFSoeTxPdoEntryIndex = value;
            }
        }

        public bool FSoeRxPdoSyncManSpecified
        {
            get
            {
                return this.mFSoeRxPdoSyncMan.HasValue;
            }
        }

        public uint FSoeRxPdoSyncMan
        {
            get
            {
                if (!this.mFSoeRxPdoSyncMan.HasValue)
                {
                    return 0;
                }

                return this.mFSoeRxPdoSyncMan.Value;
            }
            private set
            {
                this.mFSoeRxPdoSyncMan = value;
            }
        }

        public bool FSoeTxPdoSyncManSpecified
        {
            get
            {
                return this.mFSoeTxPdoSyncMan.HasValue;
            }
        }

        public uint FSoeTxPdoSyncMan
        {
            get
            {
                if (!this.mFSoeTxPdoSyncMan.HasValue)
                {
                    return 0;
                }

                return this.mFSoeTxPdoSyncMan.Value;
            }
            private set
            {
                this.mFSoeTxPdoSyncMan = value;
            }
        }

        /// <summary>
        /// Stored separately from MaxProcessImageSize; the two limits are read from different
        /// elements and never compared here.
        /// </summary>
        public bool MaxNearProcessImageSizeSpecified
        {
            get
            {
                return this.mMaxNearProcessImageSize.HasValue;
            }
        }

        public uint MaxNearProcessImageSize
        {
            get
            {
                if (!this.mMaxNearProcessImageSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxNearProcessImageSize.Value;
            }
            private set
            {
                this.mMaxNearProcessImageSize = value;
            }
        }

        /// <summary>
        /// Backed by mMaxConnectionCrcs and filled from the MaxConnectionCRCs element.
        /// </summary>
        public bool MaxConnectionCRCsSpecified
        {
            get
            {
                return this.mMaxConnectionCrcs.HasValue;
            }
        }

        public uint MaxConnectionCRCs
        {
            get
            {
                if (!this.mMaxConnectionCrcs.HasValue)
                {
                    return 0;
                }

                return this.mMaxConnectionCrcs.Value;
            }
            private set
            {
                this.mMaxConnectionCrcs = value;
            }
        }

        /// <summary>
        /// The three page counts are separate elements, each with its own Specified flag and a 0
        /// fallback.
        /// </summary>
        public bool MaxSafeLogicPagesSpecified
        {
            get
            {
                return this.mMaxSafeLogicPages.HasValue;
            }
        }

        public uint MaxSafeLogicPages
        {
            get
            {
                if (!this.mMaxSafeLogicPages.HasValue)
                {
                    return 0;
                }

                return this.mMaxSafeLogicPages.Value;
            }
            private set
            {
                this.mMaxSafeLogicPages = value;
            }
        }

        public bool MaxSafeUserParaPagesSpecified
        {
            get
            {
                return this.mMaxSafeUserParaPages.HasValue;
            }
        }

        public uint MaxSafeUserParaPages
        {
            get
            {
                if (!this.mMaxSafeUserParaPages.HasValue)
                {
                    return 0;
                }

                return this.mMaxSafeUserParaPages.Value;
            }
            private set
            {
                this.mMaxSafeUserParaPages = value;
            }
        }

        public bool MaxSafeReplaceValuePagesSpecified
        {
            get
            {
                return this.mMaxSafeReplaceValuePages.HasValue;
            }
        }

        public uint MaxSafeReplaceValuePages
        {
            get
            {
                if (!this.mMaxSafeReplaceValuePages.HasValue)
                {
                    return 0;
                }

                return this.mMaxSafeReplaceValuePages.Value;
            }
            private set
            {
                this.mMaxSafeReplaceValuePages = value;
            }
        }

        public bool MaxMappingCodeSizeSpecified
        {
            get
            {
                return this.mMaxMappingCodeSize.HasValue;
            }
        }

        /// <summary>
        /// Written only by the constructor's MaxMappingCodeSize case, like every other setting in
        /// this class.
        /// </summary>
        public uint MaxMappingCodeSize
        {
            get
            {
                if (!this.mMaxMappingCodeSize.HasValue)
                {
                    return 0;
                }

                return this.mMaxMappingCodeSize.Value;
            }
            private set
            {
                this.mMaxMappingCodeSize = value;
            }
        }
        #endregion

        /// <summary>
        /// Reads only the direct children of node, not deeper descendants. Children whose local
        /// name matches no case fall through the switch and are skipped; this includes text and
        /// comment nodes, whose local names are #text and #comment. A null node throws
        /// NullReferenceException at node.ChildNodes. Child order matters only when a name repeats,
        /// because each successful parse overwrites the earlier value.
        /// </summary>
        protected TwinSAFELogicBase(XmlNode node)
        {
            foreach (XmlNode current in node.ChildNodes)
            {
                // LocalName drops any namespace prefix, and the namespace URI is never checked. A
                // prefixed element such as x:LogicType therefore matches the same case as an
                // unprefixed one.
                switch (current.LocalName)
                {
                    case XML_LOGICTYPE:
                        // Each case declares its own local for the out value. All sections of a C#
                        // switch share one declaration space, so these names must differ from case
                        // to case.
                        uint logicType;
                        // The child's full text content goes to the helper unchanged. Whether
                        // surrounding whitespace or a given number format is accepted is decided
                        // by StringParsing.TryParseHexDecValue. On a false result nothing is
                        // assigned, and any value stored by an earlier child of the same name
                        // stays.
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out logicType))
                        {
                            this.LogicType = logicType;
                        }
                        break;
                    case XML_LOGICPDO:
                        ushort logicPdo;
                        // The ushort out variable selects the helper's ushort overload, matching
                        // the LogicPdo field's width.
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out logicPdo))
                        {
                            this.LogicPdo = logicPdo;
                        }
                        break;
                    case XML_FIRSTSAFETYPDO:
                        uint firstSafetyPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out firstSafetyPdo))
                        {
                            this.FirstSafetyPdo = firstSafetyPdo;
                        }
                        break;
                    case XML_LASTSAFETYPDO:
                        uint lastSafetyPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out lastSafetyPdo))
                        {
                            this.LastSafetyPdo = lastSafetyPdo;
                        }
                        break;
                    case XML_LASTPDO:
                        uint lastPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out lastPdo))
                        {
                            this.LastPdo = lastPdo;
                        }
                        break;
                    // The Rx and Tx entry indexes use separate cases and fields, so one can parse
                    // while the other fails or is missing.
                    case XML_FIRSTCONNECTIONFSOERXPDOENTRYINDEX:
                        uint firstConnectionFSoeRxPdoEntryIndex;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out firstConnectionFSoeRxPdoEntryIndex))
                        {
                            this.FirstConnectionFSoeRxPdoEntryIndex = firstConnectionFSoeRxPdoEntryIndex;
                        }
                        break;
                    case XML_FIRSTCONNECTIONFSOETXPDOENTRYINDEX:
                        uint firstConnectionFSoeTxPdoEntryIndex;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out firstConnectionFSoeTxPdoEntryIndex))
                        {
                            this.FirstConnectionFSoeTxPdoEntryIndex = firstConnectionFSoeTxPdoEntryIndex;
                        }
                        break;
                    case XML_FSOERXPDOSYNCMAN:
                        uint fsoeRxPdoSyncMan;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fsoeRxPdoSyncMan))
                        {
                            this.FSoeRxPdoSyncMan = fsoeRxPdoSyncMan;
                        }
                        break;
                    case XML_FSOETXPDOSYNCMAN:
                        uint fsoeTxPdoSyncMan;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fsoeTxPdoSyncMan))
                        {
                            this.FSoeTxPdoSyncMan = fsoeTxPdoSyncMan;
                        }
                        break;
                    // Groups, Connections and FBs take ushort out values, like LogicPdo.
                    case XML_GROUPS:
                        ushort groups;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out groups))
                        {
                            this.Groups = groups;
                        }
                        break;
                    case XML_CONNECTIONS:
                        ushort connections;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out connections))
                        {
                            this.Connections = connections;
                        }
                        break;
                    case XML_FBS:
                        ushort fBs;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fBs))
                        {
                            this.FBs = fBs;
                        }
                        break;
                    // Flag words are stored whole. Individual bits are decoded later, on each read
                    // of an IsSupported property, so the constructor never looks at single bits.
                    case XML_FBSUPPORTFLAGS1:
                        uint fbSupportFlag1;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fbSupportFlag1))
                        {
                            this.FbSupportFlags1 = fbSupportFlag1;
                        }
                        break;
                    case XML_FBSUPPORTFLAGS2:
                        uint fbSupportFlag2;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fbSupportFlag2))
                        {
                            this.FbSupportFlags2 = fbSupportFlag2;
                        }
                        break;
                    // Only the whole word is stored here. The five feature tests read it through
                    // the FeatureFlags getter, which yields 0 when this case never ran.
                    case XML_FEATUREFLAGS:
                        uint featureFlagsValue;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out featureFlagsValue))
                        {
                            this.FeatureFlags = featureFlagsValue;
                        }
                        break;
                    // Both standard size cases use ushort out values, so the 16-bit width of the
                    // stored result is fixed by the variable types here.
                    case XML_STDINSIZE:
                        ushort stdInSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out stdInSize))
                        {
                            this.StdInSize = stdInSize;
                        }
                        break;
                    case XML_STDOUTSIZE:
                        ushort stdOutSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out stdOutSize))
                        {
                            this.StdOutSize = stdOutSize;
                        }
                        break;
                    case XML_MAXPROCESSIMAGESIZE:
                        uint maxProcessImageSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxProcessImageSize))
                        {
                            this.MaxProcessImageSize = maxProcessImageSize;
                        }
                        break;
                    case XML_MAXETHERCATSIZE:
                        uint maxEtherCATSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxEtherCATSize))
                        {
                            this.MaxEtherCATSize = maxEtherCATSize;
                        }
                        break;
                    case XML_MAXFSOEMESSAGESIZE:
                        uint maxFSoEMessageSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxFSoEMessageSize))
                        {
                            this.MaxFSoEMessageSize = maxFSoEMessageSize;
                        }
                        break;
                    case XML_MAXFSOEUSERPARASIZE:
                        uint maxFSoEUserParaSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxFSoEUserParaSize))
                        {
                            this.MaxFSoEUserParaSize = maxFSoEUserParaSize;
                        }
                        break;
                    case XML_MAXFRAMDATASIZE:
                        uint maxFramDataSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxFramDataSize))
                        {
                            this.MaxFramDataSize = maxFramDataSize;
                        }
                        break;
                    // The three connection-count cases use ushort out values, while the
                    // message-size case that follows them uses uint.
                    case XML_MAXTWINSAFESCMASTERCONNECTIONS:
                        ushort maxTwinSAFESCMasterConnections;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxTwinSAFESCMasterConnections))
                        {
                            this.MaxTwinSAFESCMasterConnections = maxTwinSAFESCMasterConnections;
                        }
                        break;
                    case XML_MAXPROFISAFEMASTERCONNECTIONS:
                        ushort maxProfisafeMasterConnections;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxProfisafeMasterConnections))
                        {
                            this.MaxProfisafeMasterConnections = maxProfisafeMasterConnections;
                        }
                        break;
                    case XML_MAXPROFISAFESLAVECONNECTIONS:
                        ushort maxProfisafeSlaveConnections;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxProfisafeSlaveConnections))
                        {
                            this.MaxProfisafeSlaveConnections = maxProfisafeSlaveConnections;
                        }
                        break;
                    case XML_MAXPROFISAFEMESSAGESIZE:
                        uint maxProfisafeMessageSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxProfisafeMessageSize))
                        {
                            this.MaxProfisafeMessageSize = maxProfisafeMessageSize;
                        }
                        break;
                    // Both element names fall into this one section and share StandardPdo. With
                    // several such children, each successful parse overwrites the previous one, so
                    // the last in document order wins.
                    case XML_STANDARDPDO:
                    case XML_STANDARDCPDO:
                        uint standardPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out standardPdo))
                        {
                            this.StandardPdo = standardPdo;
                        }
                        break;
                    // The four InfoData cases follow the same parse-then-assign pattern and write
                    // four different fields.
                    case XML_FBINFODATAPDO:
                        uint fbInfoDataPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out fbInfoDataPdo))
                        {
                            this.FbInfoDataPdo = fbInfoDataPdo;
                        }
                        break;
                    case XML_CONNINFODATAPDO:
                        uint connInfoDataPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out connInfoDataPdo))
                        {
                            this.ConnInfoDataPdo = connInfoDataPdo;
                        }
                        break;
                    case XML_GROUPINFODATAPDO:
                        uint groupInfoDataPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out groupInfoDataPdo))
                        {
                            this.GroupInfoDataPdo = groupInfoDataPdo;
                        }
                        break;
                    case XML_DEVICEINFODATAPDO:
                        uint deviceInfoDataPdo;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out deviceInfoDataPdo))
                        {
                            this.DeviceInfoDataPdo = deviceInfoDataPdo;
                        }
                        break;
                    // The remaining cases all take uint out values and each writes a single field.
                    case XML_MAXNEARPROCESSIMAGESIZE:
                        uint maxNearProcessImageSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxNearProcessImageSize))
                        {
                            this.MaxNearProcessImageSize = maxNearProcessImageSize;
                        }
                        break;
                    case XML_MAXCONNECTIONCRCS:
                        uint maxConnectionCrcs;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxConnectionCrcs))
                        {
                            this.MaxConnectionCRCs = maxConnectionCrcs;
                        }
                        break;
                    case XML_MAXSAFELOGICPAGES:
                        uint maxSafeLogicPages;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxSafeLogicPages))
                        {
                            this.MaxSafeLogicPages = maxSafeLogicPages;
                        }
                        break;
                    case XML_MAXSAFEUSERPARAPAGES:
                        uint maxSafeUserParaPages;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxSafeUserParaPages))
                        {
                            this.MaxSafeUserParaPages = maxSafeUserParaPages;
                        }
                        break;
                    case XML_MAXSAFEREPLACEVALUEPAGES:
                        uint maxSafeReplaceValuePages;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxSafeReplaceValuePages))
                        {
                            this.MaxSafeReplaceValuePages = maxSafeReplaceValuePages;
                        }
                        break;
                    // Like every case above, a successful parse for a name that appears twice
                    // replaces the first value, and a failed one leaves it untouched.
                    case XML_MAXMAPPINGCODESIZE:
                        uint maxMappingCodeSize;
                        if (StringParsing.TryParseHexDecValue(current.InnerText, out maxMappingCodeSize))
                        {
                            this.MaxMappingCodeSize = maxMappingCodeSize;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Masks one bit of a flag word and reports whether it is set. Example: flags 0x24 with bit
        /// 5 gives 0x24 AND 0x20 = 0x20, which is nonzero, so true; with bit 1 it gives 0x24 AND
        /// 0x02 = 0, so false. Callers in this class pass positions 0 through 19.
        /// </summary>
        private bool IsBitSet(uint flags, int bit)
        {
            // 1 << bit is an int and flags is a uint, so both are widened to long before the AND,
            // and the result is tested for nonzero rather than compared with the mask. For bit 31
            // the shifted int is negative and sign-extends, but the AND with the zero-extended
            // uint leaves only 0x80000000, so the test still gives the right answer.
            return (flags & (1 << bit)) != 0;
        }
    }
}
