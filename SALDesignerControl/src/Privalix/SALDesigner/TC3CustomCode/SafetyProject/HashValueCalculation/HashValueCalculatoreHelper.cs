/*
 * Converts hash bytes to a lowercase hex string and back, two hex digits per byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public class HashValueCalculatoreHelper
    {
        internal static string ConvertToString(byte[] hashValue)
        {
            // Null gives an empty string, and {0x0A, 0xFF} gives "0aff".
            if (hashValue == null) { return string.Empty; }
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                strBuilder.Append(hashValue[i].ToString("x2"));
            }
            return strBuilder.ToString();
        }

        internal static byte[] ConvertToHash(string hashValueStr)
        {
            // Null or empty text maps back to null, not to an empty array.
            if (String.IsNullOrEmpty(hashValueStr)) { return null; }
            List<byte> hashBytes = new List<byte>();

            // Expects an even number of hex digits: "0aff" yields {0x0A, 0xFF}, while an odd
            // length makes Substring throw.
            for (int i = 0; i < hashValueStr.Length; i += 2)
            {
                var hex = hashValueStr.Substring(i, 2);
                hashBytes.Add(Convert.ToByte(hex, 16));
            }
            return hashBytes.ToArray();
        }
    }
}
