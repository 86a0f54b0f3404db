/*
 * Checks five CRC calculators on the ASCII digits 1 to 9, their range checks, and an accumulator
 * that mixes raw bytes with a precomputed CRC. The other tests write a small document through
 * CrcProtectedXmlWriter, using settings built from a name dictionary and an accumulator over Poly.
 * They read it back with CrcProtectedXmlReader and also check it as an XmlDocument with
 * CrcProtectedXmlVerifier. Edited or CRC-less input fails with CrcMismatchException while reading,
 * and malformed input fails with XmlException.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Xunit;

namespace Tests.Crc
{
    // The CRC calculators on check values worked out bit by bit, and a CRC protected
    // document written, read back and verified.
    public class CrcTests
    {
        /// <summary>
        /// Nine bytes, 0x31 to 0x39; the range tests below rely on that length.
        /// </summary>
        private static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");

        [Fact]
        public void CalculatorsGiveTheCheckValues()
        {
            Assert.Equal((ushort)0xCEA5, new Crc16Ccitt().ComputeChecksum(Check));
            // The two Crc16nuk results differ only in the constructor argument, so that argument
            // changes the checksum for the same data.
            Assert.Equal((ushort)0x8D1C, new Crc16nuk(0).ComputeChecksum(Check));
            Assert.Equal((ushort)0x752D, new Crc16nuk(0xFFFF).ComputeChecksum(Check));
            Assert.Equal(0x89A1897Fu, new Crc32().ComputeChecksum(Check));
            Assert.Equal(0x3010BF7Fu, new Crc32Q().ComputeChecksum(Check));
            // the byte form is the same value, least significant byte first
            Assert.Equal(new byte[] { 0x7F, 0x89, 0xA1, 0x89 }, new Crc32().ComputeChecksumBytes(Check));
            // a part of an array
            Assert.Equal(new Crc32().ComputeChecksum(Encoding.ASCII.GetBytes("345")), new Crc32().ComputeChecksum(Check, 2, 3));
        }

        [Fact]
        public void CalculatorRefusesRangesOutsideTheData()
        {
            // Offset 9 equals the array length, and it is refused as out of range even with a
            // count of zero.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Crc32().ComputeChecksum(Check, 9, 0));
            // Offset 5 plus count 5 is 10, one past the nine bytes, which gives a plain
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new Crc16Ccitt().ComputeChecksum(Check, 5, 5));
            Assert.Throws<ArgumentNullException>(() => new Crc32Q().ComputeChecksum(null, 0, 1));
        }

        [Fact]
        public void AccumulatedCrcOfPrecalculatedPartsEqualsCrcOfTheWhole()
        {
            var acc = new CrcUInt32Accumulator(CrcUInt32.CrcUInt32Polynomial.CRC_32);
            acc.AddData(Encoding.ASCII.GetBytes("1234"));
            var part = Encoding.ASCII.GetBytes("56789");
            // The second part enters as its Crc32 value and its length in bits (5 bytes times 8 is
            // 40), together with Poly's value and zero. Combined with the raw bytes of 1234, the
            // result equals the Crc32 value of all nine digits.
            acc.AddCrc(new Crc32().ComputeChecksum(part), part.Length * 8, 0x04C11DB7u, 0u);
            Assert.Equal(0x89A1897Fu, acc.Crc);
        }

        /// <summary>
        /// Shared by the dictionary, the writer's accumulator, the reader and the verifier.
        /// </summary>
        private const uint Poly = 0x04C11DB7;

        private static CrcProtectedXmlWriterSettings<uint> WriterSettings()
        {
            // Every element and attribute name written below gets its Crc32 and its bit length;
            // for example, Config is 6 bytes or 48 bits, the same pair of values that AddCrc takes
            // in the accumulator test.
            var dictionary = new CrcDictionary<uint>(Poly, 0, Encoding.UTF8);
            foreach (var name in new[] { "Config", "Name", "Item", "Value" })
            {
                var bytes = Encoding.UTF8.GetBytes(name);
                dictionary.Add(name, new Crc32().ComputeChecksum(bytes), bytes.Length * 8);
            }
            return new CrcProtectedXmlWriterSettings<uint>(dictionary, new CrcUInt32Accumulator(Poly));
        }

        private static MemoryStream Write()
        {
            var stream = new MemoryStream();
            using (var writer = new CrcProtectedXmlWriter<uint>(stream, WriterSettings()))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Config");
                writer.WriteAttributeString("Name", "Alpha");
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("Value", "42");
                writer.WriteString("first line\r\nsecond line");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            stream.Position = 0;
            return stream;
        }

        private static CrcProtectedXmlReader<uint> Reader(Stream stream)
        {
            // The reader gets an accumulator and the encoding but, unlike the writer, no name
            // dictionary.
            return new CrcProtectedXmlReader<uint>(stream, new CrcProtectedXmlReaderSettings<uint>(new CrcUInt32Accumulator(Poly), Encoding.UTF8));
        }

        private static bool Verify(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return new CrcProtectedXmlVerifier<uint>(new CrcUInt32Accumulator(Poly)).Verify(doc);
        }

        [Fact]
        public void WrittenDocumentReadsBackAndVerifies()
        {
            var stream = Write();
            string xml = Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
            Assert.Contains("Crc=\"", xml);

            string value = null;
            using (var reader = Reader(new MemoryStream(stream.ToArray())))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Item")
                        value = reader.GetAttribute("Value");
                }
                // Checked after the last Read has returned false, while the reader is still open.
                Assert.True(reader.IsCrcVerified);
            }
            Assert.Equal("42", value);
            Assert.True(Verify(xml));
        }

        [Fact]
        public void TextAfterANamespaceDeclarationCountsInTheCrc()
        {
            var stream = new MemoryStream();
            using (var writer = new CrcProtectedXmlWriter<uint>(stream, WriterSettings()))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Config");
                writer.WriteStartElement("Item");
                // Item carries only a namespace declaration with prefix p, which is not in the
                // name dictionary. The text 42 after it must still be counted, as the failing 43
                // edit shows.
                writer.WriteAttributeString("xmlns", "p", null, "urn:p");
                writer.WriteString("42");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            string xml = Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
            using (var reader = Reader(new MemoryStream(stream.ToArray())))
            {
                while (reader.Read()) { }
                Assert.True(reader.IsCrcVerified);
            }
            Assert.True(Verify(xml));
            Assert.False(Verify(xml.Replace(">42<", ">43<")));
        }

        [Fact]
        public void ChangedAttributeFailsReadingAndVerifying()
        {
            string xml = Encoding.UTF8.GetString(Write().ToArray()).TrimStart('\uFEFF');
            // The NotEqual check guards against a Replace that matches nothing and would let the
            // test pass vacuously.
            string tampered = xml.Replace("Value=\"42\"", "Value=\"43\"");
            Assert.NotEqual(xml, tampered);

            Assert.False(Verify(tampered));
            using (var reader = Reader(new MemoryStream(Encoding.UTF8.GetBytes(tampered))))
            {
                // The mismatch surfaces as an exception from Read, not as a false IsCrcVerified.
                Assert.Throws<CrcMismatchException>(() => { while (reader.Read()) { } });
            }
        }

        [Fact]
        public void DocumentWithoutCrcIsRefused()
        {
            const string xml = "<Config Name=\"Alpha\"><Item Value=\"42\" /></Config>";
            Assert.False(Verify(xml));
            using (var reader = Reader(new MemoryStream(Encoding.UTF8.GetBytes(xml))))
            {
                Assert.Throws<CrcMismatchException>(() => { while (reader.Read()) { } });
            }
        }

        [Fact]
        public void MalformedDocumentThrowsAndTheReaderCloses()
        {
            string xml = Encoding.UTF8.GetString(Write().ToArray()).TrimStart('\uFEFF');
            // Cuts the text before the Item end tag and closes the element as Itm, a mismatched
            // end tag that the XML reader reports as an XmlException.
            string broken = xml.Substring(0, xml.IndexOf("</Item>")) + "</Itm></Config>";
            var closed = System.Threading.Tasks.Task.Run(() =>
            {
                using (var reader = Reader(new MemoryStream(Encoding.UTF8.GetBytes(broken))))
                {
                    Assert.Throws<XmlException>(() => { while (reader.Read()) { } });
                }
            });
            // Running the reader on a task with a 10 second limit turns a disposal that hangs into
            // a failed assertion instead of a stuck test run.
            Assert.True(closed.Wait(10000), "closing the reader after a malformed document must return");
            closed.Wait();
        }
    }
}
