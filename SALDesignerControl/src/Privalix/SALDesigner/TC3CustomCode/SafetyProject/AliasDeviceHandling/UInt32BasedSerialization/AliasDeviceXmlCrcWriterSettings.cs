/*
 * Configures writers with the shared CrcDictionary and a new accumulator for each instance,
 * requires whole-document conformance, so there must be a single root element, and produces
 * indented output.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public AliasDeviceXmlCrcWriterSettings() :
            base(AliasDeviceXmlCrcSettings.CrcDictionary, new AliasDeviceXmlCrcAccumulator())
        {
            ConformanceLevel = ConformanceLevel.Document;
            Indent = true;
        }
    }
}
