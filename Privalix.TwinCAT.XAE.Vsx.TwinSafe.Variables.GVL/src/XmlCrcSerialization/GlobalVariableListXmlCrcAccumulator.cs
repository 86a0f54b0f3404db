namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Defines an unsigned 32-bit Crc accumulator using the generator polynomial of the global variable list CRC settings.</para>
    /// </summary>
    public class GlobalVariableListXmlCrcAccumulator
        : CrcUInt32Accumulator
    {
        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcAccumulator"/> instance.</para>
        /// </summary>
        public GlobalVariableListXmlCrcAccumulator()
            : base(GlobalVariableListXmlCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
