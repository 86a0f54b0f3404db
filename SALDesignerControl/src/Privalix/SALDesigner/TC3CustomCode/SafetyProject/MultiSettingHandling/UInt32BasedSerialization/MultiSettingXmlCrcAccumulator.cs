using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // A CrcUnt32Accumulator for multisetting xml usage
  // Note:
  // Each serializer (reader/writer) uses its own accumulator (containing the byte/integer buffer and the crc value)
  //
  public class MultiSettingXmlCrcAccumulator : CrcUInt32Accumulator
  {
    /// <summary>
    /// Writer, reader settings and verifier each create their own accumulator here. All use the
    /// same generator polynomial, so their CRCs match.
    /// </summary>
    public MultiSettingXmlCrcAccumulator()
      : base(MultiSettingXmlCrcSettings.GeneratorPolynomial)
    {
    }
  }
}
