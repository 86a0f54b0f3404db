/*
 * Builds reader settings from a new accumulator and the shared encoding. It then assigns an
 * XmlReaderSettings with Document conformance, so input must be one well-formed document and
 * fragments or several root elements are rejected.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        public AliasDeviceXmlCrcReaderSettings() :
            base(new AliasDeviceXmlCrcAccumulator(), AliasDeviceXmlCrcSettings.Encoding)
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.ConformanceLevel = ConformanceLevel.Document;
            this.XmlReaderSettings = xmlReaderSettings;
        }
    }
}
