/*
 * Writes a one-table lookup table file through CreateTemplate, reloads it through
 * TryLoadCoreSettings and Load, and checks the table's fields, with the float elements read back
 * as strings. Editing one element makes the CRC verifier reject the document, while a document
 * carrying no CRC entries passes the same verifier. A second test builds the C header definition
 * of a 2x1x3 table and checks that all six values reach the initializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using Xunit;

namespace Tests.Target013
{
    // The project's lookup table file as ProjectLUTSConfig writes it (CreateTemplate, as the
    // project node does for a software target without one) and loads it (core settings, CRC,
    // tables); a changed element is refused by the CRC.
    public class ProjectLutsConfigXmlTests
    {
        [Fact]
        public void WrittenLookupTableLoadsAndAChangedElementIsRefused()
        {
            // A new folder name for each run keeps files from earlier runs out of the write.
            string dir = Path.Combine(Path.GetTempPath(), "luts" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dataType = new Guid("0b4a0c5e-1d2f-4a5b-9c8d-7e6f5a4b3c2d");
            var written = new ProjectLUTSConfig
            {
                ProjectLUTS = new List<ProjectLUTConfig>
                {
                    new ProjectLUTConfig { Name = "Ramp", Comment = string.Empty, LUTID = 1, NumberOfElemsDim1 = 3, DataTypeGuid = dataType, DataElements = new List<object> { 0f, 2.5f, 5f } }
                }
            };
            string path;
            // Zero is the success return; path receives the full path of the written file.
            Assert.Equal(0, written.CreateTemplate(dir, out path));

            var doc = new XmlDocument();
            doc.Load(path);
            Version version;
            // Load takes the version this call reads, so it has to succeed first.
            Assert.True(ProjectLUTSConfig.TryLoadCoreSettings(doc, out version));
            var loaded = new ProjectLUTSConfig();
            loaded.Load(version, doc, null);
            Assert.False(loaded.FileCrcMismatch);
            ProjectLUTConfig table = Assert.Single(loaded.ProjectLUTS);
            Assert.Equal("Ramp", table.Name);
            Assert.Equal(1u, table.LUTID);
            Assert.Equal(3u, table.NumberOfElemsDim1);
            Assert.Equal(dataType, table.DataTypeGuid);
            // Elements written as floats 0, 2.5 and 5 come back as the strings "0", "2.5" and "5",
            // so comparing with the float values would fail.
            Assert.Equal(new object[] { "0", "2.5", "5" }, table.DataElements);

            // Changes the second element from 2.5 to 3 in the loaded document, so the CRC stored
            // in the file no longer matches its content.
            doc.SelectNodes("/ProjectLUTSConfig/ProjectLUT/Data/Elem")[1].InnerText = "3";
            Assert.False(new ProjectLUTSConfigXmlCrcVerifier(version).Verify(doc));

            var unprotected = new XmlDocument();
            unprotected.LoadXml("<ProjectLUTSConfig Version=\"1.0\"><ProjectLUT><Data><Elem>0</Elem></Data></ProjectLUT></ProjectLUTSConfig>");
            // The verifier accepts a document without CRC entries, so a true result here says
            // nothing about how the file was written.
            Assert.True(new ProjectLUTSConfigXmlCrcVerifier(version).Verify(unprotected));
        }

        [Fact]
        public void HeaderDefinitionOfATableWithAMiddleDimensionOfOneHoldsEveryValue()
        {
            // a 2x1x3 UINT table: declared as 2 by 3, all six values in the initializer
            var table = new ProjectLUTConfig { Name = "Map", NumberOfElemsDim1 = 2, NumberOfElemsDim3 = 3,
                DataTypeGuid = new Guid("18071995-0000-0000-0000-000000000005"), DataElements = new List<object> { "1", "2", "3", "4", "5", "6" } };
            string definition = ProjectLUTConverter.CreateLUTCDefinition("Group1", table);
            Assert.Contains("DEF_LUT_TYPE_2D(Map_t, 2, 3,", definition);
            // Index comments read [dim1][dim2][dim3]: with 2, 1 and 3, the third value sits at
            // [0][0][2], and the sixth and last at [1][0][2], with no trailing comma.
            Assert.Contains("3U, //[0][0][2]", definition);
            Assert.Contains("6U //[1][0][2]", definition);
        }
    }
}
