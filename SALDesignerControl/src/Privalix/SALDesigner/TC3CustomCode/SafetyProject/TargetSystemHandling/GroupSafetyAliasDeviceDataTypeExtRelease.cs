/*
 * Describes a group of safety alias devices as one flat byte structure for the release-in and
 * release-out conversion targets; every other target goes to the base DataType. The device list is
 * read from the project's alias device directory for the given folder when the object is built.
 * GetBitSize or CanGetXmlDecl stores the total bit size in mCompleteBitSize. GetXmlName and
 * GetXmlDecl then rely on that stored value: the name is built from the size and a CRC-32 of the
 * declaration body. Both directions share one cached size, so compute it for the same target
 * before asking for the name or declaration.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class GroupSafetyAliasDeviceDataTypeExtRelease : DataType
    {
        /// <summary>
        /// {0} takes the total bit size in decimal and {1:X8} the CRC as eight upper-case hex
        /// digits, zero-padded.
        /// </summary>
        private const string NAME_FORMAT_SAFECODEDMESSAGE = "GroupSafeMiscReleaseMessage_{0}_{1:X8}";

        private SafetyProjectNode mSafetyProjectNode;

        private SafetyFolderNode mGroupFolderNode;
        private ICrcCalculator<UInt32> mCrcCalculator;

        /// <summary>
        /// Read once in the constructor and not reloaded, so devices added to the folder later are
        /// not counted by this instance.
        /// </summary>
        private List<SafetyAliasDevice> mGroupSafetyAliasDevices;

        /// <summary>
        /// Stays null until GetBitSize runs. It holds the size of whichever direction was computed
        /// last, because In and Out share this field.
        /// </summary>
        private UInt32? mCompleteBitSize;

        public override object Object
        {
            get
            {
                return mGroupSafetyAliasDevices;
            }
        }

        /// <summary>
        /// Creates the Crc32 calculator on first use and reuses it on later calls.
        /// </summary>
        protected ICrcCalculator<UInt32> CrcCalculator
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

        public GroupSafetyAliasDeviceDataTypeExtRelease(SafetyProjectNode spn, SafetyFolderNode sfn, TargetSystemConfigTSafetyPLC tscSafetyPLC)
        {
            mSafetyProjectNode = spn;
            mGroupFolderNode = sfn;
            mGroupSafetyAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(mGroupFolderNode);
        }

        #region IDataType(overwrite)

        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                return true;
            }
            return base.CanGetBitSize(target);
        }

        /// <summary>
        /// Counts the IOs that match the direction, have a safety type, have a non-blank DataType
        /// and have BitOffsData of at least zero. Each such IO adds 16 bytes, so three qualifying
        /// IOs give 384 bits.
        /// </summary>
        public override UInt32 GetBitSize(DataTypeConversionTarget target)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                var direction = ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn) ? AliasDeviceHandling.IoDirection.In : AliasDeviceHandling.IoDirection.Out);
                UInt32 completeBitSize = 0;
                List<IAliasDeviceIO> ios;
                foreach (var ad in this.mGroupSafetyAliasDevices)
                {
                    ios = ad.IOs.Where(io => io.Direction == direction).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !String.IsNullOrWhiteSpace(io.DataType)).Where(io => io.BitOffsData >= 0).ToList();
                    completeBitSize += (UInt32)ios.Count * 128; // 128 = number of bytes multiplied with 8 bits
                }
                // Stored so that GetSafeCodedIoXmlName and GetSafeCodedIoXmlDecl can use it later
                // without counting again.
                mCompleteBitSize = completeBitSize;
                return completeBitSize;
            }
            return base.GetBitSize(target);
        }

        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                return true;
            }
            return base.CanGetXmlName(target);
        }

        /// <summary>
        /// CanGetXmlName returns true without computing the size, so this call throws unless
        /// GetBitSize or CanGetXmlDecl already ran.
        /// </summary>
        public override String GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                var direction = ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn) ? AliasDeviceHandling.IoDirection.In : AliasDeviceHandling.IoDirection.Out);
                return GetSafeCodedIoXmlName(direction, tcTypeDictionary);
            }
            return base.GetXmlName(target, tcTypeDictionary);
        }

        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                // Bitsize wird benötigt damit xmlName erzeugt werden kann
                mCompleteBitSize = GetBitSize(target);
                // A size of zero means no IO qualified, and no empty structure type is declared.
                if (mCompleteBitSize.HasValue && (mCompleteBitSize > 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return base.CanGetXmlDecl(target);
        }

        public override String GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            if ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn)
                || (target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseOut))
            {
                var direction = ((target == DataTypeConversionTarget.TcXaeShellAliasDeviceConfigurationUserInputReleaseIn) ? AliasDeviceHandling.IoDirection.In : AliasDeviceHandling.IoDirection.Out);
                // The name is built first, from a separate pass that uses an empty name, and is
                // then written into the final declaration.
                var xmlName = GetSafeCodedIoXmlName(direction, tcTypeDictionary);
                return GetSafeCodedIoXmlDecl(direction, tcTypeDictionary, xmlName);
            }
            return base.GetXmlDecl(target, tcTypeDictionary);
        }
        #endregion

        #region helper methods

        private string GetSafeCodedIoXmlName(IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            if (mCompleteBitSize.HasValue
                && (mCompleteBitSize.Value > 0))
            {
                // The declaration is rendered with an empty name so the CRC covers only the byte
                // layout and size. It cannot include the name, because the name is derived from
                // this CRC.
                var xmlDecl = GetSafeCodedIoXmlDecl(direction, tcTypeDictionary, String.Empty);
                var encodingBytes = XmlWriterSettings.Encoding.GetBytes(xmlDecl);
                var crcResult = CrcCalculator.ComputeChecksum(encodingBytes);
                // For 384 bits and a CRC of 0x1A2B3C4D this yields
                // GroupSafeMiscReleaseMessage_384_1A2B3C4D. Identical layouts therefore get
                // identical names.
                return String.Format(NAME_FORMAT_SAFECODEDMESSAGE, mCompleteBitSize, crcResult);
            }
            throw new Exception("The bitsize of the datatype has to be calculated before to get the xml name!");
        }

        protected string GetSafeCodedIoXmlDecl(IoDirection direction, TcTypeDictionary tcTypeDictionary, string name)
        {
            var tmp = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(tmp, XmlWriterSettings))
            {
                // Passes the cached size, or null when none has been computed, to the base's
                // structure header.
                base.StartXmlDataType(xmlWriter, name, (mCompleteBitSize != null) ? (int?)mCompleteBitSize.Value : null);
                // Offset and byte counter run across all devices, so byte names and bit offsets
                // continue without a break from one device to the next.
                var offset = 0;
                var count = 0;
                for (var idxAd = 0; idxAd < mGroupSafetyAliasDevices.Count; idxAd++)
                {
                    var ad = mGroupSafetyAliasDevices[idxAd];
                    // Uses the same filter as GetBitSize, which keeps the emitted bytes equal to
                    // the computed size.
                    var ios = ad.IOs.Where(io => io.Direction == direction).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !String.IsNullOrWhiteSpace(io.DataType)).Where(io => io.BitOffsData >= 0);
                    foreach (var io in ios)
                    {
                        // nicht prozesst bei xxxxTServerToClient_3B ("Dieses TCOuc wird nicht für Port verwendet" und deshalb keinen BitOffsData)
                        if ((!String.IsNullOrWhiteSpace(io.DataType)) && (io.BitOffsData >= 0))
                        {
                            // Eight passes with two bytes each give 16 BYTE members of 8 bits, 128
                            // bits per IO. The first IO gets Byte_0 to Byte_15 at offsets 0 to
                            // 120.
                            for (var idx = 0; idx < 8; idx++)
                            {
                                AddXmlSubItem(xmlWriter, "Byte_" + count.ToString(), "BYTE", tcTypeDictionary, bitSize: 8, bitOffs: offset);
                                offset += 8;
                                count++;
                                AddXmlSubItem(xmlWriter, "Byte_" + count.ToString(), "BYTE", tcTypeDictionary, bitSize: 8, bitOffs: offset);
                                offset += 8;
                                count++;
                            }
                        }
                    }

                }
                base.EndXmlDataType(xmlWriter);
            }
            return tmp.ToString();
        }
        #endregion
    }
}
