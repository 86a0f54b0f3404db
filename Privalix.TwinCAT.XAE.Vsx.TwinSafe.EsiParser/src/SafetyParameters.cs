/*
 * Builds a module's safety parameter set from the PDO entries passed to Add, and packs it to and
 * unpacks it from bit streams. Each Add call looks up each entry's object item and files it as an
 * SRA item (grouped by PDO index) or a non-SRA item. From the item's position among the non-SRA
 * items it picks the comm-length, watchdog and appl-length items, and keeps the byte-length values
 * of the two length items up to date. Store code and project CRC are accepted after the loop only
 * when they are the last two 16-bit non-SRA items. Whenever SRA items or their values change, the
 * SRA CRC item is recomputed, which is why reads of packed bytes refresh it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class SafetyParameters
    {
        /// <summary>
        /// Items not found in the parent's object dictionary; each is created from its PDO entry
        /// and reused when index, subindex and bit size match again.
        /// </summary>
        private List<ObjectTypeItem> mNonDictionaryItems;
        /// <summary>
        /// Items from non-SRA PDOs in arrival order across all Add calls; positions in this list
        /// select the fixed items and set the packing order.
        /// </summary>
        private List<ObjectTypeItem> mNonSra;
        /// <summary>
        /// SRA items keyed by their PDO index, so mSra can be rebuilt in ascending PDO index order
        /// whatever order the PDOs arrive in.
        /// </summary>
        private Dictionary<uint, List<ObjectTypeItem>> mSraDict;
        private List<ObjectTypeItem> mSra;
        /// <summary>
        /// Every item except the comm-length, watchdog and appl-length items, SRA items included;
        /// exposed as Items.
        /// </summary>
        private List<ObjectTypeItem> mApplParams;
        /// <summary>
        /// Running bit sums behind the two length items; each length item's data holds the byte
        /// count (bits + 7) / 8.
        /// </summary>
        private UInt32 mApplParamBitLen;
        private UInt32 mCommParamBitLen;

        /// <summary>
        /// Bit length of each item as given by the first PDO entry that mapped it; packing and
        /// unpacking use this instead of the item's own BitSize.
        /// </summary>
        private Dictionary<ObjectTypeItem, int> mParamToBitLen;

        private ObjectTypeItem mItemLengthOfCommParameter;
        private ObjectTypeItem mItemLengthOfApplParameter;
        private ObjectTypeItem mItemWatchdogTime;
        private ObjectTypeItem mItemSraCrc;
        private ObjectTypeItem mItemStoreCode;
        private ObjectTypeItem mItemProjectCrc;
        /// <summary>
        /// When true, non-SRA positions are shifted by two, so the first non-SRA item becomes the
        /// appl-length item and no comm-length or watchdog item is ever picked.
        /// </summary>
        private bool mAreLocalSafetyParameters;
        /// <summary>
        /// True only while a rollback inside SetSafeUserParameterBytes is running.
        /// </summary>
        private bool mIsRestoringSafeUserParameters;

        public Module Parent { get; private set; }

        internal List<ObjectTypeItem> NonDictionaryItems { get { return mNonDictionaryItems; } }

        public List<ObjectTypeItem> Items { get { return mApplParams; } }

        internal SafetyParameters(Module parent, bool areLocalSafetyParameters)
        {
            this.Parent = parent;
            mNonDictionaryItems = new List<ObjectTypeItem>();
            mNonSra = new List<ObjectTypeItem>();
            mSraDict = new Dictionary<uint, List<ObjectTypeItem>>();
            mSra = new List<ObjectTypeItem>();
            mApplParams = new List<ObjectTypeItem>();

            mParamToBitLen = new Dictionary<ObjectTypeItem, int>();

            mAreLocalSafetyParameters = areLocalSafetyParameters;
        }

        /// <summary>
        /// Calls must arrive in PDO order: the fixed items are chosen by how many non-SRA items
        /// earlier calls already stored, and the CRC is recomputed over whatever SRA items exist so
        /// far.
        /// </summary>
        public void Add(Base.Pdo basePdo)
        {
            IProfile profile = this.Parent.Profile;

            List<ObjectTypeItem> storeCodeItems = new List<ObjectTypeItem>();
            List<ObjectTypeItem> projectCrcItems = new List<ObjectTypeItem>();

            for (int idxPdoEntry = 0; idxPdoEntry < basePdo.PdoEntries.Count; idxPdoEntry++)
            {
                Base.PdoEntry basePdoEntry = basePdo.PdoEntries[idxPdoEntry];
                ObjectTypeItem item = null;
                // Prefer the item from the module's object dictionary; both the index and the
                // subindex must exist there.
                if(Parent.Objects.Contains(basePdoEntry.Index) && Parent.Objects[basePdoEntry.Index].Items.Contains(basePdoEntry.SubIndex))
                {
                    item = Parent.Objects[basePdoEntry.Index].Items[basePdoEntry.SubIndex];
                }
                else
                {
                    item = mNonDictionaryItems.FirstOrDefault(i => i.Index == basePdoEntry.Index 
                                                                && i.SubIndex == basePdoEntry.SubIndex 
                                                                && i.BitSize == basePdoEntry.BitLen);
                    if (item == null)
                    {
                        item = new ObjectTypeItem(basePdoEntry);
                        mNonDictionaryItems.Add(item);
                    }
                }


                EsiProfileDefinedMeaningFlag flag = profile.GetEsiProfileDefinedMeaningFlag(item.Index, item.SubIndex);
                //store code and project crc are assigned below only if they fit the expected layout
                if (EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc != flag &&
                     EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode != flag)
                {
                    item.EsiProfileDefinedMeaningFlag = flag;
                }

                // Position this item will take among the non-SRA items, offset by two for local
                // parameters; it stays -1 for SRA PDOs so none of the three fixed slots can match.
                // Example, non-local: positions 0, 1 and 2 become comm length, watchdog and appl
                // length.
                int idxFromLastOneWithoutSra = -1;
                if(!basePdo.SraParameter)
                {
                    idxFromLastOneWithoutSra = mNonSra.Count + (mAreLocalSafetyParameters ? 2 : 0);
                }
                // The initial value is the four bytes of a UInt32 byte count, which is 0 at this
                // point; later updates store two-byte UInt16 values.
                if (mItemLengthOfCommParameter == null && 0 == idxFromLastOneWithoutSra)
                {
                    mItemLengthOfCommParameter = item;
                    //over all bit length in data field
                    mItemLengthOfCommParameter.Data = BitConverter.GetBytes( (mCommParamBitLen + 7) / 8);
                    mItemLengthOfCommParameter.EsiProfileDefinedMeaningFlag =
                        EsiProfileDefinedMeaningFlag.Parameter_LengthOfComm;
                }

                if (mItemWatchdogTime == null && 1 == idxFromLastOneWithoutSra)
                {
                    mItemWatchdogTime = item;
                    mItemWatchdogTime.EsiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_WatchdogTime;
                }

                if (mItemLengthOfApplParameter == null && 2 == idxFromLastOneWithoutSra)
                {
                    mItemLengthOfApplParameter = item;
                    //over all bit length in data field
                    mItemLengthOfApplParameter.Data = BitConverter.GetBytes((mApplParamBitLen + 7) / 8);
                    mItemLengthOfApplParameter.EsiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_LengthOfAppl;
                }

                // Only the first item the profile marks as the SRA CRC is taken; later matches are
                // ignored.
                if (mItemSraCrc == null && profile.IsSraParameterCrc(item.Index, item.SubIndex))
                {
                    mItemSraCrc = item;
                    mItemSraCrc.EsiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
                }

                // Candidates are collected per call, so only a single matching pair within one PDO
                // can qualify below.
                if (projectCrcItems != null && profile.IsProjectCrc(item.Index, item.SubIndex))
                {
                    projectCrcItems.Add(item);
                }

                if (storeCodeItems != null && profile.IsStoreCode(item.Index, item.SubIndex))
                {
                    storeCodeItems.Add(item);
                }

                // Counts the bits of items after the comm-length item until the appl-length item
                // is picked; with the non-local layout that is only the watchdog, e.g. 16 bits
                // gives a comm length of 2 bytes.
                if (!basePdo.SraParameter && mItemLengthOfCommParameter != null && item != mItemLengthOfCommParameter && mItemLengthOfApplParameter == null)
                {
                    mCommParamBitLen += (UInt32)item.BitSize;
                    UInt32 byteLen = (mCommParamBitLen + 7) / 8;
                    mItemLengthOfCommParameter.Data = BitConverter.GetBytes((UInt16)byteLen);
                }

                // Every later non-SRA item other than the fixed three adds to the appl length;
                // e.g. entries of 16, 8 and 1 bits give 25 bits, stored as (25 + 7) / 8 = 4 bytes.
                if (!basePdo.SraParameter && item != mItemLengthOfCommParameter && item != mItemWatchdogTime && item != mItemLengthOfApplParameter)
                {
                    mApplParamBitLen += (UInt32)basePdoEntry.BitLen;
                    if (mItemLengthOfApplParameter != null)
                    {
                        UInt32 byteLen = (mApplParamBitLen + 7) / 8;
                        mItemLengthOfApplParameter.Data = BitConverter.GetBytes((UInt16)byteLen);
                    }
                }

                if (item != mItemLengthOfCommParameter && item != mItemWatchdogTime && item != mItemLengthOfApplParameter)
                {
                   
                    // do not add length of comm and watchdog time 
                    mApplParams.Add(item);
                }

                if (basePdo.SraParameter)
                {
                    if (!mSraDict.ContainsKey(basePdo.Index))
                    {
                        mSraDict.Add(basePdo.Index, new List<ObjectTypeItem>());
                    }
                    mSraDict[basePdo.Index].Add(item);
                }
                else
                {
                    mNonSra.Add(item);
                }

                // An item mapped a second time keeps the bit length it was first given.
                if(!mParamToBitLen.ContainsKey(item))
                {
                    mParamToBitLen.Add(item, basePdoEntry.BitLen);
                }
            }


            ObjectTypeItem itemStoreCode = null;
            ObjectTypeItem itemProjectCrc = null;

            // Pairing requires exactly one store code and one project CRC in this PDO, and both
            // must share the same object index.
            if ( projectCrcItems != null && storeCodeItems != null 
                 && projectCrcItems.Count == 1 && storeCodeItems.Count == 1 
                 && storeCodeItems[0] != null && projectCrcItems[0] != null 
                 && storeCodeItems[0].Index == projectCrcItems[0].Index )
            {
                    itemStoreCode = storeCodeItems[0];
                    itemProjectCrc = projectCrcItems[0];
            }

            //do not use project crc and store code for legacy modules
            if (mNonSra != null && mNonSra.Count > 1 && Parent.VendorId == 2)
            {
                // Both must be 16 bits wide and be the last two non-SRA items, store code first;
                // otherwise their flags stay unset, because the loop skipped those two flags.
                if (itemProjectCrc != null
                    && 16 == itemProjectCrc.BitSize
                    && itemProjectCrc == mNonSra[mNonSra.Count - 1]
                    && itemStoreCode != null
                    && 16 == itemStoreCode.BitSize
                    && itemStoreCode == mNonSra[mNonSra.Count - 2])
                {
                    mItemProjectCrc = itemProjectCrc;
                    mItemStoreCode = itemStoreCode;

                    mItemProjectCrc.EsiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
                    mItemStoreCode.EsiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
                }
            }
            // mSra is rebuilt only after an SRA PDO, sorted by PDO index, with entry order kept
            // inside each PDO.
            if (basePdo.SraParameter)
            {
                mSra.Clear();
                mSra.AddRange(mSraDict.OrderBy(kvp => kvp.Key).SelectMany(kvp => kvp.Value));
            }

            // Update SRA CRC parameters because of sequence dependence
            UpdateSraCrcParameter();
        }

        /// <summary>
        /// An item that was picked but has zero bit size counts as absent.
        /// </summary>
        public Boolean HasWatchdogTime
        {
            get { return mItemWatchdogTime != null && mItemWatchdogTime.BitSize > 0; }
        }

        /// <summary>
        /// Returns false when no watchdog item was picked; SetValue refreshes the SRA CRC only if
        /// the watchdog item is also an SRA item.
        /// </summary>
        public Boolean SetWatchdogTime(int value)
        {
            return SetValue(mItemWatchdogTime, value);
        }

        public Boolean GetWatchdogTime(out int value)
        {
            value = 0;
            return GetValue(mItemWatchdogTime, out value);
        }

        public Boolean GetDefaultWatchdogTime(out int value)
        {
            value = 0;
            return GetDefaultValue(mItemWatchdogTime, out value);
        }

        public Boolean GetMinWatchdogTime(out int value)
        {
            value = 0;
            return GetMinValue(mItemWatchdogTime, out value);
        }

        public Boolean GetMaxWatchdogTime(out int value)
        {
            value = 0;
            return GetMaxValue(mItemWatchdogTime, out value);
        }

        public Boolean HasLengthOfCommParameter
        {
            get { return mItemLengthOfCommParameter != null && mItemLengthOfCommParameter.BitSize > 0; }
        }

        /// <summary>
        /// The value is the stored byte count, not a bit count.
        /// </summary>
        public Boolean GetLengthOfCommParameter(out int value)
        {
            value = 0;
            return GetValue(mItemLengthOfCommParameter, out value);
        }

        public Boolean HasLengthOfApplParameter
        {
            get { return mItemLengthOfApplParameter != null && mItemLengthOfApplParameter.BitSize > 0; }
        }

        public Boolean GetLengthOfApplParameter(out int value)
        {
            value = 0;
            return GetValue(mItemLengthOfApplParameter, out value);
        }

        public Boolean HasSraCrcParameter
        {
            get { return mItemSraCrc != null && mItemSraCrc.BitSize > 0; }
        }

        /// <summary>
        /// No bit-size check is needed, because Add accepts only 16-bit store code and project CRC
        /// items.
        /// </summary>
        public Boolean HasStoreCode
        {
            get { return mItemStoreCode != null; }
        }

        public Boolean HasProjectCrc
        {
            get { return mItemProjectCrc != null; }
        }

        /// <summary>
        /// Recomputes the CRC before reading it back; with no SRA CRC item it returns true with
        /// value 0.
        /// </summary>
        public Boolean GetSraCrc(out UInt32 value)
        {
            Boolean wasSuccessful = true;
            value = 0;

            if (HasSraCrcParameter)
            {
                wasSuccessful &= UpdateSraCrcParameter();
                int i = 0;
                wasSuccessful &= GetValue(mItemSraCrc, out i);
                if (wasSuccessful)
                {
                    // The int is reinterpreted as unsigned, so a CRC with the top bit set comes
                    // back with the same bits.
                    value = (UInt32)i;
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Fails when there are no SRA items; otherwise it packs them with GetSraParameterBytes and
        /// computes a CRC over the bytes, using Crc32Q when the parent supports SRA parameters and
        /// Crc32 otherwise.
        /// </summary>
        private Boolean CalcSraCrc(out UInt32 value)
        {
            Boolean ret = false;
            value = 0;

            if (mSra == null || mSra.Count == 0)
            {
                return ret;
            }

            byte[] resultBytes;
            if (!GetSraParameterBytes(out resultBytes) && resultBytes.Length != 0)
            {
                return ret;
            }

            CrcUInt32 crc = null;

            if (this.Parent.SRA_ParameterSupported)
            {
                crc = new Crc32Q();
            }
            else
            {
                crc = new Crc32();
            }

            value = crc.ComputeChecksum(resultBytes);
            return true;
        }

        /// <summary>
        /// Stores the CRC as the four BitConverter bytes of the value, then reads the item's data
        /// back and requires the same four bytes, so a setter that truncates or alters the data
        /// makes this fail. With no SRA CRC item it does nothing and succeeds.
        /// </summary>
        public Boolean UpdateSraCrcParameter()
        {
            Boolean wasSuccessful = true;

            if (this.HasSraCrcParameter)
            {
                UInt32 value;

                wasSuccessful &= CalcSraCrc(out value);
                if (wasSuccessful)
                {
                    byte[] data = BitConverter.GetBytes(value);
                    mItemSraCrc.Data = data;

                    data = mItemSraCrc.Data;
                    wasSuccessful &= data.Length == 4;
                    wasSuccessful &= (BitConverter.ToUInt32(data, 0) == value);
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// A new read-only wrapper over the live list, so items added by later Add calls show
        /// through it.
        /// </summary>
        public ReadOnlyCollection<ObjectTypeItem> SraParameter
        {
            get { return mSra == null ? null : new ReadOnlyCollection<ObjectTypeItem>(mSra); }
        }

        /// <summary>
        /// Fails for a missing or zero-width item or absent data; otherwise the value comes from
        /// the first four data bytes at most.
        /// </summary>
        private Boolean GetValue(ObjectTypeItem item, out int value)
        {
            value = 0;

            if ((item != null) && (item.BitSize > 0) && (item.Data != null))
            {
                value = GetValue(item.Data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes even a zero-width item; if the item belongs to the SRA set, the CRC is refreshed
        /// so it matches the new value.
        /// </summary>
        private Boolean SetValue(ObjectTypeItem item, int value)
        {
            if (item != null)
            {
                item.SetData(value, null, null, null);
                if (mSra != null && mSra.Contains(item))
                {
                    UpdateSraCrcParameter();
                }
                return true;
            }
            return false;
        }
        
        private Boolean GetDefaultValue(ObjectTypeItem item, out int value)
        {
            value = 0;

            if ((item != null) && (item.BitSize > 0) && (item.DefaultData != null))
            {
                value = GetValue(item.DefaultData);
                return true;
            }
            return false;
        }

        private Boolean GetMinValue(ObjectTypeItem item, out int value)
        {
            value = 0;

            if ((item != null) && (item.BitSize > 0) && (item.MinData != null))
            {
                value = GetValue(item.MinData);
                return true;
            }
            return false;
        }

        private Boolean GetMaxValue(ObjectTypeItem item, out int value)
        {
            value = 0;

            if ((item != null) && (item.BitSize > 0) && (item.MaxData != null))
            {
                value = GetValue(item.MaxData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zero-extends or truncates the data to four bytes and reads them as an Int32 in machine
        /// byte order; e.g. {0x64, 0x00} gives 100 on a little-endian machine, and any fifth byte
        /// is ignored.
        /// </summary>
        private int GetValue(byte[] value)
        {
            byte[] tmp = new byte[4];
            Array.Clear(tmp, 0, 4);
            Array.Copy(value, tmp, Math.Min(value.Length, tmp.Length));
            return BitConverter.ToInt32(tmp, 0);
        }

        /// <summary>
        /// Appends each item's data bits in list order, using the lengths recorded in
        /// mParamToBitLen and starting from an empty array. It succeeds only if the result is
        /// exactly (total bits + 7) / 8 bytes long, e.g. 16 + 1 + 7 bits must give 3 bytes. Every
        /// listed item must have been recorded by Add, or the lookup throws.
        /// </summary>
        private Boolean GetParameterBytes(out byte[] result, List<ObjectTypeItem> parameters)
        {
            int bitSum = parameters.Sum(item => mParamToBitLen[item]);
            int destByteCount = (bitSum + 7) / 8;

            
            result = new byte[0];
            

            int destBitIndex = 0;
            foreach (ObjectTypeItem item in parameters)
            {
                int bitLength = mParamToBitLen[item];

                result = ByteArrayHelper.InsertBits(result, destBitIndex, item.Data, 0, bitLength);

                destBitIndex += bitLength;
            }

            return result.Length == destByteCount;
        }

        public Boolean GetSraParameterBytes(out byte[] result)
        {
            return GetParameterBytes(out result, mSra);
        }

        /// <summary>
        /// The non-short-circuit &amp; still packs the bytes when the CRC update fails, and the CRC
        /// is refreshed before packing so a CRC item among the non-SRA items is current.
        /// </summary>
        public Boolean GetNonSraParameterBytes(out byte[] result)
        {
            result = new byte[0];
            return (UpdateSraCrcParameter() & GetParameterBytes(out result, mNonSra));
        }

        /// <summary>
        /// Get safety user parameter bytes (without Length of Communication Parameter, Watchdog Time, and Length of Appl. Parameter)
        /// </summary>
        /// <returns></returns>
        public Boolean GetSafeUserParameterBytes(out byte[] result)
        {
            Boolean wasSuccessful = false;
            result = null;

            if (!UpdateSraCrcParameter())
            {
                return wasSuccessful;
            }

            // Uses the same order and filter that SetSafeUserParameterBytes uses to unpack, so the
            // two stay symmetric.
            List<ObjectTypeItem> lstNonSraWithoutFixSafetyParameters = mNonSra.Where(item => item != mItemLengthOfCommParameter && item != mItemWatchdogTime && item != mItemLengthOfApplParameter).ToList();
            
            wasSuccessful = GetParameterBytes(out result, lstNonSraWithoutFixSafetyParameters);

            // Checks the packed length against the byte count held in the first two bytes of the
            // appl-length item.
            if (mItemLengthOfApplParameter != null)
            {
                int value = BitConverter.ToUInt16(mItemLengthOfApplParameter.Data, 0);
                wasSuccessful &= (result.Length == value);
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Accepts only a buffer of the same length as the current packing; the current bytes are
        /// also used to roll back if unpacking throws partway through.
        /// </summary>
        public Boolean SetSafeUserParameterBytes(byte[] safetyParameters)
        {
            Boolean wasSuccessful = false;

            byte[] original;
            if (!GetSafeUserParameterBytes(out original))
            {
                return wasSuccessful;
            }

            try
            {
                if (safetyParameters.Length != original.Length)
                {
                    return wasSuccessful;
                }

                int readBitIndex = 0;
                foreach (ObjectTypeItem item in mNonSra)
                {
                    if (item != mItemLengthOfCommParameter && item != mItemWatchdogTime && item != mItemLengthOfApplParameter)
                    {
                        // The buffer is sized from the item's BitSize, while the number of bits
                        // read comes from the recorded length; readBitIndex moves through the
                        // input in packing order.
                        byte[] data = new byte[(item.BitSize + 7) / 8];

                        int bitLength = mParamToBitLen[item];

                        data = ByteArrayHelper.InsertBits(data, 0, safetyParameters, readBitIndex, bitLength);

                        item.Data = data;

                        readBitIndex += bitLength;
                    }
                }

                wasSuccessful = true;
            }
            catch
            {
                // The rollback writes back the original bytes once; the flag stops a failure
                // during the rollback from starting another one.
                if (!mIsRestoringSafeUserParameters)
                {
                    mIsRestoringSafeUserParameters = true;
                    try
                    {
                        SetSafeUserParameterBytes(original);
                    }
                    finally
                    {
                        mIsRestoringSafeUserParameters = false;
                    }
                }
                wasSuccessful = false;
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Returns the items whose values change when the given item is edited: the refreshed SRA
        /// CRC item if the item belongs to the SRA set, otherwise an empty list.
        /// </summary>
        public List<ObjectTypeItem> UpdateDependend(ObjectTypeItem item)
        {
            List<ObjectTypeItem> itemsToUpdate = new List<ObjectTypeItem>();
            
            if(HasSraCrcParameter && mSra.Contains(item))
            {
                UpdateSraCrcParameter();
                itemsToUpdate.Add(mItemSraCrc);
            }

            return itemsToUpdate;
        }
    }
}
