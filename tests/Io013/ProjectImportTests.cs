using System;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Xunit;

namespace Tests.Io013
{
    // J20 (import): the project factory hands an XML file to the importer before it creates the
    // project; a file whose root names neither export format gives no project and no files.
    public class ProjectImportTests
    {
        [Fact]
        public void FactoryCreatesNoProjectFromXmlOfUnknownFormat()
        {
            string dir = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "Export.xml");
                File.WriteAllText(file, "<Other/>");
                Assert.Null(new SafetyProjectFactory(null).CreateProject(null, 1, file));
                Assert.Single(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
