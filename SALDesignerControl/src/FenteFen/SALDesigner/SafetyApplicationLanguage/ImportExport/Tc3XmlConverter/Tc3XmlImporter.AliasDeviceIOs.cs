/*
 * Imports the I/O layout of one alias device from TwinCAT 3 XML PDO data into the designer's
 * alias-device model. The single method branches on the target device: a device with a
 * customizable process image gets its data IOs rebuilt from the PDO items, with message size and
 * bit offsets derived per protocol. Custom FSoE, PROFIsafe, ESI and legacy KL devices keep their
 * existing IOs and only take names (for ESI also mappings or map info) from PDO items at a
 * matching bit offset. In each direction one PDO is read, RxPdos for inputs and TxPdos for
 * outputs, and problems are gathered in the returned ConversionMessages.
 */
using System.Xml.Serialization;
using System.IO;
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Transfers the PDO contents of the XML alias device onto safetyAlias, which is changed in
        /// place; the result only carries import messages. A direction is processed only when
        /// exactly one PDO is present for it, so zero or several PDOs leave that direction
        /// untouched without any message.
        /// </summary>
        private ConversionMessages InitializeAliasDeviceIOs(SafetyAliasDevice aliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice safetyAlias)
        {
            // Collects the messages of this import; only the customizable branch adds to it, so
            // the other branches always return it as created here.
            ConversionMessages messages = new ConversionMessages();
            // The interface check comes first, so a device implementing
            // ICustomizableProcessImageAliasDevice takes this path whatever its Type, and the
            // type-based branches below only see devices without it.
            if (safetyAlias is ICustomizableProcessImageAliasDevice customProcessImageAliasDevice)
            {
                // iterate over both In and Out IoDirections
                foreach (IoDirection ioDirection in new IoDirection[] { IoDirection.In, IoDirection.Out })
                {
                    // Stays null when the PDO list for this direction is not specified, which
                    // makes the check below skip the direction.
                    IEnumerable<Pdo> correspondingPdos = null;
                    switch (ioDirection)
                    {
                        // Inputs are read from the RxPdos and outputs from the TxPdos.
                        case IoDirection.In:
                            if (aliasDevice.RxPdosSpecified) { correspondingPdos = aliasDevice.RxPdos; }                            
                            break;
                        case IoDirection.Out:
                            if (aliasDevice.TxPdosSpecified) { correspondingPdos = aliasDevice.TxPdos; }                            
                            break;
                        default:
                            // Unreachable as long as the loop array holds only In and Out; it
                            // guards against that array being extended.
                            throw new NotImplementedException(String.Format("Direction '{0}' not implemented yet.", ioDirection));
                    }

                    // if there is a RxPdo or TxPdo for the current iteration's direction:
                    if (null != correspondingPdos && 1 == correspondingPdos.Count())
                    {
                        // The count check above guarantees exactly one element here.
                        Pdo pdo = correspondingPdos.ElementAt(0);

                        if (!pdo.BitSizeSpecified)
                        {
                            // The alias name from the XML is preferred for the message, falling
                            // back to the name of the device in the model.
                            ImportMessages.PdoBitSizeNotSpecified(messages, aliasDevice.AliasNameSpecified ? aliasDevice.AliasName : safetyAlias.Name, ioDirection == IoDirection.In);
                        }
                        // Checked before any size arithmetic, so a recorded failure stops the
                        // import before the unspecified BitSize is used.
                        if (messages.Failed) { return messages; }

                        // messageSize is the payload size in bits that the device must accept, and
                        // calculateBitOffsMessage turns a PDO bit offset into an offset within
                        // that payload.
                        int messageSize = 0;
                        Func<int, int> calculateBitOffsMessage = null;
                        switch (safetyAlias.Type.Type)
                        {
                            // Subtracts 24 bits of frame overhead and keeps half of the remainder,
                            // in whole 8-bit steps. Example: BitSize 56 gives ((56 - 24) / 16) * 8
                            // = 16; BitSize 60 also gives 16 because the integer division
                            // truncates. The offset function removes the first 8 bits and 16 bits
                            // for each full 32-bit block passed: offset 8 maps to 0, 16 to 8, 40
                            // to 32 - 16 = 16, 48 to 24.
                            case AliasDeviceTypeEnum.CustomFSoE:
                                messageSize = ((pdo.BitSize - 24) / 16) * 8;
                                calculateBitOffsMessage = (int bitOffsMessage) => bitOffsMessage - 8
                                    - ((bitOffsMessage - 8) / 32) * 16;
                                break;
                            // Subtracts a fixed 32 bits, so BitSize 64 gives a 32-bit payload;
                            // item offsets are used unchanged.
                            case AliasDeviceTypeEnum.PROFIsafe:
                                messageSize = pdo.BitSize - 32;
                                calculateBitOffsMessage = (int bitOffsMessage) => bitOffsMessage;
                                break;
                            default:
                                throw new NotImplementedException(String.Format("AliasDevice type '{0}' not implemented yet.", safetyAlias.Type.Type));    // Esi and LegacyKL are handled in else-if below!
                        }

                        // The derived size must be one the device offers for this direction;
                        // otherwise the PDO size is reported and the direction is not imported.
                        if (!customProcessImageAliasDevice.GetPossibleMessageDataSizes(ioDirection, true).Contains(messageSize))
                        {
                            ImportMessages.PdoBitSizeNotSupportedBySafetyAliasDevice(messages, aliasDevice.AliasNameSpecified ? aliasDevice.AliasName : safetyAlias.Name, ioDirection == IoDirection.In, pdo.BitSize);
                        }
                        if (messages.Failed) { return messages; }

                        // Built fresh for each direction and passed to the device together with
                        // the size in a single call.
                        List<IAliasDeviceIO> ioList = new List<IAliasDeviceIO>();
                        foreach (PdoItem pdoItem in pdo)
                        {
                            // Items lacking a name, type or bit offset are dropped without a
                            // message.
                            if (pdoItem.NameSpecified && pdoItem.TypeSpecified && pdoItem.BitOffsSpecified)
                            {
                                // An explicit BitSize wins; otherwise the size implied by the
                                // item's data type is used.
                                int bitSize = pdoItem.BitSizeSpecified ? pdoItem.BitSize : TypeEnumExtensions.GetBitSize(pdoItem.Type);
                                int bitOffsMessage = calculateBitOffsMessage(pdoItem.BitOffs);
                                bool isSafeTimer = pdoItem.IsSafeTimerSpecified ? pdoItem.IsSafeTimer : false;
                                // Every imported IO is created with safety type SafetySil3; the
                                // type is stored as the enum's name string.
                                var io = new CustomizableProcessImageIO(pdoItem.Name, ioDirection, IoSafetyType.SafetySil3, bitSize, pdoItem.Type.ToString(), bitOffsMessage, isSafeTimer, false, false);
                                ioList.Add(io);
                            }
                        }

                        // Called even when every item was skipped, in which case the device
                        // receives an empty list with the validated size.
                        customProcessImageAliasDevice.SetDataIOs(ioDirection, messageSize, ioList);

                    }

                }
            }

            else if (safetyAlias.Type.Type == AliasDeviceTypeEnum.CustomFSoE)
            {
                // From here on the branches do not create IOs: they rename existing ones whose
                // direction and BitOffsMessage match the PDO item's BitOffs, compared directly
                // without any conversion. Items without a match are ignored, and only the first
                // match is renamed.
                CustomFsoeAliasDevice customFsoeAliasDevice = safetyAlias as CustomFsoeAliasDevice;
                if (aliasDevice.RxPdosSpecified && (1 == aliasDevice.RxPdos.Count()))
                {
                    RxPdo rxPdo = aliasDevice.RxPdos.ElementAt(0);
                    // Converts the PDO bit size to whole bytes, rounding up: 17 bits give (17 + 7)
                    // / 8 = 3 bytes.
                    customFsoeAliasDevice.InputMessageSize = (rxPdo.BitSize + 7) / 8;
                    foreach (PdoItem pdoItem in rxPdo)
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            // Yields null both when no IO matches and when the match is not a
                            // CustomSafetyAliasDeviceIO, and both cases are skipped below.
                            CustomSafetyAliasDeviceIO correspondingIoItem = customFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.In) && x.BitOffsMessage == pdoItem.BitOffs) as CustomSafetyAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                correspondingIoItem.Name = pdoItem.Name;
                            }
                        }
                    }
                }

                // Same as the input side, using the single TxPdo for the output message size and
                // names.
                if (aliasDevice.TxPdosSpecified && (1 == aliasDevice.TxPdos.Count()))
                {
                    TxPdo txPdo = aliasDevice.TxPdos.ElementAt(0);
                    customFsoeAliasDevice.OutputMessageSize = (txPdo.BitSize + 7) / 8;
                    foreach (PdoItem pdoItem in txPdo)
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            CustomSafetyAliasDeviceIO correspondingIoItem = customFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.Out) && x.BitOffsMessage == pdoItem.BitOffs) as CustomSafetyAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                correspondingIoItem.Name = pdoItem.Name;
                            }
                        }
                    }
                }
            }
            else if (safetyAlias.Type.Type == AliasDeviceTypeEnum.PROFIsafe)
            {
                // Same handling as the custom FSoE branch, applied to a ProfiSafeAliasDevice.
                ProfiSafeAliasDevice profiSafeAliasDevice = safetyAlias as ProfiSafeAliasDevice;
                if (aliasDevice.RxPdosSpecified && (1 == aliasDevice.RxPdos.Count()))
                {

                    RxPdo rxPdo = aliasDevice.RxPdos.ElementAt(0);
                    // Bits rounded up to bytes as in the custom FSoE branch.
                    profiSafeAliasDevice.InputMessageSize = (rxPdo.BitSize + 7) / 8;
                    foreach (PdoItem pdoItem in rxPdo)
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            CustomSafetyAliasDeviceIO correspondingIoItem = profiSafeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.In) && (x.BitOffsMessage == pdoItem.BitOffs)) as CustomSafetyAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                correspondingIoItem.Name = pdoItem.Name;
                            }
                        }
                    }
                }

                if (aliasDevice.TxPdosSpecified && (1 == aliasDevice.TxPdos.Count()))
                {
                    TxPdo txPdo = aliasDevice.TxPdos.ElementAt(0);
                    // Output size in bytes, rounded up from the TxPdo bit size.
                    profiSafeAliasDevice.OutputMessageSize = (txPdo.BitSize + 7) / 8;
                    foreach (PdoItem pdoItem in txPdo)
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            CustomSafetyAliasDeviceIO correspondingIoItem = profiSafeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.Out) && (x.BitOffsMessage == pdoItem.BitOffs)) as CustomSafetyAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                correspondingIoItem.Name = pdoItem.Name;
                            }
                        }
                    }
                }
            }
            else if (safetyAlias.Type.Type == AliasDeviceTypeEnum.Esi)
            {
                // ESI devices either take the PDO as a new mapping of mappable items or, when that
                // does not apply, get their existing IOs renamed.
                EsiFsoeAliasDevice esiFsoeAliasDevice = safetyAlias as EsiFsoeAliasDevice;

                if (aliasDevice.RxPdosSpecified && (1 == aliasDevice.RxPdos.Count()))
                {
                    RxPdo rxPdo = aliasDevice.RxPdos.ElementAt(0);

                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Pdo mappablePdo;
                    IEnumerable<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> mappableItems;
                    // Asks the device for the mappable PDO and its items for the input side; the
                    // out values are read in the condition below.
                    bool hasMappablePdos = esiFsoeAliasDevice.GetMappableItems(IoDirection.In, isInitialLoad: false, mappablePdo: out mappablePdo, mappableItems: out mappableItems);

                    // The mapping path is taken only when a mappable PDO exists, is not fixed,
                    // offers items, the device cannot have internal IOs and its type is not one
                    // handled by the Ax5805 mapping dialog; every other case falls through to
                    // renaming.
                    if (hasMappablePdos && !mappablePdo.IsFixed && mappableItems.Count() > 0 && !esiFsoeAliasDevice.CanHaveInternalIOs && !Ax5805IoMappingDialog.SupportedTypes.Contains(esiFsoeAliasDevice.Type))
                    {
                        List<Tuple<string, UInt32>> entries = new List<Tuple<string, UInt32>>();
                        foreach (PdoItem pdoItem in rxPdo)
                        {
                            // Mapping entries are keyed by object index, sub-index and size, so
                            // BitOffs is not needed here but all four of these fields are.
                            if (pdoItem.NameSpecified && pdoItem.IndexSpecified && pdoItem.SubIndexSpecified && pdoItem.BitSizeSpecified)
                            {
                                // Packs the index into the upper 16 bits, the sub-index into the
                                // next 8 and the bit size into the low 8, as long as the last two
                                // each fit in 8 bits. Example: index 0x7000, sub-index 1 and 8
                                // bits give 0x70000108.
                                UInt32 index = (UInt32)((pdoItem.Index << 16) + (pdoItem.SubIndex << 8) + pdoItem.BitSize);
                                entries.Add(Tuple.Create<string, UInt32>(pdoItem.Name, index));
                            }
                        }
                        esiFsoeAliasDevice.SetMappings(IoDirection.In, entries);
                    }
                    else
                    {
                        foreach (PdoItem pdoItem in rxPdo)
                        {
                            if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                            {
                                // A locally linked device that can have internal IOs is matched
                                // against InternalIOs, and there MapInfoData is taken over as
                                // well; any other device is matched against its regular IOs.
                                if (esiFsoeAliasDevice.LinkingMode == LinkingModeEnum.Local && esiFsoeAliasDevice.CanHaveInternalIOs)
                                {
                                    EsiFsoeAliasDeviceIO correspondingIoItem = esiFsoeAliasDevice.InternalIOs.FirstOrDefault(x => (x.Direction == IoDirection.In) && x.BitOffsMessage == pdoItem.BitOffs) as EsiFsoeAliasDeviceIO;
                                    if (correspondingIoItem != null)
                                    {
                                        // IOs typed ProtocolData or Unknown keep their names, so
                                        // only data IOs are renamed.
                                        if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                        {
                                            correspondingIoItem.Name = pdoItem.Name;
                                            if (pdoItem.MapInfoDataSpecified)
                                            {
                                                correspondingIoItem.MapInfoData = pdoItem.MapInfoData;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Regular IO path: only the name is taken over, never map
                                    // info.
                                    EsiFsoeAliasDeviceIO correspondingIoItem = esiFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.In) && x.BitOffsMessage == pdoItem.BitOffs) as EsiFsoeAliasDeviceIO;
                                    if (correspondingIoItem != null)
                                    {
                                        if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                        {
                                            correspondingIoItem.Name = pdoItem.Name;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                // Output side of the ESI branch, identical to the input side apart from using the
                // TxPdo and IoDirection.Out.
                if (aliasDevice.TxPdosSpecified && (1 == aliasDevice.TxPdos.Count()))
                {
                    TxPdo txPdo = aliasDevice.TxPdos.ElementAt(0);

                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Pdo mappablePdo;
                    IEnumerable<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> mappableItems;
                    bool hasMappablePdos = esiFsoeAliasDevice.GetMappableItems(IoDirection.Out, isInitialLoad: false, mappablePdo: out mappablePdo, mappableItems: out mappableItems);

                    // Same mapping conditions as for inputs, now evaluated for the output
                    // direction.
                    if (hasMappablePdos && !mappablePdo.IsFixed && mappableItems.Count() > 0 && !esiFsoeAliasDevice.CanHaveInternalIOs && !Ax5805IoMappingDialog.SupportedTypes.Contains(esiFsoeAliasDevice.Type))
                    {
                        List<Tuple<string, UInt32>> entries = new List<Tuple<string, UInt32>>();
                        foreach (PdoItem pdoItem in txPdo)
                        {
                            if (pdoItem.NameSpecified && pdoItem.IndexSpecified && pdoItem.SubIndexSpecified && pdoItem.BitSizeSpecified)
                            {
                                UInt32 index = (UInt32)((pdoItem.Index << 16) + (pdoItem.SubIndex << 8) + pdoItem.BitSize);
                                entries.Add(Tuple.Create<string, UInt32>(pdoItem.Name, index));
                            }
                        }
                        esiFsoeAliasDevice.SetMappings(IoDirection.Out, entries);
                    }
                    else
                    {
                        // Renaming path for outputs when the mapping conditions do not hold.
                        foreach (PdoItem pdoItem in txPdo)
                        {
                            if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                            {
                                // The linking mode and internal-IO capability decide the IO list
                                // for each item, just as for inputs.
                                if (esiFsoeAliasDevice.LinkingMode == LinkingModeEnum.Local && esiFsoeAliasDevice.CanHaveInternalIOs)
                                {
                                    EsiFsoeAliasDeviceIO correspondingIoItem = esiFsoeAliasDevice.InternalIOs.FirstOrDefault(x => (x.Direction == IoDirection.Out) && x.BitOffsMessage == pdoItem.BitOffs) as EsiFsoeAliasDeviceIO;
                                    if (correspondingIoItem != null)
                                    {
                                        if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                        {
                                            correspondingIoItem.Name = pdoItem.Name;
                                            if (pdoItem.MapInfoDataSpecified)
                                            {
                                                correspondingIoItem.MapInfoData = pdoItem.MapInfoData;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    EsiFsoeAliasDeviceIO correspondingIoItem = esiFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.Out) && x.BitOffsMessage == pdoItem.BitOffs) as EsiFsoeAliasDeviceIO;
                                    if (correspondingIoItem != null)
                                    {
                                        if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                        {
                                            correspondingIoItem.Name = pdoItem.Name;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (safetyAlias.Type.Type == AliasDeviceTypeEnum.LegacyKL)
            {
                // Unlike the other type-based branches, no message sizes are set here from the PDO
                // bit size.
                LegacyKlFsoeAliasDevice legacyKlFsoeAliasDevice = safetyAlias as LegacyKlFsoeAliasDevice;
                // Called before the PDO loops, which search legacyKlFsoeAliasDevice.IOs for
                // matches.
                legacyKlFsoeAliasDevice.InitializeIO();
                if (aliasDevice.RxPdosSpecified && (1 == aliasDevice.RxPdos.Count()))
                {
                    // The single RxPdo is enumerated directly; its own BitSize is not used.
                    foreach (PdoItem pdoItem in aliasDevice.RxPdos.ElementAt(0))
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            LegacyKlFsoeAliasDeviceIO correspondingIoItem = legacyKlFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.In) && x.BitOffsMessage == pdoItem.BitOffs) as LegacyKlFsoeAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                // As for ESI devices, ProtocolData and Unknown IOs keep their
                                // names.
                                if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                {
                                    correspondingIoItem.Name = pdoItem.Name;
                                }
                            }
                        }
                    }
                }

                if (aliasDevice.TxPdosSpecified && (1 == aliasDevice.TxPdos.Count()))
                {
                    // Output items are matched against IOs with direction Out at the same offset.
                    foreach (PdoItem pdoItem in aliasDevice.TxPdos.ElementAt(0))
                    {
                        if (pdoItem.BitOffsSpecified && pdoItem.NameSpecified)
                        {
                            LegacyKlFsoeAliasDeviceIO correspondingIoItem = legacyKlFsoeAliasDevice.IOs.FirstOrDefault(x => (x.Direction == IoDirection.Out) && x.BitOffsMessage == pdoItem.BitOffs) as LegacyKlFsoeAliasDeviceIO;
                            if (correspondingIoItem != null)
                            {
                                if (correspondingIoItem.SafetyType != IoSafetyType.ProtocolData && correspondingIoItem.SafetyType != IoSafetyType.Unknown)
                                {
                                    correspondingIoItem.Name = pdoItem.Name;
                                }
                            }
                        }
                    }
                }
            }
            // Also reached when no branch applies to the device type, in which case nothing is
            // changed and the messages are empty.
            return messages;
        }
    }
}
