/*
 * Verifies an HSafetyPLC target system and its safety data structure configuration, adding each
 * problem to the project's error list and folding it into a VerificationResult. VerifyTargetSystem
 * checks the configured addresses, version number and local I/O setup. At the complete-hardware
 * level it also compares the configuration with the System Manager tree through
 * VerifySysManConsistency and with values read from the device over ADS. VerifySysManConsistency
 * stores the target device's tree-item XML in mTargetDeviceTreeItem, and VerifySdsConfiguration
 * reads that field, when set, to match local alias devices against module idents.
 * VerifySdsConfiguration also checks unconnected alias devices, output channels used more than
 * once, supported local I/O combinations and custom FSoE counterparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TCatSysManagerLib;
using System.Xml;
using System.Xml.XPath;
using TwinCAT;
using TwinCAT.Ads;
using Microsoft.Win32;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using EnvDTE;



namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        /// <summary>
        /// Base class for concrete HSafetyPLC target system config verifier's.
        /// </summary>
        public abstract partial class VerifierHSafetyPLC : TargetSystemConfig.VerifierSafetyPLC
        {
            /// <summary>
            /// Checking for <i>Target System</i> conformance.
            /// </summary>
            /// <param name="verLevel">The verification level for the target system.</param>
            /// <returns><b>VerificationResult.Valid</b> if successful, otherwise <b>VerificationResult.Invalid</b>.</returns>
            public override VerificationResult VerifyTargetSystem(VerificationLevel verLevel)
            {
                // Starts from the base verification. Nothing below ever sets the result back to
                // Valid: failed checks either combine with it or force it to Invalid, so a failure
                // in the base stays a failure.
                VerificationResult result = base.VerifyTargetSystem(verLevel);
                // Defaults to Valid, so below the CompleteHardware level the skipped System
                // Manager check counts as passed. The online checks further down test this value
                // so they don't query a target whose System Manager entry is inconsistent.
                VerificationResult sysmanVerificationResult = VerificationResult.Valid;
                if (verLevel.HasFlag(VerificationLevel.CompleteHardware))
                {
                    sysmanVerificationResult = VerifySysManConsistency();
                }
                result &= sysmanVerificationResult;

                // Mapped means either external or linked to a System Manager object id, where -1
                // marks "no link".
                bool isTargetSystemMapped = mTscHSafetyPLC.IsExternal || -1 != mTscHSafetyPLC.TargetSystemObjectId;

                // An unmapped target is only an error at CompleteHardware; lower levels accept it.
                if (verLevel.HasFlag(VerificationLevel.CompleteHardware) && !isTargetSystemMapped)
                {
                    // the used target system has not been mapped to a target system yet
                    AddToTargetSystemErrorList(Resources.ProjectConfigVerification_AliasTargetSystemNotMapped, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    // verified result is invalid
                    result = VerificationResult.Invalid;
                }
                // Needs an AmsNetId other than AmsNetId.Empty and a non-negative port; for
                // example, port -1 fails.
                bool isValidAmsIdAndPort = AmsNetId.Empty != mTscHSafetyPLC.AmsNetId && -1 != mTscHSafetyPLC.AmsPort && 0 <= mTscHSafetyPLC.AmsPort;
                // Reported only for a mapped target, so an unmapped one gets just the "not mapped"
                // error and not a second address error.
                if (verLevel.HasFlag(VerificationLevel.CompleteHardware) && isTargetSystemMapped && !isValidAmsIdAndPort)
                {
                    // the target system's AmsId and/or port is invalid
                    AddToTargetSystemErrorList(Resources.ProjectConfigVerification_InvalidAmsAddress, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    // verified result is invalid
                    result = VerificationResult.Invalid;
                }
                // fsoe address is invalid?
                bool isValidFsoeAddress = (-1 != mTscHSafetyPLC.FsoeAddress) && this.IsTargetSystemSafeAddressInValidRange;

                // Runs at every verification level, unlike the hardware checks around it. An
                // address of -1, or one outside the range tested by
                // IsTargetSystemSafeAddressInValidRange, fails.
                if (!isValidFsoeAddress)
                {
                    // The message names Max_FsoeAddress as the allowed upper bound.
                    string message = string.Format(Resources.ProjectConfigVerification_InvalidTwinSAFEAddress,
                        mTscHSafetyPLC.Max_FsoeAddress);
                    AddToTargetSystemErrorList(message, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    // verified result is invalid
                    result = VerificationResult.Invalid;
                }
                // both the Fsoe address and the AmsNetId are valid and we can communicate with the target system
                if (verLevel.HasFlag(VerificationLevel.CompleteHardware) && isValidFsoeAddress
                    && mTscHSafetyPLC.FsoeAddress != 0 && isValidAmsIdAndPort && sysmanVerificationResult == VerificationResult.Valid)
                {
                    // Reached only at CompleteHardware with a valid non-zero FSoE address, a valid
                    // AMS address and a consistent System Manager entry. A configured address of 0
                    // therefore skips the online comparison. A return of -1 means the address
                    // could not be read from the device.
                    int fsoeAddress = mTscHSafetyPLC.AdsCommunicator.GetFsoeAddress();
                    if (-1 == fsoeAddress)
                    {
                        // The message identifies the safety project by its project file name,
                        // without directory or extension.
                        string message = string.Format(Resources.ProjectConfigVerification_TargetSystemNotReachable, System.IO.Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile));
                        AddToTargetSystemErrorList(message, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                        // verified result is invalid
                        result = VerificationResult.Invalid;
                    }
                    else if (fsoeAddress != mTscHSafetyPLC.FsoeAddress)
                    {
                        // The device reported a different address than the configured one. For
                        // example, configured 5 with the device answering 7 gives this error, with
                        // 5 in the text.
                        string message = string.Format(Resources.ProjectConfigVerification_FsoeAddressMismatchesDipSwitch,
                            mTscHSafetyPLC.FsoeAddress);
                        AddToTargetSystemErrorList(message, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                        // verified result is invalid
                        result = VerificationResult.Invalid;
                    }
                }
                // verify software version
                if (verLevel.HasFlag(VerificationLevel.CompleteHardware) && sysmanVerificationResult == VerificationResult.Valid)
                {
                    // Read at CompleteHardware whenever the System Manager check passed, without
                    // regard to the AMS or FSoE address checks above. A null reply skips the
                    // version check with no message.
                    string readFirmwareVersion = mTscHSafetyPLC.AdsCommunicator.GetSoftwareVersion(mTscHSafetyPLC.AmsNetId, mTscHSafetyPLC.AmsPort);
                    if (null != readFirmwareVersion)
                    {
                        if (!mTsc.IsMultiSetting)
                        {
                            // In single-setting projects the read version must match the
                            // configured one exactly. The comparison uses the read text as
                            // received; the Trim below only changes what the message shows.
                            if (0 != string.Compare(readFirmwareVersion, mTscHSafetyPLC.SoftwareVersion))
                            {
                                readFirmwareVersion = readFirmwareVersion.Trim();
                                // The message shows the configured version first and the read
                                // version second.
                                TargetSystemErrorListTask targetSystemTasks = new TargetSystemErrorListTask(
                                    string.Format(Resources.ProjectConfigVerification_SoftwareVersion, mTscHSafetyPLC.SoftwareVersion, readFirmwareVersion),
                                    TaskErrorCategory.Error,
                                    "verifyTargetSystem",
                                    mSafetyProjectNode);
                                mSafetyProjectNode.ErrorListHandler.AddErrorTask(targetSystemTasks);
                                result = VerificationResult.Invalid;
                            }
                        }
                        else
                        {
                            // In multi-setting projects the read version is copied into the
                            // configuration instead of being compared, so no error can arise here.
                            mTscHSafetyPLC.SoftwareVersion = readFirmwareVersion;
                        }
                    }
                }
                // check version number
                const int MaxVersionNumber = 0xFFFF;
                // Accepts 0 to 0xFFFF inclusive at every level. For example, 65535 passes, while
                // 65536 or -1 reaches the else branch and adds the error. The empty then-branch
                // leaves the result untouched.
                if (-1 != mTscHSafetyPLC.VersionNumber && mTscHSafetyPLC.VersionNumber >= 0 &&
                    mTscHSafetyPLC.VersionNumber <= MaxVersionNumber)
                {
                }
                else
                {
                    TargetSystemErrorListTask targetSystemTasks = new TargetSystemErrorListTask(
                        Resources.ProjectConfigVerification_InvalidVersionNumber,
                        TaskErrorCategory.Error,
                        "verifyTargetSystem",
                        mSafetyProjectNode);
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(targetSystemTasks);
                    result = VerificationResult.Invalid;
                }

                // A target that lists supported local I/O configurations needs at least one local
                // safety alias device. This is checked at every verification level.
                if ( !mTscHSafetyPLC.SupportedLocalIOAliasDeviceConfigurations.IsEmpty &&
                     (mTsc.LocalSafetyAliasDevices.Count == 0)
                   )
                {
                    TargetSystemErrorListTask targetSystemTasks = new TargetSystemErrorListTask(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyTargetSystem_VerifyLocalAliasDevice,
                                                                                                 TaskErrorCategory.Error,
                                                                                                 "verifyTargetSystem",
                                                                                                 mSafetyProjectNode);

                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(targetSystemTasks);
                    result = VerificationResult.Invalid;
                }

                return result;
            }

            /// <summary>
            /// Compares the target system's System Manager tree item with the stored configuration:
            /// its enabled state, its name, and the AMS address read from its XML. It returns Valid
            /// without any check for external targets, for an object id of -1, or when the lookup
            /// yields null. Along the way it replaces mTargetDeviceTreeItem with the item's XML,
            /// which VerifySdsConfiguration later reads for the local I/O module-ident check.
            /// </summary>
            public VerificationResult VerifySysManConsistency()
            {
                VerificationResult result = VerificationResult.Valid;
                if (!mTscHSafetyPLC.IsExternal && -1 != mTsc.TargetSystemObjectId)
                {
                    try
                    {
                        // Looks the item up by id, with 0 as the first argument. Any exception
                        // from here to the end of the block, including from the lookup or from
                        // loading the XML, is reported as a missing target system.
                        ITcSmTreeItem model = mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, mTsc.TargetSystemObjectId);
                        // A null item passes unchecked and leaves mTargetDeviceTreeItem as it was.
                        if (null != model)
                        {
                            // Any non-zero Disabled value counts as disabled.
                            if (model.Disabled != 0)
                            {
                                string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemDisable;
                                AddToTargetSystemErrorList(content, TaskErrorCategory.Error, "verifyProcessImage", mSafetyProjectNode);
                                result = VerificationResult.Invalid;
                            }
                            // The System Manager item name must equal the stored
                            // TargetSystemObjectName exactly.
                            if (model.Name != mTscHSafetyPLC.TargetSystemObjectName)
                            {
                                string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySysManConsistency_SaveTargetSystemNotMatch;
                                AddToTargetSystemErrorList(content, TaskErrorCategory.Error, "verifyProcessImage", mSafetyProjectNode);
                                result = VerificationResult.Invalid;
                            }

                            // The full tree-item XML is kept in the field, so the later SDS check
                            // can select module nodes from it without a second lookup.
                            string targetDeviceXml = model.ProduceXml(true);
                            mTargetDeviceTreeItem = new XmlDocument();
                            mTargetDeviceTreeItem.LoadXml(targetDeviceXml);
                            // Both values stay null when the AmsAddress element or its text is
                            // missing, or when the text does not parse. A null here then counts as
                            // a mismatch against a configured address.
                            AmsNetId amsNetId = null;
                            int? amsPort = null;
                            // Only the first AmsAddress under the EtherCAT element of the root
                            // TreeItem is read.
                            XmlNode amsAddressElement = mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                            if (null != amsAddressElement)
                            {
                                XmlText amsNetIdNode = amsAddressElement.SelectSingleNode("AmsNetId/text()") as XmlText;
                                if (null != amsNetIdNode && !string.IsNullOrWhiteSpace(amsNetIdNode.Value) && AmsNetId.TryParse(amsNetIdNode.Value, out AmsNetId theAmsNetId))
                                {
                                    amsNetId = theAmsNetId;
                                }
                                XmlText amsPortNode = amsAddressElement.SelectSingleNode("AmsPort/text()") as XmlText;
                                if (null != amsPortNode && !string.IsNullOrWhiteSpace(amsPortNode.Value) && int.TryParse(amsPortNode.Value, out int corAmsPort))
                                {
                                    amsPort = corAmsPort;
                                }
                            }
                            // The address held in the System Manager tree must equal the AmsNetId
                            // stored in the configuration.
                            if (amsNetId != mTscHSafetyPLC.AmsNetId)
                            {
                                string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsNetId;
                                AddToTargetSystemErrorList(content, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                                result = VerificationResult.Invalid;
                            }
                            // A null amsPort never equals the configured int port, so a missing or
                            // non-numeric AmsPort always yields this error.
                            if (amsPort != mTscHSafetyPLC.AmsPort)
                            {
                                string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsPort;
                                AddToTargetSystemErrorList(content, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                                result = VerificationResult.Invalid;
                            }
                        }
                    }
                    catch
                    {
                        // Errors added before the exception stay in the list, and this error is
                        // added as well.
                        string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemNotExist;
                        AddToTargetSystemErrorList(content, TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                        result = VerificationResult.Invalid;
                    }
                }
                // Valid unless at least one of the checks above failed.
                return result;
            }

            /// <summary>
            /// Verifies a given safety application structure.
            /// </summary>
            /// <param name="verLevel">The verification level for the configuration.</param>
            /// <returns><b>VerificationResult.Valid</b> if successful, otherwise <b>VerificationResult.Invalid</b>.</returns>
            public override VerificationResult VerifySdsConfiguration(VerificationLevel verLevel)
            {
                // Starts from the base SDS verification. Errors below set the result to Invalid;
                // warnings leave it unchanged.
                VerificationResult result = base.VerifySdsConfiguration(verLevel);

                // Custom FSoE
                foreach (SafetyAliasDevice safetyAliasDevice in mTsc.SafetyAliasDevices.Where(i => i.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave))
                {
                    // Each FSoE slave alias device has its safe-address setting checked, and the
                    // outcome is combined into the result.
                    result &= VerifyAliasDeviceDynamicPortionSafeAddressSetting(safetyAliasDevice);
                }

                foreach (AliasDevice aliasDevice in mSafetyProjectNode.AliasDeviceDirectory.AliasDevices)
                {
                    // A usage count of 0 means no part of the project references the device's
                    // SdsId.
                    int usageCounter = GetUsageCounter(aliasDevice.SdsId);
                    if (usageCounter == 0)
                    {
                        // Unused non-Standard devices that are not linked locally are an error.
                        // Standard or locally linked ones get only a warning with the same text.
                        if (aliasDevice.Type.Type != AliasDeviceTypeEnum.Standard && aliasDevice.LinkingMode != LinkingModeEnum.Local)
                        {
                            string text = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceNotConnected, aliasDevice.Name);
                            this.AddSdsConfigurationError(text, "sdsConfigurationVerificationNotMapped", aliasDevice,
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                            result = VerificationResult.Invalid;
                        }
                        else
                        {
                            string text = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceNotConnected, aliasDevice.Name);
                            this.AddSdsConfigurationWarning(text, "sdsConfigurationVerificationNotMapped", aliasDevice,
                                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                        }
                    }
                }

                // New IO mapping handling
                // 1. Resolve mChnDict to the IAliaseDeviceIO instances
                // 2. Create a dictionary which maps the IAliasDeviceIO instances to an array of used objects in the HSafetyPLC
                Dictionary<Tuple<int, int, bool, int>, IAliasDeviceIO> resolvedChnDict = new Dictionary<Tuple<int, int, bool, int>, IAliasDeviceIO>();
                Dictionary<IAliasDeviceIO, List<object>> ioDictionary = new Dictionary<IAliasDeviceIO, List<object>>();
                foreach (KeyValuePair<Tuple<int, int, bool, int>, List<object>> item in this.mChnDict)
                {
                    int moduleBusPosition = item.Key.Item1;
                    int channel = item.Key.Item2;
                    bool isIn = item.Key.Item3;
                    int index = item.Key.Item4;
                    IoDirection ioDirection = isIn ? IoDirection.In : IoDirection.Out;
                    int formatedChannel = channel - 1;
                    IAliasDeviceIO theIo = mIoResolver.Resolve(ioDirection, moduleBusPosition, formatedChannel, index);
                    if (null != theIo)
                    {
                        resolvedChnDict.Add(item.Key, theIo);
                        if (!ioDictionary.ContainsKey(theIo))
                        {
                            ioDictionary.Add(theIo, new List<object>());
                        }
                        ioDictionary[theIo].AddRange(item.Value);
                    }
                }

                // 3. Iterate the MultipleTimesUsedChannels property which contains all IO instances which are used
                // more than once.
                foreach (Tuple<int, int, bool, int> item in this.MultipleTimesUsedChannels)
                {
                    int moduleBusPosition = item.Item1;
                    int channel = item.Item2;
                    bool isIn = item.Item3;
                    int index = item.Item4;
                    if (!isIn)
                    {
                        // this if is a workaround and forces the logic not to be executed for inputs
                        // If this is never a problem for inputs it may be kept as it is. In case the condition is removed the resulting list should be checked (sorted).
                        IoDirection ioDirection = isIn ? IoDirection.In : IoDirection.Out;
                        // Channel keys are one-based while the resolver takes zero-based channels;
                        // for example, channel 1 resolves as 0. GetUsage below still receives the
                        // one-based value.
                        int formatedChannel = channel - 1;
                        IAliasDeviceIO theIo = mIoResolver.Resolve(ioDirection, moduleBusPosition, formatedChannel, index);
                        // An output used more than once that resolves to an I/O makes the whole
                        // result Invalid, even if none of its usages produces a message. Channels
                        // that don't resolve are passed over.
                        if (null != theIo)
                        {
                            result = VerificationResult.Invalid;
                            // Each usage of the channel is reported at its owner: SAL variables in
                            // their safety application file, global variables in their global
                            // variable list file.
                            foreach (object currentUsageObject in this.GetUsage(moduleBusPosition, channel, isIn, index))
                            {
                                if (currentUsageObject is FenteFen.SALDesigner.SafetyApplicationLanguage.Variable)
                                {
                                    FenteFen.SALDesigner.SafetyApplicationLanguage.Variable appVariable =
                                        currentUsageObject as FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
                                    // Variables without a Store produce no message.
                                    if (appVariable.Store != null)
                                    {
                                        SafetyApplication parentSafetyAppliction = appVariable.SafetyApplication;
                                        SafetyFileNode applicationFileNode = null;
                                        if (null != parentSafetyAppliction)
                                        {
                                            // The file node stays null when the variable has no
                                            // parent application, and the message then shows an
                                            // empty file name.
                                            applicationFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(parentSafetyAppliction);
                                        }
                                        // Only the caption's name without extension is shown; for
                                        // example, a caption "App.ext" gives "App".
                                        string applicationFileNodeCaption = (null != applicationFileNode) ? Path.GetFileNameWithoutExtension(applicationFileNode.Caption) : string.Empty;
                                        string content = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VariableInUsed,
                                            appVariable.GetDisplayName(), mIoResolver.ToString(theIo), applicationFileNodeCaption);
                                        this.AddSafetyApplicationError(content, applicationFileNode, appVariable, parentSafetyAppliction);
                                    }
                                }
                                else if (currentUsageObject is Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable)
                                {
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable globalVariable =
                                        currentUsageObject as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable;
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList globalVariableListe = globalVariable.GlobalVariableList;
                                    SafetyFileNode fileNode = null;
                                    // The file node stays null when the directory or the
                                    // variable's list is missing. The ?. in the message keeps
                                    // formatting from failing on a missing list.
                                    if (null != mSafetyProjectNode.GlobalVariablesDirectory && null != globalVariableListe)
                                    {
                                        fileNode = mSafetyProjectNode.GlobalVariablesDirectory.GetFileNode(globalVariable.GlobalVariableList) as SafetyFileNode;
                                    }
                                    GlobalVariableErrorTask taskItem = new GlobalVariableErrorTask(string.Format(
                                        ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_GlobalVariableInUsed,
                                        globalVariable.GetDisplayName(), mIoResolver.ToString(theIo), globalVariableListe?.VariableContainerName),
                                        TaskErrorCategory.Error, "globalVariablesVerification", fileNode, globalVariable, new object[0]);

                                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(taskItem);
                                }
                            }
                        }
                    }
                }

                // Verify that the local aliasdevice can be used as local io device
                List<AliasDevice> localAliasDevice = new List<AliasDevice>();
                // Local safety alias devices come first, then local standard ones. This order
                // decides which device is at index 0 and receives the single error markers below.
                localAliasDevice.AddRange(mTsc.LocalSafetyAliasDevices);
                localAliasDevice.AddRange(mSafetyProjectNode.AliasDeviceDirectory.LocalStandardAliasDevices);

                foreach (AliasDevice aliasDevice in localAliasDevice)
                {
                    // Each local device is checked on its own type, independently of the
                    // combination check that follows.
                    if (this.mTscHSafetyPLC.CanBeUsedAsLocalIODevice(aliasDevice.Type) == false)
                    {
                        string content = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VerifyLocalIO, aliasDevice.Name);
                        this.AddSdsConfigurationError(content, "sdsConfigurationVerification", aliasDevice,
                            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                        result = VerificationResult.Invalid;
                    }
                }

                // Verify the different dynamic configurations.
                if (this.mTscHSafetyPLC.SupportedLocalIOAliasDeviceConfigurations != null &&
                    localAliasDevice.Count > 0)
                {
                    // Builds one configuration from the types of all local alias devices. The
                    // target must support this combination as a whole; ignoreOrder lets the listed
                    // order differ.
                    TargetSystemConfig.LocalIOAliasDeviceConfiguration localIoConfiguration = new TargetSystemConfig.LocalIOAliasDeviceConfiguration(
                        from alias in localAliasDevice select alias.Type);

                    if (this.mTscHSafetyPLC.SupportedLocalIOAliasDeviceConfigurations.Contains(
                        localIoConfiguration, out TargetSystemConfig.LocalIOAliasDeviceConfigurations resultingSetting, ignoreOrder: true) == false)
                    {
                        string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_LocalIONotSupport;

                        foreach (AliasDevice aliasDevice in localAliasDevice)
                        {
                            // Only the first device has an error marker
                            if (localAliasDevice.IndexOf(aliasDevice) == 0)
                            {
                                // Only the first local device gets the marker, so an unsupported
                                // combination yields one error entry.
                                this.AddSdsConfigurationError(content, "sdsConfigurationVerification", aliasDevice,
                                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                                result = VerificationResult.Invalid;
                            }
                        }
                    }

                    // mTargetDeviceTreeItem holds the XML stored by VerifySysManConsistency.
                    // Without CompleteHardware, for external targets, or when no XML has been
                    // loaded, the module-ident check is skipped.
                    if (this.mTargetDeviceTreeItem != null &&
                        this.mTscHSafetyPLC.IsExternal == false &&
                        verLevel.HasFlag(VerificationLevel.CompleteHardware))
                    {
                        // An exception from the XPath query or from parsing ends this check
                        // without a message; errors already added stay in the list.
                        try
                        {
                            // Select the proper alias device module node
                            XmlNodeList aliasDeviceNotes = mTargetDeviceTreeItem.SelectNodes(this.GetPathToVerifyDeviceModuleIdentAgainstLocalSafetyAliasdevice());

                            // Collects the module idents found at the path returned by
                            // GetPathToVerifyDeviceModuleIdentAgainstLocalSafetyAliasdevice.
                            List<int> aliasDevicesType = new List<int>();

                            foreach (XmlNode aliasNode in aliasDeviceNotes)
                            {
                                string possibleIdent = aliasNode.InnerText;
                                int ident = 0;
                                // Texts accepted by TryParseHexDecValue are kept as integers;
                                // other texts are dropped without a message.
                                if (StringParsing.TryParseHexDecValue(possibleIdent, out ident))
                                {
                                    aliasDevicesType.Add(ident);
                                }
                            }

                            string content = ErrorLists.TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceUseAsLocalIONotSupport;

                            foreach (AliasDevice aliasDevice in localAliasDevice)
                            {
                                // Each local device whose Type.SubType is missing from the idents
                                // adds an error, always attached to the first local device. Two
                                // unmatched devices therefore give two entries on that one device.
                                if (!aliasDevicesType.Contains(aliasDevice.Type.SubType))
                                {
                                    this.AddSdsConfigurationError(content, "sdsConfigurationVerification", localAliasDevice[0],
                                        Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                                    result = VerificationResult.Invalid;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Collects the SdsIds of backup/restore entries that have ReadProjectCrcFromMaster
                // set; duplicate ids collapse in the set.
                System.Collections.Generic.HashSet<int> sdsIdsRequiringCrcFromMaster = new System.Collections.Generic.HashSet<int>(
                    from x in mTscHSafetyPLC.SafetyAliasDeviceBackupRestoreObjectList where x.ReadProjectCrcFromMaster select x.SdsId);

                // Each custom FSoE alias device of the target system gets at most one message.
                // Only an ambiguous counterpart makes the result Invalid; the other cases are
                // warnings.
                foreach (CustomFsoeAliasDevice customFsoeAliasDevice in this.mTscHSafetyPLC.SafetyAliasDevices.OfType<CustomFsoeAliasDevice>())
                {
                    // A null message means nothing is reported. Every branch that sets a message
                    // also sets its category.
                    string errorMessage = null;
                    TaskErrorCategory errorCategory = TaskErrorCategory.Message;

                    if (Guid.Empty != customFsoeAliasDevice.CustomFsoeConnectionGuid)
                    {
                        // Determine multiSettingId of ourselves.
                        int theMultiSettingId = this.mTscHSafetyPLC.MultiSettingId < 1 ? 1 : this.mTscHSafetyPLC.MultiSettingId;

                        // Create an instance of parameter object for method invocation.
                        CustomFsoeAliasDeviceAutoLinkingInfo autoLinkingInfo = new CustomFsoeAliasDeviceAutoLinkingInfo()
                        {
                            CustomFsoeAliasDevice = customFsoeAliasDevice, MultiSettingId = theMultiSettingId
                        };

                        // Determine all possible counterparts
                        List<CustomFsoeAliasDeviceAutoLinkingInfo> linkedCounterParts;
                        // The lookup uses MultiSettingId clamped to at least 1; for example, 0 or
                        // -1 become 1, and 3 stays 3.
                        customFsoeAliasDevice.AutoLinkingHelper.GetLinkedCounterParts(autoLinkingInfo, out linkedCounterParts);
                        // More than one linked counterpart for the same connection GUID is an
                        // error.
                        if (linkedCounterParts != null && linkedCounterParts.Count > 1)
                        {
                            // something went wrong.
                            errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndMultipleCounterPartsFound, customFsoeAliasDevice.Name);
                            errorCategory = TaskErrorCategory.Error;
                            result = VerificationResult.Invalid;
                        }
                        else if (linkedCounterParts == null || linkedCounterParts.Count == 0)
                        {
                            // With no counterpart, an FSoE slave that reads its project CRC from
                            // the master gets the more specific warning naming that option; other
                            // devices get the general warning. Exactly one counterpart produces no
                            // message.
                            if (ConnectionTypeAndModeEnum.FSoE_slave == customFsoeAliasDevice.ConnectionTypeAndMode && sdsIdsRequiringCrcFromMaster.Contains(customFsoeAliasDevice.SdsId))
                            {
                                // Nothing found, but ReadProjectCrcFromMaster of this alias device instance is activated
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndReadCrcFromMasterButNoCounterPartFound, Resources.TargetSystem_BackupRestore_ReadProjectCrcFromMaster, customFsoeAliasDevice.Name);
                                errorCategory = TaskErrorCategory.Warning;
                            }
                            else
                            {
                                errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidButNoCounterPartFound, customFsoeAliasDevice.Name);
                                errorCategory = TaskErrorCategory.Warning;
                            }
                        }
                    }
                    else if (ConnectionTypeAndModeEnum.FSoE_slave == customFsoeAliasDevice.ConnectionTypeAndMode && sdsIdsRequiringCrcFromMaster.Contains(customFsoeAliasDevice.SdsId))
                    {
                        // We do not have a connectionGuid at all. In this cae there cannot be a valid counterpart, because
                        // counterparts are determiend by means of a valid connection guid. So we only need to ask here whehter
                        // that tick box is set. If yes, we can immediately issue a warning.
                        errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_NoConnectionGuidButReadBackupRestoreCrcFromMaster, Resources.TargetSystem_BackupRestore_ReadProjectCrcFromMaster, customFsoeAliasDevice.Name);
                        // Without a connection GUID, only an FSoE slave reading its CRC from the
                        // master is warned about; other devices get no message.
                        errorCategory = TaskErrorCategory.Warning;
                    }

                    if (errorMessage != null)
                    {
                        // The message appears on the alias device's linking tab with the chosen
                        // category.
                        this.AddToAliasDeviceErrorList(errorMessage, errorCategory, "sdsConfigurationVerification", customFsoeAliasDevice,
                            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                    }
                }

                return result;
            }
        }
    }
}
