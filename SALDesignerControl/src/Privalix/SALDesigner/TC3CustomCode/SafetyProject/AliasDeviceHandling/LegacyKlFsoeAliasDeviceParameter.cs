/*
 * Holds one device parameter addressed by index and subindex. Construction accepts only BOOL or
 * BIT data with a one-byte data array. Names are kept per LCID, and the value sits in a byte
 * buffer sized from BitSize. A 0/1 enum map labels the value for GetDataString and ExportData;
 * without a map the bytes are rendered as hex. ImportData parses a string, checks that it fits
 * BitSize, and then stores it through the Data setter. Clone builds a new instance with copied
 * data, names and enum map.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class LegacyKlFsoeAliasDeviceParameter : ICloneable
    {
        #region Fields
        /// <summary>
        /// Localized names keyed by LCID. The Name property picks among them, and AddName refuses
        /// duplicate keys.
        /// </summary>
        private Dictionary<int, string> mNames;

        private Dictionary<int, string> mEnumDictionary;
        /// <summary>
        /// Its length is fixed at construction. The Data setter copies into it and never
        /// reallocates it.
        /// </summary>
        private byte[] mData;
        #endregion

        #region Constructors

        public LegacyKlFsoeAliasDeviceParameter(uint index, uint subIndex, byte[] data, string dataType, int bitSize, int bitOffs)
        {
            // Any other data type throws NotImplementedException.
            if (("BOOL" != dataType) && ("BIT" != dataType))
            {
                throw new NotImplementedException(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_OtherDataTypesNotImplement);
            }

            // The initial value must be exactly one byte; otherwise ArgumentException is thrown.
            if (1 != data.Length)
            {
                throw new ArgumentException(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_DataArrayLength1);
            }

            this.mNames = new Dictionary<int, string>();
            // The buffer size is the bit size rounded up to whole bytes: 1 bit gives 1 byte, 9
            // bits give 2 bytes, and 0 bits give 0 bytes. It must exist before Data is assigned,
            // because the setter writes into it.
            this.mData = new byte[(bitSize + 7) / 8];

            this.Index = index;
            this.SubIndex = subIndex;
            this.Data = data;
            this.DataType = dataType;
            this.BitSize = bitSize;
            this.BitOffs = bitOffs;

            if ("BOOL" == DataType || "BIT" == DataType)
            {
                // Gives BOOL and BIT parameters the 0/1 label map, which makes IsEnum true.
                InitializeBoolEnum();
            }
        }

        public LegacyKlFsoeAliasDeviceParameter(uint index, uint subIndex, byte[] data, string dataType, int bitSize, int bitOffs, int lcId, string name)
            : this(index, subIndex, data, dataType, bitSize, bitOffs)
        {
            mNames.Add(lcId, name);
        }

        #endregion

        #region Properties

        public byte[] Data
        {
            get
            {
                return mData;
            }
            set
            {
                // The buffer is cleared first, so a shorter value is zero-padded and a longer one
                // is truncated. For example, a 2-byte buffer set to {0xAB} holds {0xAB, 0x00}. A
                // null value throws after the buffer has already been cleared.
                Array.Clear(mData, 0, mData.Length);

                Array.Copy(value, mData, Math.Min(value.Length, mData.Length));
            }
        }

        public string DataType { get; private set; }

        public uint Index { get; private set; }

        public uint SubIndex { get; private set; }

        public int BitSize { get; private set; }

        public int BitOffs { get; private set; }

        public string Name
        {
            get
            {
                // Lookup order: the current culture's LCID, then 1033, then the first key the
                // dictionary enumerates, and finally an empty string when no names exist.
                Int32 lcId = CultureInfo.CurrentCulture.LCID;

                if (mNames.ContainsKey(lcId))
                {
                    return mNames[lcId];
                }

                const int enLcId = 1033;

                if (mNames.ContainsKey(enLcId))
                {
                    return mNames[enLcId];
                }

                if (mNames.Count > 0)
                {
                    return mNames[mNames.Keys.ElementAt(0)];
                }

                return string.Empty;
            }
        }

        public bool IsEnum
        {
            get
            {
                return (null != mEnumDictionary) && (0 < mEnumDictionary.Count);
            }
        }

        public Dictionary<int, string> EnumDictionary
        {
            get
            {
                return mEnumDictionary;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns false and changes nothing when the LCID already has a name or when the name is
        /// blank.
        /// </summary>
        public bool AddName(int lcId, string name)
        {
            if (mNames.ContainsKey(lcId))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            mNames.Add(lcId, name);

            return true;
        }

        protected void InitializeBoolEnum()
        {
            // Keys 0 and 1 map to the upper-cased bool texts, "FALSE" and "TRUE".
            mEnumDictionary = new Dictionary<int, string>();

            const int falseValue = 0;

            const int trueValue = 1;

            mEnumDictionary.Add(falseValue, false.ToString().ToUpper());

            mEnumDictionary.Add(trueValue, true.ToString().ToUpper());
        }

        public void SetData(Int32 data)
        {
            // BitConverter uses host byte order. On a little-endian host the low byte comes first,
            // so with a one-byte buffer SetData(1) stores {0x01} and SetData(256) stores {0x00},
            // because the higher bytes are dropped.
            byte[] byteBuffer = BitConverter.GetBytes(data);

            Array.Clear(Data, 0, Data.Length);

            Array.Copy(byteBuffer, Data, Math.Min(byteBuffer.Length, Data.Length));
        }

        public string GetDataString()
        {
            StringBuilder dataBuilder = new StringBuilder();

            // Up to four data bytes are zero-extended into an Int32 and looked up in the enum map.
            // For example, {0x01} gives "TRUE (1)". A value with no label, such as {0x02}, throws
            // KeyNotFoundException.
            if (IsEnum)
            {
                byte[] int32Bytes = new byte[4];

                Array.Clear(int32Bytes, 0, 4);

                Array.Copy(Data, int32Bytes, Math.Min(4, Data.Length));

                int enumIndex = BitConverter.ToInt32(int32Bytes, 0);

                Dictionary<int, string> enumDictionary = EnumDictionary;

                dataBuilder.Append(enumDictionary[enumIndex]);

                dataBuilder.AppendFormat(" ({0})", (uint)enumIndex);
            }
            else
            {
                // Each byte is written as two hex digits followed by a space, and the last space
                // is trimmed, so {0x0A, 0xFF} gives "0A FF".
                foreach (Byte b in Data)
                {
                    dataBuilder.AppendFormat("{0:X2} ", b);
                }
            }

            return dataBuilder.ToString().TrimEnd();
        }

        public string ExportData()
        {
            string exportData = null;

            if (IsEnum)
            {
                byte[] int32Bytes = new byte[4];

                Array.Clear(int32Bytes, 0, 4);

                Array.Copy(Data, int32Bytes, Math.Min(4, Data.Length));

                // For enum parameters the raw value is exported as an unsigned decimal number, for
                // example "1" for TRUE.
                exportData = Convert.ToString((UInt32)BitConverter.ToInt32(int32Bytes, 0));
            }
            else
            {
                exportData = ByteArrayHelper.ToHexBinaryString(Data);
            }

            return exportData;
        }

        public void ImportData(string stringValue)
        {
            byte[] importData = null;

            int byteLength = (BitSize + 7) / 8;

            // One-bit values are parsed as booleans. BitConverter.GetBytes(bool) yields one byte,
            // either 0 or 1.
            if (1 == BitSize)
            {
                importData = BitConverter.GetBytes(StringParsing.ParseBool(stringValue));
            }
            else if (IsEnum)
            {
                byte[] valueBytes = BitConverter.GetBytes(StringParsing.ParseHexDecValue(stringValue));

                // Bytes of the parsed number beyond the parameter's byte length must be zero;
                // otherwise the value does not fit and FormatException is thrown.
                if (valueBytes.Skip(byteLength).Any(b => 0 != b))
                {
                    throw new FormatException();
                }

                importData = valueBytes.Take(byteLength).ToArray();
            }
            else
            {
                importData = StringParsing.ParseHexBinary(stringValue);
            }

            // Input validation: data has to be in the range defined by BitSize
            if (importData.Length > byteLength)
            {
                throw new FormatException();
            }

            // After the length check, this branch is reached only when the input fills every byte
            // and BitSize is not a multiple of 8, so the last byte holds unused high bits. For
            // BitSize 1 the mask becomes ~0x01 = 0xFE: a last byte of 0x01 passes and 0x02 throws.
            if ((importData.Length * 8) > BitSize)
            {
                byte bitMask = 0;

                for (int count = 0; count < (BitSize % 8); count++)
                {
                    bitMask |= (byte)(1 << count);
                }

                bitMask = (byte)~bitMask;

                if (0 != (bitMask & importData[byteLength - 1]))
                {
                    throw new FormatException();
                }
            }

            // Input shorter than the buffer is zero-padded by the Data setter.
            Data = importData;
        }

        public object Clone()
        {
            // The data is copied so the clone does not share the source's array.
            byte[] newDataArray = new byte[Data.Length];

            Array.Copy(Data, newDataArray, Data.Length);

            LegacyKlFsoeAliasDeviceParameter copiedDeviceParameter = new LegacyKlFsoeAliasDeviceParameter(Index, SubIndex, newDataArray, DataType, BitSize, BitOffs);

            foreach (KeyValuePair<Int32, String> pair in mNames)
            {
                copiedDeviceParameter.AddName(pair.Key, pair.Value);
            }

            // The constructor built a fresh bool map. It is reset here and replaced by an
            // entry-by-entry copy of the source's map, so the clone's map is null exactly when the
            // source's is.
            copiedDeviceParameter.mEnumDictionary = null;

            if (null != this.mEnumDictionary)
            {
                copiedDeviceParameter.mEnumDictionary = new Dictionary<int, string>();

                foreach (var keyValuePair in mEnumDictionary)
                {
                    copiedDeviceParameter.mEnumDictionary.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            return copiedDeviceParameter;
        }

        #endregion
    }
}
