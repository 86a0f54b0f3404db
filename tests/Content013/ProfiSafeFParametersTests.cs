/*
 * Fills a ProfiSafe F-parameter set, recomputes its F_Par_CRC with UpdateParCrc and checks it
 * against a CRC-16-CCITT computed here over a slice of the 14-byte block GetBytes returns. The
 * block is written as XML and loaded into a fresh set, and the two blocks must match. The other
 * tests check that a set F_iPar_CRC widens the CRC range and sets bit 0 of F_Block_ID, that
 * rejected values leave the old value in place, and that values are read from a tree item's XML.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Xunit;
using PT = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ProfiSafeFParameter.ParameterType;

namespace Tests.Content013
{
    // The F-parameters of a ProfiSafe alias device, their CRC, the block written and read back,
    // and the values taken from the tree item.
    public class ProfiSafeFParametersTests
    {
        // the CRC of 003 over the given part of the block
        private static ushort Crc(byte[] data, int start, int count)
        {
            // Copies the slice so that the checksum covers only count bytes from start; start 4
            // with count 8 covers bytes 4 to 11.
            var part = new byte[count];
            System.Array.Copy(data, start, part, 0, count);
            return new Crc16Ccitt().ComputeChecksum(part);
        }

        private static ProfiSafeFParameters Sample()
        {
            var p = ProfiSafeFParameters.Create();
            p[PT.F_Source_Add].CurrentValue = 0x1234;
            p[PT.F_Dest_Add].CurrentValue = 0x0042;
            p[PT.F_WD_Time].CurrentValue = 250;
            p[PT.F_SIL].CurrentValue = 2;
            // Must follow the assignments, or F_Par_CRC would still hold the CRC of the defaults
            // from Create.
            p.UpdateParCrc();
            return p;
        }

        [Fact]
        public void ParCrcCoversTheBlockAndTheWrittenBlockReadsBack()
        {
            var p = Sample();
            byte[] bytes = p.GetBytes();
            Assert.Equal(14, bytes.Length);
            // without F_iPar_CRC the CRC covers bytes 4..11
            Assert.Equal(Crc(bytes, 4, 8), (ushort)p[PT.F_Par_CRC].CurrentValue);
            // Bytes 6 to 11 hold the source address, destination address and watchdog as 16-bit
            // values, high byte first, so 250 becomes 0x00, 250.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x00, 0x42, 0x00, 250 }, new[] { bytes[6], bytes[7], bytes[8], bytes[9], bytes[10], bytes[11] });
            Assert.True(p.Verify());

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Assert.True(p.Write(w));
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            var q = ProfiSafeFParameters.Create();
            q.Load(doc.DocumentElement);
            // The round trip must give the same block byte for byte, the stored CRC included.
            Assert.Equal(bytes, q.GetBytes());

            // a changed parameter changes the CRC
            ushort before = (ushort)p[PT.F_Par_CRC].CurrentValue;
            p[PT.F_WD_Time].CurrentValue = 300;
            p.UpdateParCrc();
            Assert.NotEqual(before, (ushort)p[PT.F_Par_CRC].CurrentValue);
        }

        [Fact]
        public void IParCrcTakesTheFirstFourBytesIntoTheCrc()
        {
            var p = Sample();
            p[PT.F_iPar_CRC].CurrentValue = 0xDEADBEEF;
            p.UpdateParCrc();
            byte[] bytes = p.GetBytes();
            Assert.Equal(1u, p[PT.F_Block_ID].CurrentValue & 1);
            // Once F_iPar_CRC is set, the CRC range starts at byte 0 and covers 12 bytes instead
            // of 8.
            Assert.Equal(Crc(bytes, 0, 12), (ushort)p[PT.F_Par_CRC].CurrentValue);
        }

        [Fact]
        public void OutOfRangeValuesAreRejected()
        {
            var p = ProfiSafeFParameters.Create();
            p[PT.F_Source_Add].CurrentValue = 0xFFFF;   // allowed 1..65534
            // 1 is the value the set holds after Create, so the rejected 0xFFFF left it unchanged.
            Assert.Equal(1u, p[PT.F_Source_Add].CurrentValue);
            p[PT.F_Par_Version].CurrentValue = 0;       // fixed
            Assert.Equal(1u, p[PT.F_Par_Version].CurrentValue);
        }

        [Fact]
        public void ValuesOnTheTreeItemAreRead()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<TreeItem><ProfiSafe><F_WD_Time>0x00C8</F_WD_Time><F_Dest_Add>17</F_Dest_Add></ProfiSafe></TreeItem>");
            var p = ProfiSafeFParameters.Create();
            Assert.False(p.UpdateByTreeItem(doc, doc.CreateNavigator()));   // not every parameter is on the item
            // The 0x prefix is read as hex, so 0x00C8 gives 200; F_SIL is absent from the item and
            // stays null.
            Assert.Equal(200u, p[PT.F_WD_Time].CurrentValueOnTreeItem);
            Assert.Equal(17u, p[PT.F_Dest_Add].CurrentValueOnTreeItem);
            Assert.Null(p[PT.F_SIL].CurrentValueOnTreeItem);
        }
    }
}
