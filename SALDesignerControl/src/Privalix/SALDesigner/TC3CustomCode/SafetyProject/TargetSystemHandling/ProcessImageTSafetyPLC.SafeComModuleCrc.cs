/*
 * Computes a 32-bit checksum over the configuration parameters of one safety alias device, for
 * distribution to a safe communication module. GetSafeComModuleCRC fills a
 * CodedConnectionParameter one entry at a time: it registers a name with a numeric index and a
 * byte width, then sets that entry's uncoded value. Values come from the device, from the
 * target-system settings in mTscSafetyPLC, from the group configurations and alias directory of
 * mSafetyProjectNode, and from mBitOffsetStandartInputsPerGroup. The channel argument then selects
 * the uncoded CRC or the CRC of coded channel 1 or 2.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System;
using System.Linq;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    // Represents a process image for any TSafePLC target system.
    // This class can really be seen as a blueprint for any TSafePLC target system.
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        #region generate CRCs

        // Calculate checksum for elements shall be distributed to safe communications modules
        public uint GetSafeComModuleCRC(SafetyAliasDevice safetyAliasDevice, string groupObjectId, int channel)
        {
            // Only the coded input and output lengths further down are read from this object.
            // mDebuggingMode picks which variant is built, and the Release type must be assignable
            // to the Debug-typed variable.
            SafetyAliasDeviceDataTypeExtDebug safetyAliasDeviceDataTypesExt;
            if (mDebuggingMode)
                safetyAliasDeviceDataTypesExt = new SafetyAliasDeviceDataTypeExtDebug(safetyAliasDevice, this.mTscSafetyPLC);
            else
                safetyAliasDeviceDataTypesExt = new SafetyAliasDeviceDataTypeExtRelease(safetyAliasDevice, this.mTscSafetyPLC);

            // crc calc
            var checksumParameterUncoded = new CodedConnectionParameter(this, safetyAliasDevice);      
            // These three objects receive side copies of the user-parameter bytes and the safe
            // in/out data-type codes. The value returned at the end is calculated from
            // checksumParameterUncoded alone.
            var checksumParameterUncodedSafeInUserDataElements = new CodedConnectionSafeInUserDataElementsParameter(this, safetyAliasDevice);
            var checksumParameterUncodedSafeOutUserDataElements = new CodedConnectionSafeOutUserDataElementsParameter(this, safetyAliasDevice);
            var checksumParameterUncodedSafeUserPara = new CodedConnectionSafeUserParaParameter(this, safetyAliasDevice);

            // name, uncodedValue and numericId are scratch variables reused for every entry. A
            // value stays in place until the next assignment, so an entry whose branches all skip
            // assignment inherits the previous entry's value.
            string name = string.Empty;
            long uncodedValue = 0L;
            int numericId = 0;

            // uncoded
            name = "ConnectionInputsLength";
            numericId = 17;
            // Every entry follows the same two steps: register the name with its index and byte
            // width (here 4 bytes), then set the value under exactly the same name.
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // Bit sizes are rounded up to whole bytes with (bits + 7) / 8. For example, 9 bits
            // gives 16 / 8 = 2 bytes, 8 bits gives 15 / 8 = 1 and 0 bits gives 0. When the size
            // cannot be determined, the length is 0.
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.inp))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.inp) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ConnectionOutputsLength";
            numericId = 18;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.outp))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.outp) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ConnectionInfoLength";
            numericId = 19;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ext))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ext) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "MapState";
            numericId = 36;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            // The four Map* entries are 1 byte wide and take the device's settings converted to
            // Int64.
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapState);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "MapDiag";
            numericId = 37;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapDiag);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "MapInputs";
            numericId = 38;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapInputs);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "MapOutputs";
            numericId = 39;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapOutputs);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "IsPartOfCRCDistribution";
            numericId = 40;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            var isPartOfDistribution = false;

            // The flag is set only when the target system is activated and its SdsIds list
            // contains this device's SdsId. In every other case, including when the target is
            // deactivated, it stays false.
            if (this.mTscSafetyPLC.Activated)
            {
                if (this.mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
                    isPartOfDistribution = true;
            }

            // Convert.ToInt64 turns the bool into 1 or 0.
            uncodedValue = Convert.ToInt64(isPartOfDistribution);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ModuleFaultIsComError";
            numericId = 41;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.ModuleFaultIsComErr);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ErrAckOffset";
            numericId = 50;
            // ErrAckOffset is 4 bytes wide and defaults to 0.
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            uncodedValue = 0L;

            // A non-zero offset needs all of the following: error acknowledge supported, a link of
            // type AliasDevice, a linked device that resolves, and a linked device that is a
            // StandardAliasDevice.
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    // Value1 holds the linked alias device's id and is converted to Int32 for the
                    // directory lookup.
                    var link = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1)); // link can be null if reference is invalid
                    uncodedValue = 0L;

                    // only handle link if it is correctly defined
                    if (link != null)
                    {
                        // only take standard devices
                        if (link is StandardAliasDevice)
                        {
                            // filter out all standard devices
                            var standardAliasDeviceInputsDictionary = this.mBitOffsetStandartInputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == link.SdsId) == 1);
                            // The outer First picks the first group whose dictionary holds exactly
                            // one entry with the linked SdsId, and this First takes that entry.
                            // Its key becomes the offset value. If no group has exactly one such
                            // entry, First throws InvalidOperationException.
                            var item = standardAliasDeviceInputsDictionary.Value.First(kvp => kvp.Value.SdsId == link.SdsId);
                            uncodedValue = item.Key;
                        }
                    }
                }
            }

            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ErrAckGOID";
            numericId = 51;
            // ErrAckGOID is 4 bytes wide and carries a group order id.
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);

            // The device's own group is found by comparing captions. If several saved configs
            // match, the last one wins. If none match, uncodedValue is not reassigned here.
            foreach (GroupConfig item in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                if (item.GroupNode.Caption == safetyAliasDevice.GroupNode.Caption)
                {
                    uncodedValue = item.GroupGeneralConfig.GroupOrderId;
                }
            }

            // When a linked alias device exists, the order id of the linked device's group
            // overrides the one found above. The same caption comparison is used, and the last
            // match again wins.
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    var link = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));

                    foreach (var item in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                    {
                        // If the link does not resolve, nothing is overridden and the device's own
                        // group order id stays.
                        if (link != null && item.GroupNode.Caption == link.GroupNode.Caption)
                        {
                            uncodedValue = item.GroupGeneralConfig.GroupOrderId;
                        }
                    }
                }
            }

            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "ErrAckConnected";
            numericId = 48;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);

            // ErrAckConnected is 1 only when error acknowledge is supported and the link type is
            // AliasDevice. Every other combination gives 0. Whether the linked device actually
            // resolves is not checked here.
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    uncodedValue = 1L;
                }
                else
                {
                    uncodedValue = 0L;
                }
            }
            else
            {
                uncodedValue = 0L;
            }

            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "IsErrAckStandard";
            numericId = 49;
            // IsErrAckStandard is a 1-byte flag.
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            
            // default is true
            uncodedValue = 1L;

            // A linked device with any SafetyAny flag set clears it to 0.
            if (safetyAliasDevice.IsComErrAckSupported)
            {
                if (safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                {
                    var link = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));

                    if (link != null && (link.SafetyType & IoSafetyType.SafetyAny) != 0)
                    {
                        uncodedValue = 0;
                    }
                }
            }

            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyInputsUncodedLength";
            numericId = 20;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // The uncoded safety lengths are read from the device's own DataType. The coded
            // lengths that follow use the debug or release extension chosen at the start.
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.inpUnCodedSf))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.inpUnCodedSf) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyOutputsUncodedLength";
            numericId = 21;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.outpUnCodedSf))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.outpUnCodedSf) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyInputsCodedLength";
            numericId = 22;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // Same rounding as above. For example, a coded input of 33 bits gives (33 + 7) / 8 = 5
            // bytes.
            if (safetyAliasDeviceDataTypesExt.CanGetBitSize(DataTypeConversionTarget.inpCoded))
                uncodedValue = (safetyAliasDeviceDataTypesExt.GetBitSize(DataTypeConversionTarget.inpCoded) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyOutputsCodedLength";
            numericId = 23;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            if (safetyAliasDeviceDataTypesExt.CanGetBitSize(DataTypeConversionTarget.outpCoded))
                uncodedValue = (safetyAliasDeviceDataTypesExt.GetBitSize(DataTypeConversionTarget.outpCoded) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "IsTimingReference";
            numericId = 115;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            // 1 marks the device as the safe timer reference, otherwise 0.
            if (safetyAliasDevice.UseAsSafeTimerReference)
                uncodedValue = 1L;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "TimerOffset";
            numericId = 118;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            uncodedValue = 0L;
            // TimerOffset is 2 bytes wide. It stays 0 unless the device is the timer reference, in
            // which case TimerByteOffset supplies the value.
            if (safetyAliasDevice.UseAsSafeTimerReference)
                uncodedValue = TimerByteOffset(safetyAliasDevice);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);

            // All SafetyParameters.* entries share index 145 and are told apart by name. Their
            // widths are 4, 2, 4, 4, 4, 4, 2, 2, 2, 2 and 2 bytes, 32 bytes in total.
            numericId = 145;
            name = "SafetyParameters.ConnType";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // ConnectionTypeAsIntegerValue, SilLevel and SafetyParametersFlags each reduce the
            // device's settings to one integer.
            uncodedValue = ConnectionTypeAsIntegerValue(safetyAliasDevice);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.ProtocolVersion";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            uncodedValue = 2L; // always has to be 2
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.SilLevel";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            uncodedValue = SilLevel(safetyAliasDevice);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.Flags";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            uncodedValue = SafetyParametersFlags(safetyAliasDevice);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.SizeOfInputMessage";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // This uses the same input byte-length calculation as ConnectionInputsLength, so both
            // entries carry the same number. The output size below likewise matches
            // ConnectionOutputsLength.
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.inp))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.inp) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.SizeOfOutputMessage";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.outp))
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.outp) + 7) / 8;
            else
                uncodedValue = 0L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.ConnId";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            // ConnId and SlaveAddress are 2-byte entries taken directly from the device's
            // connection number and safe address.
            uncodedValue = safetyAliasDevice.ConnectionNo; // connection number
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.SlaveAddress";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            uncodedValue = safetyAliasDevice.SafeAddress;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.LengthOfConnectionParameter";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            // LengthOfConnectionParameter is a fixed 2.
            uncodedValue = 2L;
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.WatchDog";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            uncodedValue = safetyAliasDevice.Watchdog; // watchdog
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
            name = "SafetyParameters.SizeOfUserParaData";
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 2);
            // The size comes from SafeUserParamDataSize. The individual bytes are enumerated
            // separately from SafeUserParamData below.
            uncodedValue = SafeUserParamDataSize(safetyAliasDevice);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);

            numericId = 146;
            name = "SafeUserPara";
            // Index 146 is registered first as a 4-byte SafeUserPara entry on its own parameter
            // object. Then one 1-byte entry is added per element, all under the same index.
            checksumParameterUncodedSafeUserPara.SetIndexAndDataTypeByteLength(name, numericId, 4);
            var i = 0;
            foreach (var parameter in this.SafeUserParamData(safetyAliasDevice))
            {
                // Element names count from 0, for example SafeUserPara.SafeUserPara[0], [1] and so
                // on. The data-type elements below count from 1.
                name = "SafeUserPara.SafeUserPara[" + i + "]";
                uncodedValue = parameter;
                checksumParameterUncodedSafeUserPara.SetIndexAndDataTypeByteLength(name, numericId, 1);
                checksumParameterUncodedSafeUserPara.SetUncodedValue(name, uncodedValue);
                i++;
            }

            name = "NumberOfSafeInUserDataElements";
            numericId = 25;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // A safe input counts only if it has at least one SafetyAny bit set, a non-blank
            // DataType and direction In. The element loops below use the same filter, so this
            // count matches the number of real elements they create.
            uncodedValue = safetyAliasDevice.IOs.Count(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);

            name = "NumberOfSafeOutUserDataElements";
            numericId = 32;
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);
            // Outputs are counted with the same filter, except that the direction must be Out.
            uncodedValue = safetyAliasDevice.IOs.Count(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out);
            checksumParameterUncoded.SetUncodedValue(name, uncodedValue);

            numericId = 33;
            i = 1;
            // First pass, inputs: register one 1-byte entry per matching input under index 33,
            // named DataType_1, DataType_2 and so on.
            foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
            {
                name = "SafeInUserDataElements.DataType_" + i;
                checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
                i++;
            }


            // If i is still 1, no input matched. DataType_1 is then registered anyway, so the
            // structure always holds at least one input data-type element.
            if (i == 1)
            {
                name = "SafeInUserDataElements.DataType_" + i;
                checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            }

            i = 1;
            // Second pass: set each registered input element to the integer code of its IO data
            // type. The code is also copied into the SafeIn parameter object under the name
            // without the prefix.
            foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
            {
                name = "SafeInUserDataElements.DataType_" + i;
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
                checksumParameterUncodedSafeInUserDataElements.SetUncodedValue("DataType_" + i, uncodedValue);
                i++;
            }


            // With no safe inputs, the placeholder DataType_1 gets the code for "BIT". For
            // example, a device with zero safe inputs reports NumberOfSafeInUserDataElements = 0
            // but still contributes one BIT element to the checksum.
            if (i == 1)
            {
                name = "SafeInUserDataElements.DataType_" + i;
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
                checksumParameterUncodedSafeInUserDataElements.SetUncodedValue("DataType_" + i, uncodedValue);
            }

            // Outputs repeat the same two passes and placeholder rule under index 34.
            numericId = 34;
            i = 1;
            foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
            {
                name = "SafeOutUserDataElements.DataType_" + i;
                checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
                i++;
            }


            if (i == 1)
            {
                name = "SafeOutUserDataElements.DataType_" + i;
                checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 1);
            }

            i = 1;
            foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
            {
                name = "SafeOutUserDataElements.DataType_" + i;
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
                checksumParameterUncodedSafeOutUserDataElements.SetUncodedValue("DataType_" + i, uncodedValue);
                i++;
            }


            // With no safe outputs, DataType_1 again defaults to the "BIT" code and is mirrored
            // into the SafeOut parameter object.
            if (i == 1)
            {
                name = "SafeOutUserDataElements.DataType_" + i;
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                checksumParameterUncoded.SetUncodedValue(name, uncodedValue);
                checksumParameterUncodedSafeOutUserDataElements.SetUncodedValue("DataType_" + i, uncodedValue);
            }


            name = "CRC";
            numericId = 35;
            // The CRC entry is registered with index 35 and 4 bytes, but no value is set before
            // the calculation. Channel 0 returns the uncoded CRC, 1 and 2 return the CRC of the
            // matching coded channel, and any other channel value returns 0.
            checksumParameterUncoded.SetIndexAndDataTypeByteLength(name, numericId, 4);

            // now analyze the entire sc structure and calculate a crc
            if (channel == 0)
                return checksumParameterUncoded.CalculateUncodedParametersCrc();
            else if (channel == 1)
                return checksumParameterUncoded.CalculateCodedChannel1ParametersCrc();
            else if (channel == 2)
                return checksumParameterUncoded.CalculateCodedChannel2ParametersCrc();
            else
                return 0U;
        }

        #endregion
    }
}
