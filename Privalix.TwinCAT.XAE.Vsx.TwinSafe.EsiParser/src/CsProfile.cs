/*
 * Maps object indices 0x6000–0x9FFF onto channels and answers which channel, mappable object or
 * special meaning an index or PDO entry has. The constructor builds a list of half-open index
 * ranges, 0x0800 wide and tagged with their channel number. When the profile gives no
 * ChannelCount, the list keeps only ranges that hold dictionary or PDO objects. Two subsets hold
 * the ranges used by TxPdo (input) and RxPdo (output) entries. GetChannelCount, both ChannelOf
 * overloads, GetPossibleMappings and CanBeMappedInSubProfile128 read these lists; the remaining
 * members test fixed index and subindex pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class CsProfile : IProfile
    {
        /// <summary>
        /// May be null; then all three range lists stay empty and every channel count is 0.
        /// </summary>
        internal Base.Profile BaseProfile { get; private set; }

        /// <summary>
        /// Each tuple is (first index, index one past the last, channel number), ordered by first
        /// index; once unused ranges are dropped, a tuple's position can differ from its channel
        /// number.
        /// </summary>
        private List<Tuple<uint, uint, int>> mChannelIndexBoundaries;
        /// <summary>
        /// Ranges containing at least one TxPdo entry index, used for the input direction.
        /// </summary>
        private List<Tuple<uint, uint, int>> mChannelIndexBoundariesInput;
        /// <summary>
        /// Ranges containing at least one RxPdo entry index, used for the output direction.
        /// </summary>
        private List<Tuple<uint, uint, int>> mChannelIndexBoundariesOutput;

        /// <summary>
        /// Used when the profile has neither channel infos nor a ChannelCount.
        /// </summary>
        private const int MaxChannelCount = 8;
        /// <summary>
        /// Width of one channel's index range: 8 channels of 0x0800 from 0x6000 end exactly at
        /// 0xA000, the upper bound of every index filter here.
        /// </summary>
        private const uint DefaultChannelIndexIncrement = 0x0800;

        internal CsProfile(Base.Profile baseProfile) 
        {
            BaseProfile = baseProfile;
            InitializeChannelIndexBoundaries();
        }

        /// <summary>
        /// Works in three steps: lay out one range per channel from 0x6000, drop unused ranges if
        /// ChannelCount is unset, then pick the ranges used by TxPdo and RxPdo entries.
        /// </summary>
        private void InitializeChannelIndexBoundaries()
        {
            mChannelIndexBoundaries = new List<Tuple<uint, uint, int>>();
            mChannelIndexBoundariesInput = new List<Tuple<uint, uint, int>>();
            mChannelIndexBoundariesOutput = new List<Tuple<uint, uint, int>>();

            List<Tuple<uint, uint, int>> boundaries = new List<Tuple<uint, uint, int>>();
            // Returning here leaves the lists empty rather than null, so counts are 0 and lookups
            // find nothing.
            if (BaseProfile == null)
            {
                return;
            }

            uint indexStart = 0x6000;
            uint index = 0x6000;
            // Priority: number of channel infos, then the explicit ChannelCount, then 8.
            int channelCount = MaxChannelCount;
            if (BaseProfile.ChannelInfos.Count > 0)
            {
                channelCount = BaseProfile.ChannelInfos.Count;
            }
            else if (BaseProfile.ChannelCount != null)
            {
                channelCount = (int)(BaseProfile.ChannelCount);
            }
            for (int ci = 0; ci < channelCount; ci++)
            {
                int profileNo;
                int addInfo;
                // Channels beyond the channel infos fall back to the profile-wide ProfileNo and
                // AddInfo, or 0 when ProfileNo is unset.
                if (BaseProfile.ChannelInfos.Count > ci)
			    {
                    Base.ChannelInfo ciInfo = BaseProfile.ChannelInfos[ci];
				    profileNo = ciInfo.ProfileNo;
                    addInfo = ciInfo.AddInfo;
			    }
			    else
			    {
				    if (BaseProfile.ProfileNo != null)
				    {
					    profileNo = (int)(BaseProfile.ProfileNo);
					    addInfo = (int)(BaseProfile.AddInfo ?? 0);
				    }
				    else
				    {
					    profileNo = 0;
					    addInfo = 0;
				    }
			    }

			    if(profileNo == 402 && addInfo == 0)
			    {
				    addInfo = 2;
			    }

			    // With 8 channels this gives 0x6000–0x67FF for channel 0, 0x6800–0x6FFF for
			    // channel 1, up to 0x9800–0x9FFF for channel 7; the end value is exclusive.
			    index += this.ProfileNoToChannelIndexIncrement(profileNo);
                boundaries.Add(Tuple.Create(indexStart, index, ci));

                indexStart = index;
            }

		    // These queries are lazy and are re-run over the module's PDOs each time they are
		    // enumerated below.
		    IEnumerable<uint> inputIndexList =  (from pdoEntry in BaseProfile.Module.TxPdos.Select(pdo => pdo.PdoEntries).SelectMany(pdo => pdo)
                                                select pdoEntry.Index).Where(i => 0x6000 <= i && i < 0xA000).OrderBy(i => i).Select(i => i).Distinct();

            IEnumerable<uint> outputIndexList = (from pdoEntry in BaseProfile.Module.RxPdos.Select(pdo => pdo.PdoEntries).SelectMany(pdo => pdo)
                                                 select pdoEntry.Index).Where(i => 0x6000 <= i && i < 0xA000).OrderBy(i => i).Select(i => i).Distinct();

            // Union of dictionary object indices and both PDO index sets, sorted and distinct; it
            // decides which ranges count as used.
            IEnumerable<uint> indexList = from index1 in BaseProfile.Module.Profile.Dictionary.Objects.Select(obj => obj.Index).Where(i => 0x6000 <= i && i < 0xA000).OrderBy(i => i).Select(i => i).Distinct().Concat(inputIndexList.Concat(outputIndexList)).OrderBy(i => i).Select(i => i).Distinct()
                                          select index1;           
                                          

            // Dropped ranges do not renumber the rest: objects at 0x6010 and 0x7010 with 8
            // channels keep (0x6000, 0x6800, 0) and (0x7000, 0x7800, 2), so list position 1 holds
            // channel 2.
            if (BaseProfile.ChannelCount == null)
            {
                List<Tuple<uint, uint, int>> tmp = new List<Tuple<uint, uint, int>>();
                foreach (uint i in indexList.Distinct())
                {
                    // Indices outside every range are ignored; Contains compares tuples by value,
                    // so each range is added once.
                    Tuple<uint, uint, int> boundary = boundaries.FirstOrDefault(b => b.Item1 <= i && i < b.Item2);
                    if (boundary != null)
                    {
                        if (!tmp.Contains(boundary))
                        {
                            tmp.Add(boundary);
                        }
                    }
                }
                boundaries = (from boundary in tmp orderby boundary.Item1 select boundary).ToList();
            }

            // PDO indices are part of indexList, so every range in the input and output subsets is
            // also in this list.
            mChannelIndexBoundaries = boundaries;
            List<Tuple<uint, uint, int>> inputBoundaries = new List<Tuple<uint, uint, int>>();
            foreach (uint i in inputIndexList)
            {
                Tuple<uint, uint, int> boundary = boundaries.FirstOrDefault(b => b.Item1 <= i && i < b.Item2);
                if (boundary != null)
                {
                    if (!inputBoundaries.Contains(boundary))
                    {
                        inputBoundaries.Add(boundary);
                    }
                }
            }
            mChannelIndexBoundariesInput = (from boundary in inputBoundaries orderby boundary.Item1 select boundary).ToList();

            List<Tuple<uint, uint, int>> outputBoundaries = new List<Tuple<uint, uint, int>>();
            foreach (uint i in outputIndexList)
            {
                Tuple<uint, uint, int> boundary = boundaries.FirstOrDefault(b => b.Item1 <= i && i < b.Item2);
                if (boundary != null)
                {
                    if (!outputBoundaries.Contains(boundary))
                    {
                        outputBoundaries.Add(boundary);
                    }
                }
            }
            mChannelIndexBoundariesOutput = (from boundary in outputBoundaries orderby boundary.Item1 select boundary).ToList();
        }

        /// <summary>
        /// Returns the 0x0800 default for every profile number.
        /// </summary>
        private uint ProfileNoToChannelIndexIncrement(int profileNo)
        {
            uint increment = DefaultChannelIndexIncrement;

            return increment;
        }

        /// <summary>
        /// true counts input channels, false output channels, null all kept channels.
        /// </summary>
        public int GetChannelCount(bool? inInputDirection)
        {
            if (inInputDirection == true)
            {
                return mChannelIndexBoundariesInput.Count;
            }
            if (inInputDirection == false)
            {
                return mChannelIndexBoundariesOutput.Count;
            }	
            return mChannelIndexBoundaries.Count;
        }

        public bool IsDriveProfile
        {
            get
            {
                if (BaseProfile == null)
                {
                    return false;
                }

                if (BaseProfile.ProfileNo != null)
                {
                    if (BaseProfile.ProfileNo.Value == 402)
                    {
                        return true;
                    }
                }

                if (BaseProfile.ChannelInfos == null)
                {
                    return false;
                }

                foreach (Base.ChannelInfo channelInfo in BaseProfile.ChannelInfos)
                {
                    if (channelInfo.ProfileNo == 402)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the range's position in the combined list, not its channel number; in the
        /// example above, 0x7010 yields 1 although its range is channel 2, so GetPossibleMappings
        /// reads Item3 at that position. subIndex is not used.
        /// </summary>
        public int ChannelOf(uint index, uint subIndex)
        {
            if (index < 0x6000 || 0xA000 <= index)
            {
                return -1;
            }

            int c = 0;
            foreach (Tuple<uint, uint, int> b in this.mChannelIndexBoundaries)
            {
                if (b.Item1 <= index && index < b.Item2)
                {
                    break;
                }
                c++;
            }
            if (c >= mChannelIndexBoundaries.Count)
            {
                return -1;
            }

            return c;
        }

        public int ChannelOf(PdoEntry entry)
        {
            if (!entry.IsUserData)
            {
                return -1;
            }

            Tuple<uint, uint, int> t = null;
            // Direction picks the list; a match returns the range's channel number.
            if (entry.Parent.PdoType == PdoTypeEnum.RxPdo)
            {
                t = mChannelIndexBoundariesOutput.FirstOrDefault(bt => bt.Item1 <= entry.Index && entry.Index < bt.Item2);
            }
            else if (entry.Parent.PdoType == PdoTypeEnum.TxPdo)
            {
                t = mChannelIndexBoundariesInput.FirstOrDefault(bt => bt.Item1 <= entry.Index && entry.Index < bt.Item2);
            }
            if (t != null)
            {
                return t.Item3;
            }

            // Fallback when the index lies in no range of that direction: the channel comes from
            // the entry's byte offset. Example: BitSize 88 gives 11 bytes and (11 - 3) / 2 = 4;
            // with 2 profile channels the share is 2, so UserDataBit 24 (byte 3) yields channel 1.
            int bitIndex = entry.UserDataBit / 8;
            int channelCount = (entry.Parent.BitSize / 8 - 3) / 2;
            int chCount = 1;
            if (entry.Parent.Parent.Profile != null)
            {
                // A channel count of 0 keeps the default of 1, so the next step does not divide by zero.
                chCount = Math.Max(1, entry.Parent.Parent.Profile.GetChannelCount(null));
            }
            int bitSizeForChannel = (channelCount / chCount);
            if (bitSizeForChannel == 0)
            {
                // A share of 0 returns the byte offset itself as the channel.
                return bitIndex;
            }
            return bitIndex / bitSizeForChannel;
        }

        public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
        {
            // Both outputs are assigned even though the result is false.
            index = 0xE901;
            subIndex = 2;
            return false;
        }

        public bool GetDefaultSlotIndexIncrement(out uint increment)
        {
            // The same 0x0800 step that separates the channel ranges.
            increment = DefaultChannelIndexIncrement;
            return true;
        }

        public bool IsSraParameterCrc(uint index, uint subIndex)
        {
            // The mask ignores the second-lowest hex digit, so 0xE901 through 0xE9F1 match; for
            // example 0xE931 & 0xFF0F = 0xE901.
            return (index & 0xFF0F) == 0xE901 && subIndex == 0x09;
        }

        public bool IsStoreCode(uint index, uint subIndex)
        {
            // Subindex 1 of either object is the store code; subindex 2 of the same objects is the
            // project CRC.
            return (index == 0x10e0 || index == 0xFE30) && subIndex == 0x01;
        }

        public bool IsProjectCrc(uint index, uint subIndex)
        {
            return (index == 0x10e0 || index == 0xFE30) && subIndex == 0x02;
        }

        public bool IsSafeTimer(uint index, uint subIndex)
        {
            // This check and the two below always return false in this class.
            return false;
        }

        public bool IsChannelsModuleFault(uint index, uint subIndex)
        {
            return false;
        }

        public bool IsChannelsErrorAck(uint index, uint subIndex)
        {
            return false;
        }

        /// <summary>
        /// Filters the helper's candidates by the channel's AddInfo: 8 or 128 apply the
        /// bit-position rules of CanBeMappedInSubProfile128, any other value keeps the item.
        /// </summary>
        public List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects)
        {
            List<ObjectTypeItem> allItems = ProfileHelper.GetPossibleMappings(this, entry, objects, true, true, false);
            List<ObjectTypeItem> items = new List<ObjectTypeItem>();
            foreach (var item in allItems)
            {
                int channel = this.ChannelOf(item.Index, item.SubIndex);
                if (channel >= 0)
                {
                    // Converts the list position from ChannelOf into the channel number that
                    // indexes ChannelInfos.
                    channel = this.mChannelIndexBoundaries[channel].Item3;
                }
                int addInfo = 0;
                if (BaseProfile != null)
                {
                    // A profile-wide AddInfo applies only without channel infos; an index outside
                    // every range leaves 0 here.
                    if (BaseProfile.ChannelInfos.Count == 0 && BaseProfile.AddInfo.HasValue)
                    {
                        addInfo = BaseProfile.AddInfo.Value;
                    }
                    else
                    {
                        if (channel >= 0 && BaseProfile.ChannelInfos.Count > 0 && BaseProfile.ChannelInfos.Count > channel)
                        {
                            addInfo = BaseProfile.ChannelInfos[channel].AddInfo;
                        }
                    }
                }
                // Unset AddInfo counts as 2, so such items are kept unfiltered.
                if (addInfo == 0)
                {
                    addInfo = 2;
                }

                bool add = true;
                if (addInfo == 8 || addInfo == 128)
                {
                    add = CanBeMappedInSubProfile128(entry, item);
                }

                if (add)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// First match wins; with the channel checks always false, this implementation yields only
        /// the backup/restore, SRA parameter CRC or None flags.
        /// </summary>
        public virtual EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            if (IsChannelsModuleFault(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Input_ModuleFault;
            }

            if (IsChannelsErrorAck(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Output_ErrorAck;
            }

            if (IsSafeTimer(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Output_SafeTimer;
            }

            if (IsProjectCrc(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
            }

            if (IsStoreCode(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
            }

            if (IsSraParameterCrc(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
            }

            return EsiProfileDefinedMeaningFlag.None;
        }

        /// <summary>
        /// Each channel owns 16 user-data bits; positions 0–7 each accept one object at a fixed
        /// offset from the channel's first index, positions 8–15 accept any object of that channel
        /// except those.
        /// </summary>
        private bool CanBeMappedInSubProfile128(PdoEntry entry, ObjectTypeItem item)
        {
            // For an unsigned index this holds only at 0, which is always accepted.
            if (item.Index <= 0)
            {
                return true;
            }

            // Example: UserDataBit 17 gives channel 1, position 1; with channel 1 starting at
            // 0x6800, an RxPdo entry accepts only 0x6E50:01 and a TxPdo entry only 0x6EE0:01.
            int channel = entry.UserDataBit / 16;
            int pos = entry.UserDataBit % 16;
            Tuple<uint, uint, int> boundary = this.mChannelIndexBoundaries.FirstOrDefault(b => b.Item3 == channel);

            // The channel is matched against Item3 of the combined list; a channel without a kept
            // range accepts no object.
            if (boundary == null || !(boundary.Item1 <= item.Index && item.Index < boundary.Item2))
            {
                return false;
            }

            uint offset = item.Index - boundary.Item1;
            uint sub = item.SubIndex;

            switch (pos)
            {
                case 0:
                    return offset == 0x0640 && sub == 0x00;
                case 1:
                    // Positions 1 and 2 differ by direction; every entry that is not RxPdo gets
                    // the other object.
                    if (entry.Parent.PdoType == PdoTypeEnum.RxPdo)
                    {
                        return offset == 0x0650 && sub == 0x01;
                    }
                    return offset == 0x06E0 && sub == 0x01;
                case 2:
                    if (entry.Parent.PdoType == PdoTypeEnum.RxPdo)
                    {
                        return offset == 0x0670 && sub == 0x01;
                    }
                    return offset == 0x06E0 && sub == 0x02;
                case 3:
                    return offset == 0x0668 && sub == 0x01;
                case 4:
                    return offset == 0x0680 && sub == 0x01;
                case 5:
                    return offset == 0x06D0 && sub == 0x00;
                case 6:
                    return offset == 0x06D1 && sub == 0x00;
                case 7:
                    return offset == 0x0632 && sub == 0x00;
                default:
                    // The exclusions keep the direction conditions of cases 1 and 2, so 0x06E0:01
                    // in an RxPdo entry is accepted at positions 8–15.
                    return !(offset == 0x0640 && sub == 0x00 || (offset == 0x0650 && sub == 0x01 && entry.Parent.PdoType == PdoTypeEnum.RxPdo) || (offset == 0x06E0 && sub == 0x01 && entry.Parent.PdoType == PdoTypeEnum.TxPdo) || (offset == 0x0670 && sub == 0x01 && entry.Parent.PdoType == PdoTypeEnum.RxPdo) || (offset == 0x06E0 && sub == 0x02 && entry.Parent.PdoType == PdoTypeEnum.TxPdo) || (offset == 0x0668 && sub == 0x01) || (offset == 0x0680 && sub == 0x01) || (offset == 0x06D0 && sub == 0x00) || (offset == 0x06D1 && sub == 0x00) || (offset == 0x0632 && sub == 0x00));
            }
        }
    }
}
