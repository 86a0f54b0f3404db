/*
 * Builds the byte-level connection data sets that the EL6910 publisher appends to
 * mTscEL6910.mConnDataSets for FSoE slaves, PROFIsafe slaves and PROFIsafe masters. Each builder
 * fills a fixed-size array: byte 2 holds the connection type, byte 3 the flags, bytes 4 and 5 the
 * data sizes in bytes, followed by an address or the F-parameters. The PROFIsafe builders can
 * append swap information produced by GetSwapInfo. The length word in bytes 0 and 1 is written
 * last because appending that information changes the size. Each builder returns 0 on success and
 * 1 if any exception occurs, and adds nothing in that case.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using EnvDTE;
using System.Drawing.Design;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Runtime.InteropServices;
using EnvDTE80;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Properties

        #endregion

        #region Publisher
        public partial class PublisherEL6910 : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {
            #region basic functions of SAD-Publisher

            #region fsoe

            /// <summary>
            /// Produces a 12-byte set whose bytes 6 and 7 hold the dynamic-portion source address
            /// and bytes 8 and 9 the FSoE address; byte 11 is never written and stays zero.
            /// </summary>
            protected virtual int BuildFSoESlaveDataSet(FsoeAliasDevice sad, ref int safeParamOffset)
            {
                try
                {
                    byte[] fsoeSlaveDataSet = new byte[12];
                    int tempInt = 0;


                    //1st word type (xxxx xxxx xxxx xxxx)
                    // - the type of the device in the FSoE network

                    tempInt = ConnectionTypeInByte(sad);
                    // On a little-endian host the first byte from GetBytes is the low byte, so
                    // only the lowest 8 bits of the connection type are stored.
                    fsoeSlaveDataSet[2] = BitConverter.GetBytes(tempInt).First();

                    //0th word flags (xxxx xxxx xxxx xxxx)
                    tempInt = 0;
                    if (sad.IsComErrAckSupported && sad.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice) tempInt = tempInt | 1; //  bit 0 = com error acknowledgement
                    if (sad.ModuleFaultIsComErr) tempInt = tempInt | 16;  // bit 4 = module error is com error
                    // Bits 5 and 6 depend on an entry in the backup/restore list with the same
                    // SdsId and are only evaluated when mTscEL6910 is activated; otherwise they
                    // stay clear.
                    if (mTscEL6910.Activated)
                    {
                        if (sad.SupportsStoreMasterProjectCrcInSlave && mTscEL6910.SafetyAliasDeviceBackupRestoreObjectList.Any(obj => obj.SdsId == sad.SdsId && obj.ReadProjectCrcFromMaster)) tempInt = tempInt | 32;//  bit 5 = specifies whether the Master project CRC is stored in the slave
                        if (sad.SupportsReadProjectCrcFromMaster && mTscEL6910.SafetyAliasDeviceBackupRestoreObjectList.Any(obj => obj.SdsId == sad.SdsId && obj.StoreMasterProjectCrcInSlave)) tempInt = tempInt | 64;//  bit 6 = specifies whether the backup/restore functionality is active
                    }
                    // All three conditions must hold, and the same result decides both flag bit 7
                    // and whether bytes 6 and 7 are filled, so the flag and the address always
                    // appear together.
                    bool isDynamicPortionTwinSAFEAsset = sad.DynamicPortionSafetyAddress != null && sad.DynamicPortionSafetyAddress.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice && sad.IsDynamicPortionSafetyAddressSupported;
                    if (isDynamicPortionTwinSAFEAsset) tempInt = tempInt | 128;//  bit 7 = specifies whether the dynamic portion is fed from the master device

                    // The highest bit used is 128, so the flags fit in one byte; for example com
                    // error acknowledgement plus module fault gives 1 | 16 = 17 (0x11).
                    fsoeSlaveDataSet[3] = BitConverter.GetBytes(tempInt).First();

                    // DataType 
                    fsoeSlaveDataSet[4] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListUnsigned) + 7) / 8);
                    // Both size bytes round bit sizes up to whole bytes: 12 bits gives (12 + 7) /
                    // 8 = 2, and 16 bits also gives 2.
                    fsoeSlaveDataSet[5] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListNative) + 7) / 8);

                    if (isDynamicPortionTwinSAFEAsset)
                    {
                        // Dynamic portion address
                        Dictionary<AliasDevice, PublisherHSafetyPLC.AliasOffsets> allAliasOffsetsInput = GetAliasOffsetsInput();
                        // The IO is looked up as an input using Value1, Value3 and Value4 of the
                        // link; only the first two bytes of the mapped source address are kept.
                        IAliasDeviceIO ioDynamicPortion = mIoResolver.Resolve(IoDirection.In, (int)sad.DynamicPortionSafetyAddress.Value1, (int)sad.DynamicPortionSafetyAddress.Value3, (int)sad.DynamicPortionSafetyAddress.Value4);
                        byte[] ioDynamicPortionBytes = InputMappSrcAddr(ioDynamicPortion, allAliasOffsetsInput);
                        fsoeSlaveDataSet[6] = ioDynamicPortionBytes[0];
                        fsoeSlaveDataSet[7] = ioDynamicPortionBytes[1];
                    }

                    // Fsoe-address (from GUI)
                    switch (sad.LinkingMode)
                    {
                        // Automatic, Manual and any other mode use the device's own SafeAddress;
                        // only Local substitutes the EL6910's FsoeAddress.
                        case LinkingModeEnum.Automatic:
                        case LinkingModeEnum.Manual:
                        default:
                            tempInt = (int)sad.SafeAddress;
                            break;
                        case LinkingModeEnum.Local:
                            tempInt = mTscEL6910.FsoeAddress;
                            break;
                    }
                    // Only the two low bytes are copied, so the address is stored as 16 bits, low
                    // byte first on a little-endian host.
                    Array.Copy(BitConverter.GetBytes(tempInt), 0, fsoeSlaveDataSet, 8, 2);

                    // SafeParameterLength
                    fsoeSlaveDataSet[10] = (byte)mTscEL6910.GetSafeParametersLengthForFsoeSlave();

                    // Setting Package Length in Byte 0:
                    // Length of Connection-DataSet in bytes / 2 + 0x2000 for FSoE OutputFrame
                    tempInt = fsoeSlaveDataSet.Count() / 2;
                    // Add offset bit for FSoE OutputFrame
                    tempInt = tempInt | 8192; // 0x2000
                    // The length counts 16-bit words: 12 / 2 = 6, and 6 | 0x2000 = 0x2006, stored
                    // as 06 20 in bytes 0 and 1.
                    Array.Copy(BitConverter.GetBytes(tempInt), 0, fsoeSlaveDataSet, 0, 2);

                    // Adding is the final step in the try block, so an exception at any earlier
                    // step leaves the list unchanged.
                    mTscEL6910.mConnDataSets.Add(fsoeSlaveDataSet);
                }
                catch
                {
                    // Every exception is swallowed and turned into 1, so callers must check the
                    // return value to detect failure.
                    return 1;
                }
                return 0;
            }

            #endregion

            #region PROFIsafe

            /// <summary>
            /// Uses the same header layout as the FSoE slave set, but only flag bits 0 and 2 are
            /// possible, bytes 6, 7, 10 and 11 stay zero, and the address is always SafeAddress.
            /// </summary>
            protected virtual int BuildPROFISafeSlaveDataSet(SafetyAliasDevice sad, ref int safeParamOffset)
            {
                try
                {
                    byte[] fsoeSlaveDataSet = new byte[12];
                    int tempInt = 0;


                    //1st word type (xxxx xxxx xxxx xxxx)
                    // - the type of the device in the FSoE network

                    tempInt = ConnectionTypeInByte(sad);
                    fsoeSlaveDataSet[2] = BitConverter.GetBytes(tempInt).First();

                    //0th word flags (xxxx xxxx xxxx xxxx)
                    tempInt = 0;
                    if (sad.IsComErrAckSupported && sad.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice) { tempInt = tempInt | 1; } //  bit 0 = com error acknowledgement

                    //Set SendAdditionalInfo-Flag to get access to parameter assignment in all cases
                    bool sendAdditionalInfo = sad.IOs.Any(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && (io.BitSize == 16 || io.BitSize == 32));
                    if (sendAdditionalInfo) { tempInt = tempInt | 4; } //  bit 2 = SendAdditionalInfo-Flag

                    fsoeSlaveDataSet[3] = BitConverter.GetBytes(tempInt).First();

                    // DataType 
                    fsoeSlaveDataSet[4] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListUnsigned) + 7) / 8);
                    fsoeSlaveDataSet[5] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListNative) + 7) / 8);

                    // Fsoe-address (from GUI)
                    tempInt = (int)sad.SafeAddress;
                    Array.Copy(BitConverter.GetBytes(tempInt), 0, fsoeSlaveDataSet, 8, 2);

                    List<byte> appendix = new List<byte>();
                    if (sendAdditionalInfo)
                    {
                        //swapping-info
                        appendix.AddRange(this.GetSwapInfo((ProfiSafeAliasDevice)sad, IoDirection.In, fsoeSlaveDataSet[4]));
                        appendix.AddRange(this.GetSwapInfo((ProfiSafeAliasDevice)sad, IoDirection.Out, fsoeSlaveDataSet[5]));
                    }

                    // Setting Package Length in Byte 0:
                    // Length of Connection-DataSet in bytes / 2 + 0x2000 for FSoE OutputFrame
                    var result = fsoeSlaveDataSet.ToList();
                    result.AddRange(appendix);
                    fsoeSlaveDataSet = result.ToArray();
                    // The length is taken after the appendix is added: 12 + 8 = 20 bytes gives 10
                    // | 0x2000 = 0x200A, whereas without the appendix it stays at 0x2006.
                    tempInt = fsoeSlaveDataSet.Count() / 2;
                    // Add offset bit for FSoE OutputFrame
                    tempInt = tempInt | 8192; // 0x2000
                    Array.Copy(BitConverter.GetBytes(tempInt), 0, fsoeSlaveDataSet, 0, 2);

                    mTscEL6910.mConnDataSets.Add(fsoeSlaveDataSet);
                }
                catch
                {
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Produces a 20-byte set whose bytes 6 to 19 hold 14 F-parameter bytes instead of an
            /// address; with the appendix it grows to 28 bytes, giving a length word of 14 | 0x2000
            /// = 0x200E.
            /// </summary>
            protected virtual int BuildPROFIsafeMasterDataSet(SafetyAliasDevice sad, ref int safeParamOffset)
            {
                try
                {
                    byte[] fsoeSlaveDataSet = new byte[20];
                    int tempInt = 0;


                    //1st word type (xxxx xxxx xxxx xxxx)
                    // - the type of the device in the FSoE network

                    tempInt = ConnectionTypeInByte(sad);
                    fsoeSlaveDataSet[2] = BitConverter.GetBytes(tempInt).First();

                    //0th word flags (xxxx xxxx xxxx xxxx)
                    tempInt = 0;
                    if (sad.IsComErrAckSupported && sad.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice) { tempInt = tempInt | 1; } //  bit 0 = com error acknowledgement

                    //Set SendAdditionalInfo-Flag to get access to parameter assignment in all cases
                    bool sendAdditionalInfo = sad.IOs.Any(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && (io.BitSize == 16 || io.BitSize == 32));
                    if (sendAdditionalInfo) { tempInt = tempInt | 4; } //  bit 2 = SendAdditionalInfo-Flag

                    fsoeSlaveDataSet[3] = BitConverter.GetBytes(tempInt).First();

                    // DataType 
                    fsoeSlaveDataSet[4] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListUnsigned) + 7) / 8);
                    fsoeSlaveDataSet[5] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.VariableListNative) + 7) / 8);

                    // F-parameters
                    Array.Copy((sad as ProfiSafeAliasDevice).GetFParameterBytes(), 0, fsoeSlaveDataSet, 6, 14);

                    List<byte> appendix = new List<byte>();
                    if (sendAdditionalInfo)
                    {
                        //swapping-info
                        appendix.AddRange(this.GetSwapInfo((ProfiSafeAliasDevice)sad, IoDirection.In, fsoeSlaveDataSet[4]));
                        appendix.AddRange(this.GetSwapInfo((ProfiSafeAliasDevice)sad, IoDirection.Out, fsoeSlaveDataSet[5]));
                    }

                    // Setting Package Length in Byte 0:
                    // Length of Connection-DataSet in bytes / 2 + 0x2000 for FSoE OutputFrame
                    var result = fsoeSlaveDataSet.ToList();
                    result.AddRange(appendix);
                    fsoeSlaveDataSet = result.ToArray();
                    tempInt = fsoeSlaveDataSet.Count() / 2;
                    // Add offset bit for FSoE OutputFrame
                    tempInt = tempInt | 8192; // 0x2000
                    Array.Copy(BitConverter.GetBytes(tempInt), 0, fsoeSlaveDataSet, 0, 2);

                    mTscEL6910.mConnDataSets.Add(fsoeSlaveDataSet);
                }
                catch
                {
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Collects the safety IOs of one direction in list order, assigns each a 2-bit swap
            /// code, and packs the codes from the least significant bit upward into a 32-bit block,
            /// which holds up to 16 codes.
            /// </summary>
            private byte[] GetSwapInfo(ProfiSafeAliasDevice sad, IoDirection direction, uint safedataLength)
            {
                List<IAliasDeviceIO> list = sad.IOs.Where(io => io.Direction == direction).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).ToList();
                var result = new List<UInt16>();

                UInt16 swapinfo = 0;
                foreach (IAliasDeviceIO io in list)
                {
                    swapinfo = 0;
                    int bitSize = io.BitSize;
                    switch (bitSize)
                    {
                        // IOs smaller than 16 bits get code 1 only when byte-aligned; sizes of 17
                        // to 31 bits or above 32 bits get no code.
                        case int l when l < 16:       // only byte-aligned data (bit offset 0) is swapped
                            {
                                // The mask tests for an offset that is a multiple of 8: offset 8
                                // gives code 1, while offset 3 is skipped.
                                if ((io.BitOffsData & 0b111) == 0) { swapinfo = 1; };
                                break;
                            }
                        case 16:                // swap one word
                            {
                                swapinfo = 2;
                                break;
                            }
                        case 32:                // swap two words
                            {
                                swapinfo = 3;
                                break;
                            }
                        default:
                            break;
                    }
                    // Skipped IOs take no 2-bit slot, so later codes move down to fill the gap.
                    if (swapinfo > 0) { result.Add(swapinfo); }
                }

                UInt32 swapBlock = 0;
                int shift = 0;
                foreach (UInt16 item in result)
                {
                    // Example: codes 1, 2 and 3 give 1 + (2 << 2) + (3 << 4) = 57 (0x39), returned
                    // as 39 00 00 00.
                    swapBlock += ((UInt32)item) << shift;
                    shift += 2;
                }
                return BitConverter.GetBytes(swapBlock);
            }
            #endregion
            #endregion
        }

        #endregion
    }
}
