/*
 * Writes an alias device template settings file to a temp path, loads it into
 * AliasDeviceTemplateSettings, and checks what is kept and how conversion sources are found.
 * Entries are indexed by AliasDeviceType, built from type, subtype and vendor id. A CanConvertTo
 * element nested in one entry names the type it converts into. Lookup goes the other way, from a
 * target to its sources.
 */
using System.Collections.Generic;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Xunit;

namespace Tests.Content013
{
    // Alias device templates: the alias device template settings read from a settings file, keyed by device
    // type, and the types a template can be converted from.
    public class AliasDeviceTemplateSettingsTests
    {
        [Fact]
        public void SettingsFileGivesTheConversionSourcesOfAType()
        {
            // A random file name in the temp folder, deleted in finally.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file,
                "<AliasDeviceTemplateSettings FileFormatVersion=\"1.0.0.0\">" +
                "<AliasDeviceTemplateSetting Type=\"Esi\" SubType=\"290\" VendorId=\"2\" />" +
                "<AliasDeviceTemplateSetting Type=\"Esi\" SubType=\"190\" VendorId=\"2\" SuppressTemplateGeneration=\"true\">" +
                "<CanConvertTo Type=\"Esi\" SubType=\"290\" VendorId=\"2\" /></AliasDeviceTemplateSetting>" +
                "<AliasDeviceTemplateSetting Type=\"Esi\" SubType=\"290\" VendorId=\"2\" SuppressTemplateGeneration=\"true\" />" +
                "<AliasDeviceTemplateSetting Type=\"LegacyKL\" SubType=\"19\" />" +
                "</AliasDeviceTemplateSettings>");
            try
            {
                var settings = new AliasDeviceTemplateSettings(new string[0]);
                settings.AddAliasDeviceTemplateSettingsFile(file);

                // the repeat of a type keeps the first; a setting without vendor id is skipped
                Assert.Equal(2, settings.Count);
                // Esi, subtype 290, vendor 2. Its first entry has no SuppressTemplateGeneration,
                // so the flag reads false; the later entry with true does not apply.
                var el6900 = new AliasDeviceType(AliasDeviceTypeEnum.Esi, 290, 2);
                Assert.False(settings[el6900].SuppressTemplateGeneration);
                Assert.True(settings[new AliasDeviceType(AliasDeviceTypeEnum.Esi, 190, 2)].SuppressTemplateGeneration);

                List<AliasDeviceType> sources;
                // The 190 entry's CanConvertTo names 290, so a lookup on 290 returns 190 as its
                // only source.
                Assert.True(settings.TryGetConversionSources(el6900, out sources));
                Assert.Equal(new[] { new AliasDeviceType(AliasDeviceTypeEnum.Esi, 190, 2) }, sources);
                // Nothing names 190 as a conversion target, so the lookup returns false.
                Assert.False(settings.TryGetConversionSources(new AliasDeviceType(AliasDeviceTypeEnum.Esi, 190, 2), out sources));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
