/*
 * Creates a uint-based CRC accumulator that always uses the generator polynomial held in
 * AliasDeviceXmlCrcSettings, the same one the shared dictionary is built with.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcAccumulator : CrcUInt32Accumulator
    {
        public AliasDeviceXmlCrcAccumulator() :
            base(AliasDeviceXmlCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
