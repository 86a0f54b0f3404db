/*
 * A 32-bit CRC accumulator for group configuration XML, fixed to the generator polynomial held in
 * the group-config CRC settings.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcAccumulator : CrcUInt32Accumulator
    {
        public GroupConfigXmlCrcAccumulator()
            : base(GroupConfigXmlCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
