using System;
using System.IO;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Target013
{
    // J35: the project's lookup table file as ProjectLUTSConfig writes and loads it. The config
    // itself waits for its handler (core): the test writes one table the way its WriteXmlStart
    // does through the handling's CRC writer and checks it the way its Load does.
    public class ProjectLutsConfigXmlTests
    {
        [Fact]
        public void WrittenLookupTableLoadsAndAChangedElementIsRefused()
        {
            var stream = new MemoryStream();
            using (var writer = new ProjectLUTSConfigXmlCrcWriter(stream))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ProjectLUTSConfig");
                writer.WriteAttributeString("Version", "1.0");
                writer.WriteStartElement("ProjectLUT");
                writer.WriteStartElement("General");
                writer.WriteElementString("Name", "Ramp");
                writer.WriteElementString("Comment", string.Empty);
                writer.WriteElementString("ID", "1");
                writer.WriteElementString("NumberOfElemsDim1", "3");
                writer.WriteElementString("NumberOfElemsDim2", "0");
                writer.WriteElementString("NumberOfElemsDim3", "0");
                writer.WriteElementString("DataType", new Guid("0b4a0c5e-1d2f-4a5b-9c8d-7e6f5a4b3c2d").ToString());
                writer.WriteElementString("ShowInHex", "False");
                writer.WriteEndElement();
                writer.WriteStartElement("Data");
                foreach (string elem in new[] { "0", "100", "200" })
                {
                    writer.WriteElementString("Elem", elem);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }

            var doc = new XmlDocument();
            doc.Load(new MemoryStream(stream.ToArray()));
            var verifier = new ProjectLUTSConfigXmlCrcVerifier(new Version(doc.DocumentElement.GetAttribute("Version")));
            Assert.True(verifier.Verify(doc));
            Assert.Equal(3, doc.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem").Count);

            doc.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem")[1].InnerText = "150";
            Assert.False(verifier.Verify(doc));

            var unprotected = new XmlDocument();
            unprotected.LoadXml("<ProjectLUTSConfig Version=\"1.0\"><ProjectLUT><Data><Elem>0</Elem></Data></ProjectLUT></ProjectLUTSConfig>");
            Assert.True(verifier.Verify(unprotected));
        }
    }
}
