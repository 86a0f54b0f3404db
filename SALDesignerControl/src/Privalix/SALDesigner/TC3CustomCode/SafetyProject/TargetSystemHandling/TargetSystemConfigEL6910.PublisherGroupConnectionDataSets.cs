using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Helper

        public partial class PublisherEL6910 : PublisherHSafetyPLC
        {
            #region Methods
            
            /// <summary>
            /// Build the E-Bus group datasets (320 Byte)
            /// </summary>
            /// <returns>0 for success, else task failed</returns>
            protected virtual int BuildGroupDataSets()
            {
                // Group datasets are rebuilt from scratch on every call, so an earlier build never
                // leaves stale groups behind.
                mTscEL6910.mGroupDataSets.Clear();
                int groupcount = 0;
                int fblength = 2;
                int cyclicoffset = 0;
                // This flag is set per group when the module-fault port is connected, and it is
                // reset at the end of each loop pass so the next group starts without it.
                bool addFbModuleFaultOffset = false;

                try
                {
                    // Each model yields one group dataset, added in this order. Consumers index
                    // groups by that position.
                    foreach (var saApp in mTscEL6910.ApplicationLanguage.GetAllModels())
                    {
                        List<FunctionBlockWrapper> regFBs = mTscEL6910.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(saApp);
                        SafetyFolderNode folderNode = mTscEL6910.ApplicationLanguage.GetFolderNodeByModel(saApp);

                        // The 16-byte fixed header holds 8 little-endian words. Word 0 is the
                        // length/type word, which is written last because the final size is known
                        // only after the optional tails are appended.
                        byte[] grpData = new byte[16];
                        groupcount = 0;

                        // number of function blocks 2

                        groupcount = regFBs.Count;
                        // Only the low two bytes of the count are copied, so any count above 65535
                        // would be truncated silently.
                        Array.Copy(BitConverter.GetBytes(groupcount), 0, grpData, 2, 2);

                        // number of group reset node 4

                        groupcount = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(folderNode).Count;
                        Array.Copy(BitConverter.GetBytes(groupcount), 0, grpData, 4, 2);

                        // group options 6

                        groupcount = 0;
                        // group acknowledgement allowed
                        var fbPort = saApp.TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type 
                            == TwinSAFEGroupAliasPortType.ErrAck);

                        // The acknowledgement bit (0x1) is set only when the reset port exists and
                        // at least one alias device IO is actually connected to it. A port with
                        // nothing connected adds no bit.
                        if (fbPort != null && fbPort.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver)
                            .FirstOrDefault() != null)
                        {
                            groupcount++;
                        }

                        // Bit 0x8 is considered only on targets that support the group input
                        // module fault. On other targets the port is ignored even if it is wired.
                        if (mTscEL6910.IsSupportedGroupInputModuleFault)
                        {
                            // group input module fault allowed
                            fbPort = null;
                            fbPort = saApp.TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type 
                                == TwinSAFEGroupAliasPortType.ModuleFault);

                            if (fbPort != null && fbPort.GetConnectedFbPorts(mGlobalVariableReferenceResolver, mFbPortUsageResolver).OfType<OutPort>().FirstOrDefault() != null)
                            {
                                groupcount += 0x8;
                                // This remembers that the module-fault source address must be
                                // appended after all other tails, once the size of the header and
                                // tails is final.
                                addFbModuleFaultOffset = true;
                            }
                        }

                        if (saApp.PassificationAllowed)
                        {
                            groupcount += 0x10; // Passivierung
                        }

                        if (saApp.TemporaryDeactivationAllowed)
                        {
                            groupcount += 0x20; // Temporäre Deaktivierung
                        }

                        if (saApp.PermamentDeactivationAllowed)
                        {
                            groupcount += 0x40; // permanente Deaktivierung
                        }

                        if (saApp.VerifyAnalogFBInputsIfStart)
                        {
                            groupcount += DEACTIVATEGROUPS_DATASET_LENGTH; // Analog Input Check
                        }

                        if (saApp.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom)
                        {
                            groupcount += 0x200; // Analog Output replacement values use
                        }

                        // The options word is the sum of the single-bit flags above. For example,
                        // reset connected plus passivation plus temporary deactivation gives 0x1 +
                        // 0x10 + 0x20 = 0x31.
                        Array.Copy(BitConverter.GetBytes(groupcount), 0, grpData, 6, 2);

                        // minimum time passivation allowed 8

                        Array.Copy(BitConverter.GetBytes(saApp.TimeoutPassificationAllowed / 10), 0, grpData, 8, 2);

                        // analog FBs output offset 0-value 10

                        groupcount = 0;
                        // Replacement values are collected in output-port order and are appended
                        // behind the group data only when replacement values are enabled.
                        List<byte> fbDataSafeValues = new List<byte>();

                        foreach (var fbw in regFBs.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
                        {
                            foreach (var outPort in fbw.FunctionBlock.OutPorts)
                            {
                                TwinSAFEFBPortDataType outPortDataType = (TwinSAFEFBPortDataType)outPort.PortDataType;

                                // Only when the port is connected to something.
                                if (mTscEL6910.UseOutPortSpaceInAnalogFbOutputArea(outPort, fbw))
                                {
                                    // groupcount is still 0 only before the first used output
                                    // port, so bytes 12-13 receive the offset of the first analog
                                    // output only. If no port is used, those bytes stay 0.
                                    if (groupcount == 0)
                                    {
                                        // We only need to know the first offset
                                        Array.Copy(BitConverter.GetBytes(mTscEL6910.AnalogFbOutputOffset(outPort, fbw) + mTscEL6910.mFbAnalogOutputsOffset), 0, grpData, 12, 2);
                                    }
                                    // The bit size is converted to bytes. For example, a 32-bit
                                    // Dword adds 4 and a 16-bit Int adds 2. The running sum
                                    // becomes the analog output length written at byte 10.
                                    groupcount += (outPortDataType.GetBitSize() >> 3);

                                    if (saApp.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom)
                                    {
                                        switch (outPortDataType)
                                        {
                                            case TwinSAFEFBPortDataType.UINT: //std_int (2 Byte, 16 Bit)
                                                // Each replacement value is cast to its port width
                                                // before it is serialized, so values out of range
                                                // wrap instead of failing. Two bytes are added for
                                                // Int/Sint and four for Dword/Dint.
                                                ushort int_fallbackValue = (ushort)outPort.ReplacementValueGroupNotInRun;
                                                fbDataSafeValues.AddRange(BitConverter.GetBytes(int_fallbackValue));
                                                break;

                                            case TwinSAFEFBPortDataType.UDINT: //std_int (4 Byte, 32 Bit)
                                                uint dword_fallbackValue = (uint)outPort.ReplacementValueGroupNotInRun;
                                                fbDataSafeValues.AddRange(BitConverter.GetBytes(dword_fallbackValue));
                                                break;

                                            case TwinSAFEFBPortDataType.INT: //var_int (-32 768 ... 32 767, 2 Byte, 16 Bit)
                                                short sint_fallbackValue = (short)outPort.ReplacementValueGroupNotInRun;
                                                fbDataSafeValues.AddRange(BitConverter.GetBytes(sint_fallbackValue));
                                                break;

                                            case TwinSAFEFBPortDataType.DINT: //var_int (-2 147 483 648 ...2 147 483 647, 4 Byte, 32 Bit)
                                                int dint_fallbackValue = (int)outPort.ReplacementValueGroupNotInRun;
                                                fbDataSafeValues.AddRange(BitConverter.GetBytes(dint_fallbackValue));
                                                break;
                                            // Other data types still count toward the output
                                            // length, but they contribute no replacement bytes.
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        // This is the total byte length of the used analog outputs across all
                        // analog function blocks of the group.
                        Array.Copy(BitConverter.GetBytes(groupcount), 0, grpData, 10, 2);

                        // cyclic offset 14

                        if (saApp.PermamentDeactivationAllowed || saApp.PassificationAllowed || saApp.TemporaryDeactivationAllowed)
                        {

                            // FB: Safety reset - GroupsGroupAddressingArea - Address
                            Array.Copy(BitConverter.GetBytes(fblength), 0, grpData, 14, 2);

                            // FB: Status group activated - GroupsGroupAddressingArea - Address - 2 bytes per function block + 2 bytes for output + 1 byte for input
                            fblength += 2 * regFBs.Count;
                            // fblength carries across groups, so each group's address follows the
                            // cyclic area consumed by the groups before it.
                            fblength += mTscEL6910.GroupAnalogFbOutputOffset(regFBs);

                            // store also output value of cyclic offset used for e.g. Analog Getter FBS
                            fblength += 3;
                        }

                        List<byte> Analoginputcheckfb = new List<byte>();

                        // Beginning of analog input check
                        if (saApp.VerifyAnalogFBInputsIfStart)
                        {
                            // In this block, groupcount counts the bytes of check entries, 4 per
                            // checked input.
                            groupcount = 0;
                            int cyclicOffset = 0;

                            // how many analog inputs (accordingly, the amount) need to be verified should be entered for the first time into the frame
                            foreach (var fbw in regFBs.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
                            {
                                foreach (var inPort in fbw.FunctionBlock.InPorts)
                                {
                                    TwinSAFEFBPortDataType portDataType = (TwinSAFEFBPortDataType)inPort.PortDataType;

                                    if ((mTscEL6910.Verifier.IsPortConnectedToOtherGroup(inPort, fbw) || mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inPort, fbw)) && portDataType.IsAnalogValue())
                                    {
                                        var bc = inPort.InPortSettings as BreakContactOnlySingleChannelInPortSettings;

                                        if (bc != null && !mTscEL6910.Verifier.IsInPortStandaloneActive(inPort))
                                        {
                                            continue;
                                        }

                                        // The low 14 bits hold the maximum deviation, and the top
                                        // two bits encode the value type. For example, a deviation
                                        // of 100 on a Dint gives 0x0064 | 0x4000 = 0x4064.
                                        // Deviations of 0x4000 or more lose their upper bits.
                                        ushort analogInputFlags = (ushort)inPort.MaxDeviation;
                                        analogInputFlags &= 0x3FFF;
                                        ushort label = 0;

                                        // Length of the safe value

                                        switch (portDataType)
                                        {
                                            // Sint is coded 00 and takes 2 cyclic bytes. Dint is
                                            // 01 with 4 bytes, Int is 10 with 2 bytes, and Dword
                                            // is 11 with 4 bytes.
                                            case TwinSAFEFBPortDataType.INT: //16 Bit
                                                analogInputFlags |= 0x0000;
                                                cyclicOffset += 2;
                                                break;
                                            case TwinSAFEFBPortDataType.DINT: //32 Bit
                                                analogInputFlags |= 0x4000;
                                                cyclicOffset += 4;
                                                break;
                                            case TwinSAFEFBPortDataType.UINT: //16 Bit
                                                analogInputFlags |= 0x8000;
                                                cyclicOffset += 2;
                                                break;
                                            case TwinSAFEFBPortDataType.UDINT: //32 Bit
                                                analogInputFlags |= 0xC000;
                                                cyclicOffset += 4;
                                                break;
                                            default:
                                                break;
                                        }

                                        // Each check entry is 4 bytes: a 16-bit input address
                                        // followed by the 16-bit flags word.
                                        label = (ushort)(mTscEL6910.AnalogFbInputOffset(inPort, fbw) + mTscEL6910.mFbAnalogInputsOffset);
                                        Analoginputcheckfb.AddRange(BitConverter.GetBytes(label));
                                        Analoginputcheckfb.AddRange(BitConverter.GetBytes(analogInputFlags));

                                        // verified inputs == safe values (and not floats)
                                        groupcount += 4;
                                    }
                                }
                            }

                            // assemble group for safe defaults

                            byte[] Analoginputcheck = new byte[4 + groupcount];

                            // Amount of analog inputs 16 Bit validated
                            Array.Copy(BitConverter.GetBytes(groupcount / 2), 0, Analoginputcheck, 0, 2);

                            // Offset: => analog inputs start in the cyclic datasets
                            Array.Copy(BitConverter.GetBytes(mTscEL6910.mCyclicFramDataOffset + cyclicoffset), 0, Analoginputcheck, 2, 2);
                            cyclicoffset = cyclicoffset + cyclicOffset + 2;

                            // Analog input labeling 
                            Array.Copy(Analoginputcheckfb.ToArray(), 0, Analoginputcheck, 4, Analoginputcheckfb.Count());
                            Analoginputcheckfb.Clear();
                            // The header is re-emitted with the check block appended, so the check
                            // block always follows the 16-byte header directly.
                            Analoginputcheckfb = grpData.ToList();

                            // Group data were inserted into group lists. From now on, they will form a whole group                            
                            Analoginputcheckfb.AddRange(Analoginputcheck);
                            grpData = Analoginputcheckfb.ToArray();
                        }

                        // if the safe values are used as replacements then they need to be appended here after adding grp data (necessary for index calculation)
                        if (saApp.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom)
                        {
                            Analoginputcheckfb.Clear();
                            // Replacement values are appended after the analog check block, so
                            // their position depends on whether that block exists.
                            Analoginputcheckfb = grpData.ToList();
                            Analoginputcheckfb.AddRange(fbDataSafeValues);

                            // gets the multiple of 4 of the amount of fallback values, subtracts that from content length, and adds that difference to the end of grpData
                            byte[] padding = new byte[(Analoginputcheckfb.Count + 2 & ~0x02) - Analoginputcheckfb.Count];
                            Analoginputcheckfb.AddRange(padding);
                            grpData = Analoginputcheckfb.ToArray();
                        }

                        // if the option 'using safe inputs for module faults' is set, add the SrcAddr of the FB logic module fault
                        if (addFbModuleFaultOffset)
                        {
                            Analoginputcheckfb.Clear();
                            Analoginputcheckfb = grpData.ToList();
                            // The module-fault source address comes after header, check block and
                            // replacement values. A single byte, 2, follows it.
                            Analoginputcheckfb.AddRange(SrcAddrOfLocMappModuleFault(saApp));

                            // output the location which is needed for the group ok return value
                            Analoginputcheckfb.Add((byte)2);
                            grpData = Analoginputcheckfb.ToArray();
                        }

                        // The final word 0 holds the whole dataset length in 16-bit words with
                        // 0x1000 as the type marker. For example, a bare 16-byte group gives 8 |
                        // 0x1000 = 0x1008. An odd total length is rounded down.
                        groupcount = grpData.Count() / 2;
                        groupcount += 0x1000;
                        Array.Copy(BitConverter.GetBytes(groupcount), 0, grpData, 0, 2);

                        mTscEL6910.mGroupDataSets.Add(grpData);

                        addFbModuleFaultOffset = false;
                    }

                    return 0;
                }
                catch
                {
                    return 1;
                }
            }

            /// <summary>
            /// Build the connection datasets for the TwinSAFE client device (320 Byte)
            /// </summary>
            /// <returns>0 for success, else task failed</returns>
            protected virtual int BuildConnectionDataSets()
            {
                // Connection datasets are rebuilt from scratch. They are added in alias device
                // order, one per supported connection type.
                mTscEL6910.mConnDataSets.Clear();

                // Print safe value offset to beginning of first connection frame
                int safeParamOffset = 2;

                // FSoE connection data set
                byte[] localConnectionDataSet = GetLocalSafeParameter();
                // A null local parameter block takes no space.
                safeParamOffset += localConnectionDataSet == null ? 0 : localConnectionDataSet.Length;

                /* 
                 * Process the alias devices
                 */

                foreach (var sad in mTscEL6910.SafetyAliasDevices)
                {
                    // Connection types not listed here produce no dataset and leave the parameter
                    // offset unchanged.
                    switch (sad.ConnectionTypeAndMode)
                    {
                        case ConnectionTypeAndModeEnum.FSoE_master:
                            // For writing the safe parameter offset directly into the data set it needs to be a reference variable 
                            if (BuildFSoEMasterDataSet((FsoeAliasDevice)sad, ref safeParamOffset) > 0)
                            {
                                // The first failing connection stops the build. Datasets added
                                // before it remain in the list.
                                return 1;
                            }
                            break;

                        case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                        case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                            if (BuildTwinSAFESCMasterDataSet((FsoeAliasDevice)sad, ref safeParamOffset) > 0)
                            {
                                return 1;
                            }
                            break;

                        case ConnectionTypeAndModeEnum.FSoE_slave:
                            if (BuildFSoESlaveDataSet((FsoeAliasDevice)sad, ref safeParamOffset) > 0)
                            {
                                return 1;
                            }
                            break;

                        case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                            if (BuildPROFISafeSlaveDataSet(sad, ref safeParamOffset) > 0)
                            {
                                return 1;
                            }
                            break;

                        case ConnectionTypeAndModeEnum.PROFIsafe_master:
                            if (BuildPROFIsafeMasterDataSet(sad, ref safeParamOffset) > 0)
                            {
                                return 1;
                            }
                            break;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Build a FSoE master data set (20 Bytes)
            /// </summary>
            /// <param name="sad">the safety alias device</param>
            /// <param name="safeParamOffset">the actual global safety parameter offset</param>
            /// <returns>0 for success, >0 for error</returns>
            protected virtual int BuildFSoEMasterDataSet(FsoeAliasDevice sad, ref int safeParamOffset)
            {
                try
                {
                    // The dataset is 0x14 = 20 bytes, which is 10 words. Bytes 16-19 stay 0 unless
                    // the safe parameter offset is written.
                    byte[] connData = new byte[0x14];
                    int connInfo = 0;

                    // A2:21 - length dataset FSoE master 20 Bytes

                    // connection type

                    connInfo = ConnectionTypeInByte(sad);     //in and out
                    // Only the lowest byte of the connection type is stored.
                    connData[2] = BitConverter.GetBytes(connInfo).First();

                    // connection options B3:B4
                    connInfo = 0;
                    // Bit 0x1 is set only when acknowledgement is supported and linked to an alias
                    // device. Bit 0x10 makes a module fault count as a communication error.
                    if (sad.IsComErrAckSupported && sad.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                    { connInfo |= 0x1; }// to be acknowledged with reset                        
                    if (sad.ModuleFaultIsComErr)
                    { connInfo |= 0x10; }// to be acknowledged with reset

                    // save the crc parameters per connection in the persistent session (crc offset, crc size)
                    if (mTscEL6910.Activated)
                    {
                        // let the assigned slave store its crc parameters and project information internally
                        if (sad.SupportsStoreProjectCrcInSlave && mTscEL6910.SafetyAliasDeviceBackupRestoreObjectList.Any(obj => obj.SdsId == sad.SdsId && obj.StoreProjectCrcInSlave))
                        { connInfo |= 0x20; }// project crc of master without privalix device      

                        // let the assigned master store its crc parameters and project information internally (a version is related to a project crc)
                        if (sad.SupportsStoreSlaveProjectCrcInMaster && mTscEL6910.SafetyAliasDeviceBackupRestoreObjectList.Any(obj => obj.SdsId == sad.SdsId && obj.StoreSlaveProjectCrcInMaster))
                        { connInfo |= 0x40; } // slave crc must be included inside the project crc
                    }

                    connData[3] = BitConverter.GetBytes(connInfo).First();

                    // length of the process data write and read data [byte] B5:B6

                    connData[4] = (byte)((sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Target) + 7) / 8);
                    connData[5] = (byte)((sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Source) + 7) / 8);

                    // connection identifier at master B7:B8
                    connInfo = sad.ConnectionId;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 6, 2);

                    // safe address at slave B9:B10                        
                    connInfo = (int)sad.SafeAddress;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 8, 2);

                    // process data address at slave B11:B12
                    connInfo = 0x2;
                    // The slave process data address is the fixed value 2 for every connection.
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 10, 2);

                    // maximum response time watchdog time at master
                    connInfo = sad.Watchdog;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 12, 2);

                    // global address of the safe input values for the slave safe parameterization (safe parameterization takes place in the background and is always activated at connection setup)
                    // in case of TwinSAFE SC do not use global address of safe parameterization values (if we would set a valid address here the TwinSAFE SC connection would not start)

                    // the global address of the safety parameter
                    connInfo = mTscEL6910.mFsoeSafeParameters[sad.SdsId].Length;

                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 14, 2);

                    // take the safe parameter size
                    if (connInfo > 0)
                    {
                        // Check if read command will pass boundaries (see CreateReadCommand(())
                        if ((safeParamOffset & 0x7FF) + connInfo + 2 > 2032)
                        {
                            safeParamOffset += TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH;   // Connection start parameters take 320 bytes in EEPROM
                            safeParamOffset &= 0x0000F800; // 2K paging modulo
                        }

                        // Only the low two bytes of the offset are stored.
                        Array.Copy(BitConverter.GetBytes(safeParamOffset), 0, connData, 16, 2);
                        safeParamOffset += (connInfo + 2); // Added "+2" because the length of the safe parameters
                                                           // is also inside a register in the safe parameters.
                    }
                    // B17:B18 unused

                    // Prefix dataset length F[0:12] and config ID F13
                    int connDataLength = (connData.Count() / 2) | 0x2000; // Bit(13) distinguishes the configuration type => Establish FSoE connection
                    Array.Copy(BitConverter.GetBytes(connDataLength), 0, connData, 0, 2);

                    // Push back
                    mTscEL6910.mConnDataSets.Add(connData);
                }
                catch
                {
                    // An exception here means nothing is added for this connection, and
                    // safeParamOffset keeps any advance already made.
                    return 1;
                }

                return 0;
            }
            /// <summary>
            /// Build a TwinSAFE SC master dataset (20 Bytes)
            /// </summary>
            /// <param name="sad">the safety alias device</param>
            /// <param name="safeParamOffset">the actual global safety parameter offset</param>
            /// <returns>0 for success, >0 for error</returns>     
            protected virtual int BuildTwinSAFESCMasterDataSet(FsoeAliasDevice sad, ref int safeParamOffset)
            {
                try
                {
                    // This dataset has the same 20-byte layout as the FSoE master, but it has no
                    // CRC storage bits and no safe parameter block, so safeParamOffset is never
                    // changed here.
                    byte[] connData = new byte[0x14];
                    int connInfo = 0;

                    // A2:21 - length dataset TwinSAFE SC master 20 Bytes

                    // connection type

                    connInfo = ConnectionTypeInByte(sad);     //in and out
                    connData[2] = BitConverter.GetBytes(connInfo).First();

                    // connection options B3:B4
                    connInfo = 0;
                    if (sad.IsComErrAckSupported && sad.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                    { connInfo |= 0x1; }// to be acknowledged with reset                        
                    if (sad.ModuleFaultIsComErr)
                    { connInfo |= 0x10; }// to be acknowledged with reset

                    connData[3] = BitConverter.GetBytes(connInfo).First();
                    
                    // TwinSAFE SC CRC is determinable in custom safety project only

                    // length of the process data write and read data [byte] B5:B6
                    connData[4] = (byte)((sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Target) + 7) / 8);
                    connData[5] = (byte)((sad.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.Source) + 7) / 8);

                    // connection identifier at master B7:B8
                    connInfo = sad.ConnectionId;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 6, 2);

                    // safe address at slave B9:B10                        
                    connInfo = (int)sad.SafeAddress;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 8, 2);

                    // process data address at slave B11:B12
                    connInfo = 0x2;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 10, 2);

                    // maximum response time watchdog time at master
                    connInfo = sad.Watchdog;
                    Array.Copy(BitConverter.GetBytes(connInfo), 0, connData, 12, 2);

                    // size of custom generator polynominal, unused for TwinSAFE SC CRC 1-2
                    const byte connTypeAndModeTwinSafeScCustomCrcMaster = 0x6;
                    // The check compares the stored type byte, not the enum. The custom polynomial
                    // is written to bytes 18-19 only for type byte 6 and only for a TwinSAFE SC
                    // connection.
                    if (connData[2] == connTypeAndModeTwinSafeScCustomCrcMaster)
                    {
                        FsoeAliasDevice currSad = sad;
                        if (currSad.IsTwinSafeScConnection)
                        {                            
                            Array.Copy(BitConverter.GetBytes(currSad.CustomGeneratorPolynomial), 0, connData, 18, 2);
                        }
                    }

                    // Prefix dataset length F[0:12] and config ID F13
                    int connDataLength = (connData.Count() / 2) | 0x2000; // Bit(13) distinguishes the configuration type => Establish TwinSAFE SC connection
                    // Word 0 is again 10 | 0x2000 = 0x200A.
                    Array.Copy(BitConverter.GetBytes(connDataLength), 0, connData, 0, 2);

                    // Push back
                    mTscEL6910.mConnDataSets.Add(connData);
                }
                catch
                {
                    // An exception here adds nothing for this connection and returns 1, which
                    // stops the caller's build.
                    return 1;
                }

                return 0;
            }            
            #endregion
        }

        #endregion
    }
}
