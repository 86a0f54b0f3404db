using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Crc reader settings for safety project files.
    /// </summary>
    public class ProjectFileCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcReaderSettings"/>.
        /// </summary>
        public ProjectFileCrcReaderSettings()
            : base(new ProjectFileCrcAccumulator(), ProjectFileCrcSettings.Encoding)
        {
            // Replaces any reader settings made by the base class with new defaults. Only the
            // conformance level is set here.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // Document level requires exactly one root element. A fragment or several top-level
            // elements is rejected on read.
            readerSettings.ConformanceLevel = ConformanceLevel.Document;

            XmlReaderSettings = readerSettings;
        }
    }
}
