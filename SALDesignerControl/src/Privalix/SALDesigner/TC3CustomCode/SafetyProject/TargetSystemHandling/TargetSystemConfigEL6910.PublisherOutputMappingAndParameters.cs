/*
 * Turns the safety project's configuration into fixed-length byte datasets for download to the
 * target. BuildOutputMappingDataSets gathers address entries from group output ports, function
 * block outputs and direct mappings into one byte list, then cuts it into chunks of 2028 data
 * bytes, with a two-byte entry count in front of the first chunk. BuildSafeParameterDataSets and
 * BuildSubstituteValuesDataSet pack variable-length records into datasets in a similar way and
 * write the dataset count into the first dataset at the end. BuildCustomizeGroupsDataSet produces
 * a single table of per-group command bytes with a CRC. GetAliasOffsets adds byte offsets of local
 * safety alias devices to the offsets from the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Collections;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using FenteFen.SALDesigner;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// class TargetSystemConfigEL6910 implements the interfaces for configuring the Safety Tool for PLC
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {


        /// <summary>
        /// class PublisherEL6910 builds datasets for downloading into target
        /// </summary>
        public partial class PublisherEL6910 : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {
            /// <summary>
            /// Build OutputMapping DataSets
            ///    1. build application data as byte[], using configuration and alias devices
            ///    2. split the byte[] into pieces of configuration data datasets
            ///    3. calculate checksum
            /// </summary>
            /// <returns>0 on success, -1 on error</returns>
            public virtual int BuildOutputMappingDataSets()
            {
                // The list is rebuilt on every call; if an exception occurs later, the datasets
                // already added stay in it and -1 is returned.
                mTscEL6910.mOutputMappingDataSets.Clear();

                List<byte> outMappDataBytes = new List<byte>();
                GetAliasOffsetsOutput();

                int i;
                // Fixed order in which group output port types are visited per application; it
                // sets the order of entries in the mapping data, and the switch below turns each
                // type into a type code.
                TwinSAFEGroupAliasPortType[] safetGroupOutputPortTypes = { TwinSAFEGroupAliasPortType.GroupOutput16,
                    TwinSAFEGroupAliasPortType.GroupOutput32, TwinSAFEGroupAliasPortType.GroupOutput64,
                    TwinSAFEGroupAliasPortType.GroupOutput08Bit0_2, TwinSAFEGroupAliasPortType.GroupOutput08Bit1_2, TwinSAFEGroupAliasPortType.GroupOutput08Bit0_4,
                    TwinSAFEGroupAliasPortType.GroupOutput08Bit0_1 };

                try
                {
                    // i is the position of the safety application in GetAllModels and is added to
                    // mGroupOutputsOffset, so each application gets its own destination address;
                    // it grows once per application, whether or not that application has any
                    // output ports.
                    i = 0;
                    foreach (SafetyApplication sApp in mTscEL6910.ApplicationLanguage.GetAllModels())
                    {
                        foreach (TwinSAFEGroupAliasPortType portType in safetGroupOutputPortTypes)
                        {
                            // Reset for each port type, so the destination is built once per
                            // application and type from the first connected IO and then shared by
                            // every further IO of that type, even across several ports of the same
                            // type.
                            byte[] bDstAddr = null;
                            foreach (TwinSAFEGroupAliasPort tsAliasPort in sApp.TwinSAFEGroupAliasPorts.Where(p => p.Type == portType))
                            {
                                foreach (IAliasDeviceIO aliasDeviceIO in tsAliasPort.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver))
                                {
                                    if (bDstAddr == null)
                                    {
                                        bDstAddr = new byte[3];
                                        // The address is the first two BitConverter bytes of the
                                        // int sum; e.g. mGroupOutputsOffset 100 and the third
                                        // application (i = 2) give 102.
                                        Array.Copy(BitConverter.GetBytes(mTscEL6910.mGroupOutputsOffset + i), 0, bDstAddr, 0, 2);

                                        // The third byte is a type code for the port layout; code
                                        // 0x03 is not produced by any of these types.
                                        switch (tsAliasPort.Type)
                                        {
                                            case TwinSAFEGroupAliasPortType.GroupOutput16:
                                                bDstAddr[2] = (byte)0x00;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput32:
                                                bDstAddr[2] = (byte)0x01;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput64:
                                                bDstAddr[2] = (byte)0x02;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput08Bit0_2:
                                                bDstAddr[2] = (byte)0x04;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput08Bit1_2:
                                                bDstAddr[2] = (byte)0x05;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput08Bit0_4:
                                                bDstAddr[2] = (byte)0x06;
                                                break;
                                            case TwinSAFEGroupAliasPortType.GroupOutput08Bit0_1:
                                                bDstAddr[2] = (byte)0x07;
                                                break;
                                        }
                                    }

                                    // incomming connection was searched for - now the outgoing connection will be used as source address
                                    byte[] bSrcAddr = OutputMappDstAddr(aliasDeviceIO);
                                    // Group output entries are written destination first, then
                                    // source, one pair after another with no separator.
                                    outMappDataBytes.AddRange(bDstAddr);
                                    outMappDataBytes.AddRange(bSrcAddr);
                                }
                            }
                        }
                        i++;
                    }

                    // Function Block Ports are excluded for future support of analog values with length > 64 bit
                    List<FunctionBlockWrapper> aFunctionBlocks = mTscEL6910.ApplicationLanguage.AllFunctionBlocks;
                    // Covers non-analog outputs of every function block; analog outputs are left
                    // out here and are handled in the next loop, for analog blocks only.
                    foreach (FunctionBlockWrapper sApp in aFunctionBlocks)
                    {
                        foreach (OutPort domOport in sApp.FunctionBlock.OutPorts.Where(p => !((TwinSAFEFBPortDataType)p.PortDataType).IsAnalogValue()))
                        {
                            // Reset for each function block output port, so the source address is
                            // computed once from the first non-null connected IO and reused for
                            // every further connection of that port.
                            byte[] bSrcAddr = null;
                            byte[] bDstAddr = null;

                            foreach (OutPort FBFB_Oport in sApp.OutPorts(domOport))
                            {
                                foreach (IAliasDeviceIO aliasDeviceIO in FBFB_Oport.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver))
                                {
                                    if (aliasDeviceIO != null)
                                    {
                                        if (bSrcAddr == null)
                                        {
                                            // Here the source is taken from the wrapper's port
                                            // FBFB_Oport, while the analog loop below takes it
                                            // from domOport.
                                            bSrcAddr = OutputMappSrcAddr(FBFB_Oport, sApp);
                                        }
                                        // incomming connection was searched for - now the outgoing connection will be used as source address
                                        bDstAddr = OutputMappDstAddr(aliasDeviceIO);
                                        // Function block entries are written source first, then
                                        // destination, which is the reverse of the group output
                                        // entries above.
                                        outMappDataBytes.AddRange(bSrcAddr);
                                        outMappDataBytes.AddRange(bDstAddr);
                                    }
                                }
                            }
                        }
                    }

                    // Analog Values from BASIC Function Blocks must be mapped into Direct Mapping data path
                    IEnumerable<FunctionBlockWrapper> aBasicFunctionBlocks = aFunctionBlocks.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock);
                    // Only blocks whose FunctionBlock is an AnalogFunctionBlock contribute analog
                    // outputs; analog outputs of other blocks produce no entry in this method.
                    foreach (FunctionBlockWrapper sApp in aBasicFunctionBlocks)
                    {
                        foreach (OutPort domOport in sApp.FunctionBlock.OutPorts.Where(p => ((TwinSAFEFBPortDataType)p.PortDataType).IsAnalogValue()))
                        {
                            byte[] bSrcAddr = null;
                            byte[] bDstAddr = null;

                            foreach (OutPort FBFB_Oport in sApp.OutPorts(domOport))
                            {
                                foreach (IAliasDeviceIO aliasDeviceIO in FBFB_Oport.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver))
                                {
                                    if (aliasDeviceIO != null)
                                    {
                                        if (bSrcAddr == null)
                                        {
                                            // The source address comes from the block's own port
                                            // domOport, not from the wrapper port that was used
                                            // for the connection lookup.
                                            bSrcAddr = OutputMappSrcAddr(domOport, sApp);
                                        }
                                        // incomming connection was searched for - now the outgoing connection will be used as source address
                                        bDstAddr = OutputMappDstAddr(aliasDeviceIO);
                                        outMappDataBytes.AddRange(bSrcAddr);
                                        outMappDataBytes.AddRange(bDstAddr);
                                    }
                                }
                            }
                        }
                    }


                    // Direct mappings are appended to the same list, so they follow all group and
                    // function block entries and are split into datasets together with them.
                    BuildOutputDirectMappings(ref outMappDataBytes);

                    // Each dataset carries at most 2028 mapping bytes; e.g. 4100 bytes need
                    // Math.Ceiling(4100 / 2028) = 3 datasets. An empty list gives 0, so no dataset
                    // is added.
                    int numDataSets = Convert.ToInt32(Math.Ceiling((double)outMappDataBytes.Count / 2028));
                    // runs counts whole six-byte entries, e.g. 4100 / 6 = 683 with integer
                    // division; only its first two BitConverter bytes are stored, in the header of
                    // the first dataset.
                    int runs = outMappDataBytes.Count / 6;
                    int pos = 0;

                    // Divide calculated data to pieces according the maximum size of one data set
                    for (; numDataSets > 0; numDataSets--)
                    {
                        byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                        // Only the first dataset carries the two-byte entry count, so its data
                        // starts at offset 2 while later datasets start at 0.
                        if (pos == 0)
                        {
                            Array.Copy(BitConverter.GetBytes(runs), 0, buf, 0, 2);
                            if (outMappDataBytes.Count <= 2028)
                            {
                                Array.Copy(outMappDataBytes.ToArray(), 0, buf, 2, outMappDataBytes.Count);
                            }
                            else
                            {
                                Array.Copy(outMappDataBytes.ToArray(), 0, buf, 2, 2028);
                            }
                        }
                        else
                        {
                            // remaining some amount of byte
                            if (numDataSets > 1)
                            {
                                // Middle datasets take a full 2028-byte slice starting at pos,
                                // e.g. bytes 2028 to 4055 for the second one.
                                Array.Copy(outMappDataBytes.ToArray(), pos, buf, 0, 2028);
                            }
                            else
                            {
                                // The last block takes only the remainder of the data. Example:
                                // 4100 - 4056 = 44 bytes.
                                Array.Copy(outMappDataBytes.ToArray(), pos, buf, 0, outMappDataBytes.Count - pos);
                            }
                        }

                        // Each buffer, padded with zeros up to CONFIG_DATASET_LENGTH, goes through
                        // BuildControlInfo before it is stored.
                        mTscEL6910.mOutputMappingDataSets.Add(BuildControlInfo(buf));
                        // pos advances by the data size of one dataset only, because the header
                        // bytes are not part of the byte list.
                        pos += 2028;
                    }

                }
                catch
                {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// Appends the output direction's direct mappings to the caller's list, which
            /// BuildDirectMappings receives by ref.
            /// </summary>
            protected void BuildOutputDirectMappings(ref List<byte> outMappDataBytes)
            {
                BuildDirectMappings(ref outMappDataBytes, IoDirection.Out);
            }

            /// <summary>
            /// Extends the base offsets with LocalSafeOffset: every local safety alias device, in
            /// directory order, occupies whole bytes for its IOs of the given direction, protocol
            /// data excluded, and each device found in the dictionary gets the running total before
            /// its own size is added.
            /// </summary>
            internal override Dictionary<AliasDevice, TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC.AliasOffsets> GetAliasOffsets(IoDirection direction)
            {
                Dictionary<AliasDevice, TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC.AliasOffsets> aliasOffsets =
                    base.GetAliasOffsets(direction);

                uint offsetInByte = 0;
                // Devices missing from the dictionary still advance the offset, so positions
                // follow the directory order and not the dictionary contents.
                foreach (SafetyAliasDevice safetyAliasDevice in mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices)
                {
                    if (aliasOffsets.ContainsKey(safetyAliasDevice))
                    {
                        aliasOffsets[safetyAliasDevice].LocalSafeOffset = offsetInByte;
                    }

                    uint totaBitSize = (uint)safetyAliasDevice.InternalIOs
                        .Where(io => io.Direction == direction && io.SafetyType != IoSafetyType.ProtocolData)
                        .Sum(io => io.BitSize);

                    // Bits are rounded up to whole bytes; e.g. a device with 10 bits takes 2
                    // bytes, so the next device starts 2 bytes later, and a device with 0 bits
                    // takes none.
                    offsetInByte += (totaBitSize + 7) / 8;
                }

                return aliasOffsets;
            }

            /// <summary>
            /// Build SafeUserParameter DataSets
            ///    1. build SafeUser as byte[], using SafeParameters of alias devices
            ///    2. split the byte[] into pieces of configuration data datasets
            ///    3. calculate checksum
            /// </summary>
            /// <returns>0 on success, -2 if the local safe parameters are too long, -1 on error</returns>
            public int BuildSafeParameterDataSets()
            {
                // The list is rebuilt on each call; a failure inside the try block returns -1 and
                // may leave it partly filled.
                mTscEL6910.mSafeUserParamDataSets.Clear();

                List<byte> dataBytes = new List<byte>();
                int DeviceIndex = 0;
                int elementLength = 0;
                // size starts at 2 to reserve the header that later receives the dataset count; it
                // tracks the bytes of the current dataset, header included while the first dataset
                // is being filled.
                int size = 2;

                try
                {
                    byte[] Rootelement = GetLocalSafeParameter();
                    elementLength = Rootelement.Length;

                    // A local safe parameter block is optional; if present, it comes first in the
                    // data, ahead of every device record.
                    if (elementLength > 0)
                    {
                        // Longer blocks are rejected with -2 before anything is added to the data.
                        if (elementLength > 255)
                        {
                            return -2;
                        }

                        dataBytes.AddRange(Rootelement);
                        size += elementLength;
                    }

                    // DeviceIndex grows for every alias device, including ones without a record,
                    // so the index stored with a record is the device's position in
                    // SafetyAliasDevices.
                    foreach (SafetyAliasDevice device in mTscEL6910.SafetyAliasDevices)
                    {
                        byte[] param = null;
                        elementLength = 0;

                        if (mTscEL6910.mFsoeSafeParameters.TryGetValue(device.SdsId, out param))
                        {
                            elementLength = param.Length;
                        }

                        // Only FSoE alias devices in master connection mode with non-empty
                        // parameters get a record.
                        if (device is FsoeAliasDevice && device.ConnectionMode == ConnectionModeEnum.master && elementLength > 0)
                        {
                            // A record needs its parameters plus two bytes for index and length;
                            // if it would push the current dataset past 2032 bytes, the collected
                            // bytes are written out first. E.g. size 2000 and a 40-byte parameter
                            // block give 2042 > 2032, so a new dataset is started.
                            if ((size & 2047) + elementLength + 2 > 2032)
                            {
                                byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                                // Holds only for the first dataset, whose size still includes the
                                // reserved header: its data goes behind the two header bytes, and
                                // it is stored without control info because the count and control
                                // info are written at the end.
                                if (size <= 2032 && dataBytes.Count == size - 2)
                                {
                                    Array.Copy(dataBytes.ToArray(), 0, buf, 2, size - 2);
                                    mTscEL6910.mSafeUserParamDataSets.Add(buf);
                                }
                                else
                                {
                                    // Later datasets have no header, so their bytes are stored
                                    // from offset 0.
                                    Array.Copy(dataBytes.ToArray(), 0, buf, 0, size);
                                    mTscEL6910.mSafeUserParamDataSets.Add(BuildControlInfo(buf));
                                }
                                // After a flush size restarts at 0, because only the first dataset
                                // reserves a header.
                                size = 0;
                                dataBytes.Clear();
                            }

                            // Record layout: device index, parameter length, then the parameter
                            // bytes.
                            dataBytes.Add((byte)DeviceIndex);
                            dataBytes.Add((byte)elementLength);
                            dataBytes.AddRange(param);
                            size += elementLength + 2;
                        }

                        DeviceIndex++;
                    }

                    // update number of datasets and CRC
                    if (mTscEL6910.mSafeUserParamDataSets.Count > 0)
                    {
                        // The first dataset gets the final count, Count + 1 because the remaining
                        // bytes are still added below; BuildControlInfo is then applied and its
                        // result copied back over the stored first buffer.
                        byte[] buf = mTscEL6910.mSafeUserParamDataSets.First();
                        Array.Copy(BitConverter.GetBytes(mTscEL6910.mSafeUserParamDataSets.Count + 1), 0, buf, 0, 2);
                        Array.Copy(BuildControlInfo(buf), 0, mTscEL6910.mSafeUserParamDataSets.First(), 0, CONFIG_DATASET_LENGTH);

                        buf = new byte[CONFIG_DATASET_LENGTH];
                        // The last dataset takes the remaining bytes from offset 0, since only the
                        // first dataset has a header.
                        Array.Copy(dataBytes.ToArray(), 0, buf, 0, dataBytes.Count);
                        mTscEL6910.mSafeUserParamDataSets.Add(BuildControlInfo(buf));
                    }
                    else
                    {
                        // Everything fit into one dataset: count 1 in the header and the data
                        // behind it. With no root block and no records, the dataset holds only the
                        // count.
                        byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                        Array.Copy(BitConverter.GetBytes(1), 0, buf, 0, 2);
                        Array.Copy(dataBytes.ToArray(), 0, buf, 2, dataBytes.Count);
                        mTscEL6910.mSafeUserParamDataSets.Add(BuildControlInfo(buf));
                    }
                }
                catch
                {
                    return -1;
                }

                return 0;
            }

            /// <summary>
            /// Build Replacement values DataSets
            ///    1. build Replacement values as byte[] hierachical, byte count on 1st level
            ///    2. split the byte[] into pieces of configuration data datasets
            ///    3. calculate checksum
            /// </summary>
            /// <returns>datasets to be downloaded</returns>
            public List<byte[]> BuildSubstituteValuesDataSet()
            {
                // There is no try block here, so an exception leaves the list partly filled and
                // reaches the caller.
                mTscEL6910.mReplacementValuesDataSets.Clear();

                List<byte> dataBytes = new List<byte>();
                // The two leading bytes reserve the header of the first dataset; it is overwritten
                // with the dataset count at the end.
                dataBytes.AddRange(new byte[2]);                      // added place holder for size
                byte[] bDstAddr = new byte[2];
                // DeviceIndex is the application's position in GetAllModels and also grows for
                // applications that are skipped.
                int DeviceIndex = 0;

                foreach (SafetyApplication app in mTscEL6910.ApplicationLanguage.GetAllModels())
                {
                    // Only applications that allow passivation or some form of deactivation get a
                    // block of replacement values.
                    if (app.PassificationAllowed || app.PermamentDeactivationAllowed || app.TemporaryDeactivationAllowed)
                    {
                        // set initial value and place holder for length
                        int groupSize = 0;
                        bDstAddr = new byte[2];
                        List<byte> dataSubBytes = new List<byte>();
                        // Build PDO level
                        List<FunctionBlockWrapper> functionBlocksFromSafetyApp = mTscEL6910.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(app);
                        dataSubBytes.Add((byte)DeviceIndex);

                        // build start addresses of replacement values that have following structur:
                        // there is a group for each safety application in the first level
                        // within this group there will be one 16Bit Word groups for digital outputs of the specific fb port
                        // in the next level will present the values as 16Bit Words, 32Bit Words and 64Bit Words
                        groupSize += (2 * functionBlocksFromSafetyApp.Count);
                        // The group size is two bytes per function block for its digital mask plus
                        // the analog area size from GroupAnalogFbOutputOffset; e.g. three blocks
                        // and an analog area of 8 give 14.
                        groupSize += mTscEL6910.GroupAnalogFbOutputOffset(functionBlocksFromSafetyApp);

                        bDstAddr = BitConverter.GetBytes((ushort)groupSize);
                        dataSubBytes.AddRange(bDstAddr);

                        // Content will start below
                        foreach (FunctionBlockWrapper fbw in functionBlocksFromSafetyApp)
                        {
                            bDstAddr = new byte[2];
                            groupSize = 0;
                            // Only boolean outputs that the verifier reports as connected count
                            // toward the mask.
                            foreach (OutPort triggerFbOPort in fbw.FunctionBlock.OutPorts.Where
                                        (p => ((TwinSAFEFBPortDataType)p.PortDataType).IsBoolValue() &&
                                              ((TargetSystemConfigEL6910.VerifierEL6910)mTscEL6910.Verifier).IsPortConnected(p, fbw)))
                            {
                                // Each port with replacement value 1 sets the bit at its
                                // ObjectIndex; e.g. such ports at index 0 and 3 give 1 + 8 = 9,
                                // written as a 16-bit word.
                                if (triggerFbOPort.ReplacementValue == 1)
                                {
                                    // To assign a specific index a shift operation will be done. This is caused by the use of digital output port 
                                    // with different indexes.
                                    groupSize += (1 << triggerFbOPort.ObjectIndex);
                                }
                            }

                            bDstAddr = BitConverter.GetBytes((ushort)groupSize);
                            dataSubBytes.AddRange(bDstAddr);
                        }

                        // Build analog port of fb analog value area
                        foreach (FunctionBlockWrapper fbw in functionBlocksFromSafetyApp.Where(f => f.FunctionBlock.OutPorts.Any(p => ((TwinSAFEFBPortDataType)p.PortDataType).IsAnalogValue())))
                        {
                            groupSize = 0;
                            // Analog replacement values are written in port order for every block
                            // that has analog outputs, each with the width of its data type: two
                            // bytes for INT and UINT, four for DINT and UDINT.
                            foreach (OutPort triggerFbOPort in fbw.FunctionBlock.OutPorts.Where(p => mTscEL6910.UseOutPortSpaceInAnalogFbOutputArea(p, fbw)))
                            {
                                switch ((TwinSAFEFBPortDataType)triggerFbOPort.PortDataType)
                                {
                                    case TwinSAFEFBPortDataType.INT:
                                        bDstAddr = new byte[2];
                                        bDstAddr = BitConverter.GetBytes((short)triggerFbOPort.ReplacementValue);
                                        break;
                                    case TwinSAFEFBPortDataType.UINT:
                                        bDstAddr = new byte[2];
                                        bDstAddr = BitConverter.GetBytes((ushort)triggerFbOPort.ReplacementValue);
                                        break;
                                    case TwinSAFEFBPortDataType.DINT:
                                        bDstAddr = new byte[4];
                                        bDstAddr = BitConverter.GetBytes((int)triggerFbOPort.ReplacementValue);
                                        break;
                                    case TwinSAFEFBPortDataType.UDINT:
                                        bDstAddr = new byte[4];
                                        bDstAddr = BitConverter.GetBytes((uint)triggerFbOPort.ReplacementValue);
                                        break;
                                }
                                dataSubBytes.AddRange(bDstAddr);
                            }
                        }

                        // An application's block is never split: if adding it would reach 2033
                        // bytes, the collected bytes are closed into a dataset and the block
                        // starts the next one.
                        if (dataBytes.Count + dataSubBytes.Count < 2033)
                        {
                            dataBytes.AddRange(dataSubBytes);
                        }
                        else
                        {
                            byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                            Array.Copy(dataBytes.ToArray(), 0, buf, 0, dataBytes.Count);

                            // The first dataset is stored without BuildControlInfo because its
                            // header count is only known at the end.
                            if (mTscEL6910.mReplacementValuesDataSets.Count == 0)
                            {
                                mTscEL6910.mReplacementValuesDataSets.Add(buf);
                            }
                            else
                            {
                                mTscEL6910.mReplacementValuesDataSets.Add(BuildControlInfo(buf));
                            }
                            dataBytes.Clear();
                            dataBytes.AddRange(dataSubBytes);
                        }
                    }

                    DeviceIndex++;
                }

                // If nothing was flushed, all data, including the two-byte placeholder, goes into
                // a single first dataset.
                if (mTscEL6910.mReplacementValuesDataSets.Count == 0)
                {
                    byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                    Array.Copy(dataBytes.ToArray(), 0, buf, 0, dataBytes.Count);
                    mTscEL6910.mReplacementValuesDataSets.Add(buf);
                }
                else if (dataBytes.Count > 0)
                {
                    // Bytes left after the last flush become the final dataset.
                    byte[] buf = new byte[CONFIG_DATASET_LENGTH];
                    Array.Copy(dataBytes.ToArray(), 0, buf, 0, dataBytes.Count);
                    mTscEL6910.mReplacementValuesDataSets.Add(BuildControlInfo(buf));
                }

                // The total dataset count replaces the placeholder in the first two bytes of the
                // first dataset.
                bDstAddr = BitConverter.GetBytes(mTscEL6910.mReplacementValuesDataSets.Count);
                Array.Copy(bDstAddr.Take(2).ToArray(), 0, mTscEL6910.mReplacementValuesDataSets.First(), 0, 2);
                BuildControlInfo(mTscEL6910.mReplacementValuesDataSets.First());

                // The returned list is the field itself, so callers get the same instance that
                // mTscEL6910 holds.
                return mTscEL6910.mReplacementValuesDataSets;
            }

            /// <summary>
            /// Build Customerize values DataSet
            ///    1. build Customerize values as byte[] 
            ///    2. calculate checksum
            /// </summary>
            /// <returns>dataset to be downloaded</returns>
            public byte[] BuildCustomizeGroupsDataSet()
            {
                // One byte per safety application, indexed by its position in GetAllModels; the
                // second array holds the values expected when the target is read back.
                byte[] customCfg = new byte[DEACTIVATEGROUPS_DATASET_LENGTH];
                byte[] customCfgExptReadBkDs = new byte[DEACTIVATEGROUPS_DATASET_LENGTH];
                int DeviceIndex = 0;
                int fbCusCfg = 0;
                int expRdDs = 0;

                // Without a view model or group collection, no byte is set: the returned dataset
                // keeps its initial zeros plus the CRC, and no read-back values are set.
                if (mTscEL6910.mCustomizeGroupsViewModel != null && mTscEL6910.mCustomizeGroupsViewModel.CustomizeGroupsCollection != null)
                {
                    foreach (SafetyApplication sApp in mTscEL6910.ApplicationLanguage.GetAllModels())
                    {
                        // Groups are matched by name against the application's model name; the
                        // first match is used.
                        CustomizeGroups customGrp = mTscEL6910.mCustomizeGroupsViewModel.CustomizeGroupsCollection.FirstOrDefault(c => c.TwinSAFEGroupName == mTscEL6910.ApplicationLanguage.GetModelName(sApp));

                        if (customGrp != null)
                        {
                            // Commands are sent only for changed groups: 1 passivate, 2 deactivate
                            // temporarily, 3 deactivate permanently, checked in that order so only
                            // one applies, plus 16 when Activate is set. E.g. a changed group with
                            // DeactivateTemporarily and Activate gives 18.
                            if (customGrp.CustomizationHasChanged == true)
                            {
                                if (customGrp.Passivate == true)
                                {
                                    fbCusCfg++;
                                }
                                else if (customGrp.DeactivateTemporarily == true)
                                {
                                    fbCusCfg += 2;
                                }
                                else if (customGrp.DeactivatePermanently == true)
                                {
                                    fbCusCfg += 3;
                                }

                                if (customGrp.Activate == true)
                                {
                                    fbCusCfg += 16;
                                }
                            }

                        }
                        // Applications without a matching group, or whose group has no changes,
                        // keep 0 in their byte.
                        customCfg[DeviceIndex] = (byte)fbCusCfg;
                        fbCusCfg = 0;

                        //Update Redback Dataset
                        if (customGrp != null)
                        {
                            // The read-back value uses the same mode codes, but it does not depend
                            // on CustomizationHasChanged and leaves out the activate flag; e.g. an
                            // unchanged group with Passivate gives 1 here and 0 in customCfg.
                            expRdDs = 0;
                            int localCusCfgExtCrtlDs = 0;
                            if (customGrp.Passivate == true)
                            {
                                localCusCfgExtCrtlDs++;
                            }
                            else if (customGrp.DeactivateTemporarily == true)
                            {
                                localCusCfgExtCrtlDs += 2;
                            }
                            else if (customGrp.DeactivatePermanently == true)
                            {
                                localCusCfgExtCrtlDs += 3;
                            }

                            expRdDs += localCusCfgExtCrtlDs;

                            if (customGrp.Activate == true)
                            {
                                localCusCfgExtCrtlDs += customGrp.CustomizationHasChanged ? 16 : 0;
                            }

                            // CustomizedGroupsTemp is keyed by TwinSAFEGroupId and stores the mode
                            // code, plus 16 only when the group is both activated and changed.
                            mTscEL6910.CustomizedGroupsTemp[customGrp.TwinSAFEGroupId] = localCusCfgExtCrtlDs;
                            customCfgExptReadBkDs[DeviceIndex] = (byte)expRdDs;
                        }
                        DeviceIndex++;
                    }

                    // update CRC, set the CRC in the dataset
                    customCfgExptReadBkDs = ((TargetSystemConfigEL6910.CalculatorProjectCrcEL6910)mTscEL6910.CalcProjectCrc).GetDataSetWithCrc(customCfgExptReadBkDs, 254);

                    // Set the expected read back values
                    mTscEL6910.mCustomizeGroupsViewModel.SetExpectedReadBackDataset(customCfgExptReadBkDs);
                }

                //Return Complete dataset with CRC
                return ((TargetSystemConfigEL6910.CalculatorProjectCrcEL6910)mTscEL6910.CalcProjectCrc).GetDataSetWithCrc(customCfg, 254);
            }
        }
    }
}
