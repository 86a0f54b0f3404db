using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Content013
{
    // A multi-setting data set added the way the project generator adds one (a MultiSetting of a
    // handler without project, written as a new file), read back through MultiSetting.Load with its
    // CRC verified; a parameter change gives another CRC, a change without a new CRC is refused.
    public class MultiSettingCrcTests
    {
        private static MultiSetting DataSet(uint watchdog)
        {
            var multiSetting = new MultiSetting(new MultiSettingHandler());
            multiSetting.ProjectDataList.Add(new MsProjectData
            {
                Id = 2,
                Comment = "data set 2",
                TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 7 },
                SafetyAliasDevices = new List<MsSafetyAliasDevice>
                {
                    new MsSafetyAliasDevice
                    {
                        SdsId = 3, SafeAddress = 42, Watchdog = watchdog,
                        Parameters = new List<MsSafeParameter> { new MsSafeParameter { Name = "FSOE_Timeout", Value = 100 } }
                    }
                }
            });
            return multiSetting;
        }

        private static XmlDocument Write(MultiSetting multiSetting)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + MultiSetting.FILE_EXTENSION);
            multiSetting.CreateFromImportData(file);
            var doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        private static MultiSetting Read(XmlDocument doc)
        {
            Assert.True(MultiSetting.TryLoadCoreSettings(doc, out Version version));
            var multiSetting = new MultiSetting(new MultiSettingHandler());
            multiSetting.Load(version, doc, null);
            return multiSetting;
        }

        [Fact]
        public void DataSetIsWrittenWithItsCrcReadBackAndAParameterChangeChangesTheCrc()
        {
            XmlDocument doc = Write(DataSet(100));
            string crc = doc.DocumentElement.GetAttribute("Crc");
            Assert.False(string.IsNullOrEmpty(crc));

            MultiSetting read = Read(doc);
            Assert.False(read.FileCrcMismatch);
            MsSafetyAliasDevice device = read.ProjectDataList.Single().SafetyAliasDevices.Single();
            Assert.Equal(new uint?[] { 42, 100 }, new[] { device.SafeAddress, device.Watchdog });
            Assert.Equal("100", device.Parameters.Single().Value.ToString());

            device.Watchdog = 200;
            XmlDocument changed = Write(read);
            Assert.NotEqual(crc, changed.DocumentElement.GetAttribute("Crc"));
            Assert.False(Read(changed).FileCrcMismatch);

            // the parameter changed in the file without a new CRC: the data set no longer verifies
            XmlDocument tampered = Write(DataSet(100));
            tampered.DocumentElement.SelectSingleNode("ProjectData/SafetyAliasDevice/Watchdog").InnerText = "200";
            Assert.False(new MultiSettingXmlCrcVerifier(MultiSetting.VersionWriting).Verify(tampered));
        }

        // Multi-setting data sets through the automation interface on a loaded project that verifies: its
        // multi-setting file with the project's data set and a second one; the XML the host
        // produces for the project carries the second data set with the project CRC and the CRC
        // of the project's template, and sent back with a changed safe address it is consumed: the
        // saved multi-setting holds the same two data sets, the second one changed.
        [Fact]
        public void TheHostsMultiSettingXmlIsConsumedBackWithAChange()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j30-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = Tests.Io013.ProjectImportTests.LoadVerifiedProject(sysMan);
            try
            {
                project.TargetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                MultiSettingHandler handler = project.MultiSettingHandler;
                Assert.NotNull(handler.CreateMultiSettingItem());
                MultiSetting multiSetting = handler.GetMultiSetting(true);
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 1, TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 1 } });
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 2, Comment = "line 2", TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 7 } });
                handler.Save(multiSetting, true);
                handler.EndEdit(multiSetting);

                TCatSysManagerLib.ITcSmTreeItem item = sysMan.LookupTreeItem("TISC^Safety");
                var doc = new XmlDocument();
                doc.LoadXml(item.ProduceXml(false));
                XmlElement command = (XmlElement)doc.SelectSingleNode("TreeItem/SafetyProjectDef/Commands/" + MultiSetting.XML_ROOT);
                Assert.Equal(project.TargetSystemHandler.StoredTargetSystemConfig.OfflineProjectCRC.ToString(), command.GetAttribute(MultiSetting.XML_PROJECTCRC));
                Assert.NotEmpty(command.GetAttribute(MultiSetting.XML_CRC));
                command.SelectSingleNode("ProjectData[Id='2']/TargetSystem/SafeAddress").InnerText = "9";
                item.ConsumeXml(doc.OuterXml);

                Assert.Equal(new[] { 1, 2 }, handler.MultiSettingSaved.ProjectDataList.Select(d => d.Id).ToArray());
                Assert.Equal(9u, handler.MultiSettingSaved.ProjectDataList.Single(d => d.Id == 2).TargetSystem.SafeAddress);
                Assert.Equal(1u, handler.MultiSettingSaved.ProjectDataList.Single(d => d.Id == 1).TargetSystem.SafeAddress);
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // A data set not yet given a target system (saved without a TargetSystem element) is
        // left out of the data sets' configurations, as the binary export and the process image
        // updates enumerate them, and the data set with a target system is still listed.
        [Fact]
        public void ADataSetWithoutTargetSystemIsLeftOutOfTheConfigurations()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j30-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = Tests.Io013.ProjectImportTests.LoadVerifiedProject(sysMan);
            try
            {
                MultiSettingHandler handler = project.MultiSettingHandler;
                Assert.NotNull(handler.CreateMultiSettingItem());
                MultiSetting multiSetting = handler.GetMultiSetting(true);
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 2, Comment = "no target system yet" });
                multiSetting.ProjectDataList.Add(new MsProjectData { Id = 3, TargetSystem = new MsTargetSystem { SubType = "EL6910", SafeAddress = 7 } });
                using (MultiSettingsTargetSystemConfigDictionary configs = multiSetting.GetTargetSystemConfigsWitdIds())
                    Assert.Equal(new[] { 3 }, configs.Keys.ToArray());
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }
    }
}
