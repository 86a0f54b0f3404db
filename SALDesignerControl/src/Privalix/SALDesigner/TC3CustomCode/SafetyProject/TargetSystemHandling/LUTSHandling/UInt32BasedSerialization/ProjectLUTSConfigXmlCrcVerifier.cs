using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Text;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization
{
    /// <summary>
    /// Lets files below format version 1.3 load without a CRC attribute; from 1.3 on the CRC is
    /// always checked.
    /// </summary>
    public class ProjectLUTSConfigXmlCrcVerifier : CrcProtectedXmlVerifier<uint>
    {
        public Version FileFormatVersion { get; protected set; }



        public ProjectLUTSConfigXmlCrcVerifier(Version fileFormatVersion)
            : base(new ProjectLUTSConfigXmlCrcAccumulator())
        {
            FileFormatVersion = fileFormatVersion;
        }

        /// <summary>
        /// Verifies the given <c ref="XmlElement">XmlElement</c> based on the
        /// value stored in the attribute with the name <paramref name="crcAttributeName"/>.
        /// </summary>
        /// <param name="element">The <c ref="XmlElement">XmlElement</c> to verify.</param>
        /// <param name="crcAttributeName">The name of the attribute where the CRC value is stored.</param>
        /// <param name="encoding">The encoding of the given <paramref name="element"/>.</param>
        /// <returns>true if verification worked, otherwise false.</returns>
        public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            // Files with a format version of 1.3 or newer never take this branch and must carry a
            // valid CRC.
            if (FileFormatVersion < new Version(1, 3))
            {
                XmlAttribute xmlAttribute = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;
                if (xmlAttribute == null)
                {
                    //We have to return true,otherwise older projects cannot be loaded anymore.
                    return true;
                }

                // An older file that does have a CRC attribute is still checked against it.
                return base.Verify(element, crcAttributeName, encoding);
            }
            return base.Verify(element, crcAttributeName, encoding);
        }
    }
}
