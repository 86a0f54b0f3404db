/*
 * Models one object-dictionary entry: its bit size, type name, optional enum dictionary, and its
 * current, default, minimum and maximum values as byte arrays in BitConverter byte order. Four
 * constructors cover a whole ObjectType, one subitem of a record, one element of an array subitem,
 * and a bare PDO entry. Each constructor resolves a DataType, sizes the data buffer to (BitSize +
 * 7) / 8 bytes, chooses enum or plain setup, adds a FALSE/TRUE enum for BOOL, then builds Flags
 * and reads the Standard property. IsInValidRange guards every write: the Data setter silently
 * skips a rejected value, while ImportData throws FormatException. GetDataString and ExportData
 * turn the bytes back into text, and ImportData parses text into them.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    [System.Diagnostics.DebuggerDisplay("{Index}:{SubIndex} '{DisplayName}'")]
    public class ObjectTypeItem
    {
        #region Static Elements

        /// <summary>
        /// Shared sentinel made by the private constructor. Index and IsRemoveMappingItem recognise
        /// it by reference, and its BitSize, Type and data stay at their defaults.
        /// </summary>
        public static readonly ObjectTypeItem RemoveMappingItem = new ObjectTypeItem();
        const string REMOVE_MAPPING_NAME = "---";
        const string BOOL_DATATYPE = "BOOL";

        /// <summary>
        /// The three patterns are matched against Type. For example, "STRING(9)" counts as a
        /// visible string, "ARRAY [0..7] OF BYTE" as an octet string, and "ARRAY [0..3] OF UINT" as
        /// a Unicode string.
        /// </summary>
        private const string REGEX_VISIBLE_STRING = @"^STRING\([0-9]+\)$";
        private const string REGEX_OCTECT_STRING = @"^ARRAY \[0\.\.[0-9]+\] OF BYTE$";
        private const string REGEX_UNICODE_STRING = @"^ARRAY \[0\.\.[0-9]+\] OF UINT$";


        #endregion


        #region Member Variables

        /// <summary>
        /// The buffer length is fixed once in the constructors and never changes afterwards; the
        /// Data setter and SetData copy into it rather than replacing it.
        /// </summary>
        private byte[] mData;
        /// <summary>
        /// A non-null dictionary is what makes IsEnum true; it maps integer keys to their display
        /// texts.
        /// </summary>
        private Dictionary<int, string> mEnum;
        private Flags mFlags;
        /// <summary>
        /// Set only by the PDO-entry constructor, where it supplies Index because there is no
        /// Parent.
        /// </summary>
        private Base.PdoEntry mBasePdoEntry;

        #endregion


        #region Properties

        /// <summary>
        /// Corresponding ObjectType object
        /// </summary>
        public ObjectType Parent { get; private set; }
        /// <summary>
        /// Index
        /// </summary>
        public uint Index
        {
            // Index is resolved in this order: the sentinel gives 0, then the parent's index, then
            // the PDO entry's index, otherwise 0.
            get
            {
                if (this == RemoveMappingItem)
                    return 0;

                if (Parent != null)
                    return Parent.Index;

                if (mBasePdoEntry != null)
                    return mBasePdoEntry.Index;

                return 0;
            }
        }

        /// <summary>
        /// Item's sub index
        /// </summary>
        public uint SubIndex { get; private set; }
        /// <summary>
        /// Is that ObjectTypeItem's index dependent on its master's slot
        /// </summary>
        public bool IndexDependsOnSlot
        {
            get
            {
                // Items built from a PDO entry have no Parent, so for them this is always false.
                if (Parent == null)
                    return false;

                return Parent.IndexDependOnSlot;
            }
        }

        /// <summary>
        /// Is this ObjectTypeItem's index dependent on its master's slot group
        /// </summary>
        public bool IndexDependsOnSlotGroup
        {
            get
            {
                if (Parent == null)
                    return false;

                return Parent.IndexDependOnSlotGroup;
            }
        }

        /// <summary>
        /// Item's name
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Item's displayed name
        /// </summary>
        public string DisplayName { get; private set; }
        /// <summary>
        /// Allowed minimum data
        /// </summary>
        public byte[] MinData { get; private set; }
        /// <summary>
        /// Allowed maximum data
        /// </summary>
        public byte[] MaxData { get; private set; }
        /// <summary>
        /// Default data
        /// </summary>
        public byte[] DefaultData { get; private set; }
        /// <summary>
        /// Current data
        /// </summary>
        public byte[] Data
        {
            get { return mData; }
            // A value rejected by IsInValidRange is dropped without an error. An accepted value is
            // zero-filled into the existing buffer. For example, with BitSize 16, {0x05} becomes
            // {0x05, 0x00}.
            set
            {
                if (IsInValidRange(value))
                {
                    Array.Clear(mData, 0, mData.Length);
                    Array.Copy(value, mData, Math.Min(mData.Length, value.Length));
                }
            }
        }
        /// <summary>
        /// Item's physical unit symbol
        /// </summary>
        public string UnitSymbol { get; private set; }
        /// <summary>
        /// Item's physical unit name
        /// </summary>
        public string UnitName { get; private set; }

        /// <summary>
        /// Type, e.g. bool, uint8, string
        /// </summary>
        public string Type { get; private set; }
        /// <summary>
        /// Base type
        /// </summary>
        public string BaseType { get; private set; }

        /// <summary>
        /// Size in bits
        /// </summary>
        public int BitSize { get; private set; }
        /// <summary>
        /// Offset in bits
        /// </summary>
        public int BitOffs { get; private set; }
        /// <summary>
        /// Is this an enumeration
        /// </summary>
        public bool IsEnum { get { return (mEnum != null); } }
        /// <summary>
        /// If it is an enumeration, holds a dictionary with enum values and the corresponding names
        /// </summary>
        public Dictionary<int, string> EnumDictionary { get { return mEnum; } }

        /// <summary>
        /// Is it a standard visible string, e.g STRING(9) etc.
        /// </summary>
        public bool IsVisibleString
        {
            get
            {
                if (Type == null)
                    return false;

                Regex re = new Regex(REGEX_VISIBLE_STRING);
                return re.IsMatch(Type);
            }
        }

        /// <summary>
        /// Is it an octet string
        /// </summary>
        public bool IsOctetString
        {
            get
            {
                if (Type == null)
                    return false;

                Regex re = new Regex(REGEX_OCTECT_STRING);
                return re.IsMatch(Type);
            }
        }

        /// <summary>
        /// Is it a unicode string
        /// </summary>
        public bool IsUnicodeString
        {
            get
            {
                if (Type == null)
                    return false;

                Regex re = new Regex(REGEX_UNICODE_STRING);
                return re.IsMatch(Type);
            }
        }

        /// <summary>
        /// Is it any kind of string
        /// </summary>
        public bool IsString
        {
            // True when any one of the three string patterns matches Type.
            get { return (IsVisibleString || IsOctetString || IsUnicodeString); }
        }

        /// <summary>
        /// Is it a signed number
        /// </summary>
        public bool IsSigned
        {
            get
            {
                // REAL and LREAL count as signed, so floating types go down the signed branches
                // before IsFloating is tested. A null or unlisted Type falls through to false.
                switch (Type)
                {
                    case "SINT":
                    case "DINT":
                    case "LINT":
                    case "REAL":
                    case "INT":
                    case "INT24":
                    case "INT40":
                    case "INT48":
                    case "INT56":
                    case "LREAL":
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Is it a floating point number
        /// </summary>
        public bool IsFloating
        {
            get
            {
                switch (Type)
                {
                    case "REAL":
                    case "LREAL":
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the flags of the dataleaf
        /// </summary>
        public Flags Flags { get { return mFlags; } }

        /// <summary>
        /// Indicates that this item is mapping remove item.
        /// </summary>
        /// <remarks>
        /// This item should be added only to the output pdo mapping that corresponds
        /// the output pdo so that the output pdo group object with that index will be
        /// created on TC system start up.
        /// </remarks>
        public bool IsRemoveMappingItem { get { return (this == RemoveMappingItem); } }
        /// <summary>
        /// Is a standard signal mapped in a local PDO.
        /// </summary>
        public bool IsStandardSignalInLocalPdo { get; private set; }
        /// <summary>
        /// Profile defined meaning of this item
        /// </summary>
        public EsiProfileDefinedMeaningFlag EsiProfileDefinedMeaningFlag { get; internal set; }
        /// <summary>
        /// Channel of this item
        /// </summary>
        public int Channel { get; internal set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Remove mapping item constructor
        /// </summary>
        ObjectTypeItem()
        {
            // Only the names are set, so the sentinel has no Parent, no data buffer and BitSize 0.
            this.Name = REMOVE_MAPPING_NAME;
            this.DisplayName = this.Name;
        }

        /// <summary>
        /// Constructs an item from an ObjectType
        /// </summary>
        /// <param name="parent"></param>
        public ObjectTypeItem(ObjectType parent)
        {
            Parent = parent;
            this.Name = this.Parent.Name;
            this.DisplayName = this.Name;

            // The DataTypes lookup is keyed by type name. A whole-object item uses the object's
            // own type.
            DataType dataType = this.Parent.BaseObjectType.Dictionary.DataTypes[this.Parent.BaseObjectType.Type];

            this.BitSize = dataType.BitSize;
            this.BitOffs = 0;
            this.SubIndex = 0;
            this.UnitName = string.Empty;
            this.UnitSymbol = string.Empty;

            // The type is treated as an enumeration exactly when its first Items entry is an
            // EnumInfo.
            if (dataType.Items != null && dataType.Items.Length > 0 && dataType.Items[0] is EnumInfo)
                InitializeEnum(dataType);
            else
                InitializeDataType(dataType);

            // This check does not test IsEnum, so if InitializeEnum set Type to BOOL, its
            // dictionary is replaced by FALSE/TRUE and the data is reset to 0.
            if (this.Type == BOOL_DATATYPE)
                InitializeBoolEnum();
            
            // No subitem flags exist at this level, so only the object's own flags are passed.
            mFlags = new Flags(this.Parent.BaseObjectType.Flags, null, false);
            // Properties come from the DataType here, whereas the subitem constructors read them
            // from the SubItem.
            InitializePropertyBasedProperties(dataType.Properties);
        }

        /// <summary>
        /// Constructor for creating an entry representing a non ARRAY type entry
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="subItemNo"></param>
        public ObjectTypeItem(ObjectType parent, int subItemNo)
        {
            Parent = parent;

            DataType dataType = Parent.BaseObjectType.Dictionary.DataTypes[Parent.BaseObjectType.Type];
            // subItemNo must index a SubItem within the record's Items. For example, subItemNo 2
            // needs at least three items, and the third must be a SubItem.
            if (dataType.Items == null || dataType.Items.Length < subItemNo + 1 || !(dataType.Items[subItemNo] is SubItem))
                throw new ArgumentException("The parent specifies not a DataType representing a RECORD or ARRAY");

            SubItem subItem = dataType.Items[subItemNo] as SubItem;

            BitSize = subItem.BitSize;
            BitOffs = subItem.BitOffs;
            SubIndex = (uint)subItem.SubIdx;
            Name = subItem.Name;
            DisplayName = subItem.DisplayName;

            // An empty or missing display name falls back to the technical name.
            if (string.IsNullOrEmpty(DisplayName))
                DisplayName = Name;

            UnitName = string.Empty;
            UnitSymbol = string.Empty;
            
            
            // The subitem's own type decides between enum and plain setup, not the record type.
            DataType subDataType = Parent.BaseObjectType.Dictionary.DataTypes[subItem.Type];
            if(subDataType != null && subDataType.Items != null && subDataType.Items.Length > 0 && subDataType.Items[0] is EnumInfo)
                InitializeEnum(subDataType);
            else
                InitializeDataType(subDataType);

            // Here an enum-typed BOOL keeps the dictionary read from the ESI data.
            if (!this.IsEnum && this.Type == BOOL_DATATYPE)
                InitializeBoolEnum();

            // The object's flags are combined with the subitem's own flags.
            mFlags = new Flags(Parent.BaseObjectType.Flags, subItem.Flags, true);
            InitializePropertyBasedProperties(subItem.Properties);
        }

        /// <summary>
        /// Constructor for creating an entry representing a single entry in an ARRAY
        /// As a prerequisite, the EsiObject has to represent an ARRAY type
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="subItemNo"></param>
        /// <param name="arrayItemNo"></param>
        public ObjectTypeItem(ObjectType parent, int subItemNo, int arrayItemNo)
        {
            Parent = parent;
            DataType dataType = Parent.BaseObjectType.Dictionary.DataTypes[Parent.BaseObjectType.Type];

            if (dataType.Items == null || dataType.Items.Length < subItemNo + 1 || !(dataType.Items[subItemNo] is SubItem))
                throw new ArgumentException("The parent EsiObject specifies not the SubItemType representing the entries of an ARRAY");

            SubItem subEntry = dataType.Items[subItemNo] as SubItem;
            DataType subDataType = Parent.BaseObjectType.Dictionary.DataTypes[subEntry.Type];

            // The subitem's type must start with an ArrayInfo. The element type is that type's
            // BaseType.
            if (subDataType.Items == null || subDataType.Items.Length == 0 || !(subDataType.Items[0] is ArrayInfo))
                throw new ArgumentException("The SubItem does not specify a Type representing an ARRAY Information");

            ArrayInfo arrayInfo = subDataType.Items[0] as ArrayInfo;
            DataType itemDataType = Parent.BaseObjectType.Dictionary.DataTypes[subDataType.BaseType];

            // The element size is the subitem size split evenly by integer division, and the
            // offset counts from LBound. For example, subitem BitSize 64 with 8 elements gives 8
            // bits each; with LBound 1, arrayItemNo 3 and subitem BitOffs 16, the offset is 16 +
            // (3 - 1) * 8 = 32.
            BitSize = subEntry.BitSize / arrayInfo.Elements;
            BitOffs = subEntry.BitOffs + (arrayItemNo - arrayInfo.LBound) * BitSize;
            // The name uses three zero-padded digits, e.g. arrayItemNo 5 becomes "SubIndex 005".
            Name = string.Format("SubIndex {0:000}", arrayItemNo);
            DisplayName = Name;
            // The element number itself becomes SubIndex, which is also the key in
            // ObjectTypeItemCollection.
            SubIndex = (uint)arrayItemNo;
            UnitName = string.Empty;
            UnitSymbol = string.Empty;

            if (itemDataType != null && itemDataType.Items != null && itemDataType.Items.Length > 0 && itemDataType.Items[0] is EnumInfo)
                InitializeEnum(itemDataType);
            else
                InitializeDataType(itemDataType);

            if (!this.IsEnum && this.Type == BOOL_DATATYPE)
                InitializeBoolEnum();

            mFlags = new Flags(Parent.BaseObjectType.Flags, subEntry.Flags, true);
            InitializePropertyBasedProperties(subEntry.Properties);
        }

        /// <summary>
        /// Builds an item from a PDO entry alone: there is no Parent and no dictionary lookup, so
        /// IsEnum is still false at the BOOL check, and only BOOL gets an enum. Flags are built
        /// from nulls, and the property pass leaves IsStandardSignalInLocalPdo false.
        /// </summary>
        internal ObjectTypeItem(TwinSafe.EsiParser.Base.PdoEntry basePdoEntry)
        {
            mBasePdoEntry = basePdoEntry;
            this.SubIndex = basePdoEntry.SubIndex;
            this.BitSize = basePdoEntry.BitLen;
            this.Name = basePdoEntry.Name;
            this.DisplayName = this.Name;
            this.Type = basePdoEntry.DataType;
            this.BaseType = null;
            // The size is rounded up to whole bytes, e.g. BitLen 1 gives 1 byte and BitLen 12
            // gives 2.
            this.mData = new byte[(this.BitSize + 7) / 8];
            this.SetUnit(string.Empty, string.Empty);
            if (!this.IsEnum && this.Type == BOOL_DATATYPE)
                InitializeBoolEnum();
            this.mFlags = new Flags(null, null, false);
            this.InitializePropertyBasedProperties(null);
        }

        #endregion

        #region Utility Functions

        /// <summary>
        /// Gathers basic information from the dataType DataType
        /// </summary>
        /// <param name="dataType">The DataType from which to gather information</param>
        void InitializeDataType(DataType dataType)
        {
            // For a plain type, Type is the DataType's own name and the data starts as an all-zero
            // buffer. BitSize must already be set, because it sizes the buffer.
            Type = dataType.Name;
            BaseType = dataType.BaseType;
            mData = new byte[(BitSize + 7) / 8];
        }

        /// <summary>
        /// Gathers information on the enumeration in the DataType
        /// </summary>
        /// <param name="dataType">The DataType which holds the enumeration's information</param>
        void InitializeEnum(DataType dataType)
        {
            // Re-checks the callers' condition, because the cast below needs every item to be an
            // EnumInfo.
            if (dataType.Items == null || dataType.Items.Length == 0 || !(dataType.Items[0] is EnumInfo))
                throw new ArgumentException("dataType's Items do not have the correct type");

            DataType baseDataType = null;
            // The base type is looked up through Parent, so this path needs a Parent; the
            // PDO-entry constructor never calls it.
            if (!string.IsNullOrEmpty(dataType.BaseType))
                baseDataType = this.Parent.BaseObjectType.Dictionary.DataTypes[dataType.BaseType];

            // For an enum, Type is the underlying base type name, and BaseType goes one level
            // further down when that type is found.
            Type = dataType.BaseType;
            if (baseDataType != null)
                BaseType = baseDataType.BaseType;

            List<EnumInfo> tempItems = dataType.Items.Cast<EnumInfo>().ToList();

            mEnum = new Dictionary<int, string>();

            // A repeated enum value makes Dictionary.Add throw ArgumentException.
            foreach (EnumInfo current in tempItems)
            {
                mEnum.Add(current.Enum, current.Text);

                // The constructors call this before mData is set, so the first listed enum value
                // becomes the initial data, sized by the BitSize already assigned.
                if (mData == null)
                    mData = GetBytes(current.Enum);
            }
        }

        /// <summary>
        /// Initializes the enum from a boolean specification.
        /// </summary>
        void InitializeBoolEnum()
        {
            // Keys 0 and 1 map to "FALSE" and "TRUE", and the data starts at 0, which is FALSE.
            mEnum = new Dictionary<int, String>();
            mEnum.Add(0, false.ToString().ToUpper());
            mEnum.Add(1, true.ToString().ToUpper());

            mData = GetBytes(0);
        }

        #region Property based members

        /// <summary>
        /// Load the relvant parts of properties collection.
        /// </summary>
        /// <param name="properties">The properties.</param>
        private void InitializePropertyBasedProperties(PropertyCollection properties)
        {
            // Resetting first means a null collection or a missing Standard property leaves the
            // flag false.
            this.IsStandardSignalInLocalPdo = false;

            if (properties == null)
                return;

            if (properties.Contains("Standard"))
            {
                Property standardProperty = properties["Standard"];
                bool standardValue = false;

                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool(standardProperty.Value, out standardValue, false);
                this.IsStandardSignalInLocalPdo = standardValue;
            }
        }

        #endregion

        /// <summary>
        /// Turns a object into a byte[] dependant on the current specified math size
        /// </summary>
        /// <param name="value">value that is to be converted</param>
        /// <returns>Returns the byte[] with the correct data</returns>
        byte[] GetBytes(object value)
        {
            // Turns the value into bytes: a string as UTF-16 little-endian or ASCII depending on
            // IsUnicodeString, a byte array as-is, and an int as BitConverter's 4 bytes. Any other
            // type returns null. The bytes are then cut or zero-padded to (BitSize + 7) / 8. For
            // example, BitSize 12 with int 0x1234 gives {0x34, 0x12}.
            byte[] bytes = null;

            if (value is string)
            {
                string stringValue = value as string;
                if (IsUnicodeString)
                    bytes = Encoding.Unicode.GetBytes(stringValue);
                else
                    bytes = Encoding.ASCII.GetBytes(stringValue);
            }
            else if (value is byte[])
            {
                bytes = value as byte[];
            }
            else if (value is int)
            {
                bytes = BitConverter.GetBytes((int)value);
            }
            else
            {
                return null;
            }

            // A sentinel-sized or BitSize 0 item gives an empty result here.
            byte[] result = new byte[(this.BitSize + 7) / 8];
            Array.Clear(result, 0, result.Length);
            Array.Copy(bytes, result, Math.Min(result.Length, bytes.Length));

            return result;
        }

        /// <summary>
        /// Set this item's data to a specified Int32 value
        /// </summary>
        /// <param name="data">value to be used as data</param>
        public void SetData(int data)
        {
            // An int value goes through GetBytes and is cut to the item's byte size, e.g. 300 on
            // an 8-bit item stores 0x2C.
            SetData(data, null, null, null);
        }

        /// <summary>
        /// Sets this item's data to specified values. Could also be used to set various values like current data, minimum allowed data etc.
        /// </summary>
        /// <param name="data">current object's data</param>
        /// <param name="dflt">default object's data</param>
        /// <param name="min">minimum allowed object's data</param>
        /// <param name="max">maximum allowed object's data</param>
        internal void SetData(object data, object dflt, object min, object max)
        {
            // Each non-null argument fills its own slot, and a null leaves that slot unchanged.
            // Current data is written straight into the buffer without IsInValidRange. Default,
            // min and max get fresh arrays of Data's length, so Data must already exist. Each
            // value must be a string, byte array or int for GetBytes to produce bytes.
            if (data != null)
            {
                byte[] bytes = GetBytes(data);
                Array.Clear(Data, 0, Data.Length);
                Array.Copy(bytes, Data, Math.Min(Data.Length, bytes.Length));
            }

            if (dflt != null)
            {
                DefaultData = new byte[Data.Length];
                byte[] bytes = GetBytes(dflt);
                Array.Clear(DefaultData, 0, DefaultData.Length);
                Array.Copy(bytes, DefaultData, Math.Min(bytes.Length, DefaultData.Length));
            }

            if (min != null)
            {
                MinData = new byte[Data.Length];
                byte[] bytes = GetBytes(min);
                Array.Clear(MinData, 0, MinData.Length);
                Array.Copy(bytes, MinData, Math.Min(bytes.Length, MinData.Length));
            }

            if (max != null)
            {
                MaxData = new byte[Data.Length];
                byte[] bytes = GetBytes(max);
                Array.Clear(MaxData, 0, MaxData.Length);
                Array.Copy(bytes, MaxData, Math.Min(bytes.Length, MaxData.Length));
            }
        }

        /// <summary>
        /// Sets this item's unit name and physical unit symbol
        /// </summary>
        /// <param name="name">Physical unit's name</param>
        /// <param name="symbol">Physical unit's symbol</param>
        internal void SetUnit(string name, string symbol)
        {
            UnitName = name;
            UnitSymbol = symbol;
        }

        /// <summary>
        /// Checks if a data's value is within the valid range
        /// </summary>
        /// <param name="bytes">data to check</param>
        /// <returns>True if data is valid, otherwise False</returns>
        public bool IsInValidRange(byte[] bytes)
        {
            // For strings, only the length is checked: it must fit the buffer, and Unicode needs
            // an even byte count. For example, with a 10-byte buffer, 6 bytes pass, while 11 bytes
            // fail on both counts.
            if (IsString)
                return bytes.Length <= Data.Length && !(IsUnicodeString && bytes.Length % 2 != 0);

            // For enums, the key is read from 1, 2 or 4 bytes according to BitSize, and the value
            // is valid only if that key is listed. Reads of 2 or 4 bytes are signed, so {0x00,
            // 0x80} on a 16-bit enum gives key -32768. BitSize 0 or above 32 throws.
            if (IsEnum)
            {
                int key;

                if (0 < BitSize && BitSize <= 8)
                    key = bytes[0];
                else if (8 < BitSize && BitSize <= 16)
                    key = BitConverter.ToInt16(bytes, 0);
                else if (16 < BitSize && BitSize <= 32)
                    key = BitConverter.ToInt32(bytes, 0);
                else
                    throw new ArgumentException("bytes could not converted to the internally used integer key");

                return EnumDictionary.ContainsKey(key);
            }


            // A numeric value may be shorter than the buffer; it is zero-padded into a scratch
            // copy before the checks.
            if (bytes.Length > Data.Length)
                return false;

            byte[] data = new byte[Data.Length];
            Array.Clear(data, 0, data.Length);
            Array.Copy(bytes, data, bytes.Length);

            // Bits above BitSize must be all zero, or all one when IsSigned allows sign extension.
            // For example, BitSize 12 in 2 bytes tests byte 1 against mask 0xF0: 0x0F passes, 0xFF
            // passes only if signed, and 0x1F fails.
            if (data.Length * 8 > BitSize)
            {
                bool unsigned = true;
                bool signed = IsSigned;
                Byte mask;

                if (BitSize % 8 != 0)
                {
                    Byte d = data[BitSize / 8];
                    mask = 0;
                    for (int i = 0; i < BitSize % 8; i++)
                        mask |= (byte)(1 << i);
                    mask = (byte)~mask;

                    unsigned &= (d & mask) == 0;
                    signed &= (d & mask) == mask;

                    if (!unsigned && !signed)
                        return false;
                }

                // Each whole byte after the one holding the top bit must follow the same all-zero
                // or all-one pattern that is still possible.
                mask = 255;
                for (int i = BitSize / 8 + 1; i < data.Length; i++)
                {
                    Byte d = data[i];

                    unsigned &= (d & mask) == 0;
                    signed &= (d & mask) == mask;

                    if (!unsigned && !signed)
                        return false;
                }
            }

            // Floats are compared as numbers, and missing bounds default to the type's extremes.
            // NaN fails both comparisons and is rejected. Only 32- and 64-bit floats are handled.
            if (IsFloating)
            {
                if (BitSize == 32)
                {
                    float min = (MinData != null) ? BitConverter.ToSingle(MinData, 0) : (float)Single.MinValue;
                    float max = (MaxData != null) ? BitConverter.ToSingle(MaxData, 0) : (float)Single.MaxValue;
                    float flData = BitConverter.ToSingle(data, 0);

                    return (min <= flData && flData <= max);
                }
                else if (BitSize == 64)
                {
                    double min = (MinData != null) ? BitConverter.ToDouble(MinData, 0) : Double.MinValue;
                    double max = (MaxData != null) ? BitConverter.ToDouble(MaxData, 0) : Double.MaxValue;
                    double flData = BitConverter.ToDouble(data, 0);

                    return (min <= flData && flData <= max);
                }
                else
                    throw new NotImplementedException(BitSize + " bits floating point");
            }
            else
            {
                // For integers, the min and max checks each apply only when that bound was set,
                // and the second is skipped once the first fails.
                bool isInValidRange = true;
                if (isInValidRange && MinData != null)
                    isInValidRange &= IsLessOrEqual(MinData, data, IsSigned);
                if (isInValidRange && MaxData != null)
                    isInValidRange &= IsLessOrEqual(data, MaxData, IsSigned);

                return isInValidRange;
            }
        }

        /// <summary>
        /// Compares two equal-length byte arrays as integers, with the last byte as the most
        /// significant. When signed, the top bit of the last byte marks a negative value, and
        /// opposite signs decide at once. Otherwise the bytes are compared from the last down,
        /// which orders same-sign two's-complement values correctly. For example, -2 {0xFE, 0xFF}
        /// and -1 {0xFF, 0xFF} tie on byte 1, and byte 0 gives 0xFE &lt; 0xFF, so true. Equal
        /// arrays return true.
        /// </summary>
        bool IsLessOrEqual(byte[] lower, byte[] upper, bool isSigned)
        {
            if (lower == null)
                throw new ArgumentNullException("lower");
            if (upper == null)
                throw new ArgumentNullException("upper");
            if (lower.Length != upper.Length)
                throw new ArgumentException("lower and upper has to have the same length");
            if (lower.Length == 0)
                throw new ArgumentException("lower and upper has to have at least one entry");

            int length = lower.Length;
            bool isSignedLow = isSigned && ((lower[length - 1] & 0x80) != 0);
            bool isSignedUpper = isSigned && ((upper[length - 1] & 0x80) != 0);

            if (isSignedLow && !isSignedUpper)
                return true;
            if (!isSignedLow && isSignedUpper)
                return false;

            for (int i = length - 1; i >= 0; i--)
            {
                int d = lower[i].CompareTo(upper[i]);
                if (d < 0) return true;
                if (d > 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the data as string, dependent on the type
        /// </summary>
        /// <returns>Returns the data as string</returns>
        public string GetDataString()
        {
            return GetDataStringImpl(Data);
        }

        /// <summary>
        /// Returns the data as string, dependent on the type
        /// </summary>
        /// <returns>Returns the data as string</returns>
        public string GetDataString(byte[] data)
        {
            // Returns null when the caller's array is null or shorter than the item's byte size,
            // e.g. fewer than 2 bytes for BitSize 16.
            int dataSize = (this.BitSize + 7) / 8;
            if (data == null || data.Length < dataSize)
                return null;

            return GetDataStringImpl(data);
        }

        /// <summary>
        /// Returns the data as string, dependent on the type
        /// </summary>
        /// <returns>Returns the data as string</returns>
        private string GetDataStringImpl(byte[] data)
        {
            // Formats by priority: enum, then string, then exact BitSize 8, 16, 32 or 64, and
            // otherwise space-separated hex bytes. isValidData keeps the numeric readers from
            // running past a short array.
            StringBuilder description = new StringBuilder();

            bool isValidData = data.Length >= (this.BitSize + 7) / 8;
            if (IsEnum)
            {
                // Up to 4 bytes are zero-padded into an int key, and the output is the text
                // followed by the key as unsigned, e.g. "TRUE (1)". A key missing from the
                // dictionary makes the indexer throw KeyNotFoundException.
                byte[] value = new byte[4];
                Array.Clear(value, 0, 4);
                Array.Copy(data, value, Math.Min(4, data.Length));
                int key = BitConverter.ToInt32(value, 0);

                Dictionary<int, string> enumDictionary = EnumDictionary;
                description.Append(enumDictionary[key]);
                description.AppendFormat(" ({0})", (uint)key);
            }
            else if (IsString)
            {
                string s = null;

                if (IsUnicodeString)
                    s = Encoding.Unicode.GetString(data);
                else
                    s = Encoding.ASCII.GetString(data);

                // Trailing NUL padding left in the fixed-size buffer is dropped.
                s = s.TrimEnd('\0');
                description.Append(s);
            }
            else if (isValidData && BitSize == 8)
            {
                // Both forms print the raw hex and the decimal value. For example, byte 0xFF shows
                // "0xFF (255)" when unsigned and "0xFF (-1)" when signed.
                if (!IsSigned)
                    description.AppendFormat("0x{0:X2} ({0})", data[0]);
                else
                    description.AppendFormat("0x{0:X2} ({0})", (sbyte)data[0]);
            }
            else if (isValidData && BitSize == 16)
            {
                if (!IsSigned)
                    description.AppendFormat("0x{0:X4} ({0})", BitConverter.ToUInt16(data, 0));
                else
                    description.AppendFormat("0x{0:X4} ({0})", BitConverter.ToInt16(data, 0));
            }
            else if (isValidData && BitSize == 32)
            {
                if (!IsSigned)
                    description.AppendFormat("0x{0:X8} ({0})", BitConverter.ToUInt32(data, 0));
                else if (!IsFloating)
                    description.AppendFormat("0x{0:X8} ({0})", BitConverter.ToInt32(data, 0));
                else
                    description.AppendFormat("0x{0:X8} ({1:G9})", BitConverter.ToInt32(data, 0), BitConverter.ToSingle(data, 0));
            }
            else if (isValidData && BitSize == 64)
            {
                if (!IsSigned)
                    description.AppendFormat("0x{0:X16} ({0})", BitConverter.ToUInt64(data, 0));
                else if (!IsFloating)
                    description.AppendFormat("0x{0:X16} ({0})", BitConverter.ToInt64(data, 0));
                else
                    description.AppendFormat("0x{0:X16} ({1:G17})", BitConverter.ToInt64(data, 0), BitConverter.ToDouble(data, 0));
            }
            else
            {
                // Any other size, e.g. BitSize 12 holding {0x34, 0x02}, prints "34 02"; the final
                // TrimEnd removes the trailing space.
                foreach (byte value in data)
                {
                    description.AppendFormat("{0:X2} ", value);
                }
            }

            return description.ToString().TrimEnd();
        }

        /// <summary>
        /// Exports the data as a string value according to the specified data type.
        /// </summary>
        /// <returns>The data to a string value.</returns>
        public string ExportData()
        {
            // Produces culture-invariant text that ImportData can read back. Unlike GetDataString,
            // numeric cases are chosen by byte size rather than exact BitSize, so BitSize 12
            // exports as a 2-byte UInt16. Sizes 3, 5, 6, 7 and above 8 bytes go to hex binary
            // text.
            string stringData = null;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

            // Only for single values; Vectors and Matrices are ignored
            int size = (this.BitSize + 7) / 8;

            if (this.IsEnum)
            {
                byte[] bytes = new byte[4];
                Array.Clear(bytes, 0, 4);
                Array.Copy(this.Data, bytes, Math.Min(4, this.Data.Length));
                int value = BitConverter.ToInt32(bytes, 0);

                // Enums export only the numeric key, as unsigned decimal, so a key of -1 becomes
                // "4294967295".
                stringData = System.Convert.ToString((uint)value, culture);
            }
            else if (this.IsString)
            {
                string s = null;

                if (IsUnicodeString)
                    s = Encoding.Unicode.GetString(Data);
                else
                    s = Encoding.ASCII.GetString(Data);

                s = s.TrimEnd('\0');

                stringData = s;
            }
            else if (1 == size)
            {
                if (!IsSigned)
                    stringData = System.Convert.ToString((uint)Data[0], culture);
                else
                    stringData = System.Convert.ToString((sbyte)Data[0], culture);
            }
            else if (2 == size)
            {
                if (!IsSigned)
                    stringData = System.Convert.ToString(BitConverter.ToUInt16(Data, 0), culture);
                else
                    stringData = System.Convert.ToString(BitConverter.ToInt16(Data, 0), culture);
            }
            else if (4 == size)
            {
                if (!IsSigned)
                    stringData = System.Convert.ToString(BitConverter.ToUInt32(Data, 0), culture);
                else if (!IsFloating)
                    stringData = System.Convert.ToString(BitConverter.ToInt32(Data, 0), culture);
                else
                    stringData = System.Convert.ToString(BitConverter.ToSingle(Data, 0), culture);
            }
            else if (8 == size)
            {
                if (!IsSigned)
                    stringData = System.Convert.ToString(BitConverter.ToUInt64(Data, 0), culture);
                else if (!IsFloating)
                    stringData = System.Convert.ToString(BitConverter.ToInt64(Data, 0), culture);
                else
                    stringData = System.Convert.ToString(BitConverter.ToDouble(Data, 0), culture);
            }
            else
            {
                stringData = Utilities.ByteArrayHelper.ToHexBinaryString(this.Data);
            }

            return stringData;
        }

        /// <summary>
        /// Imports a string value assuming that it corresponds to this objects data type.
        /// </summary>
        /// <param name="stringValue">The string value corresponding the objects data.</param>
        /// <returns>The data as byte array corresponding this objects data type.</returns>
        public void ImportData(string stringValue)
        {
            // Only for single values; Vectors and Matrices are ignored
            int size = (this.BitSize + 7) / 8;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
            byte[] convertedData = null;

            // The branches follow the same order as the export: string, enum, single bit, then
            // byte size. Every result must pass IsInValidRange, otherwise FormatException is
            // thrown.
            if (this.IsString)
            {
                if (stringValue != null)
                {
                    if (this.IsUnicodeString)
                        convertedData = Encoding.Unicode.GetBytes(stringValue);
                    else
                        convertedData = Encoding.ASCII.GetBytes(stringValue);
                }
            }
            else if (this.IsEnum)
            {
                // A BOOL enum is stored as one byte, 0 or 1.
                if (BOOL_DATATYPE == this.Type)
                {
                    bool boolValue = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseBool(stringValue);

                    convertedData = new byte[1] { Convert.ToByte(boolValue) };
                }
                else
                {
                    // Other enums store the bytes of the parsed value; IsInValidRange then reads
                    // the key from the first 1, 2 or 4 of them.
                    convertedData = BitConverter.GetBytes(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseHexDecValue(stringValue));
                }
            }
            else if (this.BitSize == 1)
            {
                // A non-enum single bit comes from BitConverter.GetBytes(bool), which gives one
                // byte, 0 or 1.
                convertedData = BitConverter.GetBytes(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseBool(stringValue));
            }
            else if (1 == size)
            {
                convertedData = new byte[1];

                if (!IsSigned)
                {
                    byte value;
                    // The out variable's type picks the TryParseHexDecValue overload, and so the
                    // accepted range; a failed parse becomes FormatException.
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData[0] = value;
                }
                else
                {
                    sbyte value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData[0] = (byte)value;
                }
            }
            else if (2 == size)
            {
                if (!IsSigned)
                {
                    ushort value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
                else
                {
                    short value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
            }
            else if (4 == size)
            {
                if (!IsSigned)
                {
                    uint value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
                else if (!IsFloating)
                {
                    int value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
                else
                {
                    float value;
                    // Floats are parsed as decimal text with NumberStyles.Any in the invariant
                    // culture, not through the hex/decimal helper.
                    if (!float.TryParse(stringValue, System.Globalization.NumberStyles.Any, culture, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
            }
            else if (8 == size)
            {
                if (!IsSigned)
                {
                    ulong value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
                else if (!IsFloating)
                {
                    long value;
                    if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
                else
                {
                    double value;
                    if (!double.TryParse(stringValue, System.Globalization.NumberStyles.Any, culture, out value))
                        throw new System.FormatException();

                    convertedData = BitConverter.GetBytes(value);
                }
            }
            else
            {
                // Sizes with no numeric format, such as 3, 5, 6, 7 or more than 8 bytes, take hex
                // binary text, matching the export.
                convertedData = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.ParseHexBinary(stringValue);
            }

            // Validating here makes an out-of-range value throw, instead of being silently dropped
            // by the Data setter.
            if (!this.IsInValidRange(convertedData))
                throw new System.FormatException();

            // The setter copies into the existing buffer, zero-filling any bytes the converted
            // data does not cover.
            this.Data = convertedData;
        }

        #endregion
    }
}
