using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// Class that implements a CRC generator (UInt16 based).
    /// </summary>
    public class CrcUInt16 : ICrcCalculator<UInt16>, ICrcCalculator {

        #region Members

        /// <summary>
        /// generator polynomial 
        /// </summary>
        private UInt16 mGeneratorPolynomial, mInitialValue;
        /// <summary>
        /// Shared with mTableCache; entries are never modified after creation, so instances with
        /// the same polynomial reuse one array.
        /// </summary>
        private UInt16[] mTable;
        /// <summary>
        /// Static and locked on access, so concurrent construction on several threads computes
        /// and stores tables one at a time.
        /// </summary>
        private static Dictionary<UInt16, UInt16[]> mTableCache = new Dictionary<UInt16, UInt16[]>();


        /// <summary>
        /// Gets the CRC lookup table.
        /// </summary>
        /// <value>The lookup table.</value>
        protected UInt16[] Table
        {
            get { return mTable; }
            private set
              {
                mTable = value;
              }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt16"/> class.
        /// </summary>
        /// <param name="polynomial">generator polynomial (as integer)</param>
        /// <param name="initialValue">initial value for calculation (as integer)</param>
        public CrcUInt16(UInt16 polynomial, UInt16 initialValue)
        {
            this.GeneratorPolynomial = polynomial;
            this.InitialValue = initialValue;
            this.Table = this.GetCrcTable(polynomial);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt16" /> class.
        /// </summary>
        /// <param name="polynomial"><see cref="CrcUInt16.CrcUInt16Polynomial" />s polynomial</param>
        /// <param name="initialValue">initial value for calculation (as integer)</param>
        public CrcUInt16(CrcUInt16Polynomial polynomial, UInt16 initialValue) : this((UInt16)polynomial, initialValue) {}
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt16"/> class.
        /// </summary>
        /// <param name="polynomial">generator polynomial (as integer)</param>
        public CrcUInt16(UInt16 polynomial) : this(polynomial, 0) {}
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt16" /> class.
        /// </summary>
        /// <param name="polynomial"><see cref="CrcUInt16.CrcUInt16Polynomial" />s polynomial</param>
        public CrcUInt16(CrcUInt16Polynomial polynomial) : this((UInt16)polynomial) {}

        #endregion

        #region Enums

        /// <summary>
        /// Enumerates the polynomials that are supported by TwinSAFE.
        /// </summary>
        public enum CrcUInt16Polynomial : ushort {

            /// <summary>
            /// CRC-16-CCITT polynomial
            /// </summary>
            CRC_16Ccitt = 0x4EAB,

            /// <summary>
            /// CRC-16-NUK polynomial
            /// </summary>
            CRC_16nuk = 0x011B,

            /// <summary>
            /// CRC-SIL-2 polynomial
            /// </summary>
            CRC_Sil2 = 0x7B0F,

            /// <summary>
            /// CRC-SIL-1 polynomial
            /// </summary>
            CRC_Sil1 = 0x571F
        }

        #endregion
    
        #region Methods

        /// <summary>
        /// Computes the CRC for the given data.
        /// </summary>
        /// <param name="bytes">The bytes to be used for calculation.</param>
        /// <returns>The checksum.</returns>
        public UInt16 ComputeChecksum(byte[] bytes)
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
        public UInt16 ComputeChecksum(byte[] bytes, int offset, int length)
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
            UInt16 remainder = mInitialValue;
            for (int i = offset; i < offset + length; i++)
            {
                // The top byte of the remainder combined with the next data byte selects the table
                // entry, which processes eight bits at once.
                remainder = (UInt16)((remainder << 8) ^ this.Table[(remainder >> 8) ^ (0xFF & bytes[i])]);
            }
            
            return remainder;
        }

        #endregion

        #region ICrcCalculator<UInt16> Members

        /// <summary>
        /// Gets the generator polynomial.
        /// </summary>
        public UInt16 GeneratorPolynomial
        {
            get { return mGeneratorPolynomial; }
            private set { mGeneratorPolynomial = value; }
        }

        /// <summary>
        /// Gets the initial value.
        /// </summary>
        public UInt16 InitialValue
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
            get { return 16; }
        }

        /// <summary>
        /// Gets the generator polynomial.
        /// </summary>
        /// <returns>
        /// Byte array that contains the generator polynomial in network byte order.
        /// </returns>
        public byte[] GetGeneratorPolynomial()
        {
            // BitConverter uses the machine's byte order, little-endian on the usual .NET
            // platforms, e.g. polynomial 0x011B gives {0x1B, 0x01}.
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



        private UInt16[] GetCrcTable(UInt16 polynomial)
        {
            // Tables are cached per polynomial only; the initial value does not affect the table.
            lock (mTableCache)
            if (mTableCache.ContainsKey(polynomial))
            {
                return mTableCache[polynomial];
            }
            else
            {
                UInt16[] table = this.InitializeCrcTable(polynomial);
                mTableCache[polynomial] = table;
                return table;
            }
        }

        private UInt16[] InitializeCrcTable(UInt16 polynomial)
        {
            UInt16 tableLength = 256;

            UInt16[] table = new UInt16[tableLength];

            for (int dividend = 0; dividend < table.Length; dividend++)
            {
                UInt16 remainder = 0;
                // The dividend is placed in the top byte so the loop divides it bit by bit from
                // the MSB, matching the byte step in ComputeChecksum.
                UInt16 shiftedDividend = (UInt16)(dividend << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    // If the current top bit is set the polynomial is subtracted (XOR); the
                    // implicit x^16 term is dropped by the 16-bit shift.
                    if (((remainder ^ shiftedDividend) & 0x8000) != 0)
                    {
                        remainder = (UInt16)((remainder << 1) ^ polynomial);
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
