using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Sub-device of each kind of configuration data set. The ADS index offset of a data set is
        /// the sub-device in the high word and the data set number in the low word, the same
        /// header SaveBinFile writes, e.g. the second group data set is 0x20200002.
        /// </summary>
        public enum DataSetIndex : uint
        {
            Clearing = 0x2000,
            Connection = 0x2010,
            Group = 0x2020,
            FunctionBlock = 0x2030,
            OutputMapping = 0x2040
        }

        /// <summary>
        /// Builds the EL6900 data sets. Every data set ends with its CRC (GetCrcCheckSum over all
        /// bytes before it), which is also the value the device reports for it. Process image
        /// positions are bit addresses (byte * 8 + bit) into the internal process image laid out by
        /// CalculateByteAddressesForInternalProcessImage; 0xFFFF marks an unconnected source.
        /// </summary>
        protected class PublisherEL6900 : PublisherHSafetyPLC
        {
            private const int OUTPUTMAPPING_DATASET_LENGTH = 128;
            private const int OUTPUTMAPPINGS_PER_DATASET = (OUTPUTMAPPING_DATASET_LENGTH - 4) / 4;
            private const int FB_MAX_INPUTS = 16;
            private const int FB_MAX_PARAMETERS = 8;
            private const ushort NOT_CONNECTED = 0xFFFF;

            private TargetSystemConfigEL6900 mTscEL6900;

            public PublisherEL6900(SafetyProjectNode spn, TargetSystemConfigEL6900 tscEL6900) : base(spn, tscEL6900)
            {
                mTscEL6900 = tscEL6900;
            }

            private AdsCommunicatorEL6900 Communicator
            {
                get { return (AdsCommunicatorEL6900)mTscEL6900.AdsCommunicator; }
            }

            #region configuration data sets

            public override void BuildCfgDataSets()
            {
                mTscEL6900.mGroupDataSets.Clear();
                mTscEL6900.mCRCsGroupDataSets.Clear();
                mTscEL6900.mTsConnDataSets.Clear();
                mTscEL6900.mCRCsTsConnDataSets.Clear();
                mTscEL6900.mFBDataSets.Clear();
                mTscEL6900.mCRCsFBDataSets.Clear();
                mTscEL6900.mOutputMappings.Clear();
                mTscEL6900.mCRCsOutputMappings.Clear();

                var models = mTscEL6900.ApplicationLanguage.GetAllModels();
                var fbws = mTscEL6900.ApplicationLanguage.AllFunctionBlocks;

                // Groups in model order, so group data set n belongs to the n-th model.
                for (int groupIndex = 0; groupIndex < models.Count; groupIndex++)
                    AddDataSet(BuildGroupDataSet(models[groupIndex], groupIndex), mTscEL6900.mGroupDataSets, mTscEL6900.mCRCsGroupDataSets);

                // Connections by connection number, so connection n is data set n - 1.
                foreach (SafetyAliasDevice sad in mTscEL6900.SafetyAliasDevices.OrderBy(s => s.ConnectionNo))
                    AddDataSet(BuildConnectionDataSet(sad), mTscEL6900.mTsConnDataSets, mTscEL6900.mCRCsTsConnDataSets);

                // Function blocks in the order of AllFunctionBlocks, the order of their outputs in
                // the internal process image.
                for (int fbIndex = 0; fbIndex < fbws.Count; fbIndex++)
                    AddDataSet(BuildFunctionBlockDataSet(fbws[fbIndex], models), mTscEL6900.mFBDataSets, mTscEL6900.mCRCsFBDataSets);

                var mappings = GetOutputMappings(models, fbws);
                mTscEL6900.mOutputMappingsNumber = mappings.Count;
                // At least one output mapping data set is written, an empty one if nothing is mapped.
                for (int start = 0; start == 0 || start < mappings.Count; start += OUTPUTMAPPINGS_PER_DATASET)
                {
                    var part = mappings.Skip(start).Take(OUTPUTMAPPINGS_PER_DATASET).ToList();
                    var dataSet = new byte[OUTPUTMAPPING_DATASET_LENGTH];
                    Array.Copy(BitConverter.GetBytes((ushort)part.Count), 0, dataSet, 0, 2);
                    for (int i = 0; i < part.Count; i++)
                    {
                        Array.Copy(BitConverter.GetBytes(part[i].Item1), 0, dataSet, 2 + 4 * i, 2);
                        Array.Copy(BitConverter.GetBytes(part[i].Item2), 0, dataSet, 4 + 4 * i, 2);
                    }
                    AddDataSet(dataSet, mTscEL6900.mOutputMappings, mTscEL6900.mCRCsOutputMappings);
                }
            }

            /// <summary>
            /// Group: 0 group number, 1 number of function blocks, 2-3 index of its first function
            /// block, 4-5/6-7/8-9 sources of Run/Stop, ErrAck and ModuleFault, 11 info data (bit 0
            /// state, bit 1 diag), 12-13 byte of the group outputs.
            /// </summary>
            private byte[] BuildGroupDataSet(SafetyApplication model, int groupIndex)
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                dataSet[0] = (byte)(groupIndex + 1);
                dataSet[1] = (byte)mTscEL6900.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(model).Count;
                Array.Copy(BitConverter.GetBytes((ushort)mTscEL6900.ApplicationLanguage.GetCountOfAllFbsBeforeCurrentTsGroup(model)), 0, dataSet, 2, 2);

                var inputs = new[] { TwinSAFEGroupAliasPortType.RunStop, TwinSAFEGroupAliasPortType.ErrAck, TwinSAFEGroupAliasPortType.ModuleFault };
                for (int i = 0; i < inputs.Length; i++)
                {
                    var groupPort = model.TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == inputs[i]);
                    ushort source = NOT_CONNECTED;
                    if (groupPort != null)
                    {
                        var fbPort = groupPort.GetConnectedFbPorts(mGlobalVariableReferenceResolver, mFbPortUsageResolver).OfType<OutPort>().FirstOrDefault();
                        source = fbPort != null
                            ? FbOutputAddress(fbPort)
                            : AliasIoAddress(groupPort.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver).FirstOrDefault());
                    }
                    Array.Copy(BitConverter.GetBytes(source), 0, dataSet, 4 + 2 * i, 2);
                }

                var modelBase = (SafetyApplicationBase)model;
                dataSet[11] = (byte)((modelBase.MapState ? 0x01 : 0) | (modelBase.MapDiag ? 0x02 : 0));
                Array.Copy(BitConverter.GetBytes((ushort)(mTscEL6900.mGroupOutputsOffset + groupIndex)), 0, dataSet, 12, 2);
                return dataSet;
            }

            /// <summary>
            /// Connection: 0 connection number, 1 version, 2 type, 3 flags (bit 0-3 info data of
            /// state, diag, inputs, outputs; bit 4 module fault is ComErr), 4-5 connection id, 6-7
            /// slave address, 8-9 watchdog, 10/11 input/output bytes, 12-13/14-15 position of its
            /// inputs/outputs, 16-17 FSoE address of this device, 18 TwinCAT 2 adjustment, 24-61
            /// safe user parameters.
            /// </summary>
            private byte[] BuildConnectionDataSet(SafetyAliasDevice sad)
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                dataSet[0] = (byte)sad.ConnectionNo;
                dataSet[1] = (byte)ConnectionVersion(sad);
                dataSet[2] = ConnectionTypeInByte(sad);
                dataSet[3] = (byte)((sad.MapState ? 0x01 : 0) | (sad.MapDiag ? 0x02 : 0) | (sad.MapInputs ? 0x04 : 0) | (sad.MapOutputs ? 0x08 : 0));
                Array.Copy(BitConverter.GetBytes((ushort)sad.ConnectionId), 0, dataSet, 4, 2);
                Array.Copy(BitConverter.GetBytes((ushort)ConnectionSlaveAddress(sad)), 0, dataSet, 6, 2);
                Array.Copy(BitConverter.GetBytes((ushort)sad.Watchdog), 0, dataSet, 8, 2);
                dataSet[10] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.HardwareInputT) + 7) / 8);
                dataSet[11] = (byte)((sad.DataType.GetBitSize(DataTypeConversionTarget.HardwareOutputT) + 7) / 8);
                Array.Copy(BitConverter.GetBytes(SafeDataBitAddress(sad, IoDirection.In)), 0, dataSet, 12, 2);
                Array.Copy(BitConverter.GetBytes(SafeDataBitAddress(sad, IoDirection.Out)), 0, dataSet, 14, 2);
                Array.Copy(BitConverter.GetBytes((ushort)mTscEL6900.FsoeAddress), 0, dataSet, 16, 2);
                if (TwinCAT2AdjustmentFsoeDataSet(sad, ref dataSet) != 0)
                    dataSet[3] |= 0x10;
                SetFsoeSafeUserParameter(sad, ref dataSet);
                return dataSet;
            }

            /// <summary>
            /// Function block: 0 type, 1 options (bit 7 safe inputs after discrepancy error, bit 6
            /// manual function test), 2 group number, 3 order of execution, 4-35 source of each
            /// input by ObjectIndex, 36-37 negated inputs, 38-53 parameters in 10 ms, 61 info data
            /// (bit 0 state, bit 1 diag).
            /// </summary>
            private byte[] BuildFunctionBlockDataSet(FunctionBlockWrapper fbw, List<SafetyApplication> models)
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                var fb = fbw.FunctionBlock;
                dataSet[0] = (byte)mTscEL6900.FbTypeConverter(fb);

                var estop = fb as FBEstop;
                var mon = fb as FBMon;
                if ((estop != null && estop.SafeInputsAfterDiscError) || (mon != null && mon.SafeInputsAfterDiscError))
                    dataSet[1] |= 0x80;
                if (mon != null && mon.ManualFunctionTest)
                    dataSet[1] |= 0x40;

                dataSet[2] = (byte)(models.IndexOf(fbw.Network.SafetyApplication) + 1);
                dataSet[3] = (byte)fbw.OrderOfExecution;

                for (int i = 0; i < FB_MAX_INPUTS; i++)
                    Array.Copy(BitConverter.GetBytes(NOT_CONNECTED), 0, dataSet, 4 + 2 * i, 2);
                ushort negated = 0;
                foreach (InPort port in fb.InPorts.Where(p => p.ObjectIndex < FB_MAX_INPUTS))
                {
                    Array.Copy(BitConverter.GetBytes(FbInputSource(fbw.InPort(port))), 0, dataSet, 4 + 2 * port.ObjectIndex, 2);
                    if (port.Negation != 0)
                        negated |= (ushort)(1 << port.ObjectIndex);
                }
                Array.Copy(BitConverter.GetBytes(negated), 0, dataSet, 36, 2);

                int parameterIndex = 0;
                foreach (ParameterPort parameter in fb.ParameterPorts.Take(FB_MAX_PARAMETERS))
                {
                    int timing;
                    if (!int.TryParse(parameter.Timing, out timing))
                        timing = 0;
                    Array.Copy(BitConverter.GetBytes((ushort)(timing / 10)), 0, dataSet, 38 + 2 * parameterIndex++, 2);
                }

                dataSet[61] = (byte)((fb.MapState ? 0x01 : 0) | (fb.MapDiag ? 0x02 : 0));
                return dataSet;
            }

            /// <summary>
            /// Pairs (source, destination) of every function block output and group output bit
            /// that drives an output of an alias device.
            /// </summary>
            private List<Tuple<ushort, ushort>> GetOutputMappings(List<SafetyApplication> models, List<FunctionBlockWrapper> fbws)
            {
                var mappings = new List<Tuple<ushort, ushort>>();
                foreach (FunctionBlockWrapper fbw in fbws)
                {
                    foreach (OutPort port in fbw.FunctionBlock.OutPorts)
                    {
                        foreach (IAliasDeviceIO io in port.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver))
                        {
                            ushort destination = AliasIoAddress(io);
                            if (destination != NOT_CONNECTED)
                                mappings.Add(Tuple.Create(FbOutputAddress(port), destination));
                        }
                    }
                }

                for (int groupIndex = 0; groupIndex < models.Count; groupIndex++)
                {
                    foreach (TwinSAFEGroupAliasPort groupPort in models[groupIndex].TwinSAFEGroupAliasPorts.Where(p => p.Type.IsOutput()))
                    {
                        // Group output byte: bit 0 FbErr, 1 ComErr, 2 OutErr, 3 OtherErr, 4 ComStartup.
                        var source = (ushort)((mTscEL6900.mGroupOutputsOffset + groupIndex) * 8 + (int)groupPort.Type - (int)TwinSAFEGroupAliasPortType.FbErr);
                        foreach (IAliasDeviceIO io in groupPort.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver))
                        {
                            ushort destination = AliasIoAddress(io);
                            if (destination != NOT_CONNECTED)
                                mappings.Add(Tuple.Create(source, destination));
                        }
                    }
                }
                return mappings;
            }

            private ushort FbInputSource(FunctionBlockPort port)
            {
                var inPort = port as InPort;
                if (inPort == null)
                    return NOT_CONNECTED;
                var fbPort = inPort.GetConnectedFbPorts(mGlobalReferenceLinkResolver, mGlobalVariableReferenceResolver, mFbPortUsageResolver, true).FirstOrDefault();
                if (fbPort != null)
                    return FbOutputAddress(fbPort);
                return AliasIoAddress(inPort.GetConnectedIAliasDeviceIOs(mIoUsageResolver, mGlobalVariableReferenceResolver).FirstOrDefault());
            }

            /// <summary>
            /// Each function block owns two output bytes, the bit is the port's ObjectIndex.
            /// </summary>
            private ushort FbOutputAddress(OutPort port)
            {
                var fb = port.FbBase;
                int fbIndex = mTscEL6900.ApplicationLanguage.AllFunctionBlocks.FindIndex(w => w.FunctionBlock == fb);
                if (fbIndex < 0)
                    return NOT_CONNECTED;
                return (ushort)((mTscEL6900.mFunctionBlockOutputOffset + 2 * fbIndex) * 8 + ((FunctionBlockPort)port).ObjectIndex);
            }

            /// <summary>
            /// Standard alias devices take one bit each in the standard input or output area; the
            /// IOs of a safety alias device lie in its safety message at their bit offset.
            /// </summary>
            private ushort AliasIoAddress(IAliasDeviceIO io)
            {
                if (io == null || io.AliasDevice == null)
                    return NOT_CONNECTED;

                var standard = io.AliasDevice as StandardAliasDevice;
                if (standard != null)
                {
                    var devices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices.Where(ad => HasIo(ad, io.Direction)).ToList();
                    int offset = io.Direction == IoDirection.In ? mTscEL6900.mStandardInputOffset : mTscEL6900.mStandardOutputOffset;
                    return (ushort)(offset * 8 + devices.IndexOf(standard));
                }

                var sad = io.AliasDevice as SafetyAliasDevice;
                ushort message = sad != null ? SafeDataBitAddress(sad, io.Direction) : NOT_CONNECTED;
                return message == NOT_CONNECTED ? NOT_CONNECTED : (ushort)(message + io.BitOffsData);
            }

            /// <summary>
            /// The safety messages of all devices with inputs (outputs) follow each other bit by bit
            /// in the safety input (output) message area, as CalculateByteAddressesForInternalProcessImage
            /// sizes it.
            /// </summary>
            private ushort SafeDataBitAddress(SafetyAliasDevice device, IoDirection direction)
            {
                bool input = direction == IoDirection.In;
                int bit = 8 * (input ? mTscEL6900.mSafetyInputMessageOffset : mTscEL6900.mSafetyOutputMessageOffset);
                var target = input ? DataTypeConversionTarget.HardwareInputT : DataTypeConversionTarget.HardwareOutputT;
                foreach (SafetyAliasDevice sad in mTscEL6900.SafetyAliasDevices.Where(d => HasIo(d, direction)))
                {
                    if (sad == device)
                        return (ushort)bit;
                    bit += (int)sad.DataType.GetBitSize(target);
                }
                return NOT_CONNECTED;
            }

            private void AddDataSet(byte[] dataSet, List<byte[]> dataSets, List<byte[]> crcs)
            {
                SetCrc(dataSet);
                dataSets.Add(dataSet);
                crcs.Add(dataSet.Skip(dataSet.Length - 2).ToArray());
            }

            private byte[] SetCrc(byte[] dataSet)
            {
                Array.Copy(mTscEL6900.CalcProjectCrc.GetCrcCheckSum(dataSet, dataSet.Length - 2), 0, dataSet, dataSet.Length - 2, 2);
                return dataSet;
            }

            #endregion

            #region connection details

            /// <summary>
            /// 2 when the connection carries safe user parameters, else 1.
            /// </summary>
            protected virtual int ConnectionVersion(SafetyAliasDevice sad)
            {
                var fsoe = sad as FsoeAliasDevice;
                return fsoe != null && fsoe.GetSafeUserParameterBytes().Length > 0 ? 2 : 1;
            }

            protected virtual int ConnectionSlaveAddress(SafetyAliasDevice sad)
            {
                return (int)sad.SafeAddress;
            }

            /// <summary>
            /// 24-25 number of safe user parameter bytes, 30-61 the bytes (at most Max_FSoEUserParaSize).
            /// </summary>
            protected virtual void SetFsoeSafeUserParameter(SafetyAliasDevice safetyAliasDevice, ref byte[] fsoeDataSet)
            {
                var fsoe = safetyAliasDevice as FsoeAliasDevice;
                if (fsoe == null)
                    return;
                var parameters = fsoe.GetSafeUserParameterBytes().Take(mTscEL6900.Max_FSoEUserParaSize).ToArray();
                Array.Copy(BitConverter.GetBytes((ushort)parameters.Length), 0, fsoeDataSet, 24, 2);
                Array.Copy(parameters, 0, fsoeDataSet, 30, parameters.Length);
            }

            protected virtual int GetNumberOfSafeConnections()
            {
                return mTscEL6900.SafetyAliasDevices.Count(sad => sad.ConnectionType == ConnectionTypeEnum.FSoE);
            }

            /// <summary>
            /// Byte 18 tells whether a module fault of the connection counts as a communication
            /// error; the returned value is that flag.
            /// </summary>
            protected virtual int TwinCAT2AdjustmentFsoeDataSet(SafetyAliasDevice sad, ref byte[] fsoeDataSet)
            {
                int adjust = sad.ModuleFaultIsComErr && mTscEL6900.ConnectionModuleFaultIsComErrSupported(sad.ConnectionTypeAndMode) ? 1 : 0;
                fsoeDataSet[18] = (byte)adjust;
                return adjust;
            }

            public override byte ConnectionTypeInByte(SafetyAliasDevice sad)
            {
                return (byte)(sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave ? 1 : 0);
            }

            #endregion

            #region user administration, login, clearing

            /// <summary>
            /// A user slot: 0-15 name, 16-31 password hash, 32-33 number of users. The device reads
            /// the number of users from the Administrator slot.
            /// </summary>
            public override byte[] BuildSafeUserDataSet(int newUserCount, UserInfo userInfo, UserAdministrationActions userAdminActions, string userNameToDelete)
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                Array.Copy(GetUserNameBytes(userInfo.UserName, 16), 0, dataSet, 0, 16);
                Array.Copy(GetPasswordHashBytes(userInfo.Password, 16), 0, dataSet, 16, 16);
                Array.Copy(BitConverter.GetBytes((short)newUserCount), 0, dataSet, 32, 2);
                return SetCrc(dataSet);
            }

            /// <summary>
            /// 0-15 name, 16-31 password hash, 32-35 serial number.
            /// </summary>
            public override byte[] BuildLoginDataSet()
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                Array.Copy(GetUserNameBytes(mTscEL6900.mLoginUserName, 16), 0, dataSet, 0, 16);
                Array.Copy(GetPasswordHashBytes(mTscEL6900.mLoginPass, 16), 0, dataSet, 16, 16);
                Array.Copy(GetSerialNumberBytes(mTscEL6900.mLoginSerial, 4), 0, dataSet, 32, 4);
                return SetCrc(dataSet);
            }

            public override byte[] BuildLoginDataSet(string loginUserName, string loginPass, string loginSerial)
            {
                mTscEL6900.mLoginUserName = loginUserName;
                mTscEL6900.mLoginPass = loginPass;
                mTscEL6900.mLoginSerial = loginSerial;
                return BuildLoginDataSet();
            }

            /// <summary>
            /// A login request without a user name logs out.
            /// </summary>
            public override byte[] BuildLogoutDataSet()
            {
                return new byte[2];
            }

            public override int PublishLogoutDataSet()
            {
                return mTscEL6900.AdsCommunicator.DownloadDataSet(BuildLogoutDataSet(), mTscEL6900.SafeLoginRequest_DeviceAddress, 2);
            }

            /// <summary>
            /// An empty clearing data set of this device's FSoE address: no data sets, project CRC 0.
            /// </summary>
            public override byte[] BuildDeletionDataSet()
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                int fsoeAddress = mTscEL6900.FsoeAddress != 0 ? mTscEL6900.FsoeAddress : mTscEL6900.AdsCommunicator.GetFsoeAddress();
                Array.Copy(BitConverter.GetBytes((ushort)fsoeAddress), 0, dataSet, 4, 2);
                return SetCrc(dataSet);
            }

            /// <summary>
            /// 0-3 number of output mapping, group, connection and function block data sets, 4-5
            /// FSoE address, 6-7 project version, 8-9 project CRC, 10-13 download time (epoch
            /// seconds), 14-29 user name, 30 info data (bit 0 project CRC, bit 1 serial number),
            /// 58-59 version control number. The bin file (skipDownloadSpecificInfos) leaves out
            /// time, user and version control number.
            /// </summary>
            public override byte[] BuildClearingDataSet(bool skipDownloadSpecificInfos = false)
            {
                var dataSet = new byte[CONFIG_DATASET_LENGTH];
                dataSet[0] = (byte)mTscEL6900.mOutputMappings.Count;
                dataSet[1] = (byte)mTscEL6900.mGroupDataSets.Count;
                dataSet[2] = (byte)GetNumberOfSafeConnections();
                dataSet[3] = (byte)mTscEL6900.mFBDataSets.Count;
                Array.Copy(BitConverter.GetBytes((ushort)mTscEL6900.FsoeAddress), 0, dataSet, 4, 2);
                Array.Copy(BitConverter.GetBytes((ushort)mTscEL6900.VersionNumber), 0, dataSet, 6, 2);
                Array.Copy(mTscEL6900.CalcProjectCrc.GetProjectCrcByteForDownload(), 0, dataSet, 8, 2);
                dataSet[30] = (byte)((mTscEL6900.MapProjectCrc ? 0x01 : 0) | (mTscEL6900.MapSerialNumber ? 0x02 : 0));

                if (!skipDownloadSpecificInfos)
                {
                    Array.Copy(BitConverter.GetBytes((int)TimeStampHelper.ToEpochTimeSeconds(DateTime.UtcNow)), 0, dataSet, 10, 4);
                    Array.Copy(GetUserNameBytes(mTscEL6900.mLoginUserName, 16), 0, dataSet, 14, 16);
                    // The device's stored number, incremented; it stays unchanged if the device
                    // cannot be read.
                    Communicator.GetVersionControlNumber();
                    Array.Copy(BitConverter.GetBytes((ushort)mTscEL6900.mCurrentVersionControlNumber), 0, dataSet, 58, 2);
                }

                SetCrc(dataSet);
                LastClearingDatasetCrcChecksum = BitConverter.ToUInt16(dataSet, CONFIG_DATASET_LENGTH - 2);
                return dataSet;
            }

            #endregion

            #region publish

            public int PublishOutputMappingDataSets()
            {
                return Communicator.DownloadDataSets(DataSetIndex.OutputMapping, 1, mTscEL6900.mOutputMappings);
            }

            public int PublishGroupDataSets()
            {
                return Communicator.DownloadDataSets(DataSetIndex.Group, 1, mTscEL6900.mGroupDataSets);
            }

            public int PublishTsConnDataSets()
            {
                return Communicator.DownloadDataSets(DataSetIndex.Connection, 1, mTscEL6900.mTsConnDataSets);
            }

            public int PublishFunctionBlockDataSets()
            {
                return Communicator.DownloadDataSets(DataSetIndex.FunctionBlock, 1, mTscEL6900.mFBDataSets);
            }

            #endregion
        }

        /// <summary>
        /// Whether an alias device has IOs of the given direction.
        /// </summary>
        private static bool HasIo(AliasDevice aliasDevice, IoDirection direction)
        {
            return aliasDevice.IOs.Any(io => io.Direction == direction);
        }
    }
}
