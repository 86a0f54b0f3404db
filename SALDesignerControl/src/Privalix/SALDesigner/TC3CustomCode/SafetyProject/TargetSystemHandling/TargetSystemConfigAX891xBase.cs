/*
 * Configures a safety target system derived from the EL6910 configuration, with its own fixed
 * limits for connections, standard input and output sizes, EtherCAT and FSoE message sizes,
 * mapping code and internal process image. Both constructors create a verifier, a publisher and an
 * online view on the same safety project node and expose them through the overridden Verifier,
 * Publisher and OnlineViewer properties. The nested verifier adds sync manager size limits and
 * rejects info-data mapping on local I/O unless the mapping mode is byte-wise. The nested
 * publisher sends the local safe parameters with a two-byte length prefix.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using TCatSysManagerLib;

    public class TargetSystemConfigAX891xBase : TargetSystemConfigEL6910
    {
        #region Nested Classes & Structures
        /// <summary>
        /// Limits that the Max_ overrides return, cast to int; the process image is 8 * 3072 =
        /// 24576 bytes and the mapping code limit is 4 less, 24572.
        /// </summary>
        private enum MaxNumber : uint
        {
            Project_Connection_Count   =     8,
            StdInSize                  =    54,
            StdOutSize                 =    62,
            EtherCATsize               =    64,
            FSoEMessageSize            =    59,

            ByteSize_Device_ProcessImage = (8 * 3072),

            ConnectionCrcs = 12,
            MappingCodeSize = (8 * 3072) - 4,
        }

        /// <summary>
        /// Holds the single value returned by SoftwareVersion_DeviceAddress.
        /// </summary>
        private enum SingleDataIndex : uint
        {
            Softwareversion_Deviceaddress = 0xF9C00002,
        }

        #endregion

        /// <summary>
        /// Set in both constructors; Clone replaces only the online view on the new object.
        /// </summary>
        private VerifierAX891xBase mVerifierAX891x;
        private PublisherAX891xBase mPublisherAX891x;
        private OnlineViewAX891x mOnlineViewAX891x;

        #region ITargetSystemConfig

        public override bool IsSupportedGroupInputModuleFault => true;

        protected override int Max_EtherCATSize
        {
            get { return (int)MaxNumber.EtherCATsize; }
        }

        protected override int Max_SendMessageCrcs
        {
            get { return (int)MaxNumber.ConnectionCrcs; }
        }

        protected override int Max_MappingCodeSize
        {
            get { return (int)MaxNumber.MappingCodeSize; }
        }

        protected override int Max_TsConnnectionNumber
        {
            get { return (int)MaxNumber.Project_Connection_Count; }
        }

        protected override int Max_StdInSize
        {
            get { return (int)MaxNumber.StdInSize; }
        }

        protected override int Max_StdOutSize
        {
            get { return (int)MaxNumber.StdOutSize; }
        }

        protected override int Max_ByteSizeOfInternalProcessImage
        {
            get { return (int)MaxNumber.ByteSize_Device_ProcessImage; }
        }

        public override uint SoftwareVersion_DeviceAddress
        {
            get { return (uint)SingleDataIndex.Softwareversion_Deviceaddress; }
        }

        public override TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher
        {
            get { return mPublisherAX891x; }
        }

        /// <summary>
        /// The expression body builds a new list on every read, so a caller that changes it does
        /// not affect later reads; FSoE is offered as slave and master, the TwinSafe SC CRC
        /// variants only as master.
        /// </summary>
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes => new List<ConnectionTypeAndModeEnum>
        {
            ConnectionTypeAndModeEnum.FSoE_slave,
            ConnectionTypeAndModeEnum.FSoE_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc1_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc2_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc3_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc4_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc5_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc6_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc7_master,
            ConnectionTypeAndModeEnum.TwinSafeScCrc8_master,
            ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master,
        };

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            get { return mVerifierAX891x; }
        }

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            get { return mOnlineViewAX891x; }
        }
        #endregion

        public override int Max_FSoEMessageSize
        {
            get { return (int)MaxNumber.FSoEMessageSize; }
        }
        #region ITargetSystemConfig


        /// <summary>
        /// The nested objects are created after the base constructor has finished, so Verifier,
        /// Publisher and OnlineViewer still return null while that base constructor runs.
        /// </summary>
        public TargetSystemConfigAX891xBase(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            :
            base(fileName, xmlDoc, spn)
        {
            mVerifierAX891x = new VerifierAX891xBase(mSafetyProjectNode, this);
            mPublisherAX891x = new PublisherAX891xBase(mSafetyProjectNode, this);
            mOnlineViewAX891x = new OnlineViewAX891x(mSafetyProjectNode);
        }

        public TargetSystemConfigAX891xBase(SafetyProjectNode spn)
            :
            base(spn)
        {
            mVerifierAX891x = new VerifierAX891xBase(mSafetyProjectNode, this);
            mPublisherAX891x = new PublisherAX891xBase(mSafetyProjectNode, this);
            mOnlineViewAX891x = new OnlineViewAX891x(mSafetyProjectNode);
        }

        /// <summary>
        /// Builds a TargetSystemConfigAX891x from the same file path, XML document and project
        /// node, copies the online, offline and project CRC values, and assigns this object's
        /// online view, so original and clone share one online view instance.
        /// </summary>
        public override object Clone()
        {
            return new TargetSystemConfigAX891x(FilePath, XmlDocument, mSafetyProjectNode)
            {
                mIntOnlineProjectCRC = mIntOnlineProjectCRC,
                ProjectCrc = ProjectCrc,
                mIntOfflineProjectCRC = mIntOfflineProjectCRC,
                mOnlineViewAX891x = mOnlineViewAX891x
            };
        }

        /// <summary>
        /// Uses the safe parameter byte count of the FSoE device only when exactly one local alias
        /// device exists and it is an EsiFsoeAliasDevice; otherwise res stays 0. Any result below
        /// 10 becomes 10, so a count of 6 or no device gives 10, while a count of 14 gives 14.
        /// </summary>
        protected override int GetSafeParametersLengthForFsoeSlave()
        {
            var res = 0;

            const int minLen = 10;
            const int currLen = 10;
            var localDevices = this.LocalSafetyAliasDevices;
            if (localDevices != null && localDevices.Count == 1 && localDevices[0] is EsiFsoeAliasDevice fsoeDevice)
            {
                res = fsoeDevice.GetFsoeSlaveSafetyParametersByteCount();
            }

            if (res < minLen)
            {
                res = currLen;
            }

            return res;
        }

        protected override VerificationResult Verify(VerificationLevel verificationLevel, bool removeErrMsgs = true, VisualStudioProgressBar vsProgressBar = null)
        {
            // Clears the flag with value 1 from the requested level, so the base verification is
            // always called without it, whatever the caller passed.
            verificationLevel &= ~(VerificationLevel)1;
            return base.Verify(verificationLevel, removeErrMsgs, vsProgressBar);
        }

        #endregion

        #region IOnlineExchange

        /// <summary>
        /// Verifier that extends the EL6910 checks with this target system's sync manager limits
        /// and local info-data rules.
        /// </summary>
        protected class VerifierAX891xBase : VerifierEL6910
        {
            public VerifierAX891xBase(SafetyProjectNode spn, TargetSystemConfigAX891xBase tscAX891x)
                :
                base(spn, tscAX891x)
            {
            }

            /// <summary>
            /// Checks the sizes only when a target device tree item exists, the configuration is
            /// not external and the level includes CompleteHardware. The two limits are tested
            /// independently, so both errors can be reported in one run; for example, rxpdoSize 57
            /// fails while 56 passes, and txpdoSize 65 fails while 64 passes.
            /// </summary>
            protected override VerificationResult VerifySyncManagerStorageAreaSizes(VerificationLevel verLevel, int rxpdoSize, int txpdoSize)
            {
                var verRes = VerificationResult.Valid;

                if (null != mTargetDeviceTreeItem && !this.mTscEL6910.IsExternal)
                {
                    if (verLevel.HasFlag(VerificationLevel.CompleteHardware))
                    {
                        if (rxpdoSize > 56)
                        {
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager6SizePleaseReduce, rxpdoSize),
                                "ProjectDownload",
                                mSafetyProjectNode.ProjectFile,
                                0,
                                0,
                                "error",
                                "verifyProcessImage");
                            verRes = VerificationResult.Invalid;
                        }

                        if (txpdoSize > 64)
                        {
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(string.Format(ErrorLists.TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager7SizePleaseReduce, txpdoSize),
                                "ProjectDownload",
                                mSafetyProjectNode.ProjectFile,
                                0,
                                0,
                                "error",
                                "verifyProcessImage");
                            verRes = VerificationResult.Invalid;
                        }
                    }
                }

                return verRes;
            }

            /// <summary>
            /// Starts from the base result and can only turn it to Invalid, never back to Valid.
            /// </summary>
            public override VerificationResult VerifyTargetSystem(VerificationLevel verLevel)
            {
                VerificationResult result = base.VerifyTargetSystem(verLevel);

                // Only the first local alias device is checked; an empty list gives null and skips
                // the info-data checks.
                SafetyAliasDevice tsDev = mTsc.LocalSafetyAliasDevices.FirstOrDefault();
                if(tsDev!= null && tsDev.CanHaveInternalIOs && tsDev.InternalIOs != null)
                {
                    // An error is raised when the input mapping mode is not ByteWise and at least
                    // one selectable input, other than protocol data, has MapInfoData set. The
                    // error points the user to the local process image tab of that device.
                    if((tsDev.MapLocalInputsInfoDataMode != MapIoInfoDataMode.ByteWise)
                        && (tsDev.InternalIOs.OfType<ISelectableMapInfoDataAliasDeviceIO>().Where(io => io.Direction == IoDirection.In).Where(io => io.SafetyType != IoSafetyType.ProtocolData).Any(io => io.MapInfoData)))
                    {
                        var caption = string.Format(ErrorLists.TargetSystemConfig_VerifyTargetSystem_LocalMapInputsActivateButTargetSystemNotSupport, this.mTscHSafetyPLC.TargetSystemObjectName, tsDev.GroupNode.Caption, tsDev.Name);
                        AddSdsConfigurationError(caption, "verifyTargetSystem", tsDev, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalProcessImageTab);
                        result = VerificationResult.Invalid;
                    }

                    // Same rule as for the inputs, applied to the output direction and its own
                    // mapping mode.
                    if ((tsDev.MapLocalOutputsInfoDataMode != MapIoInfoDataMode.ByteWise)
                        && (tsDev.InternalIOs.OfType<ISelectableMapInfoDataAliasDeviceIO>().Where(io => IoDirection.Out == io.Direction).Where(io => io.SafetyType != IoSafetyType.ProtocolData).Any(io => io.MapInfoData)))
                    {
                        var caption = string.Format(ErrorLists.TargetSystemConfig_VerifyTargetSystem_LocalMapOutputsActivateButTargetSystemNotSupport, this.mTscHSafetyPLC.TargetSystemObjectName, tsDev.GroupNode.Caption, tsDev.Name);
                        AddSdsConfigurationError(caption, "verifyTargetSystem", tsDev, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalProcessImageTab);
                        result = VerificationResult.Invalid;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Publisher that keeps a typed reference to the owning configuration so it can read its
        /// local alias devices.
        /// </summary>
        protected class PublisherAX891xBase : PublisherEL6910
        {
            private TargetSystemConfigAX891xBase mTscAX891x;

            public PublisherAX891xBase(SafetyProjectNode spn, TargetSystemConfigAX891xBase tscAX891x)
                :
                base(spn, tscAX891x)
            {
                mTscAX891x = tscAX891x;
            }

            /// <summary>
            /// Takes the first local alias device and, if it can supply local safe parameter bytes,
            /// returns them behind a two-byte length written by BitConverter in the machine's byte
            /// order. For example, 5 parameter bytes give a 7-byte array starting with 05 00 on a
            /// little-endian machine. With no device, no support or an empty parameter set, an
            /// empty array is returned with no prefix.
            /// </summary>
            protected override byte[] GetLocalSafeParameter()
            {
                var tsDevice = mTscAX891x.LocalSafetyAliasDevices.FirstOrDefault();
                if (tsDevice != null && tsDevice.CanGetLocalSafeParameterBytes())
                {
                    var localSafeParameter = tsDevice.GetLocalSafeParameterBytes();
                    if (localSafeParameter.Length > 0)
                    {
                        var resultParameter = new byte[localSafeParameter.Length + 2];
                        Array.Copy(BitConverter.GetBytes((ushort)localSafeParameter.Length), 0, resultParameter, 0, 2);
                        Array.Copy(localSafeParameter, 0, resultParameter, 2, localSafeParameter.Length);
                        return resultParameter;
                    }
                }

                return new byte[0];
            }
        }

        /// <summary>
        /// Adds no behaviour of its own, so the online view acts exactly like the EL6910 one.
        /// </summary>
        private class OnlineViewAX891x : OnlineViewEL6910
        {
            public OnlineViewAX891x(SafetyProjectNode spn)
                :
                base(spn)
            {
            }
        }

        #endregion
    }
}
