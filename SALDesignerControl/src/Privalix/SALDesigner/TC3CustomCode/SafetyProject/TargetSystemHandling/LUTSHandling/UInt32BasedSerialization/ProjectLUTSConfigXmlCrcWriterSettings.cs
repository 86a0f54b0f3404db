/*
 * Writer settings for LUTS configuration XML that pair the shared precomputed CRC dictionary with
 * a new accumulator and emit a single indented document.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    public class ProjectLUTSConfigXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public ProjectLUTSConfigXmlCrcWriterSettings()
            : base(ProjectLUTSConfigXmlCrcSettings.CrcDictionary, new ProjectLUTSConfigXmlCrcAccumulator())
        {
            this.ConformanceLevel = ConformanceLevel.Document;
            this.Indent = true;
        }
    }
}
