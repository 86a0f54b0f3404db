using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // Reader for multisetting xml usage
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array)
  //
  // Note: we do not need any special behavior and this class is actually empty, but
  // this way it is easier to adapt and use as a 'multi-setting specific reader'
  //
  public class MultiSettingXmlCrcReader : CrcProtectedXmlReader<uint>
  {
    /// <summary>
    /// Reads with its own settings instance, and so with its own accumulator.
    /// </summary>
    public MultiSettingXmlCrcReader(Stream input)
      : base(input, new MultiSettingXmlCrcReaderSettings())
    { }
  }
}
