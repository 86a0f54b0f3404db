using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // XmlReaderSettings for multisetting xml usage
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array).
  //
  public class MultiSettingXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<uint>
  {
    /// <summary>
    /// Document conformance rejects fragments, so the input must have a single root element.
    /// </summary>
    public MultiSettingXmlCrcReaderSettings()
      : base(new MultiSettingXmlCrcAccumulator(), MultiSettingXmlCrcSettings.Encoding)
    {
      XmlReaderSettings = new XmlReaderSettings {ConformanceLevel = ConformanceLevel.Document};
    }
  }
}
