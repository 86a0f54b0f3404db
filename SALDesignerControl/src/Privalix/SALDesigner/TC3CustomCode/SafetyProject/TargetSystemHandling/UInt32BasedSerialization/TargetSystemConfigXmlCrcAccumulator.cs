/*
 * A uint CRC accumulator fixed to the shared TargetSystemConfig.xml polynomial; reader settings,
 * writer settings and the verifier each create their own instance.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: CRC accumulator.
    /// </summary>
    public class TargetSystemConfigXmlCrcAccumulator : CrcUInt32Accumulator
    {
        public TargetSystemConfigXmlCrcAccumulator()
            : base(TargetSystemConfigXmlCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
