/*
 * Checks an EL6910 safety project's process image against the device's resource limits and reports
 * each violation to the project's error list. VerifyProcessImage starts from the base class result
 * and then runs a fixed series of checks: FB status offset, connection counts, PROFIsafe message
 * size, presence of standard inputs, standard I/O byte sizes, FRAM data, EtherCAT PDO sizes, sync
 * manager areas, replacement configuration data and send-message CRCs. None of the checks returns
 * early, so a single run reports every violation. The sync manager check branches on whether the
 * target supports PROFIsafe; the branch without PROFIsafe reads the SM2 and SM3 start addresses
 * from the device tree XML. A separate helper estimates the generated code size of bit- and
 * byte-wise local mappings from runs of mappings that share a destination word.
 */
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privalix.SALDesigner;
using Privalix.SALDesigner.TC3CustomCode;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    #region TargetSystemConfig
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region VerifierEL6910

        /// <summary>
        /// This is the verifier class which verifies the project against the logical restrictions of
        /// EL6910 devices.
        /// </summary>
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {

            /// <summary>
            /// This functions return the size of the generated source code for bit- and byte-wise
            /// local mappings. 
            /// 
            /// </summary>
            /// <param name="mappings"></param>
            /// <returns></returns>
            private int CalculateBitAndByteLocalMappingCodeSize(List<TargetSystemConfigEL6910.PublisherEL6910.Mapping> mappings)
            {
                // Counts the mappings that belong to a run of consecutive byte mappings sharing
                // one destination word, including the first mapping of each run.
                var byteLocalMappings = 0; 
                // Number of such runs; each run adds a fixed 8 to the size.
                var byteLocalMappingCount = 0; 
                // Number of places inside a run where the source word changes; each adds 2 to the
                // size.
                var byteLocalMappingChangeCount = 0;

                // Destination word of the run being tracked; -1 cannot match a real word, so the
                // first matching pair always opens a run.
                var previousDstWord = -1;

                //Select signature mappings
                var sortedMappings = from mapping in mappings where mapping.ByteSize != 0 select mapping;

                // Only mappings with a nonzero ByteSize take part in the run detection; the
                // bit-size sum and the distinct count below still use the full list.
                var orderedMappingsAsArray = sortedMappings.ToArray();

                // Compares each element with its successor. For an empty array, Length-1 is -1, so
                // the loop body never runs.
                for (ushort i = 0; i < orderedMappingsAsArray.Length-1; i++)
                {
                    //check if two succeeding word-wise mappings are in the same dst word
                    if (orderedMappingsAsArray[i].DstWord == orderedMappingsAsArray[i + 1].DstWord)
                    {
                        //continues one byte-wise mapping
                        if (previousDstWord != orderedMappingsAsArray[i].DstWord)
                        {
                            // A run opens when the destination word differs from the tracked one.
                            // Its first mapping is counted here and the second on the line below,
                            // so the run's first pair adds 2.
                            byteLocalMappingCount++;
                            byteLocalMappings++;
                        }                      
                        // Each later pair in the same run adds only 1, so a run of n mappings adds
                        // n in total. Example: destination words 4,4,4 give 2 for the first pair
                        // and 1 for the second, which is 3.
                        previousDstWord = orderedMappingsAsArray[i].DstWord;
                        byteLocalMappings++;                        

                        //check if the source word differs while the destination word is the same, then the byte mapping is changed =>
                        //a new constant offset has to be calculated. But stay in the byte mapping.
                        if (orderedMappingsAsArray[i].SrcWord != orderedMappingsAsArray[i +1].SrcWord)
                        {
                            // Example: source words 1,1,2 within that run count one change, at the
                            // second pair.
                            byteLocalMappingChangeCount++;
                        }
                        
                    }                    
                }

                // Filtered mappings outside any run cost 10 each. Continuing the example, 3
                // filtered mappings all in one run give 10*(3-3)=0.
                var byteLocalMappingCodeSize = 10*(orderedMappingsAsArray.Length - byteLocalMappings);
                // Continuing the example: 8*1 + 4*3 + 2*1 = 22.
                var byteLocalMappingsSize = 8*byteLocalMappingCount + 4*byteLocalMappings + 2*byteLocalMappingChangeCount;
                var byteLocalMappingKosiSize = byteLocalMappingCodeSize + byteLocalMappingsSize;                

                // The BitSize values of all mappings, including those with ByteSize 0, are summed
                // as long and then narrowed to int.
                var bitLocalMappingSize = (int)mappings.Sum(m => { return (long) m.BitSize; });               

                // Adds 2 for each distinct (DstByte, BitSize) pair over the unfiltered list;
                // duplicate pairs count once through Tuple value equality.
                return byteLocalMappingKosiSize + bitLocalMappingSize + 2 * mappings.Select(m => { return new Tuple<ushort, long>(m.DstByte, m.BitSize); }).Distinct().Count();
                
            }


            #region VerifyProcessImage

            /// <summary>
            /// Once the base result is taken, res is only ever set to Invalid, except for the
            /// combination at the sync manager step. An earlier failure therefore survives the
            /// later checks.
            /// </summary>
            public override VerificationResult VerifyProcessImage(VerificationLevel verLevel)
            {
                var res = base.VerifyProcessImage(verLevel);

                var safetyAliasDevices = mTsc.SafetyAliasDevices;
                var standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;


                #region FB status high address
                // The FB status data must start at or below the near process image limit; an
                // offset equal to the limit passes.
                if (mTscEL6910.mFbStatusDataOffset > mTscEL6910.Max_NearProcessImage)
                {
                    var message = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage, mTscHSafetyPLC.TargetSystemObjectName, mTscEL6910.Max_NearProcessImage, mTscEL6910.mFbStatusDataOffset);
                    // Every error in this method goes to the project error list with the same
                    // "ProjectDownload" category, project file, zero position and
                    // "verifyProcessImage" tag.
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(message, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                    res = VerificationResult.Invalid;
                }
                #endregion

                #region TwinSAFE SC masters
                // Counts safety alias devices that act as TwinSAFE SC master in any of the nine
                // listed modes: CRC variants 1 to 8 and the custom CRC.
                var twinSafeScMastersCount = safetyAliasDevices.Count(sappl => sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc1_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc2_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc3_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc4_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc5_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc6_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc7_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc8_master || sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master);


                // The limit is inclusive: a count equal to Max_TwinSAFESCMasterConnections passes.
                if (mTscEL6910.Max_TwinSAFESCMasterConnections < twinSafeScMastersCount)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_CountTwinSAFESCMasterConnections,
                            twinSafeScMastersCount, mTscEL6910.Max_TwinSAFESCMasterConnections), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                #endregion

                #region Profisafe
                // Only PROFIsafe devices are size-checked here; the same devices are excluded from
                // the CRC count further down.
                foreach (var sad in safetyAliasDevices.Where(sappl => sappl.ConnectionType == ConnectionTypeEnum.PROFIsafe))
                {
                    // Both the destination data type and the safe I/O view are converted from bits
                    // to bytes with integer division, which truncates. For example, 519 bits
                    // counts as 64 bytes.
                    if (sad.DataType.GetBitSize(DataTypeConversionTarget.DstDataType) / 8 > mTscEL6910.Max_ProfisafeMessageSize
                        || sad.DataType.GetBitSize(DataTypeConversionTarget.InSafeIOs) / 8 > mTscEL6910.Max_ProfisafeMessageSize)
                    {
                        //4 Byte for command and crc32 need to be substracted!
                        var maxUserDataSize = mTscEL6910.Max_ProfisafeMessageSize - 4;
                        // The message reports the usable user data size, which is the message
                        // limit minus 4, not the raw limit that was compared.
                        var errorMsg = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_MaxSafeUserDataByteSize, sad.Name, mTscEL6910.TargetSystemObjectName, maxUserDataSize);
                        // Unlike the other checks, this error is tied to the offending device and
                        // points to its safety parameters tab.
                        this.AddSdsConfigurationError(errorMsg, "verifyProcessImage", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.SafetyParametersTab);
                        res = VerificationResult.Invalid;
                    }
                }
                #endregion

                #region Profisafe Masters 
                // Masters and slaves are counted separately, by exact mode, and each count is
                // checked against its own limit.
                var profisafeMastersCount = safetyAliasDevices.Count(sappl => sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_master);
                var profisafeSlavesCount = safetyAliasDevices.Count(sappl => sappl.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave);

                if (mTscEL6910.Max_ProfisafeMasterConnections < profisafeMastersCount)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeMaster, profisafeMastersCount,
                            mTscEL6910.Max_ProfisafeMasterConnections), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                #endregion

                #region Profisafe Slaves
                if (mTscEL6910.Max_ProfisafeSlaveConnections < profisafeSlavesCount)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeSlave, profisafeSlavesCount,
                            mTscEL6910.Max_ProfisafeSlaveConnections), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                #endregion

                #region Check if a slave contains no process image input or one with zero bit length.
                // Fails unless at least one standard alias device has an I/O with direction In. An
                // empty device list also fails.
                if (standardAliasDevices.Any(i => i.IOs.Any(it => it.Direction == IoDirection.In)) == false)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_VerifyStandardInputsOutputs, "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }
                #endregion

                #region Max_StdInSize and Max_StdOutSize

                //align according to Bit2 alignment rules

                //for Std Inputs
                int stdInInitialBit = 0;
                // Devices whose master data type has no computable bit size are skipped and add
                // nothing to the input size.
                foreach (var item in standardAliasDevices.Where(sad => sad.DataType.CanGetBitSize(DataTypeConversionTarget.MasterDataType)))
                {
                    var bitSize = (int)item.DataType.GetBitSize(DataTypeConversionTarget.MasterDataType);

                    // Types of 8, 16 or 32 bits start on a byte boundary; any other width is
                    // packed directly after the previous bits. The device order therefore affects
                    // the total.
                    switch (bitSize)
                    {
                        case 8:
                        case 16:
                        case 32:
                            // Example: at bit 13, 13 & 7 = 5, so the position moves to 13 + 8 - 5
                            // = 16. At bit 16 nothing moves.
                            if ((stdInInitialBit & 0x07) > 0)
                            {
                                //pad to next byte
                                stdInInitialBit = stdInInitialBit + 8 - (stdInInitialBit & 0x07); 
                            }
                            break;
                        default:
                            break;
                    }

                    // Example: a 1-bit item followed by an 8-bit item gives 1, padded to 8, then
                    // 16 bits in total.
                    stdInInitialBit += bitSize;
                }
                // Adding 7 before the shift rounds up to whole bytes: 16 bits gives 2 bytes, and 3
                // bits gives 1 byte.
                int stdInSize = (stdInInitialBit +7) >> 3; //convert bit to byte: '>>3' equals '/8' but faster.

                // Exceeding the limit is an error; a size equal to Max_StdInSize passes.
                if (stdInSize > mTscEL6910.Max_StdInSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdInSize,
                            mTscEL6910.TargetSystemObjectName, mTscEL6910.Max_StdInSize, stdInSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                //for Std Outputs
                int stdOutBitsQueue = 0;
                // Same packing as for the inputs, but it uses the slave data type and starts again
                // from bit 0.
                foreach (var item in standardAliasDevices.Where(sad => sad.DataType.CanGetBitSize(DataTypeConversionTarget.SlaveDataType)))
                {
                    var bitSize = (int)item.DataType.GetBitSize(DataTypeConversionTarget.SlaveDataType);

                    switch (bitSize)
                    {
                        case 8:
                        case 16:
                        case 32:
                            if ((stdOutBitsQueue & 0x07) > 0)
                            {
                                //pad to next byte
                                stdOutBitsQueue = stdOutBitsQueue + 8 - (stdOutBitsQueue & 0x07);
                            }
                            break;
                        default:
                            break;
                    }

                    // Applies the same alignment rule: 8, 16 and 32-bit items are padded to a byte
                    // boundary first.
                    stdOutBitsQueue += bitSize;
                }
                int stdOutSize = (stdOutBitsQueue + 7) >> 3; //convert bit to byte: '>>3' equals '/8' but faster.

                // As for the inputs, only a size strictly above Max_StdOutSize fails.
                if (stdOutSize > mTscEL6910.Max_StdOutSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdOutSize,
                            mTscEL6910.TargetSystemObjectName, mTscEL6910.Max_StdOutSize, stdOutSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                #endregion Max_StdInSize and Max_StdOutSize

                #region Max_FramDataSize
                // The FRAM cyclic length comes from the target configuration and is compared to
                // Max_FramDataSize, with equality passing.
                var lengthOfFramData = mTscEL6910.FramCyclicDataLength();

                if (lengthOfFramData > mTscEL6910.Max_FramDataSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_ProjectFramDataByteSize,
                            lengthOfFramData, mTscEL6910.TargetSystemObjectName, mTscEL6910.Max_FramDataSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }
                #endregion

                #region Max_EtherCATSize
                int etherCATRxPdoSize;
                int etherCATTxPdoSize;
                // Both PDO sizes are computed for the given verification level. They are reused
                // below for the sync manager area check.
                GetEtherCATSize(out etherCATRxPdoSize, out etherCATTxPdoSize, verLevel);

                // RxPDO and TxPDO are each compared with the same Max_EtherCATSize limit and
                // reported separately, so both can fail in one run.
                if (etherCATRxPdoSize > mTscEL6910.Max_EtherCATSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_RxPdo,
                            etherCATRxPdoSize, mTscEL6910.TargetSystemObjectName, mTscEL6910.Max_EtherCATSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }

                if (etherCATTxPdoSize > mTscEL6910.Max_EtherCATSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_TxPdo,
                            etherCATTxPdoSize, mTscEL6910.TargetSystemObjectName, mTscEL6910.Max_EtherCATSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }
                #endregion

                #region Sync Manager 2 and 3 storage area sizes
                // The result of the sync manager check is combined into res with &= rather than
                // assigned, like the other checks' outcomes.
                res &= VerifySyncManagerStorageAreaSizes(verLevel, etherCATRxPdoSize, etherCATTxPdoSize);
                #endregion

                #region Max_ReplacementCfgDataSize
                int replacementCfgDataSize = GetReplacementCfgDataSize();

                // This message reports the target subtype instead of the target object name used
                // in the other size messages.
                if (replacementCfgDataSize > mTscEL6910.Max_ReplacementCfgDataSize)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxReplacementCfgDataSize,
                            replacementCfgDataSize, mTscEL6910.TargetSystemSubType, mTscEL6910.Max_ReplacementCfgDataSize), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                }
                #endregion Max_ReplacementCfgDataSize

                #region Max_SendMessageCrcs

                // Counts the whole 32-bit chunks of the hardware input of every safety alias
                // device that is not PROFIsafe. Devices whose hardware input size cannot be
                // computed are skipped.
                uint numCrcProcessingInputs = 0;
                // Integer division drops partial chunks: a 48-bit input counts 1 chunk, and a
                // 16-bit input counts 0.
                foreach (var input in safetyAliasDevices.Where(ad => ad.ConnectionType != ConnectionTypeEnum.PROFIsafe && ad.DataType.CanGetBitSize(DataTypeConversionTarget.HardwareInputT)))
                {
                    // count the 32-bit chunks
                    numCrcProcessingInputs += (input.DataType.GetBitSize(DataTypeConversionTarget.HardwareInputT)/32);
                }

                // A count equal to Max_SendMessageCrcs passes.
                if (mTscEL6910.Max_SendMessageCrcs < numCrcProcessingInputs)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxSendMessageCrcs,
                            numCrcProcessingInputs, mTscEL6910.Max_SendMessageCrcs), "ProjectDownload", mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "verifyProcessImage");

                    res = VerificationResult.Invalid;
                } 
                #endregion

                return res;
            }


            /// <summary>
            /// Checks whether the storage areas size has been correctly selected,
            /// depending on whether the target system supports PROFIsafe.
            /// </summary>
            /// <returns></returns>
            protected virtual VerificationResult VerifySyncManagerStorageAreaSizes(VerificationLevel verLevel, int rxpdoSize, int txpdoSize)
            {
                // Targets that list either PROFIsafe master or PROFIsafe slave among their
                // supported modes take the PROFIsafe variant; all others take the variant without
                // PROFIsafe. The method is virtual, so a derived verifier can replace this choice.
                if (mTscEL6910.SupportedConnectionTypesAndModes
                    .Any(i => i == ConnectionTypeAndModeEnum.PROFIsafe_master || i == ConnectionTypeAndModeEnum.PROFIsafe_slave))
                {
                    return VerifySyncManagerStorageAreaSizesIncludeProfiSafe(verLevel, rxpdoSize, txpdoSize);
                }
                else
                {
                    return VerifySyncManagerStorageAreaSizesWithoutProfiSafe(verLevel, rxpdoSize, txpdoSize);
                }
            }



            /// <summary>
            /// Checks whether the storage areas size has been correctly selected,
            /// if PROFIsafe is not supported.
            /// </summary>
            /// <returns></returns>
            protected VerificationResult VerifySyncManagerStorageAreaSizesWithoutProfiSafe(VerificationLevel verLevel, int rxpdoSize, int txpdoSize)
            {
                // The result stays Valid, and nothing is checked, unless the device tree item
                // exists, the target is not external and the level includes CompleteHardware.
                VerificationResult res = VerificationResult.Valid;

                if (mTargetDeviceTreeItem != null && mTscEL6910.IsExternal == false && verLevel.HasFlag(VerificationLevel.CompleteHardware))
                {
                    try
                    {
                        // The absolute XPath expressions start at the document root of the tree
                        // item's XML. If a node is missing, SelectSingleNode returns null and the
                        // InnerText access throws, which the catch below reports.
                        XmlElement start1 =  (XmlElement)mTargetDeviceTreeItem.SelectSingleNode(@"/TreeItem/EtherCAT/Slave/ProcessData/Sm2/StartAddress");
                        XmlElement start2 = (XmlElement)mTargetDeviceTreeItem.SelectSingleNode(@"/TreeItem/EtherCAT/Slave/ProcessData/Sm3/StartAddress");

                        ushort s1, s2;
                        // The start addresses must parse as plain decimal ushort values; anything
                        // else takes the else branch and its own error. Because of
                        // short-circuiting, s2 is only parsed when s1 parsed.
                        if (ushort.TryParse(start1.InnerText, out s1) && ushort.TryParse(start2.InnerText, out s2))
                        {
                            // The gap from the SM2 start to the SM3 start must be larger than
                            // three times the RxPDO size. Example: s1=4096 and s2=4608 leave 512
                            // bytes, so an RxPDO of 171 bytes (513) fails and one of 170 bytes
                            // (510) passes.
                            if (rxpdoSize * 3 >= s2 - s1)
                            {
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_RxpdoSize, "ProjectDownload", mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "verifyProcessImage");

                                res = VerificationResult.Invalid;
                            }
                            // The area from the SM3 start up to 0x3000 must be larger than three
                            // times the TxPDO size. Example: with s2=0x2000 the room is 4096
                            // bytes, so 1365 bytes pass (4095) and 1366 bytes fail (4098).
                            if (txpdoSize * 3 >= 0x3000 - s2)
                            {
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_TxpdoSize, "ProjectDownload", mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "verifyProcessImage");

                                res = VerificationResult.Invalid;
                            }
                        }
                        else
                        {
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe, "ProjectDownload", mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "verifyProcessImage");

                            res = VerificationResult.Invalid;
                        }
                    }
                    catch
                    {
                        // Any exception in the block, such as the null node case or a failed
                        // XmlElement cast, ends here and is reported under the SM2 start address
                        // error.
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm2StartAddress, "ProjectDownload", mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "verifyProcessImage");

                        res = VerificationResult.Invalid;
                    }
                }

                // Both PDO checks run, so both errors can be reported; the result is Invalid if
                // either check failed.
                return res;
            }

            #endregion


        }        
        #endregion
    }
    #endregion
}
