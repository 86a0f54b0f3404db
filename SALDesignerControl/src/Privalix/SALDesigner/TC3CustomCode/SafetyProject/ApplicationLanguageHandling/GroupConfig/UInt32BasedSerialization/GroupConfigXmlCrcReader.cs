/*
 * Reads CRC-protected group configuration XML from a stream, taking the accumulator, encoding and
 * XML options from a new group-config reader settings object.
 */
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcReader : CrcProtectedXmlReader<uint>
    {
        public GroupConfigXmlCrcReader(Stream input) : base(input, new GroupConfigXmlCrcReaderSettings())
        {
        }
    }
}
