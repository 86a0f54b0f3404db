/*
 * Reader settings for LUTS configuration XML that combine a fresh accumulator, the shared encoding
 * and XmlReaderSettings demanding a complete document.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        #region Constructors

        public ProjectLUTSConfigXmlCrcReaderSettings()
            : base(new ProjectLUTSConfigXmlCrcAccumulator(), ProjectLUTSConfigXmlCrcSettings.Encoding)
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            {
                // Document conformance makes the reader reject fragments and more than one root
                // element.
                readerSettings.ConformanceLevel = ConformanceLevel.Document;
            };
            XmlReaderSettings = readerSettings;
        }

        #endregion
    }
}
