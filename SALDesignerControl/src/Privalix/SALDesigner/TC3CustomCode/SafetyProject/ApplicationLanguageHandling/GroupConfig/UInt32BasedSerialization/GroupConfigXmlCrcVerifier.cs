/*
 * Checks the CRC attribute of a group configuration XML element with the group-config accumulator,
 * but accepts files older than format 1.3 that carry no CRC attribute.
 */
using System;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcVerifier : CrcProtectedXmlVerifier<UInt32>
    {
        #region Properties

        public Version FileFormatVersion { get; protected set; }
        #endregion
        public GroupConfigXmlCrcVerifier(Version fileFormatVersion)
            : base(new GroupConfigXmlCrcAccumulator())
        {
            FileFormatVersion = fileFormatVersion;
        }

        public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            var crcNode = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;
            // Example: version 1.2 with no attribute returns true without any check, while 1.2
            // with the attribute, or 1.3 and later, go to the base verification.
            if (FileFormatVersion < new Version(1, 3) && crcNode == null)
            {
                return true;
            }

            return base.Verify(element, crcAttributeName, encoding);
        }
    }
}
