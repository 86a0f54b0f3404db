/*
 * Builds the complete connection parameter set of one safety alias device for a TwinSafe PLC and
 * returns a CRC over it, either for the uncoded values or for one of two coded channels.
 * GetSafeTSCComModuleCRC creates new parameter objects on every call. For each entry it registers
 * a symbolic sub-index with its object index and byte width, then stores that entry's uncoded
 * value under the same name string. Values come from the device's data type sizes, its mapping and
 * acknowledge settings, the project's saved group configs and alias directory, and helper methods
 * of the class; no instance state is written. The CRC is requested only after every entry has been
 * filled in. A small helper builds a relative DLL path from the project caption.
 */
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Abstract base class for all TwinSafe PLC projects.
    /// It provides methods corresponding to all CASE-Port variables that are specific to one TwinSafe PLC and need to be
    /// configured in the safety description (SD2-file).
    /// </summary>
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// Calculates the uncoded connection CRC accordingly to the description in the TwinSAFE documentation.
        /// </summary>
        /// <param name="safetyAliasDevice">The safety input or output device to calculate for.</param>
        /// <param name="groupObjectId">The addressed group GOID of the device.</param>
        /// <param name="channel">0 = uncoded, 1 = channel 1, 2 = channel 2, otherwise unsupported.</param>
        /// <returns>The CRC.</returns>
        /// <remarks>Ported from XML interface.</remarks>
        public UInt32 GetSafeTSCComModuleCRC(SafetyAliasDevice safetyAliasDevice, String groupObjectId, int channel)
        {
            // Only the coded input and output lengths further down read this object. Both branches
            // assign to the Debug-typed variable, so the Release variant must be assignable to it,
            // and the later CanGetBitSize and GetBitSize calls work the same way in either mode.
            SafetyAliasDeviceDataTypeExtDebug dataTypeExtensionDebug = null;
            // The debugging flag decides which data type extension supplies the coded sizes, so
            // switching modes can change SafetyInputsCodedLength and SafetyOutputsCodedLength and
            // therefore the returned CRC.
            if (this.mDebuggingMode)
            {
                dataTypeExtensionDebug = new SafetyAliasDeviceDataTypeExtDebug(safetyAliasDevice, this.mTscSafetyPLC);
            }
            else
            {
                dataTypeExtensionDebug = new SafetyAliasDeviceDataTypeExtRelease(safetyAliasDevice, this.mTscSafetyPLC);
            }
            // Nearly all entries go into this object, and its CRC methods produce the return value
            // at the end. The three objects below only receive the user data element types and the
            // user parameter bytes.
            CodedConnectionParameterTSC connectionParameter = new CodedConnectionParameterTSC(this, safetyAliasDevice);
            CodedConnectionSafeInUserDataElementsParameter connectionUserSafeInParameter =
                new CodedConnectionSafeInUserDataElementsParameter(this, safetyAliasDevice);
            CodedConnectionSafeOutUserDataElementsParameter connectionUserSafeOutParameter =
                new CodedConnectionSafeOutUserDataElementsParameter(this, safetyAliasDevice);
            CodedConnectionSafeUserParaParameter connectionUserParaParameter =
                new CodedConnectionSafeUserParaParameter(this, safetyAliasDevice);

            // These three locals are reused for every entry. Each step overwrites symbolicSubIndex
            // and index before it registers, so one entry's name or index never carries into the
            // next.
            string symbolicSubIndex = string.Empty;
            long portValue = 0;
            int index = 0;
            // verified to be 17
            // Note hexadecimal!
            symbolicSubIndex = "ConnectionInputsLength"; index = 0X11;
            // Registration ties the symbolic name to its object index and a DWORD width.
            // SetUncodedValue below has to use exactly the same string to fill that entry.
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SysImage))
            {
                // Bit sizes are rounded up to whole bytes with integer division. For example, 12
                // bits gives (12 + 7) / 8 = 2, 16 bits gives 23 / 8 = 2 and 17 bits gives 3.
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SysImage) + 7) / 8;
            }
            else
            {
                // A data type whose size cannot be worked out for this target writes a length of
                // 0, not an error.
                portValue = 0;
            }
            // The same byte length is computed again for SafetyParameters.SizeOfInputMessage under
            // index 0x91, so the two entries always carry equal values.
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 18
            // Note hexadecimal!
            symbolicSubIndex = "ConnectionOutputsLength"; index = 0X12;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SafetyProc))
            {
                // Same rounding up to whole bytes, here for the hardware output size.
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProc) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 19
            // Note hexadecimal!
            symbolicSubIndex = "ConnectionInfoLength"; index = 0X13;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SafetyDiag))
            {
                // Same rounding up to whole bytes, here for the info data size.
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyDiag) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 36
            // Note hexadecimal!
            symbolicSubIndex = "MapState"; index = 0X24;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            // Convert.ToInt64 turns the device's mapping setting into the long that the port value
            // expects. The three Map entries after this one follow the same pattern.
            portValue = Convert.ToInt64(safetyAliasDevice.MapState);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 37
            // Note hexadecimal!
            symbolicSubIndex = "MapDiag"; index = 0X25;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            portValue = Convert.ToInt64(safetyAliasDevice.MapDiag);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 38
            // Note hexadecimal!
            symbolicSubIndex = "MapInputs"; index = 0X26;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            portValue = Convert.ToInt64(safetyAliasDevice.MapInputs);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 39
            // Note hexadecimal!		
            symbolicSubIndex = "MapOutputs"; index = 0X27;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            portValue = Convert.ToInt64(safetyAliasDevice.MapOutputs);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 40
            // Note hexadecimal!
            symbolicSubIndex = "IsPartOfCRCDistribution"; index = 0X28;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            // In a safety aliasDevice, the PLC is a master, so in principal it should be involved.
            // However, this is intentionally not set usually because this way the DCE will only calculate the 
            // TwinSAFE checksum over the TwinSAFE checksums of the safety devices.
            // If a user wants to sync offline and online ESI contents, setting this and doing a full recalc for
            // the PLC should create the same PLC configuration when redoing this.
            bool isPartOfCRCDistribution = false;
            // Both conditions must hold: the safety PLC must be activated, and the device's SdsId
            // must be in the PLC's SdsIds list. In every other case the entry stays 0.
            if (mTscSafetyPLC.Activated && mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
            {
                isPartOfCRCDistribution = true;
            }
            // For a bool, Convert.ToInt64 gives 1 for true and 0 for false.
            portValue = Convert.ToInt64(isPartOfCRCDistribution);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 41
            // Note hexadecimal!
            symbolicSubIndex = "ModuleFaultIsComError"; index = 0X29;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            portValue = Convert.ToInt64(safetyAliasDevice.ModuleFaultIsComErr);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 50
            // Note hexadecimal!
            symbolicSubIndex = "ErrAckOffset"; index = 0X32;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // The offset stays 0 unless acknowledge is supported, it is linked to an alias device,
            // and that device is found and is a StandardAliasDevice.
            portValue = 0;
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    // Value1 of the acknowledge link is read as the alias device number.
                    // GetAliasDevice may return null, and the check below handles that.
                    AliasDevice aliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                    portValue = 0;
                    if (aliasDevice != null && aliasDevice is StandardAliasDevice)
                    {
                        // first: get the dev` slave input table
                        KeyValuePair<uint, Dictionary<uint, AliasDevice>> pair =
                            mBitOffsetStandartInputsPerGroup.First((KeyValuePair<uint, Dictionary<uint, AliasDevice>> p) =>
                            {
                                // The outer First picks the first group whose inner dictionary
                                // holds exactly one entry with the acknowledge device's SdsId.
                                // When no group qualifies, Enumerable.First throws
                                // InvalidOperationException, so a linked standard device must
                                // appear exactly once in some group.
                                return p.Value.Count((KeyValuePair<uint, AliasDevice> v) => { return v.Value.SdsId == aliasDevice.SdsId; }) == 1;
                            });

                        // second: retrieve the offset
                        KeyValuePair<uint, AliasDevice> x = pair.Value.First((KeyValuePair<uint, AliasDevice> kvp) => { return kvp.Value.SdsId == aliasDevice.SdsId; });
                        // The key of the matching inner dictionary entry becomes the ErrAckOffset
                        // value. The outer group key is not used.
                        portValue = x.Key;
                    }
                }
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 51
            // Note hexadecimal!
            symbolicSubIndex = "ErrAckGOID"; index = 0X33;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // Every saved group config is checked, and the last one whose caption equals the
            // device's own group caption wins. When none matches, portValue keeps whatever the
            // previous step left in it.
            foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.GroupConfig groupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                if (groupConfig.GroupNode.Caption == safetyAliasDevice.GroupNode.Caption)
                {
                    portValue = groupConfig.GroupGeneralConfig.GroupOrderId;                    
                }
            }
            // When an acknowledge device is linked, the GroupOrderId of that device's group
            // replaces the device's own group ID set above. If the alias lookup returns null, the
            // earlier value is kept.
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    AliasDevice aliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                    foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.GroupConfig groupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                    {
                        // Groups are matched by caption text, not by object identity, so two
                        // groups with the same caption would both match, and the later one in
                        // GroupConfigsSaved would win.
                        if (aliasDevice != null && groupConfig.GroupNode.Caption == aliasDevice.GroupNode.Caption)
                        {
                            portValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                        }
                    }
                }
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 48
            // Note hexadecimal!
            symbolicSubIndex = "ErrAckConnected"; index = 0X30;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            // This uses the same two conditions as the ErrAck blocks above. It is 1 even when the
            // alias lookup for Value1 would find nothing.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
            {
                portValue = 1;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 49
            // This value denotes whether a connection is standard (1), or special (0).
            // Note hexadecimal!
            symbolicSubIndex = "IsErrAckStandard"; index = 0X31;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.BOOL_Length);
            // The default is standard (1). It becomes 0 only when the linked acknowledge device has
            // any SafetyAny flag set.
            portValue = 1;
            // If acknowledge is not supported, the link is of another type, or the device is not
            // found, the default of 1 is kept.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
            {
                AliasDevice aliasDeviceErrAck = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                // SafetyAny is tested as a bit mask, so a single safety flag on the acknowledge
                // device is enough to mark the connection as special.
                if (aliasDeviceErrAck != null && (aliasDeviceErrAck.SafetyType & IoSafetyType.SafetyAny) != 0)
                {
                    portValue = 0;
                }
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 20
            // Note hexadecimal!
            symbolicSubIndex = "SafetyInputsUncodedLength"; index = 0X14;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // This and the next entry use the uncoded user safety targets of the device's own data
            // type, with the same round-up-to-bytes rule as above.
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.UserSafetyInpUncoded))
            {
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.UserSafetyInpUncoded) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 21
            // Note hexadecimal!
            symbolicSubIndex = "SafetyOutputsUncodedLength"; index = 0X15;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.UserSafetyOutUncoded))
            {
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.UserSafetyOutUncoded) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 22
            // Note hexadecimal!
            symbolicSubIndex = "SafetyInputsCodedLength"; index = 0X16;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // The coded lengths come from the mode-dependent extension created at the start, not
            // from safetyAliasDevice.DataType, so they may differ between debug and release builds
            // of the parameter set.
            if (dataTypeExtensionDebug.CanGetBitSize(DataTypeConversionTarget.UserSafetyInpCoded))
            {
                portValue = (dataTypeExtensionDebug.GetBitSize(DataTypeConversionTarget.UserSafetyInpCoded) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 23
            // Note hexadecimal!
            symbolicSubIndex = "SafetyOutputsCodedLength"; index = 0X17;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (dataTypeExtensionDebug.CanGetBitSize(DataTypeConversionTarget.UserSafetyOutCoded))
            {
                portValue = (dataTypeExtensionDebug.GetBitSize(DataTypeConversionTarget.UserSafetyOutCoded) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 115
            // Note hexadecimal!
            symbolicSubIndex = "IsTimingReference"; index = 0X73;
            // The entry is one USINT byte, holding 1 when the device is flagged as a safe timer
            // reference and 0 otherwise.
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.USINT_Length);
            // Determine whether it can be used as reference in theory.
            if (safetyAliasDevice.UseAsSafeTimerReference)
            {
                portValue = 1;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 118
            // Note hexadecimal!
            symbolicSubIndex = "CRCPolynom"; index = 0X76;
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.UINT_Length);
            // Only EsiFsoeAliasDevice instances supply a custom generator polynomial. Every other
            // device type writes 0 into this UINT entry.
            portValue = 0;
            if (safetyAliasDevice is EsiFsoeAliasDevice)
            {
                portValue = ((EsiFsoeAliasDevice)safetyAliasDevice).CustomGeneratorPolynomial;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);

            // verified to be 145
            // Note hexadecimal!
            index = 0X91;
            symbolicSubIndex = "SafetyParameters.ConnType";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // The connection type, SIL level, flags and user parameter size come from helper
            // methods of this class that receive the same device.
            portValue = ConnectionTypeAsIntegerValue(safetyAliasDevice);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.ProtocolVersion";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            // The protocol version is written as the fixed value 2 for every device.
            portValue = 2;
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.SilLevel";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            portValue = SilLevel(safetyAliasDevice);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.Flags";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            portValue = SafetyParametersFlags(safetyAliasDevice);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.SizeOfInputMessage";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // This repeats the ConnectionInputsLength calculation, and the output message size
            // below repeats ConnectionOutputsLength, so each pair always agrees.
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SysImage))
            {
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SysImage) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.SizeOfOutputMessage";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SafetyProc))
            {
                portValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProc) + 7) / 8;
            }
            else
            {
                portValue = 0;
            }
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.ConnId";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            // The connection number, safe address and watchdog are copied unchanged from the
            // device into WORD-sized entries.
            portValue = safetyAliasDevice.ConnectionNo;
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.SlaveAddress";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            portValue = safetyAliasDevice.SafeAddress;
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.LengthOfConnectionParameter";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            // The connection parameter length is the fixed value 2, whatever the device.
            portValue = 2;  // set to fix 2
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.WatchDog";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            portValue = safetyAliasDevice.Watchdog;
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            symbolicSubIndex = "SafetyParameters.SizeOfUserParaData";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.WORD_Length);
            // This size and the byte loop below both call helpers with the same device. The loop
            // writes one entry for each byte it gets, whatever number this size entry holds.
            portValue = SafeUserParamDataSize(safetyAliasDevice);
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // Fill user parameter data
            // verified to be 146
            // Note hexadecimal!
            index = 0X92;
            // The user parameter entries go into connectionUserParaParameter, not
            // connectionParameter. First comes a DWORD header entry at index 0x92, then one entry
            // per byte.
            symbolicSubIndex = "SafeUserPara";
            connectionUserParaParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // This counter numbers the byte entries from 0. For example, the bytes 0x0A and 0x0B
            // become SafeUserPara.SafeUserPara[0] = 10 and SafeUserPara.SafeUserPara[1] = 11.
            int andex = 0;
            foreach (byte b in SafeUserParamData(safetyAliasDevice))
            {
                symbolicSubIndex = "SafeUserPara.SafeUserPara[" + andex.ToString() + "]";
                portValue = b;
                // Each byte entry is registered at index 0x92 with BOOL_Length as its width before
                // its value is stored.
                connectionUserParaParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, 0X92, UCV_DataType.BOOL_Length);
                connectionUserParaParameter.SetUncodedValue(symbolicSubIndex, portValue);
                andex++;
            }
            // End fill user parameter data
            // verified to 25
            // Note hexadecimal!
            index = 0X19;
            symbolicSubIndex = "NumberOfSafeInUserDataElements";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // The count covers IOs that have any SafetyAny bit set, a non-blank DataType and
            // direction In. The DataType_n loops below use the same filter, so N counted inputs
            // give entries DataType_1 to DataType_N.
            portValue = safetyAliasDevice.IOs.Count((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&           // is safety type? Note: could be expressed also as io.SafetyType != IoSafetyType.NonSafe
                        !string.IsNullOrWhiteSpace(io.DataType) &&                  // data type needs to be set
                        io.Direction == IoDirection.In;                             // only inputs
            });
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // verified to be 32
            // Note hexadecimal!
            index = 0X20;
            symbolicSubIndex = "NumberOfSafeOutUserDataElements";
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // This is the output twin of the count above, and it matches the
            // SafeOutUserDataElements loops. When the count is 0, a single BIT placeholder entry
            // is still written below.
            portValue = safetyAliasDevice.IOs.Count((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&           // is safety type? Note: could be expressed also as io.SafetyType != IoSafetyType.NonSafe
                       !string.IsNullOrWhiteSpace(io.DataType) &&                   // data type needs to be set
                       io.Direction == IoDirection.Out;                             // only outputs
            });
            connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
            // Fill safe in user data elements
            // verified to be 33
            // Note hexadecimal!
            index = 0X21;
            // Filling the element types takes two passes. This first pass only registers
            // DataType_1, DataType_2 and so on at index 0x21 with USINT width, and the second pass
            // stores the values.
            int cIndex = 1;		// Corresponds to the XML IDs.
            foreach (IAliasDeviceIO aliasDeviceIO in safetyAliasDevice.IOs.Where((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&
                       !string.IsNullOrWhiteSpace(io.DataType) &&
                       io.Direction == IoDirection.In;
            }))
            {
                symbolicSubIndex = "SafeInUserDataElements.DataType_" + cIndex.ToString();
                connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.USINT_Length);
                cIndex++;
            }
            // Empty list -> special case SafetyAnyIn* for CPUs
            if (cIndex == 1)
            {
                // cIndex still being 1 means no input passed the filter. The placeholder
                // DataType_1 is then registered so the CPU case always has one element.
                symbolicSubIndex = "SafeInUserDataElements.DataType_" + cIndex.ToString();
                connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.USINT_Length);
            }
            // The counter is reset so the value pass reuses the names from the registration pass.
            // For example, three safe inputs give DataType_1 to DataType_3, cIndex ends at 4, and
            // no placeholder is added.
            cIndex = 1;		// Corresponds to the XML IDs.
            foreach (IAliasDeviceIO aliasDeviceIO in safetyAliasDevice.IOs.Where((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&
                       !string.IsNullOrWhiteSpace(io.DataType) &&
                       io.Direction == IoDirection.In;
            }))
            {
                // ConvertIoDataTypeStringToIntRepresentation turns each IO's type name into the
                // numeric code that is stored.
                symbolicSubIndex = "SafeInUserDataElements.DataType_" + cIndex.ToString();
                portValue = ConvertIoDataTypeStringToIntRepresentation(aliasDeviceIO.DataType);
                connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
                // The same code is mirrored into the safe-in user data object under the short name
                // without the SafeInUserDataElements prefix.
                connectionUserSafeInParameter.SetUncodedValue("DataType_" + cIndex.ToString(), portValue);
                cIndex++;
            }
            // Empty list -> special case SafetyAnyIn* for CPUs
            if (cIndex == 1)
            {
                symbolicSubIndex = "SafeInUserDataElements.DataType_" + cIndex.ToString();
                // With no safe inputs, the placeholder gets the numeric code of "BIT" in both
                // parameter objects.
                portValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
                connectionUserSafeInParameter.SetUncodedValue("DataType_" + cIndex.ToString(), portValue);
            }
            // End fill safe in data elements.
            // Fill safe out user data elements
            // verified to be equal to 34
            // Note hexadecimal!
            index = 0X22;
            // The outputs follow the same two-pass scheme as the inputs, here at index 0x22 with
            // the Direction Out filter.
            cIndex = 1;		// Corresponds to the XML IDs.
            foreach (IAliasDeviceIO aliasDeviceIO in safetyAliasDevice.IOs.Where((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&
                       !string.IsNullOrWhiteSpace(io.DataType) &&
                       io.Direction == IoDirection.Out;
            }))
            {
                symbolicSubIndex = "SafeOutUserDataElements.DataType_" + cIndex.ToString();
                connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.USINT_Length);
                cIndex++;
            }
            // Empty list -> special case SafetyAnyOut* for CPUs
            if (cIndex == 1)
            {
                symbolicSubIndex = "SafeOutUserDataElements.DataType_" + cIndex.ToString();
                connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.USINT_Length);
            }
            // Fill safe out user data elements
            cIndex = 1;		// Corresponds to the XML IDs.
            // The counter is reset again so the values land on the names registered by the loop
            // above.
            foreach (IAliasDeviceIO aliasDeviceIO in safetyAliasDevice.IOs.Where((IAliasDeviceIO io) =>
            {
                return ((io.SafetyType & IoSafetyType.SafetyAny) != 0) &&
                       !string.IsNullOrWhiteSpace(io.DataType) &&
                       io.Direction == IoDirection.Out;
            }))
            {
                symbolicSubIndex = "SafeOutUserDataElements.DataType_" + cIndex.ToString();
                portValue = ConvertIoDataTypeStringToIntRepresentation(aliasDeviceIO.DataType);
                connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
                connectionUserSafeOutParameter.SetUncodedValue("DataType_" + cIndex.ToString(), portValue);
                cIndex++;
            }
            // Empty list -> special case SafetyAnyOut* for CPUs
            if (cIndex == 1)
            {
                symbolicSubIndex = "SafeOutUserDataElements.DataType_" + cIndex.ToString();
                // With no safe outputs, DataType_1 gets the "BIT" code in both the main object and
                // the safe-out user data object.
                portValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                connectionParameter.SetUncodedValue(symbolicSubIndex, portValue);
                connectionUserSafeOutParameter.SetUncodedValue("DataType_" + cIndex.ToString(), portValue);
            }
            // End fill safe out data elements
            // Final fill safe out user data elements, includes CRCs.
            symbolicSubIndex = "CRC";
            // verified to be 35
            // Note hexadecimal!				
            index = 0X23;
            // The CRC entry itself is registered at 0x23 but gets no value here before the
            // calculation runs.
            connectionParameter.SetIndexAndDataTypeByteLength(symbolicSubIndex, index, UCV_DataType.DWORD_Length);
            // Channel 0 asks for the uncoded CRC, while 1 and 2 ask for the CRC of the matching
            // coded channel. Any other channel number returns 0 after all parameters have been
            // built.
            if (channel == 0)
            {
                return connectionParameter.CalculateUncodedParametersCrc();
            }
            else if (channel == 1)
            {
                return connectionParameter.CalculateCodedChannel1ParametersCrc();
            }
            else if (channel == 2)
            {
                return connectionParameter.CalculateCodedChannel2ParametersCrc();
            }
            //should never be reached
            return 0;
        }

        /// <summary>
        /// Builds a relative path from a fixed TcSafePLC folder, the safety project's caption and
        /// the application name with a .dll extension.
        /// </summary>
        private string GetUserApplicationDLLPath(string applicationName)
        {
            // The first separator is a literal backslash and the second is
            // Path.DirectorySeparatorChar. For example, caption "Proj" and name "App" give
            // TcSafePLC\Proj\App.dll on Windows.
            return "TcSafePLC\\" +
                 mSafetyProjectNode.Caption + Path.DirectorySeparatorChar.ToString() +
                  applicationName + ".dll";
        }
    }
}
