/*
 * Describes the composite data type of a standard alias device for each IO direction, as the
 * TwinCAT type dictionary needs it. Bit sizes are summed over the device's IOs of the requested
 * direction, and for FSOE targets every BIT IO takes a full byte. For standard targets, a
 * direction with one IO is named by that IO's data type. A direction with several IOs gets a
 * struct declaration written through the base class helpers, and its name comes from a CRC32 of
 * that declaration. Any other target is passed on to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Standard#:AliasDevice DataType class.
    /// </summary> 
    public class StandardAliasDeviceDataType : AliasDeviceDataType
    {
        /// <summary>
        /// Format of generated names: the total bit size in decimal, then the CRC32 as eight
        /// uppercase hex digits, so 48 bits give StdVar_48_ followed by the eight-digit checksum.
        /// </summary>
        private const string NAME_FORMAT = "StdVar_{0}_{1:X8}";

        /// <summary>
        /// CRC32 that GetStdXmlName uses to make the generated type name change whenever the
        /// declaration's content changes.
        /// </summary>
        private ICrcCalculator<UInt32> mCrcCalculator;

        #region Public interfaces
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardAliasDeviceDataType"/> class.
        /// </summary>
        /// <param name="standardAliasDevice">The standard alias device.</param>
        public StandardAliasDeviceDataType(StandardAliasDevice standardAliasDevice) : base(standardAliasDevice)
        {
            mCrcCalculator = new Crc32();
        }

        /// <summary>
        /// Check if the bit size for given type can be evaluated.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <returns></returns>
        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            // Only the four standard and FSOE targets are handled here, and any other target is
            // answered by the base class.
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.IN_FSOE:
                case DataTypeConversionTarget.OUT_STD:
                case DataTypeConversionTarget.OUT_FSOE:
                    return true;
                default:
                    return base.CanGetBitSize(target);
            }
        }

        /// <summary>
        /// Gets the bit size for given type.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <returns></returns>
        public override uint GetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.OUT_STD:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_STD) ? IoDirection.In : IoDirection.Out;
                        // Plain sum of the bit sizes of the IOs in the chosen direction, so three
                        // BIT IOs and one UINT give 1+1+1+16 = 19 bits.
                        return (uint)AliasDevice.IOs.Where(io => io.Direction == direction).ToList().Sum(io => io.BitSize);
                    }
                case DataTypeConversionTarget.IN_FSOE:
                case DataTypeConversionTarget.OUT_FSOE:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_FSOE) ? IoDirection.In : IoDirection.Out;
                        var ios = AliasDevice.IOs.Where(io => io.Direction == direction).ToList();

                        // Same IOs as the standard case, but each BIT counts as 8 bits: three BIT
                        // IOs and one UINT give 8+8+8+16 = 40 bits. An empty direction gives 0.
                        UInt32 bitsize = 0;
                        foreach (IAliasDeviceIO var in ios)
                        {
                            if (var.DataType == "BIT")
                            {
                                // Special handling BIT type to align to byte size.
                                bitsize += 8;
                            }
                            else
                            {
                                bitsize += (uint)var.BitSize;
                            }                            
                        }
                        return bitsize;
                    }
                default:
                    return base.GetBitSize(target);
            }
        }
        #endregion Public interfaces


        #region Helper functions
        /// <summary>
        /// Check if the XML name for given type can be evaluated.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <returns></returns>
        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.OUT_STD:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_STD) ? IoDirection.In : IoDirection.Out;
                        // With no IO in the direction this returns false, which matches
                        // GetStdXmlName throwing in that case.
                        return (AliasDevice.IOs.Count(io => io.Direction == direction) > 0);
                    }
                default:
                    return base.CanGetXmlName(target);
            }            
        }

        /// <summary>
        /// Gets the XML name.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <param name="tcTypeDictionary">TwinCAT type dictionary.</param>
        /// <returns></returns>
        public override string GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.OUT_STD:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_STD) ? IoDirection.In : IoDirection.Out;
                        return GetStdXmlName(direction, tcTypeDictionary);
                    }
                default:
                    return base.GetXmlName(target, tcTypeDictionary);
            }            
        }

        /// <summary>
        /// Check if the XML declaration for given type can be evaluated.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <returns></returns>
        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.OUT_STD:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_STD) ? IoDirection.In : IoDirection.Out;
                        // A declaration is only produced for two or more IOs. A single IO is named
                        // by its own data type, and GetStdXmlDecl throws for fewer than two.
                        return (AliasDevice.IOs.Count(io => io.Direction == direction) > 1);
                    }
                default:
                    return base.CanGetXmlDecl(target);
            }            
        }

        /// <summary>
        /// Gets the XML declaration.
        /// </summary>
        /// <param name="target">Target type of conversion.</param>
        /// <param name="tcTypeDictionary">TwinCAT type dictionary.</param>
        /// <returns></returns>
        public override string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.IN_STD:
                case DataTypeConversionTarget.OUT_STD:
                    {
                        IoDirection direction = (target == DataTypeConversionTarget.IN_STD) ? IoDirection.In : IoDirection.Out;
                        // The name is computed first, and computing it already builds the
                        // declaration once with an empty name for the checksum. The declaration is
                        // then built again, this time carrying the real name.
                        string name = GetStdXmlName(direction, tcTypeDictionary);
                        return GetStdXmlDecl(direction, tcTypeDictionary, name);
                    }
                default:
                    return base.GetXmlDecl(target, tcTypeDictionary);
            }            
        }

        /// <summary>
        /// Gets the standard XML name.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="tcTypeDictionary">TwinCAT type dictionary.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        private string GetStdXmlName(IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            // With zero IOs in the direction neither branch matches, and the method ends in the
            // NotImplementedException.
            List<IAliasDeviceIO> ios = AliasDevice.IOs.Where(io => io.Direction == direction).ToList();
            var count = ios.Count;

            if(count == 1)
            {
                // A single IO needs no wrapping type, so its own data type string, such as UINT,
                // becomes the name.
                return ios[0].DataType;
            }
            else if(count > 1)
            {
                var totalBitSize = ios.Sum(io => io.BitSize);
                // The declaration is rendered with an empty name, so the checksum depends on the
                // declaration's content and not on the name it is about to produce. Any change in
                // what the declaration contains therefore gives a different name.
                string xmlDecl = GetStdXmlDecl(direction, tcTypeDictionary, String.Empty);
                // Bytes come from the encoding in the base class's XmlWriterSettings, the same
                // settings used to write the declaration, so the checksum follows that encoding.
                var xmlDeclBytes = XmlWriterSettings.Encoding.GetBytes(xmlDecl);
                var crc = mCrcCalculator.ComputeChecksum(xmlDeclBytes);
                // Two IOs of 16 and 32 bits give totalBitSize 48 and a name of StdVar_48_ followed
                // by the CRC in eight hex digits.
                return string.Format(NAME_FORMAT, totalBitSize, crc);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the standard XML declaration.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="tcTypeDictionary">The tc type dictionary.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        private string GetStdXmlDecl(IoDirection direction, TcTypeDictionary tcTypeDictionary, string name)
        {
            List<IAliasDeviceIO> ios = AliasDevice.IOs.Where(io => io.Direction == direction).ToList();

            // The total counts every IO of the direction, including those skipped below for a
            // blank data type.
            var totalBitSize = ios.Sum(io => io.BitSize);

            if(ios.Count > 1)
            {
                StringBuilder sb = new StringBuilder();

                // The XML is written into the StringBuilder, and disposing the writer at the end
                // of the using block flushes it before sb is read.
                using(XmlWriter xmlWriter = XmlWriter.Create(sb, XmlWriterSettings))
                {
                    StartXmlDataType(xmlWriter, name, totalBitSize);

                    foreach (IAliasDeviceIO io in ios)
                    {
                        var ioDataType = io.DataType;
                        // IOs with a blank data type get no sub-item in the declaration.
                        if(!string.IsNullOrWhiteSpace(ioDataType))
                        {
                            AddXmlSubItem(xmlWriter, io.Name, ioDataType, tcTypeDictionary, io.BitSize, io.BitOffsMessage);
                        }
                    }

                    EndXmlDataType(xmlWriter);
                }
                return sb.ToString();
            }
            // Reached only when the direction has fewer than two IOs.
            throw new NotImplementedException();
        }
        #endregion Helper functions
    }
}
