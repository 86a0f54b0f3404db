using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    ///     Provides a generic definition for a cycling redundancy check calculator class.
    /// </summary>
    public interface ICrcCalculator
    {
        /// <summary>
        ///     Gets the degree of polynomial.
        /// </summary>
        int DegreeOfPolynomial { get; }

        /// <summary>
        ///     Gets the generator polynomial bytes.
        /// </summary>
        byte[] GetGeneratorPolynomial();

        /// <summary>
        ///     Gets the initial value bytes.
        /// </summary>
        byte[] GetInitialValue();

        /// <summary>
        ///     Returns the calculated CRC value of the given <see cref="System.Byte"/>[].
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        byte[] ComputeChecksumBytes(byte[] bytes);

        /// <summary>
        ///     Returns the calculated CRC value of the given <see cref="System.Byte"/>[].
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        byte[] ComputeChecksumBytes(byte[] bytes, int offset, int length);
    }
}
