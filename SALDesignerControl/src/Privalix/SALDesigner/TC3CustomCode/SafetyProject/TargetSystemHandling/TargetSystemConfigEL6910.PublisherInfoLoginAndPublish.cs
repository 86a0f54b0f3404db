/*
 * Builds the fixed-length byte datasets that the publisher sends to the safety controller: info,
 * user administration, login, logout, deletion and clearing. It then downloads them through the
 * configuration's ADS communicator. The builders read the project model and the settings held by
 * mTscEL6910 and write fields at fixed offsets with BitConverter, so multi-byte values take the
 * host's byte order and ints keep only their low bytes. Most configuration-length datasets pass
 * through BuildControlInfo before they are returned. Publish methods pair a builder or stored
 * dataset list with a dataset index and return the communicator's error code, which callers treat
 * as success when it is zero. Credentials stored by the three-argument login builder are reused
 * later by the parameterless one and by the clearing dataset.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using EnvDTE;
using EnvDTE80;


using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;


using FenteFen.SALDesigner.SafetyApplicationLanguage;
using TCatSysManagerLib;


using Microsoft.Build.Framework;
using Microsoft.Build.Execution;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

#endregion

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region publisher

        public partial class PublisherEL6910 : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {

            #region info dataset

            /// <summary>
            /// Packs one descriptor byte per function block, per safety alias device and per model
            /// into byteList, each group preceded by a 2-byte count and padded to an even length. A
            /// trailing flag byte and optional local IO byte-flag arrays follow. The list is copied
            /// in behind the 4-byte header and the whole dataset goes through BuildControlInfo.
            /// </summary>
            public byte[] BuildInfoDataSet()
            {
                byte[] infoDataSet = new byte[TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH];

                List<Byte> byteList = new List<Byte>();
                List<FunctionBlockWrapper> fbs = mTscEL6910.ApplicationLanguage.AllFunctionBlocks;
                List<SafetyAliasDevice> saDevices = mTscEL6910.SafetyAliasDevices;
                List<SafetyAliasDevice> localSaDevices = mTscEL6910.LocalSafetyAliasDevices;

                int byteWise = 0;

                // Header layout is byte 0 version, byte 1 left zero, bytes 2-3 the low two bytes
                // of the function block count; the variable part starts at offset 4.
                infoDataSet[0] = 1; //Version info
                Array.Copy(BitConverter.GetBytes(fbs.Count), 0, infoDataSet, 2, 2);

                foreach (FunctionBlockWrapper fb in fbs)
                {
                    byteWise = 0;
                    if (fb.FunctionBlock.MapState)
                        byteWise++;
                    // Halving and then shifting left by one rounds the status length down to an
                    // even number, e.g. length 3 adds 2 and length 4 adds 4, while bit 0 is left
                    // for MapState.
                    byteWise += (mTscEL6910.FbsStatusDataLength((int)fb.OrderOfExecution, ((SafetyApplicationBase)fb.Network.SafetyApplication).GroupOrderId) / 2) << 1;
                    if (fb.FunctionBlock.MapDiag)
                    {
                        // A diagnose length of 1 sets bit 6 (64) and a length of 2 sets bits 6 and
                        // 7 (192); other lengths add nothing. Example: MapState, status length 4
                        // and diag length 2 give 1 + 4 + 192 = 197.
                        switch (mTscEL6910.FbDiagnoseByteLength(((DomainObjectInfo)((ModelElement)fb.FunctionBlock).GetDomainClass()).Id))
                        {
                            case 1:
                                byteWise += 64;
                                break;

                            case 2:
                                byteWise += 64 + 128;
                                break;

                        }
                    }
                    byteList.Add((byte)byteWise);
                }

                //word alignment
                if ((byteList.Count % 2) == 1)
                    byteList.Add(0);

                //SafeIOs count
                byteList.AddRange(BitConverter.GetBytes(saDevices.Count).Take(2));

                // Each device byte carries the connection type code (0 to 15) in its low nibble
                // and the four map flags in bits 4 to 7.
                foreach (SafetyAliasDevice safetyAliasDevice in saDevices)
                {
                    byteWise = 0;

                    byteWise += ConnectionTypeInByte(safetyAliasDevice);

                    if (safetyAliasDevice.MapState)
                        byteWise += 1 << 4;
                    if (safetyAliasDevice.MapDiag)
                        byteWise += 1 << 5;
                    if (safetyAliasDevice.MapInputs)
                        byteWise += 1 << 6;
                    if (safetyAliasDevice.MapOutputs)
                        byteWise += 1 << 7;

                    byteList.Add((byte)byteWise);
                }

                //word alignment
                if ((byteList.Count % 2) == 1)
                    byteList.Add(0);

                //models count	
                List<SafetyApplication> models = mTscEL6910.ApplicationLanguage.GetAllModels();
                byteList.AddRange(BitConverter.GetBytes(models.Count).Take(2));

                // Model byte: bit 0 is MapState and bit 1 is MapDiag.
                foreach (SafetyApplication model in models)
                {
                    byteWise = 0;
                    if (((SafetyApplicationBase)model).MapState)
                        byteWise += 1;
                    if (((SafetyApplicationBase)model).MapDiag)
                        byteWise += 2;

                    byteList.Add((byte)byteWise);
                }

                //word alignment
                if ((byteList.Count % 2) == 1)
                    byteList.Add(0);

                // This flag byte is written after the padded model list. Bits 0 and 1 hold the
                // project CRC and serial number mapping, and bits 2 to 4 are filled below from the
                // local IO settings.
                byteWise = 0;
                if (mTscEL6910.MapProjectCrc)
                    byteWise |= 0x01;
                if (mTscEL6910.MapSerialNumber)
                    byteWise |= 0x02;

                //local SafeIO
                byte[] outputInfoDataMapping = null;
                byte[] inputInfoDataMapping = null;
                // Local IO info data is described only when there is exactly one local alias
                // device and its type can be local with internal IOs. Otherwise both arrays stay
                // null and bits 2 to 4 stay clear.
                if (localSaDevices.Count == 1)
                {
                    var localSAD = localSaDevices[0];
                    if (mTscEL6910.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(localSAD.Type) && localSAD.CanHaveInternalIOs)
                    {
                        var localIOs = localSAD.InternalIOs;

                        if (localIOs != null)
                        {
                            // Protocol-data IOs and IOs without a data type are excluded. The
                            // remaining IOs are mapped only if every one of them implements
                            // ISelectableMapInfoDataAliasDeviceIO.
                            var safetyIOs = localIOs.Where(io => (io.SafetyType & IoSafetyType.ProtocolData) == 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType));

                            if (safetyIOs.All(io => io is ISelectableMapInfoDataAliasDeviceIO)) // No default ios: All safety ios are loaded from an XML-file containing the information
                            {
                                var mappableSafetyIOs = safetyIOs.OfType<ISelectableMapInfoDataAliasDeviceIO>();

                                bool inputInfoDataMappingPresent;
                                GetLocalIoInfoDataMappingInformation(
                                    GetLengthOfLocalSafetyInputs(),
                                    mappableSafetyIOs.Where(io => io.Direction == IoDirection.In),
                                    localSAD.MapLocalInputsInfoDataMode,
                                    out inputInfoDataMappingPresent,
                                    out inputInfoDataMapping);

                                // Only ByteWise mode produces a flag array, so the flag bit is set
                                // only in that mode.
                                bool inputInfoDataFlagsPresent = inputInfoDataMapping != null ? inputInfoDataMapping.Any() : false;

                                bool outputInfoDataMappingPresent;

                                GetLocalIoInfoDataMappingInformation(
                                    GetLengthOfLocalSafetyOutputs(),
                                    mappableSafetyIOs.Where(io => io.Direction == IoDirection.Out),
                                    localSAD.MapLocalOutputsInfoDataMode,
                                    out outputInfoDataMappingPresent,
                                    out outputInfoDataMapping);

                                bool outputInfoDataFlagsPresent = outputInfoDataMapping != null ? outputInfoDataMapping.Any() : false;

                                // Bit 2 marks input info data and bit 3 marks output info data.
                                // Bit 4 is shared and is set when either direction also supplies
                                // per-byte flags.
                                if (inputInfoDataMappingPresent) byteWise |= 1 << 2;
                                if (inputInfoDataMappingPresent && inputInfoDataFlagsPresent) byteWise |= 1 << 4;
                                if (outputInfoDataMappingPresent) byteWise |= 1 << 3;
                                if (outputInfoDataMappingPresent && outputInfoDataFlagsPresent) byteWise |= 1 << 4;
                            }
                        }
                    }
                }

                // The input flag array, if any, directly follows this byte, and the output flag
                // array follows it; neither has a length prefix.
                byteList.Add((byte)byteWise);

                if (inputInfoDataMapping != null)
                    byteList.AddRange(inputInfoDataMapping);

                if (outputInfoDataMapping != null)
                    byteList.AddRange(outputInfoDataMapping);

                // Fills the dataset from offset 4 onward; bytes past the end of byteList stay
                // zero.
                Array.Copy(byteList.ToArray(), 0, infoDataSet, 4, byteList.Count);

                return BuildControlInfo(infoDataSet);
            }

            /// <summary>
            /// Reports whether IO info data is mapped for one direction and, in ByteWise mode, the
            /// per-byte flags. When no IO has MapInfoData, it returns false and null in every mode,
            /// so BitWise and unknown modes throw only when some IO is mapped.
            /// </summary>
            private void GetLocalIoInfoDataMappingInformation(
int totalLengthOfIOs,
IEnumerable<ISelectableMapInfoDataAliasDeviceIO> ios,
MapIoInfoDataMode mode,
out bool mapInfoData,
out byte[] mapInfoDataByteFlags)
            {
                mapInfoData = false;
                mapInfoDataByteFlags = null;

                bool hasInfoDataMappedIos = ios.Any(io => io.MapInfoData);

                if (!hasInfoDataMappedIos)
                    return;

                // None leaves the mapping off, Complete turns it on without flags, and ByteWise
                // turns it on and adds a bitmask over the data bytes.
                switch (mode)
                {
                    case MapIoInfoDataMode.None:
                        break;
                    case MapIoInfoDataMode.Complete:
                        mapInfoData = hasInfoDataMappedIos;
                        break;
                    case MapIoInfoDataMode.ByteWise:
                        if (hasInfoDataMappedIos)
                        {
                            mapInfoData = hasInfoDataMappedIos;
                            mapInfoDataByteFlags = GetLocalIoInfoDataByteMappingFlags(totalLengthOfIOs, ios);
                        }
                        break;
                    case MapIoInfoDataMode.BitWise:
                    default:
                        throw new NotImplementedException($"Case '{mode}' not implemented (yet).");
                }
            }

            private byte[] GetLocalIoInfoDataByteMappingFlags(
int byteLengthOfLocalIOs,
IEnumerable<ISelectableMapInfoDataAliasDeviceIO> ios)
            {
                // One flag bit per byte of IO data, rounded up to whole bytes, e.g. 20 data bytes
                // need 3 flag bytes.
                var infoDataFlags = new byte[(byteLengthOfLocalIOs + 7) / 8];

                foreach (var io in ios)
                {
                    if (io.MapInfoData)
                    {
                        // Marks every byte the IO's bits touch. Example: BitOffsData 12 and
                        // BitSize 16 span bytes 1 to 3 (27 / 8 = 3), which sets bits 1, 2 and 3 of
                        // flag byte 0, giving 0x0E.
                        for (int byteOffs = io.BitOffsData / 8; byteOffs <= (io.BitOffsData + io.BitSize - 1) / 8; byteOffs++)
                        {
                            int infoDataFlagByteIdx = byteOffs / 8;
                            int infoDataFlagBitIdx = byteOffs % 8;

                            infoDataFlags[infoDataFlagByteIdx] |= (byte)(1 << infoDataFlagBitIdx);
                        }
                    }
                }

                return infoDataFlags;
            }

            /// <summary>
            /// Maps the device's connection type and mode to a code that fits in the low nibble of
            /// its info byte. FSoE master and slave are 0 and 1, TwinSafeSC, SC2 and the custom CRC
            /// are 2, 4 and 6, PROFIsafe master and slave are 8 and 9, and SC3 to SC8 are 10 to 15.
            /// </summary>
            public override byte ConnectionTypeInByte(SafetyAliasDevice sad)
            {
                byte byteWise = 0;

                if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master) //Master FSoE
                    byteWise = 0 << 0;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave) //Slave FSoE
                    byteWise = 1 << 0;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc1_master) //TwinSafeSC
                    byteWise = 1 << 1;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc2_master) //TwinSafeSC2
                    byteWise = 2 << 1;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master)
                    byteWise = 3 << 1;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_master) //Master PROFIsafe
                    byteWise = 0 << 0 | 1 << 3;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave) //Slave PROFIsafe
                    byteWise = 1 << 0 | 1 << 3;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc3_master) //TwinSafeSC3
                    byteWise = 10;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc4_master) //TwinSafeSC4
                    byteWise = 11;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc5_master) //TwinSafeSC5
                    byteWise = 12;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc6_master) //TwinSafeSC6
                    byteWise = 13;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc7_master) //TwinSafeSC7
                    byteWise = 14;
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc8_master) //TwinSafeSC8
                    byteWise = 15;

                // A mode not listed above leaves 0, the same code as FSoE master.
                return byteWise;
            }

            #endregion info dataset

            #region safe user administration

            /// <summary>
            /// Writes one user's change into a configuration-length dataset at the byte offset that
            /// the device reports as that user's index. Byte 0 holds the new user count truncated
            /// to a byte. It returns null when a user other than the
            /// Administrator-with-access-rights case is not found.
            /// </summary>
            public override byte[] BuildSafeUserDataSet(int newUserCount, UserInfo userInfo, TargetSystemConfigHSafetyPLC.UserAdministrationActions userAdminActions, string userNameToDelete)
            {
                byte[] safeUserLoginDataSet = new byte[TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH];
                int addressOffset = 0;

                // When the Administrator changes access rights, the record edited is the one of
                // userNameToDelete, not the Administrator's own record.
                if (userInfo.UserName == "Administrator" && userAdminActions == TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangeAccessRights)
                    addressOffset = mTscEL6910.AdsCommunicator.GetUserIndex(userNameToDelete);
                else
                {
                    addressOffset = mTscEL6910.AdsCommunicator.GetUserIndex(userInfo.UserName); //-1: new user to add to PG                    

                    if (addressOffset == -1)
                        return null;
                }

                // The user count is written at byte 0, so a record offset of 0 would overlap it.
                // The name is therefore written only for offsets above 0.
                safeUserLoginDataSet[0] = (byte)newUserCount;

                switch (userAdminActions)
                {
                    case TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangePassword:

                        if (addressOffset > 0 && userInfo.UserName != "Administrator")
                            Array.Copy(GetUserNameBytes(userInfo.UserName, 16), 0, safeUserLoginDataSet, addressOffset, 16); //add user name for new or renamed user. does not apply at password change for Administrator because user name is Administrator always.

                        // The user record is laid out as 16 bytes of name, then 16 bytes of
                        // password hash, then a 16-byte block whose last byte holds the command.
                        addressOffset += 16; //next position at safe user login dataset

                        Array.Copy(GetPasswordHashBytes(userInfo.Password, 16), 0, safeUserLoginDataSet, addressOffset, 16); //add defined password for existing user. the password of existing user can be updated ("update of existing users" is enabled)
                        // The command byte lands at record offset + 47, e.g. a record at 48 puts
                        // the name at 48-63, the hash at 64-79 and the command at 95.
                        safeUserLoginDataSet[addressOffset + 16 + 15] = 2; //UserAdminCmdChangePassword
                        break;

                    case TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangeAccessRights:

                        // The access rights start after the name and password, so the command byte
                        // at + 15 is again record offset + 47, the same slot used for a password
                        // change.
                        addressOffset += 32; // 16 Bytes Username + 16 Bytes Password

                        int intAccessRights = 0;

                        // Each selected right whose text is a key of the dictionary sets bit 1 <<
                        // value; texts that are not keys are skipped.
                        foreach (var ar in userInfo.AccesRights.Where(ar => ar.IsSelected))
                        {
                            if (mTscEL6910.GetAccessRightsAsDictionary.ContainsKey(ar.CheckBoxText))
                                intAccessRights += 1 << (int)mTscEL6910.GetAccessRightsAsDictionary[ar.CheckBoxText];
                        }

                        Array.Copy(BitConverter.GetBytes(intAccessRights), 0, safeUserLoginDataSet, addressOffset, 4);
                        safeUserLoginDataSet[addressOffset + 15] = 4;
                        break;
                }

                return BuildControlInfo(safeUserLoginDataSet);
            }

            #endregion

            #region login/logout

            /// <summary>
            /// Layout is name at 0-15, password hash at 16-31 and serial at 32-35, with 36-39 left
            /// zero. A checksum over the first 40 bytes is stored at 40-41, and this dataset does
            /// not go through BuildControlInfo.
            /// </summary>
            public override byte[] BuildLoginDataSet()
            {
                byte[] loginDataSet = new byte[TargetSystemConfigEL6910.LOGIN_DATASET_LENGTH];

                Array.Copy(GetUserNameBytes(mTscEL6910.mLoginUserName, 16), 0, loginDataSet, 0, 16);
                Array.Copy(GetPasswordHashBytes(mTscEL6910.mLoginPass, 16), 0, loginDataSet, 16, 16);

                //serialnumber
                Array.Copy(GetSerialNumberBytes(mTscEL6910.mLoginSerial, 4), 0, loginDataSet, 32, 4);

                Array.Copy(mTscEL6910.CalcProjectCrc.GetCrcCheckSum(loginDataSet, 40), 0, loginDataSet, 40, 2);

                return loginDataSet;
            }

            /// <summary>
            /// Stores the credentials on the configuration before building, so GetUserName and
            /// later parameterless builds reuse them.
            /// </summary>
            public override byte[] BuildLoginDataSet(string loginUserName, string loginPass, string loginSerial)
            {
                mTscEL6910.mLoginUserName = loginUserName;
                mTscEL6910.mLoginPass = loginPass;
                mTscEL6910.mLoginSerial = loginSerial;

                return BuildLoginDataSet();
            }

            public override byte[] BuildLogoutDataSet() // logout dataset has no CRC
            {
                return new byte[2];
            }

            #endregion

            /// <summary>
            /// Bytes 0-1 take the low two bytes of the selected dataset index, and bytes 2-3 the
            /// FSoE address.
            /// </summary>
            public override byte[] BuildDeletionDataSet()
            {
                byte[] erase = new byte[TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH];

                //wrong config: 00
                //configuration to delete: 00 00
                //configuration to restore: 01 00

                Array.Copy(BitConverter.GetBytes((int)mTscEL6910.mSelectedCfgDataIndex), 0, erase, 0, 2);//Which configdata set should be deleted

                // A configured FSoE address of 0 is replaced by the address read from the device.
                int fsoeAddr = mTscEL6910.FsoeAddress;
                if (mTscEL6910.FsoeAddress == 0)
                    fsoeAddr = mTscEL6910.AdsCommunicator.GetFsoeAddress();

                Array.Copy(BitConverter.GetBytes(fsoeAddr), 0, erase, 2, 2);

                return BuildControlInfo(erase);
            }

            /// <summary>
            /// Bytes 2-9 hold the project, logic, mapping and parameter CRCs, and bytes 10-11 the
            /// version number. Bytes 20-21 hold the FSoE address, and bytes 22-25 the first two
            /// bytes of the first input and output mapping datasets. With skipDownloadSpecificInfos
            /// set, the timestamp (12-19) and user name (26-41) stay zero and BuildControlInfo is
            /// not applied.
            /// </summary>
            public override byte[] BuildClearingDataSet(bool skipDownloadSpecificInfos = false)
            {
                byte[] clear = new byte[TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH];

                Array.Copy(BitConverter.GetBytes(0xC0DE), 0, clear, 0, 2);//Validity without crc 
                Array.Copy(mTscEL6910.CalcProjectCrc.GetProjectCrcByteForDownload(), 0, clear, 2, 2);
                Array.Copy((mTscEL6910.CalcProjectCrc as CalculatorProjectCrcEL6910).GetProjectLogicCRC(), 0, clear, 4, 2);
                Array.Copy((mTscEL6910.CalcProjectCrc as CalculatorProjectCrcEL6910).GetProjectMappingCRC(), 0, clear, 6, 2);
                Array.Copy((mTscEL6910.CalcProjectCrc as CalculatorProjectCrcEL6910).GetProjectParameterCRC(), 0, clear, 8, 2);

                Array.Copy(BitConverter.GetBytes(mTscEL6910.VersionNumber), 0, clear, 10, 2);

                if (!skipDownloadSpecificInfos)
                    Array.Copy(GetDataTime(), 0, clear, 12, 8);

                Array.Copy(BitConverter.GetBytes(mTscEL6910.FsoeAddress), 0, clear, 20, 2);

                // Needs at least one input and one output mapping dataset, because First throws on
                // an empty list.
                Array.Copy(mTscEL6910.mInputMappingDataSets.First(), 0, clear, 22, 2);

                Array.Copy(mTscEL6910.mOutputMappingDataSets.First(), 0, clear, 24, 2);

                if (!skipDownloadSpecificInfos)
                    Array.Copy(GetUserName(), 0, clear, 26, 16);

                if (!skipDownloadSpecificInfos)
                    clear = BuildControlInfo(clear);// change for clearing dataset no OperationByte and no Counter -> Only StateVector has  OperationByte

                // LastClearingDatasetCrcChecksum is read from bytes 2040-2041 in both cases,
                // including when BuildControlInfo was skipped.
                base.LastClearingDatasetCrcChecksum = BitConverter.ToUInt16(clear, 2040); 

                return clear;
            }

            /// <summary>
            /// Returns 8 bytes. When UTC epoch seconds fit in an int, only bytes 0-3 are written
            /// with those seconds; otherwise all 8 bytes hold the distributed-clocks nanosecond
            /// value.
            /// </summary>
            internal byte[] GetDataTime()
            {
                byte[] timestamp = new byte[8];
                var now = DateTime.UtcNow;

                long utc_nanos_lo = TimeStampHelper.ToEpochTimeSeconds(now);
                if (utc_nanos_lo < int.MinValue || int.MaxValue < utc_nanos_lo)
                {
                    utc_nanos_lo = TimeStampHelper.ToECatDistributedClocksNanoseconds(now);
                    Array.Copy(BitConverter.GetBytes(utc_nanos_lo), 0, timestamp, 0, 8);
                }
                else
                {
                    Array.Copy(BitConverter.GetBytes((int)utc_nanos_lo), 0, timestamp, 0, 4);
                }

                return timestamp;
            }

            /// <summary>
            /// Uses the name stored by the last three-argument login build, padded or cut to 16
            /// bytes by GetUserNameBytes.
            /// </summary>
            internal byte[] GetUserName()
            {
                return GetUserNameBytes(mTscEL6910.mLoginUserName, 16);
            }

            /// <summary>
            /// Substitute values are built only if some model allows permanent or temporary
            /// deactivation or passification. Otherwise the list is cleared, so that a later
            /// PublishSubstituteValuesDataSet sends no stale sets.
            /// </summary>
            public override void BuildCfgDataSets()
            {
                //substitute values
                if (mTscEL6910.ApplicationLanguage.GetAllModels().Where(app => app.PermamentDeactivationAllowed || app.PassificationAllowed || app.TemporaryDeactivationAllowed).Count() > 0)
                    BuildSubstituteValuesDataSet();
                else
                    mTscEL6910.mReplacementValuesDataSets.Clear();
            }

            /// <summary>
            /// mConfigDataLength holds the login length only for the duration of this download and
            /// is set back to the configuration length afterwards; PublishLoginDataSet follows the
            /// same pattern.
            /// </summary>
            public virtual int PublishCustomizeLoginDataSet()
            {
                mTscEL6910.mConfigDataLength = TargetSystemConfigEL6910.LOGIN_DATASET_LENGTH;
                int error = (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSet(BuildCustomizeLoginDataSet(), mTscEL6910.SafeLoginRequest_DeviceAddress, 1);
                mTscEL6910.mConfigDataLength = TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH;

                return error;
            }

            /// <summary>
            /// These list publishers send datasets already stored on the configuration; they do not
            /// rebuild them.
            /// </summary>
            public int PublishLogicDataSets()
            {
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.Logic, 1, mTscEL6910.mSafeLogicDataSets);
            }

            public int PublishInputMappingDataSets()
            {
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.InputMapping, 1, mTscEL6910.mInputMappingDataSets);
            }

            public virtual int PublishOutputMappingDataSets()
            {
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.OutputMapping, 1, mTscEL6910.mOutputMappingDataSets);
            }

            public int PublishSafeParameterDataSets()
            {
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.Parameter, 1, mTscEL6910.mSafeUserParamDataSets);
            }

            public int PublishSubstituteValuesDataSet()
            {
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.Replacement, 1, mTscEL6910.mReplacementValuesDataSets);
            }

            public int PublishCustomizeGroupsDataSet()
            {
                List<byte[]> dataSets = new List<byte[]>();

                dataSets.Add(BuildCustomizeGroupsDataSet());
                int error = (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.CustomizeGroupsShort, 0, dataSets);
                // The customized groups are saved into the document only after the device accepted
                // the download.
                if (error == 0)
                    SaveCustomizedGroupsInDocument();

                return error;
            }

            /// <summary>
            /// Builds the info dataset at call time and sends it as a one-element list.
            /// </summary>
            public int PublishInfoDataSet()
            {
                List<byte[]> dataSets = new List<byte[]>();
                dataSets.Add(BuildInfoDataSet());
                return (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.Info, 1, dataSets);
            }

            /// <summary>
            /// Sends a 4-byte dataset: the CRC in bytes 0-1 and a checksum over those two bytes in
            /// bytes 2-3. connectionNo is passed where the other publishers pass 0 or 1, and the
            /// method returns true only when the error code is 0.
            /// </summary>
            public bool PublishSlaveBackupRestoreCrc(uint connectionNo, ushort crc)
            {
                byte[] dataSet = new byte[4];
                Array.Copy(BitConverter.GetBytes(crc), 0, dataSet, 0, 2);
                Array.Copy(mTscEL6910.CalcProjectCrc.GetCrcCheckSum(dataSet, 2), 0, dataSet, 2, 2);
                var dataSets = new List<byte[]>();
                dataSets.Add(dataSet);
                var error = (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSets(TargetSystemConfigEL6910.DataSetIndex.StoreSlaveProjectCrcParameter, connectionNo, dataSets);
                return (error == 0);
            }

            public override int PublishLoginDataSet()
            {
                mTscEL6910.mConfigDataLength = TargetSystemConfigEL6910.LOGIN_DATASET_LENGTH;
                int error = (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSet(BuildLoginDataSet(), mTscEL6910.SafeLoginRequest_DeviceAddress, 1);
                mTscEL6910.mConfigDataLength = TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH;

                return error;
            }

            /// <summary>
            /// Logout goes to the login request address + 1 with a length of 2, and the
            /// configuration length is set back afterwards.
            /// </summary>
            public override int PublishLogoutDataSet()
            {
                uint addr = mTscEL6910.SafeLoginRequest_DeviceAddress + 1;

                mTscEL6910.mConfigDataLength = 2;
                int error = (mTscEL6910.AdsCommunicator as AdsCommunicatorEL6910).DownloadDataSet(BuildLogoutDataSet(), addr, 2);
                mTscEL6910.mConfigDataLength = TargetSystemConfigEL6910.CONFIG_DATASET_LENGTH;

                return error;
            }
        }

        #endregion
    }
}
