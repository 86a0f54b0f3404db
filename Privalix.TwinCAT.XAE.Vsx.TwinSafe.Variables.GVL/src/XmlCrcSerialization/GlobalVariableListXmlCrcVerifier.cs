namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using System;
    using System.Text;
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Defines an XML Crc accumulator/verifier for global variable lists based on a stream compatible to <see cref="GlobalVariableListXmlCrcAccumulator"/>.</para>
    /// </summary>
    /// <remarks>
    /// <para>For file format versions below 1.0 CRC checks are optional. 
    /// Therefore the <see cref="GlobalVariableListXmlCrcVerifier"/> accepts such files with an absent
    /// CRC attribute.</para>
    /// </remarks>
    public class GlobalVariableListXmlCrcVerifier
        : CrcProtectedXmlVerifier<uint>
    {
        /// <summary>
        /// <para>Gets the file format version associated with this CRC accumulator.</para>
        /// </summary>
        public Version FileFormatVersion
        {
            get;
            protected set;
        }


        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcVerifier"/> instance.</para>
        /// </summary>
        /// <param name="fileFormatVersion">The file format version this CRC accumulator has to serve.</param>
        public GlobalVariableListXmlCrcVerifier(Version fileFormatVersion)
            : base(new GlobalVariableListXmlCrcAccumulator())
        {
            this.FileFormatVersion = fileFormatVersion;
        }


        /// <summary>
        /// <para>Verifies the CRC sum with the associated CRC accumulator.</para>
        /// </summary>
        public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            // Missing is not the same as empty: an attribute that is present is always checked by
            // the base class.
            XmlAttribute crcAttribute = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;

            // for compatibility with file formats below 1.0 crc checks are optional if a crc attribute is missing
            if ((this.FileFormatVersion < new Version(1, 0)) && (null == crcAttribute))
            {
                return true;
            }

            // pass to base for check with crc attribute
            return base.Verify(element, crcAttributeName, encoding);
        }
    }
}
