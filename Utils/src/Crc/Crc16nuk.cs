namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// TwinSAFE implementation of a CRC16-NUK cyclic redundancy check (using the CrcUInt16 class from here).
    /// </summary>

    public class Crc16nuk : CrcUInt16 {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Crc16nuk"/> class.
        /// </summary>
        /// <param name="initialValue">InitialValue for the accumulator</param>
        public Crc16nuk(ushort initialValue) : base((ushort)CrcUInt16Polynomial.CRC_16nuk, initialValue) { }

        #endregion
    }
}
