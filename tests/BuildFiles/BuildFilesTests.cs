/*
 * Checks TemporaryBuildFilesGeneration and TemplateContentRenderer against a hand-built group
 * named Demo. Group() assembles the group data. MakeToolset creates a toolset folder holding empty
 * library files. NewDir makes a scratch output folder. The tests pass these to the generator
 * methods, which report success as a bool, then parse the written vcxproj XML or search the header
 * text. Further tests read two float constants of the helper header back from their hex bit
 * patterns, check placeholder filling and duplicate symbols in the renderer, and check that bad
 * input makes generation return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Xunit;

namespace Tests.BuildFiles
{
    // TemporaryBuildFilesGeneration writes the build files of a SafetyC group into a folder,
    // filled by TemplateContentRenderer.
    public class BuildFilesTests
    {
        /// <summary>
        /// Minimal project node, used only to create the group's folder node; its ProjectGuid is
        /// the empty Guid.
        /// </summary>
        private sealed class SafetyProject : ProjectNode
        {
            public override Guid ProjectGuid => Guid.Empty;
        }

        // Group "Demo": one .h/.cpp pair with its CRCs, a safety input device of two channels and
        // a standard output device of one.
        private static BuildGroupInfoCollection Group()
        {
            // The file nodes are null and only the CRCs are set; the header test expects 0x1A2B as
            // H_CRC32_00001A2B = 0x00001A2B and 0xBEEF01 as CPP_CRC32_00BEEF01, so each is written
            // as eight upper-case hex digits.
            var bundle = new TransformationBundle
            {
                HeaderFileTuple = new Tuple<FileNode, uint>(null, 0x1A2Bu),
                SourceFileTuple = new Tuple<FileNode, uint>(null, 0xBEEF01u)
            };
            // In the coded header, names with spaces become underscore-wrapped identifiers, so
            // Channel 1 is expected as _Channel_1_ and the device as struct member _EStop_. A BIT
            // channel is expected as CCodedType<BOOL>.
            var safeIn = new IoDeviceExchangeData
            {
                IoDeviceName = "EStop",
                ListOfIos = new List<IoExchangeData>
                {
                    new IoExchangeData { Name = "Channel 1", DataType = "BIT", Direction = IoDirection.In, SafetyType = ExchangeIoSafetyType.SafetySil3 },
                    new IoExchangeData { Name = "Channel 2", DataType = "BIT", Direction = IoDirection.In, SafetyType = ExchangeIoSafetyType.SafetySil3 }
                }
            };
            // A BYTE output is expected as CCodedType<UINT8> _Lamp_, indented one tab less than
            // the channels nested in the EStop struct.
            var stdOut = new IoDeviceExchangeData
            {
                IoDeviceName = "Lamp",
                ListOfIos = new List<IoExchangeData> { new IoExchangeData { Name = "Lamp", DataType = "BYTE", Direction = IoDirection.Out, SafetyType = ExchangeIoSafetyType.Standard } }
            };
            // The unused direction lists are empty lists, not null.
            return new BuildGroupInfoCollection
            {
                FolderNode = new SafetyProject().CreateFolderNode("Demo"),
                ListOfTransformationBundles = new List<TransformationBundle> { bundle },
                ListOfAliasDeviceStandardInExchangeData = new List<IoDeviceExchangeData>(),
                ListOfAliasDeviceStandardOutExchangeData = new List<IoDeviceExchangeData> { stdOut },
                ListOfAliasDeviceSafetyInExchangeData = new List<IoDeviceExchangeData> { safeIn },
                ListOfAliasDeviceSafetyOutExchangeData = new List<IoDeviceExchangeData>()
            };
        }

        // The coded project links the toolset's libraries from <install>/Common/Toolsets/<toolset>,
        // two folders above the assembly.
        internal static string MakeToolset(string toolset)
        {
            // CodeBase is a file URI; LocalPath turns it into a file system path. The two
            // GetDirectoryName calls step from the file to its folder and then to that folder's
            // parent.
            string asm = new Uri(typeof(ExtendedSafetyBuildCodedProj).Assembly.CodeBase).LocalPath;
            string dir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(asm)), "Common", "Toolsets", toolset);
            Directory.CreateDirectory(dir);
            // Each library gets an empty file with the X64.lib suffix; the coded-project test
            // expects the full path of one of these files in its link dependencies.
            foreach (string lib in new[] { "TwinCATSafetyPLCExtLibrary", "PrivalixSafeHelperLibRuntime", "PrivalixSafeFloatLibRuntime", "PrivalixCephesSingleLibRuntime" })
                File.WriteAllText(Path.Combine(dir, lib + "X64.lib"), "");
            return dir;
        }

        private static string NewDir()
        {
            // A new Guid in the name gives each call its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "buildfiles-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void BuildProjectsAndHeadersOfGroupAreWritten()
        {
            // The toolset name is unique per run, so its folder cannot clash with one left by
            // another run; the finally block deletes it.
            string toolset = "BuildFilesTest-" + Guid.NewGuid().ToString("N");
            string libs = MakeToolset(toolset);
            string dir = NewDir();
            try
            {
                BuildGroupInfoCollection group = Group();
                // The x64 platform string with Release is expected to appear as the project
                // configuration Release|x64, and the coded project compiles DemoCoded.cpp.
                Assert.True(TemporaryBuildFilesGeneration.GenerateCodedBuildProjectFile(group, Path.Combine(dir, "DemoCoded.vcxproj"), "TwinCAT UM (x64)", "Release", toolset, 0x1234));
                Assert.True(TemporaryBuildFilesGeneration.GenerateUncodedBuildProjectFile(group, Path.Combine(dir, "Demo.vcxproj"), "TwinCAT UM (x64)", "Release", toolset, 0x1234));
                Assert.True(TemporaryBuildFilesGeneration.GenerateIoDataHeaderCoded(group, Path.Combine(dir, "DemoIoDataCoded.h")));
                Assert.True(TemporaryBuildFilesGeneration.GenerateSafeModuleBaseCoded(Path.Combine(dir, "SafeModuleCodedBase.h")));
                Assert.True(TemporaryBuildFilesGeneration.GenerateExtDependCpp(Path.Combine(dir, "ExtDepend.cpp")));
                Assert.True(TemporaryBuildFilesGeneration.GenerateCodingHandlerHeaderFile(Path.Combine(dir, "CodingHandler.h")));

                XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
                XDocument coded = XDocument.Load(Path.Combine(dir, "DemoCoded.vcxproj"));
                Assert.Equal("DemoCoded.cpp", coded.Descendants(ns + "ClCompile").First().Attribute("Include").Value);
                Assert.Equal("Release|x64", coded.Descendants(ns + "ProjectConfiguration").First().Attribute("Include").Value);
                string link = coded.Descendants(ns + "AdditionalDependencies").First().Value;
                // The coded project links the uncoded object Demo.obj from the $(Configuration)
                // folder.
                Assert.Contains(@"$(Configuration)\Demo.obj", link);
                Assert.Contains(Path.Combine(libs, "TwinCATSafetyPLCExtLibraryX64.lib"), link);
                XDocument uncoded = XDocument.Load(Path.Combine(dir, "Demo.vcxproj"));
                // ClCompile elements without Include, such as compiler settings in an
                // ItemDefinitionGroup, are skipped; the uncoded project must compile exactly
                // Demo.cpp and ExtDepend.cpp, in that order.
                Assert.Equal(new[] { "Demo.cpp", "ExtDepend.cpp" }, uncoded.Descendants(ns + "ClCompile").Where(e => e.Attribute("Include") != null).Select(e => e.Attribute("Include").Value));

                string io = File.ReadAllText(Path.Combine(dir, "DemoIoDataCoded.h"));
                Assert.Contains("NAMESPACE(DemoCoded)", io);
                Assert.Contains("\t\t\tCCodedType<BOOL> _Channel_1_;", io);
                Assert.Contains("} _EStop_;", io);
                Assert.Contains("\t\tCCodedType<UINT8> _Lamp_;", io);
                Assert.Contains("H_CRC32_00001A2B = 0x00001A2B;", io);
                Assert.Contains("extern UINT32 CPP_CRC32_00BEEF01;", io);
                // No [!output placeholder may be left unfilled in the IO header.
                Assert.DoesNotContain("[!output", io);
                Assert.Contains("class CCodingHandler", File.ReadAllText(Path.Combine(dir, "CodingHandler.h")));
            }
            finally
            {
                // Both the toolset folder and the output folder are removed even when an assert
                // fails.
                Directory.Delete(libs, true);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HelperHeaderDefinesTheSquareRootOfTwoAndItsInverse()
        {
            string dir = NewDir();
            string path = Path.Combine(dir, "SafeModuleHelper.h");
            Assert.True(TemporaryBuildFilesGeneration.GenerateSafeModuleHelperHeaderFile(path));
            string helper = File.ReadAllText(path);
            // The folder is deleted as soon as the text has been read, before any assert can fail.
            Directory.Delete(dir, true);

            // each constant is defined by its FLOAT32 bit pattern
            Func<string, float> value = name => BitConverter.ToSingle(BitConverter.GetBytes(Convert.ToUInt32(
                Regex.Match(helper, "#define " + name + @" +\(\(FLOAT32\)0x([0-9A-F]{8})U\)").Groups[1].Value, 16)), 0);
            // value() matches #define NAME ((FLOAT32)0xHHHHHHHHU), parses the eight hex digits as
            // a UInt32 and reinterprets its bytes as a float. Both BitConverter calls use the same
            // byte order, so the round trip holds. Values are compared to six decimal places:
            // sqrt(2) is about 1.414214 and sqrt(0.5) about 0.707107.
            Assert.Equal(Math.Sqrt(2), value("F32_SQRT2"), 6);
            Assert.Equal(Math.Sqrt(0.5), value("F32_SQRT1_2"), 6);
        }

        [Fact]
        public void SymbolsFillPlaceholdersAndAMissingOneStays()
        {
            // The constructor's argument fills GROUP_NAME, as the rendered Demo shows; AddSymbol
            // adds further names.
            var renderer = new TemplateContentRenderer("Demo");
            renderer.AddSymbol("HEADER_FILE_CRC", "00001A2B");

            // A placeholder with no symbol is left in the output as written, not emptied and not
            // thrown on.
            Assert.Equal("Demo 00001A2B [!output SOURCE_FILE_CRC]",
                renderer.RenderString("[!output GROUP_NAME] [!output HEADER_FILE_CRC] [!output SOURCE_FILE_CRC]"));
            // Adding a name that is already present, here the one the constructor set, throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => renderer.AddSymbol("GROUP_NAME", "Other"));
        }

        [Fact]
        public void GroupThatCannotBeBuiltGetsNoProject()
        {
            string dir = NewDir();
            BuildGroupInfoCollection group = Group();

            // the toolset's libraries are not installed
            Assert.False(TemporaryBuildFilesGeneration.GenerateCodedBuildProjectFile(group, Path.Combine(dir, "DemoCoded.vcxproj"), "TwinCAT UM (x64)", "Release", "BuildFilesTest-missing", 0));
            // a platform no project is known for
            Assert.False(TemporaryBuildFilesGeneration.GenerateUncodedBuildProjectFile(group, Path.Combine(dir, "Demo.vcxproj"), "Linux (arm)", "Release", "BuildFilesTest-missing", 0));

            // two .h/.cpp pairs in one group
            group.ListOfTransformationBundles.Add(group.ListOfTransformationBundles[0]);
            // The same bundle now appears twice in the list; the coded IO header is refused and no
            // file is written at all.
            Assert.False(TemporaryBuildFilesGeneration.GenerateIoDataHeaderCoded(group, Path.Combine(dir, "DemoIoDataCoded.h")));
            Assert.False(File.Exists(Path.Combine(dir, "DemoIoDataCoded.h")));
            Directory.Delete(dir, true);
        }
    }
}
