using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // XmlWriterSettings for multisetting xml usage
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array).
  //
  public class MultiSettingXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
  {
    /// <summary>
    /// Shares the static dictionary but uses its own accumulator.
    /// </summary>
    public MultiSettingXmlCrcWriterSettings()
      : base(MultiSettingXmlCrcSettings.CrcDictionary, new MultiSettingXmlCrcAccumulator())
    {
      ConformanceLevel = ConformanceLevel.Document;
      // Indentation changes the output bytes, so the writer and the CRC check must treat
      // whitespace the same way.
      Indent = true;
    }
  }
}
