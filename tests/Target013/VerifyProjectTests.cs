using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;
using Host;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using TCatSysManagerLib;
using Tests.Project013;
using Tests.Sal;
using Xunit;

namespace Tests.Target013
{
    // A loaded EL6910 project verified as the Verify command does it (the active target
    // configuration's Verify at CompleteLogic level): the verifier and the variable constraint checks
    // it sets up for each group put their messages in the project's error list.
    [Collection("Sal store")]
    public class VerifyProjectTests
    {
        /// <summary>
        /// Writes a group's .sal as the editor's command line builds it (blocks on network Net1, then
        /// variable mappings, then the change given); the group ports named are connected to variable Run, then deleted.
        /// </summary>
        internal static void WriteGroup(string salFile, string blocks, string mappings, Action<SafetyApplication> change, params TwinSAFEGroupAliasPortType[] deletedRunPorts)
        {
            Store store = SalSerializationTests.NewStore();
            SafetyApplication app;
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                app.Networks.Add(new Network(store) { NetworkName = "Net1" });
                t.Commit();
            }
            var lines = new CommandLineHandler(app);
            lines.AddCommandLine(new AddFunctionBlockCommandLine(lines));
            lines.AddCommandLine(new AddVariableMappingCommandLine(lines));
            Assert.True(lines.Execute(blocks));
            Assert.True(lines.Execute(mappings));
            using (Transaction t = store.TransactionManager.BeginTransaction("change"))
            {
                change?.Invoke(app);
                t.Commit();
            }
            foreach (TwinSAFEGroupAliasPortType port in deletedRunPorts)
            {
                Assert.True(app.Variables.Single(v => v.Name == "Run").AddUsage(port));
                using (Transaction t = store.TransactionManager.BeginTransaction("delete group port"))
                {
                    app.TwinSAFEGroupAliasPorts.Single(p => p.Type == port).Delete();
                    t.Commit();
                }
            }
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), app, salFile);
            store.Dispose();
        }

        internal static string[] ErrorList(SafetyProjectNode project)
        {
            return project.ErrorListHandler.OfType<IVsTaskItem>().Select(t => { string text; t.get_Text(out text); return text; }).ToArray();
        }

        [Fact]
        public void VerifyReportsAWronglyMappedVariableAVanishedAndAnUnusedGroupPort()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                // Wide: a 16 bit sum read by a 1 bit input; Run: an AND output driving the group's
                // Run/Stop input, which is then deleted; the error acknowledge input stays unused.
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeAdd Add1 Net1; safeAnd And1 Net1; safeOr Or1 Net1",
                    "Add1->AnalogOut = Wide; And1->AndIn1 = Wide; And1->AndOut = Run; Or1->OrOut = Ok; And1->AndIn2 = Ok", null, TwinSAFEGroupAliasPortType.RunStop);
                SafetyProjectNode project = SafetyProjects.Load(file);

                Assert.Equal(VerificationResult.Invalid, project.TargetSystemHandler.ActiveTargetSystemConfig.Verify(VerificationLevel.CompleteLogic, true));

                string[] messages = ErrorList(project);
                Assert.Contains(messages, m => m.Contains("The port 'AndIn1' of function block 'And1' of TwinSAFE group 'Group1' has the 1 bit data type 'BOOL'") &&
                    m.EndsWith("connected to the 16 bit 'UINT' port 'AnalogOut' of function block 'Add1' in TwinSAFE group 'Group1' by variable 'Wide' of TwinSAFE group 'Group1'."));
                Assert.Contains(messages, m => m.EndsWith("Variable 'Run' of TwinSAFE group 'Group1' is connected to a group port, which does not exist anymore."));
                Assert.Contains(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySingleTwinSAFEGroup_ErrAckGroupPortIsConnected, "Group1",
                    TwinSAFEGroupAliasPortTypeToStringConverter.Convert(TwinSAFEGroupAliasPortType.ErrAck, CultureInfo.CurrentUICulture)), messages);
                Assert.DoesNotContain(messages, m => m.Contains("'Ok'"));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
        // The offline project CRC follows the group's logic. The program calculates it only
        // after a valid verification (CalculateOfflineProjectCrc marks it invalid otherwise), and a
        // valid EL6910 project needs alias devices and the terminal's logic description; so the
        // CRC is calculated here as it then would be, from the data sets built of the loaded
        // groups, before and after the .sal changed on disk and its item was reloaded.
        [Fact]
        public void OfflineProjectCrcChangesWithTheGroupLogic()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string sal = Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal");
            try
            {
                WriteGroup(sal, "safeAnd And1 Net1; safeOr Or1 Net1", "Or1->OrOut = Ok; And1->AndIn2 = Ok", null);
                SafetyProjectNode project = SafetyProjects.Load(file);
                var tsc = (TargetSystemConfigEL6910)project.TargetSystemHandler.StoredTargetSystemConfig;
                tsc.CalculateOfflineProjectCrc();
                Assert.Equal(-40000, tsc.OfflineProjectCRC);

                int before = OfflineProjectCrc(tsc);
                Assert.Equal(before, OfflineProjectCrc(tsc));
                WriteGroup(sal, "safeAnd And1 Net1; safeOr Or1 Net1; safeOr Or2 Net1", "Or1->OrOut = Ok; And1->AndIn2 = Ok", null);
                ((SafetyFileNode)project.FirstChild.FirstChild).ReloadItem(0);
                Assert.NotEqual(before, OfflineProjectCrc(tsc));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // A Ton delay above 600 s in tenth seconds whose decimal has no exact binary form
        // (1024.1 s, 1024099.9999... ms as a double) verifies, and its block is built into the
        // logic data sets.
        [Fact]
        public void TonDelayAbove600SecondsInTenthSecondsVerifiesAndIsBuilt()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                string port = null;
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeTon Ton1 Net1; safeAnd And1 Net1; safeOr Or1 Net1",
                    "Or1->OrOut = Ok; And1->AndIn2 = Ok", app =>
                    {
                        ParameterPort delay = app.Networks.Single().FunctionBlocks.Single(b => b.InstanceName == "Ton1").ParameterPorts.Single();
                        delay.Timing = "1024.1";
                        port = delay.PortName;
                    });
                SafetyProjectNode project = SafetyProjects.Load(file);
                var tsc = (TargetSystemConfigEL6910)project.TargetSystemHandler.ActiveTargetSystemConfig;

                tsc.Verify(VerificationLevel.CompleteLogic, true);
                string[] messages = ErrorList(project);
                Assert.DoesNotContain(string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTimeRange, port, "Ton1"), messages);
                Assert.DoesNotContain(string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyDelayTime, port, "Ton1"), messages);
                Assert.Equal(0, ((TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher).BuildLogicDataSets());
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        private static int OfflineProjectCrc(TargetSystemConfigEL6910 tsc)
        {
            var publisher = (TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher;
            Assert.Equal(0, publisher.BuildLogicDataSets() + publisher.BuildInputMappingDataSets() + publisher.BuildOutputMappingDataSets() + publisher.BuildSafeParameterDataSets());
            publisher.BuildCfgDataSets();
            object calculator = typeof(TargetSystemConfigEL6910).GetProperty("CalcProjectCrc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tsc);
            calculator.GetType().GetMethod("CalculateOfflineProjectCrcs").Invoke(calculator, null);
            return tsc.OfflineProjectCRC;
        }

        // A Custom FSoE master connection whose backup/restore row stores the project CRC
        // in the slave verifies when its TwinCAT 2 connection type names a logic of the shipped
        // target system settings (6910: EL6910EJ6910); of no logic type (0) the row is refused.
        [Fact]
        public void BackupRestoreRowOfACustomFsoeConnectionIsCheckedByItsLogicType()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                WriteGroup(Path.Combine(dir, "Group1", "Group1.sal"), "safeAnd And1 Net1; safeOr Or1 Net1", "Or1->OrOut = Ok; And1->AndIn2 = Ok", null);
                SafetyProjectNode project = SafetyProjects.Load(file);
                string template = SafetyProjects.Prototypes(project, Path.Combine(dir, "Templates")).GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0));
                var group = (SafetyFolderNode)project.FirstChild;
                var added = new VSADDRESULT[1];
                project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Drive.sds", 1, new[] { template }, IntPtr.Zero, added);
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, added[0]);
                var device = (CustomFsoeAliasDevice)project.AliasDeviceDirectory.GetAliasDevice((SafetyFileNode)project.FindChild(Path.Combine(dir, "Group1", "Drive.sds")));
                device.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_master;
                device.Tc2ConnectionType = 6910;
                var tsc = (TargetSystemConfigHSafetyPLC)project.TargetSystemHandler.ActiveTargetSystemConfig;
                tsc.Activated = true;
                tsc.Needed = 1;
                tsc.SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject> { new SafetyAliasDeviceBackupRestoreObject(device.SdsId, device.Name, true, false, false, false) };
                string refused = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreCRCInSlave, device.Name + " (" + group.Caption + ")");

                // (the project stays invalid for its unlinked device; the backup/restore check passes)
                tsc.Verify(VerificationLevel.CompleteLogic, true);
                Assert.DoesNotContain(ErrorList(project), m => m.Contains(device.Name + " (" + group.Caption + ")") || m.Contains("backup and restore"));

                device.Tc2ConnectionType = 0;
                Assert.Equal(VerificationResult.Invalid, tsc.Verify(VerificationLevel.CompleteLogic, true));
                Assert.Contains(refused, ErrorList(project));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Verification on the T safety PLC: the offline project CRC of a group whose standard inputs are a
        // bit and then a 16 bit word (placed on the next byte), with an FSoE connection whose error
        // acknowledge comes from a safety device (so not standard), then from one no longer there.
        [Fact]
        public void TSafetyPlcProjectCrcOfStandardInputsAndOfAnAcknowledgedConnection()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                NewProjectLoadTests.GenerateSafetyCProject(projectDir);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                AliasDevicePrototypeDirectory prototypes = SafetyProjects.Prototypes(project, Path.Combine(solutionDir, "Templates"));
                var group = new Microsoft.VisualStudio.Project.HierarchyNodeChildIterator(project).OfType<SafetyFolderNode>().Single();
                var devices = new List<AliasDevice>();
                foreach (var item in new[] { Tuple.Create("Button.sds", AliasDeviceTypeEnum.Standard, (int)StandardAliasDevice.StandardAliasDeviceSubType.In_1),
                    Tuple.Create("Level.sds", AliasDeviceTypeEnum.Standard, (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Analog),
                    Tuple.Create("Drive.sds", AliasDeviceTypeEnum.CustomFSoE, 0), Tuple.Create("Door.sds", AliasDeviceTypeEnum.CustomFSoE, 0) })
                {
                    var added = new VSADDRESULT[1];
                    project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, item.Item1, 1, new[] { prototypes.GetTemplateFilename(new AliasDeviceType(item.Item2, item.Item3, 0)) }, IntPtr.Zero, added);
                    Assert.Equal(VSADDRESULT.ADDRESULT_Success, added[0]);
                    devices.Add(project.AliasDeviceDirectory.GetAliasDevice((SafetyFileNode)project.FindChild(Path.Combine(projectDir, group.Caption, item.Item1))));
                }
                var image = (ProcessImageTSafetyPLC)project.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                var drive = (SafetyAliasDevice)devices[2];

                drive.ComErrAck = new SafetyAliasDeviceComErrAck(devices[3].SdsId, IoDirection.In, 0, 0);
                uint safeAcknowledge = image.GetSafeComModuleCRC(drive, "", 0);
                drive.ComErrAck = new SafetyAliasDeviceComErrAck(99, IoDirection.In, 0, 0);
                Assert.NotEqual(safeAcknowledge, image.GetSafeComModuleCRC(drive, "", 0));
                Assert.NotEmpty(image.GetBytesForProjectCRCCalculation());
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        // The T safety PLC group of a Safety C project: a one-dimensional array of standard inputs (its other
        // dimensions left at 0) takes the room of its elements, so the input after it starts behind them; and
        // the group's CRC takes a communication error output mapped to a safety device's channel, at that device's place.
        [Fact]
        public void TSafetyPlcGroupPlacesAOneDimensionalArrayAndASafeErrorOutput()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                NewProjectLoadTests.GenerateSafetyCProject(projectDir);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                AliasDevicePrototypeDirectory prototypes = SafetyProjects.Prototypes(project, Path.Combine(solutionDir, "Templates"));
                var group = new Microsoft.VisualStudio.Project.HierarchyNodeChildIterator(project).OfType<SafetyFolderNode>().Single();
                var devices = new List<AliasDevice>();
                foreach (var item in new[] { Tuple.Create("Levels.sds", AliasDeviceTypeEnum.Standard, (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Array),
                    Tuple.Create("Button.sds", AliasDeviceTypeEnum.Standard, (int)StandardAliasDevice.StandardAliasDeviceSubType.In_1),
                    Tuple.Create("Drive.sds", AliasDeviceTypeEnum.CustomFSoE, 0), Tuple.Create("Door.sds", AliasDeviceTypeEnum.CustomFSoE, 0) })
                {
                    var added = new VSADDRESULT[1];
                    project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, item.Item1, 1, new[] { prototypes.GetTemplateFilename(new AliasDeviceType(item.Item2, item.Item3, 0)) }, IntPtr.Zero, added);
                    Assert.Equal(VSADDRESULT.ADDRESULT_Success, added[0]);
                    devices.Add(project.AliasDeviceDirectory.GetAliasDevice((SafetyFileNode)project.FindChild(Path.Combine(projectDir, group.Caption, item.Item1))));
                }
                var image = (ProcessImageTSafetyPLC)project.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
                ((StandardAliasDevice)devices[0]).NumberOfElementsDim1 = 4;

                var tmi = new XmlDocument();
                tmi.LoadXml((string)typeof(ProcessImageTSafetyPLC).GetMethod("CreateTmiString_GroupInstance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(image, new object[] { EventArgs.Empty, group }));
                Assert.Equal(new[] { 0u, 4 * devices[0].DataType.GetBitSize(DataTypeConversionTarget.IN_STD) },
                    tmi.SelectNodes("//DataArea[Name='StandardInputs']/Symbol/BitOffs").Cast<XmlNode>().Select(offset => uint.Parse(offset.InnerText)));

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.GroupConfig groupConfig;
                Assert.True(project.GroupConfigHandler.TryGetGroupConfig(group.ID, out groupConfig));
                var comErr = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.GroupPortMapping { SdsId = devices[2].SdsId, ChannelId = 1, GroupName = group.Caption };
                groupConfig.GroupPortsConfig.Single(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ComErr).GroupPortMappings.Add(comErr);
                uint onDrive = image.GetTwinSAFEGroupCRC(group, 0);
                comErr.SdsId = devices[3].SdsId;
                Assert.NotEqual(onDrive, image.GetTwinSAFEGroupCRC(group, 0));
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        // The header of the transformed IO data of a Safety C project goes into the build folder, an analog
        // standard input (UINT) typed by its data type; a folder that is not there is reported as a failure.
        [Fact]
        public void TSafetyPlcTrafoIoDataHeaderIntoAMissingBuildFolderFails()
        {
            string solutionDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string projectDir = Path.Combine(solutionDir, "Plant");
            try
            {
                NewProjectLoadTests.GenerateSafetyCProject(projectDir);
                SafetyProjectNode project = SafetyProjects.Load(Path.Combine(projectDir, "Plant.splcproj"));
                AliasDevicePrototypeDirectory prototypes = SafetyProjects.Prototypes(project, Path.Combine(solutionDir, "Templates"));
                var group = new Microsoft.VisualStudio.Project.HierarchyNodeChildIterator(project).OfType<SafetyFolderNode>().Single();
                var added = new VSADDRESULT[1];
                project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Level.sds", 1, new[] { prototypes.GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.Standard, (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Analog, 0)) }, IntPtr.Zero, added);
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, added[0]);
                Assert.Equal(0, new TargetSystemConfigTSafetyPLC.PublisherTrafoIoDataHeaders(project).PublishTrafoIoDataHeaders(Directory.CreateDirectory(Path.Combine(solutionDir, "Build")).FullName));
                Assert.Contains("CCodedType<UINT> _Channel1_;", File.ReadAllText(Directory.GetFiles(Path.Combine(solutionDir, "Build"), "*Coded.h").Single()));
                Assert.Equal(1, new TargetSystemConfigTSafetyPLC.PublisherTrafoIoDataHeaders(project).PublishTrafoIoDataHeaders(Path.Combine(solutionDir, "Missing")));
            }
            finally
            {
                if (Directory.Exists(solutionDir))
                {
                    Directory.Delete(solutionDir, true);
                }
            }
        }

        /// <summary>
        /// An EL6910 terminal in the host's I/O tree, with the EL6910's device ids of the shipped
        /// target system settings.
        /// </summary>
        private static TreeItem El6910Terminal(SystemManager sysMan)
        {
            var devices = (TreeItem)sysMan.LookupTreeItem("TIID");
            var device = new TreeItem(sysMan, devices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE);
            devices.AddChild(device);
            var terminal = new TreeItem(sysMan, device, "Term 1 (EL6910)", TREEITEMTYPES.TREEITEMTYPE_BOX);
            device.AddChild(terminal);
            terminal.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><VendorId>2</VendorId><ProductCode>#x1AFE3052</ProductCode></Info></Slave></EtherCAT></TreeItem>");
            return terminal;
        }

        // The process image of a loaded project on its EL6910 terminal, computed when the target
        // system page saves the terminal chosen (TargetSystemHandler's edit clone saved): the
        // module instance imported into the host's terminal holds the group and block info data
        // of the group and block that map their state, and the project CRC the device info maps.
        [Fact]
        public void ProcessImageOnTheChosenTerminalHoldsTheMappedGroupAndBlockInfoData()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeAnd And1 Net1; safeOr Or1 Net1",
                    "Or1->OrOut = Ok; And1->AndIn2 = Ok", app =>
                    {
                        app.MapState = true;
                        app.Networks.Single().FunctionBlocks.Single(b => b.InstanceName == "And1").MapState = true;
                    });
                // The target system configuration is an item of the project, as a generated project lists it.
                File.WriteAllText(file, File.ReadAllText(file).Replace("  </ItemGroup>", "    <None Include=\"TargetSystemConfig.xml\" />\n  </ItemGroup>"));
                var sysMan = new SystemManager();
                TreeItem terminal = El6910Terminal(sysMan);
                SafetyProjectNode project = SafetyProjects.Load(file, sysMan);

                TargetSystemHandler handler = project.TargetSystemHandler;
                var edit = (TargetSystemConfigHSafetyPLC)handler.CloneOfStoredTargetSystemConfigForEdit;
                edit.TargetSystemObjectId = (int)terminal.TreeItemId;
                edit.TargetSystemObjectName = terminal.Name;
                edit.MapProjectCrc = true;
                handler.SaveTscEditAndRefreshTscStoredObject();

                var image = new XmlDocument();
                image.LoadXml(terminal.ModuleInstanceXml);
                Assert.Equal("Term 1 (EL6910)", image.SelectSingleNode("/TcModuleInstance/Module/Name").InnerText);
                Func<string, string[]> symbols = area => image.SelectNodes("/TcModuleInstance/Module/DataAreas/DataArea[Name='" + area + "']/Symbol/Name")
                    .Cast<XmlNode>().Select(n => n.InnerText).ToArray();
                Assert.Equal(new[] { "Group1 Info Data" }, symbols("TwinSAFE Group Info Data"));
                Assert.Equal(new[] { "Group1.Net1.And1 Info Data" }, symbols("Function Block Info Data"));
                Assert.Single(symbols("Device Info Data"));
                Assert.Equal(3, image.SelectNodes("/TcModuleInstance/Module/DataAreas/DataArea").Count);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // A PROFIsafe device added from the package's item template to a project bound to
        // its EL6910 terminal goes into the terminal's process image: the device's output message
        // (its RxPDO, typed as its PROFIsafe message) in the PROFIsafe outputs area, sized with it.
        [Fact]
        public void ProfiSafeDeviceAddedToAProjectOnItsTerminalGoesIntoTheProcessImage()
        {
            var sysMan = new SystemManager();
            TreeItem terminal = El6910Terminal(sysMan);
            string file = SafetyProjects.WriteOnTarget("1.8.0.0", terminal.TreeItemId.ToString(CultureInfo.InvariantCulture), terminal.Name, "Group1");
            try
            {
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeAnd And1 Net1", "And1->AndIn2 = Ok", app => app.MapState = true);
                SafetyProjectNode project = SafetyProjects.Load(file, sysMan);
                var prototypes = SafetyProjects.Prototypes(project, Path.Combine(Path.GetDirectoryName(file), "Templates"));
                var group = (SafetyFolderNode)project.FirstChild;
                var result = new VSADDRESULT[1];
                Assert.Equal(0, project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Drive.sds", 0,
                    new[] { prototypes.GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.PROFIsafe, 0, 0)) }, IntPtr.Zero, result));

                // Adding a safety device leaves the process image as it is (TargetSystemHandler); the
                // project's next open updates it, as the solution listener has it done.
                project.InitialProcessImageUpdate();
                var image = new XmlDocument();
                image.LoadXml(terminal.ModuleInstanceXml);
                XmlNode outputs = image.SelectSingleNode("/TcModuleInstance/Module/DataAreas/DataArea[Name='ProfisafeOutputs']");
                Assert.Equal("Message_1 RxPDO", outputs.SelectSingleNode("Symbol/Name").InnerText);
                var profiSafe = (ProfiSafeAliasDevice)project.AliasDeviceDirectory.AliasDevices.Single(a => a is ProfiSafeAliasDevice);
                int bits = profiSafe.IOs.Where(io => io.Direction == IoDirection.Out).Sum(io => io.BitSize);
                Assert.Equal("PROFISAFEMESSAGE_" + (bits + 7) / 8, outputs.SelectSingleNode("Symbol/BaseType").InnerText);
                Assert.Equal(((bits + 7) / 8 + 1).ToString(CultureInfo.InvariantCulture), outputs.SelectSingleNode("ByteSize").InnerText);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // The host adds the project it nested to Visual Studio's solution; the package's
        // solution listener (started by its Initialize) hears it open and runs the initial process
        // image update on the EL6910 terminal the project's target system names.
        [Fact]
        public void ProjectOpenedInTheSolutionUpdatesTheProcessImageOfItsTerminal()
        {
            var sysMan = new SystemManager();
            TreeItem terminal = El6910Terminal(sysMan);
            string file = SafetyProjects.WriteOnTarget("1.8.0.0", terminal.TreeItemId.ToString(CultureInfo.InvariantCulture), terminal.Name, "Group1");
            try
            {
                WriteGroup(Path.Combine(Path.GetDirectoryName(file), "Group1", "Group1.sal"), "safeAnd And1 Net1", "And1->AndIn2 = Ok", app => app.MapState = true);
                SafetyProjectNode project = SafetyProjects.Load(file, sysMan);
                Assert.Null(terminal.ModuleInstanceXml);

                var solution = new Solution();
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(SVsSolution), solution);
                new SolutionListenerForInitialProcessImageUpdate(project.Package).Init();
                Assert.Equal(0, solution.AddVirtualProject(project, (uint)__VSADDVPFLAGS.ADDVP_AddToProjectWindow));

                Assert.Empty(solution.SinkFailures);
                var image = new XmlDocument();
                image.LoadXml(terminal.ModuleInstanceXml);
                Assert.Equal("Group1 Info Data", image.SelectSingleNode("/TcModuleInstance/Module/DataAreas/DataArea[Name='TwinSAFE Group Info Data']/Symbol/Name").InnerText);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
