using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    ///     Provides a generic definition for a cycling redundancy check calculator class.
    /// </summary>
    /// <typeparam name="T">The data type of the CRC.</typeparam>
    public interface ICrcCalculator<T> : ICrcCalculator where T : struct
    {
        /// <summary>
        ///     Gets the generator polynomial of the CRC calculator.
        /// </summary>
        T GeneratorPolynomial { get; }
        
        /// <summary>
        ///     Gets the initial value of the CRC calculator.
        /// </summary>
        T InitialValue { get; }

        /// <summary>
        ///     Returns the calculated CRC value of the given <see cref="System.Byte"/>[].
        /// </summary>
        /// <param name="bytes"></param>
        T ComputeChecksum(byte[] bytes);
        
        /// <summary>
        ///     Returns the calculated CRC value of the given <see cref="System.Byte"/>[].
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        T ComputeChecksum(byte[] bytes, int offset, int length);
    }
}
