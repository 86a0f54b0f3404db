/*
 * Describes a safety alias device as a data type whose safe input and safe output forms are
 * generated XML structure declarations. For each direction, the device IOs are filtered to those
 * matching the direction that carry any safety type bit and have a non-blank data type; each
 * contributes 128 bits. The declaration gives every such IO two 64-bit LINT members. The type name
 * combines the total size with a CRC-32 of the declaration rendered without a name, so the name
 * follows the layout. GetXmlDecl therefore renders the declaration twice, and any other conversion
 * target falls through to the base DataType.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class SafetyAliasDeviceDataTypeExtDebug : DataType
    {
        /// <summary>
        /// Size in decimal, then the CRC as eight uppercase hex digits; for example, 256 bits with
        /// CRC 0x1A2B3C4D gives SafeMiscDebugMessage_256_1A2B3C4D.
        /// </summary>
        private const string NAME_FORMAT_SAFECODEDMESSAGE = "SafeMiscDebugMessage_{0}_{1:X8}";

        #region - fields - 

        protected SafetyAliasDevice mSafetyAliasDevice;
        protected ICrcCalculator<uint> mCrcCalculator;

        #endregion - fields -

        #region - properties -

        public override object Object
        {
            get
            {
                return mSafetyAliasDevice;
            }
        }

        /// <summary>
        /// Creates a Crc32 on first use and reuses that instance for every later name.
        /// </summary>
        protected ICrcCalculator<uint> CrcCalculator
        {
            get
            {
                if (mCrcCalculator == null)
                {
                    mCrcCalculator = new Crc32();
                }
                return mCrcCalculator;
            }
        }

        #endregion - properties -

        #region - constructors -

        /// <summary>
        /// The device's IOs are re-queried on every call, so sizes, names and declarations reflect
        /// its IO list at the time of the call.
        /// </summary>
        public SafetyAliasDeviceDataTypeExtDebug(SafetyAliasDevice sad, TargetSystemConfigTSafetyPLC tscSafetyPLC)
        {
            mSafetyAliasDevice = sad;
        }
        #endregion - constructors - 

         #region - overrides -

        /// <summary>
        /// Reports true for both safe targets even when no IO qualifies; GetBitSize then yields 0,
        /// while GetXmlName throws InvalidOperationException.
        /// </summary>
        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    return true;

                default:

                    return base.CanGetBitSize(target);
            }
        }

        public override uint GetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    {
                        IoDirection direction = target == DataTypeConversionTarget.SafeInput ? IoDirection.In : IoDirection.Out;
                        // Same filter as the two protected methods below, and it must stay in step
                        // with them. Example: three inputs, one with a blank DataType, gives 2 *
                        // 128 = 256 bits.
                        uint size = (uint)mSafetyAliasDevice.IOs.Where(io => io.Direction == direction)
                                                                .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() * 128;
                        return size;
                    }

                default:

                    return base.GetBitSize(target);
            }
        }

        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    return true;

                default:

                    return base.CanGetXmlName(target);
            }
        }

        public override string GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    IoDirection direction = target == DataTypeConversionTarget.SafeInput ? IoDirection.In : IoDirection.Out;
                    return GetSafeCodedIoXmlName(direction, tcTypeDictionary);

                default:

                    return base.GetXmlName(target, tcTypeDictionary);
            }
        }

        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    return true;

                default:

                    return base.CanGetXmlDecl(target);
            }
        }

        public override string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.SafeInput:
                case DataTypeConversionTarget.SafeOutput:

                    IoDirection direction = target == DataTypeConversionTarget.SafeInput ? IoDirection.In : IoDirection.Out;

                    // Computing the name already renders and hashes the nameless declaration; the
                    // declaration is then rendered again carrying that name.
                    string name = GetSafeCodedIoXmlName(direction, tcTypeDictionary);
                    return GetSafeCodedIoXmlDecl(direction, tcTypeDictionary, name);

                default:

                    return base.GetXmlDecl(target, tcTypeDictionary);
            }
        }

        #endregion - overrides -

        #region - protected methods -

        protected virtual string GetSafeCodedIoXmlName(IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            List<IAliasDeviceIO> aliasIOs = mSafetyAliasDevice.IOs.Where(io => io.Direction == direction)
                                                                  .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                  .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).ToList();
            // An empty selection throws InvalidOperationException, so a name exists only for a
            // direction with at least one qualifying IO.
            if (aliasIOs.Count > 0)
            {
                int size = aliasIOs.Count() * 128;
                // Rendering with an empty name keeps the name out of its own hash, so the CRC
                // depends only on the size and the member layout.
                string decl = GetSafeCodedIoXmlDecl(direction, tcTypeDictionary, string.Empty);
                
                // Bytes come from the encoding configured in XmlWriterSettings, so the CRC also
                // depends on that encoding and on the writer's formatting.
                byte[] byteBuffer = XmlWriterSettings.Encoding.GetBytes(decl);
                uint crc = CrcCalculator.ComputeChecksum(byteBuffer);

                return string.Format(NAME_FORMAT_SAFECODEDMESSAGE, size, crc);
            }
            throw new InvalidOperationException();
        }

        protected virtual string GetSafeCodedIoXmlDecl(IoDirection direction, TcTypeDictionary tcTypeDictionary, string name)
        {
            IEnumerable<IAliasDeviceIO> aliasIOs = mSafetyAliasDevice.IOs.Where(io => io.Direction == direction)
                                                                         .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                         .Where(io => !string.IsNullOrWhiteSpace(io.DataType));
            // The declared size comes from the filtered count, independent of which IOs later
            // receive members.
            int size = aliasIOs.Count() * 128;

            StringBuilder sbTypeDecl = new StringBuilder();

            // Disposing the writer at the end of the using block flushes its output into
            // sbTypeDecl before ToString reads it.
            using (XmlWriter writer = XmlWriter.Create(sbTypeDecl, XmlWriterSettings))
            {
                StartXmlDataType(writer, name, size);

                int offs_bits = 0;
                foreach (IAliasDeviceIO aliasIo in aliasIOs)
                {
                    // IOs with a negative BitOffsData get no members here, but they still count
                    // toward the declared size above.
                    if (!string.IsNullOrWhiteSpace(aliasIo.DataType) &&
                        aliasIo.BitOffsData >= 0)
                    {
                        string ioName = aliasIo.Name;
                        // Members are laid end to end at running bit offsets, so the second
                        // emitted IO has its members at 128 and 192.
                        AddXmlSubItem(writer, ioName + "_c1", "LINT", tcTypeDictionary, 64, offs_bits); offs_bits += 64;
                        AddXmlSubItem(writer, ioName + "_c2", "LINT", tcTypeDictionary, 64, offs_bits); offs_bits += 64;
                    }
                }

                EndXmlDataType(writer);
            }
            return sbTypeDecl.ToString();
        }

        #endregion - protected methods -
    }
}
