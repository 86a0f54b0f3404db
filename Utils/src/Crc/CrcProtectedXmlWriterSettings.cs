using System;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// This class contains the configuration details for the CrcProtectedXmlWriter.
    /// </summary>
    /// <typeparam name="T">
    /// An integral type that provides enough space to store the Crc value.
    /// </typeparam>
    /// <remarks>
    /// These settings are passed to the writer constructor to define the behavior.
    /// </remarks>
    public class CrcProtectedXmlWriterSettings<T>
        where T : struct
    {
        #region Constants

        /// <summary>
        /// This matches the reader and verifier defaults, so a document written with default
        /// settings verifies with default settings.
        /// </summary>
        private const string DEFAULT_CRC_ATTRIBUTE_NAME = "Crc";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Crc dictionary.
        /// </summary>
        public CrcDictionary<T> CrcDictionary
        {
            get; private set;
        }

        /// <summary>
        /// Gets the accumulator instance.
        /// </summary>
        public ICrcAccumulator<T> CrcAccumulator { get; private set; }

        /// <summary>
        /// Gets of sets the Crc attribute name.
        /// </summary>
        /// <remarks>
        /// Should be an valid Xml name, otherwise an <c>ArgumentException</c> will be thrown.
        /// </remarks>
        public string CrcAttributeName
        {
            get { return mCrcAttributeName; }

            set
            {
                try
                {
                    // VerifyName throws for null or empty values, so the constructor also rejects
                    // a null name with ArgumentException.
                    XmlConvert.VerifyName(value);
                    mCrcAttributeName = value;
                }
                catch (Exception ex)
                {
                    throw new ArgumentException("The CrcAttributeName has to be"
                        + " a valid Xml name", ex);
                }
            }
        }

        /// <summary>
        /// Gets of sets the conformance level.
        /// </summary>
        /// <value>
        /// The default is <c>ConformanceLevel.Auto</c>.
        /// </value>
        /// <remarks>
        /// This value is not used in any other API right now. It is provided for future use.
        /// </remarks>
        public ConformanceLevel ConformanceLevel { get; set; }

        /// <summary>
        /// Gets or sets if Indentation is used.
        /// </summary>
        /// <value>
        /// Meaning: Don't include white spaces for formatting only. Default is <c>false</c>.
        /// </value>
        public bool Indent { get; set; }

        /// <summary>
        /// Gets or sets the indentation sequence.
        /// </summary>
        /// <value>
        /// Without effect when <see cref="Indent"/> is <c>false</c>. Default is two space characters.
        /// </value>
        public string IndentChars { get; set; }

        /// <summary>
        /// Gets or sets a function for performing a transformation before calculating the checksums for element values.
        /// </summary>
        /// <value>
        /// It may be necessary to use a transformation when the xml document will be loaded/saved using another encoding which supports
        /// other line break characters. Default is for having only '\n' as text line breaks ignoring possibly included '\r' bytes.
        /// <c>null</c> may be used of no modification is desired.
        /// </value>
        public Func<string, string> ValueTransformation { get; set; }

        /// <summary>
        /// Gets or sets the exception behavior.
        /// </summary>
        /// <value>
        /// Default is to throw an <c>CrcMissingException</c> exception.
        /// </value>
        public bool ThrowExceptionOnMissingPrecalculatedCrc { get; set; }

        #endregion

        #region Fields

        private string mCrcAttributeName;

        #endregion

        #region Constructor

        /// <inheritdoc cref="CrcProtectedXmlWriterSettings(CrcDictionary&lt;T&gt;, ICrcAccumulator&lt;T&gt;, string)"/>
        public CrcProtectedXmlWriterSettings(CrcDictionary<T> crcDictionary, ICrcAccumulator<T> crcAccumulator)
            : this(crcDictionary, crcAccumulator, DEFAULT_CRC_ATTRIBUTE_NAME)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcProtectedXmlWriterSettings&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="crcDictionary">
        /// The calculated Crc values registered within <see cref="CrcDictionary"/>. This dictionary is used to provide the
        /// crc values for root elements (mainly groups). The Crc value of a top-most element will be looked up here.
        /// This class is sensitive with respect to the Encoding and newline handling since the crc has to be the same 
        /// as the calculated one when using the PrecalculatedCrcXmlVerifier here.
        /// </param>
        /// <param name="crcAccumulator">
        /// A reference to the accumulator used to calculate <paramref name="crcDictionary"/>. The control polynomial and the initial value
        /// have to match between both objects.
        /// </param>
        /// <param name="crcAttributeName">
        /// The name of the attribute which is used to store the Crc value.
        /// </param>
        /// <remarks>
        /// We are using an existing, common checksum dictionary for all calculations. When the Crc cannot be 
        /// predetermined the check fails since the dictionary contains an invalid crc for top-levels or root elements.
        /// </remarks>
        public CrcProtectedXmlWriterSettings(CrcDictionary<T> crcDictionary,
            ICrcAccumulator<T> crcAccumulator, string crcAttributeName)
        {
            if (crcDictionary == null)
            {
                throw new ArgumentNullException("crcDictionary");
            }

            if (crcAccumulator == null)
            {
                throw new ArgumentNullException("crcAccumulator");
            }

            // The dictionary's values and the accumulator's results are only comparable when the
            // generator polynomial is the same. A mismatch would produce CRCs that never verify.
            if (!crcDictionary.GeneratorPolynomial.Equals(crcAccumulator.CrcCalculator.GeneratorPolynomial))
            {
                throw new ArgumentException("crcDictionary and crcAccumulator.CrcCalculator"
                    + " do not use the same generator polynomial.");
            }

            // The initial value must also match, for the same reason as the polynomial.
            if (!crcDictionary.InitialValue.Equals(crcAccumulator.CrcCalculator.InitialValue))
            {
                throw new ArgumentException("crcDictionary and crcAccumulator.CrcCalculator"
                    + " do not use the same initial value.");
            }

            CrcDictionary = crcDictionary;
            CrcAccumulator = crcAccumulator;
            // The name is assigned through the property, so it is validated here as well.
            CrcAttributeName = crcAttributeName;

            // the default for this class follows those of XmlWriterSettings
            ConformanceLevel = ConformanceLevel.Auto;
            Indent = false;
            IndentChars = "  ";

            // this will make it workable with text while not in CData sections, it's possible to
            // turn it off
            ValueTransformation = (v) => { return v.Replace("\r\n", "\n"); };

            // The default is strict: a missing precalculated CRC is treated as an error rather
            // than ignored.
            ThrowExceptionOnMissingPrecalculatedCrc = true;
        }

        #endregion
    }
}
