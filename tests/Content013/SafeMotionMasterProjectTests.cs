using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using TCatSysManagerLib;
using Xunit;
using SafeMotionResources = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.Resources;

namespace Tests.Content013
{
    // The safe motion wizard's last step hands the chosen master logic and the drives' FSoE
    // connections to MasterProjectFilesGenerator, which writes the master project: the build
    // project, TargetSystemConfig.xml, the GVL folder, the group (.sal + diagram) and its alias
    // devices (.sds). The wizard views are WPF (followed). The package (a VS package) is taken
    // uninitialized with the alias device prototypes it initializes (the fixed types need no
    // files); the x86 string hash server the alias device IOs ask for their function id is the
    // host's stand-in (stubs/Host/X86HashCodeServer.cs).
    // (one collection with the ESI tests: the drive's test sets the ESI folder setting of the process)
    [Collection("ESI folder")]
    public class SafeMotionMasterProjectTests
    {
        // 013's package (012 holds a type of the same name)
        private static readonly Type PackageType = typeof(MasterProjectFilesGenerator).Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true);

        private static object Package(AliasDevicePrototypeDirectory prototypes)
        {
            // the host's part: the x86 hash server the helper activates by COM in a 64-bit process
            var server = new Host.X86HashCodeServer();
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Type", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server.GetType());
            typeof(FunctionIdCalculationHelper).GetField("mOutOfProcessX86Object", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FunctionIdCalculationHelper.Instance, server);
            object package = FormatterServices.GetUninitializedObject(PackageType);
            PackageType.GetField("mAliasDevicePrototypeDirectory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, prototypes);
            return package;
        }

