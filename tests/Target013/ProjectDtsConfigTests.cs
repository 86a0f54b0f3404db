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
    // The project's data type file (DataTypes.pdts) as ProjectDTSConfig writes it and loads
    // it the way its handler does (core settings, CRC, the data types over the host's type system,
    // which holds the base types). The project node creates the empty file the same way when a
    // software target has none (EnsureProjectDTSConfigurationExists).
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

            // The project node hands the host to the type system; the host knows the base types.
            var host = new Host.SystemManager();
            foreach (string id in new[] { "10", "02", "03", "05", "06", "08", "09" })
            {
                host.GetTypeSystem().CreateType(string.Format("<DataType><Name GUID=\"{{18071995-0000-0000-0000-0000000000{0}}}\">Base{0}</Name><BitSize>16</BitSize></DataType>", id));
            }
            TypeSystem.SetSysManagerInterface(host);
            var loaded = new ProjectDTSConfig(null);
            loaded.Load(version, doc, null);
            Assert.False(loaded.FileCrcMismatch);
            Assert.Equal(7, loaded.ProjectBaseDTSList.Count);
            ProjectDTGeneralConfig read = Assert.Single(loaded.ProjectDTSList);
            Assert.Equal(type.GUID, read.GUID);
            Assert.Equal("speed limits", read.Comment);
            Assert.Equal(type.XMLDescription, read.XMLDescription);

            XmlNode general = doc.SelectSingleNode("/ProjectDTSConfig/ProjectDT/General");
            general["Comment"].InnerText = "changed";
            Assert.False(new ProjectDTSConfigXmlCrcVerifier(version).Verify(doc));

            // A file of another format version is not taken.
            doc.DocumentElement.SetAttribute("Version", "1.1");
            Assert.False(ProjectDTSConfig.TryLoadCoreSettings(doc, out version));
        }
    }
}
