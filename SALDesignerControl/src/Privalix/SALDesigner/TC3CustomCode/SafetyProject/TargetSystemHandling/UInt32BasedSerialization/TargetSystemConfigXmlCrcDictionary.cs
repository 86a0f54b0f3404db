/*
 * A uint CRC dictionary that forwards polynomial, initial value and encoding to its base.
 * TargetSystemConfigXmlCrcSettings builds and fills the instance that writer settings use.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: Dictionary with registered elements CRCs.
    /// </summary>
    public class TargetSystemConfigXmlCrcDictionary : CrcDictionary<uint>
    {
        public TargetSystemConfigXmlCrcDictionary(uint generatorPolynomial, uint initialValue, Encoding encoding) : 
            base(generatorPolynomial, initialValue, encoding)
        {            
        }                
    }
}
