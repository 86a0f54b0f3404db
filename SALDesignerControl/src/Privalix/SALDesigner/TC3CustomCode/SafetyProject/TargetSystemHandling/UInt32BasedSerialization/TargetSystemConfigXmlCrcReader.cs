/*
 * A CRC-protected XML reader over a stream. Each reader gets new
 * TargetSystemConfigXmlCrcReaderSettings and, with them, its own accumulator.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: CRC protected XmlReader.
    /// </summary>
    public class TargetSystemConfigXmlCrcReader : CrcProtectedXmlReader<uint>
    {
        public TargetSystemConfigXmlCrcReader(Stream input)
            : base(input, new TargetSystemConfigXmlCrcReaderSettings())
        {
        }
    }
}
