using System;
using System.IO;
using System.Linq;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Xunit;

namespace Tests.Io013
{
    // TC2 export: a loaded EL6900 project that verifies (the safe KL1904 input Door through two wired
    // AND blocks onto the safe KL2904 output Lamp, the standard input Ack on the group's error
    // acknowledge and run inputs) exported by SafetyProjectNode.Export with the TC2 format: the
    // file holds the group's network, blocks, group vars, links and connections; opened back by
    // the project factory (the TC2 importer) it is an EL6900 project with the same network, blocks
    // and wired links.
    [Collection("Sal store")]
    public class Tc2ExportTests
    {
        [Fact]
        public void Tc2XmlExportHoldsTheProjectAndImportsBack()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tc2-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = ProjectImportTests.LoadVerifiedProject(sysMan, target: "EL6900");
            try
            {
                string export = Path.Combine(host, "Tc2.xml");
                Assert.True(project.Export(export, "TwinCAT 2 Xml Export Format"));
                var xml = new XmlDocument();
                xml.Load(export);
                Func<string, string[]> all = path => xml.SelectNodes(path).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
                Assert.Equal(new[] { "1" }, all("/Project/VersionNumber"));
                Assert.Equal(new[] { "Net1" }, all("/Project/Groups/Group[Name='Group1']/FBs/Name"));
                Assert.Equal(new[] { "And1 AND", "And2 AND" }, xml.SelectNodes("//FBs/FB").Cast<XmlElement>().Select(fb => fb["Name"].InnerText + " " + fb["Type"].InnerText));
                Assert.Equal(new[] { "RUN/STOP", "ERR Ack", "FB ERR", "COM ERR", "OUT ERR" }, all("/Project/Groups/Group/Vars/Var/Name"));
                // Links: the group's inputs from the standard Ack (group vars 2 and 1), the blocks'
                // outputs on each other's second input, Door on both first inputs, Lamp from And2.
                Assert.Equal(new[] { "ErrAck Standard 2 Ack", "RunStop Standard 1 Ack", "And1.AndIn2 Indicator 20 ", "Door.Channel 1 IO connection 2 ",
                    "And1.AndOut Indicator 3 ", "And2.AndIn2 Indicator 20 ", "Door.Channel 1 IO connection 2 ", "And2.AndOut Indicator 3 ", "Lamp.Channel 1 IO connection 20 " },
                    xml.SelectNodes("/Project/Links/Link").Cast<XmlElement>().Select(l => l["Alias"].InnerText + " " + l["KindOfLink"].InnerText + " " + l["OwnerVarId"].InnerText + " " + l["StandardVarName"]?.InnerText));
                Assert.Equal(new[] { "Door 19 11", "Lamp 29 13" }, xml.SelectNodes("/Project/Connections/Connection").Cast<XmlElement>().Select(c => c["Name"].InnerText + " " + c["ModuleIdent"].InnerText + " " + c["SAddress"].InnerText));

                // The host's tree holds variables of the names the links carry, so the importer
                // restores each link itself (unmapped ones would go to its WPF dialog).
                var terminal = (TreeItem)sysMan.LookupTreeItem("TIID^Term 1 (EL6900)");
                terminal.AddVariable(TreeItem.Inputs, "Door", "BYTE", 8);
                terminal.AddVariable(TreeItem.Inputs, "Lamp", "BYTE", 8);
                ((TreeItem)sysMan.LookupTreeItem("TIRT").CreateChild("Task 1")).AddVariable(TreeItem.Inputs, "Ack", "BOOL", 1);
                SafetyProjectNode imported = ProjectImportTests.Import(project, sysMan, export);
                var config = (TargetSystemConfigHSafetyPLC)imported.TargetSystemHandler.ActiveTargetSystemConfig;
                Assert.Equal("EL6900 1", config.TargetSystemSubType + " " + config.VersionNumber);
                string[] before = ProjectImportTests.Describe(project), after = ProjectImportTests.Describe(imported);
                Assert.Equal(before.Where(d => !d.StartsWith("variable")), after.Where(d => !d.StartsWith("variable")));
                Assert.Equal(new[] { "Ack.sds", "Door.sds", "Lamp.sds" }, Directory.GetFiles(imported.ProjectFolder, "*.sds", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f));
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // A connection whose state goes to its info data (Door, connection id 1): a sub var of
        // that info data in the host's tree typed UINT is written with the type number of BOOL.
        [Fact]
        public void ConnectionInfoDataSubVarOfTypeUintIsExportedAsBool()
        {
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tc2-" + Guid.NewGuid().ToString("N"))).FullName;
            var sysMan = new SystemManager { ProjectFile = Path.Combine(host, "Plant.tsproj") };
            SafetyProjectNode project = ProjectImportTests.LoadVerifiedProject(sysMan, target: "EL6900");
            try
            {
                var door = (SafetyAliasDevice)project.AliasDeviceDirectory.GetAliasDevice(project.AliasDeviceDirectory.AliasDevices.First(a => a.Name == "Door").SdsId, true);
                door.ConnectionId = 1;
                door.MapState = true;
                door.Save();
                door.EndEdit();
                var info = ((TreeItem)((TreeItem)sysMan.LookupTreeItem("TIID^Term 1 (EL6900)")).CreateChild("Connection Info Data")).AddVariable(TreeItem.Inputs, "Message_1 Info Data", "USINT", 8);
                info.AddVariable(TreeItem.Inputs, "State", "UINT", 1);
                string export = Path.Combine(host, "Tc2.xml");
                Assert.True(project.Export(export, "TwinCAT 2 Xml Export Format"));
                var xml = new XmlDocument();
                xml.Load(export);
                Assert.Equal("State 1", string.Join(", ", xml.SelectNodes("//Connection[Name='Door']//SubVar").Cast<XmlElement>().Select(v => v["Name"].InnerText + " " + v["VarType"].InnerText)));
            }
            finally
            {
                Directory.Delete(project.ProjectFolder, true);
                Directory.Delete(host, true);
            }
        }

        // A connection's linked variable without a name: read back it keeps no text (not the
        // text of its DataType) and is written as it was read.
        [Fact]
        public void LinkedVarWithoutTextIsReadAndWrittenBackAsItWas()
        {
            foreach (SerializationElement linked in new SerializationElement[] { new LinkedInVar(null), new LinkedOutVar(null) })
            {
                string element = "<" + linked.GetType().Name + "><DataType><Name>BYTE</Name><BitSize>8</BitSize></DataType></" + linked.GetType().Name + ">";
                var xml = new XmlDocument();
                xml.LoadXml(element);
                var result = new ConversionMessages();
                linked.Load(result, xml.DocumentElement);
                var text = new StringWriter();
                linked.Write(result, new XmlTextWriter(text), new Version(1204, 0));
                Assert.False(result.Failed);
                Assert.Equal(element, text.ToString());
            }
        }
    }
}
