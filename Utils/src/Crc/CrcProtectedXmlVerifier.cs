using System;
using System.Text;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// Verification of an xml document which is checksum protected.
    /// </summary>
    /// <typeparam name="T">
    /// An integral type that provides enough space to store the Crc value.
    /// </typeparam>
    public class CrcProtectedXmlVerifier<T>
        where T : struct
    {
        #region Constant

        /// <summary>
        /// This must match the writer's default attribute name, or verification of default-written
        /// documents fails.
        /// </summary>
        private const string DEFAULT_CRC_ATTRIBUTE_NAME = "Crc";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the crc accumulator.
        /// </summary>
        private ICrcAccumulator<T> CrcAccumulator { get; set; }

        /// <summary>
        /// Gets the value transformation.
        /// </summary>
        /// <value>
        /// Can be <c>null</c> if no transformation is needed.
        /// </value>
        public Func<string, string> ValueTransformation { get; private set; }

        /// <summary>
        /// Gets the Crc value from the last call to Verify.
        /// </summary>
        /// <value>
        /// Can be valid in any state.
        /// </value>
        public T AccCrc { get; private set; }

        #endregion

        #region Fields

        /// <summary>
        /// Object to provide thread safety.
        /// </summary>
        private object mLock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Base constructor to initialize all fields.
        /// </summary>
        /// <param name="crcAccumulator">
        /// The default (or not pre-calculated) crc value.
        /// We suggest using the CrcDictionary for storing already found element crc values.
        /// </param>
        public CrcProtectedXmlVerifier(ICrcAccumulator<T> crcAccumulator)
            : base()
        {
            // The accumulator is shared across calls; the lock in Verify serialises its Reset,
            // AddData and Crc steps.
            CrcAccumulator = crcAccumulator;
            // this will make the calculation works like all newlines in the text are \n, which is
            // the behavior of the xml parser (text extracted from XmlNodes is ok since they don't
            // include carriage returns; CDATA include carriage returns)
            ValueTransformation = (v) => { return v.Replace("\r\n", "\n"); };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Verify all content of an XmlDocument including the Crc value at its top-most element with
        /// default Crc attribute name.
        /// </summary>
        /// <param name="xdoc">
        /// The xml document to verify. Signature is assumed to be at the top-most element (document element).
        /// </param>
        /// <returns>
        /// <c>true</c> if the Crc is verified.
        /// </returns>
        public bool Verify(XmlDocument xdoc)
        {
            return Verify(xdoc, DEFAULT_CRC_ATTRIBUTE_NAME);
        }

        /// <summary>
        /// // Verify all content of an XmlDocument including the Crc value at its top-most element.
        /// </summary>
        /// <param name="xdoc">
        /// The xml document to verify. Signature is assumed to be at the top-most element (document element).
        /// </param>
        /// <param name="crcAttributeName">
        /// The expected name of the attribute with the Crc value in the document element.
        /// </param>
        /// <returns>
        /// <c>true</c> if the Crc is verified.
        /// </returns>
        public bool Verify(XmlDocument xdoc, string crcAttributeName)
        {
            // UTF-8 is used when there is no declaration or the declaration gives no encoding. The
            // checksum depends on these bytes, so the encoding must match the one used when
            // writing.
            Encoding encoding = Encoding.UTF8;

            // choose the first declaration (we don't use any stuff in container documents)
            // multiple declarations are invalid anyway
            XmlDeclaration xdec = xdoc.FirstChild as XmlDeclaration;

            if (xdec != null)
            {
                string encodingName = xdec.Encoding;

                if (!string.IsNullOrWhiteSpace(encodingName))
                {
                    // we don't want it to the exotic (give an exception if not supported) but it shouldn't
                    // be necessary for the doc element
                    encoding = Encoding.GetEncoding(encodingName);
                }
            }

            return Verify(xdoc.DocumentElement, crcAttributeName, encoding);
        }

        /// <summary>
        /// // Verify all content of an XmlElement including its attributes and child element inside using the default Crc attribute name and the
        /// // provided encoding.
        /// </summary>
        /// <param name="element">
        /// The xml element to verify. The top-most element of the document is a good choice.
        /// </param>
        /// <param name="encoding">
        /// The encoding which was used when reading the xml document. This parameter is necessary here since we will
        /// not take a look at XML declarations anywhere here.
        /// </param>
        /// <remarks>
        /// This verification method should be used when namespaces are added to a document in ways which confuse the XmlReader, i.e.
        /// setting the xmlns attributes in code.
        /// </remarks>
        public bool Verify(XmlElement element, Encoding encoding)
        {
            return Verify(element, DEFAULT_CRC_ATTRIBUTE_NAME, encoding);
        }

        /// <summary>
        /// // Verify all content of an XmlElement including its attributes and child element inside using the provided 
        /// // Crc Attribute name and encoding.
        /// </summary>
        /// <param name="element">
        /// The xml element to verify. The top-most element of the document is a good choice.
        /// </param>
        /// <param name="crcAttributeName">
        /// The expected name of the attribute with the Crc value in the element.
        /// </param>
        /// <param name="encoding">
        /// The encoding which was used when reading the xml document. This parameter is necessary here since we will
        /// not take a look at XML declarations anywhere here.
        /// </param>
        /// <remarks>
        /// This verification method should be used when namespaces are added to a document in ways which confuse the XmlReader, i.e.
        /// setting the xmlns attributes in code.
        /// </remarks>
        public virtual bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (crcAttributeName == null)
            {
                throw new ArgumentNullException("crcAttributeName");
            }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            try
            {
                // Invalid names are rejected up front, so a malformed name gives an exception
                // rather than a silent false.
                XmlConvert.VerifyName(crcAttributeName);
            }
            catch (XmlException xex)
            {
                throw new ArgumentException("crcAttributeName", xex);
            }

            lock (mLock)
            {
                T loadedCrcValue;

                // A missing or unconvertible CRC attribute gives false without touching AccCrc,
                // which keeps the value from the last call.
                if (!TryLoadCrc(element, crcAttributeName, out loadedCrcValue))
                {
                    return false;
                }

                // calculate the Crc from all other content (or use the pre-calculated crc)
                CrcAccumulator.Reset();
                // The attribute name is passed only at the top level. Nested elements get null, so
                // a CRC-named attribute deeper down is hashed, as in the reader.
                AccumulateCrc(element, crcAttributeName, encoding);

                T calcCrcValue = CrcAccumulator.Crc;

                // publish the calculated Crc in any case (it can be used to determine 
                // the calculated value in case we "fail")
                AccCrc = calcCrcValue;

                return loadedCrcValue.Equals(calcCrcValue);
            }
        }

        #endregion

        #region Internal

        private bool TryLoadCrc(XmlElement element, string crcAttributeName, out T loadedCrc)
        {
            bool result = false;
            loadedCrc = default(T);
            XmlAttribute xAttr = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;

            if (xAttr != null)
            {
                try
                {
                    // Convert.ChangeType uses the current culture and accepts decimal text only.
                    // Any conversion failure is swallowed and counts as not loaded.
                    loadedCrc = (T)Convert.ChangeType(xAttr.Value, typeof(T));
                    result = true;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Include an element to the content to verify
        /// </summary>
        /// <param name="element">
        /// The element to accumulate crc protected data from (including all sub-elements). The Crc attribute on base level will be skipped.
        /// </param>
        /// <param name="encoding">
        /// The encoding of the xml document which was read.
        /// </param>
        private void AccumulateCrc(XmlElement element, string crcAttributeName, Encoding encoding)
        {
            // Elements are specially treeated with a crc if there is an attribute "Crc"
            // which has to be skipped if at base level!
            // The start element needs to be accumulated when reading the BaseElement, since at this time
            // we don't know if it's empty (empty element needs to have no end).
            byte[] bytesStart = encoding.GetBytes(element.LocalName);
            // The order is the same as in the reader: name, then attributes, then children, then
            // the name again unless the element is empty.
            CrcAccumulator.AddData(bytesStart);

            foreach (XmlAttribute xAttr in element.Attributes)
            {
                AccumulateCrc(xAttr, crcAttributeName, encoding);
            }

            // somewhere we have a child which we will have to take care of
            foreach (XmlNode xnode in element.ChildNodes)
            {
                if (xnode is XmlElement)
                {
                    XmlElement xElement = xnode as XmlElement;
                    // no crcAttributeName here since crc attribute was stripped before these childs 
                    // and only on the first element
                    AccumulateCrc(xElement, null, encoding);
                }
                else if (xnode is XmlText)
                {
                    XmlText xText = xnode as XmlText;
                    AccumulateCrc(xText, encoding);
                }
                else if (xnode is XmlCDataSection)
                {
                    XmlCDataSection xCdata = xnode as XmlCDataSection;
                    AccumulateCrc(xCdata, encoding);
                }
            }

            // don't count an element end when its empty
            if (!element.IsEmpty)
            {
                byte[] bytesEnd = encoding.GetBytes(element.LocalName);
                CrcAccumulator.AddData(bytesEnd);
            }
        }

        /// <summary>
        /// Include a text to the content to verify
        /// </summary>
        /// <param name="text">
        /// The text to accumulate a crc from.
        /// </param>
        /// <param name="encoding">
        /// The encoding of the xml document which was read.
        /// </param>
        private void AccumulateCrc(XmlText text, Encoding encoding)
        {
            string value = text.Value;

            if (ValueTransformation != null)
            {
                value = ValueTransformation(value);
            }

            byte[] bytesValue = encoding.GetBytes(value);
            CrcAccumulator.AddData(bytesValue);
        }

        /// <summary>
        /// Include literal data to the content to verify
        /// </summary>
        /// <param name="cdata">
        /// The cdata section to accumulate a crc from.
        /// </param>
        /// <param name="encoding">
        /// The encoding of the xml document which was read.
        /// </param>
        private void AccumulateCrc(XmlCDataSection cdata, Encoding encoding)
        {
            string value = cdata.Value;

            if (ValueTransformation != null)
            {
                value = ValueTransformation(value);
            }

            byte[] bytesValue = encoding.GetBytes(value);
            CrcAccumulator.AddData(bytesValue);
        }

        /// <summary>
        /// Include an attribute to the content to verify
        /// </summary>
        /// <param name="attribute">
        /// The attribute to accumulate crc protected data from. The data is name and value. Only the 
        /// crc attribute at base level will be stripped.
        /// </param>
        /// <param name="encoding">
        /// The encoding of the xml document which was read.
        /// </param>
        private void AccumulateCrc(XmlAttribute attribute, string crcAttributeName, Encoding encoding)
        {
            // we don't want to accumulate the Crc value
            if (crcAttributeName == attribute.LocalName)
            {
                return;
            }

            // as well as namespace redefinitions
            if (string.CompareOrdinal(attribute.Prefix, "xmlns") == 0)
            {
                return;
            }

            // and as well as namespace redefinitions
            if ((string.CompareOrdinal(attribute.Prefix, "") == 0)
                && (string.CompareOrdinal(attribute.NamespaceURI,
                    "http://www.w3.org/2000/xmlns/") == 0))
            {
                return;
            }

            byte[] bytesAttribute = encoding.GetBytes(attribute.LocalName);
            CrcAccumulator.AddData(bytesAttribute);

            string value = attribute.Value;

            if (ValueTransformation != null)
            {
                value = ValueTransformation(value);
            }

            bytesAttribute = encoding.GetBytes(value);
            CrcAccumulator.AddData(bytesAttribute);
        }

        #endregion
    }
}
