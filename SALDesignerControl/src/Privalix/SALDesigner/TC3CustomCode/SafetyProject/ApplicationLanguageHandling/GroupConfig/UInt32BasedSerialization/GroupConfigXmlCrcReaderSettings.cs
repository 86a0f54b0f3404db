using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    /// <summary>
    /// The reader uses the same accumulator and encoding as the writer. Otherwise checksums written
    /// by the writer would not verify.
    /// </summary>
    public class GroupConfigXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        public GroupConfigXmlCrcReaderSettings()
            : base(new GroupConfigXmlCrcAccumulator(), GroupConfigXmlCrcSettings.Encoding)
        {
            // Document conformance requires a single root element.
            XmlReaderSettings = new XmlReaderSettings
            {
                // Notebook: ConformanceLevel.Auto is the recommended setting in most cases. But when using an XmlReader to have a clean root before the real document, "Auto" will break everything. DO NOT USE!!!
                ConformanceLevel = System.Xml.ConformanceLevel.Document
            };
        }
    }
}
