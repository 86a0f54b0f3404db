using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// TwinSAFE implementation of a CRC32Q cyclic redundancy check (using the CrcUInt32 class from here).
    /// </summary>

    public class Crc32Q : CrcUInt32 {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Crc32Q"/> class.
        /// </summary>
        /// <param name="initialValue">InitialValue for the accumulator</param>
        public Crc32Q(UInt32 initialValue) : base(CrcUInt32Polynomial.CRC_32Q, initialValue) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Crc32Q"/> class.
        /// </summary>
        public Crc32Q() : this(0) { }

        #endregion
    }
}
