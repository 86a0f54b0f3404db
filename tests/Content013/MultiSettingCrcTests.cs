using System;
using System.IO;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Content013
{
    // J30: a multi-setting data set written the way MultiSetting.ToXml writes it, through the
    // multi-setting CRC writer; its CRC verified, and changed by a parameter change.
    public class MultiSettingCrcTests
    {
        private static string Write(string watchdog)
        {
            var stream = new MemoryStream();
            using (var w = new MultiSettingXmlCrcWriter(stream))
            {
                w.WriteStartDocument();
                w.WriteStartElement("MultiSetting");
                w.WriteAttributeString("Version", "1.3");
                w.WriteStartElement("ProjectData");
                w.WriteElementString("Id", "2");
                w.WriteStartElement("SafetyAliasDevice");
                w.WriteElementString("SdsId", "7");
                w.WriteElementString("SafeAddress", "42");
                w.WriteElementString("Watchdog", watchdog);
                w.WriteStartElement("SafeParameter");
                w.WriteElementString("Name", "FSOE_Timeout");
                w.WriteElementString("Value", "100");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteStartElement("Comment");
                w.WriteCData("data set 2");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
                w.Flush();
            }
            return Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
        }

        private static XmlDocument Load(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void DataSetCrcVerifiesAndChangesWithAParameter()
        {
            var doc = Load(Write("100"));
            var root = doc.DocumentElement;
            Assert.False(string.IsNullOrEmpty(root.GetAttribute("Crc")));

            var verifier = new MultiSettingXmlCrcVerifier(new Version(1, 3));
            Assert.True(verifier.Verify(doc));
            Assert.Equal(uint.Parse(root.GetAttribute("Crc")), verifier.AccCrc);

            var changed = Load(Write("200"));
            Assert.NotEqual(root.GetAttribute("Crc"), changed.DocumentElement.GetAttribute("Crc"));

            // the parameter changed in the file without a new CRC: the data set no longer verifies
            var tampered = Load(Write("100").Replace("<Watchdog>100<", "<Watchdog>200<"));
            Assert.False(new MultiSettingXmlCrcVerifier(new Version(1, 3)).Verify(tampered));
        }
    }
}
