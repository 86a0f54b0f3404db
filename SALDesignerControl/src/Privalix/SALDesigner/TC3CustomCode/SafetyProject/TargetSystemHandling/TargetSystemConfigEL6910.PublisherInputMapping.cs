/*
 * Builds the EL6910 input-mapping configuration by collecting mapping records into one byte list,
 * in a fixed order: safety-group alias ports, communication-error acknowledge links, digital
 * function block inputs, analog function block inputs, then the records added by
 * BuildInputDirectMappings. The byte list is then split into 2028-byte chunks, and each chunk is
 * wrapped by BuildControlInfo into mTscEL6910.mInputMappingDataSets. The two
 * GetMultiSettingAliasDeviceIO overloads find an alias device IO from its SDS id, channel,
 * function id and direction, and only in multi-setting configurations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{

    public partial class TargetSystemConfigEL6910: TargetSystemConfigHSafetyPLC
    {
        #region Publisher


        public partial class PublisherEL6910 : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {
            #region Methods

            /// <summary>
            /// Returns 0 on success and -1 if any step throws. Because the list is cleared first
            /// and filled as it goes, a failure can leave only some data sets in
            /// mInputMappingDataSets.
            /// </summary>
            public int BuildInputMappingDataSets()
            {
                // Clearing first means each call rebuilds the data sets from scratch instead of
                // appending to an earlier result.
                mTscEL6910.mInputMappingDataSets.Clear();
                var addressBytes = new List<byte>();
                // The alias offset dictionaries are stored in fields before any records are built,
                // so every later step in this call reads the current offsets.
                mAliasOffsetsDictInput  = this.GetAliasOffsetsInput();
                mAliasOffsetsDictOutput = this.GetAliasOffsetsOutput();

                try
                {
                    // index counts safety applications, not ports. Every group port of the same
                    // application therefore gets the same target offset, mGroupInputsOffset +
                    // index.
                    int index = 0;
                    var groupPortTypes = new[] { TwinSAFEGroupAliasPortType.InputGroup, TwinSAFEGroupAliasPortType.OutputGroup };
                    foreach (var safetyApplication in mTscEL6910.ApplicationLanguage.GetAllModels())
                    {
                        foreach (var groupPortType in groupPortTypes)
                        {
                            foreach (var port in safetyApplication.TwinSAFEGroupAliasPorts.Where(p => p.Type == groupPortType))
                            {
                                // Only the first connected alias device IO is used. A port with no
                                // connected IO produces no record.
                                var aliasDeviceIo = port.GetConnectedIAliasDeviceIOs(this.mIoUsageResolver, this.mGlobalVariableReferenceResolver).FirstOrDefault();
                                if (aliasDeviceIo != null)
                                {
                                    byte[] source1 = InputMappSrcAddr(aliasDeviceIo);
                                    addressBytes.AddRange(source1);
                                    // The 3-byte target holds a selector byte (0 for an input
                                    // group, 1 for an output group) and then a 2-byte offset.
                                    byte[] target = new byte[3];
                                    switch (port.Type)
                                    {
                                        case TwinSAFEGroupAliasPortType.InputGroup:
                                            target[0] = 0;
                                            break;
                                        case TwinSAFEGroupAliasPortType.OutputGroup:
                                            target[0] = 1;
                                            break;
                                    }
                                    // Keeps the low two bytes of the int in BitConverter's
                                    // platform byte order. For example, mGroupInputsOffset 5 with
                                    // index 2 gives 7, which becomes bytes 07 00 on a
                                    // little-endian host.
                                    Array.Copy(BitConverter.GetBytes(mTscEL6910.mGroupInputsOffset + index).Take(2).ToArray<byte>(), 0, target, 1, 2);
                                    addressBytes.AddRange(target);
                                }
                            }
                        }
                        ++index;
                    }
                    // index restarts here and counts every alias device, including skipped ones,
                    // so a device's bit position follows its place in SafetyAliasDevices.
                    index = 0;
                    foreach (SafetyAliasDevice device in mTscEL6910.SafetyAliasDevices)
                    {
                        // A record is added only when the device supports communication-error
                        // acknowledge and that acknowledge is linked to another alias device.
                        if (device.IsComErrAckSupported && device.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                        {
                            IAliasDeviceIO io = this.mIoResolver.Resolve(IoDirection.In, (int)device.ComErrAck.Value1, (int)device.ComErrAck.Value3, (int)device.ComErrAck.Value4);
                            byte[] source2 = InputMappSrcAddr(io);
                            addressBytes.AddRange(source2);
                            byte[] target = new byte[3];
                            // Splits index into a bit number and a byte offset. For example, index
                            // 10 gives bit 10 & 7 = 2 and byte mConnectionInputsOffset + (10 >> 3)
                            // = offset + 1.
                            target[0] = ((byte)(index & 7));
                            Array.Copy(BitConverter.GetBytes(mTscEL6910.mConnectionInputsOffset + (index >> 3)).Take(2).ToArray<byte>(), 0, target, 1, 2);
                            addressBytes.AddRange(target);
                        }
                        ++index;
                    }
                    // Each block type is matched by its domain class id, and that type decides
                    // which of its input ports produce mapping records.
                    IEnumerable<FunctionBlockWrapper> functionBlockWrappers = mTscEL6910.ApplicationLanguage.AllFunctionBlocks;
                    foreach (FunctionBlockWrapper fb in functionBlockWrappers)
                    {
                        FunctionBlock fb2 = fb.FunctionBlock;
                        Guid id = fb2.GetDomainClass().Id;
                        if (id == FBEstopBase.DomainClassId || id == FBMonBase.DomainClassId || id == FBMutingBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                // Ports below index 3 are mapped on their own when connected.
                                // Ports from index 3 up are handled in pairs. A port below 3 that
                                // is not connected but has an even index still falls through to
                                // the pair check.
                                if (inPort.ObjectIndex < 3 && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                }
                                else if (inPort.ObjectIndex % 2 == 0)
                                {
                                    // In a pair, the even-indexed port is the first channel and
                                    // GetSlave returns the second. Each channel is mapped only
                                    // when its channel-active check passes and it is connected.
                                    if (mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inPort) && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                    }
                                    InPort slave = inPort.GetSlave();
                                    if (slave != null && mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inPort) && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(slave, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(slave, fb));
                                    }
                                }
                            }
                        }
                        else if (id == FBTwohandBase.DomainClassId || id == FBConnShutdownBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                // For these blocks, only even-indexed ports start a pair, so
                                // odd-indexed ports are reached only as the slave of the port
                                // before them.
                                if (inPort.ObjectIndex % 2 == 0)
                                {
                                    if (mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inPort) && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                    }
                                    InPort slave = inPort.GetSlave();
                                    if (slave != null && mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inPort) && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(slave, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(slave, fb));
                                    }
                                }
                            }
                        }
                        else if (id == FBAndBase.DomainClassId || id == FBOrBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                // For AND and OR blocks, an input is mapped only when it is active
                                // as a standalone input and is connected.
                                if (mTscEL6910.Verifier.IsInPortStandaloneActive(inPort) && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                }
                            }
                        }
                        else if (id == FBRsBase.DomainClassId || id == FBSrBase.DomainClassId || id == FBTonBase.DomainClassId || id == FBTon2Base.DomainClassId || id == FBTofBase.DomainClassId || id == FBOpmodeBase.DomainClassId || id == FBDecoupleBase.DomainClassId || id == FBEdmBase.DomainClassId || id == FBAdvPosMonBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                // For this group of blocks, every connected input is mapped, with
                                // no channel or pairing checks.
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                }
                            }
                        }
                        else if (id == FBXorBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                // XOR inputs up to index 7 are taken as a pair only when both
                                // channels of the group are active. After that, the master and the
                                // slave are each mapped if connected.
                                if (inPort.ObjectIndex <= 7 && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inPort) && mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inPort))
                                {
                                    if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                    }
                                    InPort slave = inPort.GetSlave();
                                    if (slave != null && mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(slave, fb))
                                    {
                                        addressBytes.AddRange(InputMappingAddr(slave, fb));
                                    }
                                }
                            }
                        }
                        else if (id == FBLoadSensingBase.DomainClassId || id == FBCamMonitorBase.DomainClassId || id == FBViolationCNTBase.DomainClassId || id == FBSLIBase.DomainClassId || id == FBSLI2Base.DomainClassId || id == FBEnvelopeBase.DomainClassId || id == FBSLPBase.DomainClassId || id == FBSBTBase.DomainClassId)
                        {
                            // Only non-analog inputs are mapped here. The analog inputs of these
                            // same block types are added in the analog pass below, so their
                            // digital records come before their analog records in the list.
                            foreach (InPort inPort in fb2.InPorts.Where(p => !p.PortDataType.IsAnalogValue()))
                            {
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                }
                            }
                        }
                        else if (id == FBCounterBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts)
                            {
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    // Inputs with break-contact-only single-channel settings also
                                    // need the standalone-active check. All other connected
                                    // counter inputs are mapped directly.
                                    if (inPort.InPortSettings is BreakContactOnlySingleChannelInPortSettings)
                                    {
                                        if (mTscEL6910.Verifier.IsInPortStandaloneActive(inPort))
                                        {
                                            addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                        }
                                    }
                                    else
                                    {
                                        addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                    }
                                }
                            }
                        }
                    }
                    // This second pass over the same blocks handles analog inputs of analog
                    // function blocks. Running it separately places all analog records after all
                    // digital ones.
                    foreach (FunctionBlockWrapper fb in functionBlockWrappers.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
                    {
                        FunctionBlock fb2 = fb.FunctionBlock;
                        Guid id2 = fb2.GetDomainClass().Id;
                        if (id2 == FBCompareBase.DomainClassId || id2 == FBLimitBase.DomainClassId || id2 == FBSpeedBase.DomainClassId || id2 == FBAddBase.DomainClassId || id2 == FBSubBase.DomainClassId || id2 == FBMulBase.DomainClassId || id2 == FBDivBase.DomainClassId || id2 == FBScalingBase.DomainClassId || id2 == FBLoadSensingBase.DomainClassId || id2 == FBCamMonitorBase.DomainClassId || id2 == FBViolationCNTBase.DomainClassId || id2 == FBSLIBase.DomainClassId || id2 == FBSLI2Base.DomainClassId || id2 == FBEnvelopeBase.DomainClassId || id2 == FBSLPBase.DomainClassId || id2 == FBSBTBase.DomainClassId)
                        {
                            foreach (InPort inPort in fb2.InPorts.Where(p => p.PortDataType.IsAnalogValue()))
                            {
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fb))
                                {
                                    // The same break-contact single-channel rule as for the
                                    // counter block applies to analog inputs.
                                    if (inPort.InPortSettings is BreakContactOnlySingleChannelInPortSettings)
                                    {
                                        if (mTscEL6910.Verifier.IsInPortStandaloneActive(inPort))
                                        {
                                            addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                        }
                                    }
                                    else
                                    {
                                        addressBytes.AddRange(InputMappingAddr(inPort, fb));
                                    }
                                }
                            }
                        }
                    }

                    // Direct mappings are appended last through the shared list.
                    this.BuildInputDirectMappings(ref addressBytes);

                    // Each data set carries 2028 bytes of mapping data. For example, 3000 bytes
                    // gives Ceiling(3000 / 2028.0) = 2 data sets. An empty list gives 0 data sets,
                    // so none are added and no count header is written.
                    int dataSetsNumber = Convert.ToInt32(Math.Ceiling(addressBytes.Count / 2028d));
                    // The record count assumes 6 bytes per record, so 3000 bytes is reported as
                    // 500 mappings. The count is written as a UInt16 in the first data set.
                    int totalInputMappingsNumber = addressBytes.Count / 6;

                    int counter = 0;

                    while (dataSetsNumber > 0)
                    {
                        byte[] data = new byte[CONFIG_DATASET_LENGTH];

                        // The first data set has the 2-byte count at offset 0 and its data from
                        // offset 2. Later data sets start their data at offset 0.
                        if (counter == 0)
                        {
                            // first data set: include the number of input mappings
                            Array.Copy(BitConverter.GetBytes((UInt16)totalInputMappingsNumber), 0, data, 0, 2);
                            if (addressBytes.Count <= 2028)
                            {
                                Array.Copy(addressBytes.ToArray(), 0, data, 2, addressBytes.Count);
                            }
                            else
                            {
                                Array.Copy(addressBytes.ToArray(), 0, data, 2, 2028);
                            }
                        }
                        else
                        {
                            if (dataSetsNumber > 1)
                            {
                                // A middle data set takes a full 2028 bytes starting at counter,
                                // the number of bytes already consumed.
                                Array.Copy(addressBytes.ToArray(), counter, data, 0, 2028);
                            }
                            else
                            {
                                // The last data set takes the remainder. With 3000 bytes, counter
                                // is 2028, so 3000 - 2028 = 972 bytes are copied.
                                Array.Copy(addressBytes.ToArray(), counter, data, 0, addressBytes.Count - counter);
                            }
                        }

                        mTscEL6910.mInputMappingDataSets.Add(this.BuildControlInfo(data));

                        // counter moves by one full chunk, which matches the 2028 bytes taken by
                        // both the first data set and the middle ones.
                        counter += 2028;
                        dataSetsNumber--;
                    }
                }
                catch
                {
                    return -1;
                }

                return 0;
            }

            /// <summary>
            /// Returns null when no usage is given. Otherwise it derives the direction and a
            /// zero-based bit offset and calls the overload below.
            /// </summary>
            private IAliasDeviceIO GetMultiSettingAliasDeviceIO(IAliasDeviceIoUsage aliasDeviceIoSpecifier)
            {
                if (aliasDeviceIoSpecifier == null)
                {
                    return null;
                }
                IoDirection direction;
                // In when the target assigns the value to the variable, Out otherwise.
                if (aliasDeviceIoSpecifier.TargetAssignsValueToVariable)
                {
                    direction = IoDirection.In;
                }
                else
                {
                    direction = IoDirection.Out;
                }
                // ChannelId is reduced by one before it is compared with BitOffsData, so channel 1
                // matches bit offset 0.
                return this.GetMultiSettingAliasDeviceIO(direction, aliasDeviceIoSpecifier.SdsId, aliasDeviceIoSpecifier.ChannelId - 1, aliasDeviceIoSpecifier.FunctionId);
            }

            /// <summary>
            /// Always returns null unless the configuration is multi-setting. A match is searched
            /// first among the device's IOs and then among its internal IOs.
            /// </summary>
            private IAliasDeviceIO GetMultiSettingAliasDeviceIO(IoDirection direction, int sdsId, int bitOffsData, int functionId)
            {
                IAliasDeviceIO result = null;

                if (mTscEL6910.IsMultiSetting)
                {
                    SafetyAliasDevice safetyAliasDevice = null;
                    // Local alias devices are searched first, and the full SafetyAliasDevices list
                    // only when no local device has the SDS id.
                    safetyAliasDevice = mTscEL6910.LocalSafetyAliasDevices.FirstOrDefault<SafetyAliasDevice>(s => s.SdsId == sdsId);
                    if (safetyAliasDevice == null)
                    {
                        safetyAliasDevice = mTscEL6910.SafetyAliasDevices.FirstOrDefault<SafetyAliasDevice>(s => s.SdsId == sdsId);
                    }
                    Func<IAliasDeviceIO, bool> func = delegate(IAliasDeviceIO x)
                    {
                        // A match needs the same direction, a name and data type that are not
                        // blank, and an exact bit offset.
                        if (x.Direction != direction)
                        {
                            return false;
                        }
                        if (string.IsNullOrWhiteSpace(x.Name))
                        {
                            return false;
                        }
                        if (string.IsNullOrWhiteSpace(x.DataType))
                        {
                            return false;
                        }
                        // A function id of 0 on either side acts as a wildcard. For example, a
                        // requested id of 0 matches any IO, and an IO with id 0 matches any
                        // requested id. Otherwise the two ids must be equal.
                        if ((functionId != 0 && functionId != x.FunctionId && x.FunctionId != 0) || bitOffsData != x.BitOffsData)
                        {
                            return false;
                        }
                        return true;
                    };
                    if (safetyAliasDevice != null)
                    {
                        if (safetyAliasDevice.IOs != null)
                        {
                            result = safetyAliasDevice.IOs.FirstOrDefault(func);
                        }
                        // Internal IOs are checked only when no regular IO matched and the device
                        // allows internal IOs.
                        if (result == null && safetyAliasDevice.CanHaveInternalIOs && safetyAliasDevice.InternalIOs != null)
                        {
                            result = safetyAliasDevice.InternalIOs.FirstOrDefault(func);
                        }
                    }
                }

                return result;
            }


                        #endregion
                    }

        #endregion

    }
}
