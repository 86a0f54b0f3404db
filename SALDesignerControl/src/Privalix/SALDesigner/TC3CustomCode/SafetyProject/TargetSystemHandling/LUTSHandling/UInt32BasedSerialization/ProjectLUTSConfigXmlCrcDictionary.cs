/*
 * Typed uint CRC dictionary for LUTS configuration XML that passes polynomial, initial value and
 * encoding straight to CrcDictionary<uint>; ProjectLUTSConfigXmlCrcSettings builds and fills the
 * shared instance.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcDictionary : CrcDictionary<uint>
    {
        public ProjectLUTSConfigXmlCrcDictionary(uint generatorPolynomial,
                                  uint initialValue,
                                  Encoding encoding)
                         : base(generatorPolynomial, initialValue, encoding)
        {
        }
    }
}
