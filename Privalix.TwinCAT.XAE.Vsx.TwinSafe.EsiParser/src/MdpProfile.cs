/*
 * Interprets an ESI profile that uses profile number 5001 as an ordered list of per-channel
 * sub-profiles, and answers object-dictionary questions about it. The MdpProfile constructor
 * builds an MdpSubProfileList from the base profile's channel list, its channel count, or its
 * single ProfileNo/AddInfo pair. It then scans the module's Rx and Tx PDOs to count how many
 * channels carry safety outputs, inputs or either, and caches those counts. Each sub-profile
 * derives its index slices from its position in the list and maps index/subindex pairs to
 * EsiProfileDefinedMeaningFlag values through static tables. Several profile-level queries ask
 * every sub-profile and return true if any of them agrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public partial class MdpProfile : IProfile
    {
        #region Properties

        /// <summary>
        /// The parsed ESI profile this object interprets. It may be null, in which case the
        /// constructor stops after creating an empty sub-profile list, and all three cached channel
        /// counts stay 0.
        /// </summary>
        internal Base.Profile BaseProfile { get; private set; }

        #endregion

        /// <summary>
        /// Builds the sub-profile list and caches the channel counts in one pass; nothing is
        /// recomputed later. Order matters: the sub-profiles must exist before the PDO scan,
        /// because the IsOutput and IsInput predicates and GetChannelNo all read mSubProfiles when
        /// the deferred queries are counted at the end.
        /// </summary>
        internal MdpProfile(Base.Profile baseProfile)
        {
            BaseProfile = baseProfile;

            // Created before the null check so every query method still has a list to enumerate.
            // With a null base profile the list stays empty, so ChannelOf returns -1 and
            // IsDriveProfile returns false.
            mSubProfiles = new MdpSubProfileList();

            if (BaseProfile == null)
            {
                return;
            }

            // Loop bound used when the profile gives neither a channel list nor a channel count.
            // In that case the bound is narrowed further inside the loop once the first
            // sub-profile reveals its own channel limit.
            int countMdpChannels = MaxChannelCount;

            // add channels defined by list (EtherCAT-SDK generated channel information)
            if (BaseProfile.ChannelInfos.Count > 0)
            {
                // An explicit channel list wins over the channel count attribute. With three
                // ChannelInfos and ChannelCount 8, the loop runs exactly three times.
                countMdpChannels = BaseProfile.ChannelInfos.Count;
            }
            // or count defined by channel count attribute
            else if (BaseProfile.ChannelCount.HasValue)
            {
                // Used only when there is no channel list. Each of these channels then takes its
                // numbers from the single ProfileNo/AddInfo attribute pair, or 0/0 if ProfileNo is
                // absent.
                countMdpChannels = BaseProfile.ChannelCount.Value;
            }

            // determine sub-profiles
            for (int i = 0; i < countMdpChannels; i++)
            {
                // The defaults of 0/0 are kept when neither a list entry nor a ProfileNo attribute
                // exists. Profile 0 passes the filter below, and sub-profile 0 creates an
                // UndefinedMdpSubProfile.
                int profileNo = 0;
                int addInfo = 0;

                // add channels defined by list (EtherCAT-SDK generated channel information)
                if (BaseProfile.ChannelInfos.Count > i)
                {
                    // Reached only while i is inside the list. Because a non-empty list also fixed
                    // the loop bound to its length, every iteration takes this branch in that
                    // case.
                    var channelInfo = BaseProfile.ChannelInfos[i];

                    profileNo = channelInfo.ProfileNo;
                    addInfo = channelInfo.AddInfo;
                }
                // or add channel defined by ProfileNo and AddInfo attribute
                else if (BaseProfile.ProfileNo.HasValue)
                {
                    profileNo = BaseProfile.ProfileNo.Value;

                    // A missing AddInfo falls back to 0, which yields an UndefinedMdpSubProfile
                    // with the generic 0x6000 to 0xA000 area layout and no meaning tables.
                    addInfo = BaseProfile.AddInfo.HasValue ? BaseProfile.AddInfo.Value : 0;
                }

                // A channel that names another profile number is skipped without adding a list
                // entry. Because each sub-profile takes the current list length as its channel
                // number, later channels move down: entries with profiles 5001, 9999 and 5001
                // become channels 0 and 1.
                if (PROFILE_NO == profileNo || profileNo == 0)
                {
                    // Add throws ArgumentException when the list already holds as many entries as
                    // the new type allows. For example, a seventeenth entry of type 0x316 throws,
                    // because that type's limit is 16.
                    mSubProfiles.Add(addInfo);

                    // restricted to to sub-profile max channel count
                    if (!BaseProfile.ChannelCount.HasValue && BaseProfile.ChannelInfos.Count == 0)
                    {
                        // Only without a channel list or count, the loop bound shrinks to the
                        // smallest MaxChannelNo among the sub-profiles added so far. With
                        // ProfileNo 5001 and AddInfo 0x316, the first pass sets the bound to 16,
                        // so exactly 16 sub-profiles are created; with a BaseMdpSubProfile-derived
                        // type the bound stays 256.
                        countMdpChannels = Math.Min(countMdpChannels, mSubProfiles.GetMaxChannelNo());
                    }
                }
            }

            // determine safety input PDOEntry mapping
            var pdoRx = BaseProfile.Module.RxPdos.FirstOrDefault();

            // Prefers the first RxPdo marked as FSoE slave. Without such a PDO, the first RxPdo in
            // declaration order is used as the protocol PDO.
            if (BaseProfile.Module.RxPdos.Any(pdo => Base.Pdo.SafetyPdoTypeEnum.FSoESlave == pdo.SafetyPdoType))
            {
                pdoRx = BaseProfile.Module.RxPdos.FirstOrDefault(pdo => Base.Pdo.SafetyPdoTypeEnum.FSoESlave == pdo.SafetyPdoType);
            }

            // Keeps only indices that some sub-profile places in its output area. The lambda reads
            // mSubProfiles lazily, when the query chains are enumerated by the Count calls below.
            Predicate<uint> isOutput = (index) => mSubProfiles.IsOutput(index);

            // Passing true drops the index of this PDO's first entry from the result, so that
            // entry is never counted toward a channel.
            IEnumerable<uint> safetyOutputIndices = GetPdoEntryIndices(pdoRx, isOutput, true);

            if (BaseProfile.Module.VendorSpecific != null)
            {
                // Entries from every vendor-specific RxPdo are merged in and filtered by the same
                // predicate, without the first-entry exclusion. The merged sequence is re-sorted
                // and de-duplicated at each step.
                safetyOutputIndices = GetPdoEntryIndices(BaseProfile.Module.VendorSpecific.RxPdos, isOutput, safetyOutputIndices, false);
            }

            // determine safety output PDOEntry mapping
            var pdoTx = BaseProfile.Module.TxPdos.FirstOrDefault();

            // Same selection as for the RxPdos: an FSoE slave TxPdo if one exists, otherwise the
            // first TxPdo.
            if (BaseProfile.Module.TxPdos.Any(pdo => Base.Pdo.SafetyPdoTypeEnum.FSoESlave == pdo.SafetyPdoType))
            {
                pdoTx = BaseProfile.Module.TxPdos.FirstOrDefault(pdo => Base.Pdo.SafetyPdoTypeEnum.FSoESlave == pdo.SafetyPdoType);
            }

            // Selects indices inside any sub-profile's input area. TxPdo entries are filtered with
            // it, mirroring the pairing of RxPdos with outputs above.
            Predicate<uint> isInput = (index) => mSubProfiles.IsInput(index);

            IEnumerable<uint> safetyInputIndices = GetPdoEntryIndices(pdoTx, isInput, true);

            if (BaseProfile.Module.VendorSpecific != null)
            {
                // Vendor-specific TxPdos are merged the same way as the RxPdos, again without
                // excluding their first entries.
                safetyInputIndices = GetPdoEntryIndices(BaseProfile.Module.VendorSpecific.TxPdos, isInput, safetyInputIndices, false);
            }

            // determine number of input/output channels

            IEnumerable<uint> safetyIOIndices = safetyOutputIndices.Concat(safetyInputIndices).OrderBy(i => i).Distinct();

            // Maps each selected index to its owning channel, drops the -1 returned for unclaimed
            // indices, and counts distinct channels. Example, assuming the helper places indices
            // by area slice: 0x6000, 0x6003 and 0x6010 with generic channels 0 and 1 give channels
            // 0, 0 and 1, so the count is 2. This line runs the whole deferred chain built above.
            mNumberOfMdpChannelsWithInputs = (from i in safetyInputIndices select mSubProfiles.GetChannelNo(i)).Distinct().Count(c => c >= 0);
            mNumberOfMdpChannelsWithOutputs = (from i in safetyOutputIndices select mSubProfiles.GetChannelNo(i)).Distinct().Count(c => c >= 0);
            // Uses the union of output and input indices, so a channel with both an input and an
            // output is counted once. This is the value GetChannelCount returns for a null
            // direction.
            mNumberOfMdpChannelsWithIOs = (from i in safetyIOIndices select mSubProfiles.GetChannelNo(i)).Distinct().Count(c => c >= 0);
        }

        /// <summary>
        /// Starts from an empty sequence and folds every PDO of the collection into it. The flag is
        /// passed on unchanged to each PDO.
        /// </summary>
        private IEnumerable<uint> GetPdoEntryIndices(IEnumerable<Base.Pdo> pdos, Predicate<uint> indexSelector, bool isFsoeProtocolPdo)
        {
            IEnumerable<uint> result = new List<uint>();

            result = GetPdoEntryIndices(pdos, indexSelector, result, isFsoeProtocolPdo);

            return result;
        }

        /// <summary>
        /// Accumulates the entries of each PDO in turn on top of mergeWith. When isFsoeProtocolPdo
        /// is true, every step removes that PDO's first entry index from the whole accumulated
        /// result, including indices contributed by earlier PDOs or by mergeWith.
        /// </summary>
        private IEnumerable<uint> GetPdoEntryIndices(IEnumerable<Base.Pdo> pdos, Predicate<uint> indexSelector, IEnumerable<uint> mergeWith, bool isFsoeProtocolPdo)
        {
            IEnumerable<uint> result = mergeWith;

            foreach (var pdo in pdos)
            {
                // Each PDO's result becomes the mergeWith of the next. The final query nests one
                // Concat, Where, OrderBy, Distinct and Except layer per PDO, and it is evaluated
                // only when enumerated.
                result = GetPdoEntryIndices(pdo, indexSelector, result, isFsoeProtocolPdo);
            }

            return result;
        }

        /// <summary>
        /// Single-PDO form starting from an empty sequence. The constructor uses it for the chosen
        /// protocol PDO, with the flag set.
        /// </summary>
        private IEnumerable<uint> GetPdoEntryIndices(Base.Pdo pdo, Predicate<uint> indexSelector, bool isFsoeProtocolPdo)
        {
            IEnumerable<uint> result = new List<uint>();

            result = GetPdoEntryIndices(pdo, indexSelector, result, isFsoeProtocolPdo);

            return result;
        }

        /// <summary>
        /// Core step: concatenates mergeWith with this PDO's entry indices, keeps those the
        /// selector accepts, sorts them ascending, removes duplicates, and finally removes the
        /// excluded index. The result is a deferred LINQ query, not a list, so the selector runs
        /// again each time the sequence is enumerated.
        /// </summary>
        private IEnumerable<uint> GetPdoEntryIndices(Base.Pdo pdo, Predicate<uint> indexSelector, IEnumerable<uint> mergeWith, bool isFsoeProtocolPdo)
        {
            #region Exclusion of the FSoE-CRC entry of the "FSoE Cmd + CRC"-PDO-entry

            // Empty by default, so Except removes nothing for vendor-specific PDOs or for PDOs
            // without entries.
            var pdoEntryExclusionArray = new uint[0];

            // Requires the flag and at least one entry. The count check keeps First from running
            // on an empty entry list, where it would throw.
            if (isFsoeProtocolPdo && pdo.PdoEntries.Count > 0)
            {
                // Only the first declared entry is excluded, and it is identified by index alone,
                // so any other entry with that index disappears too. Example: entries 0x7000,
                // 0x7010 and 0x7000, with the flag set and all accepted by the selector, leave
                // only 0x7010.
                pdoEntryExclusionArray = new uint[] { pdo.PdoEntries.First().Index };
            }

            #endregion

            // Indices from mergeWith pass through the selector again along with the new ones.
            // Distinct after OrderBy keeps the ascending order, and Except also yields each value
            // once.
            return
            (from i in mergeWith.Concat((from pdoEntry in pdo.PdoEntries select pdoEntry.Index)).Where(i => indexSelector(i)).OrderBy(i => i).Distinct()
             select i).Except(pdoEntryExclusionArray);
        }

        /// <summary>
        /// Returns the count cached by the constructor for the requested direction. True selects
        /// channels with safety inputs, false channels with safety outputs, and null channels with
        /// either; all three are 0 when the base profile was null.
        /// </summary>
        public int GetChannelCount(bool? inInputDirection)
        {
            if (inInputDirection.HasValue && inInputDirection.Value)
            {
                return mNumberOfMdpChannelsWithInputs;
            }
            else if (inInputDirection.HasValue && !inInputDirection.Value)
            {
                return mNumberOfMdpChannelsWithOutputs;
            }

            return mNumberOfMdpChannelsWithIOs;
        }

        /// <summary>
        /// True as soon as any sub-profile reports a drive profile. Among the types here only 0x316
        /// and 0x317 do, so a single such channel among generic ones is enough.
        /// </summary>
        public bool IsDriveProfile
        {
            get
            {
                return mSubProfiles.Any(subProfile => subProfile.IsDriveProfile);
            }
        }

        public int ChannelOf(uint index, uint subIndex)
        {
            // subIndex is not consulted: the channel is decided by the index alone, through the
            // first sub-profile that BelongsIndexToSubProfile accepts. The result is -1 when none
            // does.
            return mSubProfiles.GetChannelNo(index);
        }

        public int ChannelOf(PdoEntry entry)
        {
            // Forwards the entry's index and subindex, so the same index-only rule applies.
            return ChannelOf(entry.Index, entry.SubIndex);
        }

        /// <summary>
        /// Asks the sub-profiles in channel order and returns the first address object for which a
        /// sub-profile returns true. Types 0xbe, 0xc3 and 0x122 supply 0x9001:2, and type 0x316
        /// supplies 0xE901:2, whatever the channel number. For channels [Undefined, 0xbe] the
        /// answer is 0x9001:2 and true.
        /// </summary>
        public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
        {
            foreach (var subProfile in mSubProfiles)
            {
                if (subProfile.GetDefaultSafeAddressObject(out index, out subIndex))
                {
                    return true;
                }
            }

            // Fallback when no sub-profile answers true, including an empty list. It overwrites
            // the out values from the last sub-profile call, and false tells the caller this is
            // only a default. The values equal those BaseMdpSubProfile reports.
            index = 0x0000F980;
            subIndex = 0x00000001;

            return false;
        }

        /// <summary>
        /// Always returns true. The increment is 16 unless the ESI gives a channel list or a
        /// channel count, in which case it scales with the number of sub-profiles.
        /// </summary>
        public bool GetDefaultSlotIndexIncrement(out uint increment)
        {
            increment = 16;

            if (BaseProfile.ChannelInfos.Count > 0 || BaseProfile.ChannelCount.HasValue)
            {
                // Uses the number of sub-profiles actually created, not the declared count. A
                // channel list of four entries, one naming another profile number, gives 3 * 16 =
                // 48, and a ChannelCount of 0 creates no sub-profiles and gives 0. Without channel
                // information the increment stays 16, even though up to 256 sub-profiles exist.
                increment = increment * (uint)mSubProfiles.Count();
            }

            return true;
        }

        /// <summary>
        /// True if any sub-profile recognizes the pair as its own SRA parameter CRC. The test is
        /// channel-specific, so only the sub-profile whose channel number appears in the index bits
        /// can answer.
        /// </summary>
        public bool IsSraParameterCrc(uint index, uint subIndex)
        {
            return mSubProfiles.Any(subProfile => subProfile.IsSraParameterCrc(index, subIndex));
        }

        /// <summary>
        /// Device-level check that consults neither channels nor sub-profiles: subindex 1 of either
        /// 0x10E0 or 0xFE30. IsProjectCrc uses the same two indices with subindex 2, so the two
        /// never overlap.
        /// </summary>
        public bool IsStoreCode(uint index, uint subIndex)
        {
            return (index == 0x000010E0 || index == 0x0000FE30) && subIndex == 0x00000001;
        }

        public bool IsProjectCrc(uint index, uint subIndex)
        {
            return (index == 0x000010E0 || index == 0x0000FE30) && subIndex == 0x00000002;
        }

        /// <summary>
        /// Matches only 0xF112 subindex 0, again without consulting sub-profiles.
        /// </summary>
        public bool IsSafeTimer(uint index, uint subIndex)
        {
            return index == 0x0000F112 && subIndex == 0x00000000;
        }

        /// <summary>
        /// True if any sub-profile classifies the pair as a module fault. BaseMdpSubProfile derives
        /// this from its own flag lookup, while type 0x316 always answers false.
        /// </summary>
        public bool IsChannelsModuleFault(uint index, uint subIndex)
        {
            return mSubProfiles.Any(subProfile => subProfile.IsChannelsModuleFault(index, subIndex));
        }

        /// <summary>
        /// Same Any pattern for error acknowledgement, with the same split between generic types
        /// and type 0x316.
        /// </summary>
        public bool IsChannelsErrorAck(uint index, uint subIndex)
        {
            return mSubProfiles.Any(subProfile => subProfile.IsChannelsErrorAck(index, subIndex));
        }

        /// <summary>
        /// Gets list of possible object mappings.
        /// </summary>
        /// <param name="entry">PDO entry to Get list of possible object mappings for.</param>
        /// <param name="objects">All objects in device. Should be taken from XML file.</param>
        /// <returns>List of possible object mappings.</returns>
        public List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects)
        {
            // Delegates to ProfileHelper, passing this profile as the first argument along with
            // three fixed boolean switches whose handling lives in the helper.
            return ProfileHelper.GetPossibleMappings(this, entry, objects, true, true, false);
        }

        /// <summary>
        /// Resolves a meaning in a fixed order. Index 0 always gives None; then come the
        /// device-wide safe timer, store code and project CRC objects; only then is the single
        /// sub-profile owning the index asked. Unlike the Any-based checks, only that owner is
        /// consulted, so flags from another channel's tables cannot apply.
        /// </summary>
        public EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            if (0 == index)
            {
                return EsiProfileDefinedMeaningFlag.None;
            }

            EsiProfileDefinedMeaningFlag esiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.None;

            if (IsSafeTimer(index, subIndex))
            {
                esiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Output_SafeTimer;
            }
            else if (IsStoreCode(index, subIndex))
            {
                esiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
            }
            else if (IsProjectCrc(index, subIndex))
            {
                esiProfileDefinedMeaningFlag = EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
            }
            else
            {
                // GetSubProfile(uint) picks the first sub-profile that
                // SubProfileAreaCheckerHelper.BelongsIndexToSubProfile accepts. A null result
                // leaves the flag at None.
                var subProfile = mSubProfiles.GetSubProfile(index);

                if (subProfile != null)
                {
                    // The sub-profile applies its SRA CRC test first and then its static tables.
                    // If the owner is channel 1 of type 0xbf, then 0x6011:3 yields
                    // MDP191_Input_Channel03.
                    esiProfileDefinedMeaningFlag = subProfile.GetEsiProfileDefinedMeaningFlag(index, subIndex);
                }
            }

            return esiProfileDefinedMeaningFlag;
        }

        /// <summary>
        /// Profile number that the constructor accepts, alongside 0, when creating sub-profiles.
        /// Each sub-profile also reports it through ProfileNo.
        /// </summary>
        public const int PROFILE_NO = 5001;

        /// <summary>
        /// Filled only in the constructor. Entry order equals channel number, because each
        /// sub-profile takes the list length at creation time as its ChannelNo.
        /// </summary>
        private MdpSubProfileList mSubProfiles;

        /// <summary>
        /// Cached results of the constructor's PDO scan, returned by GetChannelCount for true,
        /// false and null respectively.
        /// </summary>
        private int mNumberOfMdpChannelsWithInputs;
        private int mNumberOfMdpChannelsWithOutputs;
        private int mNumberOfMdpChannelsWithIOs;

        /// <summary>
        /// Default loop bound in the constructor and the result of GetMaxChannelNo for an empty
        /// list. It matches BaseMdpSubProfile's own channel limit.
        /// </summary>
        private const int MaxChannelCount = 256;

        #region Subclasses

        /// <summary>
        /// Ordered collection of sub-profiles in which position is the channel number. It also
        /// answers area questions for the whole device by asking whether any member claims an
        /// index.
        /// </summary>
        internal class MdpSubProfileList : IEnumerable<IMdpSubProfile>, ISubProfileAreaChecker
        {
            #region Class instance methods

            /// <summary>
            /// Starts empty; the constructor adds one entry per accepted channel.
            /// </summary>
            public MdpSubProfileList()
            {
                mList = new List<IMdpSubProfile>();
            }

            /// <summary>
            /// Creates the sub-profile class for the given number and appends it. The live list is
            /// handed to the new object before the append, so its ChannelNo becomes the current
            /// count: the first entry is channel 0, the next channel 1, whatever their types.
            /// </summary>
            public void Add(int subProfileNo)
            {
                IMdpSubProfile subProfile = null;

                // Unknown numbers do not fail. The default branch creates an
                // UndefinedMdpSubProfile exactly like an explicit 0, so any unrecognized AddInfo
                // yields the generic layout with no meaning tables.
                switch (subProfileNo)
                {
                    case MdpSubProfile0x000000be.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x000000be(mList);
                        break;
                    case MdpSubProfile0x000000bf.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x000000bf(mList);
                        break;
                    case MdpSubProfile0x000000c3.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x000000c3(mList);
                        break;
                    case MdpSubProfile0x00000122.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x00000122(mList);
                        break;
                    case MdpSubProfile0x00000123.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x00000123(mList);
                        break;
                    case MdpSubProfile0x000002b3.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x000002b3(mList);
                        break;
                    case MdpSubProfile0x00000316.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x00000316(mList);
                        break;
                    case MdpSubProfile0x00000317.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x00000317(mList);
                        break;
                    case MdpSubProfile0x00000318.SUB_PROFILE_NO:
                        subProfile = new MdpSubProfile0x00000318(mList);
                        break;
                    case UndefinedMdpSubProfile.SUB_PROFILE_NO:
                        subProfile = new UndefinedMdpSubProfile(mList);
                        break;
                    default:
                        subProfile = new UndefinedMdpSubProfile(mList);
                        break;
                }

                // Appended after construction, so the new object counted only its predecessors. If
                // its constructor throws because the channel limit is reached, nothing is
                // appended.
                mList.Add(subProfile);
            }

            /// <summary>
            /// Index lookup: returns the first sub-profile in channel order that
            /// SubProfileAreaCheckerHelper.BelongsIndexToSubProfile accepts, or null. C# overload
            /// resolution picks this form for uint arguments and the channel form for int
            /// arguments, so an int variable holding an index would be looked up as a channel.
            /// </summary>
            public IMdpSubProfile GetSubProfile(uint index)
            {
                return mList.FirstOrDefault(p => SubProfileAreaCheckerHelper.BelongsIndexToSubProfile(p, index));
            }

            /// <summary>
            /// Channel lookup by ChannelNo. Channel numbers are unique list positions, so at most
            /// one entry matches, and null is returned for a number beyond the list.
            /// </summary>
            public IMdpSubProfile GetSubProfile(int channelNo)
            {
                return mList.FirstOrDefault(p => p.ChannelNo == channelNo);
            }

            /// <summary>
            /// Returns channel number index is assigned to.
            /// </summary>
            /// <param name="index">arbitrary 32-bit unsigned integer number</param>
            /// <returns>-1 if there is no such channel numberis in list</returns>
            public int GetChannelNo(uint index)
            {
                // -1 is the no-owner value that the constructor's channel counts filter out with c
                // >= 0.
                int result = -1;

                var subProfile = GetSubProfile(index);

                if (subProfile != null)
                {
                    result = subProfile.ChannelNo;
                }

                return result;
            }

            /// <summary>
            /// Returns the tightest channel limit among the members: 16 if any entry is type 0x316,
            /// and 256 if all derive from BaseMdpSubProfile. An empty list yields MaxChannelCount.
            /// </summary>
            public int GetMaxChannelNo()
            {
                int result = MaxChannelCount;

                if (mList.Count > 0)
                {
                    result = mList.Min(p => p.MaxChannelNo);
                }

                return result;
            }

            #endregion
            #region IEnumerable implementation

            /// <summary>
            /// Enumerates the underlying list directly, so callers see sub-profiles in channel
            /// order. As with any List enumerator, changing the list during enumeration throws.
            /// </summary>
            public IEnumerator<IMdpSubProfile> GetEnumerator()
            {
                return mList.GetEnumerator();
            }

            /// <summary>
            /// Non-generic enumerator required by IEnumerable; it returns the same list enumerator.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return mList.GetEnumerator();
            }

            #endregion

            #region ISubProfileAreaChecker implementation

            /// <summary>
            /// Device-wide area checks: an index belongs to an area if any channel claims it. Area
            /// layouts differ by type, so one index can fall in different areas under different
            /// types. For example, 0x6005 is in the input slice of a generic channel 0 and in the
            /// settings block of a type 0x316 channel 0.
            /// </summary>
            public bool IsInput(uint index)
            {
                return mList.Any(subProfile => subProfile.IsInput(index));
            }

            public bool IsOutput(uint index)
            {
                return mList.Any(subProfile => subProfile.IsOutput(index));
            }

            public bool IsSettings(uint index)
            {
                return mList.Any(subProfile => subProfile.IsSettings(index));
            }

            public bool IsInfoData(uint index)
            {
                return mList.Any(subProfile => subProfile.IsInfoData(index));
            }

            public bool IsDiagData(uint index)
            {
                return mList.Any(subProfile => subProfile.IsDiagData(index));
            }

            #endregion

            #region Instance fields

            /// <summary>
            /// Backing store in channel order. It is passed to each new sub-profile constructor so
            /// the sub-profile can count its predecessors.
            /// </summary>
            private List<IMdpSubProfile> mList;

            #endregion
        }

        /// <summary>
        /// Helper class.
        /// </summary>
        internal class UndefinedMdpSubProfile : BaseMdpSubProfile
        {
            #region Class constants

            /// <summary>
            /// Sub-profile number 0, also used for any unrecognized number. It keeps every
            /// BaseMdpSubProfile default: generic areas, only the SRA CRC meaning, no default safe
            /// address, and no drive profile.
            /// </summary>
            public const int SUB_PROFILE_NO = 0x00000000;

            #endregion

            #region Class instance methods

            public UndefinedMdpSubProfile(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(0x00000000, precedingSubProfiles)
            {
            }

            #endregion
        }

        /// <summary>
        /// Generic sub-profile 0xbe that overrides only the default safe address object. Its area
        /// layout and SRA CRC check come from BaseMdpSubProfile.
        /// </summary>
        internal class MdpSubProfile0x000000be : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x000000be;

            #endregion

            #region Class instance methods

            /// <summary>
            /// Forwards its number and the live list to the base constructor, which sets ChannelNo
            /// and the channel's index slices.
            /// </summary>
            public MdpSubProfile0x000000be(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x000000be.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

               #region IMdpSubProfile overrides

            /// <summary>
            /// Reports 0x9001:2 and true for every channel, so
            /// MdpProfile.GetDefaultSafeAddressObject stops at the first such sub-profile.
            /// </summary>
            public override bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = 0x00009001;
                subIndex = 0x00000002;
                return true;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Generic-layout sub-profile 0xbf with meaning tables for a module fault, 32 numbered
        /// input bits, an error-acknowledge output, and three parameters for each of the 32
        /// numbered entries.
        /// </summary>
        internal class MdpSubProfile0x000000bf : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x000000bf;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x000000bf(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x000000bf.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

            #region IEsiProfileDefinedMeaningFlags overrides

            /// <summary>
            /// Table indices are channel-0 base values that Matches shifts by the channel bits. At
            /// channel 2, 0x7022:1 lies in the output slice 0x7020 to 0x702F, masks to 0x7002, and
            /// yields MDP191_Output_ErrAck.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                // The inherited check runs first, and its non-None result is returned unchanged
                // without consulting the tables.
                EsiProfileDefinedMeaningFlag result = base.GetEsiProfileDefinedMeaningFlag(index, subIndex);

                if (EsiProfileDefinedMeaningFlag.None == result)
                {
                    result = GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
                }

                return result;
            }

            /// <summary>
            /// Input-area meanings: module fault at base 0x6002:1, and one flag per subindex 1 to
            /// 32 at base 0x6001. The lookup scans linearly and returns the first entry whose
            /// subindex and masked index match, so an earlier entry would shadow a later duplicate
            /// pair.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006002, 0x00000001, EsiProfileDefinedMeaningFlag.MDP191_Input_ModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000001, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel01),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000002, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel02),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000003, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel03),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000004, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel04),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000005, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel05),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000006, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel06),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000007, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel07),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000008, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel08),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000009, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel09),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000a, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel10),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000b, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel11),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000c, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel12),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel13),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000e, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel14),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000000f, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel15),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000010, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel16),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000011, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel17),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000012, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel18),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000013, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel19),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000014, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel20),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000015, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel21),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000016, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel22),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000017, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel23),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000018, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel24),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000019, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel25),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001a, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel26),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001b, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel27),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001c, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel28),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001d, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel29),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001e, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel30),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x0000001f, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel31),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000020, EsiProfileDefinedMeaningFlag.MDP191_Input_Channel32),
            };

            /// <summary>
            /// A single output meaning, acknowledge at base 0x7002:1. Every other output pair gives
            /// None.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007002, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP191_Output_ErrAck),
            };

            /// <summary>
            /// Parameter meanings at base 0x8001, with three consecutive subindices per numbered
            /// entry, so entry n uses 3n-2, 3n-1 and 3n. For example, subindex 0x1f (31) is the
            /// first of entry 11, its input filter time.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000002,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000003,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel01TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000004,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000005,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000006,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel02TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000007,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000008,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000009,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel03TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel04TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel05TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000010,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000011,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000012,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel06TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000013,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000014,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000015,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel07TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000016,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000017,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000018,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel08TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000019,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel09TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel10TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000001f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000020,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000021,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel11TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000022,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000023,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000024,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel12TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000025,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000026,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000027,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel13TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000028,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000029,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel14TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel15TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000002f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000030,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel16TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000031,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000032,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000033,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel17TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000034,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000035,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000036,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel18TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000037,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000038,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000039,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel19TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel20TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000003f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel21TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000040,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000041,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000042,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel22TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000043,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000044,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000045,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel23TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000046,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000047,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000048,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel24TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000049,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel25TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel26TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000004f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000050,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000051,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel27TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000052,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000053,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000054,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel28TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000055,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000056,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000057,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel29TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000058,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000059,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005a,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel30TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005b,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005c,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005d,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel31TestPulseDiagMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005e,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32InputFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000005f,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32DiagTestPulseFilterTime),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000060,  EsiProfileDefinedMeaningFlag.MDP191_Parameter_Channel32TestPulseDiagMode),
            };

            /// <summary>
            /// Empty tables make lookups in the info and diag areas return None while still fitting
            /// the shared lookup signature.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            #endregion

            #endregion
        }

        /// <summary>
        /// Sub-profile 0xc3 behaves like 0xbe: the generic layout plus a fixed default safe
        /// address.
        /// </summary>
        internal class MdpSubProfile0x000000c3 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x000000c3;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x000000c3(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x000000c3.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

            #region IMdpSubProfile overrides

            /// <summary>
            /// Same fixed 0x9001:2 as type 0xbe, independent of channel.
            /// </summary>
            public override bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = 0x00009001;
                subIndex = 0x00000002;
                return true;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Sub-profile 0x122, again generic layout with only the default safe address overridden.
        /// </summary>
        internal class MdpSubProfile0x00000122 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x00000122;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x00000122(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x00000122.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

            #region IMdpSubProfile overrides

            /// <summary>
            /// Identical answer to types 0xbe and 0xc3, so the first of any of them in channel
            /// order decides the profile's result.
            /// </summary>
            public override bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = 0x00009001;
                subIndex = 0x00000002;
                return true;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Generic-layout sub-profile 0x123 with tables for module fault, axis enabled, error
        /// acknowledge, a no-STO output, safe and standard output bits for 32 entries, and six
        /// parameters at base 0x8000.
        /// </summary>
        internal class MdpSubProfile0x00000123 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x00000123;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x00000123(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x00000123.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

            #region IEsiProfileDefinedMeaningFlags overrides

            /// <summary>
            /// Same two-step lookup as type 0xbf: the inherited SRA CRC test first, then this
            /// type's tables.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                EsiProfileDefinedMeaningFlag result = base.GetEsiProfileDefinedMeaningFlag(index, subIndex);

                if (EsiProfileDefinedMeaningFlag.None == result)
                {
                    result = GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
                }

                return result;
            }

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006002, 0x00000001, EsiProfileDefinedMeaningFlag.MDP291_Input_ModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006008, 0x00000001, EsiProfileDefinedMeaningFlag.MDP291_Input_AxisEnabled),
            };

            /// <summary>
            /// Output meanings: base 0x7001 holds the safe output bits and base 0x7003 the standard
            /// output bits, with subindex n naming entry n. 0x7002:1 and 0x7008:1 carry the single
            /// acknowledge and no-STO flags.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007002, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP291_Output_ErrAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007008, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP291_Output_NoSto),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel01Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000002,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel02Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000003,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel03Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000004,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel04Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000005,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel05Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000006,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel06Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000007,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel07Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000008,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel08Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000009,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel09Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000a,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel10Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000b,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel11Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000c,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel12Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000d,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel13Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000e,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel14Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000000f,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel15Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000010,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel16Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000011,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel17Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000012,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel18Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000013,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel19Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000014,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel20Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000015,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel21Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000016,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel22Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000017,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel23Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000018,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel24Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000019,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel25Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001a,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel26Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001b,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel27Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001c,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel28Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001d,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel29Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001e,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel30Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x0000001f,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel31Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007001, 0x00000020,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel32Safe),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel01Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000002,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel02Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000003,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel03Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000004,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel04Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000005,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel05Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000006,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel06Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000007,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel07Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000008,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel08Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000009,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel09Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000a,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel10Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000b,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel11Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000c,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel12Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000d,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel13Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000e,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel14Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000000f,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel15Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000010,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel16Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000011,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel17Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000012,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel18Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000013,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel19Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000014,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel20Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000015,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel21Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000016,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel22Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000017,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel23Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000018,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel24Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000019,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel25Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001a,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel26Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001b,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel27Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001c,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel28Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001d,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel29Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001e,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel30Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x0000001f,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel31Standard),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007003, 0x00000020,  EsiProfileDefinedMeaningFlag.MDP291_Output_Channel32Standard),
            };

            /// <summary>
            /// All six parameters share base index 0x8000 and differ only by subindex, 1 to 6.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000001,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseModulo),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000002,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseMultiplier),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000003,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_StandardOutputsActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000004,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000005,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_DiagTestPulseForInputsActive),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000006,  EsiProfileDefinedMeaningFlag.MDP291_Parameter_InductiveLoadConnected),
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            #endregion

            #endregion
        }

        /// <summary>
        /// Generic-layout sub-profile 0x2b3 whose tables name a command, a connection id and 64 CRC
        /// values, in both the input base 0x6000 and the output base 0x7000. It has no parameter,
        /// info or diag meanings.
        /// </summary>
        internal class MdpSubProfile0x000002b3 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x000002b3;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x000002b3(IEnumerable<IMdpSubProfile> precedingSubProfiles)
                : base(MdpSubProfile0x000002b3.SUB_PROFILE_NO, precedingSubProfiles)
            {
            }

            #region IEsiProfileDefinedMeaningFlags overrides

            /// <summary>
            /// Same two-step lookup; inputs and outputs resolve through this channel's generic
            /// 0x6000 and 0x7000 slices.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                EsiProfileDefinedMeaningFlag result = base.GetEsiProfileDefinedMeaningFlag(index, subIndex);

                if (EsiProfileDefinedMeaningFlag.None == result)
                {
                    result = GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
                }

                return result;
            }

            /// <summary>
            /// Subindex s from 3 to 0x42 maps to CRC number s - 2. For example, 0x0a maps to
            /// Crc008.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP691_Input_Cmd),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP691_Input_ConnectionId),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc001),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000004, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc002),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000005, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc003),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000006, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc004),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000007, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc005),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000008, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc006),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000009, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc007),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000a, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc008),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000b, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc009),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000c, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc010),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc011),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000e, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc012),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000000f, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc013),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000010, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc014),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000011, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc015),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000012, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc016),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000013, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc017),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000014, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc018),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000015, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc019),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000016, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc020),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000017, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc021),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000018, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc022),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000019, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc023),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001a, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc024),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001b, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc025),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001c, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc026),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001d, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc027),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001e, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc028),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000001f, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc029),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000020, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc030),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000021, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc031),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000022, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc032),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000023, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc033),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000024, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc034),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000025, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc035),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000026, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc036),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000027, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc037),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000028, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc038),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000029, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc039),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002a, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc040),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002b, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc041),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002c, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc042),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002d, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc043),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002e, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc044),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000002f, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc045),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000030, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc046),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000031, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc047),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000032, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc048),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000033, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc049),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000034, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc050),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000035, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc051),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000036, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc052),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000037, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc053),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000038, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc054),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000039, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc055),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003a, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc056),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003b, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc057),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003c, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc058),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003d, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc059),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003e, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc060),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x0000003f, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc061),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000040, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc062),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000041, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc063),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000042, EsiProfileDefinedMeaningFlag.MDP691_Input_Crc064),
            };

            /// <summary>
            /// Mirror of the input table at base 0x7000, with the identical subindex layout.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP691_Output_Cmd),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP691_Output_ConnectionId),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc001),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000004, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc002),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000005, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc003),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000006, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc004),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000007, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc005),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000008, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc006),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000009, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc007),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000a, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc008),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000b, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc009),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000c, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc010),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc011),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000e, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc012),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000000f, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc013),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000010, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc014),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000011, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc015),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000012, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc016),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000013, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc017),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000014, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc018),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000015, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc019),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000016, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc020),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000017, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc021),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000018, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc022),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000019, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc023),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001a, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc024),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001b, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc025),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001c, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc026),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001d, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc027),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001e, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc028),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000001f, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc029),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000020, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc030),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000021, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc031),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000022, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc032),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000023, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc033),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000024, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc034),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000025, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc035),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000026, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc036),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000027, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc037),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000028, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc038),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000029, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc039),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002a, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc040),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002b, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc041),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002c, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc042),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002d, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc043),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002e, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc044),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000002f, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc045),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000030, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc046),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000031, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc047),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000032, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc048),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000033, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc049),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000034, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc050),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000035, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc051),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000036, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc052),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000037, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc053),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000038, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc054),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000039, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc055),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003a, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc056),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003b, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc057),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003c, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc058),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003d, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc059),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003e, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc060),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x0000003f, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc061),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000040, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc062),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000041, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc063),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000042, EsiProfileDefinedMeaningFlag.MDP691_Output_Crc064),
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            #endregion

            #endregion
        }

        /// <summary>
        /// Represents MCP drive profile MDP 790 interpretation rules.
        /// </summary>
        internal class MdpSubProfile0x00000316 : IMdpSubProfile
        {
            #region Class constants

            /// <summary>
            /// Implements IMdpSubProfile directly, so nothing of BaseMdpSubProfile is inherited.
            /// Its areas start at 0xE600 with 16 indices per channel, its settings also cover a
            /// 2048-index block per channel from 0x6000, and it has no meaning tables.
            /// </summary>
            public const int SUB_PROFILE_NO = 0x00000316;

            /// <summary>
            /// Serves both as the channel limit checked by the ChannelNo setter and as the width of
            /// each channel's slice in the 0xE600 to 0xEA00 areas. MdpProfile shrinks its loop to
            /// this value when channels come from a single attribute.
            /// </summary>
            private const int MAX_CHANNEL_NO = 16;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x00000316(IEnumerable<IMdpSubProfile> precedingSubProfiles)
            {
                SubProfileNo = MdpSubProfile0x00000316.SUB_PROFILE_NO;
                // The channel number is the count of sub-profiles already in the list, of any
                // type. If 16 or more precede this one, the setter throws ArgumentException.
                ChannelNo = precedingSubProfiles.Count();
            }
            /// <summary>
            /// Tests whether index lies in the channel's slice above areaIndexOffset. With
            /// checkSafetyDriveProfile true the slice is 2048 wide, so channel 1 at 0x6000 covers
            /// 0x6800 to 0x6FFF; otherwise it is 16 wide, so channel 1 at 0xE600 covers 0xE610 to
            /// 0xE61F. The arithmetic runs in long, so the sum cannot wrap.
            /// </summary>
            private bool InRange(uint areaIndexOffset, uint index, bool checkSafetyDriveProfile)
            {
                bool result;

                if (checkSafetyDriveProfile)
                {
                    result = (((long)areaIndexOffset + (long)mChannelOffsetLowerBoundaryCiA402Specific) <= (long)index) &&
                             ((long)index <= ((long)areaIndexOffset + mChannelOffsetUpperBoundaryCiA402Specific));
                }
                else
                {
                    result = (((long)areaIndexOffset + (long)mChannelOffsetLowerBoundaryFSoECiA402Specific) <= (long)index) &&
                             ((long)index <= ((long)areaIndexOffset + mChannelOffsetUpperBoundaryFSoECiA402Specific));
                }

                return result;
            }

            #region IMdpSubProfile overrides

            /// <summary>
            /// Always the outer PROFILE_NO, 5001, for every channel.
            /// </summary>
            public int ProfileNo
            {
                get { return PROFILE_NO; }
            }

            /// <summary>
            /// Set once in the constructor to 0x316.
            /// </summary>
            public int SubProfileNo
            {
                get;
                private set;
            }

            /// <summary>
            /// Set only once, from the constructor. The setter validates against MaxChannelNo and
            /// precomputes both pairs of slice bounds, so InRange only adds and compares.
            /// </summary>
            public int ChannelNo
            {
                get
                {
                    return mChannelNo;
                }
                private set
                {
                    // Every list entry counts toward the limit regardless of type, so this type
                    // appended after 16 generic channels also throws.
                    if (value >= MaxChannelNo)
                    {
                        throw new ArgumentException(string.Format("Exceeded maximal number of MDP channel ({0}) of sub-profile {1} (0x{1:X8}).", MaxChannelNo, SubProfileNo));
                    }

                    mChannelNo = value;
                    // In the wide block, channel n covers offsets 2048n to 2048n + 2047. At
                    // channel 15 that is 0x7800 to 0x7FFF above the area start.
                    mChannelOffsetLowerBoundaryCiA402Specific = 2048 * mChannelNo;
                    mChannelOffsetUpperBoundaryCiA402Specific = (2048 * (mChannelNo + 1)) - 1;

                    // In the narrow slice, channel n covers offsets 16n to 16n + 15. For example,
                    // channel 3 covers 0x30 to 0x3F above each area start.
                    mChannelOffsetLowerBoundaryFSoECiA402Specific = MAX_CHANNEL_NO * mChannelNo;
                    mChannelOffsetUpperBoundaryFSoECiA402Specific = (MAX_CHANNEL_NO * (mChannelNo + 1)) - 1;
                }
            }

            /// <summary>
            /// Read by MdpSubProfileList.GetMaxChannelNo, which lets MdpProfile cap its channel
            /// loop at 16 for this type.
            /// </summary>
            public int MaxChannelNo
            {
                get { return MAX_CHANNEL_NO; }
            }

            /// <summary>
            /// Always true, so a single channel of this type makes MdpProfile.IsDriveProfile true.
            /// </summary>
            public bool IsDriveProfile
            {
                get { return true; }
            }

            /// <summary>
            /// Fixed 0xE901:2 for every channel. Returning true makes it win in
            /// MdpProfile.GetDefaultSafeAddressObject unless an earlier channel also answers true.
            /// </summary>
            public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = 0x0000E901;
                subIndex = 0x00000002;
                return true;
            }

            /// <summary>
            /// Accepts subindex 9 of an index that equals 0xE901 after masking with 0xFF0F and
            /// whose bits 4 to 7 equal ChannelNo. Channel 5 therefore matches only 0xE951:9. Four
            /// channel bits cover the 16 channels this type allows.
            /// </summary>
            public bool IsSraParameterCrc(uint index, uint subIndex)
            {
                return
                (
                    (0x0000E901 == (index & 0x0000FF0F)) &&
                    (0x00000009 == subIndex) &&
                    (long)((index & 0x000000F0) >> 4) == ChannelNo
                );
            }

            /// <summary>
            /// Never reports a module fault or an error acknowledge. Both methods are virtual, so
            /// only an override could change that.
            /// </summary>
            public virtual bool IsChannelsModuleFault(uint index, uint subIndex)
            {
                return false;
            }

            public virtual bool IsChannelsErrorAck(uint index, uint subIndex)
            {
                return false;
            }

            /// <summary>
            /// Both leading checks call IsChannelsErrorAck, which returns false in this class. So
            /// in practice only the SRA parameter CRC test can produce a flag, and every other pair
            /// yields None.
            /// </summary>
            public virtual EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                if (IsChannelsErrorAck(index, subIndex))
                {
                    return EsiProfileDefinedMeaningFlag.Input_ModuleFault;
                }

                if (IsChannelsErrorAck(index, subIndex))
                {
                    return EsiProfileDefinedMeaningFlag.Output_ErrorAck;
                }

                if (IsSraParameterCrc(index, subIndex))
                {
                    return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
                }

                return EsiProfileDefinedMeaningFlag.None;
            }

            #endregion

            #region ISubProfileAreaChecker implementation

            /// <summary>
            /// The input area is the channel's 16-index slice above 0xE600. Output, info data and
            /// diag data use 0xE700, 0xE900 and 0xEA00 the same way.
            /// </summary>
            public bool IsInput(uint index)
            {
                return InRange(0x0000E600, index, false);
            }

            public bool IsOutput(uint index)
            {
                return InRange(0x0000E700, index, false);
            }

            /// <summary>
            /// Settings cover two areas: the narrow slice above 0xE800 and the 2048-index block
            /// above 0x6000. For channel 0 that is 0xE800 to 0xE80F plus 0x6000 to 0x67FF.
            /// </summary>
            public bool IsSettings(uint index)
            {
                return
                (
                    InRange(0x0000E800, index, false) ||
                    InRange(0x00006000, index, true)
                );
            }

            public bool IsInfoData(uint index)
            {
                return InRange(0x0000E900, index, false);
            }

            public bool IsDiagData(uint index)
            {
                return InRange(0x0000EA00, index, false);
            }

            #endregion

            #region Instance fields

            /// <summary>
            /// Set together in the ChannelNo setter and read by InRange. The two pairs hold the
            /// wide and the narrow slice bounds.
            /// </summary>
            private int mChannelNo;
            private int mChannelOffsetLowerBoundaryCiA402Specific;
            private int mChannelOffsetUpperBoundaryCiA402Specific;

            private int mChannelOffsetLowerBoundaryFSoECiA402Specific;
            private int mChannelOffsetUpperBoundaryFSoECiA402Specific;

            #endregion

            #endregion
        }

        /// <summary>
        /// Generic-layout sub-profile 0x317 that reports itself as a drive profile and adds
        /// encoder, current, run and acknowledge meanings. Unlike 0x316, it keeps
        /// BaseMdpSubProfile's 0x6000 to 0xA000 areas.
        /// </summary>
        internal class MdpSubProfile0x00000317 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x00000317;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x00000317(IEnumerable<IMdpSubProfile> preceedingSubProfiles)
                : base(MdpSubProfile0x00000317.SUB_PROFILE_NO, preceedingSubProfiles)
            {
            }

            #region IMdpSubProfile overrides

            /// <summary>
            /// Overrides the base default of false, so a single 0x317 channel marks the whole
            /// MdpProfile as a drive profile.
            /// </summary>
            public override bool IsDriveProfile
            {
                get { return true; }
            }

            #region IIEsiProfileDefinedMeaningFlags overrides

            /// <summary>
            /// Checks the SRA parameter CRC first, then the tables. Acknowledge meanings appear
            /// both as input 0x6004:2 and output 0x7000:1, so which of them IsChannelsErrorAck
            /// accepts depends on how IsErrAck classifies each flag.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                EsiProfileDefinedMeaningFlag result = base.GetEsiProfileDefinedMeaningFlag(index, subIndex);

                if (EsiProfileDefinedMeaningFlag.None == result)
                {
                    result = GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
                }

                return result;
            }

            #endregion

            #endregion

            #endregion

            #region Class instance members

            /// <summary>
            /// Subindices within base 0x6000 jump from 4 to 0x11, so 5 to 0x10 have no meaning and
            /// return None.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltageUnderrange),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltageOverrange),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP791_Input_ModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000004, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000011, EsiProfileDefinedMeaningFlag.MDP791_Input_EncoderVoltage),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006003, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Input_ElectricAngle),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006003, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Input_CurrentIq),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006003, 0x00000003, EsiProfileDefinedMeaningFlag.MDP791_Input_CurrentId),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Input_Run),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Input_ErrAck),
            };

            /// <summary>
            /// Bases 0x7006 and 0x7007 carry 16 numbered flags each, with subindex n naming number
            /// n.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Output_ErrAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007004, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Output_GroupError),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007004, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Output_AxisStoError),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd01),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd02),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000003, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd03),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000004, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd04),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000005, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd05),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000006, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd06),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000007, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd07),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000008, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd08),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000009, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd09),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000a, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd10),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000b, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd11),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000c, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd12),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd13),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000e, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd14),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x0000000f, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd15),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007006, 0x00000010, EsiProfileDefinedMeaningFlag.MDP791_Output_DriveCmd16),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage01),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage02),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000003, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage03),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000004, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage04),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000005, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage05),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000006, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage06),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000007, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage07),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000008, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage08),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000009, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage09),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000a, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage10),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000b, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage11),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000c, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage12),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage13),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000e, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage14),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x0000000f, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage15),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007007, 0x00000010, EsiProfileDefinedMeaningFlag.MDP791_Output_TriggerDiagMessage16),
            };

            /// <summary>
            /// Three flags at base 0x8000, subindices 1 to 3. All other pairs in the settings area
            /// give None.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP791_Parameter_BrakeControlEnabled),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP791_Parameter_PrimaryFeedbackEnabled),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP791_Parameter_SecondaryFeedbackEnabled),
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            #endregion
        }

        /// <summary>
        /// Generic-layout sub-profile 0x318 with primary and secondary encoder meanings, the
        /// secondary set placed at its own base indices in each area.
        /// </summary>
        internal class MdpSubProfile0x00000318 : BaseMdpSubProfile
        {
            #region Class constants

            public const int SUB_PROFILE_NO = 0x00000318;

            #endregion

            #region Class instance methods

            public MdpSubProfile0x00000318(IEnumerable<IMdpSubProfile> preceedingSubProfiles)
                : base(MdpSubProfile0x00000318.SUB_PROFILE_NO, preceedingSubProfiles)
            {
            }

            #region IEsiProfileDefinedMeaningFlags overrides

            /// <summary>
            /// Same two-step lookup as the other table-driven types.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                EsiProfileDefinedMeaningFlag result = base.GetEsiProfileDefinedMeaningFlag(index, subIndex);

                if (EsiProfileDefinedMeaningFlag.None == result)
                {
                    result = GetEsiProfileDefinedMeaningFlag(index, subIndex, INPUT_FLAGS, OUTPUT_FLAGS, PARAMETER_FLAGS, INFODATA_FLAGS, DIAGDATA_FLAGS);
                }

                return result;
            }

            #endregion

            #endregion

            #region Class instance members

            /// <summary>
            /// Primary status at bases 0x6000 to 0x6002 and secondary status at 0x6004 to 0x6006
            /// use identical subindex layouts, so only the base index tells them apart.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryEncoderReady),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000004, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySDIp),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000005, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySDIn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000006, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryReferencingRequired),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000007, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryReferencedPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeReferencedMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000012, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryStandardMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000013, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006000, 0x00000014, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimarySafeReferencedSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryAccelerationMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006001, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryAccelerationAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006002, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryVelocityMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006002, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryVelocityAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryModuleFault),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryEncoderReady),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000003, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000004, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySDIp),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000005, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySDIn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000006, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryReferencingRequired),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000007, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryReferencedPositionValid),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeReferencedMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000012, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryStandardMultiturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000013, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006004, 0x00000014, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondarySafeReferencedSingleturnPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006005, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryAccelerationMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006005, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryAccelerationAverageValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006006, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryVelocityMaxValue),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00006006, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryVelocityAverageValue),
            };

            /// <summary>
            /// Primary encoder outputs are at base 0x7000 and secondary ones at 0x7002. Both use
            /// subindex 1 for enable, 2 for acknowledge and 3 for set reference.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimaryEncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimaryErrorAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007000, 0x00000003, EsiProfileDefinedMeaningFlag.MDP792_Output_PrimarySetReference),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007002, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondaryEncoderEnable),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007002, 0x00000002, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondaryErrorAck),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00007002, 0x00000003, EsiProfileDefinedMeaningFlag.MDP792_Output_SecondarySetReference),
            };

            /// <summary>
            /// Parameter subindices are sparse: base 0x8000 defines only 1, 5, 0xd, 0x11, 0x16 and
            /// 0x19. Any other subindex in the settings area gives None.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryAccelerationAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000005, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryVelocityAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumSafePositionDeviation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderShiftDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000016, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderInvertedCountingDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008000, 0x00000019, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryEncoderPositionShift),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryAccelerationAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000005, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryVelocityAverageCalculation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x0000000d, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumSafePositionDeviation),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderShiftDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000016, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderInvertedCountingDirection),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008001, 0x00000019, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryEncoderPositionShift),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferencingOperatingMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferenceSafePositionSingleturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000012, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferenceSafePositionMultiturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000013, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimarySpeedAtReferencePosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000014, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000015, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMaximumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000016, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMinimumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000017, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryMinimumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008002, 0x00000018, EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryDeviationStartupPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000001, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferencingOperatingMode),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000011, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferenceSafePositionSingleturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000012, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferenceSafePositionMultiturn),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000013, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondarySpeedAtReferencePosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000014, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000015, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMaximumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000016, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMinimumSingleturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000017, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryMinimumMultiturnReferencedPosition),
                new IndexSubIndexEsiProfileDefinedMeaning(0x00008003, 0x00000018, EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryDeviationStartupPosition),
            };

            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
            };

            /// <summary>
            /// Unlike the other sub-profiles here, defines diag meanings: subindex 0x1b at bases
            /// 0xA000 and 0xA002, reached through IsDiagData, that is, the channel's slice above
            /// 0xA000.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
            {
                new IndexSubIndexEsiProfileDefinedMeaning(0x0000a000, 0x0000001b, EsiProfileDefinedMeaningFlag.MDP792_DiagData_PrimaryParameterCrc),
                new IndexSubIndexEsiProfileDefinedMeaning(0x0000a002, 0x0000001b, EsiProfileDefinedMeaningFlag.MDP792_DiagData_SecondaryParameterCrc),
            };

            #endregion
        }

        /// <summary>
        /// Represents common Multi Channel Profile sub-profile implementation.
        /// </summary>
        internal class BaseMdpSubProfile : IMdpSubProfile
        {
            #region Class constants

            /// <summary>
            /// Channel limit for all generic sub-profiles. 16 indices per channel times 256
            /// channels fills each 0x1000-wide area exactly; channel 255's input slice is 0x6FF0 to
            /// 0x6FFF.
            /// </summary>
            private const int MAX_CHANNEL_NO = 256;

            #endregion

            #region Class instance methods

            /// <summary>
            /// Protected, so only the sub-profile classes create instances. Each passes its own
            /// number and the live list, so ChannelNo equals the number of entries before it.
            /// </summary>
            protected BaseMdpSubProfile(int subProfileNo, IEnumerable<IMdpSubProfile> precedingSubProfiles)
            {
                SubProfileNo = subProfileNo;
                ChannelNo = precedingSubProfiles.Count();
            }

            /// <summary>
            /// True when index lies in this channel's 16-index slice above areaIndexOffset. The
            /// arithmetic is done in long, so there is no uint overflow near the top of the range.
            /// </summary>
            private bool InRange(uint areaIndexOffset, uint index)
            {
                return (((long)areaIndexOffset + (long)mChannelOffsetLowerBoundary) <= (long)index) &&
                       (((long)areaIndexOffset + (long)mChannelOffsetUpperBoundary) >= (long)index);
            }

            /// <summary>
            /// Shared table lookup for derived types. The area is chosen first, trying input,
            /// output, settings, info and diag in that order, and only that area's table is
            /// searched. An index outside all of this channel's areas returns None without
            /// scanning.
            /// </summary>
            protected EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex, IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> inputFlags, IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> outputFlags, IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> parameterFlags, IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> infoDataFlags, IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> diagDataFlags)
            {
                IEnumerable<IndexSubIndexEsiProfileDefinedMeaning> inOutRange = null;


                // The five areas lie in separate 0x1000-wide blocks and the checks are not
                // virtual, so at most one test succeeds and the order does not change the result.
                if (IsInput(index))
                {
                    inOutRange = inputFlags;
                }
                else if (IsOutput(index))
                {
                    inOutRange = outputFlags;
                }
                else if (IsSettings(index))
                {
                    inOutRange = parameterFlags;
                }
                else if (IsInfoData(index))
                {
                    inOutRange = infoDataFlags;
                }
                else if (IsDiagData(index))
                {
                    inOutRange = diagDataFlags;
                }

                if (null != inOutRange)
                {
                    foreach (var flag in inOutRange)
                    {
                        // Table indices are channel-0 base values; Matches translates them using
                        // this channel's number, and the first matching entry wins.
                        if ((flag.SubIndex == subIndex) && (Matches(index, flag.Index)))
                        {
                            return flag.EsiProfileDefinedMeaning;
                        }
                    }
                }

                // Reached when the index is outside this channel's areas, when the selected table
                // is empty, or when no entry matches both the subindex and the masked index.
                return EsiProfileDefinedMeaningFlag.None;
            }

            #region Helper methods

            /// <summary>
            /// Masks away bits 4 to 11, compares the rest with the base index, and requires those
            /// bits to equal ChannelNo. At channel 0x12, 0x6121 masks to 0x6001 and its bits 4 to
            /// 11 give 0x12, so it matches base 0x6001. The method is virtual, so a type with
            /// another index layout can override it.
            /// </summary>
            protected virtual bool Matches(uint index, uint baseIndex)
            {
                return ((index & 0x0000F00F) == baseIndex) && ((long)((index & 0x00000FF0) >> 4) == ChannelNo);
            }

            #endregion

            #region IMdpSubProfile implementation

            /// <summary>
            /// Every generic sub-profile reports the outer PROFILE_NO, 5001.
            /// </summary>
            public int ProfileNo
            {
                get { return PROFILE_NO; }
            }

            public int SubProfileNo
            {
                get;
                private set;
            }

            /// <summary>
            /// Assigned once, from the constructor. The setter rejects values at or above
            /// MaxChannelNo with ArgumentException and precomputes the slice bounds used by
            /// InRange.
            /// </summary>
            public int ChannelNo
            {
                get
                {
                    return mChannelNo;
                }
                private set
                {
                    if (MaxChannelNo <= value)
                    {
                        throw new ArgumentException(
                            string.Format("Exceeded maximal number of MDP channel ({0}) of sub profile {1} (0x{1:X8}).",
                            MaxChannelNo,
                            SubProfileNo)
                        );
                    }

                    mChannelNo = value;
                    // Channel n covers offsets 16n to 16n + 15 in every area. For example, channel
                    // 2 owns 0x6020 to 0x602F and 0x7020 to 0x702F.
                    mChannelOffsetLowerBoundary = 16 * mChannelNo;
                    mChannelOffsetUpperBoundary = (16 * (mChannelNo + 1)) - 1;
                }
            }

            /// <summary>
            /// Read by MdpSubProfileList.GetMaxChannelNo. 256 equals MdpProfile.MaxChannelCount, so
            /// generic types never lower the constructor's loop bound.
            /// </summary>
            public int MaxChannelNo
            {
                get { return MAX_CHANNEL_NO; }
            }

            /// <summary>
            /// False by default; among the derived types here, only 0x317 overrides it.
            /// </summary>
            public virtual bool IsDriveProfile
            {
                get { return false; }
            }

            /// <summary>
            /// Default that declines to provide an address: false tells MdpProfile to keep looking
            /// and finally use its own fallback, which has the same values.
            /// </summary>
            public virtual bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
            {
                index = 0x0000F980;
                subIndex = 0x00000001;
                return false;
            }

            /// <summary>
            /// Channel-specific: subindex 9 of 0x9001 shifted by the channel, so channel 2 uses
            /// 0x9021:9, inside its info-data slice. It is not virtual, and derived types reach it
            /// through the base flag lookup before their tables.
            /// </summary>
            public bool IsSraParameterCrc(uint index, uint subIndex)
            {
                return ((index & 0x0000F00F) == 0x00009001) &&
                    (0x00000009 == subIndex) && ((long)((index & 0x00000FF0) >> 4) == ChannelNo);
            }

            /// <summary>
            /// Classified through the virtual flag lookup, so derived tables take part. Whether a
            /// flag counts as a module fault is decided by IsModuleFault on the resulting flag.
            /// </summary>
            public virtual bool IsChannelsModuleFault(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsModuleFault();
            }

            /// <summary>
            /// Same pattern for error acknowledge, decided by IsErrAck on the flag.
            /// </summary>
            public virtual bool IsChannelsErrorAck(uint index, uint subIndex)
            {
                return GetEsiProfileDefinedMeaningFlag(index, subIndex).IsErrAck();
            }

            /// <summary>
            /// The base meaning recognizes only the SRA parameter CRC. Derived types call this
            /// first and fall back to their tables when it returns None.
            /// </summary>
            public virtual EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                if (IsSraParameterCrc(index, subIndex))
                {
                    return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
                }

                return EsiProfileDefinedMeaningFlag.None;
            }

            #endregion

            #region ISubProfileAreaChecker implementation

            /// <summary>
            /// Generic layout: inputs from 0x6000, outputs from 0x7000, settings from 0x8000, info
            /// data from 0x9000 and diag data from 0xA000, each restricted to this channel's
            /// 16-index slice.
            /// </summary>
            public bool IsInput(uint index)
            {
                return InRange(0x00006000, index);
            }

            public bool IsOutput(uint index)
            {
                return InRange(0x00007000, index);
            }

            public bool IsSettings(uint index)
            {
                return InRange(0x00008000, index);
            }

            public bool IsInfoData(uint index)
            {
                return InRange(0x00009000, index);
            }

            public bool IsDiagData(uint index)
            {
                return InRange(0x0000A000, index);
            }

            #endregion

            #region Instance fields

            /// <summary>
            /// Written only by the ChannelNo setter and read by InRange, Matches and the SRA CRC
            /// check.
            /// </summary>
            private int mChannelNo;
            private int mChannelOffsetLowerBoundary;
            private int mChannelOffsetUpperBoundary;

            #endregion

            #endregion
        }

        #endregion
    }
}
