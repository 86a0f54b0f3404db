/*
 * Parses text into integers of eight widths, booleans and byte arrays, each with a Try form that
 * reports success and a Parse form that throws ArgumentException. For each integer width, the
 * overload without a fallback passes zero, and the value overload delegates to the nullable one.
 * The nullable overload calls the private generic helper, which trims the input, strips a hex
 * prefix and picks the NumberStyles. It then runs that width's own TryParse with the invariant
 * culture on the stripped text. Boolean and hexBinary parsing stand alone and share only the
 * trim-then-check pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils
{
    public static class StringParsing
    {
        /// <summary>
        /// Prefixes are case-sensitive, so "0X1F" is parsed as decimal and fails.
        /// </summary>
        private static readonly List<string> HexPrefixes = new List<string> { "#x", "0x" };
        /// <summary>
        /// The invariant culture fixes the sign symbols accepted under NumberStyles.Integer, so
        /// "-12" parses the same way whatever the thread culture is.
        /// </summary>
        private static CultureInfo NumberParsingCulture = CultureInfo.InvariantCulture;

        public static bool TryParseHexDecValue(this string str, out int val)
        {
            // The literal 0 becomes the fallback, so on failure val is 0, the same as a real parse
            // of "0".
            return TryParseHexDecValue(str, out val, 0);
        }

        /// <summary>
        /// On failure val gets the fallback, so callers must check the result to tell a parsed
        /// value from the default.
        /// </summary>
        public static bool TryParseHexDecValue(this string str, out int val, int fallback)
        {
            int? output;
            // The out int? argument selects the nullable overload below, so this call does not
            // resolve back to this method.
            var res = TryParseHexDecValue(str, out output, (int?)fallback);
            // On failure the fallback is used directly: "abc" with fallback 7 returns false and
            // val 7.
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        /// <summary>
        /// The inner helper only splits off the prefix and chooses the style; the actual number
        /// parse happens here.
        /// </summary>
        public static bool TryParseHexDecValue(this string str, out int? val, int? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            // The helper replaces str with the trimmed text minus its prefix. On a false return
            // (null or whitespace) val already holds the fallback, so nothing more is set.
            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            int output;
            // HexNumber allows no sign, so "0xFFFFFFFF" gives -1 as a raw two's-complement bit
            // pattern, while "-0x1" fails.
            success = Int32.TryParse(str, numberStyle, NumberParsingCulture, out output);
            // On a failed parse val is left at the fallback the helper assigned; "0x" strips to an
            // empty string, fails here and keeps the fallback.
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out uint val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out uint val, uint fallback)
        {
            uint? output;
            // The uint fallback converts implicitly to uint?, which selects the nullable overload.
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out uint? val, uint? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            uint output;
            // Integer style accepts a sign, but the range check still applies, so "-5" fails for
            // uint and returns the fallback.
            success = UInt32.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out short val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out short val, short fallback)
        {
            short? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out short? val, short? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            short output;
            // Hex text maps onto the 16-bit pattern, so "0x8000" yields -32768, while decimal
            // "32768" overflows and fails.
            success = Int16.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out ushort val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out ushort val, ushort fallback)
        {
            ushort? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out ushort? val, ushort? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            ushort output;
            // "0xFFFF" gives 65535, and "0x10000" fails because it needs more than 16 bits.
            success = UInt16.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out byte val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out byte val, byte fallback)
        {
            byte? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out byte? val, byte? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            byte output;
            // "0x100" and "256" both exceed one byte and fail, leaving the fallback.
            success = Byte.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out sbyte val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out sbyte val, sbyte fallback)
        {
            sbyte? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out sbyte? val, sbyte? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            sbyte output;
            // As with the other signed types, "0xFF" gives -1 here, while "255" overflows and
            // fails.
            success = SByte.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out long val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out long val, long fallback)
        {
            long? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out long? val, long? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            long output;
            // Sixteen hex digits fill the 64-bit pattern, so "0xFFFFFFFFFFFFFFFF" gives -1.
            success = Int64.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        public static bool TryParseHexDecValue(this string str, out ulong val)
        {
            return TryParseHexDecValue(str, out val, 0);
        }

        public static bool TryParseHexDecValue(this string str, out ulong val, ulong fallback)
        {
            ulong? output;
            var res = TryParseHexDecValue(str, out output, fallback);
            val = res && output.HasValue ? output.Value : fallback;
            return res;
        }

        public static bool TryParseHexDecValue(this string str, out ulong? val, ulong? fallback)
        {
            var success = false;
            NumberStyles numberStyle;

            if (TryParseHexDecValue(str, out val, fallback, out numberStyle, out str) == false)
                return success;

            ulong output;
            // The full range is reachable in decimal: "18446744073709551615" parses to the maximum
            // value.
            success = UInt64.TryParse(str, numberStyle, NumberParsingCulture, out output);
            if (success)
                val = output;

            return success;
        }

        /// <summary>
        /// Always succeeds unless the input is null or whitespace. Returns the trimmed text with
        /// any prefix removed: "  0x1A " becomes "1A" with HexNumber.
        /// </summary>
        private static bool TryParseHexDecValue<T>(string strIn, out T val, T fallback, out NumberStyles numberStyle, out string strOut)
        {
            // Assigning the fallback first means every caller sees it on any false return,
            // including a failure in the later TryParse.
            val = fallback;
            numberStyle = NumberStyles.Integer;
            // strOut stays null only on the false path, where callers return before using it.
            strOut = null;

            if (String.IsNullOrWhiteSpace(strIn))
                return false;
            // Trimming must come before the prefix test, because StartsWith would not see "0x"
            // behind leading spaces.
            strIn = strIn.Trim();
            // The two prefixes cannot both match one string, so list order does not change the
            // result.
            var matchingPrefix = HexPrefixes.FirstOrDefault(pre => strIn.StartsWith(pre));

            if (matchingPrefix != null)
            {
                // Only the prefix is removed; whatever follows goes to TryParse as is, so "0x-1"
                // leaves "-1", which HexNumber rejects.
                strOut = strIn.Substring(matchingPrefix.Length);
                numberStyle = NumberStyles.HexNumber;
            }
            else
            {
                // Decimal text keeps any leading sign, so "-12" and "+12" both reach TryParse
                // intact.
                strOut = strIn;
                numberStyle = NumberStyles.Integer;
            }

            return true;
        }

        /// <summary>
        /// Throws ArgumentException for empty or non-numeric input instead of returning the
        /// fallback.
        /// </summary>
        public static int ParseHexDecValue(this string str)
        {
            // Uses the int overload with fallback 0; the false result, not the value, decides
            // whether to throw. A null input appears as empty quotes in the message.
            int output;
            if (TryParseHexDecValue(str, out output))
                return output;
            else
                throw new ArgumentException(String.Format("\"{0}\" is not a HexDecValue.", str));
        }

        /// <summary>
        /// Accepts true/false in any case and exactly "1"/"0" after trimming. Anything else, such
        /// as "yes" or "01", is rejected and leaves the fallback.
        /// </summary>
        public static bool TryParseBool(this string str, out bool val, bool fallback)
        {
            // Assigned before any test so that every false return leaves the fallback in val.
            val = fallback;
            if (string.IsNullOrWhiteSpace(str))
                return false;

            str = str.Trim();
            // OrdinalIgnoreCase compares char by char without culture rules, so "TRUE" and "false"
            // match but localized words do not.
            if (string.Compare(str, bool.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                val = true;
                return true;
            }
            else if (string.Compare(str, bool.FalseString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                val = false;
                return true;
            }
            else if (string.Compare(str, "1") == 0)
            {
                val = true;
                return true;
            }
            else if (string.Compare(str, "0") == 0)
            {
                val = false;
                return true;
            }

            return false;
        }

        public static bool TryParseBool(this string str, out bool val)
        {
            // A false fallback means a failed parse and a real "false" look the same unless the
            // result is checked.
            return TryParseBool(str, out val, false);
        }

        public static bool ParseBool(this string str)
        {
            bool output = false;
            // The result of TryParseBool decides whether to throw, so whitespace and "yes" both
            // raise ArgumentException.
            if (TryParseBool(str, out output))
                return output;
            else
                throw new ArgumentException(String.Format("\"{0}\" is not a bool.", str));
        }

        /// <summary>
        /// Needs an even count of hex digits with no prefix or separators: "0aFF" becomes {0x0A,
        /// 0xFF}, and "abc" fails.
        /// </summary>
        public static bool TryParseHexBinary(this string str, out byte[] val)
        {
            // val stays null on every false return, so callers never get a partial array.
            val = null;
            if (string.IsNullOrWhiteSpace(str))
                return false;

            str = str.Trim();
            // The regex needs at least one full pair and anchors both ends, so inner spaces such
            // as "0a ff" or an odd trailing digit reject the whole string.
            var rx = new System.Text.RegularExpressions.Regex(@"^([0-9a-fA-F]{2})+$");
            if (!rx.IsMatch(str))
                return false;

            // The regex guarantees an even length, so halving gives the exact byte count.
            val = new byte[str.Length / 2];
            for (int i = 0; i < str.Length; i += 2)
            {
                // Each pair is converted base 16 into index i/2: "7f80" gives 0x7F at index 0 and
                // 0x80 at index 1.
                val[i / 2] = Convert.ToByte(str.Substring(i, 2), 16);
            }

            return true;
        }

        public static byte[] ParseHexBinary(this string str)
        {
            byte[] val;
            // Unlike the integer parsers, no fallback exists here; failure always throws,
            // including for null or empty input.
            if (TryParseHexBinary(str, out val))
                return val;
            else
                throw new ArgumentException(String.Format("\"{0}\" is not a hexBinary string.", str));
        }

        /// <summary>
        /// string.Format with the string as the format, e.g. "{0}.sal".Frmt(name).
        /// </summary>
        public static string Frmt(this string format, params object[] args)
        {
            // String.Format throws FormatException when a placeholder index exceeds the supplied
            // arguments, e.g. "{1}".Frmt("a").
            return String.Format(format, args);
        }
    }
}
