/*
 * Computes byte lengths and offsets for the data areas of an EL6910 target from the safety
 * application model: cyclic FRAM data, per-block status data, connection status data and local
 * process image sizes. FramCyclicDataLength stores the end of the group analog data in
 * mGroupsCyclicFramDataOffset, and FbFramCyclicDataOffset reads it back, so the length must be
 * computed before any block offset is asked for. Block offsets come from counting matching blocks
 * that come before a given block in AllFunctionBlocks, so they follow that enumeration order. A
 * nested ADS communicator reads the deactivate-groups data set from the device, and the remaining
 * members load embedded binary resources and store the settings for the delete wizard.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using global::TwinCAT.Ads;
    using System;
    using System.Windows;
    using TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using System.Collections.Generic;
    using System.Windows.Resources;
    using System.Linq;
    using System.IO.Ports;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using System.IO;
    using System.Reflection;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
    using System.Windows.Threading;
    using Microsoft.Build.Evaluation;
    using Microsoft.VisualStudio.Modeling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
    using TargetSystemHandling;
    using System.IO.Pipes;
    using EnvDTE80;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        // Counts over all FB_ExecutionOrder
        public int FbExBufferOffset(FunctionBlockWrapper fbw)
        {
            // The base offset is half of the amount by which the process image exceeds the
            // device's near size, rounded up, and stays 0 when there is no such limit or it is not
            // exceeded.
            int offset = 0;
            if(DeviceOrModuleTwinSAFELogic != null)
            {
                if (DeviceOrModuleTwinSAFELogic.MaxNearProcessImageSizeSpecified)
                {
                    if (TotalByteSizeProcessImage > DeviceOrModuleTwinSAFELogic.MaxNearProcessImageSize)
                    {
                        // Example: total 105 and maximum 100 give (5 + 1) / 2 = 3; total 104 gives
                        // (4 + 1) / 2 = 2.
                        offset = (TotalByteSizeProcessImage - (int)DeviceOrModuleTwinSAFELogic.MaxNearProcessImageSize + 1) / 2;
                    }

                }
            }
            // Each SBT block reached before the requested one adds 5 bytes; if no SBT block has
            // the same order of execution and group, every SBT block is counted.
            foreach (FunctionBlockWrapper fbwInUse in ApplicationLanguage.AllFunctionBlocks)
            {
                if (fbwInUse.FunctionBlock.GetDomainClass().Id == FBSBTBase.DomainClassId)
                {
                    if ((fbwInUse.OrderOfExecution == fbw.OrderOfExecution) &&
                        (fbwInUse.Network.SafetyApplication.GroupOrderId == fbw.Network.SafetyApplication.GroupOrderId))
                    {
                        // A block is identified by its order of execution together with its group
                        // order id, so blocks that come later in the enumeration add nothing.
                        break;
                    }
                    else
                    {
                        offset += 5;
                    }
                }
            }
            return offset;
        }

        /// <summary>
        /// Sums the FRAM cyclic data in three parts: analog input values per group, 2 bytes per
        /// TON2 that starts with remaining time, and published internal user parameters.
        /// </summary>
        private int FramCyclicDataLength()
        {
            int lengthInBytes = 0;

            // Only groups with VerifyAnalogFBInputsIfStart set contribute;
            // FramCyclicDataLengthOfGroup would return 0 for the others anyway.
            IEnumerable<SafetyApplication> appsInUse = ApplicationLanguage.GetAllModels().Where(app => app.VerifyAnalogFBInputsIfStart);

            foreach (SafetyApplication app in appsInUse)
            {
                lengthInBytes += FramCyclicDataLengthOfGroup(app);
            }

            // The field is set after the group part and before the TON2 part, so TON2 data starts
            // right after the analog data; FbFramCyclicDataOffset relies on this value.
            mGroupsCyclicFramDataOffset = mCyclicFramDataOffset + lengthInBytes;

            foreach (FunctionBlockWrapper fbw in ApplicationLanguage.AllFunctionBlocks.Where(i => i.FunctionBlock.GetDomainClass().Id == FBTon2Base.DomainClassId))
            {
                // Each TON2 block that starts with remaining time needs 2 bytes; other TON2 blocks
                // need none.
                if((fbw.FunctionBlock as FBTon2).StartsWithRemainingTime)
                {
                    lengthInBytes += 2;
                }
            }

            //Publishing FSoE InternalSafetyUserParameters 
            if(LocalSafetyAliasDevices != null && LocalSafetyAliasDevices.Count == 1)
            {
                // Parameters are published only when there is exactly one local alias device and
                // it is an FSoE alias device; the as-cast gives null for any other type.
                EsiFsoeAliasDevice firstAliasDevice = LocalSafetyAliasDevices.FirstOrDefault() as EsiFsoeAliasDevice;
                if (firstAliasDevice != null)
                {
                    // Counts parameters that refer to the operation mode and whose data has at
                    // least one non-zero byte; parameters whose data is all zero are not
                    // published.
                    var InternalUserParamsCounter = firstAliasDevice.InternalSafetyUserParameters.Count(
                        parameter => parameter.EsiProfileDefinedMeaningFlag.IsReferencingOperationMode()
                        && parameter.Data.Any(b => b != 0));

                    if (InternalUserParamsCounter > 0)
                    {
                        // Example: three such parameters add 60 bytes.
                        lengthInBytes += InternalUserParamsCounter * 20; // byteindex + unsigned64Value => 20 byte
                    }
                }
            }
            return lengthInBytes;
        }

        /// <summary>
        /// Starts from the length of the group analog data stored by the last FramCyclicDataLength
        /// call, then adds 2 bytes for each earlier TON2 that starts with remaining time. Example:
        /// 6 bytes of analog data and two earlier such blocks give 10.
        /// </summary>
        private int FbFramCyclicDataOffset(FunctionBlockWrapper fbw)
        {
            int offset = mGroupsCyclicFramDataOffset - mCyclicFramDataOffset;

            foreach (FunctionBlockWrapper fbwInUse in ApplicationLanguage.AllFunctionBlocks.Where(i => i.FunctionBlock.GetDomainClass().Id == FBTon2Base.DomainClassId))
            {
                if((fbwInUse.FunctionBlock as FBTon2).StartsWithRemainingTime)
                {
                    // The block matching the requested order of execution and group ends the
                    // count, so its own 2 bytes are not included.
                    if ((fbwInUse.OrderOfExecution == fbw.OrderOfExecution) &&
                        (fbwInUse.Network.SafetyApplication.GroupOrderId == fbw.Network.SafetyApplication.GroupOrderId))
                    {
                        break;
                    }
                    else
                    {
                        offset += 2;
                    }
                }
            }
            return offset;
        }

        /// <summary>
        /// Adds 2 bytes for each 16-bit and 4 bytes for each 32-bit analog in-port of an analog
        /// block that is fed from another group or from alias device IO, plus a 2-byte update word
        /// if any such port exists.
        /// </summary>
        private int FramCyclicDataLengthOfGroup(SafetyApplication sApp)
        {
            int lengthInBytes = 0;

            // Groups that do not verify analog inputs at start have no cyclic FRAM data.
            if (!sApp.VerifyAnalogFBInputsIfStart)
            {
                return lengthInBytes;
            }

            bool bAnalogFbPresent = false;

            foreach (FunctionBlockWrapper fbw in ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(sApp).Where(
                fbw => fbw.FunctionBlock is AnalogFunctionBlock
                ))
            {
                foreach (InPort ip in fbw.FunctionBlock.InPorts)
                {
                    TwinSAFEFBPortDataType pdt = (TwinSAFEFBPortDataType)ip.PortDataType;
                    // A port counts only if it is analog and is wired to another group or to an
                    // alias device IO.
                    if ((((VerifierHSafetyPLC)Verifier).IsPortConnectedToOtherGroup(ip, fbw) || ((VerifierHSafetyPLC)Verifier).IsPortConnectedToIAliasDeviceIO(ip, fbw)) && (pdt.IsAnalogValue()))
                    {
                        // Break-contact single-channel ports that are not active standalone stop
                        // the scan of this block, so its later in-ports are not counted either.
                        if (ip.InPortSettings is BreakContactOnlySingleChannelInPortSettings && !((VerifierHSafetyPLC)Verifier).IsInPortStandaloneActive(ip))
                        {
                            // For test only a break contact of a standalone test device is evaluated
                            break;
                        }
                        // An analog type other than these four adds no bytes but still sets
                        // bAnalogFbPresent, which brings in the update word.
                        switch (pdt)
                        {
                            case TwinSAFEFBPortDataType.UINT:
                            case TwinSAFEFBPortDataType.INT:
                                lengthInBytes += sizeof(UInt16);
                                break;
                            case TwinSAFEFBPortDataType.UDINT:
                            case TwinSAFEFBPortDataType.DINT:
                                lengthInBytes += sizeof(UInt32);
                                break;
                        }
                        bAnalogFbPresent = true;
                    }
                }
            }

            // Example: one INT and one DINT input give 2 + 4 + 2 = 8 bytes.
            if (bAnalogFbPresent)
            {
                lengthInBytes += sizeof(UInt16); //Analog_Update
            }

            return lengthInBytes;
        }

        /// <summary>
        /// Sums fixed status sizes for the first count alias devices: 20 bytes per master, 22 plus
        /// the safe-parameter length per FSoE slave, 14 per PROFIsafe master and 24 per PROFIsafe
        /// slave; other modes add nothing. A count above the number of devices returns 0.
        /// </summary>
        public int ConnectionsStatusDataLength(int count)
        {
            int length = 0;
            List<SafetyAliasDevice> devices = SafetyAliasDevices;
            
            if (count > devices.Count)
            {
                return length;
            }

            foreach (SafetyAliasDevice device in devices.Take(count))
            {
                switch(device.ConnectionTypeAndMode)
                {
                    case ConnectionTypeAndModeEnum.FSoE_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                        length += 4 + 4 + 4 + 4 + 4;
                        break;
                    case ConnectionTypeAndModeEnum.FSoE_slave:
                        // With the default parameter length of 10, an FSoE slave takes 32 bytes.
                        length += 2 + 4 + 4 + 4 + 4 + 4 + GetSafeParametersLengthForFsoeSlave();
                        break;
                    case ConnectionTypeAndModeEnum.PROFIsafe_master:
                        length += 4 + 2 + 2 + 2 + 2 + 2;
                            break;
                    case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        length += 4 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2;
                        break;
                }
            }

            return length;
        }

        /// <summary>
        /// Subclasses can override this to give a different safe-parameter length for FSoE slaves.
        /// </summary>
        protected virtual int GetSafeParametersLengthForFsoeSlave()
        {
            return 10;
        }

        /// <summary>
        /// An orderOfExecution of 0 selects every block of every group and ignores groupOrderId;
        /// any other value selects only the blocks with that order in that group.
        /// </summary>
        public int FbsStatusDataLength(int orderOfExecution, int groupOrderId)
        {
            int length = 0;
            List<FunctionBlock> fbs = new List<FunctionBlock>();
            if (orderOfExecution == 0)
            {
                fbs = ApplicationLanguage.AllFunctionBlocks
                .Select(i => i.FunctionBlock).ToList();
            }
            else
            {
                fbs = ApplicationLanguage.AllFunctionBlocks
                .Where(fbw => fbw.OrderOfExecution == orderOfExecution && 
                    fbw.Network.SafetyApplication.GroupOrderId == groupOrderId)
                .Select(i => i.FunctionBlock).ToList();
            }

            // Each block type has a fixed status size and types not listed add 0. Example: one RS,
            // one TON and one ESTOP give 2 + 4 + 20 = 26 bytes.
            foreach (FunctionBlock fb in fbs)
            {
                Guid guid = fb.GetDomainClass().Id;

                if (((guid == FBRsBase.DomainClassId) ||
                    (guid == FBSrBase.DomainClassId) ||
                    (guid == FBDecoupleBase.DomainClassId) ||
                    (guid == FBOrBase.DomainClassId) ||
                    (guid == FBAndBase.DomainClassId) ||
                    (guid == FBLoadSensingBase.DomainClassId) ||
                    (guid == FBAddBase.DomainClassId) ||
                    (guid == FBSubBase.DomainClassId) ||
                    (guid == FBMulBase.DomainClassId) ||
                    (guid == FBDivBase.DomainClassId) ||
                    (guid == FBLimitBase.DomainClassId) ||
                    (guid == FBViolationCNTBase.DomainClassId) ||
                    (guid == FBXorBase.DomainClassId))) 
                {
                    length += 2;
                }
                else if ((guid == FBTonBase.DomainClassId) ||
                    (guid == FBTon2Base.DomainClassId) ||
                    (guid == FBTofBase.DomainClassId) ||
                    (guid == FBCounterBase.DomainClassId) ||
                    (guid == FBCompareBase.DomainClassId) ||
                    (guid == FBSLPBase.DomainClassId) ||
                    (guid == FBAdvPosMonBase.DomainClassId))
                {
                    length += 4;
                }
                else if (guid == FBEdmBase.DomainClassId)
                {
                    length += 6;
                }
                else if((guid == FBOpmodeBase.DomainClassId) ||
                    (guid == FBConnShutdownBase.DomainClassId) ||
                    (guid == FBSLIBase.DomainClassId) ||
                    (guid == FBSLI2Base.DomainClassId))
                {
                    length += 8;
                }
                else if ((guid == FBSpeedBase.DomainClassId) ||
                    (guid == FBScalingBase.DomainClassId))
                {
                    length += 10;
                }
                else if (guid == FBTwohandBase.DomainClassId)
                {
                    length += 12;
                }
                else if (guid == FBEnvelopeBase.DomainClassId)
                {
                    length += 14;
                }
                else if (guid == FBMonBase.DomainClassId)
                {
                    length += 18;
                }
                else if (guid == FBEstopBase.DomainClassId)
                {
                    length += 20;
                }
                else if (guid == FBCamMonitorBase.DomainClassId)
                {
                    length += 22;
                }
                else if (guid == FBSBTBase.DomainClassId) // block counter and signature
                {
                    length += 20;
                }
                else if (guid == FBMutingBase.DomainClassId)
                {
                    length += 30;
                }
            }

            return length;
        }

        /// <summary>
        /// Adds up the bit sizes of all non-protocol inputs of all local alias devices and rounds
        /// the total up to whole bytes.
        /// </summary>
        protected virtual int GetLocalSafeInputsSizeForInternalProcessImage()
        {
            int size = 0;
            foreach (SafetyAliasDevice device in LocalSafetyAliasDevices)
            {
                var safetyIOs = device.InternalIOs
                    .Where(io => (io.Direction == IoDirection.In)
                        && (io.SafetyType != IoSafetyType.ProtocolData));
                foreach (IAliasDeviceIO io in safetyIOs)
                {
                    size += io.BitSize;
                }
            }
            // Example: 9 bits give (9 + 7) >> 3 = 2 bytes; 0 bits give 0.
            size = (size + 7) >> (2 + 1);
            return size;
        }

        /// <summary>
        /// Same rounding as the inputs, applied to the non-protocol outputs.
        /// </summary>
        protected virtual int GetLocalSafeOutputsSizeForInternalProcessImage()
        {
            int size = 0;
            foreach (SafetyAliasDevice device in LocalSafetyAliasDevices)
            {
                var safetyIOs = device.InternalIOs
                    .Where(io => (io.Direction == IoDirection.Out)
                        && (io.SafetyType != IoSafetyType.ProtocolData));
                foreach (IAliasDeviceIO io in safetyIOs)
                {
                    size += io.BitSize;
                }
            }
            size = (size + 7) >> (2 + 1);
            return size;
        }

        /// <summary>
        /// Standard inputs take no space in this class; subclasses can override this.
        /// </summary>
        protected virtual int GetLocalStandardInputsSizeForInternalProcessImage()
        {
            return 0;
        }

        /// <summary>
        /// Standard outputs take no space in this class; subclasses can override this.
        /// </summary>
        protected virtual int GetLocalStandardOutputsSizeForInternalProcessImage()
        {
            return 0;
        }

        /// <summary>
        /// The parameter-change data starts at the cam monitor analog input offset from the
        /// publisher and is extended by the safe user parameters kept in FRAM.
        /// </summary>
        protected virtual int GetChangeFbParameterData()
        {
            int offset = mPublisherEL6910.FBCamMonitorAnalogInputOffset();
            return offset + GetSafeUserParamInFRAMLength();
        }

        protected virtual int GetSafeUserParamInFRAMLength()
        {
            // FRAM safe user parameters are used only with exactly one local alias device.
            if (LocalSafetyAliasDevices.Count != 1)
            {
                return 0;
            }

            EsiFsoeAliasDevice device = (EsiFsoeAliasDevice)LocalSafetyAliasDevices.FirstOrDefault();
            if ((device == null) || (!device.CanGetLocalSafeParameterBytes()))
            {
                return 0;
            }

            // The parameter bytes count only if the logic supports safe user parameters in FRAM
            // and incremental download is enabled; otherwise the length is 0.
            if (!device.TwinSAFELogic.IsSupportedSafeUserParamInFRAM)
            {
                return 0;
            }

            if (device.IncrementalDownloadEnabled)
            {
                // A null byte array counts as length 0.
                return device.GetLocalSafeParameterBytes()?.Length ?? 0;
            }

            return 0;
        }

        public partial class AdsCommunicatorEL6910 : TargetSystemConfigHSafetyPLC.AdsCommunicatorHSafetyPLC
        {
            /// <summary>
            /// Kept with the EL6910 type so that the port and the master index group can be read
            /// when connecting.
            /// </summary>
            private TargetSystemConfigEL6910 mTscEL6910;

            public AdsCommunicatorEL6910(SafetyProjectNode spn, TargetSystemConfigEL6910 tscEL6910)
                : base(spn,tscEL6910)
            {
                mTscEL6910 = tscEL6910;
            }

            /// <summary>
            /// Returns the raw deactivate-groups data set, or null when no AMS net id can be found
            /// or the read fails; the client is disposed on every path.
            /// </summary>
            public byte[] GetDeactivateGroupsDataSetBytes()
            {
                byte[] dataSetBytes = null;
                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId amsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out amsNetId))
                    {
                        return null;
                    }

                    client.Connect(amsNetId, mTscEL6910.AmsPort);
                    using (AdsStream stream = new AdsStream(DEACTIVATEGROUPS_DATASET_LENGTH))
                    {
                        int bytesRead;
                        // TryRead reports failure through the returned code, so errors reach the
                        // error list branch below.
                        AdsErrorCode adsErrorCode = client.TryRead(mTscEL6910.AdsMasterGroupIndex, 0xFE200000u, stream, out bytesRead);
                        if (adsErrorCode == AdsErrorCode.NoError)
                        {
                            // The array has the stream's length of DEACTIVATEGROUPS_DATASET_LENGTH
                            // bytes.
                            dataSetBytes = stream.ToArray();
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                var errorText = adsErrorCode.GetErrorCodeText();
                                // The error is reported only when a safety project node is
                                // present; null is returned either way.
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");                                
                            }

                            return null;
                        }
                    }
                }
                return dataSetBytes;
            }
        }

        #region (G)HW-handling
        /// <summary>
        /// Loads an embedded resource of this assembly and parses it into a BinFileImporter; a
        /// missing resource or any exception during loading or parsing gives null.
        /// </summary>
        protected TargetSystemConfigEL6910.BinFileImporter ImportBinFile(string fileName)
        {
            TargetSystemConfigEL6910.BinFileImporter binFileImporter = null;

            try
            {
                byte[] binaryBytes = null;

                Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                if (currentAssembly == null)
                    return null;

                // The first resource name ending with fileName is taken, so a short name may match
                // more than one resource.
                string resourceName = currentAssembly.GetManifestResourceNames().FirstOrDefault(str => str.EndsWith(fileName));

                if (string.IsNullOrEmpty(resourceName))
                    return null;

                using (var reader = new BinaryReader(currentAssembly.GetManifestResourceStream(resourceName)))
                {
                    // The whole resource stream is read at once, with its length cast to int.
                    int length = (int)reader.BaseStream.Length;
                    binaryBytes = reader.ReadBytes(length);
                }

                if (binaryBytes != null)
                {
                    binFileImporter = new TargetSystemConfigEL6910.BinFileImporter(binaryBytes);
                }
            }
            catch
            {
            }

            return binFileImporter;
        }

        /// <summary>
        /// Only stores the wizard models, progress bar and target address and creates new login and
        /// access-rights views; nothing is contacted here and the result is true.
        /// </summary>
        internal override bool InitializeDelete(HostWizardViewModel hostWizardViewModel, VisualStudioProgressBar vsProgressBar, AmsNetId amsNetId, int amsPort, int fsoeAddress, Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.LoginPageViewModel viewModel, Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.AccessRightsPageViewModel accessRightsPageViewModel)
        {
            mHostWizardViewModel = hostWizardViewModel;
            mVsProgressBar = vsProgressBar;
            mLoginPageView = new UserAdministration.LoginPageView();
            mLoginPageViewModel = viewModel;
            mAccessRightsPageView = new UserAdministration.AccessRightsPageView();
            mAccessRightsPageViewModel = accessRightsPageViewModel;
            AmsNetId = amsNetId;
            AmsPort = amsPort;
            FsoeAddress = fsoeAddress;
            return true;
        }
        #endregion
    }
}
