/*
 * Checks CRC attributes on alias-device XML elements, relaxing the check for file formats older
 * than 1.3, and defines the dictionary type that the settings class fills. Each verifier creates
 * its own accumulator.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.UInt32BasedSerialization
{
    public class AliasDeviceXmlCrcVerifier : CrcProtectedXmlVerifier<uint>
    {
        // Public Properties
        public System.Version FileFormatVersion { get; protected set; }

        public AliasDeviceXmlCrcVerifier(System.Version fileFormatVersion) :
            base(new AliasDeviceXmlCrcAccumulator())
        {
            FileFormatVersion = fileFormatVersion;
        }

        /// <summary>
        /// Example: for version 1.2 with no CRC attribute, this returns true without any check.
        /// Version 1.2 with the attribute present, or any version from 1.3 up, goes to the base
        /// check.
        /// </summary>
        public override bool Verify(XmlElement element, string crcAttributeName, System.Text.Encoding encoding)
        {
            // For FileFormatVersion < 1.3, no CRC checks shall be performed
            if (this.FileFormatVersion < new System.Version(1, 3))
            {
                XmlAttribute crcAttr = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;
                if (crcAttr == null)
                {
                    return true;
                }
            }

            return base.Verify(element, crcAttributeName, encoding);
        }
    }

    public class AliasDeviceXmlCrcDictionary : CrcDictionary<uint>
    {
        public AliasDeviceXmlCrcDictionary(uint generatorPolynomial, uint initialValue, System.Text.Encoding encoding) :
            base(generatorPolynomial, initialValue, encoding)
        {
        }
    }
}
