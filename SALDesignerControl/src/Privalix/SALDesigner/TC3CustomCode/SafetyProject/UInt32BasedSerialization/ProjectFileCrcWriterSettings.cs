using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Crc writer settings for safety project files.
    /// </summary>
    public class ProjectFileCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcWriterSettings"/>.
        /// </summary>
        public ProjectFileCrcWriterSettings()
            : base(ProjectFileCrcSettings.CrcDictionary, new ProjectFileCrcAccumulator())
        {
            // Document conformance matches the reader settings, so whatever is written can be read
            // back.
            ConformanceLevel = ConformanceLevel.Document;
            // Indentation adds whitespace to the written file. Any checksum computed over the
            // written text depends on this setting staying the same.
            Indent = true;
        }
    }
}
