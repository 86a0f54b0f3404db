/*
 * Writes a small user FB library header through UserFbLibraryCrcXmlWriter into memory, loads the
 * text into an XmlDocument and checks it with UserFbLibraryCrcXmlVerifier. The test shows that the
 * written Crc attribute verifies and that editing the Version text afterwards breaks verification.
 */
using System.IO;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Xunit;

namespace Tests.Content013
{
    // The header of a user FB library written through the library CRC writer (the model and
    // diagram table extended by the library's element names) and checked by the library verifier.
    public class UserFbLibraryCrcTests
    {
        /// <summary>
        /// Builds the same header on every call with only the Version text varying, so two outputs
        /// differ just where the version does.
        /// </summary>
        private static string Write(string version)
        {
            var stream = new MemoryStream();
            using (var w = new UserFbLibraryCrcXmlWriter(stream))
            {
                w.WriteStartDocument();
                w.WriteStartElement("UserFbLibrary");
                w.WriteElementString("InternalVersion", "1.0");
                w.WriteElementString("Id", "5d1f0c8e-2f4b-4b7e-9a55-0c2f1f6f2a10");
                w.WriteElementString("Author", "A. Author");
                w.WriteElementString("Name", "Lib");
                w.WriteElementString("Version", version);
                w.WriteElementString("Company", "C");
                w.WriteElementString("Category", "Motion");
                w.WriteElementString("Debug", "false");
                w.WriteElementString("TargetSystem", "EL6910");
                w.WriteStartElement("UserFB");
                w.WriteElementString("Name", "UfbOne");
                w.WriteElementString("Crc", "1234");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
                w.Flush();
            }
            // ToArray still returns the bytes after the writer's using block has ended. Any
            // leading byte order mark is trimmed, so the text starts at the XML declaration for
            // Contains and LoadXml.
            return Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
        }

        private static bool Verify(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return new UserFbLibraryCrcXmlVerifier().Verify(doc);
        }

        [Fact]
        public void LibraryCrcVerifiesAndAChangedVersionFails()
        {
            string xml = Write("1.2");
            Assert.Contains("Crc=\"", xml);
            Assert.True(Verify(xml));
            Assert.NotEqual(xml, Write("1.3"));
            // Only the Version element's text is swapped, which leaves the stored Crc as it was
            // written for 1.2, so the verifier must refuse the document.
            Assert.False(Verify(xml.Replace("<Version>1.2<", "<Version>1.3<")));
        }
    }
}
