/*
 * Writes small ESI XML files into a temporary folder and reads them back with the editor's Parser.
 * The string helpers compose the file: Entry builds PDO and parameter mapping entries, Record
 * builds dictionary data types whose bit offsets run on from one sub item to the next, and Obj and
 * Value build dictionary objects with default, minimum and maximum values. CsModule and MdpModule
 * join these into two safety modules with different profiles, and EsiFile puts them beside a
 * module without safety data and two devices. The tests check vendor, device and module lists, the
 * meanings each profile gives to objects, watchdog and SRA CRC handling, and malformed or missing
 * files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Xunit;

namespace Tests.Esi
{
    // ESI files written here, parsed the way the editor parses them.
    public class EsiParserTests : IDisposable
    {
        /// <summary>
        /// A random folder name per test class instance; xUnit makes a new instance for each test,
        /// so every test writes into its own folder.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "esi-" + Guid.NewGuid().ToString("N"));

        public EsiParserTests() { Directory.CreateDirectory(mFolder); }

        /// <summary>
        /// Deletes the folder recursively, taking every file the test wrote with it.
        /// </summary>
        public void Dispose() { Directory.Delete(mFolder, true); }

        /// <summary>
        /// Writes the XML as UTF-8 under the test folder and returns the full path the parser is
        /// given.
        /// </summary>
        private string Write(string name, string xml)
        {
            string file = Path.Combine(mFolder, name);
            File.WriteAllText(file, xml, Encoding.UTF8);
            return file;
        }

        /// <summary>
        /// A format string: {0} is replaced with the module's own Record types, after the four base
        /// types they refer to.
        /// </summary>
        private const string DataTypes = @"
<DataTypes>
  <DataType><Name>BOOL</Name><BitSize>1</BitSize></DataType>
  <DataType><Name>USINT</Name><BitSize>8</BitSize></DataType>
  <DataType><Name>UINT</Name><BitSize>16</BitSize></DataType>
  <DataType><Name>UDINT</Name><BitSize>32</BitSize></DataType>
  {0}
</DataTypes>";

        /// <summary>
        /// Each sub item string is "subIdx:name:type:bits"; the bit offset of an item is the sum of
        /// the sizes before it, and the record's BitSize is the total.
        /// </summary>
        private static string Record(string name, params string[] subItems)
        {
            int offs = 0;
            var sb = new StringBuilder();
            foreach (var s in subItems)
            {
                // "subIdx:name:type:bits"
                var p = s.Split(':');
                // For "1:Filter:UINT:16", "2:Mode:USINT:8" the items get offsets 0 and 16.
                sb.AppendFormat("<SubItem><SubIdx>{0}</SubIdx><Name>{1}</Name><Type>{2}</Type><BitSize>{3}</BitSize><BitOffs>{4}</BitOffs></SubItem>", p[0], p[1], p[2], p[3], offs);
                offs += int.Parse(p[3]);
            }
            // offs now holds the full size, so the example above gives a BitSize of 24, matching
            // the 24 that CsModule passes to Obj for the same type.
            return string.Format("<DataType><Name>{0}</Name><BitSize>{1}</BitSize>{2}</DataType>", name, offs, sb);
        }

        /// <summary>
        /// The bits argument is written as is, so it must agree with the record's total size; Info
        /// holds the Value sub items.
        /// </summary>
        private static string Obj(string index, string name, string type, int bits, string info)
        {
            return string.Format("<Object><Index>{0}</Index><Name>{1}</Name><Type>{2}</Type><BitSize>{3}</BitSize><Info>{4}</Info></Object>", index, name, type, bits, info);
        }

        /// <summary>
        /// Minimum and maximum are written only when given; the Watchdog value in CsModule uses
        /// both, with 10 and 1000 around a default of 100.
        /// </summary>
        private static string Value(string name, string dflt, string min = null, string max = null)
        {
            return string.Format("<SubItem><Name>{0}</Name><Info>{2}{3}<DefaultValue>{1}</DefaultValue></Info></SubItem>", name, dflt,
                min == null ? "" : "<MinValue>" + min + "</MinValue>", max == null ? "" : "<MaxValue>" + max + "</MaxValue>");
        }

        /// <summary>
        /// One PDO or parameter mapping entry: object index, sub index, bit length, name and data
        /// type.
        /// </summary>
        private static string Entry(string index, int sub, int bits, string name, string type)
        {
            return string.Format("<Entry><Index>{0}</Index><SubIndex>{1}</SubIndex><BitLen>{2}</BitLen><Name>{3}</Name><DataType>{4}</DataType></Entry>", index, sub, bits, name, type);
        }

        // a safety terminal with the CS profile: FSoE PDOs, parameters, SRA parameters
        private static readonly string CsModule = @"
<Module>
  <Type ModuleIdent=""#x00001904"">Safe inputs</Type>
  <Name>Safe input module</Name>
  <RxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1600</Index><Name>FSoE Outputs</Name>" + Entry("#x7000", 1, 1, "Output 1", "BOOL") + @"</RxPdo>
  <TxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1A00</Index><Name>FSoE Inputs</Name>" + Entry("#x6000", 1, 1, "Input 1", "BOOL") + Entry("#x6000", 2, 1, "Input 2", "BOOL") + @"</TxPdo>
  <SafetyParaMapping><Index>#x1C00</Index><Name>Parameters</Name>"
      + Entry("#x8000", 1, 16, "Length of comm", "UINT") + Entry("#x8000", 2, 16, "Watchdog", "UINT") + Entry("#x8000", 3, 16, "Length of appl", "UINT")
      + Entry("#x8001", 1, 16, "Filter", "UINT") + Entry("#x8001", 2, 8, "Mode", "USINT") + Entry("#xE901", 9, 32, "SRA CRC", "UDINT") + @"</SafetyParaMapping>
  <SafetyParaMapping SRA_Parameter=""1""><Index>#x1C01</Index><Name>SRA</Name>" + Entry("#xE901", 1, 32, "Serial", "UDINT") + Entry("#xE901", 2, 16, "Option", "UINT") + @"</SafetyParaMapping>
  <Profile><ProfileNo>402</ProfileNo><AddInfo>2</AddInfo><ChannelCount>1</ChannelCount>
    <Dictionary>" + string.Format(DataTypes,
          Record("DT6000", "1:Input 1:BOOL:1", "2:Input 2:BOOL:1") + Record("DT7000", "1:Output 1:BOOL:1")
        + Record("DT8000", "1:Length of comm:UINT:16", "2:Watchdog:UINT:16", "3:Length of appl:UINT:16")
        + Record("DT8001", "1:Filter:UINT:16", "2:Mode:USINT:8") + Record("DTE901", "1:Serial:UDINT:32", "2:Option:UINT:16", "9:SRA CRC:UDINT:32")
        + Record("DT10E0", "1:Store code:UINT:16", "2:Project CRC:UINT:16")) + @"
      <Objects>"
        + Obj("#x6000", "Inputs", "DT6000", 2, "")
        + Obj("#x7000", "Outputs", "DT7000", 1, "")
        + Obj("#x8000", "FSoE comm", "DT8000", 48, Value("Length of comm", "0") + Value("Watchdog", "100", "10", "1000") + Value("Length of appl", "0"))
        + Obj("#x8001", "Appl", "DT8001", 24, Value("Filter", "5") + Value("Mode", "2"))
        + Obj("#xE901", "SRA", "DTE901", 80, Value("Serial", "#x12345678") + Value("Option", "#x1234") + Value("SRA CRC", "0"))
        + Obj("#x10E0", "Backup", "DT10E0", 32, "") + @"
      </Objects>
    </Dictionary>
  </Profile>
</Module>";

        // a modular device profile module with one MDP 191 channel
        private static readonly string MdpModule = @"
<Module>
  <Type ModuleIdent=""#x00005001"">Safe MDP inputs</Type>
  <Name>MDP module</Name>
  <RxPdo SafetyPdoType=""FSoESlave""><Index>#x1601</Index><Name>Out</Name>" + Entry("#x7002", 1, 1, "ErrAck", "BOOL") + @"</RxPdo>
  <TxPdo SafetyPdoType=""FSoESlave""><Index>#x1A01</Index><Name>In</Name>" + Entry("#x6001", 1, 1, "Channel 1", "BOOL") + Entry("#x6002", 1, 1, "Module fault", "BOOL") + @"</TxPdo>
  <SafetyParaMapping><Index>#x1C02</Index><Name>Parameters</Name>" + Entry("#x8000", 1, 16, "Length of comm", "UINT") + Entry("#x8000", 2, 16, "Watchdog", "UINT") + @"</SafetyParaMapping>
  <Profile><ProfileNo>5001</ProfileNo><AddInfo>191</AddInfo><ChannelCount>1</ChannelCount>
    <Dictionary>" + string.Format(DataTypes,
          Record("DT6001", "1:Channel 1:BOOL:1") + Record("DT6002", "1:Module fault:BOOL:1") + Record("DT7002", "1:ErrAck:BOOL:1")
        + Record("DT8000", "1:Length of comm:UINT:16", "2:Watchdog:UINT:16")) + @"
      <Objects>"
        + Obj("#x6001", "Inputs", "DT6001", 1, "") + Obj("#x6002", "Diag", "DT6002", 1, "") + Obj("#x7002", "Control", "DT7002", 1, "")
        + Obj("#x8000", "FSoE comm", "DT8000", 32, Value("Length of comm", "0") + Value("Watchdog", "50")) + @"
      </Objects>
    </Dictionary>
  </Profile>
</Module>";

        // a module without safety data: the parser leaves it out
        private const string PlainModule = @"<Module><Type ModuleIdent=""#x00001111"">Plain</Type><Name>Plain module</Name></Module>";

        /// <summary>
        /// One device with a slot naming all three module idents, and a second device with no slots
        /// at all; the modules section holds the CS module, the MDP module and the plain one.
        /// </summary>
        private string EsiFile()
        {
            return Write("test.xml", @"<?xml version=""1.0"" encoding=""utf-8""?>
<EtherCATInfo>
  <Vendor><Id>#x00000002</Id><Name>Test vendor</Name></Vendor>
  <Descriptions>
    <Devices>
      <Device>
        <Type ProductCode=""#x07703052"" RevisionNo=""#x00110000"">Safe terminal</Type>
        <Info><VendorSpecific /></Info>
        <Slots>
          <Slot MinInstances=""1"" MaxInstances=""1""><ModuleIdent Default=""1"">#x00001904</ModuleIdent><ModuleIdent>#x00005001</ModuleIdent><ModuleIdent>#x00001111</ModuleIdent></Slot>
        </Slots>
      </Device>
      <Device>
        <Type ProductCode=""#x03EC3052"" RevisionNo=""#x00100000"">Standard terminal</Type>
      </Device>
    </Devices>
    <Modules>" + CsModule + MdpModule + PlainModule + @"
    </Modules>
  </Descriptions>
</EtherCATInfo>");
        }

        [Fact]
        public void DevicesAndSafetyModulesComeOutAsTheFileSays()
        {
            string file = EsiFile();
            var parser = new Parser(mFolder);

            // The vendor id is written in "#x" hex form and read as the number 2; the plain module
            // is missing from the module list because it has no safety data.
            var info = parser.GetEtherCATInfo(file);
            Assert.Equal(2, info.VendorId);
            Assert.Equal("Test vendor", info.VendorName);
            Assert.Equal(new[] { 0x1904, 0x5001 }, info.Modules.Select(m => m.ModuleIdent));

            int vendorId;
            // This overload also reports the vendor id through its out parameter.
            var modules = parser.GetModules(file, out vendorId);
            Assert.Equal(2, vendorId);
            var cs = modules.Single(m => m.ModuleIdent == 0x1904);
            Assert.Equal("Safe input module", cs.Name);
            Assert.True(cs.IsFSoESlaveModule);
            Assert.IsType<CsProfile>(cs.Profile);
            // Both TX entries map sub items of the same input object, so the index repeats.
            Assert.Equal(new uint[] { 0x6000, 0x6000 }, cs.TxPdo.PdoEntries.Select(e => e.Index));
            Assert.Equal(0x7000u, cs.RxPdo.PdoEntries.Single().Index);

            var devices = parser.GetDevices(file, out vendorId);
            Assert.Equal(2, devices.Count);
            var safe = devices.Single(d => d.Type.ProductCode == 0x07703052);
            Assert.Equal(0x00110000u, safe.Type.RevisionNo);
            // The slot names three modules, but only the two safety modules are related to the
            // device.
            Assert.Equal(new uint[] { 0x1904, 0x5001 }, safe.RelatedSafetyModules);
            var standard = devices.Single(d => d.Type.ProductCode == 0x03EC3052);
            Assert.Empty(standard.RelatedSafetyModules);
            // A device without a Slots element has null Slots and an empty, not null, list of
            // related modules.
            Assert.Null(standard.Slots);
            Assert.False(standard.IsTwinSAFELogicDevice);
        }

        [Fact]
        public void ObjectsGetTheMeaningsTheirProfileDefines()
        {
            var modules = new Parser(mFolder).GetModules(EsiFile());

            var cs = modules.Single(m => m.ModuleIdent == 0x1904);
            Assert.Equal(EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc, cs.Objects[0xE901].Items.Single(i => i.SubIndex == 9).EsiProfileDefinedMeaningFlag);
            Assert.Equal(EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode, cs.Objects[0x10E0].Items.Single(i => i.SubIndex == 1).EsiProfileDefinedMeaningFlag);
            Assert.Equal(EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc, cs.Objects[0x10E0].Items.Single(i => i.SubIndex == 2).EsiProfileDefinedMeaningFlag);
            Assert.Equal(EsiProfileDefinedMeaningFlag.None, cs.Objects[0x6000].Items.Single(i => i.SubIndex == 1).EsiProfileDefinedMeaningFlag);
            // Items of the input object belong to channel 0, while the SRA object's items belong
            // to no channel and report -1.
            Assert.Equal(0, cs.Objects[0x6000].Items.First().Channel);
            Assert.Equal(-1, cs.Objects[0xE901].Items.First().Channel);

            var mdp = modules.Single(m => m.ModuleIdent == 0x5001);
            Assert.IsType<MdpProfile>(mdp.Profile);
            // The profile answers for an index and sub index directly, without going through the
            // module's objects.
            Assert.Equal(EsiProfileDefinedMeaningFlag.MDP191_Input_Channel01, mdp.Profile.GetEsiProfileDefinedMeaningFlag(0x6001, 1));
            Assert.Equal(EsiProfileDefinedMeaningFlag.MDP191_Input_ModuleFault, mdp.Objects[0x6002].Items.Single().EsiProfileDefinedMeaningFlag);
            Assert.Equal(EsiProfileDefinedMeaningFlag.MDP191_Output_ErrAck, mdp.Objects[0x7002].Items.Single().EsiProfileDefinedMeaningFlag);
            // The same diagnostic and control entries that carry these meanings are also
            // recognised by the profile's channel checks.
            Assert.True(mdp.Profile.IsChannelsModuleFault(0x6002, 1));
            Assert.True(mdp.Profile.IsChannelsErrorAck(0x7002, 1));
            // an index of a channel the module does not have means nothing
            Assert.Equal(EsiProfileDefinedMeaningFlag.None, mdp.Profile.GetEsiProfileDefinedMeaningFlag(0x6011, 1));
        }

        [Fact]
        public void WatchdogAndSraCrcOfTheSafetyParameters()
        {
            var cs = new Parser(mFolder).GetModules(EsiFile()).Single(m => m.ModuleIdent == 0x1904);
            var parameters = cs.SafetyParameters;

            int watchdog;
            Assert.True(parameters.HasWatchdogTime);
            // The watchdog time is the Watchdog sub item's default value, and the minimum is its
            // MinValue.
            Assert.True(parameters.GetWatchdogTime(out watchdog));
            Assert.Equal(100, watchdog);
            Assert.True(parameters.GetMinWatchdogTime(out watchdog));
            Assert.Equal(10, watchdog);
            // Setting through the module writes the value that the next read returns, replacing
            // the default of 100.
            Assert.True(cs.SetWatchdogTime(250));
            Assert.True(cs.GetWatchdogTime(out watchdog));
            Assert.Equal(250, watchdog);

            // lengths: comm = watchdog, length of appl and the rest up to it; appl = 16 + 8 + 32 bits
            int length;
            Assert.True(parameters.GetLengthOfApplParameter(out length));
            // The 56 bits of the existing comment make the asserted 7, a byte count.
            Assert.Equal(7, length);

            // the SRA CRC is the CRC-32 of the SRA parameters packed in PDO order
            Assert.Equal(new[] { "Serial", "Option" }, parameters.SraParameter.Select(i => i.Name));
            uint crc;
            Assert.True(parameters.GetSraCrc(out crc));
            // Serial 0x12345678 and Option 0x1234 are packed little-endian as 32 and 16 bits,
            // giving the six bytes 78 56 34 12 34 12.
            Assert.Equal(new Crc32().ComputeChecksum(new byte[] { 0x78, 0x56, 0x34, 0x12, 0x34, 0x12 }), crc);
            // The computed CRC is also written into sub item 9 of the SRA object, laid out as
            // BitConverter gives its four bytes.
            Assert.Equal(BitConverter.GetBytes(crc), cs.Objects[0xE901].Items.Single(i => i.SubIndex == 9).Data);

            // changing an SRA parameter changes the CRC
            parameters.SraParameter[1].SetData(0x4321);
            // With Option set to 0x4321 its bytes become 21 43, so the CRC is taken again over 78
            // 56 34 12 21 43.
            Assert.True(parameters.GetSraCrc(out crc));
            Assert.Equal(new Crc32().ComputeChecksum(new byte[] { 0x78, 0x56, 0x34, 0x12, 0x21, 0x43 }), crc);
        }

        [Fact]
        public void MalformedFileGivesNoInfoAndNoModules()
        {
            // Removing the closing Profile tag and leaving Modules, Descriptions and EtherCATInfo
            // open makes the XML unparsable.
            string file = Write("broken.xml", "<EtherCATInfo><Vendor><Id>#x2</Id></Vendor><Descriptions><Modules>" + CsModule.Replace("</Profile>", ""));
            var parser = new Parser(mFolder);
            Assert.Null(parser.GetEtherCATInfo(file));
            // A file that cannot be parsed yields an empty module list rather than null.
            Assert.Empty(parser.GetModules(file));
            // A missing file also yields null instead of an exception.
            Assert.Null(parser.GetEtherCATInfo(Path.Combine(mFolder, "missing.xml")));
        }
    }
}
