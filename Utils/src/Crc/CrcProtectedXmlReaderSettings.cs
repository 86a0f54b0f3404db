/*
 * Bundles the options for reading CRC-protected XML: the accumulator that computes the CRC, the
 * text encoding, the XmlReaderSettings, the attribute that carries the CRC, whether a mismatch
 * throws, and a transform applied to values. The constructor sets the defaults: the attribute is
 * named Crc, a mismatch throws, and line endings are normalised.
 */
using System.Text;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// describes settings that are used with a <see cref="System.Xml.XmlReader"/> for CRC protected XML content
    /// </summary>
    public class CrcProtectedXmlReaderSettings<T> where T : struct
    {
        private const string DEFAULT_CRC_ATTRIBUTE_NAME = "Crc";

        public ICrcAccumulator<T> CrcAccumulator { get; private set; }
        public Encoding Encoding { get; set; }
        public XmlReaderSettings XmlReaderSettings { get; set; }

        private string mCrcAttributeName;
        public string CrcAttributeName
        {
            get { return mCrcAttributeName; }
            set
            {
                try
                {
                    // VerifyName throws for null or an invalid XML name, and the catch rethrows
                    // that as ArgumentException, so the field keeps its previous value on bad
                    // input.
                    var name = XmlConvert.VerifyName(value);
                    mCrcAttributeName = name;
                }
                catch (System.Exception ex)
                {
                    throw new System.ArgumentException("The CrcAttributeName has to be a valid Xml name", ex);
                }
            }
        }

        public bool ThrowExceptionOnCrcMismatch { get; set; }

        public System.Func<string, string> ValueTransformation { get; set; }

        public CrcProtectedXmlReaderSettings(ICrcAccumulator<T> crcAccumulator, Encoding encoding)
        {
            // default attribute name.
            CrcAttributeName = DEFAULT_CRC_ATTRIBUTE_NAME;

            CrcAccumulator = crcAccumulator;
            Encoding = encoding;

            ThrowExceptionOnCrcMismatch = true;
            // Replaces every CRLF pair with LF, e.g. "a\r\nb" becomes "a\nb", so both line-ending
            // styles give the same text.
            ValueTransformation = v => v.Replace("\r\n", "\n");
        }
    }
}
