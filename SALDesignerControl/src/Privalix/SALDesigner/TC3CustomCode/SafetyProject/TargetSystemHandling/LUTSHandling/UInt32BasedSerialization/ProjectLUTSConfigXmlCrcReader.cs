/*
 * CRC-protected XML reader for LUTS configuration streams that pairs the given input with a new
 * ProjectLUTSConfigXmlCrcReaderSettings.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcReader : CrcProtectedXmlReader<uint>
    {
        public ProjectLUTSConfigXmlCrcReader(Stream input)
            : base(input, new ProjectLUTSConfigXmlCrcReaderSettings())
        {
        }
    }
}
