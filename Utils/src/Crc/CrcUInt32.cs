using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// Class that implements a CRC generator (UInt32 based).
    /// </summary>
    public class CrcUInt32 : ICrcCalculator<UInt32>, ICrcCalculator {

        #region Members

        /// <summary>
        /// generator polynomial 
        /// </summary>
        private UInt32 mGeneratorPolynomial, mInitialValue;
        /// <summary>
        /// Shared with mTableCache; entries are never modified after creation, so instances with
        /// the same polynomial reuse one array.
        /// </summary>
        private UInt32[] mTable;
        /// <summary>
        /// Static and locked on access, so concurrent construction on several threads computes
        /// and stores tables one at a time.
        /// </summary>
        private static Dictionary<UInt32, UInt32[]> mTableCache = new Dictionary<UInt32, UInt32[]>();


        /// <summary>
        /// Gets the CRC lookup table.
        /// </summary>
        /// <value>The lookup table.</value>
        protected UInt32[] Table
        {
            private set
            {
                mTable = value;
            }
            get
            {
                return mTable;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32"/> class.
        /// </summary>
        /// <param name="polynomial">generator polynomial (as integer)</param>
        /// <param name="initialValue">initial value for calculation (as integer)</param>
        public CrcUInt32(UInt32 polynomial, UInt32 initialValue)
        {
            this.GeneratorPolynomial = polynomial;
            this.InitialValue = initialValue;
            this.Table = this.GetCrcTable(polynomial);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32" /> class.
        /// </summary>
        /// <param name="polynomial"><see cref="CrcUInt32.CrcUInt32Polynomial" />s polynomial</param>
        /// <param name="initialValue">initial value for calculation (as integer)</param>
        public CrcUInt32(CrcUInt32Polynomial polynomial, UInt32 initialValue) : this((UInt32)polynomial, initialValue) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32"/> class.
        /// </summary>
        /// <param name="polynomial">generator polynomial (as integer)</param>
        public CrcUInt32(UInt32 polynomial) : this(polynomial, 0) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32" /> class.
        /// </summary>
        /// <param name="polynomial"><see cref="CrcUInt32.CrcUInt32Polynomial" />s polynomial</param>
        public CrcUInt32(CrcUInt32Polynomial polynomial) : this((UInt32)polynomial) { }
        #endregion

        #region Enums

        /// <summary>
        /// Enumerates the polynomials that are supported by TwinSAFE.
        /// </summary>
        public enum CrcUInt32Polynomial : uint
        {
            CRC_32 = 0x04c11db7,


            CRC_32Q = 0x814141ab

        }

        #endregion

        #region Methods

        /// <summary>
        /// Computes the CRC for the given data.
        /// </summary>
        /// <param name="bytes">The bytes to be used for calculation.</param>
        /// <returns>The checksum.</returns>
        public UInt32 ComputeChecksum(byte[] bytes)
        {
            return this.ComputeChecksum(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Computes the CRC for the given data.
        /// </summary>
        /// <param name="bytes">The bytes to be used for calculation.</param>
        /// <param name="offset">The index of  the first byte to use in data array</param>
        /// <param name="length">The count of elements to be use in data array</param>
        /// <returns>The checksum.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="bytes"/> is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="offset"/> is negative.
        /// -or-
        /// <paramref name="offset"/> is equal to or greater than the <paramref name="bytes"/>.<see cref="Array.Length">Length</see> property of the array.
        /// -or-
        /// <paramref name="length"/> is negative.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="length"/> is greater that the number of elements from <paramref name="offset"/> to the end of the <paramref name="bytes"/> array.
        /// </exception>
        public UInt32 ComputeChecksum(byte[] bytes, int offset, int length)
        {
            if (bytes == null)
                throw new ArgumentNullException("bytes");

            // Any offset, including 0, must index an element, so an empty array always throws here
            // even with length 0.
            if (0 > offset || bytes.Length <= offset)
                throw new ArgumentOutOfRangeException("offset", "'offset' is not a valid index of the 'bytes' array.");

            if (0 > length)
                throw new ArgumentOutOfRangeException("length", "'length' is not a positive integer.");

            if (offset + length > bytes.Length)
                throw new ArgumentException("'length' is greater than the number of elements from 'offset' to the end of 'bytes' array.", "length");

            // Non-reflected MSB-first CRC: no input or output bit reversal and no final XOR.
            UInt32 remainder = mInitialValue;
            for (int i = offset; i < offset + length; i++)
            {
                // The top byte of the remainder combined with the next data byte selects the table
                // entry; the shift discards the consumed top byte.
                remainder = (remainder << 8) ^ this.Table[(remainder >> 24) ^ (0xFF & bytes[i])];
            }

            return remainder;
        }

        #endregion

        #region ICrcCalculator<UInt32> Members

        /// <summary>
        /// Gets the generator polynomial.
        /// </summary>
        public UInt32 GeneratorPolynomial
        {
            get { return mGeneratorPolynomial; }
            private set { mGeneratorPolynomial = value; }
        }

        /// <summary>
        /// Gets the initial value.
        /// </summary>
        public UInt32 InitialValue
        {
            get { return mInitialValue; }
            private set { mInitialValue = value; }
        }

        /// <summary>
        /// Gets the degree of the polynomial.
        /// </summary>
        /// <value>The degree of the polynomial.</value>
        public int DegreeOfPolynomial
        {
            get { return 32; }
        }

        /// <summary>
        /// Gets the generator polynomial.
        /// </summary>
        /// <returns>
        /// Byte array that contains the generator polynomial in network byte order.
        /// </returns>
        public byte[] GetGeneratorPolynomial()
        {
            // BitConverter uses the machine's byte order, e.g. 0x04C11DB7 gives {0xB7, 0x1D, 0xC1,
            // 0x04} on little-endian platforms.
            return System.BitConverter.GetBytes(GeneratorPolynomial);
        }


        /// <summary>
        /// Gets the initial value.
        /// </summary>
        /// <returns></returns>
        public byte[] GetInitialValue()
        {
            return System.BitConverter.GetBytes(InitialValue);
        }

        /// <summary>
        /// Computes the CRC for the given data.
        /// </summary>
        /// <param name="bytes">The bytes to be used for calculation.</param>
        /// <returns>The checksum.</returns>
        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            return System.BitConverter.GetBytes(this.ComputeChecksum(bytes));
        }
        /// <summary>
        /// Computes the CRC for the given data.
        /// </summary>
        /// <param name="bytes">The bytes to be used for calculation.</param>
        /// <param name="offset">The index of  the first byte to use in data array</param>
        /// <param name="length">The count of elements to be use in data array</param>
        /// <returns>The checksum.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="bytes"/> is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="offset"/> is negative.
        /// -or-
        /// <paramref name="offset"/> is equal to or greater than the <paramref name="bytes"/>.<see cref="Array.Length">Length</see> property of the array.
        /// -or-
        /// <paramref name="length"/> is negative.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="length"/> is greater that the number of elements from <paramref name="offset"/> to the end of the <paramref name="bytes"/> array.
        /// </exception>
        public byte[] ComputeChecksumBytes(byte[] bytes, int offset, int length)
        {
            return System.BitConverter.GetBytes(this.ComputeChecksum(bytes, offset, length));
        }

        #endregion



        private UInt32[] GetCrcTable(UInt32 polynomial)
        {
            // Tables are cached per polynomial only; the initial value does not affect the table.
            lock (mTableCache)
            if (mTableCache.ContainsKey(polynomial))
            {
                return mTableCache[polynomial];
            }
            else
            {
                UInt32[] table = this.InitializeCrcTable(polynomial);
                mTableCache[polynomial] = table;
                return table;
            }
        }





        private UInt32[] InitializeCrcTable(UInt32 polynomial)
        {
            UInt32 tableLength = 256;

            UInt32[] table = new UInt32[tableLength];

            for (int dividend = 0; dividend < table.Length; dividend++)
            {
                UInt32 remainder = 0;
                // The dividend is placed in the top byte so the loop divides it bit by bit from
                // the MSB, matching the byte step in ComputeChecksum.
                UInt32 shiftedDividend = (UInt32)(dividend << 24);
                for (int bit = 0; bit < 8; bit++)
                {
                    // If the current top bit is set the polynomial is subtracted (XOR); the
                    // implicit x^32 term falls off the 32-bit shift.
                    if (((remainder ^ shiftedDividend) & 0x80000000) != 0)
                    {
                        remainder = (UInt32)((remainder << 1) ^ polynomial);
                    }
                    else
                    {
                        remainder <<= 1;
                    }
                    shiftedDividend <<= 1;
                }
                table[dividend] = remainder;
            }

            return table;
        }
    }

}
