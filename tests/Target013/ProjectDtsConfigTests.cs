using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using Xunit;

namespace Tests.Target013
{
    // J35: the project's data type file (DataTypes.pdts) as ProjectDTSConfig writes it, checked
    // the way its handler loads it (core settings, CRC). The project node creates the empty file
    // the same way when a software target has none (EnsureProjectDTSConfigurationExists).
    public class ProjectDtsConfigTests
    {
        private static XmlDocument Read(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        [Fact]
        public void WrittenDataTypesLoadAndAChangedTypeIsRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dts" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            string empty;
            Assert.Equal(0, new ProjectDTSConfig().WriteProjectDTSConfigDumpToFile(dir, out empty));
            Assert.Equal(Path.Combine(dir, "DataTypes.pdts"), empty);
            XmlDocument doc = Read(empty);
            Version version;
            Assert.True(ProjectDTSConfig.TryLoadCoreSettings(doc, out version));
            Assert.Equal(new Version(1, 0), version);
            Assert.True(new ProjectDTSConfigXmlCrcVerifier(version).Verify(doc));
            Assert.Empty(doc.SelectNodes("/ProjectDTSConfig/ProjectDT"));

            var type = new ProjectDTGeneralConfig
            {
                GUID = new Guid("3f1c2a44-6b7d-4e8f-9a0b-1c2d3e4f5a6b"),
                Comment = "speed limits",
                XMLDescription = "<DataTypes><DataType><Name GUID=\"{3f1c2a44-6b7d-4e8f-9a0b-1c2d3e4f5a6b}\">ST_Limits</Name></DataType></DataTypes>"
            };
            string path;
            Assert.Equal(0, new ProjectDTSConfig().WriteProjectDTSConfigDumpToFile(dir, out path, new List<ProjectDTGeneralConfig> { type }));
            doc = Read(path);
            Assert.True(ProjectDTSConfig.TryLoadCoreSettings(doc, out version));
            var verifier = new ProjectDTSConfigXmlCrcVerifier(version);
            Assert.True(verifier.Verify(doc));
            XmlNode general = doc.SelectSingleNode("/ProjectDTSConfig/ProjectDT/General");
            Assert.Equal(type.GUID, new Guid(general["GUID"].InnerText));
            Assert.Equal("speed limits", general["Comment"].InnerText);
            Assert.Equal(type.XMLDescription, general["XML"].InnerText);

            general["Comment"].InnerText = "changed";
            Assert.False(verifier.Verify(doc));

            // A file of another format version is not taken.
            doc.DocumentElement.SetAttribute("Version", "1.1");
            Assert.False(ProjectDTSConfig.TryLoadCoreSettings(doc, out version));
        }
    }
}
