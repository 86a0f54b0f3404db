namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    ///     Provides a generic definition for a cycling redundancy check.
    /// </summary>
    /// <typeparam name="T">The data type of the CRC.</typeparam>
    public interface ICrcAccumulator<T> : ICrcAccumulator where T : struct
    {
        /// <summary>
        ///     Gets the current computed CRC power of the object.
        /// </summary>
        T Crc { get; }

        /// <summary>
        ///     Gets the <see cref="ICrcCalculator{T}"/> of the accumulator.
        /// </summary>
        new ICrcCalculator<T> CrcCalculator { get; }

        /// <summary>
        ///     Adds the given data and the data length to the current CRC.
        /// </summary>
        /// <param name="dataCrc">The CRC of the given data.</param>
        /// <param name="dataLength">The length of data which is embedded in the given CRC.</param>
        /// <param name="generatorPolynomial">Returns the generator polynomial.</param>
        /// <param name="initialValue">Returns the initial value.</param>
        void AddCrc(T dataCrc, int dataLength, T generatorPolynomial, T initialValue);
    }

    /// <summary>
    ///     Provides a generic definition for a cyclic redundancy check.
    /// </summary>
    public interface ICrcAccumulator
    {
        /// <summary>
        ///     Gets the <see cref="ICrcCalculator"/> of the accumulator.
        /// </summary>
        ICrcCalculator CrcCalculator { get; }

        /// <summary>
        ///     Gets the current computed CRC power of the object.
        /// </summary>
        byte[] CrcBytes { get; }

        /// <summary>
        ///     Gets a value indicating whether the accumulator is reset.
        /// </summary>
        bool IsResetted { get; }
        
        /// <summary>
        ///     Resets the accumulator.
        /// </summary>
        void Reset();

        /// <summary>
        ///     Adds the given data to the current CRC.
        /// </summary>
        /// <param name="data">The data.</param>
        void AddData(byte[] data);

        /// <summary>
        ///     Adds the given data and the data length to the current CRC.
        /// </summary>
        /// <param name="dataCrc">The CRC of the given data.</param>
        /// <param name="dataLength">The length of data which is embedded in the given CRC.</param>
        /// <param name="generatorPolynomial">Returns the generator polynomial.</param>
        /// <param name="initialValue">Returns the initial value.</param>
        void AddCrc(byte[] dataCrc, int dataLength, byte[] generatorPolynomial, byte[] initialValue);
    }
}
