using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc {

    /// <summary>
    /// A XmlWriter that inserts a CRC to an XML stream.
    /// </summary>
    /// <typeparam name="T">
    /// Type of CRC.
    /// </typeparam>

    public class CrcProtectedXmlWriter<T> : XmlWriter 
        where T : struct
    {

        #region Members

        /// <summary>
        /// Once set, every write method throws InvalidOperationException and WriteState reports
        /// Error; it is set only when a missing precalculated CRC aborts the write.
        /// </summary>
        bool mHasThrownException = false;
        /// <summary>
        /// Offset in the inner stream up to which bytes have already been copied to the outer
        /// stream; everything before it is final output.
        /// </summary>
        long mFlushedToInnerStreamPosition;
        /// <summary>
        /// Offset in the inner stream just after the root start tag's name, where the CRC attribute
        /// text is spliced in when the root element closes.
        /// </summary>
        long mCrcInsertionPosition;
        /// <summary>
        /// Open elements as (prefix, localName, ns); an empty stack means the writer is between
        /// root elements, which drives accumulator reset and CRC insertion.
        /// </summary>
        Stack<Tuple<string, string, string>> mStack;
        /// <summary>
        /// True while the current attribute is an xmlns declaration, so its value is kept out of
        /// the CRC; it is cleared when the attribute ends.
        /// </summary>
        bool mIsNamespaceAttribute = false;

        XmlWriter mXmlWriter;
        /// <summary>
        /// All XML is first written here, because the CRC attribute can only be inserted into the
        /// root start tag after the whole element is known.
        /// </summary>
        MemoryStream mInnerMemoryStream;
        /// <summary>
        /// Receives the final bytes: each root element with its CRC attribute spliced in after its
        /// name.
        /// </summary>
        MemoryStream mOuterMemoryStream;

        List<Tuple<string, string, string>> mReportedMissingPrecalculatedCrcs;

        #endregion

        #region Properties

        /// <summary>
        /// CRC settings.
        /// </summary>
        
        public CrcProtectedXmlWriterSettings<T> CrcSettings { get; private set; }
		
        /// <summary>
        /// Gets a value indicating whether missing precalculated CRCs have been reported.
        /// </summary>
        public bool HasReportedMissingPrecalculatedCrcs 
        { 
            get 
            { 
                return (mReportedMissingPrecalculatedCrcs.Count > 0); 
            } 
        }
		
        /// <summary>
        /// Gets a list of all missing precalculated CRCs.
        /// </summary>
        /// <remarks>
        /// writer data Contains tuples of prefix, localName and namespace stings depending on what where reported missing.
        /// </remarks>
        public IEnumerable<Tuple<string, string, string>> GetReportedMissingPrecalculatedCrcs()
        {
            return mReportedMissingPrecalculatedCrcs;
        }

        #endregion

        #region Events

        /// <summary>
        /// Is formed when a missing precalculated CRC is reported for the first time.
        /// </summary>

        public event EventHandler<EventArgs> ReportedMissingPrecalculatedCrcsChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcProtectedXmlWriter{T}"/> class.
        /// </summary>
        /// <param name="stream">outer stream</param>
        /// <param name="settings">CRC settings</param>

        public CrcProtectedXmlWriter(MemoryStream stream, CrcProtectedXmlWriterSettings<T> settings)
        {
            // The stream must be seekable; a non-seekable stream is refused.
            if (!stream.CanSeek)
            {
                throw new NotImplementedException();
            }

            this.mReportedMissingPrecalculatedCrcs = new List<Tuple<string, string, string>>();
            this.CrcSettings = settings;

            this.mOuterMemoryStream = stream;
            this.mStack = new Stack<Tuple<string, string, string>>();

            this.mInnerMemoryStream = new MemoryStream();
            this.mFlushedToInnerStreamPosition = 0;

            XmlWriterSettings s = new XmlWriterSettings();
            // The inner writer's encoding must match the encoding used to turn text into CRC
            // bytes, otherwise the stored CRC would not match the file bytes.
            s.CheckCharacters = true;
            // The inner stream is owned and disposed by this class, so the inner writer must not
            // close it.
            s.CloseOutput = false;
            s.ConformanceLevel = settings.ConformanceLevel;
            s.Encoding = settings.CrcDictionary.Encoding;
            s.Indent = settings.Indent;
            s.IndentChars = settings.IndentChars;
            this.mXmlWriter = XmlWriter.Create(this.mInnerMemoryStream, s);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the <see cref="System.Xml.XmlWriterSettings"/> object used to create this <see cref="System.Xml.XmlWriter"/> instance.
        /// </summary>
        /// <returns>The <see cref="System.Xml.XmlWriterSettings"/> object used to create this writer instance.
        /// If the writer was not created using the Create method, this property returns null.</returns>
        public override XmlWriterSettings Settings
        {
            get 
            { 
                return this.mXmlWriter.Settings;
            }
        }

        /// <summary>
        /// When overridden in a derived class, closes this stream and the underlying stream.
        /// </summary>
        public override void Close()
        {
            // Flush(true) also writes pending output, including an unfinished root tag, before the
            // inner writer and stream are released; skipped if already closed once.
            if (this.mInnerMemoryStream != null)
            {
                this.Flush(true);
            }

            this.mXmlWriter.Close();

            if (this.mInnerMemoryStream != null)
            {
                this.mInnerMemoryStream.Dispose();
                this.mInnerMemoryStream = null;
            }
        }

        /// <summary>
        /// When overridden in a derived class, flushes whatever is in the buffer to the underlying streams and flushes the underlying stream. 
        /// </summary>
        public override void Flush()
        {
            this.Flush(false);
        }

        /// <summary>
        /// When overridden in a derived class, returns the closest prefix defined in the current namespace scope for the namespace URI.
        /// </summary>
        /// <param name="ns">The namespace URI whose prefix you want to find.</param>
        /// <returns>
        /// The matching prefix or null if no matching namespace URI is found in the current scope.
        /// </returns>
        public override string LookupPrefix(string ns)
        {
            throw new NotImplementedException("LookupPrefix(string ns)"); 
        }

        /// <summary>
        /// When overridden in a derived class, encodes the specified binary bytes as Base64 and writes out the resulting text.
        /// </summary>
        /// <param name="buffer">Byte array to encode.</param>
        /// <param name="index">The position in the buffer indicating the start of the bytes to write.</param>
        /// <param name="count">The number of bytes to write.</param>
        /// <exception cref="InvalidOperationException">
        /// The XmlWriterSettings.Async property is set to true. Use WriteBase64Async(Byte[], Int32, Int32) instead.
        /// -or-
        /// The XmlWriterSettings.Async property is true and another asynchronous operation is still in progress.
        /// This method cannot be called until the other asynchronous operation has finished. Calling a writer's Write*Async method returns a Task object that represents the state of the asynchronous operation. You can use its Task.IsCompleted property to determine whether the operation has finished.
        /// -or-
        /// The writer is closed.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// buffer is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// index or count is less than zero.
        /// -or-
        /// The buffer length minus index is less than count.
        /// </exception>
        public override void WriteBase64(byte[] buffer, int index, int count)
        {
            throw new NotImplementedException("WriteBase64(byte[] buffer, int index, int count)"); 
        }

        /// <summary>
        /// When overridden in a derived class, writes out a &lt;![CDATA[...]]&gt; block containing the specified text.
        /// </summary>
        /// <param name="text">Text to place inside the CDATA block.</param>
        public override void WriteCData(string text)
        {
            // Every write method checks this guard first so nothing reaches the inner writer after
            // a missing-CRC abort.
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            WriteState state = this.WriteState;
            this.mXmlWriter.WriteCData(text);

            // If the inner writer failed, the CRC is left untouched so it only ever covers content
            // that was really written.
            if (WriteState == WriteState.Error)
            {
                return;
            }

            // CDATA text is added to the CRC even inside an xmlns attribute; only the text after
            // ValueTransformation counts, not the markup.
            string value = text;
            if (this.CrcSettings.ValueTransformation != null)
            {
                value = CrcSettings.ValueTransformation(value);
            }
            byte[] data = CrcSettings.CrcDictionary.Encoding.GetBytes(value);
            CrcSettings.CrcAccumulator.AddData(data);
        }

        /// <summary>
        /// When overridden in a derived class, forces the generation of a character entity for the specified Unicode character value.
        /// </summary>
        /// <param name="ch">Unicode character to write.</param>
        public override void WriteCharEntity(char ch)
        {
            throw new NotImplementedException("WriteCharEntity(char ch)"); 
        }

        /// <summary>
        /// When overridden in a derived class, writes text one buffer at a time.
        /// </summary>
        /// <param name="buffer">Character array containing the text to write.</param>
        /// <param name="index">The position in the buffer indicating the start of the text to write.</param>
        /// <param name="count">The number of characters to write.</param>
        public override void WriteChars(char[] buffer, int index, int count)
        {
            throw new NotImplementedException("WriteChars(char[] buffer, int index, int count)"); 
        }

        /// <summary>
        /// When overridden in a derived class, writes out a comment &lt;!--…--&gt; containing the specified text. 
        /// </summary>
        /// <param name="text">Text to place inside the comment.</param>
        public override void WriteComment(string text)
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            this.mXmlWriter.WriteComment(text);
        }

        /// <summary>
        /// When overridden in a derived class, writes the DOCTYPE declaration with the specified name and optional attributes.
        /// </summary>
        /// <param name="name">Name of the DOCTYPE. This must be non-empty.</param>
        /// <param name="pubid">If non-null it also writes PUBLIC "pubid" "sysid" where pubid and sysid are replaced with the value of the given arguments.</param>
        /// <param name="sysid">If pubid is null and sysid is non-null it writes SYSTEM "sysid" where sysid is replaced with the value of this argument.</param>
        /// <param name="subset">If non-null it writes [subset] where subset is replaced with the value of thisargument.</param>
        /// <exception cref="InvalidOperationException">
        /// This method was called outside the prolog (after the root element).
        /// </exception>
        public override void WriteDocType(string name, string pubid, string sysid, string subset)
        {
            throw new NotImplementedException("WriteDocType(string name, string pubid, string sysid, string subset)"); 
        }

        /// <summary>
        /// When overridden in a derived class, closes the previous System.Xml.XmlWriter.WriteStartAttribute(System.String,System.String,System.String) call.
        /// </summary>
        public override void WriteEndAttribute()
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }
            
            this.mXmlWriter.WriteEndAttribute();
            this.mIsNamespaceAttribute = false;
        }

        /// <summary>
        /// When overridden in a derived class, closes any open elements or attributes and puts the writer back in the Start state.
        /// </summary>
        public override void WriteEndDocument()
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            // Closes an open attribute first, then every element on the stack, so the root's CRC
            // is inserted before the document end is written.
            if (WriteState == WriteState.Attribute)
            {
                WriteEndAttribute();
            }
            while (mStack.Count > 0)
            {
                WriteEndElement();
            }

            this.mXmlWriter.WriteEndDocument();
        }

        /// <summary>
        /// When overridden in a derived class, closes one element and pops the corresponding namespace scope.
        /// </summary>
        public override void WriteEndElement()
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            var state = this.WriteState;
            this.mXmlWriter.WriteEndElement();

            if (WriteState == WriteState.Error)
            {
                return;
            }

            // Each pop matches one WriteStartElement; popping only after success keeps the stack
            // in step with the inner writer.
            var o = this.mStack.Pop();
            // If the writer was still in the start tag (state Element), the element closes as an
            // empty tag and its name is not added again; otherwise the closing name is added, so
            // the CRC depends on whether the element had content.
            if (state != WriteState.Element)
            {
                AddPrecalculatedCrc(o);
            }

            // The root element just closed: its CRC is complete and can now be spliced into its
            // start tag.
            if (this.mStack.Count == 0)
            {
                this.InsertCrcIntoStream();
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes out an entity reference as &amp;name; 
        /// </summary>
        /// <param name="name">Name of the entity reference.</param>
        public override void WriteEntityRef(string name)
        {
            throw new NotImplementedException("WriteEntityRef(string name)");
        }

        /// <summary>
        /// When overridden in a derived class, closes one element and pops the corresponding namespace scope.
        /// </summary>
        public override void WriteFullEndElement()
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            var state = this.WriteState;
            // Calls WriteEndElement, so a full end tag is not forced; the CRC handling is the same
            // as in WriteEndElement.
            this.mXmlWriter.WriteEndElement();

            if (WriteState == WriteState.Error)
            {
                return;
            }

            var o = this.mStack.Pop();
            if (state != WriteState.Element)
            {
                AddPrecalculatedCrc(o);
            }

            if (this.mStack.Count == 0)
            {
                this.InsertCrcIntoStream();
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes out a processing instruction with a space between the name and text as follows: &lt;?name text?&gt;
        /// </summary>
        /// <param name="name">Name of the processing instruction.</param>
        /// <param name="text">Text to include in the processing instruction.</param>
        /// <exception cref="ArgumentException">
        /// name is not a valid NCName.
        /// -or-
        /// text contains the string ?> (See XML 1.0 grammar.)
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// WriteProcessingInstruction(String, String) was called outside the prolog (after the root element).
        /// </exception>
        public override void WriteProcessingInstruction(string name, string text)
        {
            throw new NotImplementedException("WriteProcessingInstruction(string name, string text)");
        }

        /// <summary>
        /// When overridden in a derived class, writes raw markup manually from a character string.
        /// </summary>
        /// <param name="data">String containing the text to write.</param>
        public override void WriteRaw(string data)
        {
            throw new NotImplementedException("WriteRaw(string data)");
        }

        /// <summary>
        /// When overridden in a derived class, encodes the specified binary bytes as BinHex and writes out the resulting text.
        /// </summary>
        /// <param name="buffer">Byte array to encode.</param>
        /// <param name="index">The position in the buffer indicating the start of the bytes to write.</param>
        /// <param name="count">The number of bytes to write.</param>
        public override void WriteBinHex(byte[] buffer, int index, int count)
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            WriteState state = this.WriteState;
            this.mXmlWriter.WriteBinHex(buffer, index, count);

            if (WriteState == WriteState.Error)
            {
                return;
            }

            // Each byte becomes two uppercase hex digits, e.g. bytes 0x0A,0xFF give "0AFF"; this
            // text, not the raw bytes, goes into the CRC.
            var builder = new System.Text.StringBuilder();
            for (int i = index; i < index + count; ++i)
            {
                builder.AppendFormat(BitConverter.ToString(buffer, i, 1));
            }
            string s = builder.ToString();

            if (!this.mIsNamespaceAttribute)
            {
                byte[] data = CrcSettings.CrcDictionary.Encoding.GetBytes(s);
                CrcSettings.CrcAccumulator.AddData(data);
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes raw markup manually from a character buffer.
        /// </summary>
        /// <param name="buffer">Character array containing the text to write.</param>
        /// <param name="index">The position within the buffer indicating the start of the text to write.</param>
        /// <param name="count">The number of characters to write.</param>
        public override void WriteRaw(char[] buffer, int index, int count)
        {
            throw new NotImplementedException("WriteRaw(char[] buffer, int index, int count)");
        }

        /// <summary>
        /// When overridden in a derived class, writes the start of an attribute with the specified local name, namespace URI, and prefix.
        /// </summary>
        /// <param name="prefix">Namespace prefix of the attribute.</param>
        /// <param name="localName">Local name of the attribute.</param>
        /// <param name="ns">Namespace URI of the attribute.</param>
        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            WriteState state = this.WriteState;
            this.mXmlWriter.WriteStartAttribute(prefix, localName, ns);

            if (WriteState == WriteState.Error)
            {
                return;
            }

            // Namespace declarations (xmlns or xmlns:p) are not part of the CRC, so they can
            // change without changing the checksum.
            this.mIsNamespaceAttribute = (prefix == "xmlns") || (localName == "xmlns");
            if (!this.mIsNamespaceAttribute)
            {
                this.AddPrecalculatedCrc(prefix, localName, ns);
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes the XML declaration with standalone attribute.
        /// </summary>
        /// <param name="standalone">If true, it writes "standalone=yes"; if false, it writes "standalone=no".</param>
        public override void WriteStartDocument(bool standalone)
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            this.mXmlWriter.WriteStartDocument(standalone);
        }

        /// <summary>
        /// When overridden in a derived class, writes the XML declaration with the version "1.0".
        /// </summary>
        public override void WriteStartDocument()
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            this.mXmlWriter.WriteStartDocument();
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified start tag and associates it with the given namespace and prefix.
        /// </summary>
        /// <param name="prefix">The namespace prefix of the element.</param>
        /// <param name="localName">The local name of the element.</param>
        /// <param name="ns">The namespace URI to associate with the element.</param>
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            // Only unprefixed elements are supported; any non-empty prefix is refused before
            // anything is written.
            if (!string.IsNullOrEmpty(prefix))
            {
                throw new NotImplementedException("prefix is not equal null or not empty.");
            }

            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            WriteState state = this.WriteState;
            this.mXmlWriter.WriteStartElement(prefix, localName, ns);

            if (WriteState == WriteState.Error)
            {
                return;
            }

            // A new root element starts: the accumulator is reset so each root carries its own
            // CRC.
            if (this.mStack.Count == 0)
            {
                this.CrcSettings.CrcAccumulator.Reset();
                // Flushing makes the inner stream position point just past the start tag name,
                // because the inner writer defers the closing '>' until the next node.
                this.mXmlWriter.Flush();
                this.mCrcInsertionPosition = this.mInnerMemoryStream.Position;
            }

            // The element name is added before it is pushed; its closing name is added again in
            // WriteEndElement when it had content.
            this.AddPrecalculatedCrc(prefix, localName, ns);
            this.mStack.Push(Tuple.Create(prefix, localName, ns));
        }

        /// <summary>
        /// When overridden in a derived class, returns the state of the writer.
        /// </summary>
        public override WriteState WriteState
        {
            get
            {
                // Reports Error after a missing-CRC abort even though the inner writer itself is
                // still valid.
                if (this.mHasThrownException)
                {
                    return WriteState.Error;
                }

                return this.mXmlWriter.WriteState;
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes out the specified text content.
        /// </summary>
        /// <param name="text">Text to write.</param>
        public override void WriteString(string text)
        {
            if (this.mHasThrownException)
            {
                throw new InvalidOperationException();
            }

            WriteState state = this.WriteState;
            this.mXmlWriter.WriteString(text);

            if (WriteState == WriteState.Error)
            {
                return;
            }

            // The namespace URI values of xmlns attributes are excluded from the CRC; element text
            // and other attribute values are included.
            if (!this.mIsNamespaceAttribute)
            {
                string value = text;
                if (this.CrcSettings.ValueTransformation != null)
                {
                    value = CrcSettings.ValueTransformation(value);
                }
                byte[] data = CrcSettings.CrcDictionary.Encoding.GetBytes(value);
                CrcSettings.CrcAccumulator.AddData(data);
            }
        }

        /// <summary>
        /// When overridden in a derived class, generates and writes the surrogate character entity for the surrogate character pair. 
        /// </summary>
        /// <param name="lowChar">The low surrogate. This must be a value between 0xDC00 and 0xDFFF.</param>
        /// <param name="highChar">The high surrogate. This must be a value between 0xD800 and 0xDBFF.</param>
        public override void WriteSurrogateCharEntity(char lowChar, char highChar)
        {
            throw new NotImplementedException("WriteSurrogateCharEntity(char lowChar, char highChar)");
        }

        /// <summary>
        /// When overridden in a derived class, writes out the given white space.
        /// </summary>
        /// <param name="ws">String of white space characters.</param>
        public override void WriteWhitespace(string ws)
        {
            throw new NotImplementedException("WriteWhitespace(string ws)");
        }

        #endregion

        #region Methods

        private void AddPrecalculatedCrc(Tuple<string, string, string> prefixLocalNameNs)
        {
            this.AddPrecalculatedCrc(prefixLocalNameNs.Item1, 
                                     prefixLocalNameNs.Item2, 
                                     prefixLocalNameNs.Item3);
        }

        /// <summary>
        /// Adds the precalculated CRC for the name when the dictionary has one, otherwise the CRC
        /// of the encoded local name; the lookup uses localName only, so prefix and ns do not
        /// affect it.
        /// </summary>
        private void AddPrecalculatedCrc(string prefix, string localName, string ns)
        {
            T crc;
            int bitSize;
            if (this.GetCrcAndBitSize(prefix, localName, ns, out crc, out bitSize))
            {
                this.CrcSettings.CrcAccumulator.AddCrc(crc, bitSize, this.CrcSettings.CrcDictionary.GeneratorPolynomial, this.CrcSettings.CrcDictionary.InitialValue);
            }
            else
            {
                byte[] tagBytes = this.CrcSettings.CrcDictionary.Encoding.GetBytes(localName);
                this.CrcSettings.CrcAccumulator.AddData(tagBytes);
            }
        }

        private bool GetCrcAndBitSize(string prefix, string localName, string ns, out T crc, out int bitSize)
        {
            crc = default(T);
            bitSize = 0;
            CrcDictionary<T>.Value v;
            // Prefix and namespace are used only for reporting; two names with the same localName
            // share one precalculated CRC.
            if (CrcSettings.CrcDictionary.TryGetValue(localName, out v))
            {
                crc = v.Crc;
                bitSize = v.BitSize;
                return true;
            }
            else
            {
                this.AddMissingPrecalculatedCrc(prefix, localName, ns);
                if (this.CrcSettings.ThrowExceptionOnMissingPrecalculatedCrc)
                {
                    // Set before throwing so the writer stays in the Error state for every later
                    // call.
                    this.mHasThrownException = true;
                    throw new KeyNotFoundException(string.Format("Precalculated CRC for given prefix ({0}), localName ({1}) and namespace ({2}) combination not found",
                                                                 (prefix != null) ? "'" + prefix + "'" : "null",
                                                                 (localName != null) ? "'" + localName + "'" : "null",
                                                                 (ns != null) ? "'" + ns + "'" : "null"));
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the inner stream to the outer stream in three parts: already-unflushed bytes up
        /// to the insertion point, the CRC attribute, then the rest of the root element.
        /// </summary>
        void InsertCrcIntoStream()
        {
            T crcValue = this.CrcSettings.CrcAccumulator.Crc;
            // The CRC is written through string.Format, i.e. as a decimal number, e.g. a CRC of
            // 0x1234 gives  Crc="4660" with a leading space separating it from the element name.
            string s = string.Format(" {0}=\"{1}\"", CrcSettings.CrcAttributeName, crcValue);
            byte[] crc = this.CrcSettings.CrcDictionary.Encoding.GetBytes(s);


            this.mXmlWriter.Flush();
            // ToArray copies the whole inner buffer; only the part from
            // mFlushedToInnerStreamPosition on is written out.
            byte[] temp = this.mInnerMemoryStream.ToArray();

            this.mOuterMemoryStream.Write(temp, (int)this.mFlushedToInnerStreamPosition, (int)(this.mCrcInsertionPosition - this.mFlushedToInnerStreamPosition));
            this.mOuterMemoryStream.Write(crc, 0, crc.Length);
            this.mOuterMemoryStream.Write(temp, (int)this.mCrcInsertionPosition, (int)(temp.Length - this.mCrcInsertionPosition));

            // Marks everything written so far as copied, so the next root element starts its copy
            // from here.
            this.mFlushedToInnerStreamPosition = this.mInnerMemoryStream.Position;
        }

        void Flush(bool closing)
        {
            if (closing)
            {
                // A root element is still open at close, so output is written only up to the
                // insertion point, followed by the opening of the CRC attribute without a value.
                if (this.mFlushedToInnerStreamPosition < this.mCrcInsertionPosition)
                {
                    string s = string.Format(" {0}=\"", CrcSettings.CrcAttributeName);
                    byte[] crcAttribute = this.CrcSettings.CrcDictionary.Encoding.GetBytes(s);

                    this.mXmlWriter.Flush();
                    byte[] temp = this.mInnerMemoryStream.ToArray();

                    this.mOuterMemoryStream.Write(temp, (int)this.mFlushedToInnerStreamPosition, (int)(this.mCrcInsertionPosition - this.mFlushedToInnerStreamPosition));
                    this.mOuterMemoryStream.Write(crcAttribute, 0, crcAttribute.Length);

                    // Advances only to the insertion point; the rest of the open root element is
                    // not copied to the outer stream.
                    this.mFlushedToInnerStreamPosition = this.mCrcInsertionPosition;
                }
            }
            this.mOuterMemoryStream.Flush();
        }

        #endregion

        #region Events-Handler

        /// <summary>
        /// Records a missing precalculated CRC and raises the <see cref="E:ReportedMissingPrecalculatedCrcsChanged" /> event when it is reported for the first time.
        /// </summary>
        protected void AddMissingPrecalculatedCrc(string prefix, string localName, string ns)
        {
            // Each (prefix, localName, ns) combination is recorded and reported once; the search
            // is linear in the number of reported entries.
            if (!this.mReportedMissingPrecalculatedCrcs.Any(r => r.Item1 == prefix && 
                                                                 r.Item2 == localName && 
                                                                 r.Item3 == ns))
            {
                this.mReportedMissingPrecalculatedCrcs.Add(Tuple.Create(prefix, localName, ns));
                this.OnReportedMissingPrecalculatedCrcsChanged(prefix, localName, ns);
            }
        }
		
        /// <summary>
        /// Raises the <see cref="E:ReportedMissingPrecalculatedCrcsChanged" /> event.
        /// </summary>
        protected virtual void OnReportedMissingPrecalculatedCrcsChanged(string prefix, string localName, string ns)
        {
            EventHandler<EventArgs> handler = this.ReportedMissingPrecalculatedCrcsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
