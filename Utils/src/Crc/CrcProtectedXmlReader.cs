/*
 * Wraps another XmlReader, forwards the reading members to it, and computes a Crc over the content
 * the caller reads. Each successful Read adds bytes to the accumulator in the settings: element
 * local names, attribute names and values, text and CDATA values. The Crc attribute on the
 * top-level element is parsed and left out of the sum. When that element closes, the computed
 * value is compared with the parsed one. A failure sets a flag that stops most later calls, and
 * Close first reads any remaining content so the comparison still happens when the caller stops
 * early.
 */
using System;
using System.IO;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// A special overlay reader class which protects the passed xml content by a Crc verification.
    /// </summary>
    /// <typeparam name="T">
    /// An integral type that provides enough space to store the Crc value.
    /// </typeparam>
    public class CrcProtectedXmlReader<T>
        : XmlReader
        , IXmlLineInfo
        , IXmlNamespaceResolver
        where T : struct
    {
        #region Fields

        /// <summary>
        /// Set by each public constructor through XmlReader.Create; Close and the line-info members
        /// tolerate null, while the forwarding members assume it is set.
        /// </summary>
        private XmlReader mXmlReader;
        /// <summary>
        /// Filled by AccumulateAttributes from the Crc attribute of the top-level element; it stays
        /// default(T) until then and is compared with the accumulated value when that element ends.
        /// </summary>
        private T mCrcRead;

        /// <summary>
        /// Sticky failure flag. It is set just before a CrcMismatchException is thrown, and no
        /// member clears it. Once set, most members throw InvalidOperationException, ReadState
        /// reports Error, and Close skips draining.
        /// </summary>
        private bool mHasThrownException;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the reader settings.
        /// </summary>
        public CrcProtectedXmlReaderSettings<T> CrcSettings { get; private set; }

        /// <summary>
        /// Gets the verification state.
        /// </summary>
        public bool IsCrcVerified { get; private set; }

        /// <summary>
        /// Gets the calculated Crc value. 
        /// </summary>
        /// <remarks>
        /// Valid when IsCrcVerified is true.
        /// </remarks>
        public T AccCrc { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// A protected constructor to aggregate common steps.
        /// </summary>
        /// <param name="settings"></param>
        protected CrcProtectedXmlReader(CrcProtectedXmlReaderSettings<T> settings)
            : base()
        {
            // This runs before the body of each public constructor, so they can read
            // settings.XmlReaderSettings without another null check.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            CrcSettings = settings;
        }

        /// <inheritdoc/>
        /// <param name="settings">
        /// The reader settings.
        /// </param>
        public CrcProtectedXmlReader(Stream input, CrcProtectedXmlReaderSettings<T> settings)
            : this(settings)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // The static XmlReader.Create builds the inner reader; CrcProtectedXmlReader only
            // observes what it returns.
            mXmlReader = Create(input, settings.XmlReaderSettings);
        }

        /// <inheritdoc/>
        /// <param name="settings">
        /// The reader settings.
        /// </param>
        public CrcProtectedXmlReader(TextReader input, CrcProtectedXmlReaderSettings<T> settings)
            : this(settings)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            mXmlReader = Create(input, settings.XmlReaderSettings);
        }

        /// <inheritdoc/>
        /// <param name="settings">
        /// The reader settings.
        /// </param>
        public CrcProtectedXmlReader(string inputUri, CrcProtectedXmlReaderSettings<T> settings)
            : this(settings)
        {
            if (inputUri == null)
            {
                throw new ArgumentNullException("inputUri");
            }

            mXmlReader = Create(inputUri, settings.XmlReaderSettings);
        }

        /// <inheritdoc/>
        /// <param name="settings">
        /// The reader settings.
        /// </param>
        public CrcProtectedXmlReader(XmlReader input, CrcProtectedXmlReaderSettings<T> settings)
            : this(settings)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Only this overload insists on XmlReaderSettings; the other overloads hand whatever
            // value is set to XmlReader.Create.
            if (CrcSettings.XmlReaderSettings == null)
            {
                // it is ok to create the reader with the match of all not relevant details,
                // but the client has to assure that there are no other implications in his 
                // xml document
                throw new ArgumentException("Within the CrcProtectedXmlReaderSettings"
                    + " the XmlReaderSettings has to be set", "settings");
            }

            mXmlReader = Create(input, settings.XmlReaderSettings);
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override void Close()
        {
            // to regularly finish, we have to consume all content only if no exception occurred
            while ((mXmlReader != null) && (!this.EOF) && (!mHasThrownException))
            {
                // this will accumulate the required data; a reader in error state reads no more
                if (!this.Read())
                {
                    // Read returns false at the end of input, which ends the drain even if EOF has
                    // not yet turned true.
                    break;
                }
            }

            if (mXmlReader != null)
            {
                // The inner reader is closed even when draining stopped because of the failure
                // flag.
                mXmlReader.Close();
            }
        }

        #endregion

        #region XmlReader

        /// <inheritdoc/>
        public override XmlReaderSettings Settings
        {
            // Unlike most members, Settings has no failure-flag check, so it stays readable after
            // a mismatch.
            get { return mXmlReader.Settings; }
        }

        /// <inheritdoc/>
        public override int AttributeCount
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.AttributeCount;
            }
        }

        /// <inheritdoc/>
        public override string BaseURI
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.BaseURI;
            }
        }

        /// <inheritdoc/>
        public override int Depth
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.Depth;
            }
        }



        /// <inheritdoc/>
        public override bool EOF
        {
            // EOF is unguarded, which lets the condition in Close evaluate it before the flag
            // without throwing.
            get { return mXmlReader.EOF; }
        }

        /// <inheritdoc/>
        public override string GetAttribute(int i)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.GetAttribute(i);
        }

        /// <inheritdoc/>
        public override string GetAttribute(string name, string namespaceURI)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.GetAttribute(name, namespaceURI);
        }

        /// <inheritdoc/>
        public override string GetAttribute(string name)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.GetAttribute(name);
        }

        /// <inheritdoc/>
        public override bool IsEmptyElement
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.IsEmptyElement;
            }
        }

        /// <inheritdoc/>
        public override string LocalName
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.LocalName;
            }
        }

        /// <inheritdoc/>
        public override string LookupNamespace(string prefix)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.LookupNamespace(prefix);
        }

        /// <inheritdoc/>
        public override bool MoveToAttribute(string name, string ns)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.MoveToAttribute(name, ns);
        }


        /// <inheritdoc/>
        public override bool MoveToAttribute(string name)
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.MoveToAttribute(name);
        }

        /// <inheritdoc/>
        public override bool MoveToElement()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.MoveToElement();
        }

        /// <inheritdoc/>
        public override bool MoveToFirstAttribute()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.MoveToFirstAttribute();
        }

        /// <inheritdoc/>
        public override bool MoveToNextAttribute()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.MoveToNextAttribute();
        }

        /// <inheritdoc/>
        public override XmlNameTable NameTable
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.NameTable;
            }
        }

        /// <inheritdoc/>
        public override string NamespaceURI
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.NamespaceURI;
            }
        }

        /// <inheritdoc/>
        public override XmlNodeType NodeType
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.NodeType;
            }
        }

        /// <inheritdoc/>
        public override string Prefix
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.Prefix;
            }
        }

        /// <inheritdoc/>
        public override bool Read()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            // Accumulation below only happens for nodes the inner reader actually produced; a
            // false result adds nothing.
            bool result = mXmlReader.Read();

            if (result)
            {
                // accumulating content to verify depends on the node type
                if (NodeType == XmlNodeType.Element)
                {
                    // on a new tree (the outmost element) we have to reset the accumulator
                    if (Depth == 0)
                    {
                        // Resetting at each depth-0 element makes every top-level tree checked on
                        // its own. For example, <a Crc="5"><b x="1">t</b></a> feeds "a", "b", "x",
                        // "1", "t", "b", "a" in that order, and the result is compared with 5.
                        CrcSettings.CrcAccumulator.Reset();
                    }

                    // Elements are specially treeated with a crc if there is an attribute "Crc"
                    // which has to be skipped!
                    byte[] bytesStart = CrcSettings.Encoding.GetBytes(LocalName);
                    // Only the local name is added, so prefixes and namespace URIs do not affect
                    // the Crc.
                    CrcSettings.CrcAccumulator.AddData(bytesStart);
                    // Attributes are read here, while the reader is still on the start element,
                    // because after the next Read they are no longer reachable.
                    AccumulateAttributes();
                }
                else if ((NodeType == XmlNodeType.EndElement) && (!IsEmptyElement))
                {
                    // EndElement nodes always report IsEmptyElement as false. An empty element
                    // such as <b/> produces no EndElement node, so it contributes its name only
                    // once.
                    byte[] bytesEnd = CrcSettings.Encoding.GetBytes(LocalName);
                    CrcSettings.CrcAccumulator.AddData(bytesEnd);
                }
                else if (NodeType == XmlNodeType.Text)
                {
                    // Whitespace, comments and processing instructions fall through every branch
                    // and never reach the accumulator.
                    string value = Value;

                    if (CrcSettings.ValueTransformation != null)
                    {
                        // The transformation runs before encoding, so the bytes summed are those
                        // of the transformed string.
                        value = CrcSettings.ValueTransformation(value);
                    }

                    byte[] bytesValue = CrcSettings.Encoding.GetBytes(value);
                    CrcSettings.CrcAccumulator.AddData(bytesValue);
                }
                else if (NodeType == XmlNodeType.CDATA)
                {
                    // CDATA content is treated exactly like text, so moving a value between text
                    // and CDATA does not change the Crc.
                    string value = Value;

                    if (CrcSettings.ValueTransformation != null)
                    {
                        value = CrcSettings.ValueTransformation(value);
                    }

                    byte[] bytesValue = CrcSettings.Encoding.GetBytes(value);
                    CrcSettings.CrcAccumulator.AddData(bytesValue);
                }

                // possibly end of tree and verify (not when we did Depth == 0 
                // because we might have not yet read the SAK element)
                if (Depth == 0 &&
                    ((NodeType == XmlNodeType.Element && IsEmptyElement)
                    || (NodeType == XmlNodeType.EndElement)))
                {
                    // The check fires on the depth-0 end tag, or on the depth-0 start element when
                    // it is empty, because no end tag follows then.
                    AccCrc = CrcSettings.CrcAccumulator.Crc;
                    // Equals compares the boxed struct values, so T must be the same type the
                    // attribute was parsed into.
                    IsCrcVerified = AccCrc.Equals(mCrcRead);

                    // With ThrowExceptionOnCrcMismatch off, a mismatch is only visible through
                    // IsCrcVerified, and reading can go on.
                    if ((!IsCrcVerified)
                        && CrcSettings.ThrowExceptionOnCrcMismatch)
                    {
                        // Setting the flag first means calls the caller makes after catching the
                        // exception fail with InvalidOperationException.
                        mHasThrownException = true;
                        throw new CrcMismatchException("Read CRC does not match"
                            + " calculated CRC");
                    }
                }
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool ReadAttributeValue()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            return mXmlReader.ReadAttributeValue();
        }

        /// <inheritdoc/>
        public override ReadState ReadState
        {
            get
            {
                // After a failure the inner reader may still report Interactive, so Error is
                // substituted.
                return (mHasThrownException ? ReadState.Error : mXmlReader.ReadState);
            }
        }

        /// <inheritdoc/>
        public override void ResolveEntity()
        {
            if (mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            mXmlReader.ResolveEntity();
        }

        /// <inheritdoc/>
        public override string Value
        {
            get
            {
                if (mHasThrownException)
                {
                    throw new InvalidOperationException();
                }

                return mXmlReader.Value;
            }
        }

        #endregion

        #region IXmlLineInfo Member

        /// <inheritdoc/>
        bool IXmlLineInfo.HasLineInfo()
        {
            // Readers that don't implement IXmlLineInfo give false here, which makes LineNumber
            // and LinePosition return 0.
            IXmlLineInfo lineInfo = mXmlReader as IXmlLineInfo;

            if (lineInfo == null)
            {
                return false;
            }

            return lineInfo.HasLineInfo();
        }

        /// <inheritdoc/>
        int IXmlLineInfo.LineNumber
        {
            get
            {
                if (!((IXmlLineInfo)this).HasLineInfo())
                {
                    return 0;
                }

                // Only reached after HasLineInfo succeeded, so the inner reader is known to
                // implement IXmlLineInfo.
                return (mXmlReader as IXmlLineInfo).LineNumber;
            }
        }

        /// <inheritdoc/>
        int IXmlLineInfo.LinePosition
        {
            get
            {
                if (!((IXmlLineInfo)this).HasLineInfo())
                {
                    return 0;
                }

                return (mXmlReader as IXmlLineInfo).LinePosition;
            }
        }

        #endregion

        #region IXmlNamespaceResolver Member

        /// <inheritdoc/>
        System.Collections.Generic.IDictionary<string, string>
            IXmlNamespaceResolver.GetNamespacesInScope(XmlNamespaceScope scope)
        {
            // The namespace resolver members skip the failure-flag check and forward straight to
            // the inner reader.
            return (mXmlReader as IXmlNamespaceResolver).GetNamespacesInScope(scope);
        }

        /// <inheritdoc/>
        string IXmlNamespaceResolver.LookupNamespace(string prefix)
        {
            return (mXmlReader as IXmlNamespaceResolver).LookupNamespace(prefix);
        }

        /// <inheritdoc/>
        string IXmlNamespaceResolver.LookupPrefix(string namespaceName)
        {
            return (mXmlReader as IXmlNamespaceResolver).LookupPrefix(namespaceName);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Accumulating attribute content to verify.
        /// </summary>
        private void AccumulateAttributes()
        {
            // Depth must be captured before moving to attributes, because attribute nodes report
            // one level deeper than their element.
            bool isOutmostElement = (Depth == 0);

            // we need a Crc support at the top level
            if (isOutmostElement
                && (AttributeCount == 0))
            {
                // A top-level element with no attributes at all cannot carry a Crc, so it fails
                // before any attribute is visited.
                mHasThrownException = true;
                throw new CrcMismatchException("The current xml is not protected by"
                    + " a Crc at the top-most element");
            }

            if (AttributeCount != 0)
            {
                // accumulate all attributes
                MoveToFirstAttribute();

                // Tracks whether the Crc attribute was seen, since a top-level element may have
                // attributes but not the Crc one.
                bool foundAttribute = false;

                do
                {
                    // special handling for xml created namespaces which are not detectable for us
                    // (the behavior of the writer depends from the environment, see TFS 55964,
                    // NET 4.5 behavior that .NamespaceManager deliver the desired result)
                    if ((string.CompareOrdinal(Prefix, "xmlns") == 0)
                        || ((string.CompareOrdinal(Prefix, "") == 0)
                        && (string.CompareOrdinal(NamespaceURI, "http://www.w3.org/2000/xmlns/") == 0)))
                    {
                        // Inside a do-while, continue jumps to the MoveToNextAttribute condition,
                        // so skipped namespace declarations still advance the loop.
                        continue;
                    }

                    // The name test applies only at depth 0. An attribute with the Crc name on a
                    // nested element is summed like any other, and the comparison is by local
                    // name, so a prefix does not matter.
                    if ((!isOutmostElement)
                        || (LocalName != CrcSettings.CrcAttributeName))
                    {
                        byte[] bytesAttribute = CrcSettings.Encoding.GetBytes(LocalName);
                        CrcSettings.CrcAccumulator.AddData(bytesAttribute);

                        string value = Value;

                        if (CrcSettings.ValueTransformation != null)
                        {
                            value = CrcSettings.ValueTransformation(value);
                        }

                        bytesAttribute = CrcSettings.Encoding.GetBytes(value);
                        CrcSettings.CrcAccumulator.AddData(bytesAttribute);
                    }
                    else
                    {
                        // ReadContentAs converts the attribute text to T, and an unconvertible
                        // value throws from there. If several top-level attributes share the Crc
                        // local name, the last one wins.
                        mCrcRead = (T)ReadContentAs(typeof(T), null);
                        // found attribute, only valid at the outmost element
                        foundAttribute = true;
                    }
                }
                while (MoveToNextAttribute());

                // Returning to the element matters: after AccumulateAttributes, Read checks
                // NodeType, Depth and IsEmptyElement, and those must describe the element rather
                // than its last attribute.
                MoveToElement();

                // we need a Crc support at the top level
                if (isOutmostElement && (!foundAttribute))
                {
                    mHasThrownException = true;
                    throw new CrcMismatchException("The current xml is not protected by"
                        + " a Crc at the top-most element");
                }
            }
        }

        #endregion
    }
}
