/*
 * Writes alias-device XML into a MemoryStream; each writer gets new settings that carry the shared
 * name table and a fresh accumulator.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcWriter : CrcProtectedXmlWriter<uint>
    {
        public AliasDeviceXmlCrcWriter(MemoryStream stream) :
            base(stream, new AliasDeviceXmlCrcWriterSettings())
        {
        }
    }
}
