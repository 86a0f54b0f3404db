using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Xunit;

namespace Tests.BuildFiles
{
    // J10: the build files of a SafetyC group, filled by TemplateContentRenderer.
    public class BuildFilesTests
    {
        // The coded project links the toolset's libraries from <install>/Common/Toolsets/<toolset>,
        // two folders above the assembly.
        private static string MakeToolset(string toolset)
        {
            string asm = new Uri(typeof(ExtendedSafetyBuildCodedProj).Assembly.CodeBase).LocalPath;
            string dir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(asm)), "Common", "Toolsets", toolset);
            Directory.CreateDirectory(dir);
            foreach (string lib in new[] { "TwinCATSafetyPLCExtLibrary", "PrivalixSafeHelperLibRuntime", "PrivalixSafeFloatLibRuntime", "PrivalixCephesSingleLibRuntime" })
                File.WriteAllText(Path.Combine(dir, lib + "X64.lib"), "");
            return dir;
        }

        [Fact]
        public void CodedBuildProjectOfGroupIsRenderedForItsPlatform()
        {
            string toolset = "J10-" + Guid.NewGuid().ToString("N");
            string dir = MakeToolset(toolset);
            try
            {
                var renderer = new TemplateContentRenderer("Demo");
                string content = renderer.RenderString(ExtendedSafetyBuildCodedProj.GetContent("TwinCAT UM (x64)", "Release", toolset));

                Assert.DoesNotContain("[!output", content);
                XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
                XDocument proj = XDocument.Parse(content.Trim().TrimStart('\uFEFF'));
                Assert.Equal("DemoCoded.cpp", proj.Descendants(ns + "ClCompile").First().Attribute("Include").Value);
                Assert.Equal("Release|x64", proj.Descendants(ns + "ProjectConfiguration").First().Attribute("Include").Value);
                string link = proj.Descendants(ns + "AdditionalDependencies").First().Value;
                Assert.Contains(@"$(Configuration)\Demo.obj", link);
                Assert.Contains(Path.Combine(dir, "TwinCATSafetyPLCExtLibraryX64.lib"), link);
                Assert.Contains("USE_DEPRECATED_UINT32_IMPLEMENTATION;", proj.Descendants(ns + "PreprocessorDefinitions").First().Value);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SymbolsFillPlaceholdersAndAMissingOneStays()
        {
            var renderer = new TemplateContentRenderer("Demo");
            renderer.AddSymbol("HEADER_FILE_CRC", "00001A2B");

            Assert.Equal("Demo 00001A2B [!output SOURCE_FILE_CRC]",
                renderer.RenderString("[!output GROUP_NAME] [!output HEADER_FILE_CRC] [!output SOURCE_FILE_CRC]"));
            Assert.Throws<ArgumentException>(() => renderer.AddSymbol("GROUP_NAME", "Other"));
        }

        [Fact]
        public void MissingToolsetLibraryStopsTheCodedProject()
        {
            Assert.Throws<FileNotFoundException>(() => ExtendedSafetyBuildCodedProj.GetContent("TwinCAT UM (x64)", "Release", "J10-missing"));
            Assert.Throws<NotImplementedException>(() => ExtendedSafetyBuildCodedProj.GetContent("Linux (arm)", "Release", "J10-missing"));
        }
    }
}
