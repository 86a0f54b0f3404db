/*
 * Builds a TwinCAT-style XML data type for one direction of a safety alias device's IOs, and
 * derives the type's name from a CRC32 of that XML. GetSafeCodedIoXmlName first renders the
 * declaration with an empty name through GetSafeCodedIoXmlDecl. It then hashes the result and
 * formats the name from the bit size and the checksum. Both methods filter IOs identically and
 * reserve 128 bits per matching IO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Xml;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class SafetyAliasDeviceDataTypeExtRelease : SafetyAliasDeviceDataTypeExtDebug
    {
        /// <summary>
        /// Placeholder 0 takes the decimal bit count; placeholder 1 takes the CRC32 as eight
        /// uppercase hex digits.
        /// </summary>
        private const string NAME_FORMAT_SAFECODEDMESSAGE = "SafeMiscReleaseMessage_{0}_{1:X8}";


        public SafetyAliasDeviceDataTypeExtRelease(SafetyAliasDevice sad, TargetSystemConfigTSafetyPLC tscSafetyPLC)
            : base(sad, tscSafetyPLC)
        { }

        protected override string GetSafeCodedIoXmlName(IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            // An IO qualifies only when it matches the direction, has a safety flag within
            // SafetyAny, and has a non-blank data type.
            List<IAliasDeviceIO> ios = mSafetyAliasDevice.IOs.Where(io => io.Direction == direction)
                                                             .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown)
                                                             .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                                                             .ToList<IAliasDeviceIO>();
            if (ios.Count > 0)
            {
                int numBits = ios.Count() * 128;
                // Passing an empty name keeps the hashed text independent of the name being
                // computed.
                string SafeCodedIoXmlName = GetSafeCodedIoXmlDecl(direction, tcTypeDictionary, string.Empty);
                byte[] bytes = XmlWriterSettings.Encoding.GetBytes(SafeCodedIoXmlName);

                uint crc32 = CrcCalculator.ComputeChecksum(bytes);

                // For example, three qualifying IOs give 384 bits, so the name is
                // SafeMiscReleaseMessage_384_ followed by the eight-digit checksum.
                return string.Format(NAME_FORMAT_SAFECODEDMESSAGE, numBits, crc32);
            }
            // This direction has no qualifying IOs, so no name can be built.
            throw new InvalidOperationException("No safety IOs with a data type exist for this direction.");
        }


        protected override string GetSafeCodedIoXmlDecl(IoDirection direction, TcTypeDictionary tcTypeDictionary, string name)
        {
            IEnumerable<IAliasDeviceIO> ios = mSafetyAliasDevice.IOs.Where(io => io.Direction == direction)
                                                                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown)
                                                                    .Where(io => !string.IsNullOrWhiteSpace(io.DataType));
            // The type's declared size counts every filtered IO, including those that get no
            // sub-items below.
            int numBits = ios.Count() * 128;

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, XmlWriterSettings))
            {
                StartXmlDataType(writer, name, numBits);

                int idx = 0;    // Bit index
                int byteIdx = 0;
                foreach (IAliasDeviceIO io in ios)
                {
                    // IOs with a negative BitOffsData still count toward numBits but add no bytes.
                    if (!string.IsNullOrWhiteSpace(io.DataType) && io.BitOffsData >= 0)
                    {
                        // Each pass adds two bytes, so the eight passes give 16 bytes (128 bits)
                        // per IO. For example, the second IO starts at Byte_16, bit 128.
                        for (int i = 0; i < 8; i++)
                        {
                            // For manufacturers wich are using one variable per signal direction,
                            // the signal bits could be distributed over the byte boundaries.
                            // Per default, we use 2 variables per signal direction, so we need to fill up the variables with empty bytes
                            AddXmlSubItem(writer, "Byte_" + byteIdx, "BYTE", tcTypeDictionary, 8, idx);
                            idx += 8;
                            ++byteIdx;

                            // Second
                            AddXmlSubItem(writer, "Byte_" + byteIdx, "BYTE", tcTypeDictionary, 8, idx);
                            idx += 8;
                            ++byteIdx;

                        }
                    }
                }
                EndXmlDataType(writer);
            }
            // The using block disposes the writer first, so its output is flushed into sb before
            // it is read.
            return sb.ToString();
        }
    }
}
