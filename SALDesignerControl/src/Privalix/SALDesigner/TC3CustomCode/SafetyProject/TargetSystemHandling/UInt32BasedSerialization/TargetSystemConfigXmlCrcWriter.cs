/*
 * A CRC-protected XML writer into a MemoryStream. Each writer gets new settings, which hold the
 * shared name-CRC dictionary.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: CRC protected XmlWriter.
    /// </summary>
    public class TargetSystemConfigXmlCrcWriter : CrcProtectedXmlWriter<uint>
    {
        public TargetSystemConfigXmlCrcWriter(MemoryStream stream)
            : base(stream, new TargetSystemConfigXmlCrcWriterSettings())
        {
        }
    }
}
