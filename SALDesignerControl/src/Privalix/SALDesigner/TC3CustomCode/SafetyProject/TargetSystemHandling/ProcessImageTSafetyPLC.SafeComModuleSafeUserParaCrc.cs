/*
 * Computes a CRC over the safe user parameters of one safety alias device, for one of three
 * channels. Four coded-parameter objects are built on the same device, and entries are added to
 * them one by one: each entry gets a key, then an index and byte length, then an uncoded value.
 * The values come from the device and its data type, the safety PLC settings, the alias device
 * directory, the saved group configurations and the class fields mDebuggingMode and
 * mBitOffsetStandartInputsPerGroup. The return value is taken only from the user-parameter object,
 * which holds the SafeUserPara bytes, and the channel argument selects its uncoded CRC or one of
 * its two coded CRCs.
 */
using System;
using System.Linq;
using System.Xaml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        #region public members

        /// <summary>
        /// Gets the safe com module parameter crc.
        /// </summary>
        /// <param name="safetyAliasDevice">The safety alias device.</param>
        /// <param name="groupObjectId">The group object id.</param>
        /// <param name="channel">0 for the uncoded crc, 1 or 2 for the coded channel crc.</param>
        public uint GetSafeComModuleSafeUserParaCRC(SafetyAliasDevice safetyAliasDevice, string groupObjectId, int channel)
        {
            // Declared with the debug type so that either variant fits, which means the release
            // class must derive from it; both branches below replace the null before it is used.
            SafetyAliasDeviceDataTypeExtDebug safeInputDataTypeExt = null;

            // The variant chosen here affects only the two coded safety lengths further down,
            // because those are the only values read through safeInputDataTypeExt.
            if (mDebuggingMode)
            {
                safeInputDataTypeExt = new SafetyAliasDeviceDataTypeExtDebug(safetyAliasDevice, mTscSafetyPLC);
            }
            else
            {
                safeInputDataTypeExt = new SafetyAliasDeviceDataTypeExtRelease(safetyAliasDevice, mTscSafetyPLC);
            }

            // These four scratch variables are reused for every entry, so each block sets all of
            // the ones it needs before registering its entry.
            string key = string.Empty;
            long uncodedValue = 0;
            int index = 0;
            int byteSize = 0;

            // All four objects wrap the same device. Most keys go into connectionParameterCrc, the
            // DataType_n values also go into the two status-configuration objects, and only the
            // SafeUserPara bytes go into safeUserParaParameterCrc.
            var connectionParameterCrc = new CodedConnectionParameter(this, safetyAliasDevice);
            var connectionStatusConfigurationInputCrc = new CodedConnectionSafeInUserDataElementsParameter(this, safetyAliasDevice);
            var connectionStatusConfigurationOutputCrc = new CodedConnectionSafeOutUserDataElementsParameter(this, safetyAliasDevice);
            var safeUserParaParameterCrc = new CodedConnectionSafeUserParaParameter(this, safetyAliasDevice);

            key = "ConnectionInputsLength";
            index = 17;
            byteSize = 4;
            // Every entry follows the same order: its index and byte length are registered under
            // the key, and only then is its value set.
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);

            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageInBits))
            {
                // The bit size is rounded up to whole bytes. For example, 12 bits give (12 + 7) /
                // 8 = 2 bytes, 8 bits give 1 byte and 0 bits give 0 bytes. A type whose size
                // cannot be determined is stored as 0.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageInBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "ConnectionOutputsLength";
            index = 18;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);

            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageOutBits))
            {
                // Uses the same round-up-to-bytes rule as the input length, applied to the output
                // bits.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageOutBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "ConnectionInfoLength";
            index = 19;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);

            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageInfoBits))
            {
                // Uses the same round-up-to-bytes rule, applied to the info bits.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageInfoBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "MapState";
            index = 36;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Each of the four map flags is stored in a 1-byte entry, as whatever Convert.ToInt64
            // returns for the property's value.
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapState);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "MapDiag";
            index = 37;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapDiag);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "MapInputs";
            index = 38;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapInputs);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "MapOutputs";
            index = 39;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            uncodedValue = Convert.ToInt64(safetyAliasDevice.MapOutputs);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);
            
            key = "IsPartOfCRCDistribution";
            index = 40;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            var partOfCrc = false;
            // Set to 1 only when both conditions hold: the safety PLC is activated and the
            // device's SdsId is in its SdsIds list. Otherwise the entry is 0.
            if (mTscSafetyPLC.Activated && mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
            {
                partOfCrc = true;
            }
            uncodedValue = Convert.ToInt64(partOfCrc);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "ModuleFaultIsComError";
            index = 41;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Convert.ToInt64 turns the flag into 1 or 0 for this 1-byte entry.
            uncodedValue = Convert.ToInt64(safetyAliasDevice.ModuleFaultIsComErr);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "ErrAckOffset";
            index = 50;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // The offset is looked up only when communication-error acknowledge is supported and
            // is linked to another alias device.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
            {
                // Value1 holds the linked device's identifier, which is converted to an int for
                // the directory lookup. The result can be null.
                var safeErrAckDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                uncodedValue = 0;
                // Only a standard (non-safety) acknowledge device gets an offset. A safety device,
                // or no device at all, leaves the value at 0.
                if (safeErrAckDevice != null && safeErrAckDevice is StandardAliasDevice)
                {
                    // Takes the first group whose inner entries contain exactly one entry with the
                    // acknowledge device's SdsId, and stores that entry's Key. First() throws if
                    // no group meets this condition.
                    uncodedValue = (from p in mBitOffsetStandartInputsPerGroup where (from v in p.Value where v.Value.SdsId == safeErrAckDevice.SdsId select v).Count() == 1 select (from kvp in p.Value where kvp.Value.SdsId == safeErrAckDevice.SdsId select kvp).First()).First().Key;
                }
            } 
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            //GOID is the Group Order ID and not the Group ID (References to GroupConfigHandler)
            key = "ErrAckGOID";
            index = 51;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Groups are matched by the caption of their hierarchy node. There is no break, so if
            // several saved configs share the caption, the last match sets the value.
            foreach (var groupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                if (((HierarchyNode)groupConfig.GroupNode).Caption == ((HierarchyNode)safetyAliasDevice.GroupNode).Caption)
                {
                    uncodedValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                }
            }
            // A linked acknowledge device replaces the own group's order id with that of the
            // acknowledge device's group. A missing acknowledge device keeps the own group's
            // order id.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
            {
                var safeErrAckDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                // Looks up the acknowledge device again. Its group is matched by caption in the
                // same way as above, and again the last match wins.
                foreach (var groupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    if (safeErrAckDevice != null && ((HierarchyNode)groupConfig.GroupNode).Caption == ((HierarchyNode)safeErrAckDevice.GroupNode).Caption)
                    {
                        uncodedValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                    }
                }
            }
            // Registered at index 51, but written after the index 50 offset. Entries are stored by
            // key, so the order in which they are set does not follow the index order.
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "ErrAckConnected";
            index = 48;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Uses the same link condition as the offset and GOID entries. This gives 1 for a
            // device-linked acknowledge and 0 for any other acknowledge setting.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
            {
                uncodedValue = 1;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "IsErrAckStandard";
            index = 49;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Defaults to 1, meaning standard, and is cleared only when the linked acknowledge
            // device has any SafetyAny flag set in its safety type. A missing acknowledge device
            // keeps the default.
            uncodedValue = 1;
            // A null lookup result becomes IoSafetyType.Unknown, so the mask test fails and the
            // value stays 1.
            if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice
                && ((mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1))?.SafetyType ?? IoSafetyType.Unknown) & IoSafetyType.SafetyAny) != 0)
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);


            key = "SafetyInputsUncodedLength";
            index = 20;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageSafetyInBits))
            {
                // The uncoded safety lengths use the device's own data type and the same
                // round-up-to-bytes rule. For example, 17 bits give 3 bytes.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageSafetyInBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyOutputsUncodedLength";
            index = 21;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageSafetyOutBits))
            {
                // Uses the same rule for the safety output bits, and stores 0 when the size cannot
                // be determined.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageSafetyOutBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyInputsCodedLength";
            index = 22;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            if (safeInputDataTypeExt.CanGetBitSize(DataTypeConversionTarget.ProcessImageSafetyInCodedBits))
            {
                // Unlike the uncoded lengths, the coded lengths are read through the debug or
                // release extension chosen at the start, so the result depends on mDebuggingMode.
                uncodedValue = (safeInputDataTypeExt.GetBitSize(DataTypeConversionTarget.ProcessImageSafetyInCodedBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyOutputsCodedLength";
            index = 23;
            byteSize = 4;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            if (safeInputDataTypeExt.CanGetBitSize(DataTypeConversionTarget.ProcessImageSafetyOutCodedBits))
            {
                // Uses the coded output bits from the same extension, with the same
                // round-up-to-bytes rule.
                uncodedValue = (safeInputDataTypeExt.GetBitSize(DataTypeConversionTarget.ProcessImageSafetyOutCodedBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "IsTimingReference";
            index = 115;
            byteSize = 1;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // The flag is stored as 1 or 0. The timer offset entry below depends on the same
            // property.
            if (safetyAliasDevice.UseAsSafeTimerReference)
            {
                uncodedValue = 1;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "TimerOffset";
            index = 118;
            byteSize = 2;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);
            // Set to 0 for a device that is not a timer reference; only timer-reference devices
            // get a computed byte offset in this 2-byte entry.
            uncodedValue = 0;
            if (safetyAliasDevice.UseAsSafeTimerReference)
            {
                uncodedValue = TimerByteOffset(safetyAliasDevice);
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            // Every SafetyParameters entry that follows uses the same index 145. The entries
            // differ only by key and by the byte length passed inline, which is 4 or 2.
            index = 145;

            key = "SafetyParameters.ConnType";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            uncodedValue = ConnectionTypeAsIntegerValue(safetyAliasDevice);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.ProtocolVersion";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            // The protocol version is always stored as 2 here, whatever the device.
            uncodedValue = 2;
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.SilLevel";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            uncodedValue = SilLevel(safetyAliasDevice);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.Flags";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            uncodedValue = SafetyParametersFlags(safetyAliasDevice);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.SizeOfInputMessage";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageInBits))
            {
                // The input and output message sizes repeat the connection length calculation: the
                // process image bits rounded up to bytes, or 0 when the size cannot be determined.
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageInBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.SizeOfOutputMessage";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageOutBits))
            {
                uncodedValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageOutBits) + 7) / 8;
            }
            else
            {
                uncodedValue = 0;
            }
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.ConnId";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            // The connection number and safe address are stored directly in 2-byte entries, with
            // no conversion.
            uncodedValue = safetyAliasDevice.ConnectionNo;
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.SlaveAddress";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            uncodedValue = safetyAliasDevice.SafeAddress;
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.LengthOfConnectionParameter";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            // Like the protocol version, the connection parameter length is the constant 2.
            uncodedValue = 2;
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.WatchDog";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            uncodedValue = safetyAliasDevice.Watchdog;
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "SafetyParameters.SizeOfUserParaData";
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 2);
            // Only the size of the user parameter data goes into the connection object. The bytes
            // themselves go into the separate user-parameter object below.
            uncodedValue = SafeUserParamDataSize(safetyAliasDevice);
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);


            key = "SafeUserPara";
            // The parent key SafeUserPara is registered with a 4-byte length at index 146. It has
            // no value of its own, because each byte below gets its own 1-byte child entry at the
            // same index.
            safeUserParaParameterCrc.SetIndexAndDataTypeByteLength(key, 146, 4);
            // From here, index is a running byte counter for the keys and no longer a parameter
            // index. For example, three bytes produce SafeUserPara[0], SafeUserPara[1] and
            // SafeUserPara[2].
            index = 0;
            foreach (byte paramByte in SafeUserParamData(safetyAliasDevice))
            {
                key = "SafeUserPara.SafeUserPara[" + index.ToString() + "]";
                uncodedValue = paramByte;
                safeUserParaParameterCrc.SetIndexAndDataTypeByteLength(key, 146, 1);
                safeUserParaParameterCrc.SetUncodedValue(key, uncodedValue);
                index++;
            } //foreach

            key = "NumberOfSafeInUserDataElements";
            index = 25;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            // Counts the inputs that have at least one SafetyAny flag and a non-blank DataType.
            // The DataType loops below use the same filter, so this count matches the number of
            // input DataType_n keys.
            uncodedValue = (from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In select io).Count();
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            key = "NumberOfSafeOutUserDataElements";
            index = 32;
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 4);
            // Counts the outputs that pass the same filter, for the output DataType_n keys.
            uncodedValue = (from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out select io).Count();
            connectionParameterCrc.SetUncodedValue(key, uncodedValue);

            // This first pass only registers the keys at index 33, numbered from 1. The second
            // pass sets their values.
            index = 33;
            var i = 1;
            foreach (var io in from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In select io)
            {
                key = "SafeInUserDataElements.DataType_" + i.ToString();
                connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 1);
                i++;
            } //foreach
            // If no safe input passed the filter, i is still 1, and a single DataType_1 key is
            // registered so the list is never empty.
            if (i == 1)
            {
                key = "SafeInUserDataElements.DataType_" + i.ToString();
                connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 1);
            } //if 

            i = 1;
            // Re-runs the same query over IOs, so the numbering matches the first pass as long as
            // IOs is not changed in between. For example, with two safe inputs, DataType_1 and
            // DataType_2 are set and i ends at 3, so the fallback is skipped.
            foreach (var io in from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In select io)
            {
                key = "SafeInUserDataElements.DataType_" + i.ToString();
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                connectionParameterCrc.SetUncodedValue(key, uncodedValue);
                // The same code is copied into the input status-configuration object under the
                // shorter key without the SafeInUserDataElements prefix. No index or byte length
                // is registered for it in this method.
                connectionStatusConfigurationInputCrc.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                i++;
            } //foreach
            if (i == 1)
            {
                key = "SafeInUserDataElements.DataType_" + i.ToString();
                // The placeholder entry from the first pass gets the code for BIT, in both the
                // connection object and the input status-configuration object.
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                connectionParameterCrc.SetUncodedValue(key, uncodedValue);
                connectionStatusConfigurationInputCrc.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
            } //if

            // The outputs are handled the same way as the inputs, but at index 34 and with the
            // output status-configuration object.
            index = 34;
            i = 1;
            foreach (var io in from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out select io)
            {
                key = "SafeOutUserDataElements.DataType_" + i.ToString();
                connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 1);
                i++;
            } //foreach
            // If no safe output passed the filter, one DataType_1 placeholder is registered, just
            // as for the inputs.
            if (i == 1)
            {
                key = "SafeOutUserDataElements.DataType_" + i.ToString();
                connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, 1);
            } //if

            i = 1;
            foreach (var io in from io in safetyAliasDevice.IOs where ((io.SafetyType & IoSafetyType.SafetyAny) != 0) && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out select io)
            {
                key = "SafeOutUserDataElements.DataType_" + i.ToString();
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                // Sets the output code in the connection object and copies it, without the prefix,
                // into the output status-configuration object.
                connectionParameterCrc.SetUncodedValue(key, uncodedValue);
                connectionStatusConfigurationOutputCrc.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                i++;
            } //foreach
            if (i == 1)
            {
                key = "SafeOutUserDataElements.DataType_" + i.ToString();
                // The placeholder output entry also gets the BIT code.
                uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                connectionParameterCrc.SetUncodedValue(key, uncodedValue);
                connectionStatusConfigurationOutputCrc.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
            } //if
            

            key = "CRC";
            index = 35;
            byteSize = 4;
            // The CRC key gets an index of 35 and a 4-byte length, but no value is set for it in
            // this method.
            connectionParameterCrc.SetIndexAndDataTypeByteLength(key, index, byteSize);


            // Channel 0 returns the uncoded CRC, and channels 1 and 2 return the matching coded
            // channel CRC. All three are computed from safeUserParaParameterCrc only.
            if (channel == 0)
            {
                return safeUserParaParameterCrc.CalculateUncodedParametersCrc();
            }

            if (channel == 1)
            {
                return safeUserParaParameterCrc.CalculateCodedChannel1ParametersCrc();
            }

            if (channel == 2)
            {
                return safeUserParaParameterCrc.CalculateCodedChannel2ParametersCrc();
            }

            // For any other channel value, 0 is returned without computing a CRC.
            return 0;
        }

        #endregion public members
    } //class ProcessImageTSafetyPLC
}
