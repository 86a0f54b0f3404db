using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // Dictionary for multisetting xml usage
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array).
  //
  public class MultiSettingXmlCrcDictionary : CrcDictionary<uint>
  {
    /// <summary>
    /// Pass the same polynomial, start value and encoding as the precomputed entries, or lookups
    /// will not match.
    /// </summary>
    public MultiSettingXmlCrcDictionary(uint generatorPolynomial, uint initialValue, Encoding encoding)
      : base(generatorPolynomial, initialValue, encoding)
    { }
  }
}
