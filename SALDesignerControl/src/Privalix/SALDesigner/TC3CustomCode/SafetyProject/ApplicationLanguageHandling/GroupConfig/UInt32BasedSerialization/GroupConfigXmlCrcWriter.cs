/*
 * Writes CRC-protected group configuration XML into a memory stream, taking its dictionary,
 * accumulator and formatting from the group-config writer settings.
 */
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcWriter : CrcProtectedXmlWriter<uint>
    {
        public GroupConfigXmlCrcWriter(MemoryStream stream) : base(stream, new GroupConfigXmlCrcWriterSettings())
        {
        }
    }
}
