/*
 * Computes the CRC of one TwinSAFE group's coded parameter set for one channel.
 * GetTwinSAFEGroupCRC first measures the group: the exchange data of groups ordered before it, its
 * standard input and output bit sizes, and its uncoded and coded safety input and output byte
 * sizes, keeping those sizes in instance fields. It then registers each group parameter by name,
 * index and byte length on a CodedGroupParameter, sets its uncoded value, and asks that object for
 * the CRC of the requested channel. Offsets for ports mapped to standard devices are read from the
 * per-group maps that CalculateBitOffsetStandartInOutputsPerGroup fills, so those maps must be
 * built before this runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EnvDTE80;
using EnvDTE;
using Microsoft.Win32;


using Privalix.TwinCAT.XAE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Project;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// abstract class for handling of common parts of PLC and CX target systems
    /// </summary>
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// Channel 0 returns the uncoded CRC, channels 1 and 2 return the CRCs of the two coded
        /// channels, and any other number returns 0. A group without a saved config also returns 0,
        /// so a 0 result alone does not tell these cases apart.
        /// </summary>
        public uint GetTwinSAFEGroupCRC(SafetyFolderNode groupFolder, int channel)
        {
            // The six size fields are cleared first. After an early return they read 0, and after
            // a full run they hold this group's sizes for any code that reads them later.
            mByteSize_SafetyInputsUncoded_Group = 0;
            mByteSize_SafetyOutputsUncoded_Group = 0;
            mByteSize_SafetyInputsCoded_Group = 0;
            mByteSize_SafetyOutputsCoded_Group = 0;
            mBitSize_StandardInput_Group = 0;
            mBitSize_StandardOutput_Group = 0;

            // The group is found by its folder ID. Every later step needs the config's general
            // settings and port mappings.
            ApplicationLanguageHandling.GroupConfig.GroupConfig groupConfig;
            // Without a saved config for this group ID, nothing more is computed and no parameter
            // is registered.
            if (this.mSafetyProjectNode.GroupConfigHandler.TryGetGroupConfig(groupFolder.ID, out groupConfig) == false) return 0;

            // Both device lists are fetched once and reused by every later step. Their order
            // decides offsets, list positions and the names of numbered list entries.
            var safetyAliasDevices = base.mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(groupFolder);
            var standardAliasDevices = base.mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupFolder);


            // groupOrderId places this group among all saved configs. Only configs with a lower or
            // equal order ID add to the exchange sizes below.
            int groupOrderId = groupConfig.GroupGeneralConfig.GroupOrderId;
            // The Pre sizes sum exchange data that lies before this group's outputs, and the Post
            // sizes sum this group's outputs only. The coded sizes count a fixed 128 bits per
            // internal input or output, whatever its uncoded bit size.
            int PreGroupTotalBitSize = 0;
            int PostGroupTotalBitSize = 0;
            int PreGroupCodedBitSize = 0;
            int PostGroupCodedBitSize = 0;
            // Configs with a higher order ID than this group add nothing. The loop does not stop
            // early, so the order of GroupConfigsSaved does not affect the totals.
            foreach (var tmpPostGroupConfig in base.mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                // An earlier group adds both its inputs and its outputs to the Pre totals. For
                // example, one earlier group with inputs of 8 and 16 bits and one 8-bit output
                // gives 32 uncoded bits and 3 × 128 = 384 coded bits.
                if (tmpPostGroupConfig.GroupGeneralConfig.GroupOrderId < groupOrderId)
                {
                    int preGroupInputsBitSizeTotal = 0;
                    foreach (var input in tmpPostGroupConfig.InternalGroupInputs)
                    {
                        // The uncoded total uses each internal IO's own bit size, with no rounding
                        // to bytes.
                        preGroupInputsBitSizeTotal += input.BitSize;
                        PreGroupCodedBitSize += 128;
                    }
                    PreGroupTotalBitSize += preGroupInputsBitSizeTotal;

                    int preGroupOutputsBitSizeTotal = 0;
                    foreach (var output in tmpPostGroupConfig.InternalGroupOutputs)
                    {
                        preGroupOutputsBitSizeTotal += output.BitSize;
                        PreGroupCodedBitSize += 128;
                    }
                    PreGroupTotalBitSize += preGroupOutputsBitSizeTotal;
                }
                else if (tmpPostGroupConfig.GroupGeneralConfig.GroupOrderId == groupOrderId)
                {
                    // For the group itself, inputs still go to the Pre totals, and only its
                    // outputs go to the Post totals. A second config with the same order ID would
                    // be added in the same way.
                    int inputsBitSizeTotal = 0;
                    foreach (var input in tmpPostGroupConfig.InternalGroupInputs)
                    {
                        inputsBitSizeTotal += input.BitSize;
                        PreGroupCodedBitSize += 128;
                    }
                    PreGroupTotalBitSize += inputsBitSizeTotal;

                    int outputsBitSizeTotal = 0;
                    foreach (var output in tmpPostGroupConfig.InternalGroupOutputs)
                    {
                        outputsBitSizeTotal += output.BitSize;
                        // Each output of this group adds 128 coded bits to the Post size. For
                        // example, three outputs give 384 bits, which is later reported as 48
                        // bytes.
                        PostGroupCodedBitSize += 128;
                    }
                    PostGroupTotalBitSize += outputsBitSizeTotal;
                }
            }

            // These two fields are zeroed again right before summing, so the totals depend only on
            // this group's standard devices.
            mBitSize_StandardInput_Group = 0;
            mBitSize_StandardOutput_Group = 0;
            // An empty list of standard devices leaves both standard bit sizes at 0.
            if (standardAliasDevices.Any())
            {
                // Only devices with at least one input IO are summed here. A device that has both
                // input and output IOs is counted in both sums.
                if (standardAliasDevices.Count(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0) > 0)
                {
                    // The foreach casts each listed device to StandardAliasDevice, and the
                    // DataType below is cast to StandardAliasDeviceDataType. Either cast throws
                    // InvalidCastException if the object is of another type.
                    foreach (StandardAliasDevice standardAliasDevice in standardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0))
                    {
                        // A device whose subtype is neither MEMORY nor DUT adds a single IN_STD
                        // bit size. MEMORY and DUT devices are sized as arrays in the else branch.
                        if (standardAliasDevice.Type.SubType != MfcComponentDeviceType_SubType.MEMORY &&
                            standardAliasDevice.Type.SubType != MfcComponentDeviceType_SubType.DUT)
                        {
                            mBitSize_StandardInput_Group += ((StandardAliasDeviceDataType)standardAliasDevice.DataType).GetBitSize(
                                DataTypeConversionTarget.IN_STD);
                        }
                        else
                        {
                            // The element count starts at 1 and is multiplied by each non-zero
                            // dimension. Dimensions 4, 0 and 3 give 12 elements, and all three
                            // dimensions at 0 give 1.
                            UInt32 numberOfArrayelements = 1;
                            if (standardAliasDevice.NumberOfElementsDim1 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim1;
                            }
                            if (standardAliasDevice.NumberOfElementsDim2 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim2;
                            }
                            if (standardAliasDevice.NumberOfElementsDim3 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim3;
                            }
                            // The product is a bit count: the element count times the IN_STD bit
                            // size of one element. For example, 12 elements of 16 bits add 192
                            // bits to the input bit sum.
                            UInt32 mByteSize_standardInput_Array = numberOfArrayelements * ((StandardAliasDeviceDataType)standardAliasDevice.DataType).GetBitSize(
                                DataTypeConversionTarget.IN_STD);

                            mBitSize_StandardInput_Group += mByteSize_standardInput_Array;
                        }
                    }
                }
                // Output devices are summed by the same rules, with the Out direction as the
                // filter.
                if (standardAliasDevices.Count(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0) > 0)
                {
                    foreach (StandardAliasDevice standardAliasDevice in standardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0))
                    {
                        if (standardAliasDevice.Type.SubType != MfcComponentDeviceType_SubType.MEMORY &&
                            standardAliasDevice.Type.SubType != MfcComponentDeviceType_SubType.DUT)
                        {
                            // A single output device is sized with the ADS_IG_F201 target, while
                            // output arrays below use OUT_STD. The two kinds of output are
                            // therefore sized by different conversion targets.
                            mBitSize_StandardOutput_Group += ((StandardAliasDeviceDataType)standardAliasDevice.DataType).GetBitSize(
                                DataTypeConversionTarget.ADS_IG_F201);
                        }
                        else
                        {
                            // As for inputs, only non-zero dimensions multiply the element count.
                            UInt32 numberOfArrayelements = 1;
                            if (standardAliasDevice.NumberOfElementsDim1 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim1;
                            }
                            if (standardAliasDevice.NumberOfElementsDim2 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim2;
                            }
                            if (standardAliasDevice.NumberOfElementsDim3 != 0)
                            {
                                numberOfArrayelements = numberOfArrayelements * standardAliasDevice.NumberOfElementsDim3;
                            }
                            // This is also a bit count, the element count times the OUT_STD bit
                            // size of one element.
                            UInt32 mByteSize_standardOutput_Array = numberOfArrayelements * ((StandardAliasDeviceDataType)standardAliasDevice.DataType).GetBitSize(
                                DataTypeConversionTarget.OUT_STD);

                            mBitSize_StandardOutput_Group += mByteSize_standardOutput_Array;
                        }
                    }
                }
            }
            // Byte offsets of the safety outputs, keyed as the group instance's SafetyOutputs area places them.
            Dictionary<uint, AliasDevice> safeDevCoDeviceNumber = new Dictionary<uint, AliasDevice>();
            // safeOutputsByteOffset counts bytes. It provides the keys of safeDevCoDeviceNumber,
            // which the ComErr, FbErr and OutErr offsets read when the port is mapped to a safety
            // device.
            uint safeOutputsByteOffset = 0;
            // With no safety devices, none of the four safety loops runs and all four safety byte
            // sizes stay 0.
            if (safetyAliasDevices.Any())
            {
                // A device qualifies for inputs when at least one input IO has a SafetyType that
                // shares a bit with SafetyAny and a DataType that is not blank. All four safety
                // loops use these three filters, with the direction changed for outputs.
                if (safetyAliasDevices.Count(sad => sad.IOs.Where(io => io.Direction == IoDirection.In)
                                                           .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                           .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                           .Count() > 0) > 0)
                {
                    foreach (SafetyAliasDevice groupSafetyAliasDevice in safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In)
                                                                        .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                                        .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                                        .Count() > 0))
                    {
                        // A device whose data type cannot give a size for this target is skipped
                        // and adds no bytes.
                        if (groupSafetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TC3_SAFETY_UF_UINDYNQUEUE) == true)
                        {
                            // Each device's bit size is rounded up to whole bytes before it is
                            // added, so 12 bits add 2 bytes and 8 bits add 1 byte.
                            mByteSize_SafetyInputsUncoded_Group += (groupSafetyAliasDevice.DataType.GetBitSize(
                                DataTypeConversionTarget.TC3_SAFETY_UF_UINDYNQUEUE) + 7) / 8;
                        }
                    }
                }
                // Any() gives the same test here as the Count() > 0 form used for inputs.
                if (safetyAliasDevices.Where(sad => sad.IOs.Where(io => io.Direction == IoDirection.Out)
                                                           .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                           .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                           .Any()).Any())
                {
                    foreach (SafetyAliasDevice groupSafetyAliasDevice in safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out)
                                                                        .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                                        .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                                        .Count() > 0))
                    {
                        // Output devices without a size for this target get no key in
                        // safeDevCoDeviceNumber. A port mapped to such a device makes the lookup
                        // below throw.
                        if (groupSafetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TC3_SAFETY_UF_UOUTDYNQUEUE) == true)
                        {
                            uint bitSize = groupSafetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TC3_SAFETY_UF_UOUTDYNQUEUE);
                            // The key is stored before any padding for this device, so it is the
                            // offset where the previous device ended. Add throws on a duplicate
                            // key. This happens when a device gives 0 bits, because the offset
                            // does not move and the next device gets the same key.
                            safeDevCoDeviceNumber.Add(safeOutputsByteOffset, groupSafetyAliasDevice);
                            // Devices of 8, 16 or 32 bits move the running byte offset up to the
                            // next multiple of 8. For example, a 12-bit device gets key 0 and ends
                            // at byte 2. A following 16-bit device gets key 2, is padded to 8 and
                            // ends at 10.
                            if ((bitSize == 8 || bitSize == 16 || bitSize == 32) && safeOutputsByteOffset % 8 > 0)
                            {
                                safeOutputsByteOffset = (safeOutputsByteOffset + 8) - (safeOutputsByteOffset % 8);
                            }
                            safeOutputsByteOffset += (bitSize + 7) / 8;
                            // The uncoded output length adds only the device bytes and no padding.
                            // In the example above it is 4, while the running offset is 10.
                            mByteSize_SafetyOutputsUncoded_Group += (bitSize + 7) / 8;
                        }
                    }
                }
                // The coded sizes are measured through a separate data type object, built from the
                // device and the target system config, and not through the device's own DataType.
                if (safetyAliasDevices.Where(sad => sad.IOs.Where(io => io.Direction == IoDirection.In)
                                                           .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                           .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                           .Any()).Any())
                {
                    foreach (SafetyAliasDevice groupSafetyAliasDevice in safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In)
                                                                        .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                                        .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                                        .Count() > 0))
                    {
                        SafetyAliasDeviceDataTypeExtDebug devDataType = null;
                        // mDebuggingMode picks the Debug or the Release data type variant. The
                        // Release object is stored in a Debug-typed variable, so its type derives
                        // from the Debug type.
                        if (mDebuggingMode)
                        {
                            devDataType = new SafetyAliasDeviceDataTypeExtDebug(groupSafetyAliasDevice, this.mTscSafetyPLC);
                        }
                        else
                        {
                            devDataType = new SafetyAliasDeviceDataTypeExtRelease(groupSafetyAliasDevice, this.mTscSafetyPLC);
                        }
                        // The coded input size uses the TC3_SAFETY_X_IO_CODED target and is
                        // rounded up to whole bytes. A device without a size for that target adds
                        // nothing.
                        if (devDataType.CanGetBitSize(DataTypeConversionTarget.TC3_SAFETY_X_IO_CODED) == true)
                        {
                            mByteSize_SafetyInputsCoded_Group += (devDataType.GetBitSize(DataTypeConversionTarget.TC3_SAFETY_X_IO_CODED) + 7) / 8;
                        }
                    }
                }
                // Coded outputs are measured the same way, with the TC3_SAFETY_X_OUT_CODED target.
                // No padding is applied here.
                if (safetyAliasDevices.Count(sad => sad.IOs.Where(io => io.Direction == IoDirection.Out)
                                                           .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                           .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                           .Count() > 0) > 0)
                {
                    foreach (SafetyAliasDevice groupSafetyAliasDevice in safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out)
                                                                        .Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                                                        .Where(io => string.IsNullOrWhiteSpace(io.DataType) == false)
                                                                        .Count() > 0))
                    {
                        SafetyAliasDeviceDataTypeExtDebug devDataType = null;
                        if (mDebuggingMode)
                        {
                            devDataType = new SafetyAliasDeviceDataTypeExtDebug(groupSafetyAliasDevice, this.mTscSafetyPLC);
                        }
                        else
                        {
                            devDataType = new SafetyAliasDeviceDataTypeExtRelease(groupSafetyAliasDevice, this.mTscSafetyPLC);
                        }
                        if (devDataType.CanGetBitSize(DataTypeConversionTarget.TC3_SAFETY_X_OUT_CODED) == true)
                        {
                            mByteSize_SafetyOutputsCoded_Group += (devDataType.GetBitSize(DataTypeConversionTarget.TC3_SAFETY_X_OUT_CODED) + 7) / 8;
                        }
                    }
                }
            }

            // Each group parameter is registered on codedGroupParameter, and the CRC returned at
            // the end is computed from that object. The four list objects only receive copies of
            // the list values, under names without the list prefix.
            var codedGroupParameter = new CodedGroupParameter(mSafetyProjectNode, groupFolder);
            var codedGroupStandardInputElementsParameter = new CodedGroupStandardInputElementsParameter(mSafetyProjectNode, groupFolder);
            var codedGroupStandardOutputElementsParameter = new CodedGroupStandardOutputElementsParameter(mSafetyProjectNode, groupFolder);
            var codedGroupNumberOfArrayElementsParameter = new CodedGroupNumberOfArrayElementsParameter(mSafetyProjectNode, groupFolder);
            var codedGroupArrayBaseTypesListParameter = new CodedGroupArrayBaseTypesListParameter(mSafetyProjectNode, groupFolder);
            Dictionary<uint, AliasDevice> standardDevDeviceNumber = new Dictionary<uint, AliasDevice>();

            // These three variables are reused for every parameter. Each parameter is first
            // registered with SetIndexAndDataTypeByteLength, giving its name, index and byte
            // length, and is then given a value with SetUncodedValue.
            String parameterName = string.Empty;
            Int64 parameterValue = 0;
            int parameterIndex = 0;

            parameterName = "GroupOrderId";
            parameterIndex = 54;

            // GroupOrderId is stored as a 4-byte value holding this group's own order ID.
            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = groupConfig.GroupGeneralConfig.GroupOrderId;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "ErrAckOffset";
            parameterIndex = 49;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            // Only the first mapping of the ErrAck port is read. If the group config has no ErrAck
            // port entry, FirstOrDefault yields null and reading GroupPortMappings throws.
            GroupPortMapping currentGroupPortMapping = groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ErrAck).GroupPortMappings.FirstOrDefault();

            // A mapped port sets the offset only when its SdsId resolves to a standard device. A
            // missing device or a safety device keeps 0.
            if (currentGroupPortMapping != null)
            {
                AliasDevice device = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(currentGroupPortMapping.SdsId);
                parameterValue = 0; // as in TC2 export
                if (device != null && device is StandardAliasDevice)
                {
                    // The input maps of all groups are searched, and the first map that holds the
                    // device exactly once is used. First throws if no such map exists, so the maps
                    // must already hold this device.
                    var devpair = mBitOffsetStandartInputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == device.SdsId) == 1);
                    var value = devpair.Value.First(kvp => kvp.Value.SdsId == device.SdsId);
                    // The offset is that map's key, which is the device's byte index in its
                    // group's standard input image.
                    parameterValue = value.Key;
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "ErrAckGOID";
            parameterIndex = 55;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // The group order ID defaults to this group's own ID. It keeps that value when the
            // port is unmapped or names no saved group.
            parameterValue = groupConfig.GroupGeneralConfig.GroupOrderId;

            if (currentGroupPortMapping != null)
            {
                // The mapping's group name is compared with each saved group's caption. When
                // several captions match, the last match wins.
                foreach (var config in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    if (config.GroupNode.Caption == currentGroupPortMapping.GroupName)
                    {
                        parameterValue = config.GroupGeneralConfig.GroupOrderId;
                    }
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "ErrAckConnected";
            parameterIndex = 65;

            // The Connected flags are 1-byte values: 1 when the port has a mapping and 0 when it
            // has none.
            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                parameterValue = 1;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "IsErrAckStandard";
            parameterIndex = 81;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            // IsErrAckStandard is 1 for a mapped standard device. It is 0 for a mapped safety
            // device and for an SdsId that resolves to no device. It is 1 when the port is
            // unmapped.
            if (currentGroupPortMapping != null)
            {
                AliasDevice device2 = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(
                    currentGroupPortMapping.SdsId);

                parameterValue = 0;

                if (device2 != null)
                {
                    if (device2 is StandardAliasDevice)
                    {
                        parameterValue = 1;
                    }
                    else
                    {
                        parameterValue = 0;
                    }
                }
            }
            else
            {
                parameterValue = 1;
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // The RunStop port follows the same steps as ErrAck. It also throws when its port
            // entry is missing from the group config.
            currentGroupPortMapping = groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.RunStop).GroupPortMappings.FirstOrDefault();

            parameterName = "RunOffset";
            parameterIndex = 50;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            if (currentGroupPortMapping != null)
            {
                AliasDevice device = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(currentGroupPortMapping.SdsId);
                parameterValue = 0; // as in TC2 export

                if (device != null && device is StandardAliasDevice)
                {
                    // Like ErrAck, the run offset of a standard device is its byte index taken
                    // from the input maps.
                    var devpair = mBitOffsetStandartInputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == device.SdsId) == 1);
                    var value = devpair.Value.First(kvp => kvp.Value.SdsId == device.SdsId);
                    parameterValue = value.Key;
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "RunGOID";
            parameterIndex = 56;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // As for ErrAck, the order ID of a group whose caption matches the mapping replaces
            // this group's own ID.
            parameterValue = groupConfig.GroupGeneralConfig.GroupOrderId;

            if (currentGroupPortMapping != null)
            {
                foreach (var config in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    if (config.GroupNode.Caption == currentGroupPortMapping.GroupName)
                    {
                        parameterValue = config.GroupGeneralConfig.GroupOrderId;
                    }
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "RunConnected";
            parameterIndex = 66;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                parameterValue = 1;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "IsRunStandard";
            parameterIndex = 82;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            // The same rule as for IsErrAckStandard applies: an unmapped port counts as standard,
            // and a device that cannot be resolved counts as not standard.
            if (currentGroupPortMapping != null)
            {
                AliasDevice device2 = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(
                    currentGroupPortMapping.SdsId);

                parameterValue = 0;

                if (device2 != null)
                {
                    if (device2 is StandardAliasDevice)
                    {
                        parameterValue = 1;
                    }
                    else
                    {
                        parameterValue = 0;
                    }
                }
            }
            else
            {
                parameterValue = 1;
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // The ComErr port differs from ErrAck and RunStop. Standard devices are looked up in
            // the output maps, and safety devices get an offset from the safety output layout
            // built above.
            currentGroupPortMapping = groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ComErr).GroupPortMappings.FirstOrDefault();

            parameterName = "ComErrOffset";
            parameterIndex = 51;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            if (currentGroupPortMapping != null)
            {
                AliasDevice device = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(currentGroupPortMapping.SdsId);
                parameterValue = 0; // as in TC2 export

                if (device != null)
                {
                    if (device is StandardAliasDevice)
                    {
                        // For a standard device, the value is its byte index from the output maps.
                        // First throws if no group's output map holds the device exactly once.
                        var devpair = mBitOffsetStandartOutputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == device.SdsId) == 1);
                        var value = devpair.Value.First(kvp => kvp.Value.SdsId == device.SdsId);
                        parameterValue = value.Key;
                    }
                    else
                    {
                        // For a safety device, its key in safeDevCoDeviceNumber is multiplied by
                        // 8, then (ChannelId − 1) / 8 and (ChannelId − 1) % 8 are added. For key 2
                        // and ChannelId 11 this gives 16 + 1 + 2 = 19. First throws if the device
                        // was not placed in the safety output layout.
                        parameterValue = safeDevCoDeviceNumber.First(kvp => kvp.Value.SdsId == device.SdsId).Key * 8;
                        parameterValue = parameterValue + (UInt32)(currentGroupPortMapping.ChannelId - 1) / 8 + (UInt32)(currentGroupPortMapping.ChannelId - 1) % 8;
                    }
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "ComErrConnected";
            parameterIndex = 67;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            // ComErrConnected only checks whether a mapping exists. It does not check whether the
            // mapped device could be resolved.
            if (currentGroupPortMapping != null)
            {
                parameterValue = 1;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "IsComErrStandard";
            parameterIndex = 83;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                AliasDevice device2 = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(
                    currentGroupPortMapping.SdsId);

                parameterValue = 0;

                if (device2 != null)
                {
                    if (device2 is StandardAliasDevice)
                    {
                        parameterValue = 1;
                    }
                    else
                    {
                        parameterValue = 0;
                    }
                }
            }
            else
            {
                parameterValue = 1;
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // FbErr repeats the ComErr steps for its own port: the output maps for standard
            // devices and the safety output layout for safety devices.
            currentGroupPortMapping = groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.FbErr).GroupPortMappings.FirstOrDefault();

            parameterName = "FbErrOffset";
            parameterIndex = 52;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            if (currentGroupPortMapping != null)
            {
                AliasDevice device = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(currentGroupPortMapping.SdsId);
                parameterValue = 0; // as in TC2 export

                if (device != null)
                {
                    if (device is StandardAliasDevice)
                    {
                        var devpair = mBitOffsetStandartOutputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == device.SdsId) == 1);
                        var value = devpair.Value.First(kvp => kvp.Value.SdsId == device.SdsId);
                        parameterValue = value.Key;
                    }
                    else
                    {
                        parameterValue = safeDevCoDeviceNumber.First(kvp => kvp.Value.SdsId == device.SdsId).Key * 8;
                        parameterValue = parameterValue + (UInt32)(currentGroupPortMapping.ChannelId - 1) / 8 + (UInt32)(currentGroupPortMapping.ChannelId - 1) % 8;
                    }
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "FbErrConnected";
            parameterIndex = 68;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                parameterValue = 1;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "IsFbErrStandard";
            parameterIndex = 84;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                AliasDevice device2 = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(
                    currentGroupPortMapping.SdsId);

                parameterValue = 0;

                if (device2 != null)
                {
                    if (device2 is StandardAliasDevice)
                    {
                        parameterValue = 1;
                    }
                    else
                    {
                        parameterValue = 0;
                    }
                }
            }
            else
            {
                parameterValue = 1;
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // OutErr repeats the ComErr steps for its own port. A missing OutErr port entry also
            // throws here.
            currentGroupPortMapping = groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.OutErr).GroupPortMappings.FirstOrDefault();

            parameterName = "OutErrOffset";
            parameterIndex = 53;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            if (currentGroupPortMapping != null)
            {
                AliasDevice device = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(currentGroupPortMapping.SdsId);
                parameterValue = 0; // as in TC2 export

                if (device != null)
                {
                    if (device is StandardAliasDevice)
                    {
                        var devpair = mBitOffsetStandartOutputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == device.SdsId) == 1);
                        var value = devpair.Value.First(kvp => kvp.Value.SdsId == device.SdsId);
                        parameterValue = value.Key;
                    }
                    else
                    {
                        parameterValue = safeDevCoDeviceNumber.First(kvp => kvp.Value.SdsId == device.SdsId).Key * 8;
                        parameterValue = parameterValue + (UInt32)(currentGroupPortMapping.ChannelId - 1) / 8 + (UInt32)(currentGroupPortMapping.ChannelId - 1) % 8;
                    }
                }
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "OutErrConnected";
            parameterIndex = 69;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                parameterValue = 1;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "IsOutErrStandard";
            parameterIndex = 85;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            if (currentGroupPortMapping != null)
            {
                AliasDevice device2 = this.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(
                    currentGroupPortMapping.SdsId);

                parameterValue = 0;

                if (device2 != null)
                {
                    if (device2 is StandardAliasDevice)
                    {
                        parameterValue = 1;
                    }
                    else
                    {
                        parameterValue = 0;
                    }
                }
            }
            else
            {
                parameterValue = 1;
            }

            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // The standard lengths are the bit sums rounded up to whole bytes. For example, 20
            // bits give 3 bytes and 16 bits give 2.
            parameterName = "StandardInputsLength";
            parameterIndex = 17;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = (mBitSize_StandardInput_Group + 7) / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "StandardOutputsLength";
            parameterIndex = 18;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = (mBitSize_StandardOutput_Group + 7) / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "SafetyInputsUncodedLength";
            parameterIndex = 19;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // The four safety lengths are the byte sums computed above. The uncoded output length
            // does not include the alignment padding applied to the keys.
            parameterValue = mByteSize_SafetyInputsUncoded_Group;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "SafetyOutputsUncodedLength";
            parameterIndex = 20;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = mByteSize_SafetyOutputsUncoded_Group;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "SafetyInputsCodedLength";
            parameterIndex = 21;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = mByteSize_SafetyInputsCoded_Group;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "SafetyOutputsCodedLength";
            parameterIndex = 22;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = mByteSize_SafetyOutputsCoded_Group;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "TwinSAFEGroupInfoDataLength";
            parameterIndex = 23;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            // The group info length is taken from the group's general config for this target
            // system and rounded up to whole bytes. It is 0 when the size cannot be computed.
            var GroupInfo = new GroupInfoTargetSystemDependent(groupConfig.GroupGeneralConfig, mTscSafetyPLC);

            if (GroupInfo.CanGetBitSize(DataTypeConversionTarget.TC3_SAFETY_INFO_TypeSafetyGroup))
            {
                parameterValue = (GroupInfo.GetBitSize(DataTypeConversionTarget.TC3_SAFETY_INFO_TypeSafetyGroup) + 7) / 8;
            }
            else
            {
                parameterValue = 0;
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "FunctionBlockInfoDataLength";
            parameterIndex = 24;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // The function block info length is always 0 here.
            parameterValue = 0;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "MapDiag";
            parameterIndex = 25;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            // MapDiag and MapState are each stored as a 1-byte value, converted with
            // Convert.ToInt64.
            parameterValue = Convert.ToInt64(groupConfig.GroupGeneralConfig.MapDiag);
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "MapState";
            parameterIndex = 32;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            parameterValue = Convert.ToInt64(groupConfig.GroupGeneralConfig.MapState);
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "NumberOfStandardInputs";
            parameterIndex = 26;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = 0;
            // The count covers each input IO with a non-blank DataType across all standard
            // devices, so one device can add several inputs. The safety-type filter used for
            // safety devices is not applied here.
            foreach (var device in standardAliasDevices)
            {
                parameterValue += device.IOs.Count(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In));
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "NumberOfStandardOutputs";
            parameterIndex = 27;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = 0;
            foreach (var device in standardAliasDevices)
            {
                parameterValue += device.IOs.Count(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out));
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "NumberOfStandardArrays";
            parameterIndex = 30;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = 0;
            // Only devices with at least one non-zero dimension count as arrays, and each of their
            // input and output IOs adds one. Ordering by SdsId does not change the count, but it
            // matches the order of the array lists below.
            foreach (var device in standardAliasDevices.Where(elem => (elem.NumberOfElementsDim1 != 0) ||
                                                                         (elem.NumberOfElementsDim2 != 0) ||
                                                                         (elem.NumberOfElementsDim3 != 0)).OrderBy(alias => alias.SdsId).ToList())
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    parameterValue++;
                }
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    parameterValue++;
                }
            }
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // All StandardInputElements entries share index 28 and take 1 byte each. Names run
            // from DataType_1 upward in device order, then in IO order within each device.
            parameterIndex = 28;
            int standardInputCounter = 1;
            foreach (var device in standardAliasDevices)
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    parameterName = "StandardInputElements.DataType_" + standardInputCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
                    standardInputCounter++;
                }
            }
            // A counter still at 1 means no entry was registered, so exactly one DataType_1 entry
            // is added and the list is never empty.
            if (standardInputCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "StandardInputElements.DataType_" + standardInputCounter.ToString();
                codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            }

            // The value pass must walk devices and IOs in the same order and with the same filter
            // as the registering pass, so each value lands on a name that exists. The IO's
            // DataType string is turned into its integer code.
            standardInputCounter = 1;
            foreach (var device in standardAliasDevices)
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    parameterName = "StandardInputElements.DataType_" + standardInputCounter.ToString();
                    parameterValue = ConvertIoDataTypeStringToIntRepresentation(ioEntry.DataType);
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    // The same value goes to the input list object under the short name
                    // DataType_n.
                    codedGroupStandardInputElementsParameter.SetUncodedValue(
                        "DataType_" + standardInputCounter.ToString(), parameterValue);
                    standardInputCounter++;
                }
            }
            if (standardInputCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "StandardInputElements.DataType_" + standardInputCounter.ToString();
                // The dummy entry gets the integer code for BIT, both in the group parameter and
                // in the input list object.
                parameterValue = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                codedGroupStandardInputElementsParameter.SetUncodedValue(
                    "DataType_" + standardInputCounter.ToString(), parameterValue);
            }


            // Standard outputs use the same two passes, with index 29 and their own counter
            // starting at 1.
            parameterIndex = 29;
            int standardOutputCounter = 1;
            foreach (var device in standardAliasDevices)
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    parameterName = "StandardOutputElements.DataType_" + standardOutputCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
                    standardOutputCounter++;
                }
            }
            // With no standard output, a single StandardOutputElements.DataType_1 entry is
            // registered.
            if (standardOutputCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "StandardOutputElements.DataType_" + standardOutputCounter.ToString();
                codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            }

            standardOutputCounter = 1;
            foreach (var device in standardAliasDevices)
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    parameterName = "StandardOutputElements.DataType_" + standardOutputCounter.ToString();
                    parameterValue = ConvertIoDataTypeStringToIntRepresentation(ioEntry.DataType);
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    codedGroupStandardOutputElementsParameter.SetUncodedValue(
                        "DataType_" + standardOutputCounter.ToString(), parameterValue);
                    standardOutputCounter++;
                }
            }
            if (standardOutputCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "StandardOutputElements.DataType_" + standardOutputCounter.ToString();
                // The output dummy also takes the integer code for BIT.
                parameterValue = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                codedGroupStandardOutputElementsParameter.SetUncodedValue(
                    "DataType_" + standardOutputCounter.ToString(), parameterValue);
            }


            // NumberOfArrayElementsList entries share index 31 and take 4 bytes each. Within each
            // array device, taken in SdsId order, entries for its input IOs come before entries
            // for its output IOs.
            parameterIndex = 31;
            int NumberOfArrayElementsCounter = 1;
            foreach (var device in standardAliasDevices.Where(elem => (elem.NumberOfElementsDim1 != 0) ||
                                                                         (elem.NumberOfElementsDim2 != 0) ||
                                                                         (elem.NumberOfElementsDim3 != 0)).OrderBy(alias => alias.SdsId).ToList())
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
                    NumberOfArrayElementsCounter++;
                }
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
                    NumberOfArrayElementsCounter++;
                }
            }
            if (NumberOfArrayElementsCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            }

            // Each IO of an array device gets the device's element count, the product of its
            // non-zero dimensions. For example, a device with dimensions 2, 3 and 0 and two input
            // IOs gives two entries of 6.
            foreach (var device in standardAliasDevices.Where(elem => (elem.NumberOfElementsDim1 != 0) ||
                                                                         (elem.NumberOfElementsDim2 != 0) ||
                                                                         (elem.NumberOfElementsDim3 != 0)).OrderBy(alias => alias.SdsId).ToList())
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    UInt32 numberOfArrayelements = 1;
                    if (device.NumberOfElementsDim1 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim1;
                    }
                    if (device.NumberOfElementsDim2 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim2;
                    }
                    if (device.NumberOfElementsDim3 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim3;
                    }

                    parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                    parameterValue = numberOfArrayelements;
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    codedGroupNumberOfArrayElementsParameter.SetUncodedValue(
                        "NumberOfElements_" + NumberOfArrayElementsCounter.ToString(), parameterValue);
                    NumberOfArrayElementsCounter++;
                }
                // Output IOs continue the same counter, so their entries follow the device's input
                // entries.
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    UInt32 numberOfArrayelements = 1;
                    if (device.NumberOfElementsDim1 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim1;
                    }
                    if (device.NumberOfElementsDim2 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim2;
                    }
                    if (device.NumberOfElementsDim3 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim3;
                    }

                    parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                    parameterValue = numberOfArrayelements;
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    codedGroupNumberOfArrayElementsParameter.SetUncodedValue(
                        "NumberOfElements_" + NumberOfArrayElementsCounter.ToString(), parameterValue);
                    NumberOfArrayElementsCounter++;
                }
            }
            if (NumberOfArrayElementsCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "NumberOfArrayElementsList.NumberOfElements_" + NumberOfArrayElementsCounter.ToString();
                // The dummy count takes the integer code for BIT, the same value the other dummy
                // entries use.
                parameterValue = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                codedGroupNumberOfArrayElementsParameter.SetUncodedValue(
                    "NumberOfElements_" + NumberOfArrayElementsCounter.ToString(), parameterValue);
            }


            // ArrayBaseTypesList entries share index 34 and take 1 byte each. They follow the same
            // device and IO order as NumberOfArrayElementsList, so entry n in both lists describes
            // the same IO.
            parameterIndex = 34;
            int ArrayBaseTypesCounter = 1;
            foreach (var device in standardAliasDevices.Where(elem => (elem.NumberOfElementsDim1 != 0) ||
                                                                         (elem.NumberOfElementsDim2 != 0) ||
                                                                         (elem.NumberOfElementsDim3 != 0)).OrderBy(alias => alias.SdsId).ToList())
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
                    ArrayBaseTypesCounter++;
                }
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                    codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
                    ArrayBaseTypesCounter++;
                }
            }
            if (ArrayBaseTypesCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 1);
            }

            foreach (var device in standardAliasDevices.Where(elem => (elem.NumberOfElementsDim1 != 0) ||
                                                                         (elem.NumberOfElementsDim2 != 0) ||
                                                                         (elem.NumberOfElementsDim3 != 0)).OrderBy(alias => alias.SdsId).ToList())
            {
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.In)))
                {
                    UInt32 numberOfArrayelements = 1;
                    if (device.NumberOfElementsDim1 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim1;
                    }
                    if (device.NumberOfElementsDim2 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim2;
                    }
                    if (device.NumberOfElementsDim3 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim3;
                    }

                    parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                    // The base type of an array entry is the integer code of the IO's DataType.
                    parameterValue = ConvertIoDataTypeStringToIntRepresentation(ioEntry.DataType);
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    codedGroupArrayBaseTypesListParameter.SetUncodedValue(
                        "DataType_" + ArrayBaseTypesCounter.ToString(), parameterValue);
                    ArrayBaseTypesCounter++;
                }
                foreach (var ioEntry in device.IOs.Where(io => (string.IsNullOrWhiteSpace(io.DataType) == false) && (io.Direction == IoDirection.Out)))
                {
                    UInt32 numberOfArrayelements = 1;
                    if (device.NumberOfElementsDim1 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim1;
                    }
                    if (device.NumberOfElementsDim2 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim2;
                    }
                    if (device.NumberOfElementsDim3 != 0)
                    {
                        numberOfArrayelements = numberOfArrayelements * device.NumberOfElementsDim3;
                    }

                    parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                    parameterValue = ConvertIoDataTypeStringToIntRepresentation(ioEntry.DataType);
                    codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                    codedGroupArrayBaseTypesListParameter.SetUncodedValue(
                        "DataType_" + ArrayBaseTypesCounter.ToString(), parameterValue);
                    ArrayBaseTypesCounter++;
                }
            }
            // With no array device, the single base type entry takes the integer code for BIT.
            if (ArrayBaseTypesCounter == 1)
            {
                // add dummy value if no stadard input exists
                parameterName = "ArrayBaseTypesList.DataType_" + ArrayBaseTypesCounter.ToString();
                parameterValue = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                codedGroupParameter.SetUncodedValue(parameterName, parameterValue);
                codedGroupArrayBaseTypesListParameter.SetUncodedValue(
                    "DataType_" + ArrayBaseTypesCounter.ToString(), parameterValue);
            }

            parameterName = "NumberOfSafeConnections";
            parameterIndex = 33;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // NumberOfSafeConnections counts every safety alias device of the group, including
            // devices that the IO filters left out of the size sums.
            parameterValue = safetyAliasDevices.Count;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "TSGExchangeOutputDataOffset";
            parameterIndex = 70;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // The exchange offset and size are the Pre and Post uncoded bit totals divided by 8,
            // dropping any remainder. For example, 32 bits give 4 and 12 bits give 1.
            parameterValue = (UInt32)PreGroupTotalBitSize / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "TSGExchangeOutputDataSize";
            parameterIndex = 71;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = (UInt32)PostGroupTotalBitSize / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "TSGExchangeOutputDataOffsetCoded";
            parameterIndex = 72;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            // The coded values divide the 128-bit counts by 8, so each internal IO adds 16 bytes.
            // The 384 coded bits from the example above become an offset of 48.
            parameterValue = (UInt32)PreGroupCodedBitSize / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            parameterName = "TSGExchangeOutputDataSizeCoded";
            parameterIndex = 73;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);
            parameterValue = (UInt32)PostGroupCodedBitSize / 8;
            codedGroupParameter.SetUncodedValue(parameterName, parameterValue);

            // The CRC parameter is registered with index 35 and 4 bytes but is given no value
            // before the CRC is computed.
            parameterName = "CRC";
            parameterIndex = 35;

            codedGroupParameter.SetIndexAndDataTypeByteLength(parameterName, parameterIndex, 4);

            if (channel == 0)
            {
                // Channel 0 computes the CRC over the uncoded parameter values.
                return codedGroupParameter.CalculateUncodedParametersCrc();
            }
            else if (channel == 1)
            {
                // Channels 1 and 2 each compute the CRC over their own coded parameter values.
                return codedGroupParameter.CalculateCodedChannel1ParametersCrc();
            }
            else if (channel == 2)
            {
                return codedGroupParameter.CalculateCodedChannel2ParametersCrc();
            }
            else
            {
                return (UInt32)0;
            }
        }
    }
}
