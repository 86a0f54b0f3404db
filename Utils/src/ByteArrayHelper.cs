using System;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    /// <summary>
    /// Works with binary data.
    /// </summary>
    public static class ByteArrayHelper
    {
        #region InsertBits
        /// <summary>
        /// Inserts a bit-based substring into a given byte array.
        /// </summary>
        /// <param name="insertInto"></param>
        /// <param name="insertIntoStartBit"></param>
        /// <param name="insertion"></param>
        /// <param name="insertionStartBit"></param>
        /// <param name="insertBitLength"></param>
        /// <returns></returns>
        public static byte[] InsertBits(this byte[] insertInto, int insertIntoStartBit, byte[] insertion, int insertionStartBit, int insertBitLength)
        {
            // The range is checked against the insertion array only; insertInto is grown below to
            // fit the target range instead.
            if (insertionStartBit + insertBitLength > insertion.Length * 8)
            {
                throw new ArgumentException("insertBitLength exceeds given insertion array.");
            }

            //--- Create byte[] for return ---
            int arrayLength = Math.Max(insertInto.Length * 8, insertIntoStartBit + insertBitLength) + 7 >> 3;
            byte[] result = new byte[arrayLength];
            // The grown tail past insertInto stays zero, so bits not covered by the insertion read
            // as 0.
            Array.Clear(result, 0, result.Length);

            //--- Copy origin content ---
            Array.Copy(insertInto, result, insertInto.Length);

            //--- Set variables for insertion ---
            int resultArrayPos = insertIntoStartBit >> 3;
            // Bit positions count from the least significant bit of each byte, so bit 0 is mask
            // 0x01.
            int resultBitPos = insertIntoStartBit % 8;

            int insertionArrayPos = insertionStartBit >> 3;
            int insertionBitPos = insertionStartBit % 8;

            int insertBitRemainingLength = insertBitLength;

            //--- Insert ---
            while (insertBitRemainingLength > 0)
            {
                // Fast path only when both cursors sit on a byte boundary and at least one full
                // byte remains; the leftover bits fall through to the bitwise branch on the next
                // pass.
                if (resultBitPos == 0 && insertionBitPos == 0 && insertBitRemainingLength >= 8)
                {
                    //Copy whole bytes
                    int numOfByteCopy = insertBitRemainingLength >> 3;
                    Array.Copy(insertion, insertionArrayPos, result, resultArrayPos, numOfByteCopy);

                    int numOfBitsCopy = numOfByteCopy << 3;
                    resultArrayPos += numOfByteCopy;
                    insertionArrayPos += numOfByteCopy;
                    insertBitRemainingLength -= numOfBitsCopy;
                }
                else
                {
                    //Need to keep bitwise position.
                    int inputByte = insertion[insertionArrayPos];
                    int inputMask = 0xFF;//Like 00011110
                    int insertionLength = 0;

                    // Each pass writes at most up to the end of the current byte on the side that
                    // is further along, so no single pass ever crosses a byte boundary in either
                    // array.
                    if (resultBitPos == insertionBitPos)
                    {
                        //Same position
                        insertionLength = Math.Min(8 - insertionBitPos, insertBitRemainingLength);
                        // E.g. position 2 with 3 bits: 0xFF << 2 gives 0xFC, 0xFF >> 3 gives 0x1F,
                        // and together they mask 0x1C, which is bits 2 to 4.
                        inputMask = 0xFF << insertionBitPos;
                        inputMask &= 0xFF >> (8 - insertionBitPos - insertionLength);
                    }
                    else if (resultBitPos < insertionBitPos)
                    {
                        //Insertion has higher bit position than result.
                        insertionLength = Math.Min(8 - insertionBitPos, insertBitRemainingLength);

                        //Get shift length
                        int insertionShift = insertionBitPos - resultBitPos;
                        // Shifting right aligns the source bits with the target position; higher
                        // source bits that remain are cut off by the mask.
                        inputByte >>= insertionShift;

                        //Get mask
                        inputMask = 0xFF >> 8 - insertionLength - resultBitPos;
                        inputMask &= 0xFF << resultBitPos;
                    }
                    else if (resultBitPos > insertionBitPos)
                    {
                        //Result has higher bit position than insertion
                        insertionLength = Math.Min(8 - resultBitPos, insertBitRemainingLength);

                        //Get shift length
                        int resultShift = resultBitPos - insertionBitPos;
                        inputByte <<= resultShift;

                        //Get mask
                        inputMask = 0xFF >> 8 - resultShift - insertionBitPos - insertionLength;
                        inputMask &= 0xFF << insertionBitPos + resultShift;
                    }

                    // Target bits outside the mask keep their original value; only the masked bits
                    // are replaced.
                    int invertedMask = ~inputMask;
                    int original = result[resultArrayPos];
                    original &= invertedMask;
                    original |= inputByte & inputMask;
                    result[resultArrayPos] = (byte)original;

                    //Move bit position for next process
                    resultBitPos += insertionLength;
                    // Both cursors wrap independently because their bit offsets may differ.
                    if (resultBitPos >= 8)
                    {
                        //Go to next byte
                        resultArrayPos++;
                        resultBitPos -= 8;
                    }
                    insertionBitPos += insertionLength;
                    if (insertionBitPos >= 8)
                    {
                        //Go to next byte
                        insertionArrayPos++;
                        insertionBitPos -= 8;
                    }

                    //Decrease remaining length
                    insertBitRemainingLength -= insertionLength;
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Converts an array of bytes into hexBinary string.
        /// </summary>
        /// <remark>
        /// 5 => "05"
        /// </remark>
        /// <param name="array"></param>
        /// <returns></returns>
        public static string ToHexBinaryString(byte[] array)
        {
            // A null array gives an empty string, not an exception.
            StringBuilder hex = new StringBuilder();
            if (array != null)
            {
                foreach (byte b in array)
                {
                    // Lowercase, two digits per byte, with no separator.
                    hex.AppendFormat("{0:x2}", b);
                }
            }
            return hex.ToString();
        }

        /// <summary>
        /// Converts given hexBinary string into an array of bytes.
        /// </summary>
        /// <remarks>
        /// "05" => 5, "1F20" => 31, 32
        /// </remarks>
        /// <param name="str"></param>
        /// e.g. "01A5"
        /// <returns></returns>
        public static byte[] FromHexBinaryString(string str)
        {
            // Null gives an empty array, so ToHexBinaryString and this method round-trip null to
            // empty.
            if (null == str)
            {
                return new byte[0];
            }
            return StringUtils.StringParsing.ParseHexBinary(str);
        }
    }
}
