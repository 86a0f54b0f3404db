using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// TwinSAFE implementation of a CRC32 cyclic redundancy check (using the CrcUInt32 class from here).
    /// </summary>

    public class Crc32 : CrcUInt32 {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Crc32"/> class.
        /// </summary>
        /// <param name="initialValue">InitialValue for the accumulator</param>
        public Crc32(UInt32 initialValue) : base(CrcUInt32Polynomial.CRC_32, initialValue) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Crc32"/> class.
        /// </summary>
        public Crc32() : this(0) { }

        #endregion
    }
}
