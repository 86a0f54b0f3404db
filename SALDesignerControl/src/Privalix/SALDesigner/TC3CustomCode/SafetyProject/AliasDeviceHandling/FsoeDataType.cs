/*
 * Describes the process-data layout of an FSoE connection as a TwinCAT XML data type. For the
 * ConnectionInX and ConnectionOutX targets, the type name and declaration are built from the total
 * bit size of the alias device's IOs in that direction. All other targets go to the base class.
 * The declaration lays out a command byte, data and CRC pairs, and a closing connection ID at
 * consecutive bit offsets. A connection whose name comes out as FSOE_6 gets no declaration of its
 * own.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Linq;
using System.Text;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class FsoeDataType : SafetyAliasDeviceDataType
    {
        private const string NAME_CMD = "FSoE CMD";
        private const string NAME_DATABLOCK = "FSoE Data";
        private const string NAME_FORMAT_DATABLOCK = "FSoE Data {0}";
        private const string NAME_CRC = "FSoE CRC";
        private const string NAME_FORMAT_CRC = "FSoE CRC_{0}";
        private const string NAME_CONNID = "FSoE ConnID";

        public FsoeDataType(FsoeAliasDevice fsoeAliasDevice)
            : base(fsoeAliasDevice)
        {
        }


        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.ConnectionInX:
                case DataTypeConversionTarget.ConnectionOutX:
                    return true;
                default:
                    return base.CanGetXmlName(target);
            }
        }

        public override string GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.ConnectionInX:
                case DataTypeConversionTarget.ConnectionOutX:
                    {
                        var direction = (target == DataTypeConversionTarget.ConnectionInX) ? IoDirection.In : IoDirection.Out;
                        return GetConnXmlName(direction);
                    }
                default:
                    return base.GetXmlName(target, tcTypeDictionary);
            }
        }

        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.ConnectionInX:
                case DataTypeConversionTarget.ConnectionOutX:
                    var connDirection = (target == DataTypeConversionTarget.ConnectionInX) ? IoDirection.In : IoDirection.Out;
                    if (this.CanGetXmlName(target))
                    {
                        var connXmlName = GetConnXmlName(connDirection);
                        // When the IOs round up to 6 bytes and the name is FSOE_6, this reports
                        // false and no declaration is produced; any other size reports true.
                        if (string.Compare(connXmlName, "FSOE_6") == 0)
                            return false;
                    }
                    return true;
                default:
                    return base.CanGetXmlDecl(target);
            }
        }

        public override string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.ConnectionInX:
                case DataTypeConversionTarget.ConnectionOutX:
                    var connDirection = (target == DataTypeConversionTarget.ConnectionInX) ? IoDirection.In : IoDirection.Out;
                    return GetConnXmlDecl(connDirection, tcTypeDictionary);
                default:
                    return base.GetXmlDecl(target, tcTypeDictionary);
            }
        }

        #region Xml Helper


        private string GetConnXmlName(IoDirection direction)
        {
            var fsoeNumOfBits = this.AliasDevice.IOs.Where(io => io.Direction == direction).Sum(io => io.BitSize);
            // Rounds the bit sum up to whole bytes: 45 bits give (45 + 7) >> 3 = 6, so the name is
            // FSOE_6. No IOs in the direction give FSOE_0.
            var fsoeNumOfBytes = (fsoeNumOfBits + 7) >> 3;
            return string.Format("FSOE_{0}", fsoeNumOfBytes);
        }

        private string GetConnXmlDecl(IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            var fsoeNumOfBits = this.AliasDevice.IOs.Where(io => io.Direction == direction).Sum(io => io.BitSize);
            var sb = new StringBuilder();
            using (var xmlS = XmlWriter.Create(sb, this.XmlWriterSettings))
            {
                // The data type's size is the unrounded bit sum, while its name uses the rounded
                // byte count.
                this.StartXmlDataType(xmlS, GetConnXmlName(direction), fsoeNumOfBits);
                {
                    int bitOffs = 0;
                    int bitSize = 8;
                    // Every frame starts with an 8-bit command at offset 0.
                    this.AddXmlSubItem(xmlS, NAME_CMD, "USINT", tcTypeDictionary, bitSize, bitOffs);
                    bitOffs += bitSize;

                    // A 48-bit frame carries one 8-bit data block at offset 8 and one 16-bit CRC
                    // at offset 16. That leaves bitOffs at 32, so the loop below does not run.
                    if (fsoeNumOfBits == 48)
                    {
                        bitSize = 8;
                        this.AddXmlSubItem(xmlS, NAME_DATABLOCK, "BITARR8", tcTypeDictionary, bitSize, bitOffs);
                        bitOffs += bitSize;
                        bitSize = 16;
                        this.AddXmlSubItem(xmlS, NAME_CRC, "UINT", tcTypeDictionary, bitSize, bitOffs);
                        bitOffs += bitSize;
                    }

                    // Adds 16-bit data and 16-bit CRC pairs while more than the 16-bit connection
                    // ID remains. For 88 bits: Data 0 at 8, CRC_0 at 24, Data 1 at 40, CRC_1 at
                    // 56; then 72 is not below 72 and the loop stops.
                    while (bitOffs < fsoeNumOfBits - 16)
                    {
                        // Each pair spans 32 bits after the 8-bit command, so (bitOffs - 8) / 32
                        // numbers the pairs 0, 1, 2 in order.
                        int index = (bitOffs - 8) / 32;
                        bitSize = 16;
                        var subName = string.Format(NAME_FORMAT_DATABLOCK, index);
                        this.AddXmlSubItem(xmlS, subName, "BITARR16", tcTypeDictionary, bitSize, bitOffs);
                        bitOffs += bitSize;
                        bitSize = 16;
                        subName = string.Format(NAME_FORMAT_CRC, index);
                        this.AddXmlSubItem(xmlS, subName, "UINT", tcTypeDictionary, bitSize, bitOffs);
                        bitOffs += bitSize;
                    }


                    // The connection ID closes the frame; in the 88-bit example it sits at offset
                    // 72 and ends at bit 88.
                    bitSize = 16;
                    this.AddXmlSubItem(xmlS, NAME_CONNID, "UINT", tcTypeDictionary, bitSize, bitOffs);
                    bitOffs += bitSize;
                }
                this.EndXmlDataType(xmlS);
            }
            return sb.ToString();
        }

        #endregion

    }
}
