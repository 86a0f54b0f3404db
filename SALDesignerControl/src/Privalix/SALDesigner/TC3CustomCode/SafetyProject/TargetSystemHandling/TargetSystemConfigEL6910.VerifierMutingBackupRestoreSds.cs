/*
 * Adds checks specific to the EL6910 target to the safety PLC verifier: sequential-input rules for
 * the muting block, backup/restore CRC flags against alias device capabilities, EDM reset-time
 * limits, the local process image size, uniqueness of the CRC polynomial among TwinSAFE SC
 * masters, and a PROFIsafe data-width warning for older firmware. Four of the five overrides start
 * from, or fold in, the base class result; the EDM reset-time check starts from Valid. Every
 * finding becomes a task in the project's ErrorListHandler, either directly or through the
 * AddFunctionBlock… and AddSdsConfiguration… helpers. The methods share the verifier's fields
 * mTscEL6910, mTsc, mTscHSafetyPLC and mSafetyProjectNode.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    #region usings
    using System;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Shell;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
    using System.Collections.Generic;
    #endregion


    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {


            /// <summary>
            /// Stores the verification information for the muting function block
            /// </summary>
            protected override VerificationResult VerifyFbMuting(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // The base muting checks run first, and the EL6910 rules below can only add errors
                // on top of that result.
                VerificationResult result = base.VerifyFbMuting(verificationLevel, fbw, safetyFileNode);

                FunctionBlock fb = fbw.FunctionBlock;
                string errorMsgFormatted = string.Empty;

                FBMuting test = ((FBMuting)fb);
                // First throws if the muting block has no port named "Muting3", so every muting
                // instance reaching this method is expected to have one. That port and its slave
                // form the two-channel pair checked below.
                InPort iP = ((FBMuting)fb).InPorts.First(p => p.PortName == "Muting3");
                // The slave is the second channel of the pair. Its PortName appears in both error
                // messages.
                InPort iPSlave = iP.GetSlave();

                int arePortsValidRv;
                int sequentialInputsCheckedCount;
                int nrOfMetaConnectedInputs;
                // The helper runs for every muting block, whatever SequentialInputs is set to, and
                // its result is folded in with &. Its three out values are read only in the
                // sequential branch below.
                result = ArePortsValidOfTwoChannelConfig(verificationLevel, iP, iPSlave, fbw, safetyFileNode, out arePortsValidRv, out nrOfMetaConnectedInputs, out sequentialInputsCheckedCount) & result;
                
                if (test.SequentialInputs)
                {
                    //if at least one input has been checked is allert if there are some not
                    //checked otherwise it is ok because no input for muting must have been connected
                    if (arePortsValidRv != 2 &&
                        arePortsValidRv != 0)
                    {
                        // The message names both channels of the pair and the block instance, and
                        // the error is attached to this block in the current safety file.
                        errorMsgFormatted = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs,
                            iP.PortName, iPSlave.PortName, fb.InstanceName);
                        AddFunctionBlockError(errorMsgFormatted, safetyFileNode, fbw, test);
                        result = VerificationResult.Invalid;
                    }

                    //if this block has been instantiated by some user function block we
                    //have to check whether some ports that are not connected on upper
                    //level inside user block have been connected inside sal editor.
                    //If that have been done the value of "sequentialInputs" is 
                    //interpreted as true for them so inputs are checked also on that bases
                    if (fbw.UserFunctionBlock != null && 
                        nrOfMetaConnectedInputs < 2 &&
                        sequentialInputsCheckedCount > 0)
                    {
                        // The first channel counts as meta connected only when its group channel
                        // is active, it is wired in the SAL editor, and no usage has a variable
                        // without any source usage. A null FbPortUsages also passes this test.
                        if (IsInPortFirstChannelOfGroupActive(iP) && IsPortConnected(iP))
                        {
                            //if a port inside SAL editor is not connected it cannot be meta connected
                            if (iP.FbPortUsages == null || iP.FbPortUsages.Count(i => i.Variable != null &&                                
                                (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)                                
                            {
                                // Example: the helper reported 1 meta-connected input, and the
                                // slave is wired here with sourced variables, so the count rises
                                // to 2 and no error follows.
                                ++nrOfMetaConnectedInputs;
                            }
                        }
                        // The same test is applied to the second channel, using the slave port's
                        // own usages.
                        if (IsInPortSecondChannelOfGroupActive(iP) && IsPortConnected(iPSlave))
                        {
                            //if a port inside SAL editor is not connected it cannot be meta connected
                            if (iPSlave.FbPortUsages == null || iPSlave.FbPortUsages.Count(i => i.Variable != null &&                                
                                (i.Variable.SourceUsages == null || i.Variable.SourceUsages.Usages.Count == 0)) == 0)
                            {
                                ++nrOfMetaConnectedInputs;
                            }
                        }

                        // The rule is all or nothing. A count of 0 or 2 passes, and a count of 1
                        // means only one channel of the pair is fed from the enclosing user block.
                        if (nrOfMetaConnectedInputs != 2 &&
                            nrOfMetaConnectedInputs != 0)
                        {
                            // The error belongs to the file of the enclosing network's safety
                            // application, not to safetyFileNode. That way it shows up where the
                            // user function block instance is.
                            SafetyFileNode userFunctionBlockNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
                            errorMsgFormatted = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs_MetaConnected,
                                iP.PortName, iPSlave.PortName, fb.InstanceName, fbw.UserFunctionBlock.InstanceName);
                            AddFunctionBlockError(errorMsgFormatted, userFunctionBlockNode, fbw, fbw.UserFunctionBlock);
                            result = VerificationResult.Invalid;
                        }
                    }
                }            

                return result;
            }    


            /// <summary>
            /// Backup and restore verification. Checks the extended alias device capabilities against the backup and restore settings.
            /// </summary>
            /// <param name="verLevel">The verification level</param>
            /// <returns>The verification result</returns>
            public override VerificationResult VerifyBackupAndRestore(VerificationLevel verLevel)
            {
                // The base backup/restore checks run first. Each unsupported flag found below
                // folds Invalid into that result.
                VerificationResult result = base.VerifyBackupAndRestore(verLevel);

                // Each backup/restore entry is matched by SdsId to an alias device, and every CRC
                // option it enables is compared with what that device supports.
                foreach (SafetyAliasDeviceBackupRestoreObject sad in mTscEL6910.SafetyAliasDeviceBackupRestoreObjectList)
                {
                    // The project's alias device directory is searched first. The as-cast yields
                    // null when the entry found is not a SafetyAliasDevice, and that case also
                    // falls back to the local list.
                    SafetyAliasDevice safetyAliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(sad.SdsId) as SafetyAliasDevice;
                    if (safetyAliasDevice == null)
                        safetyAliasDevice = mTsc.LocalSafetyAliasDevices.FirstOrDefault(lsad => lsad.SdsId == sad.SdsId);
                    // Entries whose SdsId matches no device in either place are skipped silently
                    // and produce no error.
                    if (safetyAliasDevice == null)
                        continue;
                    // Example: a device named "Dev1" in a group whose caption is "Inputs" is
                    // reported as "Dev1 (Inputs)".
                    string aliasDeviceName = safetyAliasDevice.Name + " (" + safetyAliasDevice.GroupNode.Caption + ")";

                    // Each of the four checks works the same way: the flag is enabled in the
                    // backup/restore settings, but the device's matching Supports… capability is
                    // false.
                    if (sad.StoreProjectCrcInSlave && !safetyAliasDevice.SupportsStoreProjectCrcInSlave)
                    {
                        TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreCRCInSlave, aliasDeviceName), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                        // The task is tied to the GUID of the BackupRestorePropertyPage type, so
                        // it refers to that page rather than to a function block.
                        task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        result &= VerificationResult.Invalid;
                    }

                    if (sad.StoreSlaveProjectCrcInMaster && !safetyAliasDevice.SupportsStoreSlaveProjectCrcInMaster)
                    {
                        TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreSlaveInMaster, aliasDeviceName), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                        task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        result &= VerificationResult.Invalid;
                    }

                    // These flags are independent, so one device can add up to four error tasks in
                    // a single pass.
                    if (sad.StoreMasterProjectCrcInSlave && !safetyAliasDevice.SupportsStoreMasterProjectCrcInSlave)
                    {
                        TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreMasterInSlave, aliasDeviceName), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                        task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        result &= VerificationResult.Invalid;
                    }

                    if (sad.ReadProjectCrcFromMaster && !safetyAliasDevice.SupportsReadProjectCrcFromMaster)
                    {
                        TargetSystemErrorListTask task = new TargetSystemErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyBackupAndRestore_ReadCRCFromMaster, aliasDeviceName), TaskErrorCategory.Error, "verifyBackupAndRestore", mSafetyProjectNode);
                        task.TargetGuid = typeof(BackupRestorePropertyPage).GUID;
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        result &= VerificationResult.Invalid;
                    }
                }

                return result;
            }


            /// <summary>
            /// Checks the reset time of the EDM inputs
            /// </summary>
            protected override VerificationResult VerifyEdmInPortsResetTime(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // This override does not call the base method, so only the EDM rules below decide
                // the result.
                VerificationResult result = VerificationResult.Valid;
                
                FunctionBlock fb = fbw.FunctionBlock;
                foreach (InPort iP in fb.InPorts)
                {
                    //if en edm function block is connected to some other function blocks and is not connected with variable via SCADA 
                    //then if its reset time is set to zero value that can
                    //cause lost of edm input signal in controler and not going to safe state that has been achieved

                    string portName = iP.PortName;
                    // Only the ports named exactly "EDM1" and "EDM2" are checked. Every other
                    // input port of the block is ignored.
                    if (portName == "EDM1" || portName == "EDM2")
                    {
                        uint maxValue = 60000;
                        uint minValue = 10;
                        // The limits are passed as max 60000 and then min 10. A reset time such as
                        // 5 lies below minValue and is reported, and only maxValue appears in the
                        // message.
                        if (!IsGivenValueValid((uint)iP.ResetTime, true, null, maxValue, minValue))
                        {
                            string content = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyEdmInPortsResetTime, iP.Name, fb.InstanceName, maxValue);
                            TaskErrorCategory errorCat = TaskErrorCategory.Error;
                            // An out-of-range reset time on a wired port is an error and makes the
                            // result Invalid. On an unwired port it is only a warning, with an
                            // extra message appended, and the result stays as it is.
                            if (IsPortConnected(iP))
                            {
                                result = VerificationResult.Invalid;
                            }
                            else
                            {
                                content = content + Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_Message;
                                errorCat = TaskErrorCategory.Warning;
                            }
                            // The task carries the port itself, so the entry points at the
                            // offending EDM input rather than only at the block.
                            Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask task = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling.SALErrorListTask(content, errorCat, "singleFBVerification", safetyFileNode, iP);
                            mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        }
                        else if (iP.ResetTime != 0 && !IsPortConnected(iP))
                        {
                            // A reset time that is in range but non-zero on an unwired EDM port
                            // still gets a warning. This never changes the result.
                            string warningMsg = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_IsPortConnected, iP.Name, fb.InstanceName);
                            AddFunctionBlockWarning(warningMsg, safetyFileNode, fbw, iP);
                        }
                    }
                }

                return result;
            }


            #region SDS

            /// <summary>
            /// Runs the EL6910 SDS checks first and calls the base SDS verification last, folding
            /// both into one result.
            /// </summary>
            public override VerificationResult VerifySdsConfiguration(VerificationLevel verLevel)
            {
                VerificationResult result = VerificationResult.Valid;

                //test local safety IO data types
                if (mTscEL6910.LocalSafetyAliasDevices.Count == 1)
                {
                    // The local process image is checked only when exactly one local alias device
                    // exists. With zero or several, this block is skipped.
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad = mTscEL6910.LocalSafetyAliasDevices[0];
                    // The device's type must be allowed as local, and the device must be able to
                    // have internal IOs and actually have them, before its data type sizes are
                    // measured.
                    if (mTscEL6910.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(sad.Type) && sad.CanHaveInternalIOs && sad.InternalIOs != null)
                    {
                        // Input and output are limited separately. Each entry pairs a conversion
                        // target with its byte limit and its message format.
                        var maxByteSizes = new[] 
                        {
                            new {DataTypeConversionTarget = DataTypeConversionTarget.ProcessImageInDataType, MaxByteSize = (UInt32)31, ErrorMsgFormat = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Verification_LocalInfoInputDataBytes},
                            new {DataTypeConversionTarget = DataTypeConversionTarget.ProcessImageOutDataType, MaxByteSize = (UInt32)31, ErrorMsgFormat = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Verification_LocalInfoOutputDataBytes},
                        };
                        foreach (var mbs in maxByteSizes)
                        {
                            // Bits are rounded up to whole bytes. For example, 250 bits gives
                            // (250+7)/8 = 32 bytes, which fails, while 248 bits gives 31 bytes,
                            // which passes. When CanGetBitSize is false, the size counts as 0
                            // bytes.
                            UInt32 fullDataBytes = (UInt32)(((sad.DataType.CanGetBitSize(mbs.DataTypeConversionTarget) ? (int)sad.DataType.GetBitSize(mbs.DataTypeConversionTarget) : 0) + 7) / 8);
                            // The comparison is ">", so a local process image of exactly 31 bytes
                            // still passes; at most 31 bytes pass for each direction.
                            if (fullDataBytes > mbs.MaxByteSize)
                            {
                                // The error opens the device's LocalProcessImageTab, and its
                                // message carries both the measured size and the limit.
                                SDSErrorListTask setDataTypeErrorListTask = new SDSErrorListTask(string.Format(mbs.ErrorMsgFormat, fullDataBytes, mbs.MaxByteSize), TaskErrorCategory.Error, "sdsConfigurationVerification", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LocalProcessImageTab);
                                mSafetyProjectNode.ErrorListHandler.AddErrorTask(setDataTypeErrorListTask);
                                result = VerificationResult.Invalid;
                            }
                        }
                    }
                }
                


                // TwinSafeScCrcN_master can only be used in conjunction with one CRC Polynomial Setting
                Dictionary<UInt32, List<SafetyAliasDevice>> crcPolynomialMasters = new Dictionary<uint, List<SafetyAliasDevice>>();
                // Devices in one of the nine master modes listed below are grouped by generator
                // polynomial, so duplicates can be reported afterwards.
                foreach (SafetyAliasDevice sad in mTsc.SafetyAliasDevices)
                {
                    if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc1_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc2_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc3_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc4_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc5_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc6_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc7_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc8_master ||
                        sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master)
                    {
                        // Every device in these modes is cast to FsoeAliasDevice to read its
                        // GeneratorPolynomial, which is the dictionary key.
                        if (crcPolynomialMasters.ContainsKey(((FsoeAliasDevice)sad).GeneratorPolynomial))
                        {
                            crcPolynomialMasters[((FsoeAliasDevice)sad).GeneratorPolynomial].Add(sad);
                        }
                        else
                        {
                            List<SafetyAliasDevice> sads = new List<SafetyAliasDevice>();
                            sads.Add(sad);
                            crcPolynomialMasters.Add(((FsoeAliasDevice)sad).GeneratorPolynomial, sads);
                        }

                        // 0x0000 is not allowed for TwinSafeScCustomCrc_master
                        if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master &&
                            ((FsoeAliasDevice)sad).GeneratorPolynomial == 0)
                        {
                            // A custom-CRC master with polynomial 0 is reported on the connection
                            // tab. It is still added to its polynomial group, so it can also
                            // appear as a duplicate.
                            string errorMsg = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_TwinSafeScCustomCrcMaster, sad.Name);
                            AddSdsConfigurationError(errorMsg, "sdsConfigurationVerification", sad, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab);
                            result &= VerificationResult.Invalid;
                        }
                    }
                }

                // Any polynomial shared by more than one master makes the result Invalid, and each
                // device in that group gets its own error.
                foreach (KeyValuePair<uint, List<SafetyAliasDevice>> kvp in crcPolynomialMasters)
                {
                    if (kvp.Value.Count > 1)
                    {
                        result &= VerificationResult.Invalid;

                        // Builds a comma-separated list of quoted names. For devices A and B this
                        // gives "'A', 'B'".
                        string sadNames = string.Empty;
                        int i = 0;
                        foreach (SafetyAliasDevice sad in kvp.Value)
                        {
                            if (i != 0)
                            {
                                sadNames += ", ";
                            }
                            ++i;
                            sadNames += "'" + sad.Name + "'";
                        }

                        // Every device in the group receives the same message, with the polynomial
                        // and all names, so the conflict can be seen from any of them.
                        foreach (SafetyAliasDevice sad in kvp.Value)
                        {
                            SDSErrorListTask errorListTask = new SDSErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_DuplicateTwinSafeScCrcs, kvp.Key, sadNames), TaskErrorCategory.Error, "sdsConfigurationVerificationAdds", sad, AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab);
                            mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorListTask);
                        }
                    }
                }


                // The base SDS checks run after the EL6910 ones, and their result is combined with
                // &.
                result &= base.VerifySdsConfiguration(verLevel);

                return result;
            }


            /// <summary>
            /// Adds a firmware-dependent PROFIsafe check on top of the base test of supported
            /// connection types and modes.
            /// </summary>
            protected override VerificationResult VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice sad)
            {
                VerificationResult result = base.VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(sad);

                // All three conditions must hold: a PROFIsafe connection, SoftwareVersionAsInt of
                // 2 or less, and IsUsedVendorSpecficProjectLimitInfos false.
                if (sad.ConnectionType == ConnectionTypeEnum.PROFIsafe &&
                    mTscEL6910.SoftwareVersionAsInt <= 2 && // 00.03.xx
                    !mTscEL6910.IsUsedVendorSpecficProjectLimitInfos)
                {
                    // Since the failsafe outputs have now D-Mux elements it can only carry the single byte SIF width regardless of how the data
                    // types and sizes are chosen for the process image of each alias device.
                    if (sad.IOs.Any(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && (io.BitSize == 16 || io.BitSize == 32)))
                    {
                        // The finding is only a warning on the ProcessImageTab. It is raised when
                        // any safety IO with a non-blank data type is 16 or 32 bits wide.
                        string errorMsg = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes, sad.Name);
                        AddSdsConfigurationWarning(errorMsg, "sdsConfigurationVerification", sad, AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab);
                        // The finding is recorded in the shared mAnySoftwareVersionDependentError
                        // flag instead of in the result.
                        mAnySoftwareVersionDependentError = true;
                    }
                }

                // The result is exactly what the base check returned, because the warning above
                // never lowers it.
                return result;
            }

            #endregion


        }

    }

}
