using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // Writer for multisetting xml usage
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array).
  //
  // Note: we do not need any special behavior and this class is actually empty, but
  // this way it is easier to adapt and use as a 'multi-setting specific writer'
  public class MultiSettingXmlCrcWriter : CrcProtectedXmlWriter<uint>
  {
    /// <summary>
    /// Writes to a MemoryStream with a fresh settings instance, and so with a fresh accumulator.
    /// </summary>
    public MultiSettingXmlCrcWriter(MemoryStream stream)
      : base(stream, new MultiSettingXmlCrcWriterSettings())
    {
    }
  }
}
