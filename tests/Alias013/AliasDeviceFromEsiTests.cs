/*
 * Checks the alias device classes against inputs built here: a one-module ESI file written into a
 * per-test temporary folder and read through the ESI prototype loader, a PROFIsafe prototype that
 * needs no file, and a custom FSoE frame. The ESI test traces the module's PDO entries into IOs
 * and a channel, and its parameter objects into user parameters and a watchdog. It then edits the
 * device, saves it with ToXml and loads that XML over a fresh prototype of the same file. The
 * PROFIsafe test makes the same round trip for F-parameters and message sizes. The small string
 * helpers build the ESI fragments that EsiFile joins into one file, which the project tests reuse.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Xunit;
using PT = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ProfiSafeFParameter.ParameterType;

namespace Tests.Alias013
{
    // Alias devices made from an ESI file written here (through the loader the editor uses,
    // with the ESI folder as setting) and a PROFIsafe device: IOs, channels, safety parameters,
    // F-parameters, saved to .sds XML and read back.
    // (one collection with PublishTests: both set the ESI folder setting of the process)
    [Collection("ESI folder")]
    public class AliasDeviceFromEsiTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own instance and so a new folder under the temp path; the random GUID
        /// keeps repeated runs and other classes from sharing ESI files.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "alias-" + Guid.NewGuid().ToString("N"));

        public AliasDeviceFromEsiTests() { Directory.CreateDirectory(mFolder); }

        /// <summary>
        /// Deletes recursively, taking the ESI file and anything written beside it.
        /// </summary>
        public void Dispose() { Directory.Delete(mFolder, true); }

        /// <summary>
        /// One ESI PDO entry; the index is passed as its ESI text (such as "#x6000"), the rest as
        /// numbers and names.
        /// </summary>
        private static string Entry(string index, int sub, int bits, string name, string type)
        {
            return string.Format("<Entry><Index>{0}</Index><SubIndex>{1}</SubIndex><BitLen>{2}</BitLen><Name>{3}</Name><DataType>{4}</DataType></Entry>", index, sub, bits, name, type);
        }

        /// <summary>
        /// Builds a record data type from "subindex:name:type:bits" specs, giving each sub item the
        /// running bit offset and the record the total; for DT8000 the three 16-bit items get
        /// offsets 0, 16 and 32 and the record a BitSize of 48, the same 48 its object is given
        /// below.
        /// </summary>
        private static string Record(string name, params string[] subItems)
        {
            int offs = 0;
            var sb = new StringBuilder();
            foreach (var p in subItems.Select(s => s.Split(':')))
            {
                sb.AppendFormat("<SubItem><SubIdx>{0}</SubIdx><Name>{1}</Name><Type>{2}</Type><BitSize>{3}</BitSize><BitOffs>{4}</BitOffs></SubItem>", p[0], p[1], p[2], p[3], offs);
                // Each spec needs four colon-separated parts: fewer fail at p[3], and a non-number
                // fails here.
                offs += int.Parse(p[3]);
            }
            return string.Format("<DataType><Name>{0}</Name><BitSize>{1}</BitSize>{2}</DataType>", name, offs, sb);
        }

        /// <summary>
        /// One dictionary object; values holds the Value sub items whose defaults are read, and it
        /// is empty for the input and output objects.
        /// </summary>
        private static string Obj(string index, string name, string type, int bits, string values)
        {
            return string.Format("<Object><Index>{0}</Index><Name>{1}</Name><Type>{2}</Type><BitSize>{3}</BitSize><Info>{4}</Info></Object>", index, name, type, bits, values);
        }

        private static string Value(string name, string dflt)
        {
            return string.Format("<SubItem><Name>{0}</Name><Info><DefaultValue>{1}</DefaultValue></Info></SubItem>", name, dflt);
        }

        // one FSoE slave module: Cmd, two safe inputs, CRC and ConnID in its TxPdo; parameters
        // (PublishTests makes its project's terminal from it)
        internal static string EsiFile(string folder)
        {
            // The TxPdo holds 8 + 1 + 1 + 6 + 16 + 16 = 48 bits. The nameless 6-bit entry with
            // index 0 pads the two inputs to a full byte and, as the asserts show, becomes no IO.
            // Only the #x8001 object's Filter (default 5) and Mode (default 2) end up as user
            // parameters, and the #x8000 object's Watchdog default of 100 becomes the device's
            // watchdog.
            string module = @"<Module><Type ModuleIdent=""#x00001904"">Safe inputs</Type><Name>Safe input module</Name>
  <RxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1600</Index><Name>FSoE Outputs</Name>" + Entry("#x7000", 1, 1, "Output 1", "BOOL") + @"</RxPdo>
  <TxPdo Fixed=""1"" SafetyPdoType=""FSoESlave""><Index>#x1A00</Index><Name>FSoE Inputs</Name>" + Entry("#x6700", 1, 8, "FSoE Cmd", "USINT")
      + Entry("#x6000", 1, 1, "Input 1", "BOOL") + Entry("#x6000", 2, 1, "Input 2", "BOOL") + Entry("0", 0, 6, "", "")
      + Entry("#x6700", 3, 16, "FSoE Crc_0", "UINT") + Entry("#x6700", 2, 16, "FSoE ConnId", "UINT") + @"</TxPdo>
  <SafetyParaMapping><Index>#x1C00</Index><Name>Parameters</Name>" + Entry("#x8000", 1, 16, "Length of comm", "UINT") + Entry("#x8000", 2, 16, "Watchdog", "UINT")
      + Entry("#x8000", 3, 16, "Length of appl", "UINT") + Entry("#x8001", 1, 16, "Filter", "UINT") + Entry("#x8001", 2, 8, "Mode", "USINT") + @"</SafetyParaMapping>
  <Profile><ProfileNo>402</ProfileNo><AddInfo>2</AddInfo><ChannelCount>1</ChannelCount><Dictionary><DataTypes>
    <DataType><Name>BOOL</Name><BitSize>1</BitSize></DataType><DataType><Name>USINT</Name><BitSize>8</BitSize></DataType><DataType><Name>UINT</Name><BitSize>16</BitSize></DataType>"
      + Record("DT6000", "1:Input 1:BOOL:1", "2:Input 2:BOOL:1") + Record("DT7000", "1:Output 1:BOOL:1")
      + Record("DT8000", "1:Length of comm:UINT:16", "2:Watchdog:UINT:16", "3:Length of appl:UINT:16") + Record("DT8001", "1:Filter:UINT:16", "2:Mode:USINT:8") + @"
    </DataTypes><Objects>" + Obj("#x6000", "Inputs", "DT6000", 2, "") + Obj("#x7000", "Outputs", "DT7000", 1, "")
      + Obj("#x8000", "FSoE comm", "DT8000", 48, Value("Length of comm", "0") + Value("Watchdog", "100") + Value("Length of appl", "0"))
      + Obj("#x8001", "Appl", "DT8001", 24, Value("Filter", "5") + Value("Mode", "2")) + @"</Objects></Dictionary></Profile></Module>";
            string file = Path.Combine(folder, "terminal.xml");
            // Wraps the module in a device whose one slot names the same module ident #x00001904,
            // under vendor Id #x00000002, the same vendor the project tests' boxes carry.
            File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?><EtherCATInfo><Vendor><Id>#x00000002</Id><Name>Test vendor</Name></Vendor>
<Descriptions><Devices><Device><Type ProductCode=""#x07703052"" RevisionNo=""#x00110000"">Safe terminal</Type><Info><VendorSpecific /></Info>
<Slots><Slot MinInstances=""1"" MaxInstances=""1""><ModuleIdent Default=""1"">#x00001904</ModuleIdent></Slot></Slots></Device></Devices>
<Modules>" + module + "</Modules></Descriptions></EtherCATInfo>", Encoding.UTF8);
            return file;
        }

        private static XmlDocument Saved(AliasDevice device)
        {
            var xdoc = new XmlDocument();
            xdoc.LoadXml(device.ToXml());
            return xdoc;
        }

        [Fact]
        public void EsiDeviceHasTheModulesIOsAndParametersAndKeepsThemInItsFile()
        {
            string file = EsiFile(mFolder);
            // Set before the loader is built; the next assert shows that the loader's search
            // folders come from it.
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", mFolder);
            var loader = new EsiFsoeAliasDevicePrototypeLoader();
            Assert.Equal(new[] { mFolder }, loader.PrototypeFileSearchFolders);
            // The loader reports exactly one type for the file, equal to this one.
            var type = new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x1904, 2);
            Assert.Equal(new[] { type }, loader.GetIncludedTypes(file));

            var device = (EsiFsoeAliasDevice)loader.LoadPrototype(file, 0x1904);
            Assert.Equal(type, device.Type);
            // Inputs in PDO order. The value -1 marks the protocol entries (Cmd, CRC, ConnId),
            // which have no place in the safe data, while Input 1 and Input 2 sit at data bits 0
            // and 1.
            var inputs = device.IOs.Where(io => io.Direction == IoDirection.In).ToList();
            Assert.Equal(new[] { "FSoE Cmd", "Input 1", "Input 2", "FSoE Crc_0", "FSoE ConnId" }, inputs.Select(io => io.Name));
            Assert.Equal(new[] { -1, 0, 1, -1, -1 }, inputs.Select(io => io.BitOffsData));
            Assert.Equal(IoSafetyType.SafetySil3, inputs[1].SafetyType);
            Assert.Equal(IoSafetyType.ProtocolData, inputs[0].SafetyType);
            // One channel, holding just the two safe inputs and none of the protocol IOs.
            Assert.Equal(new[] { inputs[1], inputs[2] }, device.Channels.Single().IOs);
            Assert.Equal(new[] { "Filter", "Mode" }, device.SafetyUserParameters.Select(p => p.Name));
            // Filter's 16-bit default 5 becomes 5, 0 with the low byte first, followed by Mode's
            // single byte 2.
            Assert.Equal(new byte[] { 5, 0, 2 }, device.GetSafeUserParameterBytes());
            Assert.Equal(100, device.Watchdog);

            // Three edits, to a device value, to a parameter's raw bytes and to an IO name, each
            // checked after the reload.
            device.Watchdog = 250;
            device.SafetyUserParameters.First(p => p.Name == "Filter").Data = new byte[] { 9, 0 };
            inputs[1].Name = "Door";
            XmlDocument xdoc = Saved(device);

            // A fresh prototype of the same file starts from the ESI defaults, so this 100 shows
            // that the later 250 comes from the saved XML.
            var loaded = (EsiFsoeAliasDevice)new EsiFsoeAliasDevicePrototypeLoader().LoadPrototype(file, 0x1904);
            Assert.Equal(100, loaded.Watchdog);
            // Load applies the saved XML over the prototype, and FileCrcMismatch stays false with
            // the ESI file untouched since the save.
            loaded.Load(AliasDevice.VersionWriting, xdoc);
            Assert.False(loaded.FileCrcMismatch);
            Assert.Equal(250, loaded.Watchdog);
            Assert.Equal(new byte[] { 9, 0, 2 }, loaded.GetSafeUserParameterBytes());
            // The renamed IO is found by its data bit 0, since its name is the thing under test.
            Assert.Equal("Door", loaded.IOs.First(io => io.Direction == IoDirection.In && io.BitOffsData == 0).Name);
            // A clone must give the same non-SRA parameter bytes as the device it was cloned from.
            Assert.Equal(loaded.GetNonSraParameterBytes(), ((EsiFsoeAliasDevice)loaded.Clone()).GetNonSraParameterBytes());
        }

        [Fact]
        public void ProfiSafeDeviceCarriesItsFParametersAndMessageSizes()
        {
            // The PROFIsafe prototype is built with no file and ident 0.
            var device = (ProfiSafeAliasDevice)new ProfiSafeAliasDevicePrototypeLoader().LoadPrototype(null, 0);
            // With a 6-byte input message, 16 input IOs are safe data and 4 are protocol data.
            device.InputMessageSize = 6;
            Assert.Equal(new[] { 16, 4 }, new[] { device.IOs.Count(io => io.Direction == IoDirection.In && io.SafetyType == IoSafetyType.SafetySil3),
                device.IOs.Count(io => io.Direction == IoDirection.In && io.SafetyType == IoSafetyType.ProtocolData) });
            // The setter refuses an output size of 17 with ArgumentException.
            Assert.Throws<ArgumentException>(() => device.OutputMessageSize = 17);

            // F_Dest_Add becomes the hardware address, and the Watchdog property writes through to
            // F_WD_Time.
            device.FParameters[PT.F_Dest_Add].CurrentValue = 0x42;
            device.Watchdog = 300;
            uint address;
            Assert.True(device.GetHardwareAddress(out address));
            Assert.Equal(0x42u, address);
            Assert.Equal(300u, device.FParameters[PT.F_WD_Time].CurrentValue);
            // Captured before the save, so the loaded and cloned devices can be compared with it
            // byte for byte.
            byte[] fParameters = device.GetFParameterBytes();
            Assert.True(device.FParameters.Verify());

            var loaded = (ProfiSafeAliasDevice)new ProfiSafeAliasDevicePrototypeLoader().LoadPrototype(null, 0);
            loaded.Load(AliasDevice.VersionWriting, Saved(device));
            Assert.Equal(6, loaded.InputMessageSize);
            Assert.Equal(fParameters, loaded.GetFParameterBytes());
            Assert.Equal(fParameters, ((ProfiSafeAliasDevice)loaded.Clone()).GetFParameterBytes());
        }

        // A custom FSoE frame: Cmd, then each two data bytes followed by one CRC, then ConnID
        // (7 bytes: 2 data bytes and 1 CRC; 11 bytes: 4 data bytes and 2 CRCs).
        [Fact]
        public void CustomFsoeFrameHasOneCrcPerTwoDataBytes()
        {
            // One device is reused across both sizes, and each size leaves only its own CRCs, so
            // the frame follows the current size.
            var device = new CustomFsoeAliasDevice(0);
            // CRC offsets in message bits: for 7 bytes, Cmd takes bits 0-7 and two data bytes
            // 8-23, so the CRC starts at 24; for 11 bytes, two more data bytes follow at 40-55 and
            // the second CRC starts at 56, with the two-byte ConnId last.
            foreach (var size in new[] { Tuple.Create(7, new[] { 24 }), Tuple.Create(11, new[] { 24, 56 }) })
            {
                device.InputMessageSize = size.Item1;
                Assert.Equal(size.Item1, device.InputMessageSize);
                Assert.Equal(size.Item2, device.IOs.Where(io => io.Direction == IoDirection.In && io.Name.StartsWith("FSoE CRC")).Select(io => io.BitOffsMessage));
            }
        }

        // A connection's counterpart swaps master and slave; a type without the swapped member
        // (the SC CRC masters have no slave) has none.
        [Fact]
        public void CounterpartSwapsMasterAndSlaveOnlyWhereBothExist()
        {
            Assert.Equal(ConnectionTypeAndModeEnum.FSoE_slave, ConnectionTypeAndModeEnum.FSoE_master.GetCounterPartTypeAndMode());
            Assert.Equal(ConnectionTypeAndModeEnum.PROFIsafe_master, ConnectionTypeAndModeEnum.PROFIsafe_slave.GetCounterPartTypeAndMode());
            // A master type with no slave throws instead of returning a value.
            Assert.Throws<NotImplementedException>(() => ConnectionTypeAndModeEnum.TwinSafeScCrc1_master.GetCounterPartTypeAndMode());
        }
    }
}
