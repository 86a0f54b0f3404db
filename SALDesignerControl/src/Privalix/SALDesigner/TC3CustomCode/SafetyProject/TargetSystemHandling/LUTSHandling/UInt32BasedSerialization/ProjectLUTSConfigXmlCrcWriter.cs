/*
 * CRC-protected XML writer that writes LUTS configuration data into the given MemoryStream using a
 * new ProjectLUTSConfigXmlCrcWriterSettings.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcWriter : CrcProtectedXmlWriter<uint>
    {
        public ProjectLUTSConfigXmlCrcWriter(MemoryStream stream)
            : base(stream, new ProjectLUTSConfigXmlCrcWriterSettings())
        {
        }
    }
}
