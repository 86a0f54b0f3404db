using System;
using System.Numerics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Writes the exact decimal value a binary floating point number holds (every double is a
    /// finite decimal fraction), e.g. 0.1f gives "0.100000001490116119384765625".
    /// </summary>
    public static class DoubleConverter
    {
        public static string ToExactString(double d)
        {
            if (double.IsNaN(d))
                return "NaN";
            if (double.IsPositiveInfinity(d))
                return "Infinity";
            if (double.IsNegativeInfinity(d))
                return "-Infinity";

            long bits = BitConverter.DoubleToInt64Bits(d);
            bool negative = bits < 0;
            int exponent = (int)((bits >> 52) & 0x7FF);
            long mantissa = bits & 0xFFFFFFFFFFFFFL;

            // subnormals have no hidden bit and the exponent of the smallest normal
            if (exponent == 0)
                exponent++;
            else
                mantissa |= 1L << 52;
            exponent -= 1075;

            if (mantissa == 0)
                return "0";

            string result;
            if (exponent >= 0)
            {
                result = (new BigInteger(mantissa) << exponent).ToString();
            }
            else
            {
                // m * 2^-k = m * 5^k / 10^k
                int k = -exponent;
                string digits = (new BigInteger(mantissa) * BigInteger.Pow(5, k)).ToString().PadLeft(k + 1, '0');
                string integral = digits.Substring(0, digits.Length - k);
                string fraction = digits.Substring(digits.Length - k).TrimEnd('0');
                result = fraction.Length > 0 ? integral + "." + fraction : integral;
            }

            return negative ? "-" + result : result;
        }
    }
}
