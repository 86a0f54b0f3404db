using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// The profile core class for the "Safety 'Combination'" profile
    /// </summary>
    public class Cs4xxMdpCombiProfile : IProfile
    {
        internal const int PROFILE_NO = 402;
        /// <summary>
        /// This group count is the fallback for the slot increment when no sub profiles exist.
        /// </summary>
        internal const int MaxChannelGroupCount = 12;
        /// <summary>
        /// The channel list is padded to a multiple of this value, and channel numbers are split
        /// into group and position by it.
        /// </summary>
        internal const int ChannelsPerChannelGroup = 8;

        internal Cs4xxMdpCombiProfile(Base.Profile baseProfile)
        {
            BaseProfile = baseProfile;
            mSubProfiles = new Cs4xxMdpCombiSubProfileList();
            // With no base profile, the list stays empty: GetChannelCount gives 0, and
            // GetDefaultSlotIndexIncrement falls back to MaxChannelGroupCount.
            if (baseProfile == null)
            {
                return;
            }

            // add the defined subProfiles
            foreach (var channelInfo in BaseProfile.ChannelInfos)
            {
                // The sub profiles keep the order of BaseProfile.ChannelInfos, and that order
                // fixes every channel number and index window.
                mSubProfiles.Add(channelInfo.ProfileNo, channelInfo.AddInfo);
            }

            // add fillup profiles so that the channel count is a multiple of the number of channels per channel group
            while (mSubProfiles.Count() % ChannelsPerChannelGroup != 0)
            {
                // Profile number 0 makes Add create a FillUpCs4xxMdpCombiSubProfile. It answers
                // None for every lookup but still occupies a channel window.
                mSubProfiles.Add(0, 0);
            }
        }

        internal Base.Profile BaseProfile { get; private set; }

        private Cs4xxMdpCombiSubProfileList mSubProfiles;

        /// <summary>
        /// Is this profile defining a drive?
        /// </summary>
        public bool IsDriveProfile
        {
            // Fill-up and undefined entries answer false here as well.
            get { return mSubProfiles.Any(subProfile => subProfile.IsDriveProfile); }
        }

        /// <summary>
        /// Gets the channel number for an pdo entry
        /// </summary>
        /// <param name="entry">The PDO entry</param>
        /// <returns>The channelNo or -1 if the entry is not belonging to any channel number (e.g. a core entry)</returns>
        public int ChannelOf(PdoEntry entry)
        {
            return ChannelOf(entry.Index, entry.SubIndex);
        }

        /// <summary>
        /// Gets the channel number for an index/subindex pair
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>The channelNo or -1 if the entry is not belonging to any channel number (e.g. a core entry)</returns>
        public int ChannelOf(uint index, uint subIndex)
        {
            // This returns the channel group number of the sub profile owning the index, not its
            // channel number. Example: index 0xC2A1 belongs to channel 10, which is in group 1.
            int channelNo = mSubProfiles.GetChannelGroupNo(index);
            if (channelNo < 0)
            {
                // For an index that no sub profile owns, the result is the group count. This is
                // one past the highest group number, not -1 as the summary says. Example: 16
                // entries give 2.
                channelNo = GetChannelCount(null);
            }
            return channelNo;
        }

        /// <summary>
        /// Gets the count of channels this profile defines
        /// </summary>
        /// <param name="inInputDirection">When not null, only the input channels or the output channels are supported</param>
        /// <returns>The number of channels with the given direction</returns>
        public int GetChannelCount(bool? inInputDirection)
        {
            // The direction argument does not change the result. The value is the number of
            // channel groups: the entry count divided by 8, which is exact because the constructor
            // pads to a multiple of 8.
            return mSubProfiles.Count() / ChannelsPerChannelGroup;
        }

        /// <summary>
        /// Gets the default safe address of this profile
        /// </summary>
        /// <param name="index">The index of the safe address object</param>
        /// <param name="subIndex">The subIndex of the safe address object</param>
        /// <returns>True when the safe address object is defined, false otherwise</returns>
        public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
        {
            // The first sub profile that reports an object wins. Every sub profile type shown here
            // reports none, so the fallback below is used.
            foreach (var subProfile in mSubProfiles)
            {
                if (subProfile.GetDefaultSafeAddressObject(out index, out subIndex))
                {
                    return true;
                }
            }
            // These fallback values are written to the out parameters even though the method then
            // returns false.
            index = 0xF980;
            subIndex = 1;
            return false;
        }

        /// <summary>
        /// Gets the default index increment between the process data area of two adjacent slots incrementing the slot index by one
        /// </summary>
        /// <param name="increment">The default index increment</param>
        /// <returns>Returns true, when the slot index increment can be evaluated (not based on the profile data)</returns>
        public bool GetDefaultSlotIndexIncrement(out uint increment)
        {
            uint channelGroupCount = MaxChannelGroupCount;
            if (mSubProfiles.Count() > 0)
            {
                // This rounds up to whole groups. Example: 9 entries give (9+7)/8 = 2. The
                // constructor pads to a multiple of 8, so in practice this is Count/8.
                channelGroupCount = (uint)(mSubProfiles.Count() + ChannelsPerChannelGroup - 1) / ChannelsPerChannelGroup;
            }
            // 0x280 is the 640 indices one channel group spans (see OBJECTS_PER_CHANNEL_GROUP).
            // Example: 2 groups give 0x500, and the empty fallback of 12 groups gives 0x1E00.
            increment = 0x280 * channelGroupCount;
            return true;
        }

        /// <summary>
        /// Checks if the given index/subIndex combination points to a SRA Parameter CRC entry
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True in case the given index/subIndex refers to a SRA parameter CRC</returns>
        public bool IsSraParameterCrc(uint index, uint subIndex)
        {
            var data = GetEsiProfileDefinedMeaningFlag(index, subIndex);
            // This is true only if a sub profile table maps the pair to Parameter_SraParameterCrc.
            // None of the tables shown contain it.
            return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc == data;
        }

        #region IsSpecificFunction
        /// <summary>
        /// Checks if the given index/subIndex combination points to the SY project CRC entry
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True in case the given index/subIndex refers to the SY project CRC</returns>
        public bool IsStoreCode(uint index, uint subIndex)
        {
            // The same subIndex 1 is accepted under both 0x10E0 and 0xFE30. IsProjectCrc uses the
            // same two indices with subIndex 2.
            return (index == 0x10E0 || index == 0xFE30) && subIndex == 1;
        }

        /// <summary>
        /// Checks if the given index/subIndex combination points to the safety project CRC entry
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True, in case the given index/subIndex refers to the safety project CRC</returns>
        public bool IsProjectCrc(uint index, uint subIndex)
        {
            return (index == 0x10E0 || index == 0xFE30) && subIndex == 2;
        }

        /// <summary>
        /// Checks if the given index/subIndex combination points to the safe timer output
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True in case the given index/subIndex refers to the safe timer</returns>
        public bool IsSafeTimer(uint index, uint subIndex)
        {
            return index == 0xF10A && subIndex == 0;
        }
        #endregion

        #region channels
        /// <summary>
        /// Checks if the given index/subIndex combination points to a <b>channel's</b> module fault bit
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True in case the given index/subIndex refers to a channel's module fault info</returns>
        public bool IsChannelsModuleFault(uint index, uint subIndex)
        {
            // Core entries map to non-channel meanings first, so they never count as module
            // faults.
            return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsModuleFault();
        }

        /// <summary>
        /// Checks if the given index/subIndex combination points to a <b>channel's</b> ErrAck object
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>True in case the given index/subIndex refers to an channels's ErrAck</returns>
        public bool IsChannelsErrorAck(uint index, uint subIndex)
        {
            return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsErrAck();
        }
        #endregion

        /// <summary>
        /// Gets all the possible mappings for the given PDO entry
        /// </summary>
        /// <param name="entry">the PDO entry to return the mappings for</param>
        /// <param name="objects">The object collection for evaluation of the entry's BitLength and DataTypeName</param>
        /// <returns>List containing all the possible mappings</returns>
        public List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects)
        {
            // The three flags are passed unchanged to ProfileHelper.
            return ProfileHelper.GetPossibleMappings(this, entry, objects, true, true, false);
        }

        /// <summary>
        /// Gets the EsiProfileDefinedMeaningFlag for an index/subIndex pair
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="subIndex">The subIndex</param>
        /// <returns>The ESI profile defined meaning of the given mapping entry</returns>
        public EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            // Index 0 returns None at once and is never passed to the sub profiles.
            if (index == 0)
            {
                return EsiProfileDefinedMeaningFlag.None;
            }

            // first try the "core" entries
            var data = EsiProfileDefinedMeaningFlag.None;
            // The core objects are checked before the sub profiles. Their indices, 0xF10A, 0x10E0
            // and 0xFE30, lie outside the 0xC000-based channel areas, so no sub profile would
            // claim them anyway.
            if (IsSafeTimer(index, subIndex))
            {
                data = EsiProfileDefinedMeaningFlag.Output_SafeTimer;
                return data;
            }
            else if (IsStoreCode(index, subIndex))
            {
                data = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
                return data;
            }
            else if (IsProjectCrc(index, subIndex))
            {
                data = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
                return data;
            }

            // Then ask the sub profiles
            var subProfile = mSubProfiles.GetSubProfile(index);
            if (subProfile != null)
            {
                data = subProfile.GetEsiProfileDefinedMeaningFlag(index, subIndex);
            }
            return data;
        }

        #region Classes
        internal class Cs4xxMdpCombiSubProfileList : IEnumerable<ICs4xxMdpCombiSubProfile>, ISubProfileAreaChecker
        {
            public Cs4xxMdpCombiSubProfileList()
            {
                mList = new List<ICs4xxMdpCombiSubProfile>();
            }

            public void Add(int profileNo, int subProfileNo)
            {
                ICs4xxMdpCombiSubProfile subProfile = null;
                // Only profile number 5001 (BaseCs4xxMdpCombiSubProfile.PROFILE_NO) creates a real
                // channel. An unknown sub profile number under it gets
                // UndefinedCs4xxMdpCombiSubProfile, which keeps the window but returns None for
                // every lookup.
                if (profileNo == BaseCs4xxMdpCombiSubProfile.PROFILE_NO)
                {
                    switch (subProfileNo)
                    {
                        case Cs4xxMdpCombiSubProfile0x000000bf.SUBPROFILE_NO:
                            // Passing the list itself makes the new entry count the entries
                            // already added. It must therefore be constructed before mList.Add
                            // below, or its channel number would be off by one.
                            subProfile = new Cs4xxMdpCombiSubProfile0x000000bf(this);
                            break;
                        case Cs4xxMdpCombiSubProfile0x00000123.SUBPROFILE_NO:
                            subProfile = new Cs4xxMdpCombiSubProfile0x00000123(this);
                            break;
                        case Cs4xxMdpCombiSubProfile0x00000317.SUBPROFILE_NO:
                            subProfile = new Cs4xxMdpCombiSubProfile0x00000317(this);
                            break;
                        case Cs4xxMdpCombiSubProfile0x00000318.SUBPROFILE_NO:
                            subProfile = new Cs4xxMdpCombiSubProfile0x00000318(this);
                            break;
                        default:
                            // This passes the inner list instead of this wrapper. Both enumerate
                            // the same entries, so the channel number comes out the same.
                            subProfile = new UndefinedCs4xxMdpCombiSubProfile(mList);
                            break;
                    }
                }
                else if (profileNo == FillUpCs4xxMdpCombiSubProfile.PROFILE_NO)
                {
                    subProfile = new FillUpCs4xxMdpCombiSubProfile(this);
                }
                else
                {
                    subProfile = new FillUpCs4xxMdpCombiSubProfile(this);
                }
                // Appending fixes the new entry's channel number at its position in the list.
                // Entries are never removed or reordered, so the numbers stay valid.
                mList.Add(subProfile);
            }

            public ICs4xxMdpCombiSubProfile GetSubProfile(uint index)
            {
                // This is a linear search. It returns null when no channel window contains the
                // index, for example index 0xC000 + 16 with a single channel.
                return mList.FirstOrDefault(p => SubProfileAreaCheckerHelper.BelongsIndexToSubProfile(p, index));
            }

            /// <summary>
            /// Gets the profile that handles a given channel number
            /// </summary>
            /// <param name="channelNo">The channel number</param>
            /// <returns>The subprofile handling the given channel number</returns>
            public ICs4xxMdpCombiSubProfile GetSubProfile(int channelNo)
            {
                // Channel numbers start at 0 and equal the list position. A number at or beyond
                // Count gives null.
                return mList.FirstOrDefault(p => p.ChannelNo == channelNo);
            }

            public ICs4xxMdpCombiSubProfile GetSubProfile(int channelGroupNo, int channelGroupsChannelNo)
            {
                return mList.FirstOrDefault(p => p.ChannelGroupNo == channelGroupNo && p.ChannelGroupsChannelNo == channelGroupsChannelNo);
            }

            public int GetChannelNo(uint index)
            {
                // -1 marks an index that no channel owns. The same sentinel is used in
                // GetChannelGroupNo and GetChannelGroupsChannelNo.
                int channelNo = -1;
                var subProfile = GetSubProfile(index);
                if (subProfile != null)
                {
                    channelNo = subProfile.ChannelNo;
                }
                return channelNo;
            }
            public int GetChannelGroupNo(uint index)
            {
                int channelGroupNo = -1;
                var subProfile = GetSubProfile(index);
                if (subProfile != null)
                {
                    channelGroupNo = subProfile.ChannelGroupNo;
                }
                return channelGroupNo;
            }

            public int GetChannelGroupsChannelNo(uint index)
            {
                int channelGroupsChannelNo = -1;
                var subProfile = GetSubProfile(index);
                if (subProfile != null)
                {
                    channelGroupsChannelNo = subProfile.ChannelGroupsChannelNo;
                }
                return channelGroupsChannelNo;
            }

            /// <summary>
            /// Gets the maximum channel number of this profile
            /// </summary>
            /// <returns>The maximum channel number</returns>
            public int GetMaxChannelNo()
            {
                // 96 is used only for an empty list. Every sub profile type shown reports 96, so
                // the minimum is also 96.
                int maxChannelNo = 96;
                if (mList.Count > 0)
                {
                    maxChannelNo = mList.Min(p => p.MaxChannelNo);
                }
                return maxChannelNo;
            }

            public IEnumerator<ICs4xxMdpCombiSubProfile> GetEnumerator()
            {
                return mList.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return mList.GetEnumerator();
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's input data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's input data, <c>false</c> otherwise</returns>
            public bool IsInput(uint index)
            {
                // This is true if any channel's input window holds the index. The same any-channel
                // rule applies to the four checks below.
                return mList.Any(subProfile => subProfile.IsInput(index));
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's output data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's output data, <c>false</c> otherwise</returns>
            public bool IsOutput(uint index)
            {
                return mList.Any(subProfile => subProfile.IsOutput(index));
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's sra or bra parameter
            /// i.e. index that is used for (re)storing products' settings
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a parameter, <c>false</c> otherwise</returns>
            public bool IsSettings(uint index)
            {
                return mList.Any(subProfile => subProfile.IsSettings(index));
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's info data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a infoData, <c>false</c> otherwise</returns>
            public bool IsInfoData(uint index)
            {
                return mList.Any(subProfile => subProfile.IsInfoData(index));
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's diag data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a diagData, <c>false</c> otherwise</returns>
            public bool IsDiagData(uint index)
            {
                return mList.Any(subProfile => subProfile.IsDiagData(index));
            }

            private List<ICs4xxMdpCombiSubProfile> mList;
        }

        internal class UndefinedCs4xxMdpCombiSubProfile : BaseCs4xxMdpCombiSubProfile
        {
            public const int SUBPROFILE_NO = 0;
            public UndefinedCs4xxMdpCombiSubProfile(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles) : base(SUBPROFILE_NO, preceedingSubProfiles) { }
        }
        internal class Cs4xxMdpCombiSubProfile0x000000bf : BaseCs4xxMdpCombiSubProfile
        {
            public const int SUBPROFILE_NO = 191;
            public Cs4xxMdpCombiSubProfile0x000000bf(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles) : base(SUBPROFILE_NO, preceedingSubProfiles) { }

            /// <summary>
            /// Entries use group-0 indices, which Matches shifts per channel. 0xC001 subIndex n is
            /// input channel n, for n = 1..32.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 1, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel01),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 2, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel02),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 3, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel03),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 4, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel04),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 5, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel05),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 6, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel06),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 7, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel07),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 8, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel08),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 9, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel09),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 10, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel10),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 11, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel11),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 12, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel12),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 13, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel13),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 14, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel14),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 15, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel15),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 16, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel16),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 17, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel17),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 18, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel18),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 19, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel19),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 20, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel20),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 21, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel21),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 22, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel22),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 23, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel23),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 24, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel24),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 25, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel25),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 26, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel26),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 27, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel27),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 28, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel28),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 29, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel29),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 30, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel30),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 31, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel31),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 32, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel32),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC002, 1, EsiProfileDefinedMeaningFlag.MDP191_Input_ModuleFault),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC082, 1, EsiProfileDefinedMeaningFlag.MDP191_Output_ErrAck),
            };
            /// <summary>
            /// 0xC101 has three entries per channel. Channel n uses subIndex 3n-2, 3n-1 and 3n; for
            /// example, channel 5 uses 13, 14 and 15.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 1, EsiProfileDefinedMeaningFlag.MDP191_Parameter_DiagTestPulseModulo),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 2, EsiProfileDefinedMeaningFlag.MDP191_Parameter_DiagTestPulseMultiplier),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 3, EsiProfileDefinedMeaningFlag.MDP191_Parameter_InputMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 4, EsiProfileDefinedMeaningFlag.MDP191_Parameter_DiagTestPulseActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 1, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 2, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 3, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 4, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 5, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 6, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 7, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 8, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 9, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 10, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 11, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 12, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 13, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 14, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 15, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 16, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 17, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 18, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 19, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 20, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 21, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 22, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 23, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 24, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 25, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 26, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 27, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 28, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 29, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 30, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 31, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 32, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 33, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 34, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 35, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 36, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 37, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 38, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 39, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 40, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 41, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 42, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 43, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 44, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 45, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 46, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 47, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 48, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 49, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 50, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 51, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 52, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 53, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 54, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 55, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 56, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 57, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 58, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 59, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 60, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 61, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 62, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 63, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 64, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 65, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 66, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 67, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 68, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 69, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 70, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 71, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 72, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 73, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 74, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 75, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 76, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 77, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 78, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 79, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 80, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 81, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 82, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 83, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 84, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 85, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 86, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 87, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 88, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 89, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 90, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 91, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 92, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 93, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 94, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 95, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 96, EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32TestPulseDiagMode),
            };
            /// <summary>
            /// An empty table makes every lookup in this area return None.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
            }
        }
        internal class Cs4xxMdpCombiSubProfile0x00000123 : BaseCs4xxMdpCombiSubProfile
        {
            public const int SUBPROFILE_NO = 291;
            public Cs4xxMdpCombiSubProfile0x00000123(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles) : base(SUBPROFILE_NO, preceedingSubProfiles) { }

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC002, 1, EsiProfileDefinedMeaningFlag.MDP291_Input_ModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC008, 1, EsiProfileDefinedMeaningFlag.MDP291_Input_AxisEnabled),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC082, 1, EsiProfileDefinedMeaningFlag.MDP291_Output_ErrAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC088, 1, EsiProfileDefinedMeaningFlag.MDP291_Output_NoSto),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 1, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel01Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 2, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel02Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 3, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel03Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 4, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel04Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 5, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel05Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 6, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel06Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 7, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel07Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 8, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel08Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 9, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel09Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 10, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel10Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 11, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel11Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 12, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel12Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 13, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel13Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 14, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel14Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 15, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel15Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 16, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel16Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 17, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel17Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 18, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel18Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 19, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel19Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 20, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel20Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 21, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel21Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 22, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel22Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 23, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel23Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 24, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel24Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 25, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel25Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 26, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel26Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 27, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel27Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 28, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel28Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 29, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel29Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 30, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel30Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 31, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel31Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC081, 32, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel32Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 1, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel01Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 2, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel02Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 3, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel03Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 4, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel04Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 5, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel05Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 6, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel06Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 7, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel07Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 8, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel08Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 9, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel09Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 10, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel10Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 11, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel11Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 12, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel12Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 13, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel13Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 14, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel14Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 15, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel15Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 16, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel16Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 17, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel17Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 18, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel18Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 19, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel19Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 20, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel20Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 21, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel21Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 22, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel22Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 23, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel23Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 24, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel24Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 25, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel25Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 26, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel26Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 27, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel27Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 28, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel28Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 29, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel29Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 30, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel30Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 31, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel31Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC083, 32, EsiProfileDefinedMeaningFlag.MDP291_Output_Channel32Standard),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 1, EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseModulo),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 2, EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseMultiplier),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 3, EsiProfileDefinedMeaningFlag.MDP291_Parameter_StandardOutputsActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 4, EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 5, EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseForInputsActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 6, EsiProfileDefinedMeaningFlag.MDP291_Parameter_InductiveLoadConnected),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
            }
        }
        internal class Cs4xxMdpCombiSubProfile0x00000317 : BaseCs4xxMdpCombiSubProfile
        {
            public const int SUBPROFILE_NO = 791;
            public Cs4xxMdpCombiSubProfile0x00000317(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles) : base(SUBPROFILE_NO, preceedingSubProfiles) { }

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 1, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltageUnderrange),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 2, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltageOverrange),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 3, EsiProfileDefinedMeaningFlag.MDP791_Input_ModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 4, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 17, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltage),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC003, 1, EsiProfileDefinedMeaningFlag.MDP791_Input_ElectricAngle),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC003, 2, EsiProfileDefinedMeaningFlag.MDP791_Input_CurrentIq),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC003, 3, EsiProfileDefinedMeaningFlag.MDP791_Input_CurrentId),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 1, EsiProfileDefinedMeaningFlag.MDP791_Input_Run),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 2, EsiProfileDefinedMeaningFlag.MDP791_Input_ErrAck),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC080, 1, EsiProfileDefinedMeaningFlag.MDP791_Output_ErrAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC084, 1, EsiProfileDefinedMeaningFlag.MDP791_Output_GroupError),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC084, 2, EsiProfileDefinedMeaningFlag.MDP791_Output_AxisStoError),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 1, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd01),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 2, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd02),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 3, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd03),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 4, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd04),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 5, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd05),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 6, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd06),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 7, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd07),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 8, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd08),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 9, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd09),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 10, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd10),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 11, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd11),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 12, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd12),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 13, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd13),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 14, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd14),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 15, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd15),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC086, 16, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd16),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 1, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage01),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 2, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage02),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 3, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage03),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 4, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage04),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 5, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage05),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 6, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage06),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 7, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage07),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 8, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage08),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 9, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage09),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 10, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage10),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 11, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage11),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 12, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage12),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 13, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage13),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 14, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage14),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 15, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage15),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC087, 16, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage16),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 1, EsiProfileDefinedMeaningFlag.MDP791_Parameter_BrakeControlEnabled),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 2, EsiProfileDefinedMeaningFlag.MDP791_Parameter_PrimaryFeedbackEnabled),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 3, EsiProfileDefinedMeaningFlag.MDP791_Parameter_SecondaryFeedbackEnabled),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
            }
        }
        internal class Cs4xxMdpCombiSubProfile0x00000318 : BaseCs4xxMdpCombiSubProfile
        {
            public const int SUBPROFILE_NO = 792;
            public Cs4xxMdpCombiSubProfile0x00000318(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles) : base(SUBPROFILE_NO, preceedingSubProfiles) { }

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryEncoderReady),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 3, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 4, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySDIp),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 5, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySDIn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 6, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryReferencingRequired),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 7, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryReferencedPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 17, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeReferencedMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 18, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryStandardMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 19, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC000, 20, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeReferencedSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryAccelerationMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC001, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryAccelerationAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC002, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryVelocityMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC002, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryVelocityAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryEncoderReady),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 3, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 4, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySDIp),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 5, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySDIn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 6, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryReferencingRequired),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 7, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryReferencedPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 17, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeReferencedMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 18, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryStandardMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 19, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC004, 20, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeReferencedSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC005, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryAccelerationMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC005, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryAccelerationAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC006, 1, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryVelocityMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC006, 2, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryVelocityAverageValue),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC080, 1, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimaryEncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC080, 2, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimaryErrorAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC080, 3, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimarySetReference),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC082, 1, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondaryEncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC082, 2, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondaryErrorAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC082, 3, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondarySetReference),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 1, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryAccelerationAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 5, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryVelocityAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 13, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumSafePositionDeviation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 17, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderShiftDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 22, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderInvertedCountingDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC100, 25, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderPositionShift),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 1, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryAccelerationAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 5, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryVelocityAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 13, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumSafePositionDeviation),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 17, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderShiftDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 22, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderInvertedCountingDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC101, 25, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderPositionShift),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 1, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferencingOperatingMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 17, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferenceSafePositionSingleturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 18, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferenceSafePositionMultiturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 19, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimarySpeedAtReferencePosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 20, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 21, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 22, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMinimumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 23, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMinimumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC102, 24, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryDeviationStartupPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 1, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferencingOperatingMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 17, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferenceSafePositionSingleturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 18, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferenceSafePositionMultiturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 19, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondarySpeedAtReferencePosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 20, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 21, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 22, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMinimumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 23, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMinimumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC103, 24, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryDeviationStartupPosition),
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
            };
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0xC200, 27, EsiProfileDefinedMeaningFlag.MDP792_DiagData_PrimaryParameterCrc),
                new IndexSubIndexEsiProfileDefinedMeaning(0xC202, 27, EsiProfileDefinedMeaningFlag.MDP792_DiagData_SecondaryParameterCrc),
            };

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
            }
        }
        internal class BaseCs4xxMdpCombiSubProfile : ICs4xxMdpCombiSubProfile
        {
            /// <summary>
            /// Add compares the profile number from the channel info against this value to decide
            /// between a real sub profile and a fill-up.
            /// </summary>
            public const int PROFILE_NO = 5001;
            private const int MAX_CHANNEL_NO = 96;
            private const int OBJECTS_PER_CHANNEL = 16;
            /// <summary>
            /// 640 = 5 areas * 128 indices, and 128 = 8 channels * 16 objects. The areas below are
            /// therefore 0x80 apart.
            /// </summary>
            private const int OBJECTS_PER_CHANNEL_GROUP = 640;

            private const int AREA_BASE_INDEX_INPUTS    = 0xC000;
            private const int AREA_BASE_INDEX_OUTPUTS   = 0xC080;
            private const int AREA_BASE_INDEX_PARAMETERS= 0xC100;
            private const int AREA_BASE_INDEX_INFODATA  = 0xC180;
            private const int AREA_BASE_INDEX_DIAGDATA  = 0xC200;

            /// <summary>
            /// The constructor is protected, so only the numbered and undefined sub profile classes
            /// create instances.
            /// </summary>
            protected BaseCs4xxMdpCombiSubProfile(int subProfileNo, IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles)
            {
                ProfileNo = PROFILE_NO;
                SubProfileNo = subProfileNo;

                ChannelNo = preceedingSubProfiles.Count();
                // Channel numbers are positions in the list, counted from zero, because the list
                // passed in holds only the sub profiles added before this one. Example: the tenth
                // entry has ChannelNo 9, ChannelGroupNo 1 and ChannelGroupsChannelNo 1.
                ChannelGroupNo = ChannelNo / ChannelsPerChannelGroup;
                ChannelGroupsChannelNo = ChannelNo % ChannelsPerChannelGroup;
            }

            protected void UpdateBoundaries()
            {
                // Each channel group spans 640 (0x280) indices, which is five areas of 0x80, and
                // each channel takes 16 indices inside every area. Example: channel 10 is group 1,
                // channel 2, so lower = 1*640 + 2*16 = 672 and upper = 687. Its inputs are then
                // 0xC2A0..0xC2AF.
                mChannelOffsetLowerBoundary = ChannelGroupNo * OBJECTS_PER_CHANNEL_GROUP + ChannelGroupsChannelNo * OBJECTS_PER_CHANNEL;
                // The window is 16 indices wide and starts at most 7*16 = 112 into its area, so it
                // ends at 127 at the latest. It therefore never reaches the next area 0x80 further
                // on.
                mChannelOffsetUpperBoundary = mChannelOffsetLowerBoundary + OBJECTS_PER_CHANNEL - 1;
            }

            private bool InRange(uint areaIndexOffset, uint index)
            {
                // The areaIndexOffset and the boundaries are added before comparing, so both ends
                // of the window are inclusive.
                return (areaIndexOffset + mChannelOffsetLowerBoundary <= index)
                    && (index <= areaIndexOffset + mChannelOffsetUpperBoundary);
            }

            protected bool Matches(uint index, uint baseIndex)
            {
                // The flag tables list indices as they are for group 0, channel 0, so the channel
                // offset is removed before comparing. Example: channel 10 index 0xC2A1 - 672 =
                // 0xC001. Callers test InRange first, so index is never below the boundary and the
                // unsigned subtraction cannot wrap.
                return (index - mChannelOffsetLowerBoundary == baseIndex);
            }

            /// <summary>
            /// Looks up the ESI profile defined meaning in the flag list of the area the index belongs to
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <param name="inputFlags">the meanings of the input area</param>
            /// <param name="outputFlags">the meanings of the output area</param>
            /// <param name="parameterFlags">the meanings of the parameter area</param>
            /// <param name="infoDataFlags">the meanings of the info data area</param>
            /// <param name="diagDataFlags">the meanings of the diag data area</param>
            /// <returns>the ESI profile defined meaning</returns>
            protected EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex,
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> inputFlags,
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> outputFlags,
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> parameterFlags,
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> infoDataFlags,
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> diagDataFlags)
            {
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> flags = null;
                // The areas are checked in the order inputs, outputs, parameters, info data, diag
                // data. Each channel's windows lie in separate areas, so at most one test is true.
                // The order only decides which table is searched.
                if (IsInput(index))
                {
                    flags = inputFlags;
                }
                else if (IsOutput(index))
                {
                    flags = outputFlags;
                }
                else if (IsSettings(index))
                {
                    flags = parameterFlags;
                }
                else if (IsInfoData(index))
                {
                    flags = infoDataFlags;
                }
                else if (IsDiagData(index))
                {
                    flags = diagDataFlags;
                }

                // If the index lies outside every window of this channel, flags stays null and
                // None is returned without any table lookup.
                if (flags != null)
                {
                    foreach (var flag in flags)
                    {
                        // The subIndex is compared before Matches, and the first entry that fits
                        // wins. A duplicate index/subIndex pair in a table would therefore shadow
                        // any later entry.
                        if (flag.SubIndex == subIndex && Matches(index, flag.Index))
                        {
                            return flag.EsiProfileDefinedMeaning;
                        }
                    }
                }
                return EsiProfileDefinedMeaningFlag.None;
            }

            private int mChannelNo;
            /// <summary>
            /// The channel no of this subprofile
            /// </summary>
            public int ChannelNo 
            { 
                get { return mChannelNo; }
                // Each setter recomputes the boundaries. The constructor sets ChannelNo, then
                // ChannelGroupNo, then ChannelGroupsChannelNo, so the boundaries are only
                // consistent after the last of the three.
                private set { mChannelNo = value; UpdateBoundaries(); }
            }

            private int mChannelGroupNo;
            /// <summary>
            /// The channel group number of this subprofile
            /// </summary>
            public int ChannelGroupNo 
            { 
                get { return mChannelGroupNo; }
                private set { mChannelGroupNo = value; UpdateBoundaries(); }
            }

            private int mChannelGroupsChannelNo;
            /// <summary>
            /// The "channel group channel" of this subprofile
            /// </summary>
            public int ChannelGroupsChannelNo
            {
                get { return mChannelGroupsChannelNo; }
                private set { mChannelGroupsChannelNo = value; UpdateBoundaries(); }
            }

            private int mChannelOffsetLowerBoundary;

            private int mChannelOffsetUpperBoundary;

            /// <summary>
            /// The profile no
            /// </summary>
            public int ProfileNo { get; private set; }

            /// <summary>
            /// The sub profile no
            /// </summary>
            public int SubProfileNo { get; private set; }

            /// <summary>
            /// The maximum channel number
            /// </summary>
            public int MaxChannelNo
            {
                get { return MAX_CHANNEL_NO; }
            }

            /// <summary>
            /// Is this a profile for "driving" modules?
            /// </summary>
            public bool IsDriveProfile 
            {
                // This is true only for the drive sub profile number 791 (0x317).
                get { return SubProfileNo == Cs4xxMdpCombiSubProfile0x00000317.SUBPROFILE_NO; }
            }

            /// <summary>
            /// Gets the default safe address of this profile
            /// </summary>
            /// <param name="index">The index of the safe address object</param>
            /// <param name="subIndex">The subIndex of the safe address object</param>
            /// <returns>True when the safe address object is defined, false otherwise</returns>
            public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                // No sub profile has a safe address object, so the profile falls back to its own
                // default.
                index = subIndex = 0;
                return false;
            }

            /// <summary>
            /// Checks if the given index/subIndex combination points to a <b>channel's</b> ErrAck object
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to an channels's ErrAck</returns>
            public bool IsChannelsErrorAck(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsErrAck();
            }
            /// <summary>
            /// Checks if the given index/subIndex combination points to a <b>channel's</b> module fault bit
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to a channel's module fault info</returns>
            public bool IsChannelsModuleFault(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsModuleFault();
            }

            /// <summary>
            /// Checks if the given index/subIndex combination points to a SRA Parameter CRC entry
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to a SRA parameter CRC</returns>
            public bool IsSraParameterCrc(uint index, uint subIndex)
            {
                var data = GetEsiProfileDefinedMeaningFlag(index, subIndex);
                return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc == data;
            }

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public virtual EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                // The base answers None. Only subclasses that pass their tables to the protected
                // overload give other meanings, so undefined sub profiles always answer None.
                return EsiProfileDefinedMeaningFlag.None;
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's input data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's input data, <c>false</c> otherwise</returns>
            public bool IsInput(uint index)
            {
                // These are the input area indices of this channel only, from 0xC000 + lower to
                // 0xC000 + upper.
                return InRange(AREA_BASE_INDEX_INPUTS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's output data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's output data, <c>false</c> otherwise</returns>
            public bool IsOutput(uint index)
            {
                return InRange(AREA_BASE_INDEX_OUTPUTS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's sra or bra parameter
            /// i.e. index that is used for (re)storing products' settings
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a parameter, <c>false</c> otherwise</returns>
            public bool IsSettings(uint index)
            {
                return InRange(AREA_BASE_INDEX_PARAMETERS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's info data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a infoData, <c>false</c> otherwise</returns>
            public bool IsInfoData(uint index)
            {
                return InRange(AREA_BASE_INDEX_INFODATA, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's diag data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a diagData, <c>false</c> otherwise</returns>
            public bool IsDiagData(uint index)
            {
                return InRange(AREA_BASE_INDEX_DIAGDATA, index);
            }
        }
        /// <summary>
        /// This entry keeps the window arithmetic of BaseCs4xxMdpCombiSubProfile, so padded
        /// channels claim their indices. Its lookups always give None.
        /// </summary>
        internal class FillUpCs4xxMdpCombiSubProfile : ICs4xxMdpCombiSubProfile
        {
            public const int PROFILE_NO = 0; // fillup
            public const int SUBPROFILE_NO = 0; // fillup

            private const int MAX_CHANNEL_NO = 96;
            private const int OBJECTS_PER_CHANNEL = 16;
            /// <summary>
            /// This has the same value and role as OBJECTS_PER_CHANNEL_GROUP in the base class. The
            /// two must stay equal, or fill-up windows would drift from real channel windows.
            /// </summary>
            private const int OBJECTS_PER_AXIS = 640;

            private const int AREA_BASE_INDEX_INPUTS    = 0xC000;
            private const int AREA_BASE_INDEX_OUTPUTS   = 0xC080;
            private const int AREA_BASE_INDEX_PARAMETERS= 0xC100;
            private const int AREA_BASE_INDEX_INFODATA  = 0xC180;
            private const int AREA_BASE_INDEX_DIAGDATA  = 0xC200;

            public FillUpCs4xxMdpCombiSubProfile(IEnumerable<ICs4xxMdpCombiSubProfile> preceedingSubProfiles)
            {
                ProfileNo = PROFILE_NO;
                SubProfileNo = SUBPROFILE_NO;

                // This counts the entries added before this one, so a fill-up continues the
                // channel numbering of the real channels.
                ChannelNo = preceedingSubProfiles.Count();
                ChannelGroupNo = ChannelNo / ChannelsPerChannelGroup;
                ChannelGroupsChannelNo = ChannelNo % ChannelsPerChannelGroup;
            }

            protected void UpdateBoundaries()
            {
                // This is the same formula as the base class. Example: the fifth padded entry
                // after 3 real channels is channel 7, so lower = 112 and upper = 127.
                mChannelOffsetLowerBoundary = ChannelGroupNo * OBJECTS_PER_AXIS + ChannelGroupsChannelNo * OBJECTS_PER_CHANNEL;
                mChannelOffsetUpperBoundary = mChannelOffsetLowerBoundary + OBJECTS_PER_CHANNEL - 1;
            }

            private bool InRange(uint areaIndexOffset, uint index)
            {
                return (areaIndexOffset + mChannelOffsetLowerBoundary <= index)
                    && (index <= areaIndexOffset + mChannelOffsetUpperBoundary);
            }

            protected bool Matches(uint index, uint baseIndex)
            {
                return (index - mChannelOffsetLowerBoundary == baseIndex);
            }

            private int mChannelNo;
            /// <summary>
            /// The channel no of this subprofile
            /// </summary>
            public int ChannelNo 
            { 
                get { return mChannelNo; }
                private set { mChannelNo = value; UpdateBoundaries(); }
            }

            private int mChannelGroupNo;
            /// <summary>
            /// The channel group number of this subprofile
            /// </summary>
            public int ChannelGroupNo 
            { 
                get { return mChannelGroupNo; }
                private set { mChannelGroupNo = value; UpdateBoundaries(); }
            }

            private int mChannelGroupsChannelNo;
            /// <summary>
            /// The "channel group channel" of this subprofile
            /// </summary>
            public int ChannelGroupsChannelNo
            {
                get { return mChannelGroupsChannelNo; }
                private set { mChannelGroupsChannelNo = value; UpdateBoundaries(); }
            }

            private int mChannelOffsetLowerBoundary;

            private int mChannelOffsetUpperBoundary;

            /// <summary>
            /// The profile no
            /// </summary>
            public int ProfileNo { get; private set; }

            /// <summary>
            /// The sub profile no
            /// </summary>
            public int SubProfileNo { get; private set; }

            /// <summary>
            /// The maximum channel number
            /// </summary>
            public int MaxChannelNo
            {
                get { return MAX_CHANNEL_NO; }
            }

            /// <summary>
            /// Is this a profile for "driving" modules?
            /// </summary>
            public bool IsDriveProfile 
            {
                get { return SubProfileNo == 1937; }
            }

            /// <summary>
            /// Gets the default safe address of this profile
            /// </summary>
            /// <param name="index">The index of the safe address object</param>
            /// <param name="subIndex">The subIndex of the safe address object</param>
            /// <returns>True when the safe address object is defined, false otherwise</returns>
            public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = subIndex = 0;
                return false;
            }

            /// <summary>
            /// Checks if the given index/subIndex combination points to a <b>channel's</b> ErrAck object
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to an channels's ErrAck</returns>
            public bool IsChannelsErrorAck(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsErrAck();
            }
            /// <summary>
            /// Checks if the given index/subIndex combination points to a <b>channel's</b> module fault bit
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to a channel's module fault info</returns>
            public bool IsChannelsModuleFault(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsModuleFault();
            }

            /// <summary>
            /// Checks if the given index/subIndex combination points to a SRA Parameter CRC entry
            /// </summary>
            /// <param name="index">The index</param>
            /// <param name="subIndex">The subIndex</param>
            /// <returns>True in case the given index/subIndex refers to a SRA parameter CRC</returns>
            public bool IsSraParameterCrc(uint index, uint subIndex)
            {
                var data = GetEsiProfileDefinedMeaningFlag(index, subIndex);
                return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc == data;
            }

            /// <summary>
            /// returns the EsiProfileDefinedMeaning of the object addressed by the index/subIndex pair
            /// </summary>
            /// <param name="index">the index part of the object</param>
            /// <param name="subIndex">the subIndex part of the object</param>
            /// <returns>the ESI profile defined meaning</returns>
            public virtual EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                // Every index in the window maps to None, so padded channels never report module
                // faults, ErrAck or parameter CRCs.
                return EsiProfileDefinedMeaningFlag.None;
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's input data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's input data, <c>false</c> otherwise</returns>
            public bool IsInput(uint index)
            {
                return InRange(AREA_BASE_INDEX_INPUTS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's output data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a channel's output data, <c>false</c> otherwise</returns>
            public bool IsOutput(uint index)
            {
                return InRange(AREA_BASE_INDEX_OUTPUTS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's sra or bra parameter
            /// i.e. index that is used for (re)storing products' settings
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a parameter, <c>false</c> otherwise</returns>
            public bool IsSettings(uint index)
            {
                return InRange(AREA_BASE_INDEX_PARAMETERS, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's info data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a infoData, <c>false</c> otherwise</returns>
            public bool IsInfoData(uint index)
            {
                return InRange(AREA_BASE_INDEX_INFODATA, index);
            }

            /// <summary>
            /// Returns <c>true</c> if the given <paramref name="index"/> addresses a channel's diag data
            /// </summary>
            /// <param name="index">the index to check </param>
            /// <returns><c>true</c> if the given <paramref name="index"/> addresses a diagData, <c>false</c> otherwise</returns>
            public bool IsDiagData(uint index)
            {
                return InRange(AREA_BASE_INDEX_DIAGDATA, index);
            }
        }

        /// <summary>
        /// The group numbers are part of the interface because GetSubProfile(int, int) and
        /// GetChannelGroupNo read them from both real and fill-up entries.
        /// </summary>
        internal interface ICs4xxMdpCombiSubProfile : ISubProfile, ISubProfileAreaChecker
        {
            /// <summary>
            /// This equals ChannelNo / 8 and is set once in the constructor.
            /// </summary>
            int ChannelGroupNo { get; }
            /// <summary>
            /// This equals ChannelNo % 8 and is in the range 0..7.
            /// </summary>
            int ChannelGroupsChannelNo { get; }
        }

        #endregion
    }
}
