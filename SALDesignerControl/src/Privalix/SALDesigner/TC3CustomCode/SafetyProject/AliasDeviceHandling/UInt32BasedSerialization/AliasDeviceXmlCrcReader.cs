/*
 * Reads CRC-protected alias-device XML from a stream, a text reader, a URI or an existing
 * XmlReader. Each constructor creates its own settings object, and with it a new accumulator, so
 * no running CRC state is shared between two readers.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcReader : CrcProtectedXmlReader<uint>
    {
        public AliasDeviceXmlCrcReader(Stream input) :
            base(input, new AliasDeviceXmlCrcReaderSettings())
        {
        }

        public AliasDeviceXmlCrcReader(TextReader input) :
            base(input, new AliasDeviceXmlCrcReaderSettings())
        {
        }

        public AliasDeviceXmlCrcReader(string inputUri) :
            base(inputUri, new AliasDeviceXmlCrcReaderSettings())
        {
        }

        public AliasDeviceXmlCrcReader(XmlReader input) :
            base(input, new AliasDeviceXmlCrcReaderSettings())
        {
        }
    }
}
