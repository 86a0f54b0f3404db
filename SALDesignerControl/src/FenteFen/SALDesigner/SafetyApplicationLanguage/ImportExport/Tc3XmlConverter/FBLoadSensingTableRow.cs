using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// LoadSensing function block LoadSensingTableRow xml element representation.
    /// </summary>
    public class FBLoadSensingTableRow : SerializationIdElement
    {
        #region Constants (7)

        /// <summary>
        /// Xml type
        /// </summary>
        public const string XML_NAME = "LoadSensingTableRow";

        /// <summary>
        /// Index xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_INDEX = "Index";

        /// <summary>
        /// X xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_X = "X";

        /// <summary>
        /// Y1 xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_Y1 = "Y1";

        /// <summary>
        /// Y2 xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_Y2 = "Y2";

        /// <summary>
        /// WY1 xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_WY1 = "WY1";

        /// <summary>
        /// WY2 xml element name
        /// </summary>
        private const string XML_ELEMENT_NAME_WY2 = "WY2";

        #endregion Constants

        #region Fields (6)

        /// <summary>
        /// Index of LoadSensing table row
        /// </summary>
        private int? mIndex;

        /// <summary>
        /// X of LoadSensing table row
        /// </summary>
        private long? mX;

        /// <summary>
        /// Y1 of LoadSensing table row
        /// </summary>
        private long? mY1;

        /// <summary>
        /// Y2 of LoadSensing table row
        /// </summary>
        private long? mY2;

        /// <summary>
        /// WY1 of LoadSensing table row
        /// </summary>
        private long? mWY1;

        /// <summary>
        /// WY2 of LoadSensing table row
        /// </summary>
        private long? mWY2;

        #endregion Fields

        #region Properties (15)

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public FBLoadSensingTable FbLoaSensingTable
        {
            // Null when the row's parent is not an FBLoadSensingTable.
            get { return Parent as FBLoadSensingTable; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is index specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is index specified; otherwise, <c>false</c>.
        /// </value>
        public bool IndexSpecified
        {
            // Tells an Index of 0 that was set apart from one that was never given; the Index
            // getter alone cannot show the difference.
            get { return mIndex != null; }
        }

        /// <summary>
        /// Gets the index of the row.
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get
            {
                if (mIndex == null)
                {
                    // Zero when no Index was given; check IndexSpecified to tell this apart from a
                    // real 0.
                    return 0;
                }
                return mIndex.Value;
            }
            internal set
            {
                mIndex = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is X specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is X specified; otherwise, <c>false</c>.
        /// </value>
        public bool XSpecified
        {
            get { return mX != null; }
        }

        /// <summary>
        /// Gets the X of the row.
        /// </summary>
        /// <value>The X.</value>
        public long X
        {
            get
            {
                if (mX == null)
                {
                    // The same 0 fallback as Index; XSpecified tells a missing X apart from a
                    // stored 0.
                    return 0;
                }
                return mX.Value;
            }
            internal set
            {
                mX = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is Y1 specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is Y1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Y1Specified
        {
            get { return mY1 != null; }
        }

        /// <summary>
        /// Gets the Y1 of the row.
        /// </summary>
        /// <value>The Y1.</value>
        public long Y1
        {
            get
            {
                if (mY1 == null)
                {
                    return 0;
                }
                return mY1.Value;
            }
            internal set
            {
                mY1 = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is Y2 specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is Y2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool Y2Specified
        {
            get { return mY2 != null; }
        }

        /// <summary>
        /// Gets the Y2 of the row.
        /// </summary>
        /// <value>The Y2.</value>
        public long Y2
        {
            get
            {
                if (mY2 == null)
                {
                    return 0;
                }
                return mY2.Value;
            }
            internal set
            {
                mY2 = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is WY1 specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is WY1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool WY1Specified
        {
            get { return mWY1 != null; }
        }

        /// <summary>
        /// Gets the WY1 of the row.
        /// </summary>
        /// <value>The WY1.</value>
        public long WY1
        {
            get
            {
                if (mWY1 == null)
                {
                    return 0;
                }
                return mWY1.Value;
            }
            internal set
            {
                mWY1 = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is WY2 specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is WY2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool WY2Specified
        {
            get { return mWY2 != null; }
        }

        /// <summary>
        /// Gets the WY2 of the row.
        /// </summary>
        /// <value>The WY2.</value>
        public long WY2
        {
            get
            {
                if (mWY2 == null)
                {
                    return 0;
                }
                return mWY2.Value;
            }
            internal set
            {
                mWY2 = value;
            }
        }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// Creates a new FBLoadSensingTableRow
        /// </summary>
        /// <param name="parent"></param>
        public FBLoadSensingTableRow(FBLoadSensingTable parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion Constructors

        #region Methods (4)

        // Public Methods (3) 

        /// <summary>
        /// Loads LoadSensing table row for given xml node.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="node">The appropriate xml node.</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clears every value first, so an element missing from the new node does not keep the
            // value from an earlier load.
            Initialize();
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            if (result.Failed)
            {
                return;
            }

            LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Writes this LoadSensingTableRow xml information using given xml text writer.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="writer">The xml text writer.</param>
        /// <param name="version">The safety logic version.</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // A version below 0.19 adds a failure message; the check below then stops before any
            // XML is written.
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(FBLoadSensingTableRow.XML_NAME);
            // Only values that were given are written, so a value that was missing on load stays
            // missing in the output.
            if (IndexSpecified)
            {
                // XmlConvert writes the number without culture formatting, which matches what
                // XmlConvert.ToInt32 reads on load.
                writer.WriteElementString(XML_ELEMENT_NAME_INDEX, XmlConvert.ToString(Index));
            }
            if (XSpecified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_X, XmlConvert.ToString(X));
            }
            if (Y1Specified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_Y1, XmlConvert.ToString(Y1));
            }
            if (Y2Specified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_Y2, XmlConvert.ToString(Y2));
            }
            if (WY1Specified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_WY1, XmlConvert.ToString(WY1));
            }
            if (WY2Specified)
            {
                writer.WriteElementString(XML_ELEMENT_NAME_WY2, XmlConvert.ToString(WY2));
            }
            writer.WriteEndElement();
        }

        // Private Methods (1) 

        /// <summary>
        /// Initializes all values to null or no data.
        /// </summary>
        private void Initialize()
        {
            mIndex = null;
            mX = null;
            mY1 = null;
            mY2 = null;
            mWY1 = null;
            mWY2 = null;
        }

        /// <summary>
        /// Loads LoadSensing table row child xml nodes.
        /// </summary>
        /// <param name="result">The result conversion messages.</param>
        /// <param name="node">The appropriate xml node.</param>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Only the first Index element is parsed; CheckElementCount then reports the node when
            // there is more than one.
            XmlNodeList indexes = node.SelectNodes(XML_ELEMENT_NAME_INDEX);
            if (indexes.Count > 0)
            {
                try
                {
                    // Whitespace is trimmed first, so " 3 " reads as 3. Text that is not a number
                    // or does not fit an int is reported, and Index stays unset.
                    int index = XmlConvert.ToInt32(indexes[0].InnerText.Trim());
                    Index = index;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_INDEX, indexes[0].InnerText.Trim(), typeof(int));
                }
            }
            // Each element's count is checked only after its parse has run, so one parse message
            // may come before the count message.
            CheckElementCount(result, node, XML_ELEMENT_NAME_INDEX, indexes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList xs = node.SelectNodes(XML_ELEMENT_NAME_X);
            if (xs.Count > 0)
            {
                try
                {
                    // Parsed as a 64-bit number; a value outside the long range is reported as a
                    // parse failure.
                    long x = XmlConvert.ToInt64(xs[0].InnerText.Trim());
                    X = x;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_X, xs[0].InnerText.Trim(), typeof(long));
                }
            }
            // After any failure the later elements are not read and stay unset.
            CheckElementCount(result, node, XML_ELEMENT_NAME_X, xs, 0, 1);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList y1s = node.SelectNodes(XML_ELEMENT_NAME_Y1);
            if (y1s.Count > 0)
            {
                try
                {
                    long y1 = XmlConvert.ToInt64(y1s[0].InnerText.Trim());
                    Y1 = y1;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_Y1, y1s[0].InnerText.Trim(), typeof(long));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_Y1, y1s, 0, 1);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList y2s = node.SelectNodes(XML_ELEMENT_NAME_Y2);
            if (y2s.Count > 0)
            {
                try
                {
                    long y2 = XmlConvert.ToInt64(y2s[0].InnerText.Trim());
                    Y2 = y2;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_Y2, y2s[0].InnerText.Trim(), typeof(long));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_Y2, y2s, 0, 1);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList wy1s = node.SelectNodes(XML_ELEMENT_NAME_WY1);
            if (wy1s.Count > 0)
            {
                try
                {
                    long wy1 = XmlConvert.ToInt64(wy1s[0].InnerText.Trim());
                    WY1 = wy1;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_WY1, wy1s[0].InnerText.Trim(), typeof(long));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_WY1, wy1s, 0, 1);
            if (result.Failed)
            {
                return;
            }

            XmlNodeList wy2s = node.SelectNodes(XML_ELEMENT_NAME_WY2);
            if (wy2s.Count > 0)
            {
                try
                {
                    long wy2 = XmlConvert.ToInt64(wy2s[0].InnerText.Trim());
                    WY2 = wy2;
                }
                catch
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_WY2, wy2s[0].InnerText.Trim(), typeof(long));
                }
            }
            CheckElementCount(result, node, XML_ELEMENT_NAME_WY2, wy2s, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        #endregion Methods

        #region SerializationElement Members (1)

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A row has no child elements, so a fresh empty list is returned.
                return new List<SerializationElement>();
            }
        }

        #endregion
    }
}
