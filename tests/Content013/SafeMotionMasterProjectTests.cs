using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Content013
{
    // J31: the safe motion wizard's last step hands the chosen master logic and the drives' FSoE
    // connections to MasterProjectFilesGenerator, which writes the master project: the build
    // project, TargetSystemConfig.xml, the GVL folder, the group (.sal + diagram) and its alias
    // devices (.sds). The wizard views are WPF (followed). The package (a VS package) is taken
    // uninitialized with the alias device prototypes it initializes (the fixed types need no
    // files); the x86 string hash server the alias device IOs ask for their function id is the
    // host's stand-in (stubs/Host/X86HashCodeServer.cs).
    public class SafeMotionMasterProjectTests
    {
        // 013's package (012 holds a type of the same name)
        private static readonly Type PackageType = typeof(MasterProjectFilesGenerator).Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true);

        private static MasterProjectFilesGenerator Generator(AliasDevicePrototypeDirectory prototypes)
        {
            // the host's part: the x86 hash server the helper activates by COM in a 64-bit process
            var server = new Host.X86HashCodeServer();
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Type", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server.GetType());
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Object", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server);
            object package = FormatterServices.GetUninitializedObject(PackageType);
            PackageType.GetField("mAliasDevicePrototypeDirectory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, prototypes);
            return (MasterProjectFilesGenerator)Activator.CreateInstance(typeof(MasterProjectFilesGenerator), package);
        }

        [Fact]
        public void MasterProjectFilesAreWrittenForTheChosenDrives()
        {
            var prototypes = new AliasDevicePrototypeDirectory(null);
            prototypes.Initialize();
            var master = new DeviceModel { Name = "Term 2 (EL6910)", LocalSafeAddress = 12, TargetSystemSubType = new TargetSystemTemplateSettings.TargetSystemSubType { Type = "EL6910" } };
            var drives = new Dictionary<DeviceModel, CustomFsoeAliasDevice>();
            foreach (string name in new[] { "Drive 1", "Drive 2" })
            {
                var connection = (CustomFsoeAliasDevice)prototypes.GetPrototype(new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0u));
                drives.Add(new DeviceModel { Name = name }, connection);
            }
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var project = new ProjectModel { ProjectName = "Master", SystemManagerProjectFolder = folder, Author = "tester", TargetDevices = new List<DeviceModel> { master } };

            Generator(prototypes).Run(project, drives, out string projectFile);

            string dir = Path.Combine(folder, "Master");
            Assert.Equal(Path.Combine(dir, "Master.splcproj"), projectFile);
            var items = new XmlDocument();
            items.Load(projectFile);
            var ns = new XmlNamespaceManager(items.NameTable);
            ns.AddNamespace("m", items.DocumentElement.NamespaceURI);
            Assert.Equal("EL6910", items.SelectSingleNode("//m:TargetSystem", ns).InnerText);
            Assert.Equal("5", items.SelectSingleNode("//m:NextSdsId", ns).InnerText);
            string[] files = items.SelectNodes("//m:None/@Include", ns).Cast<XmlAttribute>().Select(a => a.Value.Replace('\\', '/')).ToArray();
            // each listed file exists: the config, the group with its diagram, four alias devices
            Assert.Equal(7, files.Length);
            Assert.All(files, f => Assert.True(File.Exists(Path.Combine(dir, f)), f));
            Assert.Equal(4, files.Count(f => f.EndsWith(".sds")));
            Assert.Contains(files, f => f.EndsWith("Drive 1.sds"));

            var config = new XmlDocument();
            config.Load(Path.Combine(dir, "TargetSystemConfig.xml"));
            Assert.True(new TargetSystemConfigXmlCrcVerifier(new Version(config.DocumentElement.GetAttribute("Version"))).Verify(config));
            Assert.Equal("12", config.SelectSingleNode("//FSOEAddress").InnerText);

            string sal = files.Single(f => f.EndsWith(".sal"));
            Assert.Contains("Safe motion wizard group port run", File.ReadAllText(Path.Combine(dir, sal)));
        }
    }
}
