using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Verifier for the Crc included in a safety project file.
    /// </summary>
    public class ProjectFileCrcVerifier : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcProtectedXmlVerifier<uint>
    {
        //---------------------------------------------------------------------
        /// Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcVerifier"/>.
        /// </summary>
        public ProjectFileCrcVerifier()
            : base(new ProjectFileCrcAccumulator())
        {
        }

        //---------------------------------------------------------------------
        /// Methods

        /// <summary>
        /// Verifies that the element includes a validate Crc and returns the result of the validation.
        /// If the crcAttributeName can not be found, the verification is skiped and <see langword="true" /> is returned.
        /// </summary>
        /// <param name="element"> Element that should be validated. </param>
        /// <param name="crcAttributeName"> Attribute name of expected Crc attribute. </param>
        /// <param name="encoding"> Encoding of the xml document. </param>
        /// <returns> <see langword="true" /> if verification is successfull; otherwise, <see langword="false" />. </returns>
        public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            bool result = true;
            // Elements without the CRC attribute are accepted as valid and skip the base check.
            // Only elements that carry the attribute can fail verification.
            if (element.Attributes.GetNamedItem(crcAttributeName) is XmlAttribute)
            {
                result = base.Verify(element, crcAttributeName, encoding);
            }

            return result;
        }
    }
}
