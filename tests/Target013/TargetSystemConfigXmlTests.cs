/*
 * Builds a version 1.5 hardware safety PLC configuration in memory through the CRC writer, runs
 * the same bytes once through the CRC reader, and loads them into an XmlDocument for the verifier
 * to check. The verifier is made from the document's own Version attribute, so the version the
 * file claims decides which check applies. Each test changes one thing in a document that has
 * already passed verification, either the address or the version, and expects the result to flip.
 */
using System;
using System.IO;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Target013
{
    // TargetSystemConfig.xml's CRC as the target handling writes and checks it: the test writes
    // the elements a hardware safety PLC's Save writes through the handling's CRC writer, reads
    // them back the way Save checks them, and verifies the file the way the handler does on loading
    // (the configurations themselves: TargetSystemConfigSaveTests).
    public class TargetSystemConfigXmlTests
    {
        /// <summary>
        /// The writer's output is taken out as one byte array, and the reader and the XmlDocument
        /// each get their own stream over it, so neither depends on where the other left a stream's
        /// position.
        /// </summary>
        private static XmlDocument Save(string subType, string fsoeAddress)
        {
            var stream = new MemoryStream();
            using (var writer = new TargetSystemConfigXmlCrcWriter(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("TargetSystemConfig");
                writer.WriteAttributeString("Version", "1.5");
                writer.WriteElementString("TargetSystemType", "HSafetyPLC");
                writer.WriteElementString("TargetSystemSubType", subType);
                writer.WriteElementString("IsExternalDevice", XmlConvert.ToString(false));
                writer.WriteElementString("TargetSystemObjectId", "16777233");
                writer.WriteElementString("TargetSystemObjectName", "Term 3 (EL6910)");
                writer.WriteElementString("SerialNumber", string.Empty);
                writer.WriteElementString("FSOEAddress", fsoeAddress);
                writer.WriteElementString("AmsNetID", "5.80.201.10.3.1");
                writer.WriteElementString("AmsPort", "1003");
                writer.WriteStartElement("BackupRestore");
                writer.WriteAttributeString("Needed", "1");
                writer.WriteAttributeString("Activated", XmlConvert.ToString(true));
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flushing makes the stream hold the whole document before ToArray copies it out.
                writer.Flush();
            }
            byte[] bytes = stream.ToArray();

            using (var reader = new TargetSystemConfigXmlCrcReader(new MemoryStream(bytes)))
            {
                // Reading to the end takes the reader over every node, and any exception it throws
                // fails the test.
                while (!reader.EOF)
                {
                    reader.Read();
                }
            }
            var doc = new XmlDocument();
            doc.Load(new MemoryStream(bytes));
            return doc;
        }

        private static bool VerifyOnLoad(XmlDocument doc)
        {
            // The version parsed from the file picks the format the verifier checks against, so a
            // file is judged by the format it claims.
            return new TargetSystemConfigXmlCrcVerifier(new Version(doc.DocumentElement.GetAttribute("Version"))).Verify(doc);
        }

        [Fact]
        public void SavedConfigOfTwoDeviceTypesLoadsAndAChangedAddressIsRefused()
        {
            foreach (string subType in new[] { "EL6910", "EL6900" })
            {
                XmlDocument doc = Save(subType, "21");
                Assert.True(VerifyOnLoad(doc));
                Assert.Equal(subType, doc.SelectSingleNode("/TargetSystemConfig/TargetSystemSubType").InnerText);
                Assert.Equal("21", doc.SelectSingleNode("/TargetSystemConfig/FSOEAddress").InnerText);

                // Only the address is changed after saving, so the refusal shows that the CRC
                // covers the FSOEAddress element.
                doc.SelectSingleNode("/TargetSystemConfig/FSOEAddress").InnerText = "22";
                Assert.False(VerifyOnLoad(doc));
            }
        }

        [Fact]
        public void FileOfAFormatBeforeTheCrcLoadsWithoutOne()
        {
            // Format 1.2 comes before the CRC, so this file has no CRC element and is still
            // expected to verify.
            const string xml = "<TargetSystemConfig Version=\"1.2\"><TargetSystemType>HSafetyPLC</TargetSystemType><FSOEAddress>21</FSOEAddress></TargetSystemConfig>";
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            Assert.True(VerifyOnLoad(doc));

            // The same content that now claims 1.5 needs a CRC it does not have, so verification
            // fails.
            doc.DocumentElement.SetAttribute("Version", "1.5");
            Assert.False(VerifyOnLoad(doc));
        }
    }
}