        private static MasterProjectFilesGenerator Generator(AliasDevicePrototypeDirectory prototypes)
        {
            return (MasterProjectFilesGenerator)Activator.CreateInstance(typeof(MasterProjectFilesGenerator), Package(prototypes));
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

        // The wizard's finish: the master project generated on an EL6910 of the host's tree (its box with the
        // AMS address the host gives it), opened, puts its process image into the terminal when the
        // solution tells of the open project (InitialProcessImageUpdate): each drive's connection
        // has its TxPDO and RxPDO variables there, which the wizard's mapping looks up.
        [Fact]
        public void MasterProjectPutsTheDrivesConnectionsIntoItsTerminal()
        {
            var prototypes = new AliasDevicePrototypeDirectory(null);
            prototypes.Initialize();
            var sysMan = new Host.SystemManager();
            var terminal = (Host.TreeItem)((Host.TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Device 1 (EtherCAT)")).CreateChild("Term 2 (EL6910)", 0, "", "EL6910");
            terminal.ConsumeXml("<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + sysMan.TargetNetId + "</AmsNetId><AmsPort>1002</AmsPort></AmsAddress>" +
                "<Slave><Info><VendorId>2</VendorId><ProductCode>#x1AFE3052</ProductCode></Info></Slave></EtherCAT></TreeItem>");
            var master = new DeviceModel { Name = terminal.Name, LocalSafeAddress = 12, TcTreeItemXml = new TcTreeItemXml { TcTreeItem = terminal },
                TargetSystemSubType = new TargetSystemTemplateSettings.TargetSystemSubType { Type = "EL6910" } };
            var drives = new[] { "Drive 1", "Drive 2" }.ToDictionary(name => new DeviceModel { Name = name },
                name => (CustomFsoeAliasDevice)prototypes.GetPrototype(new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0u)));
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var project = new ProjectModel { ProjectName = "Master", SystemManagerProjectFolder = folder, Author = "tester", TargetDevices = new List<DeviceModel> { master } };
            Generator(prototypes).Run(project, drives, out string projectFile);
            try
            {
                var opened = Tests.Project013.SafetyProjects.Load(projectFile, sysMan, true);
                opened.InitialProcessImageUpdate();

                TargetSystemProcessImage image = opened.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                foreach (CustomFsoeAliasDevice drive in drives.Values)
                {
                    SafetyAliasDevice connection = opened.AliasDeviceDirectory.SafetyAliasDevices.Single(a => a.ConnectionId == drive.ConnectionId);
                    image.GetSafetyAliasDeviceCounterParts(connection, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo);
                    Assert.Equal(terminal.PathName + "^ConnectionOutputs^" + image.ProcessImageAliasDeviceName(connection) + " RxPDO", rxpdo.PathName);
                    Assert.Equal(terminal.PathName + "^ConnectionInputs^" + image.ProcessImageAliasDeviceName(connection) + " TxPDO", txpdo.PathName);
                    Assert.Equal((int)TREEITEMTYPES.TREEITEMTYPE_VAR, txpdo.ItemType);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The host's system manager answering its project folder (Visual Studio's project dir).
        private class FolderSystemManager : Host.SystemManager, IVsHierarchy
        {
            public string Folder;

            int IVsHierarchy.GetProperty(uint itemid, int propid, out object pvar)
            {
                if (itemid == VSConstants.VSITEMID_ROOT && propid == (int)__VSHPROPID.VSHPROPID_ProjectDir)
                {
                    pvar = Folder;
                    return VSConstants.S_OK;
                }
                return GetProperty(itemid, propid, out pvar);
            }
        }

        private static string Entries(uint index, params (int Bits, string Name)[] entries)
        {
            var sb = new StringBuilder();
            int sub = 1;
            foreach (var e in entries)
            {
                // a gap (no name) is one or more empty entries
                for (int bits = e.Bits; bits > 0; bits -= 128)
                {
                    sb.AppendFormat("<Entry><Index>{0}</Index><SubIndex>{1}</SubIndex><BitLen>{2}</BitLen><Name>{3}</Name><DataType>{4}</DataType></Entry>",
                        e.Name == null ? "0" : "#x" + index.ToString("X4"), e.Name == null ? 0 : sub++, Math.Min(bits, e.Name == null ? 128 : bits), e.Name,
                        e.Name == null ? "" : e.Bits == 1 ? "BOOL" : e.Bits == 16 ? "UINT" : "DINT");
                    if (e.Name != null)
                        break;
                }
            }
            return sb.ToString();
        }

        // A one-axis drive with integrated safety (module ident 0x670071): its FSoE frame, the local
        // PDOs it shares with its safety logic at the bit offsets the generator reads for this drive
        // (the axis' STO/SS1 and SS2/SOS signals, the feedback's position at 528) and its local
        // parameters (setup and acknowledge object ids, the FSoE parameter CRC of the feedback).
        private static void DriveEsiFile(string folder)
        {
            var bit = new Func<int, string, (int, string)[]>((gap, name) => gap > 0 ? new[] { (gap, (string)null), (1, name) } : new[] { (1, name) });
            string localIn = Entries(0x6010, new[] { (1, "STO fault"), (1, "Pad 1"), (1, "Brake fault") }.Concat(bit(5, "Input fault")).Concat(bit(9, "Encoder fault"))
                .Concat(new[] { (1, "Enable modules") }).Concat(bit(156, "Run")).Concat(new[] { (1, "ErrAck") }).Concat(bit(270, "Feedback fault")).Concat(new[] { (1, "Pad 2") })
                .Concat(new[] { (1, "Position valid") }).Concat(new[] { (77, (string)null), (32, "Position") }).ToArray());
            string localOut = Entries(0x6020, new[] { (1, "STO 0"), (1, "STO 1"), (1, "STO 2"), (1, "STO 3"), (1, "Drive ack"), (1, "STO 5") }.Concat(bit(7, "Connection state"))
                .Concat(bit(4, "State")).Concat(bit(13, "Error state")).Concat(bit(63, "Prefail")).Concat(new[] { (1, "Warning") }).ToArray());
            string localParameters = Entries(0xC100, (16, "Length of appl"))
                + "<Entry><Index>#xC130</Index><SubIndex>2</SubIndex><BitLen>16</BitLen><Name>Setup object</Name><DataType>UINT</DataType></Entry>"
                + "<Entry><Index>#xC140</Index><SubIndex>5</SubIndex><BitLen>16</BitLen><Name>Acknowledge object</Name><DataType>UINT</DataType></Entry>"
                + "<Entry><Index>#xC240</Index><SubIndex>27</SubIndex><BitLen>16</BitLen><Name>FSoE parameter CRC</Name><DataType>UINT</DataType></Entry>";
            string module = @"<Module><Type ModuleIdent=""#x00670071"">Safe drive axis</Type><Name>Safe drive axis</Name>
  <RxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1600</Index><Name>FSoE Outputs</Name>" + Entries(0x7000, (1, "Output 1")) + @"</RxPdo>
  <TxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1A00</Index><Name>FSoE Inputs</Name><Entry><Index>#x6700</Index><SubIndex>1</SubIndex><BitLen>8</BitLen><Name>FSoE Cmd</Name><DataType>USINT</DataType></Entry>"
      + Entries(0x6000, (1, "Input 1"), (7, null)) + @"<Entry><Index>#x6700</Index><SubIndex>3</SubIndex><BitLen>16</BitLen><Name>FSoE Crc_0</Name><DataType>UINT</DataType></Entry><Entry><Index>#x6700</Index><SubIndex>2</SubIndex><BitLen>16</BitLen><Name>FSoE ConnId</Name><DataType>UINT</DataType></Entry></TxPdo>
  <SafetyParaMapping><Index>#x1C00</Index><Name>Parameters</Name>" + Entries(0x8000, (16, "Length of comm"), (16, "Watchdog"), (16, "Length of appl")) + @"</SafetyParaMapping>
  <Profile><ProfileNo>402</ProfileNo><AddInfo>2</AddInfo><ChannelCount>1</ChannelCount><Dictionary><DataTypes><DataType><Name>BOOL</Name><BitSize>1</BitSize></DataType><DataType><Name>UINT</Name><BitSize>16</BitSize></DataType></DataTypes><Objects /></Dictionary></Profile>
  <VendorSpecific><TwinSAFELogic><LogicType>2</LogicType></TwinSAFELogic><TwinSAFE><TxPdo><Index>#x1A80</Index><Name>Local inputs</Name>" + localIn + "</TxPdo><RxPdo><Index>#x1680</Index><Name>Local outputs</Name>" + localOut
      + "</RxPdo><SafetyParaMapping><Index>#x1C80</Index><Name>Local parameters</Name>" + localParameters + "</SafetyParaMapping></TwinSAFE></VendorSpecific></Module>";
            File.WriteAllText(Path.Combine(folder, "drive.xml"), @"<?xml version=""1.0"" encoding=""utf-8""?><EtherCATInfo><Vendor><Id>#x00000002</Id><Name>Test vendor</Name></Vendor>
<Descriptions><Devices><Device><Type ProductCode=""#x1FC13052"" RevisionNo=""#x00010000"">Drive</Type><Info><VendorSpecific /></Info>
<Slots><Slot MinInstances=""1"" MaxInstances=""1""><ModuleIdent Default=""1"">#x00670071</ModuleIdent></Slot></Slots></Device></Devices>
<Modules>" + module + "</Modules></Descriptions></EtherCATInfo>", Encoding.UTF8);
        }

        [Fact]
        public void DriveProjectFilesAreWrittenForTheChosenSafeOperatingStop()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string esiFolder = Path.Combine(folder, "esi");
            Directory.CreateDirectory(esiFolder);
            DriveEsiFile(esiFolder);
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", esiFolder);
            var prototypes = new AliasDevicePrototypeDirectory(null);
            prototypes.Initialize();
            object package = Package(prototypes);
            // the shipped settings file (the drive families' integrated modules, the logics' device ids)
            PackageType.GetField("mTargetSystemTemplateSettings", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(package, Activator.CreateInstance(typeof(TargetSystemTemplateSettings), package));

            // the host's tree: two logic terminals (EL6910, EL6900) and a one-axis drive with the
            // drive's module; the wizard offers the drive and the EL6910 as master logic
            var sysMan = new FolderSystemManager { Folder = folder };
            var ethercat = (Host.TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Device 1 (EtherCAT)");
            var boxes = new[] { ("Term 1 (EL6910)", "EL6910", "<Info><VendorId>2</VendorId><ProductCode>#x1AFE3052</ProductCode></Info>"),
                ("Term 2 (EL6900)", "EL6900", "<Info><VendorId>2</VendorId><ProductCode>#x1AF43052</ProductCode></Info>"),
                ("Drive 1", "AX8108", "<Slot><Module><ModuleIdent>#x00670071</ModuleIdent></Module></Slot>") }.Select(b =>
            {
                var box = (Host.TreeItem)ethercat.CreateChild(b.Item1, 0, "", b.Item2);
                box.Categories.Add("TwinSAFELogic");
                box.ConsumeXml("<TreeItem><EtherCAT><Slave>" + b.Item3 + "</Slave></EtherCAT></TreeItem>");
                return box;
            }).ToArray();
            var wizard = (SafeMotionWizard)Activator.CreateInstance(typeof(SafeMotionWizard), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { package, new Dictionary<string, ITcSysManager4> { { "Machine", sysMan } } }, null);
            wizard.InitData();
            Assert.Same(boxes[0], Assert.Single(Assert.Single(wizard.MasterLogicProjects).TargetDevices).TcTreeItemXml.TcTreeItem);
            wizard.SelectedDeviceType = "AX891x";
            Assert.Equal(1, Assert.Single(wizard.Devices, d => d.TcTreeItemXml?.TcTreeItem == boxes[2]).Channels.Count);

            // the drive without a target (one axis) is chosen, its feedback and safety function
            // pages give the channel its encoder and SS2/SOS; leaving the functions page makes the project
            DeviceModel drive = wizard.Devices.Single(d => d.TcTreeItemXml == null && d.ModuleIdent == 0x670071 && d.Channels.Count == 1);
            drive.IsSelected = true;
            Channel channel = drive.Channels.Single();
            new ChannelFeedbackSelectionViewModel(drive, channel, drive.FeedbackChoiceGenerator);
            Assert.Equal(SafeEncoderType.Multiturn, channel.Feedback.SafeEncoderType);
            new SafetyFunctionViewModel(channel.SafetyFunctions.Single(f => f.FunctionName == "SS2_SOS"), channel.Name, drive.Name).IsSelected = true;
            Assert.True((bool)typeof(SafeMotionWizard).GetMethod("OnSafetyFunctionsSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wizard, null));
            ProjectModel project = wizard.Projects.Single();

            ((SafeMotionProjectFilesGenerator)Activator.CreateInstance(typeof(SafeMotionProjectFilesGenerator), package)).Run(project, out string projectFile, out _);

            string dir = Path.Combine(folder, project.ProjectName);
            Assert.Equal(Path.Combine(dir, project.ProjectName + ".splcproj"), projectFile);
            var items = new XmlDocument();
            items.Load(projectFile);
            var ns = new XmlNamespaceManager(items.NameTable);
            ns.AddNamespace("m", items.DocumentElement.NamespaceURI);
            Assert.Equal("AX891x", items.SelectSingleNode("//m:TargetSystem", ns).InnerText);
            string[] files = items.SelectNodes("//m:None/@Include", ns).Cast<XmlAttribute>().Select(a => a.Value.Replace('\\', '/')).ToArray();
            // the channel's GVL, the target system config, the connection input/output groups, the
            // STO/SS1 and SS2/SOS groups with their alias devices
            Assert.All(files, f => Assert.True(File.Exists(Path.Combine(dir, f)), f));
            Assert.Equal(new[] { 1, 4, 5 }, new[] { ".sgvl", ".sal", ".sds" }.Select(e => files.Count(f => f.EndsWith(e))));
            var config = new XmlDocument();
            config.Load(Path.Combine(dir, "TargetSystemConfig.xml"));
            Assert.True(new TargetSystemConfigXmlCrcVerifier(new Version(config.DocumentElement.GetAttribute("Version"))).Verify(config));
            Assert.Equal("AX891x", config.SelectSingleNode("//TargetSystemSubType").InnerText);

            // the drive's own alias device: setup and acknowledge object ids, the feedback's CRC (57172)
            string local = File.ReadAllText(Path.Combine(dir, files.Single(f => f.EndsWith(string.Format(SafeMotionResources.SafeMotionWizard_TargetSystemFileName, ".sds")))));
            Assert.Contains("<Param Index=\"49456\" SubIndex=\"2\">0100<", local);
            Assert.Contains("<Param Index=\"49728\" SubIndex=\"27\">54DF<", local);

            // the SS2/SOS group: its commands and state by the channel's GVL, the SLI2's position
            // input by the GVL variable the drive's position (its local input at bit 528) feeds
            string sos = File.ReadAllText(Path.Combine(dir, files.Single(f => f.EndsWith(string.Format(SafeMotionResources.SafeMotionWizard_Ss2SosGroupName, channel.Name) + ".sal"))));
            Assert.All(new[] { "SS2_CMD", "SOS_CMD", "SOS_STATE" }, v => Assert.Contains("lastKnownPath=\"ChA." + v + "\"", sos));
            var gvl = new XmlDocument();
            gvl.Load(Path.Combine(dir, files.Single(f => f.EndsWith(channel.Name + ".sgvl"))));
            XmlNode position = gvl.SelectSingleNode("//Variable[Name='" + SafeMotionResources.SafeMotionWizard_SafeFeedbackPositionSingleTurnVariableName + "']");
            Assert.Equal("529", position.SelectSingleNode("SourceUsages/AliasDeviceIoUsage/ChannelId").InnerText);
            Assert.Equal("4", position.SelectSingleNode("SourceUsages/AliasDeviceIoUsage/SdsId").InnerText);
            Assert.Matches("<inPort Id=\"" + position.SelectSingleNode("TargetUsages/FbPortUsage/ModelElementId").InnerText + "\" name=\"Position\"[^>]* objectIndex=\"16\"", sos);

            // the drive project opens as the host opens it (its includes written with this machine's separator)
            var opened = Tests.Project013.SafetyProjects.Load(projectFile, null, true);
            Assert.Equal(4, opened.ApplicationLanguageHandler.ApplicationLanguage.GetAllApplicationNames().Count());
            Assert.Equal(5, opened.AliasDeviceDirectory.AliasDevices.Count());
            Directory.Delete(folder, true);
        }
    }
}
