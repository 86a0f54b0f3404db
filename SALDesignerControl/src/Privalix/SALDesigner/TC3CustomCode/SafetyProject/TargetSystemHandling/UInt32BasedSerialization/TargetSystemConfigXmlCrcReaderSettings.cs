/*
 * Reader settings pairing a fresh accumulator with the shared encoding. They replace the base
 * XmlReaderSettings with ones requiring document conformance, so input must be a complete XML
 * document with one root element rather than a fragment.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: Settings for the CRC protected XmlReader.
    /// </summary>
    public class TargetSystemConfigXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        public TargetSystemConfigXmlCrcReaderSettings()
            : base(new TargetSystemConfigXmlCrcAccumulator(), TargetSystemConfigXmlCrcSettings.Encoding)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Document;
            XmlReaderSettings = settings;
        }
    }
}
