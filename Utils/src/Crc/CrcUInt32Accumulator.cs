using System;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {
    /// <summary>
    /// Accumulator of the UInt32 CRC calculator
    /// </summary>

    public class CrcUInt32Accumulator : CrcUInt32, ICrcAccumulator, ICrcAccumulator<UInt32> {

        #region Members

        /// <summary>
        /// The CRC of all data added since the last Reset; Reset sets it to 0, the same as the base
        /// InitialValue of 0.
        /// </summary>
        private UInt32 mCrc;
        private bool mIsResetted;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32Accumulator"/> class.
        /// </summary>
        /// <param name="polynomial">generator polynomial (as integer)</param>
        public CrcUInt32Accumulator(UInt32 polynomial)
            : base(polynomial, 0) {
                // The accumulator always uses initial value 0; any added CRC must have been
                // calculated with 0 as well.
                IsResetted = true;
            }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrcUInt32Accumulator"/> class.
        /// </summary>
        /// <param name="polynomial">The CrcUInt32Calculator.CrcUInt32Polynomial.</param>
        public CrcUInt32Accumulator(CrcUInt32Polynomial polynomial) : this((UInt32)polynomial) {}
        #endregion

        #region ICrcAccumulator Members

        ICrcCalculator ICrcAccumulator.CrcCalculator {
            get { return this; }
        }

        /// <summary>
        /// Gets the accumulated CRC.
        /// </summary>
        /// <returns>
        /// Byte array that contains the accumulated CRC in network byte order.
        /// </returns>
        public byte[] CrcBytes {
            get { return System.BitConverter.GetBytes(this.Crc); }
        }

        /// <summary>
        /// Indicates if the accumulator has been initialized or not.
        /// </summary>
        /// <returns>True if the accumulator has been initialized, false if it has not yet been initialized.</returns>
        public bool IsResetted {
            get { return mIsResetted; }
            private set { mIsResetted = value; }
        }

        /// <summary>
        /// Resets the accumulator.
        /// </summary>
        public void Reset() {
            this.Crc = 0;
            this.IsResetted = true;
        }

        /// <summary>
        /// Adds the data to be accumulated to accumulator.
        /// </summary>
        /// <param name="data">The data to calculate CRC.</param>
        public void AddData(byte[] data) {
            if(data == null) {
                throw new ArgumentNullException("data");
            }

            // Empty data leaves the CRC unchanged, so empty strings do not affect the result.
            if(data.Length == 0) {
                return;
            }

            var dataCrc = this.ComputeChecksum(data);
            // Adding the CRC of a block gives the same result as feeding the block byte by byte,
            // so blocks can be added separately in order.
            this.AddCrc(dataCrc, data.Length * 8, this.GeneratorPolynomial, this.InitialValue);
        }

        /// <summary>
        /// Adds the data to be accumulated to accumulator.
        /// </summary>
        /// <param name="dataCrc">The data to accumulate.</param>
        /// <param name="dataLength">The data to calculate CRC.</param>
        /// <param name="generatorPolynomial">The generator polynomial that was used to calculate <paramref name="dataCrc" />.</param>
        /// <param name="initialValue">The initial value that was used to calculate <paramref name="dataCrc" />.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="dataCrc" />, <paramref name="generatorPolynomial" /> or <paramref name="initialValue" /> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="dataCrc" />, <paramref name="generatorPolynomial" /> or <paramref name="initialValue" /> do not have a valid length.
        /// -or-
        /// The <paramref name="dataLength" /> is a negative value or not a multiple of 8.
        /// </exception>
        public void AddCrc(byte[] dataCrc, int dataLength, byte[] generatorPolynomial, byte[] initialValue) {
            if(dataCrc == null) {
                throw new ArgumentNullException("dataCrc");
            }

            if(generatorPolynomial == null) {
                throw new ArgumentNullException("generatorPolynomial");
            }

            if(initialValue == null) {
                throw new ArgumentNullException("initialValue");
            }

            // The byte-array forms expect exactly the BitConverter layout of a UInt32, e.g. as
            // returned by CrcBytes and GetGeneratorPolynomial.
            if(dataCrc.Length != 4) {
                throw new ArgumentException("dataCrc does not have the correct size", "dataCrc");
            }

            if(generatorPolynomial.Length != 4) {
                throw new ArgumentException("generatorPolynomial does not have the correct size", "generatorPolynomial");
            }

            if(initialValue.Length != 4) {
                throw new ArgumentException("initialValue does not have the correct size", "initialValue");
            }

            if(dataLength < 0) {
                throw new ArgumentException("dataLength must be at least 0", "dataLength");
            }

            if(dataLength % 8 != 0) {
                throw new ArgumentException("dataLength must be a multiple of 8", "dataLength");
            }

            var crc = BitConverter.ToUInt32(dataCrc, 0);
            var gp = BitConverter.ToUInt32(generatorPolynomial, 0);
            var iv = BitConverter.ToUInt32(initialValue, 0);

            this.AddCrc(crc, dataLength, gp, iv);
        }

        #endregion

        #region ICrcAccumulator<UInt32> Members

        /// <summary>
        /// Gets the accumulated crc.
        /// </summary>
        /// <value>
        /// The accumulated crc.
        /// </value>
        public UInt32 Crc
        {
            get
            {
                return this.mCrc;
            }
            private set
            {
                mCrc = value;
            }
        }

        /// <summary>
        /// Gets the CRC calculator.
        /// </summary>
        /// <value>The CRC calculator.</value>
        public ICrcCalculator<UInt32> CrcCalculator
        {
            get { return this; }
        }

        /// <summary>
        /// Adds the specified CRC to accumulator.
        /// </summary>
        /// <param name="dataCrc">The crc.</param>
        /// <param name="dataLength">The number of bits that have been used to calculate <paramref name="dataCrc" />.</param>
        /// <param name="generatorPolynomial">The generator polynomial that was used to calculate <paramref name="dataCrc" />.</param>
        /// <param name="initialValue">The initial value that was used to calculate <paramref name="dataCrc" />.</param>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="dataCrc" />, <paramref name="generatorPolynomial" /> or <paramref name="initialValue" /> do not have a valid length.
        /// -or-
        /// The <paramref name="dataLength" /> is a negative value or not a multiple of 8.
        /// </exception>
        public void AddCrc(UInt32 dataCrc, int dataLength, UInt32 generatorPolynomial, UInt32 initialValue) {
            if(dataLength < 0) {
                throw new ArgumentException("dataLength must be at least 0", "dataLength");
            }

            if(dataLength % 8 != 0) {
                throw new ArgumentException("dataLength must be a multiple of 8", "dataLength");
            }

            // Combining only works if the added CRC uses the same polynomial and initial value;
            // otherwise the result would not match a CRC over the concatenated data.
            if(generatorPolynomial != this.GeneratorPolynomial) {
                throw new ArgumentException("The crc to add was calculated with another generator polynomial and thus it cannot be added to this accumulator", "generatorPolynomial");
            }

            if(initialValue != this.InitialValue) {
                throw new ArgumentException("The crc to add was calculated with another initial value and thus it cannot be added to this accumulator", "initialValue");
            }

            UInt32 crc = this.Crc;
            // calculate the CRC; update it appropriately

            for(int i = dataLength / 8; i > 0; i--) {
                // Shifts the current CRC past one byte of zero data per step; e.g. a 4-byte block
                // runs four steps before its own CRC is XORed in.
                crc = this.Table[crc >> 24] ^ (crc << 8);
            }
            // With initial value 0 the CRC is linear, so CRC(A followed by B) equals CRC(A shifted
            // by |B|) XOR CRC(B).
            crc ^= dataCrc;

            // Cleared on any addition, including a zero-length one.
            this.IsResetted = false;
            this.Crc = crc;
        }
        #endregion
    }
}
