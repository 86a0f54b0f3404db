/*
 * A CRC dictionary over 32-bit values for group configuration XML; it only forwards the
 * polynomial, initial value and text encoding to the generic base.
 */
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcDictionary : CrcDictionary<uint>
    {
        public GroupConfigXmlCrcDictionary(uint generatorPolynomial, uint initialValue, Encoding encoding) : base(generatorPolynomial, initialValue, encoding)
        {
        }
    }
}
