/*
 * Wraps another IProfile so that indices belonging to the axis functions of a SafeDrive are mapped
 * to channels and meaning flags by this class, and every other question goes to the wrapped
 * profile. The constructor builds one table-driven sub-profile per axis function and caches it by
 * function. A lookup clears the low four bits of an index to get a 16-index area start, finds the
 * first axis with a function owning that area, and asks that function's sub-profile. Each
 * sub-profile type holds static tables of offset, sub-index and flag for each of its five areas.
 * Index 0, and indices outside every area, fall back to the wrapped profile.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

    /// <summary>
    /// Decorator over IProfile. A channel number is an axis's position in SafeDrive.Axes, and a
    /// meaning flag comes from a sub-profile whenever the index lies in an axis function's area.
    /// The safe address object, the slot index increment and the possible mappings are taken from
    /// the wrapped profile unchanged. The sub-profile cache is filled once by the constructor. If
    /// functions are later added to the SafeDrive, lookups still find them through Axes, but the
    /// cache has no sub-profile for them, so their flag comes out as None.
    /// </summary>
    internal class SafeDriveProfileDecorator : IProfile
    {
        #region Members

        /// <summary>
        /// Holds the sub-profile for each axis function of SafeDrive, keyed by the function object
        /// itself. The constructor fills it and afterwards it is only read. A value is null when
        /// SubProfile.Create has no table subclass for the function type, which is why readers test
        /// the value for null after TryGetValue succeeds.
        /// </summary>
        private Dictionary<SafeDriveAxisFunction, SubProfile> mSubProfileCache;

        #endregion Members

        #region Properties

        /// <summary>
        /// The wrapped profile, which is never null because the constructor rejects null. Every
        /// IProfile member whose answer the SafeDrive tables do not supply is delegated here, and
        /// so is any flag lookup whose index lies outside all axis function areas.
        /// </summary>
        internal IProfile DecoratedProfile { get; private set; }
        /// <summary>
        /// The drive description. Its Axes list gives the channel numbering, where an axis's
        /// position in the list is its channel, and it also holds the axis functions whose area
        /// start values decide which indices this class answers itself.
        /// </summary>
        internal SafeDrive SafeDrive { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Both arguments are required and are checked before anything is stored, so no
        /// half-initialised decorator can be created. The sub-profiles are created eagerly here
        /// rather than on first lookup, so each later flag query needs only one dictionary read
        /// after the owning function has been found.
        /// </summary>
        public SafeDriveProfileDecorator(IProfile profile, SafeDrive safeDrive)
        {
            if (profile == null)
            {
                throw new ArgumentNullException(nameof(profile));
            }

            if (safeDrive == null)
            {
                throw new ArgumentNullException(nameof(safeDrive));
            }

            this.DecoratedProfile = profile;
            this.SafeDrive = safeDrive;

            // The dictionary is created before the loop so that each function gets exactly one
            // entry. Dictionary.Add throws ArgumentException if a key equal to one already added
            // turns up again, for example one SafeDriveAxisFunction instance listed under two
            // axes, so such a SafeDrive cannot be wrapped.
            this.mSubProfileCache = new Dictionary<SafeDriveAxisFunction, SubProfile>();

            // Walks the axes and their functions in list order, and an axis with no functions adds
            // nothing. safeDrive.Axes and each axis's SafeDriveAxisFunctions must be non-null
            // here, or the foreach throws before construction completes.
            foreach (SafeDriveAxis axis in safeDrive.Axes)
            {
                foreach (SafeDriveAxisFunction function in axis.SafeDriveAxisFunctions)
                {
                    // Create returns null for a function type it has no table for, and that null
                    // is stored anyway. Such a function still claims its areas in ChannelOf and in
                    // flag lookups, but every flag lookup inside its areas yields None instead of
                    // reaching the wrapped profile.
                    this.mSubProfileCache.Add(function, SubProfile.Create(function));
                }
            }
        }

        #endregion Constructors

        #region IProfile

        /// <summary>
        /// Always true. The decorator reports itself as a drive profile whatever the wrapped
        /// profile would say, so callers that branch on this property treat every wrapped profile
        /// as a drive profile once it is decorated.
        /// </summary>
        public bool IsDriveProfile
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the zero-based position in SafeDrive.Axes of the first axis with a function that
        /// owns the 16-index area of index, or -1 if no axis has one. subIndex plays no part, so
        /// every sub-index of a matching index lands on the same axis. Example: axis 0 has no
        /// matching area and axis 1 has a function whose OutputArea is 0x7010. Index 0x701A masks
        /// to 0x7010, axis 0 yields null, and the method returns 1.
        /// </summary>
        public int ChannelOf(uint index, uint subIndex)
        {
            // Index 0 is rejected up front. GetSafeDriveFunction would also return null for it on
            // every axis, so this check only skips the loop over the axes and does not change the
            // result.
            if (index == 0)
            {
                return -1;
            }

            // Axes are searched in list order and the loop returns on the first match. If two axes
            // claim the same area start, the lower position is reported and the higher axis never
            // receives that index.
            for (int i = 0; i < this.SafeDrive.Axes.Count; i++)
            {
                SafeDriveAxis safeDriveAxis = this.SafeDrive.Axes[i];
                SafeDriveAxisFunction safeDriveAxisFunction = this.GetSafeDriveFunction(safeDriveAxis, index);

                if (safeDriveAxisFunction != null)
                {
                    return i;
                }
            }

            // -1 means no axis function owns the area. ChannelOf(PdoEntry) relies on this value to
            // decide that it should ask the wrapped profile instead.
            return -1;
        }

        /// <summary>
        /// Maps a PDO entry to a channel. An entry that is not user data never belongs to a
        /// channel. A user-data entry is matched against the SafeDrive areas first and goes to the
        /// wrapped profile only if none matches. entry must not be null, because IsUserData is read
        /// straight away.
        /// </summary>
        public int ChannelOf(PdoEntry entry)
        {
            // Checked before both lookups, so the wrapped profile is not asked about entries that
            // are not user data either, even when it would have assigned them a channel.
            if (entry.IsUserData == false)
            {
                return -1;
            }

            // Uses the index overload, which ignores the sub-index. An axis position found here
            // takes priority over anything the wrapped profile would return for the same entry.
            int index = this.ChannelOf(entry.Index, entry.SubIndex);
            if (index < 0)
            {
                // Reached only when the SafeDrive lookup returns -1. The final result is therefore
                // either a SafeDrive axis position or whatever the wrapped profile returns for the
                // entry, which may itself be negative.
                index = this.DecoratedProfile.ChannelOf(entry);
            }

            return index;
        }

        /// <summary>
        /// Equals the number of axes whether inInputDirection is true, false or null, because the
        /// argument is ignored. This matches ChannelOf, whose SafeDrive results are always between
        /// 0 and Axes.Count - 1. Channels that the wrapped profile reports through
        /// ChannelOf(PdoEntry) are not counted separately, so they can fall outside this count.
        /// </summary>
        public int GetChannelCount(bool? inInputDirection)
        {
            return this.SafeDrive.Axes.Count;
        }

        /// <summary>
        /// Passed through unchanged, so both out values and the return value are whatever the
        /// wrapped profile sets. The axis tables play no part here.
        /// </summary>
        public bool GetDefaultSafeAddressObject(out uint index, out uint subIndex)
        {
            return this.DecoratedProfile.GetDefaultSafeAddressObject(out index, out subIndex);
        }

        /// <summary>
        /// Passed through unchanged. The out increment and the success flag come from the wrapped
        /// profile.
        /// </summary>
        public bool GetDefaultSlotIndexIncrement(out uint increment)
        {
            return this.DecoratedProfile.GetDefaultSlotIndexIncrement(out increment);
        }

        /// <summary>
        /// Mapping candidates come only from the wrapped profile. The SafeDrive sub-profiles do not
        /// add or remove entries even for indices inside an axis function's area.
        /// </summary>
        public List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects)
        {
            return this.DecoratedProfile.GetPossibleMappings(entry, objects);
        }

        /// <summary>
        /// Resolves the flag through GetEsiProfileDefinedMeaningFlag, so an index inside an axis
        /// function's area is judged by that function's table and any other index by the wrapped
        /// profile. The resulting flag is then tested with IsErrAck.
        /// </summary>
        public bool IsChannelsErrorAck(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex).IsErrAck();
        }

        /// <summary>
        /// Uses the same two-stage flag resolution as the error-acknowledge check, then tests the
        /// flag with IsModuleFault. A sub-index of an owned area that has no table entry gives
        /// None, and the result depends on what IsModuleFault returns for None.
        /// </summary>
        public bool IsChannelsModuleFault(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex).IsModuleFault();
        }

        /// <summary>
        /// Compares against a single flag by equality. None of the SafeDrive tables in this class
        /// contains Parameter_BackupRestoreProjectCrc, so a true result can come only from the
        /// wrapped profile, that is, for an index outside every axis function area.
        /// </summary>
        public bool IsProjectCrc(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex) == EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
        }

        /// <summary>
        /// Same equality pattern for Output_SafeTimer. The output tables of the five sub-profile
        /// types do not list this member, so inside an axis function's area the answer is false.
        /// </summary>
        public bool IsSafeTimer(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex) == EsiProfileDefinedMeaningFlag.Output_SafeTimer;
        }

        /// <summary>
        /// Same equality pattern for Parameter_SraParameterCrc. The SafeMotion diag table maps
        /// sub-index 27 to its own PrimaryParameterCrc and SecondaryParameterCrc members, which
        /// differ from this one, so those entries answer false here.
        /// </summary>
        public bool IsSraParameterCrc(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex) == EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
        }

        /// <summary>
        /// Same equality pattern for Parameter_BackupRestoreStoreCode. As with the project CRC,
        /// only indices handled by the wrapped profile can produce true.
        /// </summary>
        public bool IsStoreCode(uint index, uint subIndex)
        {
            return this.GetEsiProfileDefinedMeaningFlag(index, subIndex) == EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
        }

        /// <summary>
        /// Two-stage lookup: find the axis function whose area contains index, searching the axes
        /// in order, and let its sub-profile decide, or let the wrapped profile decide if no
        /// function is found. A found function whose table lacks the index and sub-index pair gives
        /// None, and the wrapped profile is not consulted then. Any area owned by an axis function
        /// is therefore answered by this class alone.
        /// </summary>
        public EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            EsiProfileDefinedMeaningFlag flag = EsiProfileDefinedMeaningFlag.None;

            SafeDriveAxisFunction function = null;
            // The condition includes function == null, so the loop stops at the first axis with a
            // matching function and later axes are never examined. This is the same first-match
            // rule that ChannelOf uses.
            for (int i = 0; i < this.SafeDrive.Axes.Count && function == null; i++)
            {
                SafeDriveAxis axis = this.SafeDrive.Axes[i];
                function = this.GetSafeDriveFunction(axis, index);
            }

            if (function != null)
            {
                // Delegates to the private overload, which goes through the sub-profile cache, so
                // the result depends only on the found function's table and not on the wrapped
                // profile.
                flag = this.GetEsiProfileDefinedMeaningFlag(index, subIndex, function);
            }
            else
            {
                // Also the path for index 0, because GetSafeDriveFunction returns null for it on
                // every axis, and for an empty Axes list.
                flag = this.DecoratedProfile.GetEsiProfileDefinedMeaningFlag(index, subIndex);
            }

            return flag;
        }

        /// <summary>
        /// Looks up the cached sub-profile for function and asks it for the flag. A missing key or
        /// a null sub-profile gives None, and the caller passes that None on without asking the
        /// wrapped profile.
        /// </summary>
        private EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex, SafeDriveAxisFunction function)
        {
            EsiProfileDefinedMeaningFlag flag = EsiProfileDefinedMeaningFlag.None;

            SubProfile subProfile = null;
            // TryGetValue fails for a function that was not in the SafeDrive when the constructor
            // ran. The null test covers functions whose type had no sub-profile class in
            // SubProfile.Create.
            if (this.mSubProfileCache.TryGetValue(function, out subProfile) == true && subProfile != null)
            {
                flag = subProfile.GetEsiProfileDefinedMeaningFlag(index, subIndex);
            }

            return flag;
        }

        #endregion IProfile

        #region Methods

        /// <summary>
        /// Returns the first function of axis that owns the 16-index area of index in any of its
        /// five areas (input, output, setting, info, diag), or null. A null axis or index 0 gives
        /// null without the functions being examined. An area property matches only when it equals
        /// the masked index, so it acts as a block start only when its low four bits are zero.
        /// </summary>
        private SafeDriveAxisFunction GetSafeDriveFunction(SafeDriveAxis axis, uint index)
        {
            SafeDriveAxisFunction function = null;

            if (axis != null && 0 < index)
            {
                // Masked once, outside the predicate, so the value is not recomputed for every
                // function and every area comparison.
                uint areaStartIndex = ToAreaStartIndex(index);
                // FirstOrDefault keeps list order, so if two functions of one axis share an area
                // start, the earlier function wins. SafeDriveAxisFunctions must not be null, or
                // FirstOrDefault throws.
                function = axis.SafeDriveAxisFunctions.FirstOrDefault(
                    safeDriveFunction =>
                    {
                        return areaStartIndex == safeDriveFunction.InputArea
                            || areaStartIndex == safeDriveFunction.OutputArea
                            || areaStartIndex == safeDriveFunction.SettingArea
                            || areaStartIndex == safeDriveFunction.InfoArea
                            || areaStartIndex == safeDriveFunction.DiagArea;
                    });
            }

            return function;
        }

        /// <summary>
        /// Clears the low four bits, giving the start of the 16-index block that contains index.
        /// Example: 0x6013 and 0x601F both give 0x6010, while 0x6020 gives itself. The same mask is
        /// used to find the owning function and to compute table offsets in SubProfile, so both
        /// uses must keep the same mask for the offsets to line up.
        /// </summary>
        private static uint ToAreaStartIndex(uint index)
        {
            return index & 0xFFFFFFF0;
        }

        #endregion Methods

        #region Class SubProfile

        /// <summary>
        /// Base class for the per-function-type tables. It remembers which axis function it serves
        /// and, for a lookup, turns an absolute index into an offset from whichever of that
        /// function's area starts matches, then scans the table for that area. Subclasses only
        /// supply the five tables.
        /// </summary>
        private abstract class SubProfile
        {
            #region Properties

            /// <summary>
            /// The function whose InputArea, OutputArea, SettingArea, InfoArea and DiagArea are
            /// compared against masked indices during a lookup. It is set once in the constructor.
            /// </summary>
            public SafeDriveAxisFunction SafeDriveAxisFunction { get; private set; }

            #endregion Properties

            #region Constructors

            protected SubProfile(SafeDriveAxisFunction safeDriveAxisFunction)
            {
                this.SafeDriveAxisFunction = safeDriveAxisFunction;
            }

            #endregion Constructors

            #region Factory

            /// <summary>
            /// Picks the table subclass by FunctionType, and STO, SafeBrake, SafeIn, Drive and
            /// SafeMotion each have one. safeDriveAxisFunction must not be null, because
            /// FunctionType is read directly. Each call creates a new instance, while the tables it
            /// uses are shared statics.
            /// </summary>
            public static SubProfile Create(SafeDriveAxisFunction safeDriveAxisFunction)
            {
                switch (safeDriveAxisFunction.FunctionType)
                {
                    case SafeDriveAxisFunctionType.STO:
                        return new SubProfileSto(safeDriveAxisFunction);

                    case SafeDriveAxisFunctionType.SafeBrake:
                        return new SubProfileSafeBrake(safeDriveAxisFunction);

                    case SafeDriveAxisFunctionType.SafeIn:
                        return new SubProfileSafeIn(safeDriveAxisFunction);

                    case SafeDriveAxisFunctionType.Drive:
                        return new SubProfileDrive(safeDriveAxisFunction);

                    case SafeDriveAxisFunctionType.SafeMotion:
                        return new SubProfileSafeMotion(safeDriveAxisFunction);

                    // Any other function type gives null rather than an exception, so a SafeDrive
                    // that contains such functions can still be wrapped. Their areas then resolve
                    // to None.
                    default:
                        return null;
                }
            }

            #endregion Factory

            #region Methods

            /// <summary>
            /// Chooses one table by the area that index falls in, then returns the flag of the
            /// first entry whose sub-index equals subIndex and whose Index plus the area start
            /// equals index. Entry Index values are therefore offsets of 0 to 15 within the area.
            /// Example: with InputArea 0x6010, index 0x6012 and subIndex 1, the input table is
            /// chosen and SafeIn's entry (2, 1) matches, because 2 + 0x6010 = 0x6012, giving
            /// Safedrive_SafeIn_Input_ModuleFault. No match gives None.
            /// </summary>
            protected EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(
                    uint index,
                    uint subIndex,
                    List<IndexSubIndexEsiProfileDefinedMeaning> input_flags,
                    List<IndexSubIndexEsiProfileDefinedMeaning> output_flags,
                    List<IndexSubIndexEsiProfileDefinedMeaning> parameter_flags,
                    List<IndexSubIndexEsiProfileDefinedMeaning> infodata_flags,
                    List<IndexSubIndexEsiProfileDefinedMeaning> diagdata_flags)
            {
                // Uses the same mask as the decorator's function search. An index that led the
                // decorator to this function therefore matches at least one of this function's
                // areas here.
                uint areaStartIndex = ToAreaStartIndex(index);

                List<IndexSubIndexEsiProfileDefinedMeaning> meanings = null;
                // Areas are tested in the fixed order input, output, setting, info, diag. If two
                // area properties hold the same start, the table of the earlier one in this order
                // is used for every index in that block.
                if (areaStartIndex == this.SafeDriveAxisFunction.InputArea)
                {
                    meanings = input_flags;
                }
                else if (areaStartIndex == this.SafeDriveAxisFunction.OutputArea)
                {
                    meanings = output_flags;
                }
                else if (areaStartIndex == this.SafeDriveAxisFunction.SettingArea)
                {
                    // Indices in SettingArea are looked up in the parameter table, so setting area
                    // and parameter table are two names for the same block.
                    meanings = parameter_flags;
                }
                else if (areaStartIndex == this.SafeDriveAxisFunction.InfoArea)
                {
                    meanings = infodata_flags;
                }
                else if (areaStartIndex == this.SafeDriveAxisFunction.DiagArea)
                {
                    meanings = diagdata_flags;
                }

                // meanings stays null only when index lies outside all five areas of this
                // function. That cannot happen on the path from the decorator, and None is
                // returned in that case.
                if (meanings != null)
                {
                    foreach (IndexSubIndexEsiProfileDefinedMeaning data in meanings)
                    {
                        // Both the sub-index and the offset must match. The scan is linear and
                        // returns the first matching entry in list order.
                        if (data.SubIndex == subIndex && data.Index + areaStartIndex == index)
                        {
                            return data.EsiProfileDefinedMeaning;
                        }
                    }
                }

                // Reached when the chosen table has no matching pair, which is always the case for
                // an info area and for every diag area except SafeMotion's, since those tables are
                // empty.
                return EsiProfileDefinedMeaningFlag.None;
            }

            /// <summary>
            /// Each subclass implements this by passing its own five static tables, in a fixed
            /// order, to the protected overload.
            /// </summary>
            public abstract EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex);

            #endregion Methods
        }

        #endregion Class SubProfile

        #region Class SubProfileSafeIn

        /// <summary>
        /// Tables for SafeIn functions: 32 input channels, one module-fault input, one
        /// error-acknowledge output and three parameters per channel. The info and diag areas have
        /// empty tables, so indices there resolve to this function but give None.
        /// </summary>
        private class SubProfileSafeIn : SubProfile
        {
            #region Members

            /// <summary>
            /// Static, so all SubProfileSafeIn instances share the same five lists. They are
            /// assigned in the static constructor and not changed afterwards within this class.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS;

            #endregion Members

            #region SubProfile

            /// <summary>
            /// The runtime runs the static constructor once, before the first instance is created,
            /// so all five lists exist by the time Create returns a SafeIn sub-profile.
            /// </summary>
            static SubProfileSafeIn()
            {
                // Input area: offset 2, sub-index 1 is the module fault, and offset 1, sub-indices
                // 1 to 32 are channels 1 to 32. For an InputArea of 0x6010, channel 7 is index
                // 0x6011, sub-index 7. Other offsets in the block give None.
                INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_ModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel01),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel02),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel03),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel04),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel05),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel06),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel07),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 8, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel08),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 9, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel09),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 10, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel10),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 11, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel11),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 12, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel12),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel13),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 14, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel14),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 15, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel15),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 16, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel16),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel17),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel18),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel19),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel20),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel21),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel22),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel23),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel24),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel25),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 26, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel26),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel27),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 28, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel28),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 29, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel29),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 30, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel30),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 31, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel31),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 32, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_Channel32)
                };

                // The output area holds only the error acknowledge at offset 2, sub-index 1. Every
                // other output index or sub-index in the block gives None.
                OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Output_ErrAck)
                };

                // Parameter area, all at offset 1, with three consecutive sub-indices per channel
                // in the order input filter time, diag test pulse filter time, test pulse diag
                // mode. Channel n starts at sub-index 3(n - 1) + 1, so channel 5 uses 13, 14 and
                // 15 and channel 32 uses 94 to 96.
                PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel01InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel01DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel01TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel02InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel02DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel02TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel03InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 8, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel03DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 9, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel03TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 10, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel04InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 11, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel04DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 12, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel04TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel05InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 14, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel05DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 15, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel05TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 16, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel06InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel06DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel06TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel07InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel07DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel07TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel08InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel08DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel08TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel09InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 26, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel09DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel09TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 28, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel10InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 29, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel10DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 30, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel10TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 31, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel11InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 32, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel11DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 33, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel11TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 34, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel12InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 35, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel12DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 36, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel12TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 37, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel13InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 38, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel13DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 39, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel13TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 40, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel14InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 41, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel14DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 42, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel14TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 43, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel15InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 44, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel15DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 45, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel15TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 46, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel16InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 47, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel16DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 48, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel16TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 49, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel17InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 50, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel17DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 51, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel17TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 52, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel18InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 53, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel18DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 54, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel18TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 55, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel19InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 56, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel19DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 57, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel19TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 58, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel20InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 59, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel20DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 60, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel20TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 61, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel21InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 62, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel21DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 63, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel21TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 64, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel22InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 65, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel22DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 66, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel22TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 67, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel23InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 68, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel23DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 69, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel23TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 70, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel24InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 71, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel24DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 72, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel24TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 73, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel25InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 74, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel25DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 75, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel25TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 76, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel26InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 77, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel26DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 78, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel26TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 79, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel27InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 80, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel27DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 81, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel27TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 82, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel28InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 83, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel28DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 84, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel28TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 85, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel29InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 86, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel29DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 87, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel29TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 88, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel30InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 89, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel30DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 90, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel30TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 91, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel31InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 92, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel31DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 93, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel31TestPulseDiagMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 94, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel32InputFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 95, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel32DiagTestPulseFilterTime),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 96, EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Parameter_Channel32TestPulseDiagMode)
                };

                // Empty, so any index in this function's info area yields None, yet the wrapped
                // profile still does not receive that index.
                INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };

                // Empty as well, which has the same effect for the diag area.
                DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };
            }

            /// <summary>
            /// An instance holds only its function. The tables are static and are not copied per
            /// instance.
            /// </summary>
            public SubProfileSafeIn(SafeDriveAxisFunction safeDriveAxisFunction) : base(safeDriveAxisFunction)
            {
            }

            #endregion SubProfile

            #region Methods

            /// <summary>
            /// Passes the SafeIn tables in the order the base method expects: input, output,
            /// parameter, info, diag. Swapping two of them would map the indices of one area to the
            /// other area's meanings without any error.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return base.GetEsiProfileDefinedMeaningFlag(index, subIndex,
                    INPUT_FLAGS,
                    OUTPUT_FLAGS,
                    PARAMETER_FLAGS,
                    INFODATA_FLAGS,
                    DIAGDATA_FLAGS);
            }

            #endregion Methods
        }

        #endregion Class SubProfileSafeIn

        #region Class SubProfileSto    

        /// <summary>
        /// Tables for STO functions: module-fault and axis-enabled inputs, error-acknowledge and
        /// NoSto outputs, a Safe and a Standard output bit for each of 32 channels, and six
        /// parameters at offset 0. The info and diag tables are empty.
        /// </summary>
        private class SubProfileSto : SubProfile
        {
            #region Members

            /// <summary>
            /// Static lists shared by every SubProfileSto instance. They are separate fields from
            /// the SafeIn lists of the same names, because each nested class declares its own.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS;

            #endregion Members

            #region SubProfile

            /// <summary>
            /// Runs once, before the first SubProfileSto is created. It fills all five lists,
            /// including the empty ones, so none is null when the base lookup reads it.
            /// </summary>
            static SubProfileSto()
            {
                // Input area: offset 2, sub-index 1 is the module fault and offset 8, sub-index 1
                // is axis enabled. The other offsets from 0 to 15 give None.
                INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Input_ModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(8, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Input_AxisEnabled)
                };

                // Output area: offset 2 is the error acknowledge, offset 8 is NoSto, offset 1 with
                // sub-indices 1 to 32 holds the ChannelNNSafe outputs and offset 3 with
                // sub-indices 1 to 32 the ChannelNNStandard outputs. Example: with an OutputArea
                // of 0x7000, index 0x7003, sub-index 12 gives
                // Safedrive_STO_Output_Channel12Standard.
                OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_ErrAck),
                    new IndexSubIndexEsiProfileDefinedMeaning(8, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_NoSto),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel01Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 2, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel02Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 3, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel03Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 4, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel04Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 5, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel05Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 6, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel06Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 7, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel07Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 8, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel08Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 9, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel09Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 10, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel10Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 11, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel11Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 12, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel12Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 13, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel13Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 14, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel14Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 15, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel15Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 16, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel16Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 17, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel17Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 18, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel18Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 19, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel19Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 20, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel20Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 21, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel21Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 22, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel22Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 23, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel23Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 24, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel24Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 25, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel25Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 26, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel26Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 27, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel27Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 28, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel28Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 29, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel29Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 30, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel30Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 31, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel31Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 32, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel32Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel01Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 2, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel02Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 3, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel03Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 4, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel04Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 5, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel05Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 6, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel06Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 7, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel07Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 8, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel08Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 9, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel09Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 10, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel10Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 11, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel11Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 12, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel12Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 13, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel13Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 14, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel14Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 15, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel15Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 16, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel16Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 17, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel17Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 18, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel18Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 19, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel19Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 20, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel20Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 21, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel21Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 22, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel22Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 23, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel23Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 24, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel24Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 25, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel25Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 26, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel26Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 27, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel27Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 28, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel28Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 29, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel29Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 30, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel30Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 31, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel31Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 32, EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_Channel32Standard)
                };

                // Parameter area: all six settings sit at offset 0, sub-indices 1 to 6. Only the
                // first index of the setting block therefore carries meanings, and the rest of the
                // block gives None.
                PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_DiagTestPulseModulo),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_DiagTestPulseMultiplier),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_StandardOutputsActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 4, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_DiagTestPulseActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 5, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_DiagTestPulseForInputsActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 6, EsiProfileDefinedMeaningFlag.Safedrive_STO_Parameter_InductiveLoadConnected)
                };

                // Empty, so the info area of an STO function always gives None.
                INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };

                // Empty, so the diag area of an STO function always gives None.
                DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };
            }

            /// <summary>
            /// Stores only the function. Lookups use the static tables above.
            /// </summary>
            public SubProfileSto(SafeDriveAxisFunction safeDriveAxisFunction) : base(safeDriveAxisFunction)
            {
            }

            #endregion SubProfile

            #region Methods

            /// <summary>
            /// Passes the STO tables to the base method in the order input, output, parameter,
            /// info, diag.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return base.GetEsiProfileDefinedMeaningFlag(index, subIndex,
                    INPUT_FLAGS,
                    OUTPUT_FLAGS,
                    PARAMETER_FLAGS,
                    INFODATA_FLAGS,
                    DIAGDATA_FLAGS);
            }

            #endregion Methods
        }

        #endregion Class SubProfileSto

        #region Class SubProfileSafeBrake    

        /// <summary>
        /// Same layout as the STO tables, offset for offset and sub-index for sub-index, but with
        /// SafeBrake members in every slot, including the NoSto output at offset 8. The two sets of
        /// tables are independent, so changing one layout does not change the other.
        /// </summary>
        private class SubProfileSafeBrake : SubProfile
        {
            #region Members

            /// <summary>
            /// Static lists shared by all SubProfileSafeBrake instances and filled by its static
            /// constructor.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS;

            #endregion Members

            #region SubProfile

            /// <summary>
            /// Runs once before the first SafeBrake sub-profile is created and fills all five
            /// lists.
            /// </summary>
            static SubProfileSafeBrake()
            {
                // Input area: offset 2, sub-index 1 is the module fault and offset 8, sub-index 1
                // is axis enabled, matching the STO positions.
                INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Input_ModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(8, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Input_AxisEnabled)
                };

                // Output area: offset 2 is the error acknowledge, offset 8 is NoSto, offset 1 with
                // sub-indices 1 to 32 holds the ChannelNNSafe outputs and offset 3 with
                // sub-indices 1 to 32 the ChannelNNStandard outputs. For an OutputArea of 0x7030,
                // index 0x7031, sub-index 4 gives Channel04Safe.
                OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_ErrAck),
                    new IndexSubIndexEsiProfileDefinedMeaning(8, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_NoSto),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel01Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel02Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel03Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel04Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel05Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel06Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel07Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 8, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel08Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 9, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel09Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 10, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel10Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 11, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel11Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 12, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel12Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel13Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 14, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel14Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 15, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel15Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 16, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel16Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel17Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel18Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel19Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel20Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel21Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel22Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel23Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel24Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel25Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 26, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel26Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel27Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 28, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel28Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 29, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel29Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 30, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel30Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 31, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel31Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 32, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel32Safe),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel01Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel02Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel03Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel04Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel05Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel06Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel07Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 8, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel08Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 9, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel09Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 10, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel10Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 11, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel11Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 12, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel12Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel13Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 14, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel14Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 15, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel15Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 16, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel16Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel17Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel18Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel19Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel20Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel21Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel22Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel23Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel24Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel25Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 26, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel26Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel27Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 28, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel28Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 29, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel29Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 30, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel30Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 31, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel31Standard),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 32, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_Channel32Standard)
                };

                // Parameter area: six settings at offset 0, sub-indices 1 to 6, in the same order
                // as the STO parameters.
                PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_DiagTestPulseModulo),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_DiagTestPulseMultiplier),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_StandardOutputsActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_DiagTestPulseActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_DiagTestPulseForInputsActive),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Parameter_InductiveLoadConnected)
                };

                // Empty: SafeBrake info indices always give None.
                INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };

                // Empty: SafeBrake diag indices always give None.
                DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };
            }

            /// <summary>
            /// Stores only the function. The tables are static.
            /// </summary>
            public SubProfileSafeBrake(SafeDriveAxisFunction safeDriveAxisFunction) : base(safeDriveAxisFunction)
            {
            }

            #endregion SubProfile

            #region Methods

            /// <summary>
            /// Passes the SafeBrake tables to the base method in the order input, output,
            /// parameter, info, diag.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return base.GetEsiProfileDefinedMeaningFlag(index, subIndex,
                    INPUT_FLAGS,
                    OUTPUT_FLAGS,
                    PARAMETER_FLAGS,
                    INFODATA_FLAGS,
                    DIAGDATA_FLAGS);
            }

            #endregion Methods
        }

        #endregion Class SubProfileSafeBrake

        #region Class SubProfileDrive    

        /// <summary>
        /// Tables for Drive functions. The inputs are encoder status and voltage, electric angle
        /// and currents, run and error acknowledge. The outputs are error acknowledge, group and
        /// axis STO error, 16 drive commands and 16 diagnostic message triggers. There are three
        /// enable parameters, and the info and diag tables are empty.
        /// </summary>
        private class SubProfileDrive : SubProfile
        {
            #region Members

            /// <summary>
            /// Static lists shared by all SubProfileDrive instances and filled once by its static
            /// constructor.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS;

            #endregion Members

            #region SubProfile

            /// <summary>
            /// Runs once before the first Drive sub-profile is created and fills all five lists.
            /// </summary>
            static SubProfileDrive()
            {
                // Input area: offset 0, sub-indices 1 to 4 are the encoder status bits and
                // sub-index 17 is the encoder voltage; offset 3, sub-indices 1 to 3 are electric
                // angle, Iq and Id; offset 4, sub-indices 1 and 2 are run and error acknowledge.
                // Sub-indices 5 to 16 at offset 0 give None.
                INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_EncoderVoltageUnderrange),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_EncoderVoltageOverrange),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_ModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 4, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_EncoderEnable),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 17, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_EncoderVoltage),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_ElectricAngle),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_CurrentIq),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 3, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_CurrentId),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_Run),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_ErrAck)
                };

                // Output area: offset 0, sub-index 1 is the error acknowledge; offset 4 holds the
                // group and axis STO errors; offset 6, sub-indices 1 to 16 are drive commands;
                // offset 7, sub-indices 1 to 16 are diag message triggers. For an OutputArea of
                // 0x7020, index 0x7026, sub-index 3 is DriveCmd03.
                OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_ErrAck),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_GroupError),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_AxisStoError),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd01),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd02),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 3, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd03),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 4, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd04),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 5, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd05),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 6, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd06),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 7, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd07),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 8, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd08),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 9, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd09),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 10, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd10),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 11, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd11),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 12, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd12),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 13, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd13),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 14, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd14),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 15, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd15),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 16, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_DriveCmd16),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage01),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage02),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 3, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage03),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 4, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage04),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 5, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage05),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 6, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage06),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 7, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage07),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 8, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage08),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 9, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage09),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 10, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage10),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 11, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage11),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 12, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage12),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 13, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage13),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 14, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage14),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 15, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage15),
                    new IndexSubIndexEsiProfileDefinedMeaning(7, 16, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_TriggerDiagMessage16)
                };

                // Parameter area: three enable settings at offset 0, sub-indices 1 to 3, for brake
                // control, primary feedback and secondary feedback.
                PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Parameter_BrakeControlEnabled),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Parameter_PrimaryFeedbackEnabled),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_Drive_Parameter_SecondaryFeedbackEnabled)
                };

                // Empty: Drive info indices always give None.
                INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };

                // Empty: Drive diag indices always give None.
                DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };
            }

            /// <summary>
            /// Stores only the function. The tables are static.
            /// </summary>
            public SubProfileDrive(SafeDriveAxisFunction safeDriveAxisFunction) : base(safeDriveAxisFunction)
            {
            }

            #endregion SubProfile

            #region Methods

            /// <summary>
            /// Passes the Drive tables to the base method in the order input, output, parameter,
            /// info, diag.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return base.GetEsiProfileDefinedMeaningFlag(index, subIndex,
                    INPUT_FLAGS,
                    OUTPUT_FLAGS,
                    PARAMETER_FLAGS,
                    INFODATA_FLAGS,
                    DIAGDATA_FLAGS);
            }

            #endregion Methods
        }

        #endregion Class SubProfileDrive

        #region Class SubProfileSafeMotion    

        /// <summary>
        /// Tables for SafeMotion functions, the only type with diag meanings. Primary and secondary
        /// encoder data use parallel offsets: inputs 0 to 2 against 4 to 6, outputs 0 against 2,
        /// parameters 0 and 2 against 1 and 3, and diag CRC 0 against 2.
        /// </summary>
        private class SubProfileSafeMotion : SubProfile
        {
            #region Members

            /// <summary>
            /// Static lists shared by all SubProfileSafeMotion instances and filled once by its
            /// static constructor.
            /// </summary>
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> OUTPUT_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> PARAMETER_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> INFODATA_FLAGS;
            private static List<IndexSubIndexEsiProfileDefinedMeaning> DIAGDATA_FLAGS;

            #endregion Members

            #region SubProfile

            /// <summary>
            /// Runs once before the first SafeMotion sub-profile is created and fills all five
            /// lists, including the non-empty diag table.
            /// </summary>
            static SubProfileSafeMotion()
            {
                // Input area: primary status bits sit at offset 0, sub-indices 1 to 7, and
                // positions at 17 to 20; primary acceleration max and average are at offset 1 and
                // velocity at offset 2. The secondary encoder repeats this at offsets 4, 5 and 6.
                // Example: with an InputArea of 0x6040, index 0x6044, sub-index 19 is
                // SecondarySafeSingleturnPosition.
                INPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryEncoderReady),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryPositionValid),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimarySDIp),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimarySDIn),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryReferencingRequired),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryReferencedPositionValid),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimarySafeReferencedMultiturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryStandardMultiturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimarySafeSingleturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimarySafeReferencedSingleturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryAccelerationMaxValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryAccelerationAverageValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryVelocityMaxValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryVelocityAverageValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryModuleFault),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryEncoderReady),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryPositionValid),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 4, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondarySDIp),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondarySDIn),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 6, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryReferencingRequired),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 7, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryReferencedPositionValid),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondarySafeReferencedMultiturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryStandardMultiturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondarySafeSingleturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(4, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondarySafeReferencedSingleturnPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(5, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryAccelerationMaxValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(5, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryAccelerationAverageValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryVelocityMaxValue),
                    new IndexSubIndexEsiProfileDefinedMeaning(6, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryVelocityAverageValue)
                };

                // Output area: offset 0, sub-indices 1 to 3 are the primary encoder enable, error
                // acknowledge and set reference, and offset 2 holds the same three for the
                // secondary encoder.
                OUTPUT_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_PrimaryEncoderEnable),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_PrimaryErrorAck),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_PrimarySetReference),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_SecondaryEncoderEnable),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 2, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_SecondaryErrorAck),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 3, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_SecondarySetReference)
                };

                // Parameter area: offsets 0 (primary) and 1 (secondary) hold encoder settings at
                // sub-indices 1, 5, 13, 17, 22 and 25; offsets 2 (primary) and 3 (secondary) hold
                // referencing settings at sub-index 1 and at 17 to 24. Any sub-index between these
                // gives None.
                PARAMETER_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryAccelerationAverageCalculation),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryVelocityAverageCalculation),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryMaximumSafePositionDeviation),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryEncoderShiftDirection),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryEncoderInvertedCountingDirection),
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryEncoderPositionShift),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryAccelerationAverageCalculation),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 5, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryVelocityAverageCalculation),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 13, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryMaximumSafePositionDeviation),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryEncoderShiftDirection),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryEncoderInvertedCountingDirection),
                    new IndexSubIndexEsiProfileDefinedMeaning(1, 25, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryEncoderPositionShift),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryReferencingOperatingMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryReferenceSafePositionSingleturn),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryReferenceSafePositionMultiturn),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimarySpeedAtReferencePosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryMaximumSingleturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryMaximumMultiturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryMinimumSingleturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryMinimumMultiturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryDeviationStartupPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 1, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryReferencingOperatingMode),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 17, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryReferenceSafePositionSingleturn),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 18, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryReferenceSafePositionMultiturn),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 19, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondarySpeedAtReferencePosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 20, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryMaximumSingleturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 21, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryMaximumMultiturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 22, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryMinimumSingleturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 23, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryMinimumMultiturnReferencedPosition),
                    new IndexSubIndexEsiProfileDefinedMeaning(3, 24, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryDeviationStartupPosition)
                };

                // Empty: SafeMotion info indices always give None.
                INFODATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                };

                // Diag area: sub-index 27 is the primary parameter CRC at offset 0 and the
                // secondary one at offset 2. These are SafeMotion-specific members, not
                // Parameter_SraParameterCrc, so IsSraParameterCrc returns false for them.
                DIAGDATA_FLAGS = new List<IndexSubIndexEsiProfileDefinedMeaning>()
                {
                    new IndexSubIndexEsiProfileDefinedMeaning(0, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_DiagData_PrimaryParameterCrc),
                    new IndexSubIndexEsiProfileDefinedMeaning(2, 27, EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_DiagData_SecondaryParameterCrc)
                };
            }

            /// <summary>
            /// Stores only the function. The tables are static.
            /// </summary>
            public SubProfileSafeMotion(SafeDriveAxisFunction safeDriveAxisFunction) : base(safeDriveAxisFunction)
            {
            }

            #endregion SubProfile

            #region Methods

            /// <summary>
            /// Passes the SafeMotion tables to the base method in the order input, output,
            /// parameter, info, diag, which is the only override whose diag list is not empty.
            /// </summary>
            public override EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
            {
                return base.GetEsiProfileDefinedMeaningFlag(index, subIndex,
                    INPUT_FLAGS,
                    OUTPUT_FLAGS,
                    PARAMETER_FLAGS,
                    INFODATA_FLAGS,
                    DIAGDATA_FLAGS);
            }

            #endregion Methods
        }

        #endregion Class SubProfileSafeMotion
    }
}
