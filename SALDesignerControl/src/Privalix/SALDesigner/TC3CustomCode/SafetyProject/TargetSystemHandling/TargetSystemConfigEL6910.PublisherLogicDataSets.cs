/*
 * Builds the EL6910 safe logic configuration data sets. It first has the group, connection and
 * function block sub-datasets built, then packs their bytes in that order into fixed-length
 * buffers. The first buffer also carries a header of counts and byte sizes taken from the alias
 * devices, function blocks and offset fields of mTscEL6910. Every buffer ends with a marker word
 * and is passed through BuildControlInfo before it is stored in mTscEL6910.mSafeLogicDataSets. A
 * cloned set with the restored user administration bytes cleared goes to
 * mPureOfflineSafeLogicDataSets. The virtual hooks supply some header fields, and the cam monitor
 * helper sums the byte size of unconnected analog inputs.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Windows.Forms;

	using EnvDTE;
	using EnvDTE80;

	using FenteFen.SALDesigner.SafetyApplicationLanguage;
	using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;


	using TCatSysManagerLib;

	
	public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
	{
        #region EL6910CommonHandling
        public partial class PublisherEL6910 : PublisherHSafetyPLC
        {

            #region EL6910CommonMethods

            /// <summary>
            /// Returns 0 on success and -1 on failure. The offset fields it reads
            /// (mFbAnalogInputsOffset, mFbAnalogOutputsOffset, mCyclicFramDataOffset,
            /// mChangeFbParameterData, mSafeOutputsOffset) are not set here, so they must already
            /// hold current values when it runs.
            /// </summary>
            public int BuildLogicDataSets()
            {            
                // Both result lists are emptied before the try block. After a failure they may
                // therefore hold buffers added before the exception, not the results of an earlier
                // run.
                mTscEL6910.mSafeLogicDataSets.Clear();
                mTscEL6910.mPureOfflineSafeLogicDataSets.Clear();

                try
                {
                    // Only a return value of exactly 1 from a sub-builder stops the build. Any
                    // other value lets it go on with whatever those builders left in
                    // mGroupDataSets, mConnDataSets and mFbDataSets.
                    if (BuildGroupDataSets() == 1)
                    {
                        return (-1);
                    }

                    if (BuildConnectionDataSets() == 1)
                    {
                        return (-1);
                    }

                    if (BuildFbDataSets() == 1)
                    {
                        return (-1);
                    }

                    // Working queue of sub-datasets in the order groups, connections, function
                    // blocks. Entries are taken from its front as they are packed into buffers.
                    List<byte[]> safeLogicDataSets1 = new List<byte[]>();
                    IEnumerable<SafetyAliasDevice> safetyAliasDevices = mTscEL6910.SafetyAliasDevices;
                    IEnumerable<StandardAliasDevice> standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;


                    foreach (
                        byte[] groupDataSetClone in mTscEL6910.mGroupDataSets
                    )
                    {
                        safeLogicDataSets1.Add(groupDataSetClone);
                    }

                    foreach (
                        byte[] connDataSetClone in mTscEL6910.mConnDataSets
                    )
                    {
                        safeLogicDataSets1.Add(connDataSetClone);
                    }

                    foreach (
                        byte[] fbDataSetClone in mTscEL6910.mFbDataSets
                    )
                    {
                        safeLogicDataSets1.Add(fbDataSetClone);
                    }

                    // lNumSections counts the buffers still to build. Every time a sub-dataset
                    // does not fit, one more is added, so the loop runs once per output buffer.
                    // lNumDataSetsAdded ends up as the buffer count written into the first buffer.
                    int lNumSections = 1;
                    int lSafeLogicDataSetsCounter = 0;
                    int lNumDataSetsAdded = 0;
                    while (lNumSections > 0)
                    {
                        // Each output buffer starts zeroed, so header fields that are skipped
                        // below, and bytes 56 to 63, stay 0.
                        byte[] lLogicDataSet = new byte[CONFIG_DATASET_LENGTH];
                        int lValue = 0;
                        int lDataSetIndex = 0;
                        // The counter is 0 only on the first pass, so only the first buffer gets
                        // the header and starts its payload at byte 64. Later buffers start at
                        // byte 0.
                        if (lSafeLogicDataSetsCounter == 0)
                        {
                            // Each header field is a 16-bit value made from the first two bytes of
                            // BitConverter output, which are the low 16 bits on a little-endian
                            // host. Larger values are truncated.
                            lValue = mTscEL6910.ApplicationLanguage.GetAllSafetyFileNodesAndModels().Count();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 2, 2);

                            lValue = mTscEL6910.ApplicationLanguage.AllFunctionBlocks.Count();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 4, 2);

                            lValue = safetyAliasDevices.Count();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 6, 2);

                            lValue = 0;
                            // Needed is cut to a byte, and the field stays 0 unless the target is
                            // activated.
                            if (mTscEL6910.Activated)
                            {
                                lValue = (byte)mTscEL6910.Needed;
                                Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 8, 2);
                            }

                            // Byte size of the standard alias devices' process data. 8-, 16- and
                            // 32-bit items start on a byte boundary, and other sizes are packed
                            // bit by bit.
                            lValue = 0;
                            foreach (StandardAliasDevice standardAliasDevice in from standardAliasDevice in standardAliasDevices 
                                                    where standardAliasDevice.DataType != null
                                                    select standardAliasDevice)
                            {
                                int bitSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.Standard);
                                if (bitSize == 8 || bitSize == 16 || bitSize == 32)
                                {
                                    // Example: after a 1-bit item lValue is 1, so a following
                                    // 16-bit item pads it to 8, adds 16 to reach 24, and rounds to
                                    // 3 bytes.
                                    if ((lValue & 7) > 0)
                                    {
                                        lValue = lValue + 8 - (lValue & 7);
                                    }
                                }

                                lValue += bitSize;
                            }
                            // Rounds the total bit count up to whole bytes.
                            lValue = (lValue + 7) >> 3;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 10, 2);

                            // Same packing rule as above, but using bit sizes for the XTS
                            // conversion target.
                            lValue = 0;
                            foreach (StandardAliasDevice standardAliasDevice in from standardAliasDevice in standardAliasDevices 
                                                    where standardAliasDevice.DataType != null
                                                    select standardAliasDevice)
                            {
                                int bitSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.XTS);
                                if (bitSize == 8 || bitSize == 16 || bitSize == 32)
                                {
                                    if ((lValue & 7) > 0)
                                    {
                                        lValue = lValue + 8 - (lValue & 7);
                                    }
                                }

                                lValue += bitSize;
                            }
                            lValue = (lValue + 7) >> 3;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 12, 2);

                            // Counts only safety alias devices that have a mapping to another
                            // alias device. Each device's size is rounded up to bytes on its own
                            // before it is added.
                            lValue = 0;
                            foreach (SafetyAliasDevice safetyAliasDevice in from safetyAliasDevice in safetyAliasDevices 
                                                        where safetyAliasDevice.AliasDeviceMapping != null
                                                        where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                                        select safetyAliasDevice)
                            {
                                lValue += (((int)safetyAliasDevice.DataType.GetBitSize(
                                                    DataTypeConversionTarget.TcSafetyDevice)) + 7) >> 3;
                            }
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 14, 2);

                            // Mapped devices whose mapping is not allowed, sized for the
                            // TcSafetyOutput target and rounded per device.
                            lValue = 0;
                            foreach (SafetyAliasDevice safetyAliasDevice in from safetyAliasDevice in safetyAliasDevices 
                                                        where safetyAliasDevice.AliasDeviceMapping != null
                                                        where !safetyAliasDevice.AliasDeviceMapping.IsMappingAllowed
                                                        where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                                        select safetyAliasDevice)
                            {
                                lValue += (((int)safetyAliasDevice.DataType.GetBitSize(
                                                    DataTypeConversionTarget.TcSafetyOutput)) + 7) >> 3;
                            }
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 16, 2);

                            // Here the bits are summed first and rounded once at the end, unlike
                            // the per-device rounding above. For example, two 4-bit devices give 1
                            // byte here but 2 bytes with per-device rounding.
                            lValue = (((from safetyAliasDevice in safetyAliasDevices 
                                            where safetyAliasDevice.AliasDeviceMapping != null
                                            where safetyAliasDevice.AliasDeviceMapping.IsMappingAllowed
                                            where !safetyAliasDevice.AliasDeviceMapping.IsDirectMapping
                                            where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                            select safetyAliasDevice).Sum(safetyAliasDevice => (int?)safetyAliasDevice.DataType.GetBitSize(
                                                DataTypeConversionTarget.TcSafetyInput)) ?? 0) + 7) >> 3;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 18, 2);

                            // Non-direct mappings that are not allowed, sized as safety outputs.
                            lValue = (((from safetyAliasDevice in safetyAliasDevices 
                                            where safetyAliasDevice.AliasDeviceMapping != null
                                            where !safetyAliasDevice.AliasDeviceMapping.IsMappingAllowed
                                            where !safetyAliasDevice.AliasDeviceMapping.IsDirectMapping
                                            where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                            select safetyAliasDevice).Sum(safetyAliasDevice => (int?)safetyAliasDevice.DataType.GetBitSize(
                                                DataTypeConversionTarget.TcSafetyOutput)) ?? 0) + 7) >> 3;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 20, 2);

                            // Flags that the user administration is restored. The flag is set only
                            // when restoring is requested and the target is activated.
                            if (mTscEL6910.RestoreUserAdministration
                                && mTscEL6910.Activated)
                            {
                                Array.Copy(BitConverter.GetBytes(1), 0, lLogicDataSet, 22, 2);
                            }

                            if (mTscEL6910.RestoreUserAdministration
                                && mTscEL6910.Activated)
                            {
                                // The cast throws if the communicator is another type, and the
                                // catch block then turns that into a -1 result.
                                byte[] userDataSet = ((AdsCommunicatorEL6910)mTscEL6910.AdsCommunicator).GetUserDataSet();
                                if (userDataSet != null)
                                {
                                    // Takes two bytes at offset 2040 of the user data set read
                                    // from the device. They are cleared again in the offline copy
                                    // below.
                                    Array.Copy(userDataSet, 2040, lLogicDataSet, 24, 2);
                                }
                            }

                            lValue = 0;
                            // Byte span of the FB analog input area, measured as the distance from
                            // its offset to the analog output offset.
                            lValue = mTscEL6910.mFbAnalogOutputsOffset - mTscEL6910.mFbAnalogInputsOffset;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 26, 2);

                            lValue = 0;
                            // Byte span of the FB analog output area, up to the start of the
                            // cyclic FRAM data.
                            lValue = mTscEL6910.mCyclicFramDataOffset - mTscEL6910.mFbAnalogOutputsOffset;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 28, 2);

                            // Direct mappings that are allowed, sized as safety inputs with one
                            // rounding over the sum.
                            lValue = (((from safetyAliasDevice in safetyAliasDevices 
                                            where safetyAliasDevice.AliasDeviceMapping != null
                                            where safetyAliasDevice.AliasDeviceMapping.IsMappingAllowed
                                            where safetyAliasDevice.AliasDeviceMapping.IsDirectMapping
                                            where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                            select safetyAliasDevice).Sum(safetyAliasDevice => (int?)safetyAliasDevice.DataType.GetBitSize(
                                                DataTypeConversionTarget.TcSafetyInput)) ?? 0) + 7) >> 3;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 30, 2);

                            // Direct mappings that are not allowed, sized as safety outputs.
                            lValue = (((from safetyAliasDevice in safetyAliasDevices 
                                            where safetyAliasDevice.AliasDeviceMapping != null
                                            where !safetyAliasDevice.AliasDeviceMapping.IsMappingAllowed
                                            where safetyAliasDevice.AliasDeviceMapping.IsDirectMapping
                                            where safetyAliasDevice.AliasDeviceMapping.MappedAliasDevice != null
                                            select safetyAliasDevice).Sum(safetyAliasDevice => (int?)safetyAliasDevice.DataType.GetBitSize(
                                                DataTypeConversionTarget.TcSafetyOutput)) ?? 0) + 7) >> 3;

                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 32, 2);

                            // The values for bytes 34 to 40 come from the virtual hooks below, so
                            // a derived publisher can change them without touching this layout.
                            lValue = GetLengthOfLocalSafetyInputs();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 34, 2);

                            lValue = GetLengthOfLocalSafetyOutputs();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 36, 2);

                            lValue = GetNumberOfInternalDirectBitMappings();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 38, 2);

                            lValue = GetNumberOfInternalDirectByteMappings();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 40, 2);
                            
                            // Connection status length is derived from the number of safety alias
                            // devices.
                            Array.Copy(BitConverter.GetBytes(mTscEL6910.ConnectionsStatusDataLength(safetyAliasDevices.Count())), 0, lLogicDataSet, 42, 2);

                            Array.Copy(BitConverter.GetBytes(mTscEL6910.FbsStatusDataLength(0,0)), 0, lLogicDataSet, 44, 2);

                            // A null or empty parameter block both give a length of 0, and the
                            // base hook always returns an empty array.
                            byte[] localSafeParameter = GetLocalSafeParameter();
                            Array.Copy(
                                BitConverter.GetBytes(localSafeParameter == null ? 0 : localSafeParameter.Length),
                                0, lLogicDataSet, 46, 2);

                            // Span from the cyclic FRAM data offset to mChangeFbParameterData.
                            lValue = mTscEL6910.mChangeFbParameterData - mTscEL6910.mCyclicFramDataOffset;
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 48, 2);

                            lValue = mTscEL6910.GetChangeFbParameterData();
                            Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, 50, 2);

                            // Bytes 52 and 53 are filled only when a TcSafety device exists, has a
                            // safe offset in the output alias offsets, and has a qualifying IO.
                            // Otherwise they stay 0.
                            SafetyAliasDevice tcSafetyDevice = safetyAliasDevices.FirstOrDefault(sad => sad.IsTcSafetyDevice);
                            if (tcSafetyDevice != null)
                            {
                                Dictionary<AliasDevice, AliasOffsets> aliasDeviceOffsets = GetAliasOffsetsOutput();
                                AliasOffsets aliasOffsets = null;
                                if ((aliasDeviceOffsets.TryGetValue(tcSafetyDevice, out aliasOffsets))
                                    && (aliasOffsets != null)&&(aliasOffsets.SafeOffset!=null))
                                {
                                    // Picks the first safety input of the device that is not
                                    // protocol data and is not named WcState, compared without
                                    // regard to case.
                                    IAliasDeviceIO tcSafeOutput = (from aliasDeviceIO in tcSafetyDevice.IOs
                                                                   where aliasDeviceIO.Direction == IoDirection.In
                                                                   where (aliasDeviceIO.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown
                                                                   where (aliasDeviceIO.SafetyType & IoSafetyType.ProtocolData) == 0
                                                                   where false == string.Equals("WcState", 
                                                                        aliasDeviceIO.Name, StringComparison.OrdinalIgnoreCase)
                                                                   select aliasDeviceIO)
                                                                      .FirstOrDefault();
                                    if (tcSafeOutput != null)
                                    {
                                        // Adds the alias safe offset, the safe outputs offset and
                                        // the IO's bit offset cut down to whole bytes, then keeps
                                        // the low 16 bits.
                                        Array.Copy(BitConverter.GetBytes((uint)aliasOffsets.SafeOffset +
                                            (uint)(mTscEL6910.mSafeOutputsOffset + tcSafeOutput.BitOffsData / 8)),
                                            0, lLogicDataSet, 52, 2);
                                    }
                                }
                            }

                            Array.Copy(BitConverter.GetBytes(mTscEL6910.GetSafeUserParamInFRAMLength()), 0, lLogicDataSet, 54, 2);

                        //Remaining dataset content
                            lDataSetIndex = 64;
                            // Appends whole sub-datasets only; a sub-dataset is never split across
                            // two buffers.
                            foreach (
                                byte[] safeLogicDataSet in safeLogicDataSets1
                            )
                            {
                                // A sub-dataset that would end past byte 2029 is held for the next
                                // buffer. Stopping at that point leaves room for the 2-byte end
                                // marker.
                                if ((lDataSetIndex + safeLogicDataSet.Count()) > 2029)
                                {
                                    lNumSections++;
                                    break;
                                }

                                Array.Copy(safeLogicDataSet, 0, lLogicDataSet, lDataSetIndex, safeLogicDataSet.Count());

                                lDataSetIndex += safeLogicDataSet.Count();
                                lSafeLogicDataSetsCounter++;
                            }

                            // Removes exactly the sub-datasets copied into this buffer, so the
                            // next pass starts with the first one that did not fit.
                            safeLogicDataSets1.RemoveRange(0, lSafeLogicDataSetsCounter);

                            lNumDataSetsAdded++;
                        }
                        else
                        {
                            //internal data
                            lSafeLogicDataSetsCounter = 0;
                            // Buffers after the first hold only payload, from byte 0.
                            lDataSetIndex = 0;
                            foreach (
                                byte[] safeLogicDataSet in safeLogicDataSets1
                            )
                            {
                                if ((lDataSetIndex + safeLogicDataSet.Count()) > 2029)
                                {
                                    lNumSections++;
                                    break;
                                }

                                Array.Copy(safeLogicDataSet, 0, lLogicDataSet, lDataSetIndex, safeLogicDataSet.Count());

                                lDataSetIndex += safeLogicDataSet.Count();
                                lSafeLogicDataSetsCounter++;
                            }

                            safeLogicDataSets1.RemoveRange(0, lSafeLogicDataSetsCounter);

                            lNumDataSetsAdded++;
                        }

                        // End marker written right after the last payload byte. It is 0xF000 plus
                        // 1024 minus the number of 16-bit words used. For example, a payload
                        // ending at byte 2000 gives 1024 - 1000 = 24, which is 0xF018.
                        lValue = 1024 - (lDataSetIndex >> 1);
                        lValue += (int)0xF000u;
                        Array.Copy(BitConverter.GetBytes(lValue), 0, lLogicDataSet, lDataSetIndex, 2);
                        // The list stores the array that BuildControlInfo returns, not necessarily
                        // lLogicDataSet itself.
                        mTscEL6910.mSafeLogicDataSets.Add(BuildControlInfo(lLogicDataSet));

                        lNumSections--;
                    }
                        // The buffer count is known only after the loop, so it is written into
                        // bytes 0 and 1 of the first buffer afterwards.
                        Array.Copy(BitConverter.GetBytes(lNumDataSetsAdded), 0, mTscEL6910.mSafeLogicDataSets.First(), 0, 2);
                    //Update ChkLength and chksum
                        BuildControlInfo(mTscEL6910.mSafeLogicDataSets.First());
                    
                    // The offline list gets clones, so later edits to it do not change the data
                    // sets in mSafeLogicDataSets.
                    foreach (
                        byte[] safeLogicDataSet in mTscEL6910.mSafeLogicDataSets
                    )
                    {
                        mTscEL6910.mPureOfflineSafeLogicDataSets.Add((byte[])safeLogicDataSet.Clone());
                    }

                    // In the offline copy the two user administration bytes read from the device
                    // are reset to 0. Control info is rebuilt only when those bytes were actually
                    // non-zero.
                    if (mTscEL6910.RestoreUserAdministration
                        && mTscEL6910.Activated)
                    {
                        if (mTscEL6910.mPureOfflineSafeLogicDataSets[0][24] != 0 || mTscEL6910.mPureOfflineSafeLogicDataSets[0][25] != 0)
                        {
                            mTscEL6910.mPureOfflineSafeLogicDataSets[0][24] = 0;
                            mTscEL6910.mPureOfflineSafeLogicDataSets[0][25] = 0;
                            mTscEL6910.mPureOfflineSafeLogicDataSets[0] = BuildControlInfo(mTscEL6910.mPureOfflineSafeLogicDataSets[0]);
                        }
                    }
                }
                catch
                {
                    // Any exception, including an invalid cast or a failed device read, is
                    // reported only as -1.
                    return (-1);
                }
                return (0);
            }

            /// <summary>
            /// Sums the byte sizes of unconnected analog inputs of cam monitor function blocks
            /// whose SettingMode input is connected. First throws if a selected block has no
            /// SettingMode input port.
            /// </summary>
            public int FBCamMonitorAnalogInputOffset()
            {
                int Offset = 0;
                foreach (FunctionBlockWrapper fBW in
                        from fBW in mTscEL6910.ApplicationLanguage.AllFunctionBlocks
                        where (fBW.FunctionBlock is AnalogFunctionBlock)
                        where (fBW.FunctionBlock.GetDomainClass().Id) == (FBCamMonitorBase.DomainClassId)
                        where (mTscEL6910.mVerifierEL6910.IsPortConnected(
                                    (FunctionBlockPort)fBW.FunctionBlock.InPorts.First(
                                            ip => ip.Name == "SettingMode"), fBW))
                        select fBW)
                {
                    FunctionBlock lFunctionBlock = fBW.FunctionBlock;
                    FBCamMonitorBase lFBCamMonitor = lFunctionBlock as FBCamMonitor;

                    foreach (InPort lIP in from ip in lFunctionBlock.InPorts
                                    where ip.PortDataType.IsAnalogValue()
                                    where !mTscEL6910.mVerifierEL6910.IsPortConnected(ip, fBW)
                                    select ip
                    )
                    {
                        // In excentric mode the two TDC2 limits are left out. Otherwise OverrunMax
                        // is left out.
                        if (lFBCamMonitor.ExcentricMode)
                        {
                            if (!((lIP.PortName == "TDC2_LowerLimit") || (lIP.PortName == "TDC2_UpperLimit")))
                            {
                                // Bit sizes are cut down to whole bytes, so a 16-bit port adds 2
                                // and a port smaller than 8 bits adds 0.
                                Offset += (lIP.PortDataType.GetBitSize() >> 3);
                            }
                        }
                        else
                        {
                            if (lIP.PortName != "OverrunMax")
                            {
                                Offset += (lIP.PortDataType.GetBitSize() >> 3);
                            }
                        }
                    }
                }

                return (Offset);
            }

            #region Override methods

            /// <summary>
            /// Hook for header bytes 34 and 35. The base version returns the size of the local safe
            /// inputs in the internal process image.
            /// </summary>
            protected virtual int GetLengthOfLocalSafetyInputs()
            {
                return(mTscEL6910.GetLocalSafeInputsSizeForInternalProcessImage());
            }

            /// <summary>
            /// Hook for header bytes 36 and 37, taking the local safe outputs size the same way.
            /// </summary>
            protected virtual int GetLengthOfLocalSafetyOutputs()
            {
                return (mTscEL6910.GetLocalSafeOutputsSizeForInternalProcessImage());
            }

            /// <summary>
            /// The base version has no local safe parameters, so header bytes 46 and 47 are 0
            /// unless a derived class overrides this.
            /// </summary>
            protected virtual byte[] GetLocalSafeParameter()
            {
                return (new byte[0]);
            }

            /// <summary>
            /// Counts direct mappings where both sides are single bits. The out flag is ignored,
            /// and a null list gives 0.
            /// </summary>
            protected virtual int GetNumberOfInternalDirectBitMappings()
            {
                int internalDBMs = 0;

                bool b;
                IList<DirectMappingInfo> directMappingInfos = GetDirectMappingInfos(out b);
                if (directMappingInfos != null)
                {
                    internalDBMs = (from dm in directMappingInfos
                                        where ((1 == dm.InputAliasDeviceIO.BitSize)&&
                                               (1 == dm.OutputAliasDeviceIO.BitSize))
                                        select dm).Count();
                }

                return (internalDBMs);
            }
            /// <summary>
            /// Counts direct mappings of whole bytes of equal size on both sides. For example, 16
            /// to 16 bits counts, while 12 to 12 or 8 to 16 bits does not, and a null list gives 0.
            /// </summary>
            protected virtual int GetNumberOfInternalDirectByteMappings()
            {
                int internalDBMs = 0;

                bool b;
                IList<DirectMappingInfo> directMappingInfos = GetDirectMappingInfos(out b);
                if (directMappingInfos != null)
                {
                    internalDBMs = (from dm in directMappingInfos
                                        where ((1 < dm.InputAliasDeviceIO.BitSize) && 
                                            (0 == (dm.InputAliasDeviceIO.BitSize & 7)) &&
                                            (dm.OutputAliasDeviceIO.BitSize == dm.InputAliasDeviceIO.BitSize))
                                        select dm).Count();
                }

                return (internalDBMs);
            }
            #endregion

            #endregion
        }
        #endregion
    }
}
