namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// TwinSAFE implementation of a CRC16-CCITT cyclic redundancy check (using the CRCUInt16 class from here).
    /// </summary>

    public class Crc16Ccitt : CrcUInt16 {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Crc16Ccitt"/> class.
        /// </summary>
        /// <param name="initialValue">InitialValue for the accumulator</param>
        public Crc16Ccitt(ushort initialValue) : base((ushort)CrcUInt16Polynomial.CRC_16Ccitt, initialValue) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Crc16Ccitt"/> class.
        /// </summary>
        public Crc16Ccitt() : this(0) { }

        #endregion
    }
}
