/*
 * Supplies a PROFIsafe message type name and struct declaration for the Plc and CMappingsTask
 * conversion targets, and leaves every other target to the base class. Both results are computed
 * from the alias device's IOs in one direction: Plc uses inputs and CMappingsTask uses outputs.
 * The declaration is written by an XmlWriter into a StringBuilder through the base helpers
 * StartXmlDataType, AddXmlSubItem and EndXmlDataType. It reuses GetConnXmlName as the struct name,
 * so the name and the declaration for a target always agree.
 */
using System;
using System.CodeDom;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class ProfiSafeDataType : SafetyAliasDeviceDataType
    {
        public ProfiSafeDataType(ProfiSafeAliasDevice profiSafeAliasDevice)
            : base(profiSafeAliasDevice)
        {

        }

        /// <summary>
        /// Safe data bytes are numbered by their byte offset from the start of the struct, and
        /// header bytes by their position within the header block.
        /// </summary>
        private const string NAME_FORMAT_SAFEDATABYTE = "Safe Data Byte {0}";
        private const string NAME_FORMAT_HEADERBYTE = "PROFIsafe Header Byte {0}";

        /// <summary>
        /// Returns true for exactly the two targets that GetXmlName handles itself, so the two
        /// methods stay in step.
        /// </summary>
        public override bool CanGetXmlName(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget target)
        {
            switch (target)
            {
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc:
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.CMappingsTask:
                    return true;
                default:
                    return base.CanGetXmlName(target);
            }
        }

        public override string GetXmlName(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget target, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc:
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.CMappingsTask:
                    // The PLC target describes data coming from the slave and the mappings task
                    // describes data sent to it, so each target uses one direction.
                    IoDirection direction = target == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc ? IoDirection.In : IoDirection.Out;
                    return GetConnXmlName(direction);
                default:
                    return base.GetXmlName(target, tcTypeDictionary);
            }
        }

        /// <summary>
        /// Mirrors CanGetXmlName. Both must list the same targets as GetXmlDecl, or a caller could
        /// be told a declaration exists that the base class then has to produce.
        /// </summary>
        public override bool CanGetXmlDecl(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget target)
        {
            switch (target)
            {
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc:
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.CMappingsTask:
                    return true;
                default:
                    return base.CanGetXmlDecl(target);
            }
        }

        public override string GetXmlDecl(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget target, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc:
                case Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.CMappingsTask:
                    IoDirection direction = target == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Plc ? IoDirection.In : IoDirection.Out;
                    return GetConnXmlDecl(direction, tcTypeDictionary);
                default:
                    return base.GetXmlDecl(target, tcTypeDictionary);
            }
        }

        private string GetConnXmlName(IoDirection direction)
        {
            // The type name depends only on the byte count of one direction, so devices with the
            // same payload size share a name.
            int bits = this.AliasDevice.IOs.Where(io => io.Direction == direction).Sum(io => io.BitSize);
            // Round the bit total up to whole bytes: 33 bits give (33 + 7) >> 3 = 5 bytes, 32 bits
            // give 4.
            int bytes = (bits + 7) >> 3;
            // With 5 bytes this gives PROFISAFEMESSAGE_5. Devices with equal byte counts in one
            // direction get the same name even if their IO lists differ.
            return string.Format("PROFISAFEMESSAGE_{0}", bytes);
        }

        /// <summary>
        /// Builds a struct whose last 32 bits are header bytes and everything before them is safe
        /// data, one byte per entry.
        /// </summary>
        private string GetConnXmlDecl(IoDirection direction, TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.TcTypeDictionary tcTypeDictionary)
        {
            // Counts bits the same way as GetConnXmlName but does not round them, so
            // StartXmlDataType receives the raw bit total.
            int bits = this.AliasDevice.IOs.Where(io => io.Direction == direction).Sum(io => io.BitSize);

            StringBuilder stringBuilder = new StringBuilder();

            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, this.XmlWriterSettings))
            {
                this.StartXmlDataType(xmlWriter, this.GetConnXmlName(direction), bits);

                // bitNo is shared by both loops, so the header loop starts exactly where the safe
                // data loop stopped.
                int bitNo = 0;
                int bitSize;

                // safe data bytes
                while (bitNo < bits - 32)
                {
                    // Safe data ends at bits - 32. With 48 bits, bitNo 0 and 8 give Safe Data Byte
                    // 0 and 1, and the loop stops at 16. With 32 bits or fewer this loop writes
                    // nothing.
                    bitSize = 8;
                    int byteNo = bitNo >> 3;
                    string name = string.Format(NAME_FORMAT_SAFEDATABYTE, byteNo);

                    this.AddXmlSubItem(xmlWriter, name, "BYTE", tcTypeDictionary, bitSize, bitNo);

                    bitNo += bitSize;
                }

                // header bytes
                while (bitNo < bits)
                {
                    bitSize = 8;
                    // Numbers header bytes from the start of the header block: with 48 bits, bitNo
                    // 16 gives (16 - 16 + 7) >> 3 = 0, and bitNo 40 gives 3.
                    int byteNo = (bitNo - (bits - 32) + 7) >> 3;
                    string name = string.Format(NAME_FORMAT_HEADERBYTE, byteNo);

                    // The offset passed here is bitNo from the start of the struct, not the
                    // position inside the header block that the name uses.
                    this.AddXmlSubItem(xmlWriter, name, "USINT", tcTypeDictionary, bitSize, bitNo);

                    bitNo += bitSize;
                }

                // The StringBuilder is read only after the using block, once the writer has been
                // disposed and its output flushed.
                this.EndXmlDataType(xmlWriter);
            }

            return stringBuilder.ToString();
        }
    }
}
