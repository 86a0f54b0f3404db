using System;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // A CrcProtectedXmlVerifier for wrapping multisetting xml usage
  // Note, we use subclass to modify Verify() as we need the file format version for this step.
  public class MultiSettingXmlCrcVerifier : CrcProtectedXmlVerifier<uint>
  {
    /// <summary>
    /// Decides whether a missing CRC attribute is allowed.
    /// </summary>
    public Version FileFormatVersion { get; protected set; }

    public MultiSettingXmlCrcVerifier(Version fileFormatVersion)
      : base(new MultiSettingXmlCrcAccumulator())
    {
      FileFormatVersion = fileFormatVersion;
    }

    public override bool Verify(XmlElement element, string crcAttributeName, System.Text.Encoding encoding)
    {
      XmlAttribute crcAttribute = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;

      // A version of 1.3 or higher without the attribute, or any file that does have the
      // attribute, goes through full verification.
      if (FileFormatVersion < new Version(1, 3) && crcAttribute == null)
      {
        // Files with a format version below 1.3 are accepted without a crc attribute.
        return true;
      }

      return base.Verify(element, crcAttributeName, encoding);
    }
  }
}
