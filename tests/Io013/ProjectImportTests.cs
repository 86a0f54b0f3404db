using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using Tc3Xml = FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using Host;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Tests.Project013;
using Xunit;

namespace Tests.Io013
{
    // A loaded project exported by its own exporters (SafetyProjectNode.Export with the
    // format's automation identifier) and the TC3 XML opened back by the project factory, which
    // hands the file to the importer; the binary export read back as the target configurations
    // read a project image; a project that does not verify is refused; a file whose root names
    // neither export format gives no project.
    [Collection("Sal store")]
    public class ProjectImportTests
    {
        internal const string Tc3 = "TwinCAT 3 Xml Export Format";

        // A project on an EL6910 that verifies, made as a user makes it: the group's network of two
        // AND blocks wired to each other, their first inputs on the variable Door, the second's output
        // on Lamp, the group's error acknowledge and run inputs on Ack (the editor's command line); standard alias
        // devices added to the group from the item templates of the package's prototypes, each I/O
        // on its variable (given an ESI folder, Door and Lamp are the first input and output of an
        // FSoE terminal from an ESI file there, added from its template, and Lamp a variable of the
        // group's GVL); the target's version number and its terminal in the host's I/O tree.
        // Another target (sub type) is written into the project as its target system page saves
        // it: the configuration file with its CRC, the project's TargetSystem property.
        internal static SafetyProjectNode LoadVerifiedProject(SystemManager sysMan, string esiFolder = null, string target = "EL6910")
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            if (target != "EL6910")
            {
                var xml = new XmlDocument();
                xml.Load(Path.Combine(dir, "TargetSystemConfig.xml"));
                xml.DocumentElement.RemoveAttribute("Crc");
                xml.DocumentElement["TargetSystemSubType"].InnerText = target;
                var saved = new MemoryStream();
                using (var writer = new TargetSystemConfigXmlCrcWriter(saved))
                    xml.DocumentElement.WriteTo(writer);
                File.WriteAllBytes(Path.Combine(dir, "TargetSystemConfig.xml"), saved.ToArray());
                File.WriteAllText(file, File.ReadAllText(file).Replace("EL6910", target));
            }
            Store store = Tests.Sal.SalSerializationTests.NewStore();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                app.Networks.Add(new Network(store) { NetworkName = "Net1" });
                app.Variables.Add(new Variable(store) { Name = "Ack" });
                t.Commit();
            }
            var lines = new CommandLineHandler(app);
            lines.AddCommandLine(new AddFunctionBlockCommandLine(lines));
            lines.AddCommandLine(new AddWiredLinkCommandLine(lines));
            lines.AddCommandLine(new AddVariableMappingCommandLine(lines));
            Assert.True(lines.Execute("safeAnd And1 Net1; safeAnd And2 Net1"));
            Assert.True(lines.Execute("And1->AndOut = And2->AndIn2; And2->AndOut = And1->AndIn2; And1->AndIn1 = Door; And2->AndIn1 = Door" + (esiFolder == null ? "; And2->AndOut = Lamp" : "")));
            Assert.True(app.Variables.Single(v => v.Name == "Ack").AddUsage(TwinSAFEGroupAliasPortType.ErrAck));
            Assert.True(app.Variables.Single(v => v.Name == "Ack").AddUsage(TwinSAFEGroupAliasPortType.RunStop));
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), app, Path.Combine(dir, "Group1", "Group1.sal"));
            store.Dispose();

            // The host's part: the safety logic's terminal and the x86 hash server the alias device
            // I/Os get their ids from.
            var terminal = (TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Term 1 (" + target + ")");
            var server = new X86HashCodeServer();
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Type", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server.GetType());
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Object", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server);

            SafetyProjectNode project = SafetyProjects.Load(file, sysMan);
            if (esiFolder != null)
            {
                Tests.Alias013.AliasDeviceFromEsiTests.EsiFile(esiFolder);
                Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", esiFolder);
            }
            var prototypes = SafetyProjects.Prototypes(project, Path.Combine(dir, "Templates"));
            var group = (SafetyFolderNode)project.FirstChild;
            SafetyApplication model = ((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group1");
            Func<string, AliasDeviceType, AliasDevice> add = (name, type) =>
            {
                Assert.Equal(VSConstants.S_OK, project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, name + ".sds", 1, new[] { prototypes.GetTemplateFilename(type) }, IntPtr.Zero, new VSADDRESULT[1]));
                return project.AliasDeviceDirectory.GetAliasDevice(project.FindChild(Path.Combine(dir, "Group1", name + ".sds")));
            };
            var terminalDevice = esiFolder == null ? null : (SafetyAliasDevice)add("Terminal", new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x1904, 2));
            if (terminalDevice != null) terminalDevice.SafeAddress = 0x10;
            // On another target without an ESI terminal, Door and Lamp are safe terminals (KL1904
            // input, KL2904 output, their safe addresses set as the safe address check sets them;
            // channel 1 on the variable).
            foreach (var device in new[] { Tuple.Create("Door", StandardAliasDevice.StandardAliasDeviceSubType.In_1, "Input 1"),
                Tuple.Create("Ack", StandardAliasDevice.StandardAliasDeviceSubType.In_1, (string)null), Tuple.Create("Lamp", StandardAliasDevice.StandardAliasDeviceSubType.Out_1, "Output 1") }
                .Where(d => terminalDevice == null || d.Item1 != "Lamp")) // with the terminal, Lamp goes through the GVL below
            {
                var type = target == "EL6910" || device.Item3 == null ? new AliasDeviceType(AliasDeviceTypeEnum.Standard, (int)device.Item2, 0) : new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL,
                    (int)(device.Item2 == StandardAliasDevice.StandardAliasDeviceSubType.In_1 ? LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType.KL1904 : LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType.KL2904), 0);
                AliasDevice added = terminalDevice != null && device.Item3 != null ? terminalDevice : add(device.Item1, type);
                if (added is SafetyAliasDevice && added != terminalDevice)
                    Assert.True(project.AliasDeviceDirectory.SetSafeAddresses(new List<int> { added.SdsId }, new List<uint> { (uint)added.SdsId + 10 }));
                var io = added == terminalDevice ? terminalDevice.IOs.First(i => i.Name == device.Item3) : added.IOs.First(i => i.BitSize == 1);
                using (Transaction t = model.Store.TransactionManager.BeginTransaction("map"))
                {
                    Assert.True(model.Variables.Single(v => v.Name == device.Item1).AddUsage(new AliasDeviceIOSpecifierWrapper(io)));
                    t.Commit();
                }
            }
            if (terminalDevice != null)
            {
                // Lamp is a global variable, bound as the editor binds one (usages on the variable,
                // reference on the port), in a GVL the group takes as the add-GVL command adds one.
                OutPort and2Out = model.Networks.Single().FunctionBlocks.Single(b => b.InstanceName == "And2").OutPorts[0];
                var lamp = new GlobalVariable("Lamp");
                var gvl = new GlobalVariableList { QueryCanChangeCallback = () => true };
                gvl.Add(lamp);
                Assert.True(lamp.AddUsage(new AliasDeviceIOSpecifierWrapper(terminalDevice.IOs.First(i => i.Name == "Output 1"))) && lamp.AddUsage(and2Out));
                string source = Path.GetTempFileName();
                FileModelSerializingHelper.Save(gvl, source);
                Assert.Equal(VSConstants.S_OK, project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "GVL1.sgvl", 1, new[] { source }, IntPtr.Zero, new VSADDRESULT[1]));
                Assert.True(and2Out.AddGlobalVariableReference(lamp.Id, new GlobalVariableReferenceResolver(project)));
                File.Delete(source);
            }
            var config = (TargetSystemConfigHSafetyPLC)project.TargetSystemHandler.ActiveTargetSystemConfig;
            config.VersionNumber = 1;
            config.TargetSystemObjectId = (int)terminal.TreeItemId;
            config.CalculateOfflineProjectCrc();
            Assert.True(config.CanSaveBinFile);
            return project;
        }

        // An exported project opened by the package's project factory (one package holds every
        // project), nested at a new item under SAFETY named after the file.
        internal static SafetyProjectNode Import(SafetyProjectNode project, SystemManager sysMan, string file)
        {
            var slot = (TreeItem)sysMan.LookupTreeItem("TISC").CreateChild(Path.GetFileNameWithoutExtension(file));
            SafetyProjectNode imported = new SafetyProjectFactory(project.Package).CreateProject(sysMan, (int)slot.TreeItemId, file);
            slot.NestedProject = imported;
            return imported;
        }

        // The group's networks with their blocks (type and instance name, the name the export
        // carries), its variables and its wired links.
        internal static string[] Describe(SafetyProjectNode project)
        {
            SafetyApplication app = ((SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group1");
            var blocks = app.Networks.SelectMany(n => n.FunctionBlocks.Select(b => Tuple.Create(n.NetworkName + "." + b.InstanceName, b))).ToList();
            return app.Networks.Select(n => "network " + n.NetworkName + ": " + string.Join(", ", n.FunctionBlocks.Select(b => b.GetType().Name + " " + b.InstanceName)))
                .Concat(app.Variables.Select(v => "variable " + v.Name))
                .Concat(app.Store.ElementDirectory.FindElements<WiredLink>().Where(l => blocks.Any(b => b.Item2.OutPorts.Contains(l.OutPort))).Select(l =>
                    blocks.First(b => b.Item2.OutPorts.Contains(l.OutPort)).Item1 + "." + l.OutPort.PortName + " -> " +
                    blocks.First(b => b.Item2.InPorts.Contains(l.InPort)).Item1 + "." + l.InPort.PortName))
                .ToArray();
        }

        [Fact]
        public void Tc3XmlExportImportsBack_BinaryExportIsReadBackAsTheTargetReadsIt_Tc2IsRefusedForEL6910()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j20-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = LoadVerifiedProject(sysMan);
            try
            {
                string[] before = Describe(project);
                Assert.Equal(new[] { "network Net1: FBAnd And1, FBAnd And2", "variable Ack", "variable Door", "variable Lamp",
                    "Net1.And1.AndOut -> Net1.And2.AndIn2", "Net1.And2.AndOut -> Net1.And1.AndIn2" }, before);

                string export = Path.Combine(host, "Exported.xml");
                Assert.True(project.Export(export, Tc3));
                Assert.Equal(before, Describe(Import(project, sysMan, export)));

                // The image holds the data sets the configuration built, in the records the
                // target configurations read (BinFileImporter: the logic and mappings they download).
                string bin = Path.Combine(host, "Safety.bin");
                Assert.True(project.Export(bin, "Target System Binary File"));
                Type reader = typeof(TargetSystemConfigEL6910).GetNestedType("BinFileImporter", BindingFlags.NonPublic);
                object image = Activator.CreateInstance(reader, File.ReadAllBytes(bin));
                object config = project.TargetSystemHandler.ActiveTargetSystemConfig;
                foreach (var sets in new[] { Tuple.Create("LogicDataSets", "mSafeLogicDataSets"), Tuple.Create("InputMappingDataSets", "mInputMappingDataSets"),
                    Tuple.Create("OutputMappingDataSets", "mOutputMappingDataSets") })
                {
                    var built = (List<byte[]>)typeof(TargetSystemConfigEL6910).GetField(sets.Item2, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(config);
                    Assert.NotEmpty(built);
                    Assert.Equal(built, (List<byte[]>)reader.GetProperty(sets.Item1).GetValue(image));
                }

                Exception tc2 = Assert.ThrowsAny<Exception>(() => project.Export(Path.Combine(host, "Tc2.xml"), "TwinCAT 2 Xml Export Format"));
                Assert.Contains("Tc 2 xml exporter export not supported target types", tc2.Message);
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // The TC3 exporter's process image for an EK1960 (its sub type) names the 28 standard
        // outputs in groups of four by the channel within the group and the group, each name once.
        [Fact]
        public void Tc3XmlExportNamesEachEK1960StandardOutputOnce()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j20-" + Guid.NewGuid().ToString("N"))).FullName;
            SafetyProjectNode project = LoadVerifiedProject(new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") });
            try
            {
                var exporter = new Tc3Xml.Tc3XmlExporter();
                var image = new Tc3Xml.TargetSystemProcessImage(exporter.GetTwinCATExportObject(project, false));
                exporter.InitializeProcessImage(new ConversionMessages(), image, Tc3Xml.TargetSystemConfiguration.TypeEnum.Hardware, "EK1960");
                string[] names = image.Pdos.Single(p => p.Name == "Outputs").Elements.Select(e => e.Name).ToArray();
                Assert.Equal(new[] { "Channel 4.Standard Output Channel 1", "Channel 1.Standard Output Channel 2", "Channel 2.Standard Output Channel 2" }, names.Skip(3).Take(3));
                Assert.Equal(28, names.Distinct().Count());
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // An export whose variants start at variant 1 (the exporter writes variants 2 and up; here
        // variant 2 renamed ms_1) is opened with its variants: the multi-setting of the imported
        // project holds variant 1 with its safe address.
        [Fact]
        public void Tc3XmlImportKeepsTheVariantsOfAnExportHoldingVariant1()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j20-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = LoadVerifiedProject(sysMan);
            try
            {
                MultiSettingHandler handler = project.MultiSettingHandler;
                Assert.NotNull(handler.CreateMultiSettingItem());
                MultiSetting multiSetting = handler.GetMultiSetting(true);
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 1, TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 1 } });
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 2, TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 7 } });
                handler.Save(multiSetting, true);
                handler.EndEdit(multiSetting);

                string export = Path.Combine(host, "Exported.xml");
                Assert.True(project.Export(export, Tc3));
                File.WriteAllText(export, File.ReadAllText(export).Replace("\"ms_2\"", "\"ms_1\""));
                var variants = Import(project, sysMan, export).MultiSettingHandler.GetMultiSetting(false).ProjectDataList;
                Assert.Equal(new[] { "1:7" }, variants.Select(d => d.Id + ":" + d.TargetSystem.SafeAddress));
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // The exporters refuse the project of the new-project template (no version number, no
        // standard input, the group's acknowledge input unconnected), which does not verify; the
        // TC2 exporter takes EL6900/EL6930 projects only. The message comes back from the export
        // and no file is written.
        [Fact]
        public void ExportersRefuseAProjectThatDoesNotVerify()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                Assert.False(project.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile);
                Assert.Equal(new[] { "Target System Binary File", "TwinCAT 2 Xml Export Format", Tc3 }, project.GetSupportedExportFormats());

                foreach (var format in new[] { Tuple.Create(Tc3, "Tc 3 xml exporter export cannot export not valid"),
                    Tuple.Create("TwinCAT 2 Xml Export Format", "Tc 2 xml exporter export not supported target types"), Tuple.Create("Target System Binary File", "Binary exporter export") })
                {
                    string export = Path.Combine(dir, "Export.out");
                    Exception ex = Assert.ThrowsAny<Exception>(() => project.Export(export, format.Item1));
                    Assert.Contains(format.Item2, ex.Message);
                    Assert.False(File.Exists(export));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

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
