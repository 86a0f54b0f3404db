/*
 * Writer settings combining the shared name-CRC dictionary with a fresh accumulator. Document
 * conformance makes the writer reject output that is not a single-rooted document, and the output
 * is indented.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    /// <summary>
    /// TargetSystemConfig.xml: Settings for the CRC protected XmlWriter.
    /// </summary>
    public class TargetSystemConfigXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public TargetSystemConfigXmlCrcWriterSettings()
            : base(TargetSystemConfigXmlCrcSettings.CrcDictionary, new TargetSystemConfigXmlCrcAccumulator())
        {
            ConformanceLevel = ConformanceLevel.Document;
            Indent = true;
        }
    }
}
