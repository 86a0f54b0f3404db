using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization;
using Xunit;

namespace Tests.Content013
{
    // J30: a multi-setting data set added the way the project generator adds one (a MultiSetting of a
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
    }
}
