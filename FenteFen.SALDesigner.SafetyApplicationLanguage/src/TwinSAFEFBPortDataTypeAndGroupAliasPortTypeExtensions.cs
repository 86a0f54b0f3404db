/*
 * Lookup tables and value handling for port data types and group alias port types. For data types,
 * switches give bit size, signedness, kind and range. GetValidValue and the long overload of
 * ProduceString build a low-bit mask from GetBitSize to fit or print a 64-bit value, while the
 * byte-array overload decodes the leading bytes as the typed integer. Group port types are sorted
 * into inputs, outputs and error outputs by fixed case lists. Every switch throws
 * NotImplementedException for a value it does not list, so a new enum member must be added to each
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class TwinSAFEFBPortDataTypeExtensions
    {
        /// <summary>
        /// Gets the bit size of a data type.
        /// </summary>
        public static int GetBitSize(this TwinSAFEFBPortDataType value)
        {
            // NONE has width 0, so the masks built from it in GetValidValue and ProduceString are
            // empty.
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return 0;
                case TwinSAFEFBPortDataType.BOOL: return 1;
                case TwinSAFEFBPortDataType.UINT: return 16;
                case TwinSAFEFBPortDataType.UDINT: return 32;
                case TwinSAFEFBPortDataType.INT: return 16;
                case TwinSAFEFBPortDataType.DINT: return 32;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        /// <summary>
        /// Is the data type signed or unsigned?
        /// </summary>
        public static bool IsSigned(this TwinSAFEFBPortDataType value)
        {
            // Only INT and DINT are signed; GetValidValue uses this to decide whether the top bit
            // is treated as a sign.
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return false;
                case TwinSAFEFBPortDataType.BOOL: return false;
                case TwinSAFEFBPortDataType.UINT: return false;
                case TwinSAFEFBPortDataType.UDINT: return false;
                case TwinSAFEFBPortDataType.INT: return true;
                case TwinSAFEFBPortDataType.DINT: return true;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        public static bool IsAnalogValue(this TwinSAFEFBPortDataType value)
        {
            // Every numeric type counts as analog; NONE is neither analog nor bool.
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return false;
                case TwinSAFEFBPortDataType.BOOL: return false;
                case TwinSAFEFBPortDataType.UINT: return true;
                case TwinSAFEFBPortDataType.UDINT: return true;
                case TwinSAFEFBPortDataType.INT: return true;
                case TwinSAFEFBPortDataType.DINT: return true;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        public static bool IsBoolValue(this TwinSAFEFBPortDataType value)
        {
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return false;
                case TwinSAFEFBPortDataType.BOOL: return true;
                case TwinSAFEFBPortDataType.UINT: return false;
                case TwinSAFEFBPortDataType.UDINT: return false;
                case TwinSAFEFBPortDataType.INT: return false;
                case TwinSAFEFBPortDataType.DINT: return false;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        // A port's PortDataType domain property holds its TwinSAFEFBPortDataType as an int.
        public static int GetBitSize(this int portDataType)
        {
            return ((TwinSAFEFBPortDataType)portDataType).GetBitSize();
        }

        public static bool IsAnalogValue(this int portDataType)
        {
            return ((TwinSAFEFBPortDataType)portDataType).IsAnalogValue();
        }

        public static bool IsBoolValue(this int portDataType)
        {
            return ((TwinSAFEFBPortDataType)portDataType).IsBoolValue();
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public static long GetMinValue(this TwinSAFEFBPortDataType value)
        {
            // Ranges are returned as long so that UDINT's 4294967295 and DINT's -2147483648 both
            // fit one return type.
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return 0;
                case TwinSAFEFBPortDataType.BOOL: return 0;                                  
                case TwinSAFEFBPortDataType.INT: return short.MinValue;
                case TwinSAFEFBPortDataType.UINT: return ushort.MinValue;
                case TwinSAFEFBPortDataType.DINT: return int.MinValue;
                case TwinSAFEFBPortDataType.UDINT: return uint.MinValue;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public static long GetMaxValue(this TwinSAFEFBPortDataType value)
        {
            switch (value)
            {
                case TwinSAFEFBPortDataType.NONE: return 0;
                case TwinSAFEFBPortDataType.BOOL: return 1;
                case TwinSAFEFBPortDataType.INT: return short.MaxValue;
                case TwinSAFEFBPortDataType.UINT: return ushort.MaxValue;
                case TwinSAFEFBPortDataType.DINT: return int.MaxValue;
                case TwinSAFEFBPortDataType.UDINT: return uint.MaxValue;
                default: throw new System.NotImplementedException(value.ToString());
            }
        }

        /// <summary>
        /// Gets a valid (masked) value.
        /// </summary>
        public static long GetValidValue(this TwinSAFEFBPortDataType portDataType, long value)
        {
            // Fits value into the type's width. Bits above the width are cleared, or, for a signed
            // type whose sign bit is set, filled with ones so the result is the negative number
            // those low bits encode.
            long validVal = value;

            // create mask for valid bits
            ulong validBitsMask = 0;
            // For INT this loop builds 0xFFFF; for NONE (width 0) it builds 0, so NONE always
            // yields 0.
            for (int i = 0; i < portDataType.GetBitSize(); i++)
            {
                validBitsMask |= (1UL << i);
            }

            // calculate sign mask
            ulong signMask = 0;
            if (portDataType.IsSigned())
            {
                // Shift binds looser than minus, so this is 1 << (width - 1): 0x8000 for INT,
                // 0x80000000 for DINT.
                signMask = (1UL << portDataType.GetBitSize() - 1);
            }

            // is value negative
            if (((long)signMask & value) != 0)
            {
                // Sign bit set: the inverted mask covers every bit above the width, and OR-ing
                // sets them. INT 0x18000 becomes 0xFFFF...8000, which is -32768; -1 stays -1.
                validBitsMask = ~validBitsMask;
                validVal |= (long)validBitsMask;
            }
            else
            {
                // Positive or unsigned: bits above the width are dropped. UINT 70000 (0x11170)
                // becomes 0x1170 = 4464, UDINT -1 becomes 4294967295, and BOOL keeps only bit 0.
                validVal &= ((long)validBitsMask);
            }

            return validVal;
        }

        /// <summary>
        /// Produces the value as a string.
        /// </summary>
        public static string ProduceString(this TwinSAFEFBPortDataType portDataType, long val)
        {
            // BOOL prints through bool.ToString, and any non-zero value counts as true.
            switch (portDataType)
            {
                case TwinSAFEFBPortDataType.BOOL: { if (val != 0) { return true.ToString(); } else { return false.ToString(); } }
                case TwinSAFEFBPortDataType.UINT:
                case TwinSAFEFBPortDataType.UDINT:
                case TwinSAFEFBPortDataType.INT:
                case TwinSAFEFBPortDataType.DINT:
                {
                    int cnt = portDataType.GetBitSize();          // 16 bit
                    int cnt_in_bytes = (cnt + 7) / 8;          // 16/8 => 2 bytes
                    string fmt = string.Format("0x{{0:X{0}}} ({{1}})", cnt_in_bytes * 2);   // 2 bytes => "0x{0:X2} ({0})" => "0x{0:X4} ({1})"

                    ulong validBitsMask = 0;
                    for (int i = 0; i < cnt; i++)
                    {
                        validBitsMask |= (1UL << i);
                    }

                    // Casting to ulong keeps the two's-complement bits, so the hex part shows the
                    // value at the type's width while the decimal part shows val unchanged: INT -1
                    // prints as 0xFFFF (-1).
                    ulong valUnsignedBits = (ulong)val;
                    valUnsignedBits = valUnsignedBits & validBitsMask;

                    return string.Format(fmt, valUnsignedBits, val);
                }
                case TwinSAFEFBPortDataType.NONE: return string.Empty;
                default: throw new System.NotImplementedException(portDataType.ToString());
            }
        }

        /// <summary>
        /// Produces the value as a string.
        /// </summary>
        public static string ProduceString(this TwinSAFEFBPortDataType portDataType, byte[] val, string fmtfmt)
        {
            // NONE returns an empty string before a format is built, since its width of 0 leaves
            // no bytes to read.
            if (portDataType == TwinSAFEFBPortDataType.NONE)
            {
                return string.Empty;
            }

            if (portDataType == TwinSAFEFBPortDataType.BOOL)
            {
                // BOOL is true if any byte at all is non-zero, not just the first; an empty array
                // reads as FALSE.
                var nonNullBytes = val.Where(b => b != 0);
                if (!nonNullBytes.Any())
                {
                    return "FALSE (0)";
                }
                else
                {
                    return "TRUE (1)";
                }
            }

            if (string.IsNullOrWhiteSpace(fmtfmt))
            {
                // The default passes the same value to both placeholders, so the hex and decimal
                // parts show the one decoded number.
                fmtfmt = "0x{{0:X{0}}} ({{0}})";
            }

            int cnt = portDataType.GetBitSize();               // 16 bit
            int cnt_in_bytes = (cnt + 7) / 8;               // 16/8 => 2 bytes
            // In fmtfmt, {0} is filled with the hex digit count and doubled braces come out as
            // single ones, so a caller's format must escape its own placeholders the same way.
            string fmt = string.Format(fmtfmt, cnt_in_bytes * 2);        // 2 bytes => "0x{0:X2} ({0})" => "0x{0:X4} ({1})"

            // Input shorter than the type is zero-padded at the end and extra bytes are ignored;
            // on a little-endian machine a single byte 0x05 read as UDINT gives 0x00000005 (5).
            byte[] sub_val = new byte[cnt_in_bytes];                  // only use bytes up to requested size
            Array.Copy(val, sub_val, Math.Min(val.Length, sub_val.Length));

            switch (portDataType)
            {
                case TwinSAFEFBPortDataType.UINT:
                {
                    // BitConverter reads in the machine's byte order; on little-endian hardware
                    // the bytes 0x34, 0x12 give 0x1234, printed with the default format as 0x1234
                    // (4660).
                    ushort tmp = BitConverter.ToUInt16(sub_val, 0);

                    return string.Format(fmt, tmp);
                }
                case TwinSAFEFBPortDataType.INT:
                {
                    // Hex formatting of a negative short prints its 16-bit two's complement, so
                    // the bytes 0xFF, 0xFF give 0xFFFF (-1).
                    short tmp = BitConverter.ToInt16(sub_val, 0);

                    return string.Format(fmt, tmp);
                }
                case TwinSAFEFBPortDataType.UDINT:
                {
                    uint tmp = BitConverter.ToUInt32(sub_val, 0);

                    return string.Format(fmt, tmp);
                }
                case TwinSAFEFBPortDataType.DINT:
                {
                    int tmp = BitConverter.ToInt32(sub_val, 0);

                    return string.Format(fmt, tmp);
                }
                case TwinSAFEFBPortDataType.NONE: return string.Empty;
                default: throw new System.NotImplementedException(portDataType.ToString());
            }
        }

        /// <summary>
        /// Produces the value as a string.
        /// </summary>
        public static string ProduceString(this TwinSAFEFBPortDataType portDataType, byte[] val)
        {
            // The same text as the default used when fmtfmt is blank, so both byte-array overloads
            // print alike.
            const string fmtfmt = "0x{{0:X{0}}} ({{0}})";
            return portDataType.ProduceString(val, fmtfmt);
        }
    }

    public static class TwinSAFEGroupAliasPortTypeExtensions
    {
        /// <summary>
        /// The port types every group holds, each once: RunStop to InRun. The other values of the
        /// enum name ports no group here has, and ModuleFaultInput is ModuleFault.
        /// </summary>
        public static IEnumerable<TwinSAFEGroupAliasPortType> GroupPortTypes
        {
            get
            {
                // Enum.GetValues lists one entry per member name, so members that share a value
                // appear twice, and Distinct keeps one of each. The range test compares underlying
                // values. The query is lazy and runs again on each enumeration.
                return Enum.GetValues(typeof(TwinSAFEGroupAliasPortType)).Cast<TwinSAFEGroupAliasPortType>()
                    .Where(t => t >= TwinSAFEGroupAliasPortType.RunStop && t <= TwinSAFEGroupAliasPortType.InRun).Distinct();
            }
        }

        public static bool IsInput(this TwinSAFEGroupAliasPortType type)
        {
            // Only RunStop, ErrAck and ModuleFault are inputs; the eight other listed types are
            // outputs.
            switch (type)
            {
                case TwinSAFEGroupAliasPortType.RunStop:
                case TwinSAFEGroupAliasPortType.ErrAck:
                case TwinSAFEGroupAliasPortType.ModuleFault:
                    return true;
                case TwinSAFEGroupAliasPortType.ComStartup:
                case TwinSAFEGroupAliasPortType.FbDeactive:
                case TwinSAFEGroupAliasPortType.FbRun:
                case TwinSAFEGroupAliasPortType.InRun:
                case TwinSAFEGroupAliasPortType.FbErr:
                case TwinSAFEGroupAliasPortType.ComErr:
                case TwinSAFEGroupAliasPortType.OutErr:
                case TwinSAFEGroupAliasPortType.OtherErr:
                    return false;
                default:
                    throw new NotImplementedException(String.Format("TwinSAFEGroupAliasPortType={0}", type));
            }
        }

        public static bool IsOutput(this TwinSAFEGroupAliasPortType type)
        {
            // Defined as the negation of IsInput, so error outputs count as outputs too, and an
            // unlisted value throws here as well.
            return !(type.IsInput());
        }

        public static bool IsErrorOutput(this TwinSAFEGroupAliasPortType type)
        {
            // Only FbErr, ComErr, OutErr and OtherErr are error outputs; the inputs and status
            // outputs return false, and any other value throws.
            switch (type)
            {
                case TwinSAFEGroupAliasPortType.RunStop:
                case TwinSAFEGroupAliasPortType.ErrAck:
                case TwinSAFEGroupAliasPortType.ModuleFault:
                case TwinSAFEGroupAliasPortType.ComStartup:
                case TwinSAFEGroupAliasPortType.FbDeactive:
                case TwinSAFEGroupAliasPortType.FbRun:
                case TwinSAFEGroupAliasPortType.InRun:
                    return false;

                case TwinSAFEGroupAliasPortType.FbErr:
                case TwinSAFEGroupAliasPortType.ComErr:
                case TwinSAFEGroupAliasPortType.OutErr:
                case TwinSAFEGroupAliasPortType.OtherErr:
                    return true;

                default:
                    throw new NotImplementedException(String.Format("TwinSAFEGroupAliasPortType={0}", type));
            }
        }
    }
}
