/*
 * Queries an EtherCAT device's CoE object dictionary over ADS and reports whether an index exists,
 * its highest subindex, an entry's bit size and whether an entry may be read or written. Each
 * public query first requires a live client, then works through lazily filled caches in a fixed
 * order: list lengths, then the index list for DictType, then per-index object descriptions, then
 * per-subindex entry descriptions. The raw reply bytes are parsed by three nested private classes.
 * Changing TcAdsClient or DictType clears every cache so that later calls read from the device
 * again. Lookups return false instead of throwing when a read fails or an index is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal class CoeSdoInformation
        : ICoeSdoInformation
    {
        /// <summary>
        /// ADS index groups for the list, object and entry information services. The index offset
        /// carries the list type or CoE index in its upper 16 bits, with the subindex in the low
        /// bits for entry reads.
        /// </summary>
        internal const uint ADSIGRP_CANOPEN_SDO_INFO_LIST = 0xF0FC;
        internal const uint ADSIGRP_CANOPEN_SDO_INFO_OBJ = 0xF0FD;
        internal const uint ADSIGRP_CANOPEN_SDO_INFO_ENTRY = 0xF0FE;

        /// <summary>
        /// List types for the list service. Type LENGTH returns one count per other list type, the
        /// other values are what DictType selects, and ECAT_COE_INFO_MAX_LIST is the upper bound
        /// the DictType setter accepts.
        /// </summary>
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_LENGTH = 0x00;
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_ALL = 0x01;
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_RXPDOMAP = 0x02;
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_TXPDOMAP = 0x03;
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_BACKUP = 0x04;
        internal const UInt32 ECAT_COE_INFO_LIST_TYPE_SETTINGS = 0x05;
        internal const UInt32 ECAT_COE_INFO_MAX_LIST = 5;

        /// <summary>
        /// Object codes found in the low nibble of EtherCatSdoInfoObj.Flags. Only the array code is
        /// acted on, so that array elements share subindex 1's description.
        /// </summary>
        internal const UInt32 ECAT_COE_INFO_OBJCODE_ARRAY = 0x08;
        internal const UInt32 ECAT_COE_INFO_OBJCODE_RECORD = 0x09;

        /// <summary>
        /// Access bits as found in EtherCatSdoInfoEntry.ObjAccess: the read bits 0 to 2 cover
        /// PreOp, SafeOp and Op, and the write bits are the same shifted up by three. That gives RO
        /// = 0x07, WO = 0x38 and RW = 0x3F.
        /// </summary>
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_RD_PREOP = 0x01;
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_RD_SAFEOP = 0x02;
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_RD_OP = 0x04;
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_WR_PREOP = (ECAT_COE_INFO_OBJACCESS_RD_PREOP << 3);
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_WR_SAFEOP = (ECAT_COE_INFO_OBJACCESS_RD_SAFEOP << 3);
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_WR_OP = (ECAT_COE_INFO_OBJACCESS_RD_OP << 3);
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_RO = (ECAT_COE_INFO_OBJACCESS_RD_PREOP | ECAT_COE_INFO_OBJACCESS_RD_SAFEOP | ECAT_COE_INFO_OBJACCESS_RD_OP);
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_WO = (ECAT_COE_INFO_OBJACCESS_WR_PREOP | ECAT_COE_INFO_OBJACCESS_WR_SAFEOP | ECAT_COE_INFO_OBJACCESS_WR_OP);
        internal const UInt32 ECAT_COE_INFO_OBJACCESS_RW = (ECAT_COE_INFO_OBJACCESS_RO | ECAT_COE_INFO_OBJACCESS_WO);

        #region private classes
        /// <summary>
        /// Reply of the list service, parsed as a UInt16 list type followed by UInt16 values. For
        /// the length list, Res[n-1] is the count for list type n; for an index list, Res holds the
        /// object indices.
        /// </summary>
        private class EtherCatSdoInfoList
        {
            internal const int MINSIZE = 2 * sizeof(UInt16);

            internal UInt16 ListType { get; set; }
            internal UInt16[] Res { get; set; }

            public EtherCatSdoInfoList(byte[] data)
            {
                ListType = BitConverter.ToUInt16(data, 0);
                // Every UInt16 after the first becomes one Res element and an odd trailing byte is
                // ignored. For example, 9 bytes give 9/2 - 1 = 3 elements, and 2 bytes give an
                // empty Res.
                Res = new UInt16[(data.Length / sizeof(UInt16)) - 1];
                for (int i = 0; i < Res.Length; ++i)
                {
                    Res[i] = BitConverter.ToUInt16(data, 2 + i * sizeof(UInt16));
                }
            }
        }

        private class EtherCatSdoInfoObj
        {
            internal const int MINSIZE = 2 * sizeof(UInt16) + 3 * sizeof(byte);

            internal UInt16 Index { get; set; }
            internal UInt16 DataType { get; set; }
            /// <summary>
            /// Highest subindex of the object. GetMaxSubIndex reports it, and
            /// GetEtherCatSdoInfoEntry refuses subindices above it.
            /// </summary>
            internal byte MaxIndex { get; set; }
            internal byte Flags { get; set; }
            internal byte ObjCode
            {
                get
                {
                    //ObjCode: four least significant bits: 
                    return (byte)(Flags & 0x0f);
                }
            }
            internal byte ObjCategory
            {
                get
                {
                    //ObjCategory: bit #4
                    return (byte)((Flags >> 4) & 0x01);
                }
            }
            internal byte Reserved
            {
                get
                {
                    //Reserved: bit #5 to #7;
                    return (byte)((Flags >> 5) & 0x07);
                }
            }
            internal byte[] Name { get; set; }

            public EtherCatSdoInfoObj(byte[] data)
            {
                Index = BitConverter.ToUInt16(data, 0);
                DataType = BitConverter.ToUInt16(data, 2);
                MaxIndex = data[4];
                Flags = data[5];
                Name = data.Skip(5).ToArray();
            }
        }

        /// <summary>
        /// Reply of the entry service, read from 10 fixed bytes: index, subindex, a ValueInfo flag
        /// byte, data type, bit length and a UInt16 access word. The properties below expose single
        /// bits of ValueInfo and the bit fields packed into Res.
        /// </summary>
        private class EtherCatSdoInfoEntry
        {
            internal const int MINSIZE = 5 * sizeof(UInt16);

            internal EtherCatSdoInfoEntry(byte[] data)
            {
                Index = BitConverter.ToUInt16(data, 0);
                SubIdx = data[2];
                ValueInfo = data[3];
                DataType = BitConverter.ToUInt16(data, 4);
                BitLen = BitConverter.ToUInt16(data, 6);
                Res = BitConverter.ToUInt16(data, 8);
            }

            internal UInt16 Index { get; set; }
            internal byte SubIdx { get; set; }
            internal byte ValueInfo { get; set; }
            internal byte ObjAccessInfo { get { return GetBitField(ValueInfo, 0, 1); } }
            internal byte ObjCategoryInfo { get { return GetBitField(ValueInfo, 1, 1); } }
            internal byte PdoMappingInfo { get { return GetBitField(ValueInfo, 2, 1); } }
            internal byte UnitTypeInfo { get { return GetBitField(ValueInfo, 3, 1); } }
            internal byte DefaultValueInfo { get { return GetBitField(ValueInfo, 4, 1); } }
            internal byte MinValueInfo { get { return GetBitField(ValueInfo, 5, 1); } }
            internal byte MaxValueInfo { get { return GetBitField(ValueInfo, 6, 1); } }
            internal byte Reserved1 { get { return GetBitField(ValueInfo, 7, 1); } }
            internal UInt16 DataType { get; set; }
            internal UInt16 BitLen { get; set; }
            internal UInt16 Res { get; set; }
            /// <summary>
            /// ObjAccess is the low six bits of Res and lines up with the OBJACCESS constants. For
            /// example, Res 0x0047 gives ObjAccess 0x07 (readable in all three states) and
            /// RxPdoMapping 1.
            /// </summary>
            internal UInt16 ObjAccess { get { return GetBitField(Res, 0, 6); } }
            internal UInt16 RxPdoMapping { get { return GetBitField(Res, 6, 1); } }
            internal UInt16 TxPdoMapping { get { return GetBitField(Res, 7, 1); } }
            internal UInt16 Backup { get { return GetBitField(Res, 8, 1); } }
            internal UInt16 Settings { get { return GetBitField(Res, 9, 1); } }
            internal UInt16 Reserved2 { get { return GetBitField(Res, 10, 6); } }

            /// <summary>
            /// Shifts right by index, then keeps the low length bits. For example, val 0x5A with
            /// index 4 and length 1 gives 0x5A &gt;&gt; 4 = 0x05, and 0x05 &amp; 1 = 1.
            /// </summary>
            private byte GetBitField(byte val, int index, int length)
            {
                byte mask = (byte)((1 << length) - 1);
                return (byte)((byte)(val >> index) & mask);
            }

            private UInt16 GetBitField(UInt16 val, int index, int length)
            {
                UInt16 mask = (UInt16)((1 << length) - 1);
                return (UInt16)((UInt16)(val >> index) & mask);
            }
        }
        #endregion

        /// <summary>
        /// Caches filled on demand and all dropped together by Reset. mObjects is keyed by CoE
        /// index, and mEntries is keyed by (index &lt;&lt; 16) | subIndex.
        /// </summary>
        private HashSet<UInt32> mAvailableIndices = null;
        private EtherCatSdoInfoList mListLengths = null;
        private EtherCatSdoInfoList mIndicesList = null;
        private Dictionary<UInt32, EtherCatSdoInfoObj> mObjects = null;
        private Dictionary<UInt32, EtherCatSdoInfoEntry> mEntries = null;

        /// <summary>
        /// Starts on the full object list (type ALL).
        /// </summary>
        public CoeSdoInformation(TcAdsClient tcAdsClient)
        {
            TcAdsClient = tcAdsClient;
            DictType = ECAT_COE_INFO_LIST_TYPE_ALL;
        }

        private TcAdsClient mTcAdsClient = null;
        public TcAdsClient TcAdsClient
        {
            get { return mTcAdsClient; }
            set
            {
                // Only a different client instance clears the caches, because the cached
                // descriptions came through the previous client.
                if (value != mTcAdsClient)
                {
                    Reset();
                    mTcAdsClient = value;
                }
            }
        }

        private UInt32 mDictType = 0;
        public UInt32 DictType
        {
            get { return mDictType; }
            set
            {
                if (value != mDictType)
                {
                    Reset();
                    // Accepts 0 through ECAT_COE_INFO_MAX_LIST (5). A larger value throws, but
                    // only after Reset has already cleared the caches.
                    if ((0 > value) || (ECAT_COE_INFO_MAX_LIST < value))
                    {
                        throw new ArgumentOutOfRangeException("DictType");
                    }
                    mDictType = value;
                }
            }
        }

        /// <summary>
        /// Reads the index list once and hands out a copy, so callers cannot alter the cache. On a
        /// failed read it returns false with null and caches nothing, so the next call tries again.
        /// </summary>
        public bool GetAvailableIndices(out HashSet<UInt32> availableIndices)
        {
            // Every entry point starts with this guard and throws when the client is null,
            // disposed or not connected.
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            availableIndices = null;

            if (null == mAvailableIndices || null == mIndicesList)
            {
                EtherCatSdoInfoList listLengths = null;
                if (GetListLengths(out listLengths))
                {
                    if (null != listLengths)
                    {
                        // Res[k-1] holds the count for list type k, so DictType 1 uses Res[0]. The
                        // buffer is MINSIZE (4 bytes) plus two bytes per index; for example, 100
                        // indices need 204 bytes.
                        int count = listLengths.Res[DictType - 1];
                        byte[] indicesDataOut = new byte[EtherCatSdoInfoList.MINSIZE + count * sizeof(UInt16)];
                        int nDataOut;
                        AdsErrorCode ecRes = TcAdsClient.TryRead(ADSIGRP_CANOPEN_SDO_INFO_LIST, DictType << 16, indicesDataOut, 0, indicesDataOut.Length, out nDataOut);
                        if ((AdsErrorCode.NoError == ecRes) && (nDataOut >= EtherCatSdoInfoList.MINSIZE))
                        {
                            // Only the bytes actually returned are parsed, so a short reply yields
                            // fewer indices rather than zero-filled ones.
                            mIndicesList = new EtherCatSdoInfoList(indicesDataOut.Take(nDataOut).ToArray());
                            mAvailableIndices = new HashSet<UInt32>(mIndicesList.Res.Select(i => (UInt32)i));
                        }
                    }
                }
            }

            availableIndices = null == mAvailableIndices ? null : new HashSet<UInt32>(mAvailableIndices);

            return null != availableIndices;
        }

        /// <summary>
        /// Returns false when the index is not in the chosen list or its object description cannot
        /// be read.
        /// </summary>
        public bool GetMaxSubIndex(UInt32 index, out UInt32 maxSubIndex)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            maxSubIndex = 0;

            EtherCatSdoInfoObj obj = null;
            if (GetEtherCatSdoInfoObj(index, out obj))
            {
                if (null != obj)
                {
                    maxSubIndex = obj.MaxIndex;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The return value says whether the entry description was obtained; the access answer
        /// itself comes back through canRead.
        /// </summary>
        public bool CanRead(UInt32 index, UInt32 subIndex, out bool canRead)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            return CanReadOrWrite(index, subIndex, out canRead, false);
        }

        public bool CanWrite(UInt32 index, UInt32 subIndex, out bool canWrite)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            return CanReadOrWrite(index, subIndex, out canWrite, true);
        }

        /// <summary>
        /// Reports the entry's BitLen. For array objects, every subindex from 1 up reports the
        /// description read for subindex 1.
        /// </summary>
        public bool GetBitSize(UInt32 index, UInt32 subIndex, out int bitSize)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            bitSize = 0;

            EtherCatSdoInfoEntry entry = null;
            if (GetEtherCatSdoInfoEntry(index, subIndex, out entry))
            {
                if (null != entry)
                {
                    bitSize = entry.BitLen;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears every cache. The TcAdsClient and DictType setters call it before storing their
        /// new value.
        /// </summary>
        private void Reset()
        {
            mListLengths = null;
            mIndicesList = null;
            mAvailableIndices = null;
            mObjects = null;
            mEntries = null;
        }

        /// <summary>
        /// Reads the length list once and caches it. The fixed buffer is MINSIZE + 8 UInt16 = 20
        /// bytes, which parses to a type field and up to 9 counts.
        /// </summary>
        private bool GetListLengths(out EtherCatSdoInfoList listLengths)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            if (null == mListLengths)
            {
                const int sizeofEtherCatSdoInfoList = EtherCatSdoInfoList.MINSIZE + 8 * sizeof(UInt16);
                byte[] listLengthsDataOut = new byte[sizeofEtherCatSdoInfoList];
                int nDataOut;
                AdsErrorCode ecRes = TcAdsClient.TryRead(ADSIGRP_CANOPEN_SDO_INFO_LIST, ECAT_COE_INFO_LIST_TYPE_LENGTH, listLengthsDataOut, 0, listLengthsDataOut.Length, out nDataOut);
                if ((AdsErrorCode.NoError == ecRes) && nDataOut >= EtherCatSdoInfoList.MINSIZE)
                {
                    mListLengths = new EtherCatSdoInfoList(listLengthsDataOut.Take(nDataOut).ToArray());
                }
            }
            listLengths = mListLengths;
            return null != mListLengths;
        }

        /// <summary>
        /// Indices missing from the available list return false with no device read. Successful
        /// replies are cached, and failures are not, so they are retried on the next call.
        /// </summary>
        private bool GetEtherCatSdoInfoObj(UInt32 index, out EtherCatSdoInfoObj obj)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            if (null == mObjects)
            {
                mObjects = new Dictionary<uint, EtherCatSdoInfoObj>();
            }

            obj = null;

            HashSet<uint> availableIndices = null;
            if (!GetAvailableIndices(out availableIndices) || null == availableIndices)
            {
                return false;
            }
            if (!availableIndices.Contains(index))
            {
                return false;
            }

            if (!mObjects.TryGetValue(index, out obj))
            {
                {
                    // The buffer is the 7-byte MINSIZE plus 260 bytes for trailing data; only the
                    // bytes the device returns are parsed.
                    const int sizeofEtherCatSdoInfoObj = EtherCatSdoInfoObj.MINSIZE + 260;
                    byte[] objDataOut = new byte[sizeofEtherCatSdoInfoObj];
                    int nDataOut;
                    // The object index goes into the upper 16 bits of the offset, with the low
                    // bits left zero.
                    AdsErrorCode ecRes = TcAdsClient.TryRead(ADSIGRP_CANOPEN_SDO_INFO_OBJ, index << 16, objDataOut, 0, objDataOut.Length, out nDataOut);
                    if ((AdsErrorCode.NoError == ecRes) && nDataOut >= EtherCatSdoInfoObj.MINSIZE)
                    {
                        obj = new EtherCatSdoInfoObj(objDataOut.Take(nDataOut).ToArray());
                        mObjects.Add(index, obj);
                    }
                }
            }
            return null != obj;
        }

        private bool GetEtherCatSdoInfoEntry(UInt32 index, UInt32 subIndex, out EtherCatSdoInfoEntry entry)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            if (null == mEntries)
            {
                mEntries = new Dictionary<uint, EtherCatSdoInfoEntry>();
            }

            entry = null;

            HashSet<uint> availableIndices = null;
            if (!GetAvailableIndices(out availableIndices) || null == availableIndices)
            {
                return false;
            }
            if (!availableIndices.Contains(index))
            {
                return false;
            }

            // The cache key packs index and requested subindex; for example, index 0x1C12 with
            // subindex 3 gives 0x1C120003. For arrays, each requested subindex therefore stores
            // its own copy of the subindex 1 description.
            UInt32 indAndSubIndex = ((index << 16) | subIndex);
            if (!mEntries.TryGetValue(indAndSubIndex, out entry))
            {
                EtherCatSdoInfoObj obj = null;
                if (GetEtherCatSdoInfoObj(index, out obj))
                {
                    if (null != obj)
                    {
                        // A subindex above MaxIndex is rejected before any entry read is made.
                        if (subIndex > obj.MaxIndex)
                        {
                            return false;
                        }
                        //  for array objects the entry description of subIndex 1 is used for all elements
                        UInt32 subIndexToUse = subIndex;
                        if (ECAT_COE_INFO_OBJCODE_ARRAY == obj.ObjCode)
                        {
                            // Subindex 0 stays 0, which is its own entry; any higher subindex maps
                            // to 1. For example, subindex 7 of an array reads entry 1.
                            subIndexToUse = Math.Min((UInt32)1, subIndex);
                        }
                        {
                            const int sudeofEtherCatSdoInfoEntry = EtherCatSdoInfoEntry.MINSIZE + 260;
                            byte[] entryDataOut = new byte[sudeofEtherCatSdoInfoEntry];
                            int nDataOut;
                            AdsErrorCode ecRes = TcAdsClient.TryRead(ADSIGRP_CANOPEN_SDO_INFO_ENTRY, (index << 16) | subIndexToUse, entryDataOut, 0, entryDataOut.Length, out nDataOut);
                            if (AdsErrorCode.NoError == ecRes)
                            {
                                entry = new EtherCatSdoInfoEntry(entryDataOut.Take(nDataOut).ToArray());
                                mEntries.Add(indAndSubIndex, entry);
                            }
                        }
                    }
                }
            }

            return null != entry;
        }

        /// <summary>
        /// Returns true once the entry description is found. canReadOrWrite is true if any of the
        /// three state bits for the requested direction is set; for example, ObjAccess 0x09 (read
        /// and write in PreOp) gives true for both read and write.
        /// </summary>
        private bool CanReadOrWrite(UInt32 index, UInt32 subIndex, out bool canReadOrWrite, bool write)
        {
            if (null == TcAdsClient || TcAdsClient.Disposed || !TcAdsClient.IsConnected)
            {
                throw new InvalidOperationException();
            }

            canReadOrWrite = false;

            EtherCatSdoInfoEntry entry = null;
            if (GetEtherCatSdoInfoEntry(index, subIndex, out entry))
            {
                if (null != entry)
                {
                    UInt32 checkedBits = write ? ECAT_COE_INFO_OBJACCESS_WO : ECAT_COE_INFO_OBJACCESS_RO;
                    canReadOrWrite = (0 != (entry.ObjAccess & checkedBits));
                    return true;
                }
            }

            return false;
        }
    }
}
