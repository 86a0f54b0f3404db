/*
 * Wraps parsed ESI base objects for process data objects in a model tied to a module's object
 * dictionary. Pdo pairs each ESI entry with the subitem of the same-indexed object in
 * Parent.Objects. A PdoEntry reads its index, subindex and bit size from that subitem when it is
 * 32 bits wide, and from the ESI entry otherwise. Mapping changes go through PdoEntry.MapTo, which
 * rewrites the subitem's bytes; Pdo.CanSetMappings validates a packed item list, and SetMappings
 * then lays it out between frame elements and updates the count subitem. ProfileFactory picks a
 * profile class from profile numbers, and SafeDrive and SafeDriveAxis build a tree of axes and
 * their functions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// Entries and exclude rules are built once in the constructor; later mapping changes alter the
    /// related object's subitems in place rather than rebuilding the entry list.
    /// </summary>
    public class Pdo
    {
        #region Fields

        /// <summary>
        /// Collection of pdo entries.
        /// </summary>
        protected List<PdoEntry> mPdoEntries;

        /// <summary>
        /// List of exclude rules.
        /// </summary>
        protected List<PdoIndex> mExcludes;

        #endregion

        /// <summary>
        /// The public properties below read through to this object on every access.
        /// </summary>
        internal Base.Pdo BasePdo { get; private set; }

        /// <summary>
        /// Object of the parent module whose index equals the PDO index. It is null when the module
        /// has no such object; entries then fall back to ESI data, and CanSetMappings rejects every
        /// mapping.
        /// </summary>
        internal ObjectType RelatedObject { get; private set; }

        #region constructors
        /// <summary>
        /// Parent must be assigned before Initialize runs, because Initialize reads Parent.Objects.
        /// </summary>
        internal Pdo(Module parent, Base.Pdo basePdo)
        {
            this.Parent = parent;
            this.BasePdo = basePdo;
            this.Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the type of the pdo.
        /// </summary>
        public PdoTypeEnum PdoType { get { return (PdoTypeEnum)this.BasePdo.PdoType; } }

        /// <summary>
        /// Pdo index
        /// </summary>
        public uint Index { get { return BasePdo.Index; } }

        /// <summary>
        /// Pdo depends on slot
        /// </summary>
        public bool IndexDependOnSlot { get { return BasePdo.IndexDependOnSlot; } }

        /// <summary>
        /// Pdo depends on slot group
        /// </summary>
        public bool IndexDependOnSlotGroup { get { return BasePdo.IndexDependOnSlotGroup; } }

        /// <summary>
        /// Pdo is fixed
        /// </summary>
        public bool IsFixed { get { return BasePdo.IsFixed; } }

        /// <summary>
        /// Gets the type of the safety pdo.
        /// </summary>
        public SafetyPdoTypeEnum SafetyPdoType { get { return (SafetyPdoTypeEnum)this.BasePdo.SafetyPdoType; } }


        /// <summary>
        /// List of exclude rules.
        /// </summary>
        public List<PdoIndex> Excludes { get { return this.mExcludes; } }

        /// <summary>
        /// Pdo is parameter
        /// </summary>
        public bool IsSraParamter { get { return BasePdo.SraParameter; } }

        /// <summary>
        /// Name of pdo
        /// </summary>
        public string Name { get { return this.BasePdo.Name; } }
        #endregion Properties

        #region Abbreviations

        /// <summary>
        /// Gets the size of the pdo in bits.
        /// </summary>
        public int BitSize { get { return this.mPdoEntries.Sum(e => e.BitSize); } }

        #endregion Abbreviations

        #region Controls

        /// <summary>
        /// Collection of pdo entries.
        /// </summary>
        public List<PdoEntry> PdoEntries { get { return this.mPdoEntries; } }

        public Module Parent { get; private set; }
        #endregion Controls

        #region Methods
        /// <summary>
        /// Virtual, so derived types can extend setup. It runs from the base constructor, before
        /// any derived constructor body.
        /// </summary>
        protected virtual void Initialize()
        {
            this.mPdoEntries = new List<PdoEntry>();

            #region create entries
            // Item 0 of the related object holds the entry count, so ESI entry k is paired with
            // item k+1. For example, the third ESI entry (k = 2) uses item 3, and it gets the
            // one-based position 3.
            if (Parent.Objects.Contains(Index))
                RelatedObject = Parent.Objects[Index];
            int index;
            for (index = 0; index < BasePdo.PdoEntries.Count; index++)
            {
                var basePdoEntry = BasePdo.PdoEntries[index];
                ObjectTypeItem relatedItem = null;
                if (RelatedObject != null)
                    relatedItem = RelatedObject.Items[index + 1];
                var pdoEntry = new PdoEntry(this, basePdoEntry, relatedItem, index + 1);
                this.mPdoEntries.Add(pdoEntry);
            }
            //append subitems (32bit)
            for (; null != RelatedObject && index + 1 < RelatedObject.Items.Count; index++)
            {
                // Items beyond the ESI entries become entries with no ESI data, and index carries
                // on from the first loop. For example, 2 ESI entries and an object of 6 items
                // (count plus 5) give 3 extra entries at positions 3 to 5.
                var relatedItem = RelatedObject.Items[index + 1];
                var pdoEntry = new PdoEntry(this, null, relatedItem, index + 1);
                this.mPdoEntries.Add(pdoEntry);
            }
            #endregion

            // Exclude rules are only wrapped as PdoIndex objects; nothing in this file evaluates
            // them.
            this.mExcludes = new List<PdoIndex>();
            #region Process exclude index rules
            foreach (var baseExcludeIndex in BasePdo.Excludes)
            {
                var excludeIndex = new PdoIndex(baseExcludeIndex);
                this.mExcludes.Add(excludeIndex);
            }
            #endregion
        }

        /// <summary>
        /// Returns null when the module has no object at the PDO index. Otherwise it takes the
        /// module's items mappable for this PDO type, passing false where the parameterless
        /// overload passes true. When frame elements are not wanted, it removes every item of the
        /// object that entry 0 points to, which is the object whose items SetMappings writes as
        /// frame elements.
        /// </summary>
        public IEnumerable<ObjectTypeItem> GetMappableItems(bool includeFsoeFrameElements)
        {
            if (!Parent.Objects.Contains(Index))
                return null;

            var possibleItems = Parent.Objects.GetMappableItems(this.PdoType, false);

            if (!includeFsoeFrameElements && null != RelatedObject)
            {
                var firstEntry = this.PdoEntries.FirstOrDefault();
                if (Parent.Objects.Contains(firstEntry.Index))
                {
                    var firstObject = Parent.Objects[firstEntry.Index];
                    possibleItems = possibleItems.Except(firstObject.Items);
                }
            }


            return possibleItems;
        }

        /// <summary>
        /// Gets the list of all items which can be mapped to a pdo entry.
        /// </summary>
        /// <returns><see cref="IEnumerable&lt;ObjectTypeItem&gt;"/></returns>
        public IEnumerable<ObjectTypeItem> GetMappableItems()
        {
            return this.Parent.Objects.GetMappableItems(PdoType, true);
        }

        /// <summary>
        /// Gets all settings and the collection of all items which are assigned to this <see cref="Pdo"/>.
        /// </summary>
        /// <param name="pdoAlign">Pdo alignment.</param>
        /// <param name="mapIndexOrder">If set the entries are mapped in indexorder.</param>
        /// <param name="mapMandatoryObjects">If set the mandatory objects are added as fixed pdo entries.</param>
        /// <returns><c>true</c> on success, <c>false</c> otherwise.</returns>
        public bool GetMappingSettings(out PdoAlignEnum pdoAlign, out bool mapIndexOrder, out bool mapMandatoryObjects)
        {
            // All three settings come from the parent module's vendor-specific data; there is no
            // failing path, so the result is always true.
            pdoAlign = Parent.VendorSpecific.PdoAlign;
            mapIndexOrder = Parent.VendorSpecific.PdoMapIndexOrder;
            mapMandatoryObjects = Parent.VendorSpecific.MapMandatoryObjects;
            return true;
        }


        /// <summary>
        /// Specifies if all <paramref name="items"/> can be mapped in this Pdo.
        /// </summary>
        /// <param name="items">Collection of pdo entries which shall be mapped in this <see cref="Pdo"/>.</param>
        /// <returns><c>true</c> if all <paramref name="items"/> can be mapped in this Pdo, otherwise<c>false</c>.</returns>
        public bool CanSetMappings(IEnumerable<uint> items)
        {
            // Each item packs the index in bits 31–16, the subindex in bits 15–8 and the bit
            // length in bits 7–0, the layout SetMappings unpacks. Without a related object there
            // are no subitems to write.
            if (RelatedObject == null)
                return false;

            //items must have a bit length
            if (items.Any(i => 0 == (i & 0xff)))
                return false;
            //total bit length of all items has to be dividable by 8
            var totalBitSize = items.Sum(i => (int)i & 0xff);
            // This also rejects an empty item list, whose sum is 0, and a single item shorter than
            // a byte.
            if (totalBitSize < 8)
                return false;
            if (0 != totalBitSize % 8)
                return false;
            //safety data of 1 byte or a multiple of 2 bytes can be mapped
            var letterWordBits = totalBitSize / 8;
            // Only 1 byte or an even number of bytes is accepted. For example, 24 bits is 3 bytes
            // and is rejected, while 8, 16 and 32 bits pass.
            if (1 != letterWordBits && 0 != letterWordBits % 2)
                return false;
            //create all entrys based on item's bitlen
            var newEntries = items.Aggregate(new List<uint> { 0 }, (list, i) =>
            {
                // Builds the running bit offsets, starting at 0; items of 8, 8 and 16 bits give
                // the list 0, 8, 16, 32.
                list.Add(list.Last() + (i & 0xff));
                return list;
            });

            //check for 16-bit boundaries
            int entryEnd = (1 == letterWordBits) ? 8 : 16;
            // Every 16-bit boundary below the total must be an item boundary, because SetMappings
            // inserts a frame element after each full 16 data bits. Items 16, 16, 16 pass at 16
            // and 32, while 8, 16, 8, 16 give offsets 0, 8, 24, 32, 48 and fail at 16. For a
            // single byte the loop starts at 8 and never runs.
            while (entryEnd < totalBitSize)
            {
                if (!newEntries.Any(b => b == (uint)entryEnd))
                    return false;
                entryEnd += 16;
            }

            //letter + word has to fit mappable entries
            int indexOfFirstMappableEntry = (letterWordBits + 1) / 2;
            // This is the number of entries SetMappings will use: entry 0, the items, one frame
            // element between data words, and two closing elements. Two 16-bit items give 2 + 2 +
            // 2 = 6, and one 8-bit item gives 1 + 1 + 2 = 4.
            int neededEntries = items.Count() + indexOfFirstMappableEntry + 2;

            var firstEntry = RelatedObject.Items.FirstOrDefault();
            // Item 0 must be a 1-byte count, and its value is the declared number of mapping
            // entries.
            if (firstEntry == null || firstEntry.Data == null || firstEntry.Data.Length != 1)
                return false;

            int possibleEntries = firstEntry.Data[0];
            int existingEntries = RelatedObject.Items.Count - 1;  //entry 0x00 (obj-count) can be ignored
            // A writable count item marks a variable PDO.
            bool isVariable = !firstEntry.Flags.AccessIsReadOnly;

            // A variable PDO only needs enough mapping items (all items except the count). A fixed
            // PDO must declare exactly the needed number, so one needing 6 entries with a count of
            // 8 is rejected.
            if (isVariable && neededEntries > existingEntries ||
                !isVariable && neededEntries != possibleEntries)
                return false;

            return true;
        }


        /// <summary>
        /// Maps <paramref name="items"/> to this <see cref="Pdo"/>.
        /// </summary>
        /// <param name="items">Collection of pdo entries which shall be mapped in this <see cref="Pdo"/>.</param>
        /// <returns><c>true</c> on success, <c>false</c> otherwise.</returns>
        /// <remarks>A call first to the function <see cref="CanSetMappings(IEnumerable&lt;uint&gt;)"/> is expected.</remarks>
        public bool SetMappings(IEnumerable<uint> items)
        {
            // The validation is repeated here, so rejected items never leave a partly written
            // layout.
            if (CanSetMappings(items))
            {
                // Entry 0 is not rewritten; its mapped index names the object whose subindexes 2,
                // 3, 4 and up are used for the 16-bit frame elements.
                var index = PdoEntries[0].Index;
                uint bits = 0;
                int firstMappableIndex = 0;
                int entryIndex = 1;
                // Frame elements between words and the first closing element use subindex 3
                // upwards; the final element always uses subindex 2.
                uint subIndex = 0x03;
                PdoEntry pdoEntry = null;

                //map items 
                foreach (var item in items)
                {
                    //next entryIndex if no more bits left in an entry with length of 16-bits
                    pdoEntry = this.PdoEntries[entryIndex++];
                    // Reached when the earlier items filled whole 16-bit words: the slot just
                    // taken becomes a frame element, and the item goes into the next slot. With
                    // two 16-bit items A and B: entry 1 gets A, entry 2 gets subindex 3, entry 3
                    // gets B, then entry 4 gets subindex 4 and entry 5 gets subindex 2.
                    if (bits > 0 && (bits % 16) == 0)
                    {
                        pdoEntry.MapTo(index, subIndex++, 0x0010);
                        pdoEntry = this.PdoEntries[entryIndex++];
                    }
                    //map the item
                    var itemIndex = (uint)((item & 0xffff0000) >> 16);
                    // Unpacks the same bit layout that CanSetMappings checked.
                    var itemSubIndex = (uint)((item & 0x0000ff00) >> 8);
                    var itemBitSize = item & 0x000000ff;
                    pdoEntry.MapTo(itemIndex, itemSubIndex, itemBitSize);
                    bits += itemBitSize;
                }

                //map the closing frame elements
                pdoEntry = this.PdoEntries[entryIndex++];
                pdoEntry.MapTo(index, subIndex++, 0x0010);
                pdoEntry = this.PdoEntries[entryIndex++];
                pdoEntry.MapTo(index, 0x02, 0x0010);
                // entryIndex now equals the number of used entries including entry 0, matching
                // neededEntries in CanSetMappings; it is 6 in the two-item trace above.
                firstMappableIndex = entryIndex;

                //clear all remaining entries
                while (entryIndex < this.PdoEntries.Count)
                {
                    pdoEntry = this.PdoEntries[entryIndex++];
                    // Leftover entries are zeroed so they no longer name a mapped object.
                    pdoEntry.MapTo(0, 0, 0);
                }

                //update the entry count of a variable pdo
                var countItem = RelatedObject.Items.FirstOrDefault();
                // Only a writable count is updated; for a fixed PDO, CanSetMappings already
                // required the count to equal the number of used entries.
                if (!countItem.Flags.AccessIsReadOnly)
                    countItem.SetData(firstMappableIndex);

                return true;
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Exposes one exclude rule's index data, read through to the ESI index on every access.
    /// </summary>
    public class PdoIndex
    {
        private Base.Index mBasePdoIndex;

        /// <summary>
        /// Value of the index.
        /// </summary>
        public uint Value { get { return mBasePdoIndex.Value; } }

        /// <summary>
        /// Index depends on slot.
        /// </summary>
        public bool DependOnSlot { get { return mBasePdoIndex.DependOnSlot; } }

        /// <summary>
        /// Index depends on slot group.
        /// </summary>
        public bool DependOnSlotGroup { get { return mBasePdoIndex.DependOnSlotGroup; } }

        public bool OverwrittenByModule { get; private set; }

        internal PdoIndex(Base.Index basePdoIndex)
        {
            mBasePdoIndex = basePdoIndex;
        }
    }

    /// <summary>
    /// An entry is backed by an ESI entry, an object subitem, or both. A 32-bit subitem is treated
    /// as the live mapping value and takes precedence over the ESI values.
    /// </summary>
    [DebuggerDisplay("Index={Index}, SubIndex={SubIndex}, BitSize={BitSize}, BitOffs={BitOffs}")]
    public class PdoEntry
    {
        private const string REGEXSTRING_REPLACENAMEWITHPARENTNAME = "^SubIndex \\d{3}$";

        /// <summary>
        /// One-based position of the entry in its PDO; Name compares it with the ESI position.
        /// </summary>
        private int mIndexInPdo;

        internal Base.PdoEntry BasePdoEntry { get; private set; }

        internal ObjectTypeItem RelatedItem { get; private set; }

        /// <summary>
        /// Index of the mapped object.
        /// </summary>
        public uint Index
        {
            get
            {
                // Uses the ESI entry when there is no 32-bit subitem, and 0 when there is neither;
                // 0 marks an empty entry elsewhere.
                if (RelatedItem == null || RelatedItem.BitSize != 32)
                {
                    if (BasePdoEntry == null)
                        return 0;
                    return BasePdoEntry.Index;
                }
                // Bytes 2 and 3 hold the index, low byte first, as MapTo writes them; byte 1 holds
                // the subindex and byte 0 the bit length.
                return BitConverter.ToUInt16(RelatedItem.Data, 2);
            }
        }

        /// <summary>
        /// Subindex of the mapped object.
        /// </summary>
        public uint SubIndex
        {
            get
            {
                if (RelatedItem == null || RelatedItem.BitSize != 32)
                {
                    if (BasePdoEntry == null)
                        return 0;
                    return BasePdoEntry.SubIndex;
                }
                return RelatedItem.Data[1];
            }
        }

        public bool IndexDependOnSlot
        {
            get
            {
                bool dependOnSlot = BasePdoEntry != null ? BasePdoEntry.IndexDependOnSlot : false;
                // For a mapping subitem, the flag of the mapped object's item replaces the ESI
                // flag whenever that object and subindex exist.
                if (RelatedItem != null && 32 == RelatedItem.BitSize && Parent.Parent.Objects.Contains(Index))
                {
                    var mappedObject = Parent.Parent.Objects[Index];
                    if (mappedObject.Items.Contains(SubIndex))
                        dependOnSlot = mappedObject.Items[SubIndex].IndexDependsOnSlot;
                }
                return dependOnSlot;
            }
        }

        public bool IndexDependOnSlotGroup
        {
            get
            {
                bool dependOnSlotGroup = BasePdoEntry != null ? BasePdoEntry.IndexDependOnSlotGroup : false;
                // Same precedence rule as IndexDependOnSlot.
                if (RelatedItem != null && 32 == RelatedItem.BitSize && Parent.Parent.Objects.Contains(Index))
                {
                    var mappedObject = Parent.Parent.Objects[Index];
                    if (mappedObject.Items.Contains(SubIndex))
                        dependOnSlotGroup = mappedObject.Items[SubIndex].IndexDependsOnSlotGroup;
                }
                return dependOnSlotGroup;
            }
        }

        /// <summary>
        /// Size of the entry in bits.
        /// </summary>
        public int BitSize
        {
            get
            {
                if (RelatedItem == null || RelatedItem.BitSize != 32)
                {
                    if (BasePdoEntry == null)
                        return 0;
                    return BasePdoEntry.BitLen;
                }
                // The bit length comes from byte 0 of the mapping value.
                return RelatedItem.Data[0];
            }
        }

        /// <summary>
        /// Offset of the entry within the pdo in bits.
        /// </summary>
        public int BitOffs
        {
            // Sums the sizes of all preceding entries, so each call walks the list from the start.
            get { return Parent.PdoEntries.TakeWhile(e => e != this).Sum(e => e.BitSize); }
        }

        public string DataType
        {
            get
            {
                // Index 0 means an empty entry, which has no data type.
                if (Index == 0)
                    return null;

                string dataType = BasePdoEntry != null ? BasePdoEntry.DataType : null;
                // Unlike the other getters, this needs only some related item, not a 32-bit one.
                // When the mapped object exists its item type is used, and a missing subindex
                // gives null rather than the ESI type.
                if (RelatedItem != null && Parent.Parent.Objects.Contains(Index))
                {
                    dataType = null;
                    var mappedObject = Parent.Parent.Objects[Index];
                    if (mappedObject.Items.Contains(SubIndex))
                        dataType = mappedObject.Items[SubIndex].Type;
                }
                return dataType;
            }
        }

        public string Name
        {
            get
            {
                string name = (BasePdoEntry != null && Index != 0) ? BasePdoEntry.Name : string.Empty;
                bool useItemName = true;
                if (BasePdoEntry != null)
                {
                    // The item name replaces the ESI name when the entry is not fixed, not empty
                    // and its current mapping or position differs from the ESI entry. It also does
                    // so when the entry is not fixed and the ESI name is empty; entries without
                    // ESI data always try the item name. An ESI entry remapped from subindex 1 to
                    // 2 therefore shows the new item's name.
                    useItemName = !BasePdoEntry.IsFixed && Index != 0;
                    useItemName &= BasePdoEntry.Index != Index || BasePdoEntry.SubIndex != SubIndex || BasePdoEntry.Position + 1 != mIndexInPdo;
                    useItemName |= !BasePdoEntry.IsFixed && string.IsNullOrEmpty(name);
                }

                if (useItemName && RelatedItem != null && RelatedItem.BitSize == 32)
                {
                    if (Parent.Parent.Objects.Contains(Index))
                    {
                        var mappedObject = Parent.Parent.Objects[Index];
                        if (mappedObject.Items.Contains(SubIndex))
                            name = GetPdoEntryName(mappedObject.Items[SubIndex]);
                    }
                    else if (ObjectTypeItem.RemoveMappingItem.Index == Index &&
                             ObjectTypeItem.RemoveMappingItem.SubIndex == SubIndex &&
                             !Parent.IsFixed)
                    {
                        // A mapping equal to the removal placeholder shows that placeholder's
                        // display name, but only on a PDO that is not fixed.
                        name = ObjectTypeItem.RemoveMappingItem.DisplayName;
                    }
                }
                return name;
            }
        }

        public bool IsFixed
        {
            get
            {
                // An entry is locked when the PDO is fixed, when it lies outside the user data
                // (for example a frame element), or when its mapping subitem is read-only.
                bool isFixed = Parent.IsFixed | !IsUserData;
                if (RelatedItem != null && RelatedItem.BitSize == 32)
                    isFixed |= RelatedItem.Flags.AccessIsReadOnly;
                return isFixed;
            }
        }

        public bool IsUserData
        {
            get
            {
                // Local PDOs count entirely as user data and parameter mappings never do; other
                // PDOs decide by bit offset.
                if (Parent.PdoType == PdoTypeEnum.LocalRxPdo || Parent.PdoType == PdoTypeEnum.LocalTxPdo)
                    return true;
                if (Parent.PdoType == PdoTypeEnum.SafetyParaMapping)
                    return false;
                return GetIsUserData(BitOffs);
            }
        }

        public bool IsStandardData
        {
            get
            {
                // Only local PDOs carry standard signals, and the flag comes from the mapped
                // object's item.
                if (Parent.PdoType != PdoTypeEnum.LocalRxPdo && Parent.PdoType != PdoTypeEnum.LocalTxPdo)
                    return false;
                if (Parent == null || Parent.Parent == null || Parent.Parent.Objects == null)
                    return false;
                if (!Parent.Parent.Objects.Contains(Index))
                    return false;

                var mappedObject = Parent.Parent.Objects[Index];
                if (mappedObject == null || !mappedObject.Items.Contains(SubIndex))
                    return false;

                var mappedItem = mappedObject.Items[SubIndex];
                return mappedItem != null && mappedItem.IsStandardSignalInLocalPdo;
            }
        }

        public int UserDataChannel
        {
            get
            {
                if (!IsUserData)
                    return -1;
                // The module's profile decides which channel a user-data entry belongs to.
                return Parent.Parent.Profile.ChannelOf(this);
            }
        }

        public int UserDataBit
        {
            get
            {
                int bitOffs = BitOffs;
                // For local PDOs the plain offset is returned. For other PDOs the leading 8 bits
                // and the 16 non-user bits in each 32-bit block are removed from the count.
                if (Parent.PdoType == PdoTypeEnum.LocalRxPdo || Parent.PdoType == PdoTypeEnum.LocalTxPdo)
                    return bitOffs;
                if (!GetIsUserData(bitOffs))
                    return -1;

                // Offset 40 gives dataOffs 32 and skips 16 bits, so the result is 16, the first
                // bit of the second data word; offset 8 gives 0.
                int dataOffs = bitOffs - 8;
                int skippedBits = dataOffs / 32 * 16;
                return dataOffs - skippedBits;
            }
        }

        public Pdo Parent { get; private set; }

        internal PdoEntry(Pdo parent, Base.PdoEntry basePdoEntry, ObjectTypeItem relatedItem, int indexInPdo)
        {
            Parent = parent;
            BasePdoEntry = basePdoEntry;
            RelatedItem = relatedItem;
            mIndexInPdo = indexInPdo;

            // When both sources exist, the ESI mapping is written into the subitem, so the object
            // data starts out matching the ESI description.
            if (basePdoEntry != null && relatedItem != null)
                MapTo(basePdoEntry.Index, basePdoEntry.SubIndex, (uint)basePdoEntry.BitLen);
        }

        public List<ObjectTypeItem> GetPossibleMappings()
        {
            // Null means the entry cannot be remapped, either because it has no subitem or because
            // it is fixed.
            if (RelatedItem != null && !IsFixed)
            {
                IProfile profile = Parent.Parent.Profile;
                ObjectTypeCollection objects = Parent.Parent.Objects;
                return profile.GetPossibleMappings(this, objects);
            }
            return null;
        }

        public bool MapTo(ObjectTypeItem item)
        {
            var possibleMappings = GetPossibleMappings();
            if (possibleMappings == null || !possibleMappings.Contains(item))
                return false;
            // Keeps the entry's current bit length from byte 0 of its subitem rather than the new
            // item's size. Returns false when the item is not among the profile's possible
            // mappings.
            return MapTo(item.Index, item.SubIndex, (uint)RelatedItem.Data[0]);
        }

        internal bool MapTo(uint index, uint subIndex, uint bitSize)
        {
            // Each value must fit its field: 16 bits for the index and 8 bits each for the
            // subindex and bit size. Out-of-range input returns false without touching the data.
            // RelatedItem must be set.
            if (index > 0xffff)
                return false;
            if (subIndex > 0xff)
                return false;
            if (bitSize > 0xff)
                return false;

            byte[] data = new byte[4];
            data[0] = (byte)bitSize;
            data[1] = (byte)subIndex;
            data[2] = (byte)(index & 0xff);
            data[3] = (byte)((index >> 8) & 0xff);
            RelatedItem.Data = data;

            // Reads the values back through the getters. The result is false when the subitem is
            // not 32 bits wide, because the getters then report the ESI values.
            return Index == index && SubIndex == subIndex && BitSize == bitSize;
        }

        private bool GetIsUserData(int bitOffs)
        {
            if (Parent.PdoType == PdoTypeEnum.LocalRxPdo || Parent.PdoType == PdoTypeEnum.LocalTxPdo)
                return true;
            if (Parent.PdoType == PdoTypeEnum.SafetyParaMapping)
                return false;
            // The leading 8 bits and the last 32 bits are never user data; between them, each
            // 32-bit block starts with 16 data bits followed by 16 other bits. With a PDO size of
            // 88, offsets 8 and 40 are user data, while 0, 24, 56 and 72 are not.
            if (bitOffs < 8 || bitOffs >= Parent.BitSize - 32)
                return false;
            if ((bitOffs - 8) % 32 >= 16)
                return false;
            return true;
        }

        public static string GetPdoEntryName(ObjectTypeItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            string name = item.DisplayName;
            // Names made of SubIndex and exactly three digits are replaced by the parent's name
            // and the subindex. For example, an item named SubIndex 005 at subindex 5 of a parent
            // named Outputs becomes Outputs(5); a missing parent or parent name throws.
            if (REGEX_REPLACENAMEWITHPARENTNAME.IsMatch(name))
            {
                if (item.Parent != null && item.Parent.Name != null)
                    name = string.Format("{0}({1})", item.Parent.Name, item.SubIndex);
                else
                    throw new ArgumentException("Parent of 'item' is not correctly set.", "item");
            }
            return name;
        }

        /// <summary>
        /// Compiled once and shared by every entry.
        /// </summary>
        private static Regex REGEX_REPLACENAMEWITHPARENTNAME = new Regex(REGEXSTRING_REPLACENAMEWITHPARENTNAME, RegexOptions.Compiled);
    }

    internal static class ProfileFactory
    {
        /// <summary>
        /// A null base profile gives UnknownProfile, and channel profile numbers of 0 are ignored
        /// in every comparison below.
        /// </summary>
        public static IProfile CreateProfile(Base.Profile baseProfile)
        {
            if (baseProfile == null)
                return new UnknownProfile(baseProfile);

            // Without channel infos, only the module's profile number counts, and a missing number
            // is treated as 0.
            if (baseProfile.ChannelInfos.Count == 0)
                return CreateProfile(baseProfile, baseProfile.ProfileNo.HasValue ? baseProfile.ProfileNo.Value : 0);

            var channelProfileNos = baseProfile.ChannelInfos.Select(ci => ci.ProfileNo).Where(p => p != 0);

            // With a nonzero module number, every nonzero channel number must match it, which an
            // empty list also does. The only mix accepted is 402 at module level with all nonzero
            // channels at 5001.
            if (baseProfile.ProfileNo.HasValue && baseProfile.ProfileNo.Value != 0)
            {
                if (channelProfileNos.All(p => p == baseProfile.ProfileNo.Value))
                    return CreateProfile(baseProfile, baseProfile.ProfileNo.Value);

                if (baseProfile.ProfileNo == 402 && channelProfileNos.All(p => p == 5001))
                    return new Cs4xxMdpCombiProfile(baseProfile);

                return new UnknownProfile(baseProfile);
            }

            // Without a module number, the first nonzero channel number decides if all others
            // agree; channels 5001, 0, 5001 give MdpProfile, and 402 with 5001 gives
            // UnknownProfile. All-zero channels give 0 and so UnknownProfile.
            int firstProfileNo = channelProfileNos.FirstOrDefault();
            if (channelProfileNos.All(p => p == firstProfileNo))
                return CreateProfile(baseProfile, firstProfileNo);

            return new UnknownProfile(baseProfile);
        }

        private static IProfile CreateProfile(Base.Profile baseProfile, int profileNo)
        {
            // Only 402 and 5001 map to specific classes; every other number, 0 included, gives
            // UnknownProfile.
            switch (profileNo)
            {
                case 402:
                    return new CsProfile(baseProfile);
                case 5001:
                    return new MdpProfile(baseProfile);
                default:
                    return new UnknownProfile(baseProfile);
            }
        }
    }

    public class SafeDrive
    {
        private Base.SafeDrive BaseSafeDrive { get; set; }

        public VendorSpecific Parent { get; private set; }

        public List<SafeDriveAxis> Axes { get; private set; }

        internal SafeDrive(VendorSpecific parent, Base.SafeDrive baseSafeDrive)
        {
            Parent = parent;
            BaseSafeDrive = baseSafeDrive;
            // Axes are built once, one per base axis and in the same order.
            Axes = new List<SafeDriveAxis>();
            foreach (var baseAxis in baseSafeDrive.Axes)
            {
                var axis = new SafeDriveAxis(this, baseAxis);
                Axes.Add(axis);
            }
        }
    }

    public class SafeDriveAxis
    {
        private Base.SafeDriveAxis BaseAxis { get; set; }

        public SafeDrive Parent { get; private set; }

        public string Name { get { return BaseAxis.Name; } }

        public List<SafeDriveAxisFunction> SafeDriveAxisFunctions { get; private set; }

        public SafeDriveAxisFunction Sto { get; private set; }

        public SafeDriveAxisFunction SafeBrake { get; private set; }

        public SafeDriveAxisFunction SafeIn { get; private set; }

        public SafeDriveAxisFunction Drive { get; private set; }

        public SafeDriveAxisFunction SafeMotion { get; private set; }

        internal SafeDriveAxis(SafeDrive parent, Base.SafeDriveAxis baseAxis)
        {
            Parent = parent;
            BaseAxis = baseAxis;
            SafeDriveAxisFunctions = new List<SafeDriveAxisFunction>();

            // Each function goes into the list and into the shortcut property for its type. If a
            // type appears twice, both stay in the list but the shortcut holds the later one; a
            // shortcut stays null when its type is absent.
            foreach (var baseFunction in BaseAxis.SafeDriveAxisFunctions)
            {
                switch (baseFunction.FunctionType)
                {
                    case Base.SafeDriveAxisFunctionType.STO:
                        var sto = new SafeDriveAxisFunction(this, baseFunction, SafeDriveAxisFunctionType.STO);
                        Sto = sto;
                        SafeDriveAxisFunctions.Add(sto);
                        break;
                    case Base.SafeDriveAxisFunctionType.SafeBrake:
                        var safeBrake = new SafeDriveAxisFunction(this, baseFunction, SafeDriveAxisFunctionType.SafeBrake);
                        SafeBrake = safeBrake;
                        SafeDriveAxisFunctions.Add(safeBrake);
                        break;
                    case Base.SafeDriveAxisFunctionType.SafeIn:
                        var safeIn = new SafeDriveAxisFunction(this, baseFunction, SafeDriveAxisFunctionType.SafeIn);
                        SafeIn = safeIn;
                        SafeDriveAxisFunctions.Add(safeIn);
                        break;
                    case Base.SafeDriveAxisFunctionType.Drive:
                        var drive = new SafeDriveAxisFunction(this, baseFunction, SafeDriveAxisFunctionType.Drive);
                        Drive = drive;
                        SafeDriveAxisFunctions.Add(drive);
                        break;
                    case Base.SafeDriveAxisFunctionType.SafeMotion:
                        var safeMotion = new SafeDriveAxisFunction(this, baseFunction, SafeDriveAxisFunctionType.SafeMotion);
                        SafeMotion = safeMotion;
                        SafeDriveAxisFunctions.Add(safeMotion);
                        break;
                    default:
                        // An unhandled function type aborts construction of this axis, and with it
                        // the enclosing SafeDrive constructor.
                        throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", baseFunction.FunctionType));
                }
            }
        }
    }
}
