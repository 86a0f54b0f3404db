/*
 * CRC accumulator for LUTS configuration XML that fixes the base 32-bit accumulator to the shared
 * generator polynomial.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcAccumulator : CrcUInt32Accumulator
    {
        public ProjectLUTSConfigXmlCrcAccumulator()
            : base(ProjectLUTSConfigXmlCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
