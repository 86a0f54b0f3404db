/*
 * Turns one parsed ESI dictionary object into a list of items built from its data type, fills
 * their values and units from the base object's entries, and can pack those items into bytes.
 * ObjectTypeCollection keys these objects by Index and selects the items allowed in a PDO or a
 * safety parameter mapping, based on each item's mapping flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    [System.Diagnostics.DebuggerDisplay("{Index} '{Name}' Items.Count={Items.Count}")]
    public class ObjectType
    {
        public uint Index
        {
            get { return BaseObjectType.Index; }
        }

        public bool IndexDependOnSlot
        {
            get { return BaseObjectType.IndexDependOnSlot; }
        }

        public bool IndexDependOnSlotGroup
        {
            get { return BaseObjectType.IndexDependOnSlotGroup; }
        }


        public string Name
        {
            get { return BaseObjectType.Name; }
        }

        public int BitSize
        {
            get { return BaseObjectType.BitSize; }
        }

        /// <summary>
        /// Filled once by InitObjectTypeItems from the constructor.
        /// </summary>
        public ObjectTypeItemCollection Items { get; protected set; }

        public bool IsAnySafetyMappingFlagSpecified
        {
            get { return Items.Any(i => i.Flags.SafetyMappingSpecified); }
        }

        public Module Parent { get; private set; }

        internal ObjectType(Module parent, Base.ObjectType baseObjectType)
        {
            Parent = parent;
            BaseObjectType = baseObjectType;

            InitObjectTypeItems();
        }

        internal Base.ObjectType BaseObjectType { get; private set; }

        /// <summary>
        /// Chooses how many items to create from the object's data type, then assigns values to
        /// them.
        /// </summary>
        private void InitObjectTypeItems()
        {
            Items = new ObjectTypeItemCollection();

            // The data type is looked up by the object's Type name in the dictionary.
            DataType dt = BaseObjectType.Dictionary.DataTypes[BaseObjectType.Type];
            // Plain, enum and array types each produce one item for the whole object.
            if (dt.Items == null || dt.Items.Length == 0)
            {
                var item = new ObjectTypeItem(this);
                Items.Add(item);
            }
            else if (dt.Items[0] is EnumInfo)
            {
                var item = new ObjectTypeItem(this);
                Items.Add(item);
            }
            else if (dt.Items[0] is ArrayInfo)
            {
                var item = new ObjectTypeItem(this);
                Items.Add(item);
            }
            else if (dt.Items[0] is SubItem)
            {
                // Exactly two sub items where the second has no SubIdx describe a sub index 0
                // entry followed by an array; each element becomes an item, so LBound 1 and 3
                // Elements give element values 1, 2 and 3.
                if (dt.Items.Length == 2 && !((SubItem)dt.Items[1]).SubIdxSpecified)
                {
                    var subItem = dt.Items[1] as SubItem;

                    var arrayInfo = BaseObjectType.Dictionary.DataTypes[subItem.Type].Items[0] as ArrayInfo;

                    var firstItem = new ObjectTypeItem(this, 0);
                    Items.Add(firstItem);

                    for (int i = 0; i < arrayInfo.Elements; ++i)
                    {
                        var item = new ObjectTypeItem(this, 1, arrayInfo.LBound + i);
                        Items.Add(item);
                    }
                }
                else
                {
                    // Otherwise one item is created for each sub item position.
                    for (int i = 0; i < dt.Items.Length; ++i)
                    {
                        var item = new ObjectTypeItem(this, i);
                        Items.Add(item);
                    }
                }
            }

            foreach (ObjectTypeItem item in Items)
            {
                Base.ObjectTypeItem baseItem = null;
                // Base entries are matched by item name; when both sides hold exactly one item
                // they are paired without a name match, and unmatched items keep their constructed
                // values.
                if (BaseObjectType.Items.Contains(item.Name))
                {
                    baseItem = BaseObjectType.Items[item.Name];
                }
                else if (BaseObjectType.Items.Count == 1 && Items.Count == 1)
                {
                    baseItem = BaseObjectType.Items[0];
                }
                if (baseItem != null)
                {
                    // Both the current and the default data start from the ESI default.
                    item.SetData(baseItem.Default, baseItem.Default, baseItem.Min, baseItem.Max);
                    UnitTypeCollection units = BaseObjectType.Dictionary.UnitTypes;
                    item.SetUnit(units.GetUnitName(baseItem.Unit), units.GetUnitSymbol(baseItem.Unit));
                }
            }
        }

        public byte[] GetBytes()
        {
            // Rounds bits up to whole bytes, so BitSize 12 gives 2 bytes.
            int countBytes = (BitSize + 7) / 8;
            byte[] bytes = new byte[countBytes];
            foreach (ObjectTypeItem item in Items)
            {
                // Each item's Data is written at its BitOffs over its BitSize; InsertBits returns
                // the array used from here on.
                bytes = ByteArrayHelper.InsertBits(bytes, item.BitOffs, item.Data, 0, item.BitSize);
            }
            // The array returned by InsertBits must still match the size derived from BitSize, or
            // an exception is thrown.
            if (bytes.Length != countBytes)
            {
                throw new Exception("Calculated and created size differs");
            }
            return bytes;
        }
    }

    /// <summary>
    /// Keyed by Index, so adding two objects with the same Index throws ArgumentException.
    /// </summary>
    public class ObjectTypeCollection : KeyedCollection<uint, ObjectType>
    {
        protected override uint GetKeyForItem(ObjectType item)
        {
            return item.Index;
        }


        public bool IsAnySafetyMappingFlagSpecified
        {
            get { return this.Any(o => o.IsAnySafetyMappingFlagSpecified); }
        }

        /// <summary>
        /// Maps the PDO kind to the required PDO flag and safety flag; local PDO kinds yield an
        /// empty sequence and unknown kinds throw NotImplementedException.
        /// </summary>
        public IEnumerable<ObjectTypeItem> GetMappableItems(PdoTypeEnum pdoType, bool getStandardMappable)
        {
            PdoMappingEnum pdoMapping = PdoMappingEnum.None;
            SafetyMappingEnum safetyMapping = SafetyMappingEnum.None;
            switch (pdoType)
            {
                case PdoTypeEnum.RxPdo:
                    pdoMapping = PdoMappingEnum.r;
                    safetyMapping = SafetyMappingEnum.so;
                    break;
                case PdoTypeEnum.TxPdo:
                    pdoMapping = PdoMappingEnum.t;
                    safetyMapping = SafetyMappingEnum.si;
                    break;
                case PdoTypeEnum.SafetyParaMapping:
                    // pdoMapping stays None, and HasFlag(None) is always true, so every item
                    // passes the PDO flag test here.
                    safetyMapping = SafetyMappingEnum.sp;
                    break;
                case PdoTypeEnum.LocalRxPdo:
                case PdoTypeEnum.LocalTxPdo:
                    return new ObjectTypeItem[0];
                default:
                    throw new NotImplementedException();
            }


            IEnumerable<ObjectTypeItem> result = null;
            // The PDO flag filter is built for safety requests, or for standard requests when some
            // item in the collection has a safety flag.
            if (!getStandardMappable || IsAnySafetyMappingFlagSpecified)
            {
                result =
                    from o in this
                    from i in o.Items
                    where i.Flags.PdoMapping.HasFlag(pdoMapping)
                    select i;
            }
            // For safety requests the extra safety flag filter applies only when some item in the
            // collection has a safety flag; otherwise every PDO-mappable item is returned.
            if (!getStandardMappable && IsAnySafetyMappingFlagSpecified)
            {
                result =
                    from i in result
                    where i.Flags.SafetyMapping.HasFlag(safetyMapping)
                    select i;
            }
            else if (getStandardMappable && result != null)
            {
                result =
                    from i in result
                    where !i.Flags.SafetyMappingSpecified
                    select i;
            }
            return result;
        }
    }

}
