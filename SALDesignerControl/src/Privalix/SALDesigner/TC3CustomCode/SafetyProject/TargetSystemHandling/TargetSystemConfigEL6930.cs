/*
 * Adapts the EL6900 target-system configuration to a terminal that also supports PROFIsafe slave
 * connections. Each constructor builds five helpers (ADS communicator, verifier, publisher,
 * project CRC calculator and online view), all bound to the same safety project node, and the
 * overridden properties hand them to the inherited code. The verifier adds PROFIsafe slave rules
 * on connection number and data size. The publisher changes the connection version, slave address,
 * FSoE data set bytes, connection count and type byte for PROFIsafe devices. The online view adds
 * PROFIsafe slave diagnosis texts where the base has none.
 */
using System.Collections.Generic;
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using EnvDTE;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    class TargetSystemConfigEL6930 : TargetSystemConfigEL6900
    {
        /// <summary>
        /// These helpers are assigned only after the base constructor has returned, so until then
        /// the overriding properties below return null.
        /// </summary>
        AdsCommunicatorEL6930 mAdsCommunicator;
        VerifierEL6930 mVerifierEL6930;
        PublisherEL6930 mPublisherEL6930;
        CalculatorProjectCrcEL6930 mCalcProjectCrcEL6930;
        OnlineViewEL6930 mOnlineViewEL6930;

        protected override TargetSystemConfigHSafetyPLC.CalculatorProjectCrcHSafetyPLC CalcProjectCrc { get { return this.mCalcProjectCrcEL6930; } }

        public override TargetSystemConfigHSafetyPLC.AdsCommunicatorHSafetyPLC AdsCommunicator { get { return this.mAdsCommunicator; } }

        public override TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher { get { return this.mPublisherEL6930; } }

        /// <summary>
        /// A new list is built on every call; PROFIsafe master is not among the three modes,
        /// although ConnectionTypeInByte still maps it.
        /// </summary>
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                return new List<ConnectionTypeAndModeEnum>() { ConnectionTypeAndModeEnum.FSoE_master, ConnectionTypeAndModeEnum.FSoE_slave, ConnectionTypeAndModeEnum.PROFIsafe_slave };
            }
        }

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            get
            {
                return mVerifierEL6930;
            }
        }

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            get
            {
                return this.mOnlineViewEL6930;
            }
        }

        /// <summary>
        /// Every helper except the online view also gets a back reference to this configuration,
        /// which the publisher later uses for FsoeAddress and the alias device list.
        /// </summary>
        public TargetSystemConfigEL6930(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            this.mAdsCommunicator = new AdsCommunicatorEL6930(this.mSafetyProjectNode, this);
            this.mVerifierEL6930 = new VerifierEL6930(mSafetyProjectNode, this);
            this.mPublisherEL6930 = new PublisherEL6930(this.mSafetyProjectNode, this);
            this.mCalcProjectCrcEL6930 = new CalculatorProjectCrcEL6930(this.mSafetyProjectNode, this);
            this.mOnlineViewEL6930 = new OnlineViewEL6930(this.mSafetyProjectNode);
        }

        public TargetSystemConfigEL6930(SafetyProjectNode spn) : base(spn)
        {
            this.mAdsCommunicator = new AdsCommunicatorEL6930(this.mSafetyProjectNode, this);
            this.mVerifierEL6930 = new VerifierEL6930(mSafetyProjectNode, this);
            this.mPublisherEL6930 = new PublisherEL6930(this.mSafetyProjectNode, this);
            this.mCalcProjectCrcEL6930 = new CalculatorProjectCrcEL6930(this.mSafetyProjectNode, this);
            this.mOnlineViewEL6930 = new OnlineViewEL6930(this.mSafetyProjectNode);
        }

        /// <summary>
        /// The constructor gives the copy its own communicator, verifier, publisher and CRC
        /// calculator, and the CRC values are then copied over; the online view is not copied, so
        /// the original and the copy share one online view instance.
        /// </summary>
        public override object Clone()
        {
            TargetSystemConfigEL6930 tscEL6930 = new TargetSystemConfigEL6930(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEL6930.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL6930.ProjectCrc = this.ProjectCrc;
            tscEL6930.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEL6930.mOnlineViewEL6930 = this.mOnlineViewEL6930;

            return tscEL6930;
        }

        /// <summary>
        /// Only FSoE master returns true; FSoE slave, PROFIsafe slave and any mode the switch does
        /// not name keep the initial false.
        /// </summary>
        public override bool ConnectionModuleFaultIsComErrSupported(ConnectionTypeAndModeEnum typeMode)
        {
            bool retVal = false;

            switch (typeMode)
            {
                case ConnectionTypeAndModeEnum.FSoE_master:
                    retVal = true;
                    break;
                case ConnectionTypeAndModeEnum.FSoE_slave:
                case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                    retVal = false;
                    break;
            }

            return retVal;
        }

        class AdsCommunicatorEL6930 : TargetSystemConfigEL6900.AdsCommunicatorEL6900
        {
            public AdsCommunicatorEL6930(SafetyProjectNode spn, TargetSystemConfigEL6930 tscEL6930) : base(spn, tscEL6930)
            { }
        }

        class CalculatorProjectCrcEL6930 : TargetSystemConfigEL6900.CalculatorProjectCrcEL6900
        {
            public CalculatorProjectCrcEL6930(SafetyProjectNode spn, TargetSystemConfigEL6930 tscEL6930) : base(spn, tscEL6930)
            { }
        }

        class VerifierEL6930 : TargetSystemConfigEL6900.VerifierEL6900
        {
            public VerifierEL6930(SafetyProjectNode spn, TargetSystemConfigEL6930 tscEL6930) : base(spn, tscEL6930)
            { }

            /// <summary>
            /// The base verification runs first, and these checks can only lower its result to
            /// Invalid, never raise it back to valid.
            /// </summary>
            protected override VerificationResult VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(SafetyAliasDevice sad)
            {
                VerificationResult verificationResult = base.VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(sad);

                if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                {
                    // A PROFIsafe slave must be connection number 1; any other number adds an
                    // error pointing at the connection tab.
                    if (sad.ConnectionNo != 1)
                    {
                        String message = "Alias Device \"" + sad.Name + "\" is a PROFIsafe slave connection, but not the first safe connection of the project.";
                        AddSdsConfigurationError(message, "sdsConfigurationVerification", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab);
                        verificationResult = VerificationResult.Invalid;
                    }
                }

                // Both size checks run on their own, so one device can get an input error and an
                // output error in the same pass.
                if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                {
                    // The bit size shifted right by 3 is the whole-byte count: 16 bits gives 2 and
                    // is accepted, 24 bits gives 3 and is rejected, and 12 bits truncates to 1 and
                    // is accepted.
                    int inputDataSize = (int)sad.DataType.GetBitSize(DataTypeConversionTarget.PROFIsafe_InputData) >> 3;
                    int outputDataSize = (int)sad.DataType.GetBitSize(DataTypeConversionTarget.PROFIsafe_OutputData) >> 3;
                    if (inputDataSize != 1 && inputDataSize != 2 && inputDataSize != 4)
                    {
                        String message = "For the selected target system the size of the PROFIsafe slave input Safe Data can be only 1, 2 or 4 byte";
                        AddSdsConfigurationError(message, "sdsConfigurationVerification", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab);
                        verificationResult = VerificationResult.Invalid;
                    }
                    if (outputDataSize != 1 && outputDataSize != 2 && outputDataSize != 4)
                    {
                        String message = "For the selected target system the size of the PROFIsafe slave output Safe Data can be only 1, 2 or 4 byte";
                        AddSdsConfigurationError(message, "sdsConfigurationVerification", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab);
                        verificationResult = VerificationResult.Invalid;
                    }
                }

                return verificationResult;
            }
        }

        class PublisherEL6930 : TargetSystemConfigEL6900.PublisherEL6900
        {
            /// <summary>
            /// Held as the base type but always the EL6930 configuration passed to the constructor.
            /// </summary>
            TargetSystemConfigHSafetyPLC mTscEL6930;
            public PublisherEL6930(SafetyProjectNode spn, TargetSystemConfigEL6930 tscEL6930) : base(spn, tscEL6930)
            {
                this.mTscEL6930 = tscEL6930;
            }

            /// <summary>
            /// PROFIsafe slave connections report version 3; every other mode uses the base value.
            /// </summary>
            protected override int ConnectionVersion(SafetyAliasDevice sad)
            {
                int result = 0;

                if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                {
                    result = 3;
                }
                else
                    result = base.ConnectionVersion(sad);

                return result;
            }

            /// <summary>
            /// For a manually linked connection that is neither FSoE master nor PROFIsafe slave,
            /// the terminal's own FsoeAddress is sent; all other cases send the device's
            /// SafeAddress.
            /// </summary>
            protected override int ConnectionSlaveAddress(SafetyAliasDevice sad)
            {
                if (sad.LinkingMode == LinkingModeEnum.Manual &&
                    sad.ConnectionTypeAndMode != ConnectionTypeAndModeEnum.FSoE_master &&
                    sad.ConnectionTypeAndMode != ConnectionTypeAndModeEnum.PROFIsafe_slave)
                    return (int)mTscEL6930.FsoeAddress;
                else
                    return (int)sad.SafeAddress;
            }

            /// <summary>
            /// The base fills the data set first; for ProfiSafeAliasDevice the code then overwrites
            /// bytes 24 to 29 and clears 32 bytes from index 30, so the array must hold at least 62
            /// bytes or Array.Clear throws.
            /// </summary>
            protected override void SetFsoeSafeUserParameter(SafetyAliasDevice safetyAliasDevice, ref byte[] fsoeDataSet)
            {
                base.SetFsoeSafeUserParameter(safetyAliasDevice, ref fsoeDataSet);

                if (safetyAliasDevice is ProfiSafeAliasDevice)
                {
                    fsoeDataSet[24] = 0x02;
                    fsoeDataSet[25] = 0x00;
                    // The watchdog is stored low byte first: a watchdog of 500 (0x01F4) gives 0xF4
                    // in byte 26 and 0x01 in byte 27.
                    fsoeDataSet[26] = (byte)(safetyAliasDevice.Watchdog & 0xff);
                    fsoeDataSet[27] = (byte)((safetyAliasDevice.Watchdog >> 8) & 0xff);

                    // Only PROFIsafe slave mode is accepted, and its master address is 0; any
                    // other mode throws NotSupportedException named after the mode, after bytes 24
                    // to 27 have already been written.
                    UInt16 validMasterAddress = 0;
                    if (safetyAliasDevice.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                    {
                        validMasterAddress = 0;
                    }
                    else
                        throw new NotSupportedException(TypeDescriptor.GetConverter(safetyAliasDevice.ConnectionTypeAndMode).ConvertToString(safetyAliasDevice.ConnectionTypeAndMode));

                    fsoeDataSet[28] = (byte)(validMasterAddress & 0xff);
                    fsoeDataSet[29] = (byte)((validMasterAddress >> 8) & 0xff);
                    Array.Clear(fsoeDataSet, 30, 32);
                }
            }

            /// <summary>
            /// Counts every alias device whose connection type is FSoE plus every device in
            /// PROFIsafe slave mode; other connections are left out of the count.
            /// </summary>
            protected override int GetNumberOfSafeConnections()
            {
                return this.mTscEL6930.SafetyAliasDevices.Count(sad => sad.ConnectionType == ConnectionTypeEnum.FSoE || sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave);
            }

            /// <summary>
            /// For PROFIsafe devices, byte 18 is zeroed and the adjustment returned is 0 whatever
            /// the base computed; other device types keep the base result.
            /// </summary>
            protected override int TwinCAT2AdjustmentFsoeDataSet(SafetyAliasDevice sad, ref byte[] fsoeDataSet)
            {
                int adjust = base.TwinCAT2AdjustmentFsoeDataSet(sad, ref fsoeDataSet);

                if (sad.Type.Type == AliasDeviceTypeEnum.PROFIsafe)
                {
                    fsoeDataSet[18] = 0x00; //"Subindex 0x2F81:15"
                    adjust = 0;
                }

                return adjust;
            }

            /// <summary>
            /// PROFIsafe master maps to 0 and PROFIsafe slave to 8; every other mode falls through
            /// to the base mapping.
            /// </summary>
            public override byte ConnectionTypeInByte(SafetyAliasDevice sad)
            {
                byte result = 0;

                if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_master)
                {
                    result = 0;
                }
                else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                {
                    result = 8;
                }
                else
                    result = base.ConnectionTypeInByte(sad);

                return result;
            }
        }

        class OnlineViewEL6930 : TargetSystemConfigEL6900.OnlineViewEL6900
        {
            public OnlineViewEL6930(SafetyProjectNode spn) : base(spn)
            { }

            /// <summary>
            /// Text is replaced only when the base returns exactly "No Diagnosis info" and the mode
            /// is PROFIsafe slave.
            /// </summary>
            public override string GetLowBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                String retVal = base.GetLowBitsDiagInfo(connTypeMode, diag);

                if (retVal == "No Diagnosis info")
                {
                    if (connTypeMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                    {
                        // Codes 0x1 to 0xE map to resource texts 1 to 14; any other code, such as
                        // 0 or 0xF, keeps the base text.
                        switch (diag)
                        {
                            case 0x1:
                                return Resources.SafeConnectionDiagnosis_PSS_1;
                            case 0x2:
                                return Resources.SafeConnectionDiagnosis_PSS_2;
                            case 0x3:
                                return Resources.SafeConnectionDiagnosis_PSS_3;
                            case 0x4:
                                return Resources.SafeConnectionDiagnosis_PSS_4;
                            case 0x5:
                                return Resources.SafeConnectionDiagnosis_PSS_5;
                            case 0x6:
                                return Resources.SafeConnectionDiagnosis_PSS_6;
                            case 0x7:
                                return Resources.SafeConnectionDiagnosis_PSS_7;
                            case 0x8:
                                return Resources.SafeConnectionDiagnosis_PSS_8;
                            case 0x9:
                                return Resources.SafeConnectionDiagnosis_PSS_9;
                            case 0xA:
                                return Resources.SafeConnectionDiagnosis_PSS_10;
                            case 0xB:
                                return Resources.SafeConnectionDiagnosis_PSS_11;
                            case 0xC:
                                return Resources.SafeConnectionDiagnosis_PSS_12;
                            case 0xD:
                                return Resources.SafeConnectionDiagnosis_PSS_13;
                            case 0xE:
                                return Resources.SafeConnectionDiagnosis_PSS_14;
                        }
                    }
                }

                return retVal;
            }
        }
    }
}
