/*
 * Verifies an element's CRC attribute, but files in a format older than 1.3 may leave that
 * attribute out. Such elements are then accepted unchecked. All others go through the base check
 * with a fresh accumulator.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Text;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization
{
    public class TargetSystemConfigXmlCrcVerifier : CrcProtectedXmlVerifier<uint>
    {
        public Version FileFormatVersion { get; protected set; }

        public TargetSystemConfigXmlCrcVerifier(Version fileFormatVersion)
            : base(new TargetSystemConfigXmlCrcAccumulator())
        {
            this.FileFormatVersion = fileFormatVersion;
        }

        public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            var crcAttribute = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;
            // Example: version 1.2 without the attribute returns true, while version 1.2 with it,
            // or 1.3 without it, goes to the base check.
            if ((this.FileFormatVersion < new Version(1, 3)) && (crcAttribute == null))
            {
                return true;
            }

            return base.Verify(element, crcAttributeName, encoding);
        }
    }
}
