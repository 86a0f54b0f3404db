/*
 * Describes a safety alias device's data structures as bit sizes, type names and XML type
 * declarations. Each request names a DataTypeConversionTarget, and targets not handled here go to
 * the base class. The structures come in four kinds: info data built from the device's state, diag
 * and safety IOs; local IO info data built from its internal IOs under a per-direction map mode;
 * safe-message structures built from one direction's safety IOs; and plain hardware sizes. The
 * CRC-named targets render their declaration once with an empty name, encode it with
 * XmlWriterSettings.Encoding and take a lazily created CRC32 of it, so equal layouts get equal
 * names. The old-configuration targets put sizes into the name instead. Callers are expected to
 * ask the matching CanGet method first, because the safe-message name builder throws on an empty
 * IO list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Holds no state of its own beyond the cached CRC calculator, so every result is computed
    /// again on each call from the device's current flags and IO lists.
    /// </summary>
    public class SafetyAliasDeviceDataType
        : AliasDeviceDataType
    {
        //----------------------------------------------------------------------
        #region constants

        private const string NAME_FORMAT_INFODATA = "INFODATA_{0}";
        /// <summary>
        /// Old-configuration name: a state/diag mask (1 = state, 2 = diag), then the input and
        /// output byte counts, all in decimal. For example, state and diag with two input bytes and
        /// no outputs give INFODATA_3_2_0.
        /// </summary>
        private const string NAME_FORMAT_INFODATA_OLD_CONFIG = "INFODATA_{0}_{1}_{2}";
        /// <summary>
        /// Used only by the old-configuration declarations, which lay out safety data as one
        /// anonymous BYTE item per byte, numbered from 0.
        /// </summary>
        private const string NAME_FORMAT_SAFEINPUTBYTE = "Input Safe Data Byte {0}";
        private const string NAME_FORMAT_SAFEOUTPUTBYTE = "Output Safe Data Byte {0}";

        /// <summary>
        /// Prefixes the IO's own name in the CRC-named info data and local IO info data
        /// declarations.
        /// </summary>
        private const string NAME_FORMAT_SAFEINPUT = "Input Safe Data {0}";
        private const string NAME_FORMAT_SAFEOUTPUT = "Output Safe Data {0}";
        /// <summary>
        /// State and Diag are each written as one 8-bit USINT, in that order, ahead of any safety
        /// data.
        /// </summary>
        private const string NAME_STATE = "State";
        private const string NAME_DIAG = "Diag";
        /// <summary>
        /// Safe-message name: the byte-aligned total bit size in decimal, then the CRC as eight
        /// upper-case hex digits. For example, size 24 and CRC 0x1A2B3C4D give
        /// SafeMessage_24_1A2B3C4D.
        /// </summary>
        private const string NAME_FORMAT_SAFEMESSAGE = "SafeMessage_{0}_{1:X8}";

        #endregion constants
        //----------------------------------------------------------------------
        #region fields
        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.ICrcCalculator<UInt32> mCrcCalculator;
        #endregion fields
        //----------------------------------------------------------------------
        #region constructors

        public SafetyAliasDeviceDataType(SafetyAliasDevice aliasDevice)
            : base(aliasDevice)
        { }

        #endregion constructors
        //----------------------------------------------------------------------
        #region properties

        public SafetyAliasDevice SafetyAliasDevice
        {
            // Uses as, so the result is null whenever the stored base device is not a
            // SafetyAliasDevice; the members below rely on it being one.
            get { return base.AliasDevice as SafetyAliasDevice; }
        }

        /// <summary>
        /// Decides whether an InfoData structure would have any content. Mapping state or diag
        /// alone is enough. Otherwise, a mapped direction needs at least one IO that carries any
        /// safety type bit and has a positive bit size.
        /// </summary>
        private bool IsAnyInfoDataPresent
        {
            get
            {
                // State or diag make the structure non-empty even when the device has no IOs at
                // all.
                if (this.SafetyAliasDevice.MapState) { return true; }
                if (this.SafetyAliasDevice.MapDiag) { return true; }

                if (this.SafetyAliasDevice.MapInputs)
                {
                    if (this.AliasDevice.IOs
                        .Where(io => io.Direction == IoDirection.In)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                        .Where(io => 0 < io.BitSize)
                        .Any())
                        return true;
                }

                if (this.SafetyAliasDevice.MapOutputs)
                {
                    if (this.AliasDevice.IOs
                        .Where(io => io.Direction == IoDirection.Out)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                        .Where(io => 0 < io.BitSize)
                        .Any())
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The same question for local IO info data built from InternalIOs. A direction counts only
        /// when its map mode is not None and it has a selectable IO that is not protocol data, has
        /// MapInfoData set and has a positive bit size. The result is false whenever the device
        /// cannot have internal IOs or the list is null.
        /// </summary>
        private bool IsAnyLocalIoInfoDataPresent
        {
            get
            {
                if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
                {
                    if (this.SafetyAliasDevice.MapLocalInputsInfoDataMode != MapIoInfoDataMode.None &&
                        this.SafetyAliasDevice.InternalIOs
                            .OfType<ISelectableMapInfoDataAliasDeviceIO>()
                            .Where(io => io.Direction == IoDirection.In)
                            .Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == IoSafetyType.None)
                            .Where(io => io.MapInfoData)
                            .Where(io => 0 < io.BitSize)
                            .Any())
                        return true;

                    if (this.SafetyAliasDevice.MapLocalOutputsInfoDataMode != MapIoInfoDataMode.None &&
                        this.SafetyAliasDevice.InternalIOs
                            .OfType<ISelectableMapInfoDataAliasDeviceIO>()
                            .Where(io => IoDirection.Out == io.Direction)
                            .Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == IoSafetyType.None)
                            .Where(io => io.MapInfoData)
                            .Where(io => 0 < io.BitSize)
                            .Any())
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Created on first use and then reused for every CRC-based name this instance produces.
        /// </summary>
        private ICrcCalculator<UInt32> CrcCalculator
        {
            get
            {
                if (null == this.mCrcCalculator)
                {
                    this.mCrcCalculator = new Crc32();
                }
                return this.mCrcCalculator;
            }
        }

        #endregion properties
        //----------------------------------------------------------------------
        #region methods

        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            // The info data targets are available only when there is content. The hardware,
            // byte-size, process-image and safe-message targets always answer true, even for empty
            // IO lists, in which case GetBitSize gives 0 for them. The per-direction local targets
            // use the combined check, so they can be true while their own direction's size is 0.
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    return this.IsAnyInfoDataPresent;

                case DataTypeConversionTarget.LocalIoInfoData:
                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                case DataTypeConversionTarget.LocalInIoInfoData:
                case DataTypeConversionTarget.LocalOutIoInfoData:
                    return this.IsAnyLocalIoInfoDataPresent;

                case DataTypeConversionTarget.HardwareInputT:
                case DataTypeConversionTarget.HardwareOutputT:
                case DataTypeConversionTarget.ByteSizeReadData:
                case DataTypeConversionTarget.ByteSizeWriteData:
                case DataTypeConversionTarget.UpdateTcVarInput:
                case DataTypeConversionTarget.UpdateTcVarOutput:
                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    return true;

                default:
                    return base.CanGetBitSize(target);
            }
        }

        /// <summary>
        /// Every value returned here is a count of bits, including for the ByteSize targets; any
        /// target not listed is answered by the base class.
        /// </summary>
        public override UInt32 GetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    // Both InfoData targets report the byte-rounded size from
                    // GetInfoDataTypeBitSize.
                    return (UInt32)GetInfoDataTypeBitSize();

                case DataTypeConversionTarget.LocalIoInfoData:
                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                    // The combined local targets add both directions; the per-direction targets
                    // below return just one of the two summands.
                    return (UInt32)GetLocalIoInfoDataTypeBitSize();

                case DataTypeConversionTarget.LocalInIoInfoData:
                    return (UInt32)GetLocalIoInfoDataTypeBitSize(IoDirection.In);

                case DataTypeConversionTarget.LocalOutIoInfoData:
                    return (UInt32)GetLocalIoInfoDataTypeBitSize(IoDirection.Out);

                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    {
                        // OutSafeIOs selects the device's input IOs and OutSafeIOsCConform selects
                        // its output IOs; the same mapping is repeated in the name and declaration
                        // methods. Both variants keep only safety IOs with a non-blank DataType
                        // and size them by the C-conform rule, in which a BIT counts as a full
                        // byte.
                        var direction = (DataTypeConversionTarget.OutSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .Where(io => !String.IsNullOrWhiteSpace(io.DataType))
                                                          .ToList();
                        return (UInt32)this.CalculateCompleteBitSizeWordAlignedCConform(safeIos);
                    }

                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                    {
                        // InSafeIOs selects input IOs and InSafeIOsCConform selects output IOs.
                        // IOs with a blank DataType stay in the list, so their bits still count
                        // toward the byte-aligned total even though the declaration skips them.
                        var direction = (DataTypeConversionTarget.InSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .ToList();
                        return (UInt32)this.CalculateCompleteBitSizeWordAligned(safeIos);
                    }

                case DataTypeConversionTarget.HardwareInputT:
                case DataTypeConversionTarget.HardwareOutputT:
                    {
                        var direction = (DataTypeConversionTarget.HardwareInputT == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        // Sums every IO of the direction, safety or not, with no byte rounding.
                        // For example, IOs of 1, 8 and 3 bits give 12.
                        return (UInt32)this.AliasDevice.IOs
                                               .Where(io => io.Direction == direction)
                                               .Sum(io => io.BitSize);
                    }

                // The message sizes of the connection: the message read from the device (its
                // inputs) and the one written to it (its outputs).
                case DataTypeConversionTarget.ByteSizeReadData:
                    // Still a bit count, identical to the HardwareInputT result.
                    return GetBitSize(DataTypeConversionTarget.HardwareInputT);

                case DataTypeConversionTarget.ByteSizeWriteData:
                    return GetBitSize(DataTypeConversionTarget.HardwareOutputT);

                // The connection's messages in the process image: all of a direction's IOs.
                case DataTypeConversionTarget.UpdateTcVarInput:
                    // Same value as ByteSizeReadData; the output case below likewise matches
                    // ByteSizeWriteData.
                    return GetBitSize(DataTypeConversionTarget.HardwareInputT);

                case DataTypeConversionTarget.UpdateTcVarOutput:
                    return GetBitSize(DataTypeConversionTarget.HardwareOutputT);

                default:
                    return base.GetBitSize(target);
            }
        }

        /// <summary>
        /// Answers case for case like CanGetXmlDecl, so a name exists exactly when a declaration
        /// does. Unlike CanGetBitSize, the per-direction local targets and the hardware targets
        /// fall through to the base class here.
        /// </summary>
        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    return this.IsAnyInfoDataPresent;

                case DataTypeConversionTarget.LocalIoInfoData:
                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                    return this.IsAnyLocalIoInfoDataPresent;

                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.InSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .ToList();
                        // True for any non-empty list, including lists whose IOs all have a blank
                        // DataType, which the declaration later skips.
                        return this.CanGetSafeIoXmlNameOrDecl(safeIos);
                    }

                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.OutSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .Where(io => !String.IsNullOrWhiteSpace(io.DataType))
                                                          .ToList();
                        return this.CanGetSafeIoXmlNameOrDecl(safeIos);
                    }

                default:
                    return base.CanGetXmlName(target);
            }
        }

        /// <summary>
        /// InfoData and LocalIoInfoData names are CRC-based, the old-configuration variants spell
        /// sizes into the name, and the safe-message targets go through GetSafeIoXmlName, which
        /// needs a non-empty list.
        /// </summary>
        public override String GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                    return this.GetInfoDataXmlName(tcTypeDictionary);

                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    return this.GetInfoDataXmlNameWithOldConfiguration(tcTypeDictionary);

                case DataTypeConversionTarget.LocalIoInfoData:
                    return this.GetLocalIoInfoDataXmlName(tcTypeDictionary);

                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                    return this.GetLocalIoInfoDataXmlNameWithOldConfiguration(tcTypeDictionary);

                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.InSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .ToList();
                        // The name's size field and checksum both come from this filtered list, so
                        // adding or removing a safety IO changes the name.
                        return this.GetSafeIoXmlName(safeIos, direction, tcTypeDictionary);
                    }

                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.OutSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .Where(io => !String.IsNullOrWhiteSpace(io.DataType))
                                                          .ToList();
                        // Even for these targets the name is built from the plain, non-C-conform
                        // declaration and size; only GetXmlDecl switches to the C-conform layout.
                        return this.GetSafeIoXmlName(safeIos, direction, tcTypeDictionary);
                    }

                default:
                    return base.GetXmlName(target, tcTypeDictionary);
            }
        }

        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    return this.IsAnyInfoDataPresent;

                case DataTypeConversionTarget.LocalIoInfoData:
                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                    return this.IsAnyLocalIoInfoDataPresent;

                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.InSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .ToList();
                        return this.CanGetSafeIoXmlNameOrDecl(safeIos);
                    }

                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.OutSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .Where(io => !String.IsNullOrWhiteSpace(io.DataType))
                                                          .ToList();
                        return this.CanGetSafeIoXmlNameOrDecl(safeIos);
                    }

                default:
                    return base.CanGetXmlDecl(target);
            }
        }

        /// <summary>
        /// Each declaration embeds the name that the matching GetXmlName returns. For CRC-named
        /// targets, that name is computed from an unnamed rendering first, so the declaration text
        /// is produced twice per call.
        /// </summary>
        public override String GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.InfoData:
                    return this.GetInfoDataXmlDecl(tcTypeDictionary, this.GetInfoDataXmlName(tcTypeDictionary));

                case DataTypeConversionTarget.InfoDataWithOldConfiguration:
                    return this.GetInfoDataXmlDeclWithOldConfiguration(tcTypeDictionary);

                case DataTypeConversionTarget.LocalIoInfoData:
                    return this.GetLocalIoInfoDataXmlDecl(tcTypeDictionary, this.GetLocalIoInfoDataXmlName(tcTypeDictionary));

                case DataTypeConversionTarget.LocalIoInfoDataWithOldConfiguration:
                    return this.GetLocalIoInfoDataXmlDeclWithOldConfiguration(tcTypeDictionary);
                case DataTypeConversionTarget.InSafeIOs:
                case DataTypeConversionTarget.InSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.InSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .ToList();
                        // Name and declaration use the same list and the same layout, so the
                        // checksum in the name equals that of this declaration with its name left
                        // empty.
                        var name = this.GetSafeIoXmlName(safeIos, direction, tcTypeDictionary);
                        return this.GetSafeIoXmlDecl(safeIos, tcTypeDictionary, name);
                    }

                case DataTypeConversionTarget.OutSafeIOs:
                case DataTypeConversionTarget.OutSafeIOsCConform:
                    {
                        var direction = (DataTypeConversionTarget.OutSafeIOs == target)
                            ? IoDirection.In
                            : IoDirection.Out;
                        var safeIos = this.AliasDevice.IOs.Where(io => io.Direction == direction)
                                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                          .Where(io => !String.IsNullOrWhiteSpace(io.DataType))
                                                          .ToList();
                        // The name's checksum covers the plain layout of these IOs, while the
                        // declaration returned is the C-conform layout, in which BIT and BYTE
                        // become 8-bit BOOL and USINT items.
                        var name = this.GetSafeIoXmlName(safeIos, direction, tcTypeDictionary);
                        return this.GetSafeIoXmlDeclCConform(safeIos, tcTypeDictionary, name);
                    }

                default:
                    return base.GetXmlDecl(target, tcTypeDictionary);
            }
        }

        #region info data handling

        /// <summary>
        /// Size used for both InfoData targets: 8 bits each for state and diag, then each mapped
        /// direction's safety bits rounded up to whole bytes. Example: state mapped, safety inputs
        /// of 3 and 10 bits, outputs unmapped: 8 + ((13 + 7) &gt;&gt; 3) * 8 = 8 + 16 = 24.
        /// </summary>
        private Int32 GetInfoDataTypeBitSize()
        {
            // Länge des Status-Bytes.
            Int32 stateByteBitSize = 0;
            if (this.SafetyAliasDevice.MapState)
            {
                stateByteBitSize += 8;
            }

            // Länge des Diag-Bytes.
            Int32 diagByteBitSize = 0;
            if (this.SafetyAliasDevice.MapDiag)
            {
                diagByteBitSize += 8;
            }

            // Länge der SafeIn-Variable.
            Int32 safeInputsByteSize = 0;
            if (this.SafetyAliasDevice.MapInputs)
            {
                // Adding 7 before shifting right by 3 rounds up to whole bytes: 1 to 8 bits give
                // one byte, and 9 bits give two.
                safeInputsByteSize = (this.AliasDevice.IOs
                                                      .Where(io => IoDirection.In == io.Direction)
                                                      .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                      .Sum(io => io.BitSize) + 7) >> 3;
            }
            Int32 safeInputsBitSize = safeInputsByteSize * 8;

            // Länge der SafeOut-Variable.
            Int32 safeOutputsByteSize = 0;
            if (this.SafetyAliasDevice.MapOutputs)
            {
                safeOutputsByteSize = (this.AliasDevice.IOs
                                                       .Where(io => IoDirection.Out == io.Direction)
                                                       .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                       .Sum(io => io.BitSize) + 7) >> 3;
            }
            Int32 safeOutputsBitSize = safeOutputsByteSize * 8;

            // Gesamtlänge.
            Int32 bitSize = stateByteBitSize
                          + diagByteBitSize
                          + safeInputsBitSize
                          + safeOutputsBitSize;

            return bitSize;
        }

        /// <summary>
        /// Sum of both directions, each measured in its own map mode; 0 when the device cannot have
        /// internal IOs or has none listed.
        /// </summary>
        private Int32 GetLocalIoInfoDataTypeBitSize()
        {
            Int32 bitSize = 0;

            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                var safeInputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.In);
                var safeOutputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.Out);
                bitSize = safeInputsBitSize + safeOutputsBitSize;
            }

            return bitSize;
        }

        /// <summary>
        /// Size of one direction's local info data. Nothing is counted unless that direction has at
        /// least one selectable, mapped, non-protocol IO with a positive size. After that, the map
        /// mode decides what is measured, and the ByteWise mode takes its bit positions from each
        /// IO's BitOffsData.
        /// </summary>
        private Int32 GetLocalIoInfoDataTypeBitSize(IoDirection direction)
        {
            MapIoInfoDataMode dataMode = (direction == IoDirection.In)
                                       ? this.SafetyAliasDevice.MapLocalInputsInfoDataMode
                                       : this.SafetyAliasDevice.MapLocalOutputsInfoDataMode;

            Int32 bitSize = 0;

            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                // These are deferred LINQ queries, so Any and the chosen mode's Sum or loop each
                // enumerate InternalIOs again.
                var internalDirIos = this.SafetyAliasDevice.InternalIOs
                                         .Where(io => direction == io.Direction)
                                         .Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == IoSafetyType.None);
                var internalDirSelectableMapIos = internalDirIos.OfType<ISelectableMapInfoDataAliasDeviceIO>()
                                                                .Where(io => io.MapInfoData)
                                                                .Where(io => 0 < io.BitSize);
                if (internalDirSelectableMapIos.Any())
                {
                    switch (dataMode)
                    {
                        case MapIoInfoDataMode.None:
                            bitSize = 0;
                            break;

                        case MapIoInfoDataMode.Complete:
                            // Complete counts every non-protocol IO of the direction, whether
                            // mapped or not and whether selectable or not, so the structure spans
                            // the whole internal image of that direction.
                            bitSize = internalDirIos.Sum(io => io.BitSize);
                            break;

                        case MapIoInfoDataMode.ByteWise:
                            // ByteWise counts each byte touched by a mapped IO once. Example: an
                            // IO at BitOffsData 6 with 4 bits covers bits 6 to 9, so bytes 0 and
                            // 1. Another IO at bit 8 with 1 bit adds byte 1 again, which the set
                            // ignores. The result is 2 bytes, or 16 bits.
                            var byteIndizes = new HashSet<int>();
                            foreach (var io in internalDirSelectableMapIos)
                            {
                                var lastBitOffs = io.BitOffsData;
                                var lastBitPos = io.BitOffsData + io.BitSize - 1;
                                var lastByteOffs = lastBitOffs / 8;
                                var lastBytePos = lastBitPos / 8;

                                for (var byteIndex = lastByteOffs; byteIndex <= lastBytePos; ++byteIndex)
                                {
                                    byteIndizes.Add(byteIndex);
                                }
                            }
                            bitSize = byteIndizes.Count * 8;
                            break;

                        case MapIoInfoDataMode.BitWise:
                            // BitWise counts only the mapped IOs' bits, packed without gaps.
                            bitSize = internalDirSelectableMapIos.Sum(io => io.BitSize);
                            break;

                        default:
                            // Raised for any MapIoInfoDataMode value that has no case here.
                            throw new NotImplementedException(String.Format("Case '{0}' not implemented (yet).", dataMode));
                    }
                }
            }
            return bitSize;
        }

        /// <summary>
        /// Renders the declaration with an empty type name, so the name cannot feed into its own
        /// checksum. It encodes that text with the writer settings' encoding and formats the CRC32
        /// in decimal after INFODATA_. Any change to the layout, the item names or types, or the
        /// XML writer settings changes the name.
        /// </summary>
        private String GetInfoDataXmlName(TcTypeDictionary tcTypeDictionary)
        {
            var xmlDecl = this.GetInfoDataXmlDecl(tcTypeDictionary, String.Empty);
            var xmlDeclBytes = this.XmlWriterSettings.Encoding.GetBytes(xmlDecl);
            var crc = this.CrcCalculator.ComputeChecksum(xmlDeclBytes);

            return String.Format(NAME_FORMAT_INFODATA, crc);
        }

        /// <summary>
        /// Built only from the mapping flags and the safety bit sums, never from IO names or types.
        /// Example: only MapState set, 13 input safety bits, and outputs mapped but without safety
        /// bits give INFODATA_1_2_0.
        /// </summary>
        private String GetInfoDataXmlNameWithOldConfiguration(TcTypeDictionary tcTypeDictionary)
        {
            // State und Diag werden als ein Byte betrachtet, daher reicht ein BitSize-MaskenByte aus.
            Int32 state = 0x00;
            if (this.SafetyAliasDevice.MapState)
            {
                state |= 0x01;
            }
            if (this.SafetyAliasDevice.MapDiag)
            {
                state |= 0x02;
            }

            Int32 inByteLength = 0;
            Int32 outByteLength = 0;

            if (this.SafetyAliasDevice.MapInputs)
            {
                inByteLength = (this.AliasDevice.IOs
                                                .Where(io => IoDirection.In == io.Direction)
                                                .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                .Sum(io => io.BitSize) + 7) >> 3;
            }

            if (this.SafetyAliasDevice.MapOutputs)
            {
                outByteLength = (this.AliasDevice.IOs
                                                 .Where(io => IoDirection.Out == io.Direction)
                                                 .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                 .Sum(io => io.BitSize) + 7) >> 3;
            }

            return String.Format(NAME_FORMAT_INFODATA_OLD_CONFIG, state, inByteLength, outByteLength);
        }

        /// <summary>
        /// Same CRC naming as the InfoData name, over the local IO declaration. Both kinds share
        /// the INFODATA_ prefix and differ only in the checksum.
        /// </summary>
        private String GetLocalIoInfoDataXmlName(TcTypeDictionary tcTypeDictionary)
        {
            var xmlDecl = this.GetLocalIoInfoDataXmlDecl(tcTypeDictionary, String.Empty);
            var xmlDeclBytes = this.XmlWriterSettings.Encoding.GetBytes(xmlDecl);
            var crc = this.CrcCalculator.ComputeChecksum(xmlDeclBytes);

            return String.Format(NAME_FORMAT_INFODATA, crc);
        }

        /// <summary>
        /// The state mask stays 0, because local IO info data has no state or diag. The byte counts
        /// are the mode-dependent bit sizes rounded up. Example: inputs measuring 9 bits and
        /// outputs measuring 3 bits give INFODATA_0_2_1.
        /// </summary>
        private String GetLocalIoInfoDataXmlNameWithOldConfiguration(TcTypeDictionary tcTypeDictionary)
        {
            Int32 state = 0x00;

            Int32 inByteLength = 0;
            Int32 outByteLength = 0;

            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                // Integer division after adding 7 rounds up, the same as the shift form used
                // elsewhere: 9 bits give 2 bytes.
                inByteLength = (this.GetLocalIoInfoDataTypeBitSize(IoDirection.In) + 7) / 8;
                outByteLength = (this.GetLocalIoInfoDataTypeBitSize(IoDirection.Out) + 7) / 8;
            }

            return String.Format(NAME_FORMAT_INFODATA_OLD_CONFIG, state, inByteLength, outByteLength);
        }

        /// <summary>
        /// Here the safety sizes are raw bit sums, not rounded to bytes. The declared size is state
        /// plus diag plus both sums, and dataTypeName may be empty when only a checksum is wanted.
        /// </summary>
        private String GetInfoDataXmlDecl(TcTypeDictionary tcTypeDictionary, String dataTypeName)
        {
            // Länge des Status-Bytes.
            Int32 stateByteBitSize = 0;
            if (this.SafetyAliasDevice.MapState)
            {
                stateByteBitSize += 8;
            }

            // Länge des Diag-Bytes.
            Int32 diagByteBitSize = 0;
            if (this.SafetyAliasDevice.MapDiag)
            {
                diagByteBitSize += 8;
            }

            // Länge der SafeIn-Variable.
            Int32 safeInputsBitSize = 0;
            // Stays null when inputs are not mapped. The loop below runs only when the input size
            // is positive, which cannot happen while this is null; the same holds for outputs.
            IEnumerable<IAliasDeviceIO> inputs = null;
            if (this.SafetyAliasDevice.MapInputs)
            {
                inputs = this.AliasDevice.IOs
                                         .Where(io => IoDirection.In == io.Direction)
                                         .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None);
                safeInputsBitSize = inputs.Sum(io => io.BitSize);
            }

            // Länge der SafeOut-Variable.
            Int32 safeOutputsBitSize = 0;
            IEnumerable<IAliasDeviceIO> outputs = null;
            if (this.SafetyAliasDevice.MapOutputs)
            {
                outputs = this.AliasDevice.IOs
                                          .Where(io => IoDirection.Out == io.Direction)
                                          .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None);
                safeOutputsBitSize = outputs.Sum(io => io.BitSize);
            }

            var xmlBuilder = new StringBuilder();
            // The text is written into a StringBuilder with the shared XmlWriterSettings, and the
            // CRC-based names hash exactly this text.
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                // start type declaration
                this.StartXmlDataType(xmlWriter, dataTypeName,
                                      stateByteBitSize + diagByteBitSize + safeInputsBitSize + safeOutputsBitSize);

                // write status
                Int32 subItemBitOffset = 0;
                // Offsets follow the write order: State at 0, then Diag at 8 or at 0 depending on
                // whether State was written, then the inputs, then the outputs.
                if (this.SafetyAliasDevice.MapState)
                {
                    this.AddXmlSubItem(xmlWriter, NAME_STATE, "USINT", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }

                // write diag
                if (this.SafetyAliasDevice.MapDiag)
                {
                    this.AddXmlSubItem(xmlWriter, NAME_DIAG, "USINT", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }

                // write SafeIn-variable
                if (0 < safeInputsBitSize)
                {
                    foreach (var input in inputs)
                    {
                        var bitSize = input.BitSize;
                        var dataType = input.DataType;
                        var name = input.Name;

                        // An IO with a blank type or name gets no item, but the offset still
                        // advances by its size, so later items keep their places in the safety
                        // data.
                        if (!String.IsNullOrWhiteSpace(dataType) && !String.IsNullOrWhiteSpace(name))
                        {
                            var subItemName = String.Format(NAME_FORMAT_SAFEINPUT, name);

                            this.AddXmlSubItem(xmlWriter, subItemName, dataType, tcTypeDictionary,
                                               bitSize, subItemBitOffset);
                        }
                        subItemBitOffset += bitSize;
                    }
                }

                // write SafeOut-variable
                if (0 < safeOutputsBitSize)
                {
                    foreach (var output in outputs)
                    {
                        var bitSize = output.BitSize;
                        var dataType = output.DataType;
                        var name = output.Name;

                        if (!String.IsNullOrWhiteSpace(dataType) && !String.IsNullOrWhiteSpace(name))
                        {
                            var subItemName = String.Format(NAME_FORMAT_SAFEOUTPUT, name);

                            this.AddXmlSubItem(xmlWriter, subItemName, dataType, tcTypeDictionary,
                                               bitSize, subItemBitOffset);
                        }
                        subItemBitOffset += bitSize;
                    }
                }
            }

            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Old-configuration layout: the State and Diag bytes, then anonymous BYTE items for every
        /// rounded-up input and output byte, under the old-configuration name. Example: Diag only
        /// and 9 input bits give Diag at 0, Input Safe Data Byte 0 at 8 and Byte 1 at 16, for a
        /// total of 24.
        /// </summary>
        private String GetInfoDataXmlDeclWithOldConfiguration(TcTypeDictionary tcTypeDictionary)
        {
            // Länge des Status-Bytes.
            Int32 stateByteBitSize = 0;
            if (this.SafetyAliasDevice.MapState)
            {
                stateByteBitSize += 8;
            }

            // Länge des Diag-Bytes.
            Int32 diagByteBitSize = 0;
            if (this.SafetyAliasDevice.MapDiag)
            {
                diagByteBitSize += 8;
            }

            // Länge der SafeIn-Variable.
            Int32 safeInputsByteLength = 0;
            if (this.SafetyAliasDevice.MapInputs)
            {
                safeInputsByteLength = (this.AliasDevice.IOs
                                                        .Where(io => IoDirection.In == io.Direction)
                                                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                        .Sum(io => io.BitSize) + 7) >> 3;
            }
            // Whole bytes only, so the BYTE items below also cover any padding bits past the last
            // safety bit.
            Int32 safeInputsBitSize = safeInputsByteLength * 8;

            // Länge der SafeOut-Variable.
            Int32 safeOutputsByteLength = 0;
            if (this.SafetyAliasDevice.MapOutputs)
            {
                safeOutputsByteLength = (this.AliasDevice.IOs
                                                         .Where(io => IoDirection.Out == io.Direction)
                                                         .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.None)
                                                         .Sum(io => io.BitSize) + 7) >> 3;
            }
            Int32 safeOutputsBitSize = safeOutputsByteLength * 8;

            var bitSize = stateByteBitSize + diagByteBitSize + safeInputsBitSize + safeOutputsBitSize;
            var xmlBuilder = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                // start type declaration
                this.StartXmlDataType(xmlWriter, GetInfoDataXmlNameWithOldConfiguration(tcTypeDictionary), bitSize);

                // write status
                Int32 subItemBitOffset = 0;
                if (this.SafetyAliasDevice.MapState)
                {
                    this.AddXmlSubItem(xmlWriter, NAME_STATE, "USINT", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }

                // write diag
                if (this.SafetyAliasDevice.MapDiag)
                {
                    this.AddXmlSubItem(xmlWriter, NAME_DIAG, "USINT", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }

                // write SafeIn-variable
                for (var byteApndx = 0; byteApndx < safeInputsByteLength; byteApndx++)
                {
                    var name = String.Format(NAME_FORMAT_SAFEINPUTBYTE, byteApndx);
                    this.AddXmlSubItem(xmlWriter, name, "BYTE", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }

                // write SafeOut-variable
                for (var byteApndx = 0; byteApndx < safeOutputsByteLength; byteApndx++)
                {
                    var name = String.Format(NAME_FORMAT_SAFEOUTPUTBYTE, byteApndx);
                    this.AddXmlSubItem(xmlWriter, name, "BYTE", tcTypeDictionary, 8, subItemBitOffset);
                    subItemBitOffset += 8;
                }
            }

            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Lays out the mapped internal IOs at offsets chosen by each direction's map mode. The
        /// declared size is the sum of the mode-dependent sizes from GetLocalIoInfoDataTypeBitSize,
        /// and dataTypeName may be empty when only the checksum is needed.
        /// </summary>
        private String GetLocalIoInfoDataXmlDecl(TcTypeDictionary tcTypeDictionary, String dataTypeName)
        {
            Int32 safeInputsBitSize = 0;
            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                safeInputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.In);
            }

            Int32 safeOutputsBitSize = 0;
            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                safeOutputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.Out);
            }

            var totalBitSize = safeInputsBitSize + safeOutputsBitSize;
            var xmlBuilder = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                // start type declaration
                this.StartXmlDataType(xmlWriter, dataTypeName, totalBitSize);

                // bitOffs tracks the raw position of every non-protocol IO in the internal image.
                // The lastAdded values describe the most recently written item and feed the mode's
                // offset rule. None of them is reset between the input and output loops, so
                // outputs continue after the inputs.
                var bitOffs = 0;
                var lastAddedEffectiveBitOffs = 0;
                var lastAddedBitOffs = 0;
                var lastAddedBitSize = 0;
                // The mode check also keeps None away from GetLocalIoInfoDataEffectiveBitOffset,
                // which throws for it; with None the direction's size would be 0 anyway.
                if (0 < safeInputsBitSize &&
                    this.SafetyAliasDevice.MapLocalInputsInfoDataMode != MapIoInfoDataMode.None)
                {
                    var internalInIos = this.SafetyAliasDevice.InternalIOs
                                            .Where(io => io.Direction == IoDirection.In)
                                            .Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == IoSafetyType.None);

                    foreach (var io in internalInIos)
                    {
                        var bitSize = io.BitSize;
                        var dataType = io.DataType;
                        var name = io.Name;

                        // Only selectable IOs with MapInfoData set, a type and a name get an item.
                        // Every other IO still advances bitOffs at the end of the iteration, so
                        // raw positions stay true to the internal image.
                        if (!String.IsNullOrWhiteSpace(dataType) && !String.IsNullOrWhiteSpace(name))
                        {
                            var selectableMapIo = io as ISelectableMapInfoDataAliasDeviceIO;
                            if (null != selectableMapIo && selectableMapIo.MapInfoData)
                            {
                                var effectiveBitOffs = GetLocalIoInfoDataEffectiveBitOffset(this.SafetyAliasDevice.MapLocalInputsInfoDataMode,
                                                                                            bitOffs,
                                                                                            lastAddedBitSize,
                                                                                            lastAddedBitOffs,
                                                                                            lastAddedEffectiveBitOffs);
                                var itemName = String.Format(NAME_FORMAT_SAFEINPUT, name);

                                this.AddXmlSubItem(xmlWriter, itemName, dataType, tcTypeDictionary, bitSize, effectiveBitOffs);

                                lastAddedEffectiveBitOffs = effectiveBitOffs;
                                lastAddedBitOffs = bitOffs;
                                lastAddedBitSize = bitSize;
                            }
                        }
                        bitOffs += bitSize;
                    }
                }

                // The first output item is placed relative to the last input item written, or to
                // offset 0 when no input was written.
                if (0 < safeOutputsBitSize &&
                    this.SafetyAliasDevice.MapLocalOutputsInfoDataMode != MapIoInfoDataMode.None)
                {
                    var internalOutIos = this.SafetyAliasDevice.InternalIOs
                                              .Where(io => IoDirection.Out == io.Direction)
                                              .Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == IoSafetyType.None);

                    foreach (var io in internalOutIos)
                    {
                        var bitSize = io.BitSize;
                        var dataType = io.DataType;
                        var name = io.Name;

                        if (!String.IsNullOrWhiteSpace(dataType) && !String.IsNullOrWhiteSpace(name))
                        {
                            var selectableMapIo = io as ISelectableMapInfoDataAliasDeviceIO;
                            if (null != selectableMapIo && selectableMapIo.MapInfoData)
                            {
                                var effectiveBitOffs = GetLocalIoInfoDataEffectiveBitOffset(this.SafetyAliasDevice.MapLocalOutputsInfoDataMode,
                                                                                            bitOffs,
                                                                                            lastAddedBitSize,
                                                                                            lastAddedBitOffs,
                                                                                            lastAddedEffectiveBitOffs);
                                var itemName = String.Format(NAME_FORMAT_SAFEOUTPUT, name);

                                this.AddXmlSubItem(xmlWriter, itemName, dataType, tcTypeDictionary, bitSize, effectiveBitOffs);

                                lastAddedEffectiveBitOffs = effectiveBitOffs;
                                lastAddedBitOffs = bitOffs;
                                lastAddedBitSize = bitSize;
                            }
                        }
                        bitOffs += bitSize;
                    }
                }
            }

            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Maps an IO's raw offset bitOffs to its offset in the info data structure, given where
        /// the previously written item sat in the raw image and in the structure. Complete keeps
        /// the raw offset, BitWise packs items back to back, and ByteWise keeps each item's bit
        /// position within its byte while closing gaps of whole unused bytes.
        /// </summary>
        private static Int32 GetLocalIoInfoDataEffectiveBitOffset(MapIoInfoDataMode mode,
                                                                  Int32 bitOffs,
                                                                  Int32 lastAddedBitSize,
                                                                  Int32 lastAddedBitOffs,
                                                                  Int32 lastAddedEffectiveBitOffs)
        {
            Int32 effectiveBitOffs = -1;

            switch (mode)
            {
                case MapIoInfoDataMode.None:
                    throw new InvalidOperationException();

                case MapIoInfoDataMode.Complete:
                    effectiveBitOffs = bitOffs;
                    break;

                case MapIoInfoDataMode.BitWise:
                    // For the first item all last values are 0, so it lands at 0. For example,
                    // items of 3 and then 5 bits land at 0 and 3.
                    effectiveBitOffs = lastAddedEffectiveBitOffs + lastAddedBitSize;
                    break;

                case MapIoInfoDataMode.ByteWise:
                    // C# integer division truncates toward zero, so for the first item (0 + 0 - 1)
                    // / 8 is 0; with padBit false, that item starts at bitOffs % 8 in structure
                    // byte 0.
                    var last_byte_pos = (lastAddedBitOffs + lastAddedBitSize - 1) / 8;
                    var target_byte = bitOffs / 8;
                    var byte_diff = target_byte - last_byte_pos;
                    // Moves to the next structure byte only when this item starts in a later raw
                    // byte than the one where the previous item ended. Example: the previous item
                    // is at raw 19 with size 1 and effective offset 3. An item at raw 21 shares
                    // raw byte 2 and lands at 0 * 8 + 5 = 5. An item at raw 40 lies in raw byte 5
                    // and lands at (0 + 1) * 8 + 0 = 8.
                    var padBit = (byte_diff > 0) && (lastAddedBitSize > 0);
                    effectiveBitOffs = (((lastAddedEffectiveBitOffs + lastAddedBitSize - 1) / 8) + (padBit ? 1 : 0)) * 8 + (bitOffs % 8);
                    break;

                default:
                    throw new NotImplementedException(String.Format("Case '{0}' not implemented (yet).", mode));
            }

            return effectiveBitOffs;
        }

        /// <summary>
        /// Named with the old-configuration name, whose byte counts come from the same rounded
        /// sizes computed here, so the name and the declared items agree.
        /// </summary>
        private String GetLocalIoInfoDataXmlDeclWithOldConfiguration(TcTypeDictionary tcTypeDictionary)
        {
            // bei alter Konfig (Pattern: InfoData_Ingangsbyte_Ausgangsbyte) wird die bisherige Rechnung verwendet, die bitgenaue Strukturen nicht bedenkt.
            Int32 safeInputsBitSize = 0;
            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                safeInputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.In);
            }
            Int32 safeInputsByteLength = (safeInputsBitSize + 7) / 8;

            Int32 safeOutputsBitSize = 0;
            if (this.SafetyAliasDevice.CanHaveInternalIOs && this.SafetyAliasDevice.InternalIOs != null)
            {
                safeOutputsBitSize = this.GetLocalIoInfoDataTypeBitSize(IoDirection.Out);
            }
            Int32 safeOutputsByteLength = (safeOutputsBitSize + 7) / 8;

            // The declared size uses the rounded-up byte count, like the byte items below.
            // Example: 9 input bits produce two BYTE items covering
            // 16 bits.
            Int32 bitSize = (safeInputsByteLength + safeOutputsByteLength) * 8;
            var xmlBuilder = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                // start type declaration
                this.StartXmlDataType(xmlWriter, GetLocalIoInfoDataXmlNameWithOldConfiguration(tcTypeDictionary), bitSize);

                // write SafeIn-variable
                var subItemBitOffset = 0;
                // Inputs start at offset 0, and the output bytes follow without a gap, continuing
                // from the last input byte.
                for (var byteApndx = 0; byteApndx < safeInputsByteLength; byteApndx++)
                {
                    var subItemName = String.Format(NAME_FORMAT_SAFEINPUTBYTE, byteApndx);

                    this.AddXmlSubItem(xmlWriter, subItemName, "BYTE", tcTypeDictionary, 8, subItemBitOffset);

                    subItemBitOffset += 8;
                }

                // write SafeOut-variable
                for (var byteApndx = 0; byteApndx < safeOutputsByteLength; byteApndx++)
                {
                    var subItemName = String.Format(NAME_FORMAT_SAFEOUTPUTBYTE, byteApndx);

                    this.AddXmlSubItem(xmlWriter, subItemName, "BYTE", tcTypeDictionary, 8, subItemBitOffset);

                    subItemBitOffset += 8;
                }
            }

            return xmlBuilder.ToString();
        }

        #endregion info data handling

        #region safe in-/out-data handling

        /// <summary>
        /// Any non-empty list qualifies; the IOs' sizes and types are not checked.
        /// </summary>
        private Boolean CanGetSafeIoXmlNameOrDecl(List<IAliasDeviceIO> ios)
        {
            return (ios.Count > 0);
        }

        /// <summary>
        /// Precondition: a non-empty list, as CanGetSafeIoXmlNameOrDecl reports; an empty list
        /// throws NotImplementedException. The checksum covers the plain declaration with an empty
        /// name. The size field is the byte-aligned total of all listed IOs, including those the
        /// declaration skips.
        /// </summary>
        private String GetSafeIoXmlName(List<IAliasDeviceIO> ios, IoDirection direction, TcTypeDictionary tcTypeDictionary)
        {
            if (ios.Count > 0)
            {
                var xmlDecl = this.GetSafeIoXmlDecl(ios, tcTypeDictionary, String.Empty);
                var xmlDeclBytes = this.XmlWriterSettings.Encoding.GetBytes(xmlDecl);
                var crc = this.CrcCalculator.ComputeChecksum(xmlDeclBytes);

                return String.Format(NAME_FORMAT_SAFEMESSAGE, this.CalculateCompleteBitSizeWordAligned(ios), crc);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// C-conform layout: BIT items become 8-bit BOOL items and BYTE items become 8-bit USINT
        /// items, while other types keep their own size. The declared size comes from
        /// CalculateCompleteBitSizeWordAlignedCConform over every IO passed in.
        /// </summary>
        private String GetSafeIoXmlDeclCConform(IEnumerable<IAliasDeviceIO> ios, TcTypeDictionary tcTypeDictionary, String name)
        {
            var xmlBuilder = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                this.StartXmlDataType(xmlWriter, name, this.CalculateCompleteBitSizeWordAlignedCConform(ios));

                var bitOffset = 0;

                foreach (var io in ios)
                {
                    var dataType = io.DataType;

                    // An IO with a blank type or a negative BitOffsData is skipped without moving
                    // bitOffset, so the next written item takes its place.
                    if (!String.IsNullOrWhiteSpace(dataType) && io.BitOffsData >= 0)
                    {
                        var bitSize = io.BitSize;
                        // An item whose size is a whole number of bytes starts on the next byte
                        // boundary once anything precedes it. A BIT whose BitSize is 1 is not
                        // aligned first, yet it still takes 8 bits. Example: a 3-bit item at 0, a
                        // BIT at 3, then a 16-bit INT at 11 rounded up to 16.
                        if (bitSize % 8 == 0 && bitOffset > 0)
                            bitOffset = ((bitOffset + 7) >> 3) * 8;

                        if (dataType == "BIT")
                        {
                            this.AddXmlSubItem(xmlWriter, io.Name, "BOOL", tcTypeDictionary, 8, bitOffset);
                            bitOffset += 8;
                        }
                        else if (dataType == "BYTE")
                        {
                            this.AddXmlSubItem(xmlWriter, io.Name, "USINT", tcTypeDictionary, 8, bitOffset);
                            bitOffset += 8;
                        }
                        else
                        {
                            this.AddXmlSubItem(xmlWriter, io.Name, dataType, tcTypeDictionary, bitSize, bitOffset);
                            bitOffset += bitSize;
                        }
                    }
                }
                this.EndXmlDataType(xmlWriter);
            }
            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Plain layout: each IO with a non-blank type and a non-negative BitOffsData is written
        /// with its own type and size. Byte-multiple items start on a byte boundary once the offset
        /// is non-zero, and smaller items pack right after the previous one. Skipped IOs take no
        /// place in the offsets but still count in the declared size.
        /// </summary>
        private String GetSafeIoXmlDecl(IEnumerable<IAliasDeviceIO> ios, TcTypeDictionary tcTypeDictionary, String name)
        {
            var xmlBuilder = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xmlBuilder, this.XmlWriterSettings))
            {
                this.StartXmlDataType(xmlWriter, name, this.CalculateCompleteBitSizeWordAligned(ios));

                var bitOffset = 0;

                foreach (var io in ios)
                {
                    var dataType = io.DataType;

                    if (!String.IsNullOrWhiteSpace(dataType) && io.BitOffsData >= 0)
                    {
                        var bitSize = io.BitSize;
                        if ((bitSize % 8 == 0) && (bitOffset > 0))
                            bitOffset = ((bitOffset + 7) >> 3) * 8;

                        this.AddXmlSubItem(xmlWriter, io.Name, dataType, tcTypeDictionary, bitSize, bitOffset);
                        bitOffset += bitSize;
                    }
                }
                this.EndXmlDataType(xmlWriter);
            }
            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Walks the IOs in order. An item whose size is a whole number of bytes is first moved to
        /// the next byte boundary, while any other item packs at the current bit. Example: sizes 1,
        /// 1, 8 and 3 give 1, then 2, then 2 rounded up to 8 plus 8 = 16, then 19. An empty list
        /// gives 0.
        /// </summary>
        private Int32 CalculateCompleteBitSizeWordAligned(IEnumerable<IAliasDeviceIO> ios)
        {
            int size = 0;

            foreach (var io in ios)
            {
                int bitSize = io.BitSize;

                if ((bitSize % 8) == 0)
                {
                    size = ((size + 7) >> 3) * 8;
                    size += bitSize;
                }
                else
                {
                    size += bitSize;
                }
            }
            // Final rounding to a whole byte turns 19 into 24. Both the safe-message name's size
            // field and the plain declaration's size use this value.
            size = ((size + 7) >> 3) * 8;

            return size;
        }

        /// <summary>
        /// Same walk as CalculateCompleteBitSizeWordAligned, except that any IO typed BIT counts as
        /// 8 bits. A BIT whose BitSize is a byte multiple is aligned first, and one that is not is
        /// added at the current bit. Example: BIT(1), BIT(1) and a 16-bit INT give 8, then 16, then
        /// 16 + 16 = 32.
        /// </summary>
        private Int32 CalculateCompleteBitSizeWordAlignedCConform(IEnumerable<IAliasDeviceIO> ios)
        {
            int size = 0;

            foreach (var io in ios)
            {
                int bitSize = io.BitSize;
                string dataType = io.DataType;

                if ((bitSize % 8) == 0)
                {
                    size = ((size + 7) >> 3) * 8;

                    if (dataType == "BIT")
                    {
                        size += 8;
                    }
                    else
                    {
                        size += bitSize;
                    }
                }
                else if (dataType == "BIT")
                {
                    size += 8;
                }
                else
                {
                    size += bitSize;
                }
            }
            // Rounded up to a whole byte, as in the plain variant. Both the C-conform
            // declaration's size and the OutSafeIOs bit sizes use this value.
            size = ((size + 7) >> 3) * 8;

            return size;
        }

        #endregion safe in-/out-data handling

        #endregion methods
        //----------------------------------------------------------------------
    }
}
