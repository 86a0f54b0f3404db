/*
 * A WPF dialog that edits a private working copy of a caller's byte array through several linked
 * views: decimal, hex, float, enum choice, string, and space-separated hex bytes. A constructor
 * fixes the mode (bytes, float, string or enum) and the bit size. Each view's setter parses its
 * text and hands the resulting bytes to DataInternal, which masks them to BitSize and raises
 * PropertyChanged for every view, so the other boxes refresh. Focus handlers record which box is
 * being edited, so that box's getter keeps its text instead of reformatting it. OK copies the
 * working copy back into the caller's array; the bool buttons write 0 or 1 into that array
 * directly and close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs
{
    public partial class ByteArrayEditorDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the constructors and read by the Is...Enabled, Is...ReadOnly and ...Visibility
        /// properties to decide which views the dialog offers; Unknown is left only by the private
        /// constructor alone.
        /// </summary>
        protected enum ByteArrayEditorDialogType { Unknown, Bytes, Enum, String, Float }

        /// <summary>
        /// Tracks which editable control has keyboard focus; while a control is tracked, its value
        /// getter returns the last text it accepted instead of rebuilding it from the bytes.
        /// </summary>
        protected enum ElementHasFocus { None, Dec, Hex, Float, Enum, String, HexBinary }

        private ByteArrayEditorDialogType mType = ByteArrayEditorDialogType.Unknown;
        /// <summary>
        /// mDataExternal is the caller's array and is written only by OK or a bool button;
        /// mDataInternal is the same-length working copy that every view edits.
        /// </summary>
        private byte[] mDataExternal = null, mDataInternal = null;
        /// <summary>
        /// Lazily built per-byte mask derived from BitSize and the working array's length; the
        /// BitSize setter sets it back to null so it is rebuilt.
        /// </summary>
        private byte[] mDataMask = null;
        private int mBitSize = 0;
        private Encoding mStringEncoding = null;
        /// <summary>
        /// Enum value-to-name map; its keys also decide signed decimal display and whether the bool
        /// buttons show.
        /// </summary>
        private Dictionary<int, string> mEnumDict = null;
        /// <summary>
        /// Command behind the bool buttons; created in the private constructor and disposed in
        /// OnClosed.
        /// </summary>
        private DelegateCommand mBoolButtonCmd = null;
        private ElementHasFocus mElementHasFocus = ElementHasFocus.None;

        // DecValue values
        private bool mIsDecSigned = false;
        /// <summary>
        /// Text last shown or accepted by the decimal box; returned unchanged while that box has
        /// focus.
        /// </summary>
        private string mDecEditing = null;

        // HexValue values
        private string mHexEditing = null;

        // FloatValue values
        private string mFloatEditing = null;

        // StringValue values
        private string mStringEditing = null;

        // HexBinaryValue values
        private string mHexBinaryEditing = null;
        /// <summary>
        /// Number of bytes the hex-binary view currently represents, published through
        /// HexBinaryByteSize.
        /// </summary>
        private int mHexBinaryByteSize = 0;

        /// <summary>
        /// Every public constructor chains here, so the XAML is loaded and the bool command exists
        /// before Data, BitSize and the mode are set.
        /// </summary>
        private ByteArrayEditorDialog()
        {
            InitializeComponent();

            mBoolButtonCmd = new DelegateCommand(
                (param) => SetBoolValue(param),
                (param) => CanSetBoolValue(param));
        }

        /// <summary>
        /// Float mode needs exactly 4 bytes for 32 bits or 8 bytes for 64 bits; any other bit size
        /// is rejected. Other modes only need enough bits, e.g. bitSize 12 accepts 2 bytes (16
        /// bits) but throws for 1 byte (8 bits).
        /// </summary>
        public ByteArrayEditorDialog(byte[] data, int bitSize, bool isSigned, bool isFloat)
            : this()
        {
            if (isFloat)
            {
                if (32 == bitSize && data.Length != 4)
                {
                    throw new System.ArgumentException("\"data\" must contain exact \"bitSize\" bits");
                }
                if (64 == bitSize && data.Length != 8)
                {
                    throw new System.ArgumentException("\"data\" must contain exact \"bitSize\" bits");
                }
                if (32 != bitSize && 64 != bitSize)
                {
                    throw new System.ArgumentException("\"bitSize\" must be either 32 or 64 bits");
                }

                mType = ByteArrayEditorDialogType.Float;
            }
            else
            {
                if (data.Length * 8 < bitSize)
                {
                    throw new System.ArgumentException("\"data\" must contain at least \"bitSize\" bits");
                }

                mIsDecSigned = isSigned;
                mType = ByteArrayEditorDialogType.Bytes;
            }

            // Data copies the array into the working copy; BitSize only clears the mask cache, and
            // the mask is built later from the working copy's length.
            this.Data = data;
            this.BitSize = bitSize;

            // Bindings resolve against this dialog's own properties, and the data context is
            // assigned only after mode and data are in place.
            this.DataContext = this;
        }

        public ByteArrayEditorDialog(byte[] data, int bitSize, bool isSigned)
            : this(data, bitSize, isSigned, false)
        {
        }

        public ByteArrayEditorDialog(byte[] data, int bitSize)
            : this(data, bitSize, false)
        {
        }

        /// <summary>
        /// Bit size defaults to the whole array, e.g. 3 bytes give 24 bits, unsigned, in bytes
        /// mode.
        /// </summary>
        public ByteArrayEditorDialog(byte[] data)
            : this(data, data.Length * 8)
        {
        }

        /// <summary>
        /// String mode has no size checks; the bit size is the whole array, so the mask is all
        /// 0xFF, and a null encoding leaves the string view disabled.
        /// </summary>
        public ByteArrayEditorDialog(byte[] data, Encoding stringEncoding)
            : this()
        {
            this.Data = data;
            this.BitSize = data.Length * 8;
            this.StringEncoding = stringEncoding;
            mType = ByteArrayEditorDialogType.String;

            this.DataContext = this;
        }

        /// <summary>
        /// Enum mode shows signed decimals when any key is negative, e.g. keys {-1, 0, 1} make the
        /// decimal view signed while {0, 1, 2} do not.
        /// </summary>
        public ByteArrayEditorDialog(byte[] data, int bitSize, Dictionary<int, string> enumDict)
            : this()
        {
            if (data.Length * 8 < bitSize)
            {
                throw new System.ArgumentException("\"data\" must contain at least \"bitSize\" bits");
            }

            this.Data = data;
            this.BitSize = bitSize;
            mEnumDict = enumDict;
            mIsDecSigned = enumDict.Keys.Any((i) => { return i < 0; });
            mType = ByteArrayEditorDialogType.Enum;

            this.DataContext = this;
        }

        public ByteArrayEditorDialog(byte[] data, Dictionary<int, string> enumDict)
            : this(data, data.Length * 8, enumDict)
        {
        }

        #region Properties

        /// <summary>
        /// Protected setter used only by the constructors; clearing mDataMask forces DataMask to
        /// rebuild for the new size.
        /// </summary>
        public int BitSize
        {
            get
            {
                return mBitSize;
            }
            protected set
            {
                mBitSize = value;
                mDataMask = null;
            }
        }

        /// <summary>
        /// Builds one mask byte per working byte: 0xFF while at least 8 bits remain, then the low
        /// bits of the partial byte, then 0x00. Example: BitSize 12 with a 3-byte array gives 0xFF,
        /// 0x0F, 0x00.
        /// </summary>
        protected byte[] DataMask
        {
            get
            {
                if (null == mDataMask)
                {
                    mDataMask = new byte[this.DataInternal.Length];
                    int bitSize = this.BitSize;

                    for (int i = 0; i < mDataMask.Length; i++)
                    {
                        if (8 <= bitSize)
                        {
                            mDataMask[i] = 0xFF;
                            bitSize -= 8;
                        }
                        else if (0 < bitSize && bitSize < 8)
                        {
                            // Sets bits bitSize-1 down to 0, e.g. 4 remaining bits produce 0x0F,
                            // and leaves bitSize at 0, so later bytes take the 0x00 branch.
                            while (0 < bitSize)
                            {
                                mDataMask[i] |= (byte)(1 << (bitSize - 1));
                                bitSize--;
                            }
                        }
                        else
                        {
                            mDataMask[i] = 0x00;
                        }
                    }
                }

                return mDataMask;
            }
        }

        /// <summary>
        /// The setter never changes the working array's length: extra bytes in value are dropped,
        /// and missing bytes become zero. Notifications fire only when the bytes differ, compared
        /// before masking. Example: current {0x12, 0x34} and value {0x12} differ because the 0x34
        /// would be cleared, giving {0x12, 0x00}.
        /// </summary>
        protected byte[] DataInternal
        {
            get
            {
                return mDataInternal;
            }
            set
            {
                bool diff = false;
                int i;

                // Compares the bytes both arrays share.
                for (i = 0; !diff && i < System.Math.Min(value.Length, mDataInternal.Length); i++)
                {
                    diff |= (value[i] != mDataInternal[i]);
                }

                // Working bytes beyond value's length count as unchanged only when they are
                // already zero, because the assignment would clear them.
                for (; !diff && i < mDataInternal.Length; i++)
                {
                    diff |= (0 != mDataInternal[i]);
                }

                if (diff)
                {
                    Array.Clear(mDataInternal, 0, mDataInternal.Length);
                    Array.Copy(value, mDataInternal, Math.Min(value.Length, mDataInternal.Length));

                    // Masking clears every bit above BitSize, so no view can store bits outside
                    // the value's width.
                    for (i = 0; i < mDataInternal.Length; i++)
                    {
                        mDataInternal[i] &= this.DataMask[i];
                    }

                    // Every view name is raised so all bound boxes re-read; a focused box keeps
                    // its text because its getter checks mElementHasFocus.
                    this.OnPropertyChanged("Data");
                    this.OnPropertyChanged("DecValue");
                    this.OnPropertyChanged("HexValue");
                    this.OnPropertyChanged("FloatValue");
                    this.OnPropertyChanged("EnumValue");
                    this.OnPropertyChanged("StringValue");
                    this.OnPropertyChanged("HexBinaryValue");
                }
            }
        }

        /// <summary>
        /// The getter returns the caller's own array, which stays untouched until OK or a bool
        /// button. The setter works only once and copies into a new working array of the same
        /// length; a second call throws.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return mDataExternal;
            }
            protected set
            {
                if (null == mDataExternal)
                {
                    mDataExternal = value;
                    mDataInternal = new byte[value.Length];
                    Array.Copy(value, mDataInternal, value.Length);
                }
                else
                {
                    throw new Exception("Data can only be set once.");
                }
            }
        }

        #region Dec value

        /// <summary>
        /// Decimal view exists only in bytes and enum modes, for widths up to 8 bits or exactly 14,
        /// 16, 32 or 64; e.g. 12 bits disables it while 14 bits enables it.
        /// </summary>
        public bool IsDecEnabled
        {
            get
            {
                return (ByteArrayEditorDialogType.Bytes == mType || ByteArrayEditorDialogType.Enum == mType)
                    && (8 >= this.BitSize || 14 == this.BitSize || 16 == this.BitSize || 32 == this.BitSize || 64 == this.BitSize);
            }
        }

        /// <summary>
        /// In enum mode the number is shown but changed only through the combo box.
        /// </summary>
        public bool IsDecReadOnly
        {
            get
            {
                return this.IsDecEnabled && ByteArrayEditorDialogType.Enum == mType;
            }
        }


        #region DecValue support members

        private bool IsDecSigned
        {
            get
            {
                return mIsDecSigned;
            }
        }

        #endregion


        /// <summary>
        /// When the box is not focused, the text is rebuilt from the working bytes. Signed display
        /// needs an exact width of 8, 16, 32 or 64 with a matching array length. Unsigned display
        /// takes the smallest type covering the width. Example: bytes {0xFF, 0xFF} at 16 bits show
        /// "-1" signed and "65535" unsigned; any other combination shows an empty string.
        /// </summary>
        public string DecValue
        {
            get
            {
                if (ElementHasFocus.Dec != mElementHasFocus)
                {
                    if (this.IsDecSigned)
                    {
                        if (0 < this.BitSize && 8 == this.BitSize && 1 == DataInternal.Length)
                        {
                            mDecEditing = ((sbyte)DataInternal[0]).ToString();
                        }
                        else if (8 < this.BitSize && 16 == this.BitSize && 2 == DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToInt16(DataInternal, 0).ToString();
                        }
                        else if (16 < this.BitSize && 32 == this.BitSize && 4 == DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToInt32(DataInternal, 0).ToString();
                        }
                        else if (32 < this.BitSize && 64 == this.BitSize && 8 == DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToInt64(DataInternal, 0).ToString();
                        }
                        else
                        {
                            mDecEditing = string.Empty;
                        }
                    }
                    else
                    {
                        if (0 < this.BitSize && 8 >= this.BitSize && 1 <= DataInternal.Length)
                        {
                            mDecEditing = DataInternal[0].ToString();
                        }
                        else if (8 < this.BitSize && 16 >= this.BitSize && 2 <= DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToUInt16(DataInternal, 0).ToString();
                        }
                        else if (16 < this.BitSize && 32 >= this.BitSize && 4 <= DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToUInt32(DataInternal, 0).ToString();
                        }
                        else if (32 < this.BitSize && 64 >= this.BitSize && 8 <= DataInternal.Length)
                        {
                            mDecEditing = BitConverter.ToUInt64(DataInternal, 0).ToString();
                        }
                        else
                        {
                            mDecEditing = string.Empty;
                        }
                    }
                }

                return mDecEditing;
            }
            // Accepts only optional +/- followed by digits. The "int" group keeps the sign, so
            // TryParse sees "-5". A minus sign is honoured only for signed values of exact width.
            // Unsigned input, even in signed mode, is parsed as the unsigned type of the width's
            // range, e.g. "200" at signed 8 bits stores 0xC8, which reads back as -56.
            set
            {
                if (mDecEditing != value)
                {
                    Regex reNumMask = new Regex(@"^(?<int>(?<sign>\+|\-)?[0-9]+)$");
                    Match match = reNumMask.Match(value);

                    if (match.Success)
                    {
                        string sInt = match.Groups["int"].Value;
                        string sSign = match.Groups["sign"].Value;

                        byte[] data = null;

                        // A negative value on an unsigned view, or at a width without an exact
                        // signed type, leaves data null, so the input is ignored.
                        if ("-" == sSign && this.IsDecSigned)
                        {
                            if (8 == this.BitSize && 1 == DataInternal.Length)
                            {
                                sbyte temp;

                                if (sbyte.TryParse(sInt, out temp))
                                {
                                    data = new byte[] { (byte)temp };
                                }
                            }
                            else if (16 == this.BitSize && 2 == DataInternal.Length)
                            {
                                Int16 temp;

                                if (Int16.TryParse(sInt, out temp))
                                {
                                    data = BitConverter.GetBytes(temp);
                                }
                            }
                            else if (32 == this.BitSize && 4 == DataInternal.Length)
                            {
                                Int32 temp;

                                if (Int32.TryParse(sInt, out temp))
                                {
                                    data = BitConverter.GetBytes(temp);
                                }
                            }
                            else if (64 == this.BitSize && 8 == DataInternal.Length)
                            {
                                Int64 temp;

                                if (Int64.TryParse(sInt, out temp))
                                {
                                    data = BitConverter.GetBytes(temp);
                                }
                            }
                        }
                        else if ("-" != sSign)
                        {
                            // Starts from zeros at the working length so bytes above the parsed
                            // type's size stay clear.
                            data = new byte[DataInternal.Length];
                            Array.Clear(data, 0, data.Length);

                            if (0 < this.BitSize && 8 >= this.BitSize && 1 <= DataInternal.Length)
                            {
                                byte temp;

                                if (byte.TryParse(sInt, out temp))
                                {
                                    data[0] = temp;
                                }
                                else
                                {
                                    data = null;
                                }
                            }
                            else if (8 < this.BitSize && 16 >= this.BitSize && 2 <= DataInternal.Length)
                            {
                                UInt16 temp;

                                if (UInt16.TryParse(sInt, out temp))
                                {
                                    Array.Copy(System.BitConverter.GetBytes(temp), data, 2);
                                }
                                else
                                {
                                    data = null;
                                }
                            }
                            else if (16 < this.BitSize && 32 >= this.BitSize && 4 <= DataInternal.Length)
                            {
                                UInt32 temp;

                                if (UInt32.TryParse(sInt, out temp))
                                {
                                    Array.Copy(System.BitConverter.GetBytes(temp), data, 4);
                                }
                                else
                                {
                                    data = null;
                                }
                            }
                            else if (32 < this.BitSize && 64 >= this.BitSize && 8 <= DataInternal.Length)
                            {
                                UInt64 temp;

                                if (UInt64.TryParse(sInt, out temp))
                                {
                                    Array.Copy(System.BitConverter.GetBytes(temp), data, 8);
                                }
                                else
                                {
                                    data = null;
                                }
                            }
                            else
                            {
                                data = null;
                            }
                        }

                        // Every parsed byte must fit inside the mask, and any byte beyond the mask
                        // must be zero. Example: unsigned 12 bits on a little-endian machine:
                        // "4095" gives {0xFF, 0x0F} and passes, while "4096" gives {0x00, 0x10}
                        // and fails against mask 0x0F; a rejected value changes nothing.
                        if (null != data)
                        {
                            bool bBitsMatch = true;
                            int i;

                            for (i = 0; bBitsMatch && i < System.Math.Min(data.Length, this.DataMask.Length); i++)
                            {
                                if ((data[i] & this.DataMask[i]) != data[i])
                                {
                                    bBitsMatch = false;
                                }
                            }

                            for (; bBitsMatch && i < data.Length; i++)
                            {
                                // ANDing with zero yields zero, so this fails for any nonzero byte
                                // past the mask.
                                if ((data[i] & (byte)0) != data[i])
                                {
                                    bBitsMatch = false;
                                }
                            }

                            if (bBitsMatch)
                            {
                                this.DataInternal = data;
                                // Keeps the text as typed, e.g. "+007", as the box's content while
                                // it stays focused.
                                mDecEditing = value;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Hex value

        /// <summary>
        /// Hex view covers bytes, enum and float modes up to 64 bits, and is read-only in enum
        /// mode.
        /// </summary>
        public bool IsHexEnabled
        {
            get
            {
                return (ByteArrayEditorDialogType.Bytes == mType || ByteArrayEditorDialogType.Enum == mType || ByteArrayEditorDialogType.Float == mType)
                    && 64 >= this.BitSize;
            }
        }

        public bool IsHexReadOnly
        {
            get
            {
                return this.IsHexEnabled && ByteArrayEditorDialogType.Enum == mType;
            }
        }

        /// <summary>
        /// Pads to two digits per working byte, not per bit width: a 3-byte array with 12 bits
        /// builds "0x{0:X6}", so 0xABC shows as "0x000ABC". The bytes are copied into a buffer of
        /// 1, 2, 4 or 8 bytes by width range, masked, and read with BitConverter; widths of 0 or
        /// above 64 give an empty string.
        /// </summary>
        public string HexValue
        {
            get
            {
                if (ElementHasFocus.Hex != mElementHasFocus)
                {
                    string sHexFormat = string.Format("0x{{0:X{0}}}", this.DataInternal.Length * 2);
                    mHexEditing = string.Empty;

                    byte[] data = null;
                    Func<byte[], string> fnFormatData;

                    if (0 < this.BitSize && 8 >= this.BitSize)
                    {
                        data = new byte[1];
                        fnFormatData = (bytes) =>
                        {
                            // The single-byte case masks again inside the formatter, so only bits
                            // within BitSize are shown.
                            return string.Format(sHexFormat, bytes[0] & this.DataMask[0]);
                        };
                    }
                    else if (8 < this.BitSize && 16 >= this.BitSize)
                    {
                        data = new byte[2];
                        fnFormatData = (bytes) =>
                        {
                            return string.Format(sHexFormat, System.BitConverter.ToUInt16(bytes, 0));
                        };
                    }
                    else if (16 < this.BitSize && 32 >= this.BitSize)
                    {
                        data = new byte[4];
                        fnFormatData = (bytes) =>
                        {
                            return string.Format(sHexFormat, System.BitConverter.ToUInt32(bytes, 0));
                        };
                    }
                    else if (32 < this.BitSize && 64 >= this.BitSize)
                    {
                        data = new byte[8];
                        fnFormatData = (bytes) =>
                        {
                            return string.Format(sHexFormat, System.BitConverter.ToUInt64(bytes, 0));
                        };
                    }
                    else
                    {
                        fnFormatData = (bytes) => string.Empty;
                    }

                    if (null != data)
                    {
                        Array.Copy(this.DataInternal, data, System.Math.Min(this.DataInternal.Length, data.Length));

                        int i;

                        for (i = 0; i < System.Math.Min(data.Length, this.DataMask.Length); i++)
                        {
                            data[i] &= this.DataMask[i];
                        }

                        // Buffer bytes past the working array (e.g. a 3-byte string array read as
                        // 4 bytes) stay zero.
                        for (; i < data.Length; i++)
                        {
                            data[i] &= 0;
                        }
                    }

                    mHexEditing = fnFormatData(data);
                }

                return mHexEditing;
            }
            // Accepts hex digits with an optional "0x" or "x" prefix. The digits are parsed into
            // the unsigned type of the width's range and checked against the mask in the same way
            // as the decimal setter. On success the text is kept as "0x" plus the digits typed,
            // e.g. "xff" becomes "0xff"; the padded form returns when the box loses focus.
            set
            {
                Regex reHexMask = new Regex(@"^(?<hexPrefix>(0x|x))?(?<hex>[0-9a-fA-F]+){1}$");
                Match match = reHexMask.Match(value);

                if (match.Success)
                {
                    string sHex = match.Groups["hex"].Value;

                    byte[] data = new byte[DataInternal.Length];
                    Array.Clear(data, 0, data.Length);

                    if (0 < this.BitSize && 8 >= this.BitSize && 1 <= DataInternal.Length)
                    {
                        byte temp;

                        if (byte.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        {
                            data[0] = temp;
                        }
                        else
                        {
                            data = null;
                        }
                    }
                    else if (8 < this.BitSize && 16 >= this.BitSize && 2 <= DataInternal.Length)
                    {
                        UInt16 temp;

                        if (UInt16.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        {
                            Array.Copy(System.BitConverter.GetBytes(temp), data, 2);
                        }
                        else
                        {
                            data = null;
                        }
                    }
                    else if (16 < this.BitSize && 32 >= this.BitSize && 4 <= DataInternal.Length)
                    {
                        UInt32 temp;

                        if (UInt32.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        {
                            Array.Copy(System.BitConverter.GetBytes(temp), data, 4);
                        }
                        else
                        {
                            data = null;
                        }
                    }
                    else if (32 < this.BitSize && 64 >= this.BitSize && 8 <= DataInternal.Length)
                    {
                        UInt64 temp;

                        if (UInt64.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        {
                            Array.Copy(System.BitConverter.GetBytes(temp), data, 8);
                        }
                        else
                        {
                            data = null;
                        }
                    }
                    else
                    {
                        data = null;
                    }

                    if (null != data)
                    {
                        bool bBitsMatch = true;
                        int i;

                        for (i = 0; bBitsMatch && i < System.Math.Min(data.Length, this.DataMask.Length); i++)
                        {
                            if ((data[i] & this.DataMask[i]) != data[i])
                            {
                                bBitsMatch = false;
                            }
                        }

                        for (; bBitsMatch && i < data.Length; i++)
                        {
                            if ((data[i] & (byte)0) != data[i])
                            {
                                bBitsMatch = false;
                            }
                        }

                        if (bBitsMatch)
                        {
                            this.DataInternal = data;
                            mHexEditing = string.Format("0x{0}", sHex);
                        }
                    }
                }
            }
        }

        #endregion

        #region Float value

        /// <summary>
        /// Collapsed unless the dialog was built in float mode with 32 or 64 bits.
        /// </summary>
        public System.Windows.Visibility FloatVisibility
        {
            get
            {
                if (!this.IsFloatEnabled)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsFloatEnabled
        {
            get
            {
                return ByteArrayEditorDialogType.Float == mType && (32 == this.BitSize || 64 == this.BitSize);
            }
        }

        /// <summary>
        /// Read-only whenever the float view is disabled.
        /// </summary>
        public bool IsFloatReadOnly
        {
            get
            {
                return !this.IsFloatEnabled;
            }
        }

        /// <summary>
        /// "G9" and "G17" give enough significant digits for float and double to round-trip, so
        /// reopening shows the same bits. Values are read from the working bytes only at an exact
        /// width and length; otherwise the text is empty.
        /// </summary>
        public string FloatValue
        {
            get
            {
                if (ElementHasFocus.Float != mElementHasFocus)
                {
                    if (32 == this.BitSize && 4 == this.DataInternal.Length)
                    {
                        mFloatEditing = System.BitConverter.ToSingle(this.DataInternal, 0).ToString("G9");
                    }
                    else if (64 == this.BitSize && 8 == this.DataInternal.Length)
                    {
                        mFloatEditing = System.BitConverter.ToDouble(this.DataInternal, 0).ToString("G17");
                    }
                    else
                    {
                        mFloatEditing = string.Empty;
                    }
                }

                return mFloatEditing;
            }
            // Parses with the current culture; the encoded bytes must match the working length
            // exactly, so only float mode can store through here. The float-mode mask is all 0xFF,
            // so DataInternal keeps every bit.
            set
            {
                if (value != mFloatEditing)
                {
                    byte[] data = null;

                    if (32 == this.BitSize && 4 == this.DataInternal.Length)
                    {
                        float temp;

                        if (float.TryParse(value, out temp))
                        {
                            data = System.BitConverter.GetBytes(temp);
                        }
                    }
                    else if (64 == this.BitSize && 8 == DataInternal.Length)
                    {
                        double temp;

                        if (double.TryParse(value, out temp))
                        {
                            data = System.BitConverter.GetBytes(temp);
                        }
                    }

                    if (null != data && data.Length == DataInternal.Length)
                    {
                        this.DataInternal = data;
                        mFloatEditing = value;
                    }
                }
            }
        }

        #endregion

        #region Enum value

        /// <summary>
        /// The combo box appears only in enum mode and is never read-only.
        /// </summary>
        public Visibility EnumVisibility
        {
            get
            {
                if (ByteArrayEditorDialogType.Enum != mType)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsEnumEnabled
        {
            get
            {
                return Visibility.Visible == this.EnumVisibility;
            }
        }

        public bool IsEnumReadOnly
        {
            get
            {
                return false;
            }
        }

        #region EnumValue support members

        /// <summary>
        /// Dictionary the combo box lists; null outside enum mode.
        /// </summary>
        public Dictionary<int, string> EnumItems
        {
            get
            {
                return mEnumDict;
            }
        }

        /// <summary>
        /// Reads the current key from the working bytes: up to 8 bits as an unsigned byte (0xFF
        /// gives 255), up to 16 as a signed Int16, up to 32 as a signed Int32. Wider values return
        /// 0 outside enum mode and throw in enum mode. The constructor's length check ensures
        /// enough bytes for each read.
        /// </summary>
        public int SelectedEnumItem
        {
            get
            {
                if (0 < this.BitSize && 8 >= this.BitSize)
                {
                    return DataInternal[0];
                }
                else if (8 < this.BitSize && 16 >= this.BitSize)
                {
                    return System.BitConverter.ToInt16(this.DataInternal, 0);
                }
                else if (16 < this.BitSize && 32 >= this.BitSize)
                {
                    return System.BitConverter.ToInt32(this.DataInternal, 0);
                }

                if (ByteArrayEditorDialogType.Enum != mType)
                {
                    return 0;
                }

                throw new System.Exception();
            }
            set
            {
                // GetBytes yields 4 bytes; DataInternal keeps only as many as the working array
                // holds (the low-order ones on a little-endian machine) and then masks them.
                this.DataInternal = System.BitConverter.GetBytes(value);
            }
        }

        #endregion

        #endregion

        #region String value

        /// <summary>
        /// Protected setter; a null encoding disables and locks the string view.
        /// </summary>
        public Encoding StringEncoding
        {
            get
            {
                return mStringEncoding;
            }
            protected set
            {
                mStringEncoding = value;
            }
        }

        public Visibility StringVisibility
        {
            get
            {
                if (ByteArrayEditorDialogType.String != mType)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsStringEnabled
        {
            get
            {
                return Visibility.Visible == this.StringVisibility && null != this.StringEncoding;
            }
        }

        public bool IsStringReadOnly
        {
            get
            {
                return !this.IsStringEnabled;
            }
        }

        /// <summary>
        /// Decodes the whole working array and trims NUL characters from both ends, e.g. ASCII
        /// {0x41, 0x42, 0x00, 0x00} shows "AB".
        /// </summary>
        public string StringValue
        {
            get
            {
                if (ElementHasFocus.String != mElementHasFocus)
                {
                    if (null != this.StringEncoding)
                    {
                        mStringEditing = this.StringEncoding.GetString(this.DataInternal).Trim(new char[1] { '\0' });
                    }
                    else
                    {
                        mStringEditing = string.Empty;
                    }
                }

                return mStringEditing;
            }
            // Encodes the text and decodes it again; any mismatch means a character could not be
            // represented, so the input is dropped. The encoded bytes must fit in the working
            // array, e.g. "ABCDE" in ASCII (5 bytes) is rejected for a 4-byte array, while shorter
            // text leaves zeros in the remaining bytes.
            set
            {
                if (null != StringEncoding && mStringEditing != value)
                {
                    byte[] data = this.StringEncoding.GetBytes(value);

                    // Check whether all chars could be encoded
                    if (this.StringEncoding.GetString(data) != value)
                    {
                        return;
                    }

                    bool bBitsMatch = ((data.Length <= DataInternal.Length));

                    for (int i = 0; bBitsMatch && i < data.Length; i++)
                    {
                        if ((data[i] & DataMask[i]) != data[i])
                        {
                            bBitsMatch = false;
                        }
                    }

                    if (bBitsMatch)
                    {
                        this.DataInternal = data;
                        mStringEditing = value;
                    }
                }
            }
        }

        #endregion

        #region HexBinaryValue value

        /// <summary>
        /// Hex-binary view is always shown, but it is editable only in bytes and float modes.
        /// </summary>
        public bool IsHexBinaryEnabled
        {
            get
            {
                return true;
            }
        }

        public bool IsHexBinaryReadOnly
        {
            get
            {
                return this.IsHexBinaryEnabled && (ByteArrayEditorDialogType.Bytes != mType && ByteArrayEditorDialogType.Float != mType);
            }
        }

        /// <summary>
        /// Shows the bytes needed to cover BitSize, capped at the array length, two hex digits
        /// each, e.g. 12 bits need (12+7)/8 = 2 bytes and show "AB 0C". Reading this value updates
        /// HexBinaryByteSize, which raises its own notification.
        /// </summary>
        public string HexBinaryValue
        {
            get
            {
                if (ElementHasFocus.HexBinary != mElementHasFocus)
                {
                    this.HexBinaryByteSize = System.Math.Min(this.DataInternal.Length, (this.BitSize + 7) / 8);

                    StringBuilder sbOutput = new StringBuilder();

                    for (int i = 0; i < this.HexBinaryByteSize; i++)
                    {
                        sbOutput.AppendFormat("{0:X2} ", this.DataInternal[i]);
                    }

                    mHexBinaryEditing = sbOutput.ToString().TrimEnd();
                }

                return mHexBinaryEditing;
            }
            // The first pattern allows only hex digits and whitespace, with at least one digit;
            // the second strips everything else. An odd digit count gets a trailing "0", so "ABC"
            // becomes bytes AB C0. Input longer than the array is rejected, and missing bytes
            // become zero. On success HexBinaryByteSize becomes the typed byte count, e.g. "AB"
            // for a 2-byte value gives 1.
            set
            {
                if (mHexBinaryEditing != value)
                {
                    Regex reHexBinaryMask1 = new Regex(@"^(\s*[0-9a-fA-F])+\s*$");
                    Regex reHexBinaryMask2 = new Regex(@"[^0-9a-fA-F]");

                    if (reHexBinaryMask1.Match(value).Success)
                    {
                        string sHexBinary = reHexBinaryMask2.Replace(value, "");

                        if (1 == sHexBinary.Length % 2)
                        {
                            sHexBinary += "0";
                        }

                        bool bBitsMatch = sHexBinary.Length / 2 <= DataInternal.Length;

                        if (!bBitsMatch)
                        {
                            return;
                        }

                        byte[] data = new byte[DataInternal.Length];
                        Array.Clear(data, 0, data.Length);

                        for (int i = 0; i < sHexBinary.Length; i += 2)
                        {
                            string sHexByte = sHexBinary.Substring(i, 2);
                            // Byte.Parse always gets exactly two hex digits here, because the
                            // string was filtered and padded to an even length.
                            data[i / 2] = Byte.Parse(sHexByte, System.Globalization.NumberStyles.HexNumber);
                        }

                        for (int i = 0; i < DataMask.Length && bBitsMatch; i++)
                        {
                            if ((data[i] & DataMask[i]) != data[i])
                            {
                                bBitsMatch = false;
                            }
                        }

                        if (bBitsMatch)
                        {
                            this.DataInternal = data;
                            mHexBinaryEditing = value;
                            this.HexBinaryByteSize = sHexBinary.Length / 2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notifies only on a real change, so repeated reads of HexBinaryValue do not trigger more
        /// notifications.
        /// </summary>
        public int HexBinaryByteSize
        {
            get
            {
                return mHexBinaryByteSize;
            }
            protected set
            {
                if (mHexBinaryByteSize != value)
                {
                    mHexBinaryByteSize = value;
                    this.OnPropertyChanged("HexBinaryByteSize");
                }
            }
        }

        #endregion

        #region BitSize radio buttons

        /// <summary>
        /// The radio getters reflect the fixed BitSize; every setter ignores its value and
        /// re-raises all six, so clicking a radio button can never change the size and the bindings
        /// snap back.
        /// </summary>
        public bool IsBitSize01Checked
        {
            get
            {
                return 1 == BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        public bool IsBitSize08Checked
        {
            get
            {
                return 8 == BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        public bool IsBitSize16Checked
        {
            get
            {
                return 16 == BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        public bool IsBitSize32Checked
        {
            get
            {
                return 32 == BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        public bool IsBitSize64Checked
        {
            get
            {
                return 64 == BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        /// <summary>
        /// Checked for any size not offered as its own button, e.g. 12 or 24 bits.
        /// </summary>
        public bool IsBitSizeOtherChecked
        {
            get
            {
                return 1 != BitSize &&
                       8 != BitSize &&
                      16 != BitSize &&
                      32 != BitSize &&
                      64 != BitSize;
            }
            set
            {
                this.ResetRadioBoxes();
            }
        }

        #endregion

        #region Bool value

        /// <summary>
        /// Bool buttons are hidden in string mode. In enum mode they show only when the keys
        /// include 0 and 1 and the map has at most two entries, i.e. exactly {0, 1}. They are
        /// visible in bytes and float modes.
        /// </summary>
        public Visibility BoolVisibility
        {
            get
            {
                if (ByteArrayEditorDialogType.String == mType)
                {
                    return Visibility.Collapsed;
                }
                else if (ByteArrayEditorDialogType.Enum == mType)
                {
                    if (!mEnumDict.Keys.Contains(0) || !mEnumDict.Keys.Contains(1))
                    {
                        return Visibility.Collapsed;
                    }
                }

                if (ByteArrayEditorDialogType.Enum == mType && 2 < mEnumDict.Count)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Both bool buttons mirror BoolVisibility, so each is enabled exactly when the buttons are
        /// visible.
        /// </summary>
        public bool Bool0IsEnabled
        {
            get
            {
                return Visibility.Visible == this.BoolVisibility;
            }
        }

        public bool Bool1IsEnabled
        {
            get
            {
                return Visibility.Visible == this.BoolVisibility;
            }
        }

        public ICommand BoolButtonCmd
        {
            get
            {
                return mBoolButtonCmd;
            }
        }

        /// <summary>
        /// Disposes the bool command once and nulls the field before the base close handling runs.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (null != mBoolButtonCmd)
            {
                mBoolButtonCmd.Dispose();
                mBoolButtonCmd = null;
            }

            base.OnClosed(e);
        }

        #endregion

        #endregion

        /// <summary>
        /// The working copy has the same length as the caller's array and is already masked, so
        /// this copy writes back exactly the edited value before closing with a true result.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // copy internal data values to external data array
            System.Array.Copy(this.DataInternal, this.Data, this.Data.Length);

            this.DialogResult = true;
        }

        /// <summary>
        /// Takes a string parameter parsed as a boolean and writes straight into the caller's
        /// array, skipping the working copy and the mask: every byte is cleared and the first set
        /// to 0x01 for true, e.g. a 4-byte array becomes {1, 0, 0, 0}; then the dialog closes with
        /// a true result.
        /// </summary>
        private void SetBoolValue(object param)
        {
            bool newValue;

            if (null != param && param is string)
            {
                if (Boolean.TryParse((string)param, out newValue))
                {
                    Array.Clear(this.Data, 0, this.Data.Length);

                    if (newValue)
                    {
                        this.Data[0] = 0x01;
                    }

                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Returns false for a non-string or unparsable parameter or when the bool buttons are
        /// hidden. Because Bool0IsEnabled and Bool1IsEnabled both mirror BoolVisibility, the later
        /// checks never change the outcome once visibility passes.
        /// </summary>
        private bool CanSetBoolValue(object param)
        {
            bool newValue;

            if (null != param && param is string)
            {
                if (Boolean.TryParse((string)param, out newValue))
                {
                    if (Visibility.Visible != BoolVisibility)
                    {
                        return false;
                    }

                    if (newValue && !Bool0IsEnabled)
                    {
                        return false;
                    }

                    if (!newValue && !Bool1IsEnabled)
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records the focused text box so its value getter stops reformatting while the user
        /// types; e.Handled stops further handling of the routed event once a tracked box is
        /// matched.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox senderTextBox = sender as TextBox;

            if (senderTextBox == mDecTextBox)
            {
                mElementHasFocus = ElementHasFocus.Dec;
                e.Handled = true;
            }
            else if (senderTextBox == mHexTextBox)
            {
                mElementHasFocus = ElementHasFocus.Hex;
                e.Handled = true;
            }
            else if (senderTextBox == mStringTextBox)
            {
                mElementHasFocus = ElementHasFocus.String;
                e.Handled = true;
            }
            else if (senderTextBox == mHexBinaryTextBox)
            {
                mElementHasFocus = ElementHasFocus.HexBinary;
                e.Handled = true;
            }
            else if (senderTextBox == mFloatTextBox)
            {
                mElementHasFocus = ElementHasFocus.Float;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clearing the focus state lets getters rebuild text from the bytes again. Hex and
        /// hex-binary also raise their own change, so a typed "0xff" becomes padded, e.g. "0x00FF"
        /// for a 2-byte array, as soon as focus leaves.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox senderTextBox = sender as TextBox;

            if (senderTextBox == mDecTextBox)
            {
                mElementHasFocus = ElementHasFocus.None;
                e.Handled = true;
            }
            else if (senderTextBox == mHexTextBox)
            {
                mElementHasFocus = ElementHasFocus.None;
                this.OnPropertyChanged("HexValue");
                e.Handled = true;
            }
            else if (senderTextBox == mStringTextBox)
            {
                mElementHasFocus = ElementHasFocus.None;
                e.Handled = true;
            }
            else if (senderTextBox == mHexBinaryTextBox)
            {
                mElementHasFocus = ElementHasFocus.None;
                this.OnPropertyChanged("HexBinaryValue");
                e.Handled = true;
            }
        }

        /// <summary>
        /// The enum combo box is tracked like the text boxes, but SelectedEnumItem never reads this
        /// state.
        /// </summary>
        private void ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;

            if (senderComboBox == mEnumComboBox)
            {
                mElementHasFocus = ElementHasFocus.Enum;
                e.Handled = true;
            }
        }

        private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;

            if (senderComboBox == mEnumComboBox)
            {
                mElementHasFocus = ElementHasFocus.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises all six radio properties so every button re-reads its checked state from BitSize.
        /// </summary>
        protected void ResetRadioBoxes()
        {
            this.OnPropertyChanged("IsBitSize01Checked");
            this.OnPropertyChanged("IsBitSize08Checked");
            this.OnPropertyChanged("IsBitSize16Checked");
            this.OnPropertyChanged("IsBitSize32Checked");
            this.OnPropertyChanged("IsBitSize64Checked");
            this.OnPropertyChanged("IsBitSizeOtherChecked");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
