using System;
using System.IO;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Xunit;

namespace Tests.Alias013
{
    // The package's alias device prototype directory started as its Initialize starts it, twice
    // over one item template folder (two starts of Visual Studio with the same user): the second start
    // leaves the same templates (no "_2" copies) and answers one for each type, the standard and
    // PROFIsafe types (whose files the first start wrote) among them.
    [Collection("ESI folder")]
    public class AliasDeviceTemplateTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "aliastemplates-" + Guid.NewGuid().ToString("N"));

        public AliasDeviceTemplateTests() { Directory.CreateDirectory(mFolder); }

        public void Dispose() { Directory.Delete(mFolder, true); }

        private AliasDevicePrototypeDirectory Start()
        {
            var prototypes = new AliasDevicePrototypeDirectory(Path.Combine(mFolder, "Templates"));
            prototypes.Initialize();
            prototypes.UpdateTemplates();
            return prototypes;
        }

        [Fact]
        public void ASecondStartKeepsTheTemplatesAndAnswersThemForEachType()
        {
            AliasDeviceFromEsiTests.EsiFile(mFolder);
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", mFolder);
            AliasDevicePrototypeDirectory first = Start();
            string[] written = Directory.GetFiles(Path.Combine(mFolder, "Templates"), "*.sds", SearchOption.AllDirectories);

            AliasDevicePrototypeDirectory second = Start();
            Assert.Equal(written.OrderBy(f => f), Directory.GetFiles(Path.Combine(mFolder, "Templates"), "*.sds", SearchOption.AllDirectories).OrderBy(f => f));
            var types = second.GetSupportedAliasDeviceTypes().ToList();
            Assert.Equal(types.Select(first.GetTemplateFilename), types.Select(second.GetTemplateFilename));
            Assert.Equal(written.Length, types.Select(second.GetTemplateFilename).Where(File.Exists).Distinct().Count());
            Assert.Contains(new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x1904, 2), types);
            Assert.Contains(new AliasDeviceType(AliasDeviceTypeEnum.PROFIsafe, 0, 0), types);
            Assert.Contains(types, t => t.Type == AliasDeviceTypeEnum.Standard);
        }
    }
}
