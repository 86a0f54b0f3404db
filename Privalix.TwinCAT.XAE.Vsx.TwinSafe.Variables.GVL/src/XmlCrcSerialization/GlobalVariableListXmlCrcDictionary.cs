namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using System.Text;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Defines an unsigned 32-bit Crc dictionary for global variable lists.</para>
    /// </summary>
    public class GlobalVariableListXmlCrcDictionary
       : CrcDictionary<uint>
    {
        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcDictionary"/> object.</para>
        /// </summary>
        /// <param name="generatorPolynomial">The associated generator polynomial.</param>
        /// <param name="initialValue">The start value for the fist accumulation.</param>
        /// <param name="encoding">The encoding to be used for data strings generating a CRC value.</param>
        public GlobalVariableListXmlCrcDictionary(uint generatorPolynomial, uint initialValue, Encoding encoding)
            :base(generatorPolynomial, initialValue, encoding)
        {
        }
    }
}
