/*
 * Checks an EL6910 safety project before download and builds the checker that verifies its
 * variables. The size check reads the start addresses of sync managers Sm2 to Sm5 from the
 * device's XML tree item and compares the gaps between them with the Rx, Tx and safety data sizes.
 * Other checks reject more than one published safe timer output and test each TwinSAFE group's
 * passification, customization and analog start settings. Each verify method starts from Valid,
 * writes one error list entry per failed rule and keeps going, so a single run can report several
 * problems. The variable constraints checker is built in two steps: a common set of reporters,
 * resolvers and constraints, then one of two direct-mapping sets chosen by whether the device
 * lists supported local I/O alias device configurations.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for EL6910.
    /// Inherits from TargetSystemConfigHSafetyPLC.
    /// </summary>
    public partial class TargetSystemConfigEL6910: TargetSystemConfigHSafetyPLC
    {
        #region Verification

        protected partial class VerifierEL6910 : TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC
        {
            /// <summary>
            /// Verifies whether Sync Manager Storage Areas are sufficiently dimensioned
            /// </summary>
            /// <param name="verLevel">verification level</param>
            /// <param name="rxpdoSize">RxPDO size</param>
            /// <param name="txpdoSize">TxPDO size</param>
            /// <returns>Verification result</returns>
            protected VerificationResult VerifySyncManagerStorageAreaSizesIncludeProfiSafe(VerificationLevel verLevel, int rxpdoSize, int txpdoSize)
            {
                // default value
                VerificationResult res = VerificationResult.Valid;

                // Sizes are checked only when a device tree item is present, the target is not
                // external and the caller asked for the CompleteHardware level. In every other
                // case the method returns Valid without writing anything to the error list.
                if (mTargetDeviceTreeItem != null && !mTscEL6910.IsExternal && verLevel.HasFlag(VerificationLevel.CompleteHardware))
                {
                    // Any exception while reading the XML or computing the sizes ends in the catch
                    // below. It is reported with the same message as a missing or unparsable start
                    // address.
                    try
                    {
                        // get start addresses
                        var Sm2StartAdrInPlc = (XmlElement)mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/ProcessData/Sm2/StartAddress");
                        // Each path starts at the TreeItem root, so a tree item with a different
                        // layout yields null here (SelectSingleNode returns null when nothing
                        // matches) and fails the check below instead of throwing.
                        var Sm3StartAdrInPlc = (XmlElement)mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/ProcessData/Sm3/StartAddress");
                        var Sm4StartAdrInPlc = (XmlElement)mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/ProcessData/Sm4/StartAddress");
                        var Sm5StartAdrInPlc = (XmlElement)mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/ProcessData/Sm5/StartAddress");

                        // These stay zero unless every TryParse below succeeds. They are read only
                        // in the else branch, where all four are known to hold parsed values.
                        ushort startAdrSm2InPlc = 0;
                        ushort startAdrSm3InPlc = 0;
                        ushort startAdrSm4InPlc = 0;
                        ushort startAdrSm5InPlc = 0;

                        // The condition short-circuits at the first missing node or bad value.
                        // ushort.TryParse accepts plain decimal digits only, so an address written
                        // in hex notation or above 65535 counts as a parsing error, just like a
                        // missing node.
                        if (Sm2StartAdrInPlc == null || Sm3StartAdrInPlc == null || Sm4StartAdrInPlc == null || Sm5StartAdrInPlc == null
                            || (!ushort.TryParse(Sm2StartAdrInPlc.InnerText, out startAdrSm2InPlc))
                            || !ushort.TryParse(Sm3StartAdrInPlc.InnerText, out startAdrSm3InPlc)
                            || !ushort.TryParse(Sm4StartAdrInPlc.InnerText, out startAdrSm4InPlc)
                            || !ushort.TryParse(Sm5StartAdrInPlc.InnerText, out startAdrSm5InPlc))
                        {
                            // unexpected parsing error
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm5StartAddress,
                                "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                            // No size comparison runs in this case, because the start addresses
                            // needed for them are unknown.
                            res = VerificationResult.Invalid;
                        }
                        else
                        {
                            // bytes needed for the alias devices, rounded up to whole bytes
                            var TxpdoInExtByteSize = ((int)mTsc.SafetyAliasDevices.Where(alias => alias.Direction == IoDirection.In).Sum(alias => alias.Size) + 7) / 8;
                            // available Safety Logic bytes on Rx/Tx side
                            int availByteRxSafe = (int)((mTscEL6910.mPROFIsafeReceiveMessagesOffset + (UInt32)1 - mTscEL6910.mReceiveMessagesOffset) & 0xFFFFFFFE/*MODULO 2*/);
                            // If restrictions in the SM are present and available safety bytes are larger than on SM
                            if ((rxpdoSize - availByteRxSafe) * 3 >= startAdrSm3InPlc - startAdrSm2InPlc)
                            {
                                // Rx rule with numbers: availByteRxSafe is (PROFIsafe receive
                                // offset + 1 - receive offset) with bit 0 cleared, so offsets 40
                                // and 10 give 31 with bit 0 cleared, which is 30. With rxpdoSize
                                // 50, the remaining 20 bytes times three is 60. Sm2 at 0x1000 and
                                // Sm3 at 0x1030 are 48 apart, and 60 >= 48, so this error is
                                // added.
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm2StartAddress,
                                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                                // The later checks still run after a failure, so every undersized
                                // area gets its own message in the same pass.
                                res = VerificationResult.Invalid;
                            }
                            // Tx rule: the bits of all input-direction alias devices are summed
                            // and rounded up to bytes; for example, 13 bits give (13 + 7) / 8 = 2
                            // bytes. The rest of txpdoSize, times three, must be strictly less
                            // than the gap from Sm3 to Sm4.
                            if ((txpdoSize - TxpdoInExtByteSize) * 3 >= startAdrSm4InPlc - startAdrSm3InPlc)
                            {
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm3StartAddress,
                                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                                res = VerificationResult.Invalid;
                            }
                            // Sm4 and Sm5 are checked only when there are Rx safety bytes or input
                            // alias device bytes. When both are zero, their placement is not
                            // limited here.
                            if (availByteRxSafe > 0 || TxpdoInExtByteSize > 0)
                            {
                                // The Rx safety bytes times three must be strictly less than the
                                // gap from Sm4 to Sm5. For example, 30 bytes give 90, so the gap
                                // must be at least 91.
                                if (availByteRxSafe * 3 >= startAdrSm5InPlc - startAdrSm4InPlc)
                                {
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm4StartAddress,
                                        "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                                    res = VerificationResult.Invalid;
                                }
                                // Sm5 has no following sync manager, so its area is bounded by the
                                // fixed end address 0x3000. With 2 Tx bytes the product is 6, so
                                // Sm5 must start at 0x3000 - 7 or lower.
                                if (TxpdoInExtByteSize * 3 >= 0x3000 - startAdrSm5InPlc)
                                {
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm5StartAddress,
                                        "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                                    res = VerificationResult.Invalid;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // The parse error message from above is reused here, so the entry does not
                        // show which step threw.
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm5StartAddress,
                            "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
                        res = VerificationResult.Invalid;
                    }
                }

                // Invalid if any check failed. Each failure has already been written to the error
                // list by then.
                return res;
            }

            /// <summary>
            /// Verifies the SDS local I/O alias device timers configuration.
            /// </summary>
            /// <returns>Result: Valid and Invalid</returns>
            protected override VerificationResult VerifySdsConfigurationSafeTimers()
            {
                // Starts as Valid and changes only when more than one safe timer output is found
                // below.
                VerificationResult res = VerificationResult.Valid;

                // Collects every output I/O flagged as a safe timer, but only from alias devices
                // that publish a safe timer. The query is deferred, so it is evaluated once by
                // Count and again by the loop below.
                var outputs = from alias in mTsc.SafetyAliasDevices
                              where alias.PublishesSafeTimer
                              from io in alias.IOs
                              where io.Direction == IoDirection.Out && io.IsSafeTimer
                              select io;

                // Zero or one published safe timer output is accepted; only two or more count as a
                // conflict.
                bool invalidTscConfigurationsFound = outputs.Count() > 1;
                if (invalidTscConfigurationsFound)
                {
                    // Every conflicting output gets an entry, not just the extra ones, so all
                    // places involved are listed.
                    foreach (var output in outputs)
                    {
                        // The bit offset is shown as byte.bit; for example, offset 19 is printed
                        // as 2.3.
                        int bitOffs = output.BitOffsData;

                        // add specific error to error list
                        SDSErrorListTask task = new SDSErrorListTask(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySdsConfigurationSafeTimers, output.Name, string.Format("{0}.{1}", bitOffs / 8, bitOffs % 8), output.AliasDevice.Name),
                            TaskErrorCategory.Error, "sdsConfigurationVerification", output.AliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ProcessImageTab);
                        // The task is given the alias device and the process image tab type along
                        // with the formatted message, unlike the plain messages used by the size
                        // check.
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                    }
                }

                // The outcome is folded into res with &=, the same pattern used later for the
                // group run input result.
                res &= !invalidTscConfigurationsFound ? VerificationResult.Valid : VerificationResult.Invalid;
                return res;
            }

            /// <summary>
            /// Creates common EL6910 based variable constraints checker.
            /// </summary>
            /// <param name="variableContainer">Variable container.</param>
            /// <param name="variableContainerFileNode">Variable container file node.</param>
            /// <param name="variableContainerName">Variable container name.</param>
            /// <param name="reportAliasDeviceIoUsageAction">Alias device I/O reporting action.<br/>
            /// [0]: Index of alias device.<br/>
            /// [1]: Index of alias device I/O.<br/>
            /// [2]: Flag indicating whether outside container or not.<br/>
            /// [3]: Index in index range.<br/>
            /// [4]: Index object in object row usage.</param>
            /// <returns>Common EL6910 based variable constraints checker.</returns>
            protected IVariableConstraintsChecker CreateEL6910BasedCommonVariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName, Action<int, int, bool, int, object> reportAliasDeviceIoUsageAction)
            {
                // All three container arguments are required. A null one throws
                // ArgumentNullException before any checker or reporter is created.
                if (variableContainer == null)
                {
                    throw new ArgumentNullException("variableContainer");
                }

                // The file node is handed to the checker and to both the local and the global
                // reporter built below.
                if (variableContainerFileNode == null)
                {
                    throw new ArgumentNullException("variableContainerFileNode");
                }

                // The name is passed to the checker as given; only null is rejected.
                if (variableContainerName == null)
                {
                    throw new ArgumentNullException("variableContainerName");
                }

                // init checker
                IVariableConstraintsChecker variableChecker = new VariableConstraintsChecker(variableContainer, variableContainerFileNode, variableContainerName, this.AddUsage);

                #region Build var usage reporters (local)
                // report usages (local)
                variableChecker.AddReporter(
                    new LocalVariableConstraintCheckReporter(mSafetyProjectNode.ErrorListHandler, "singleTSGroupVerification", variableContainerFileNode));
                #endregion

                #region Build var usage reporters (global)
                // report usages (global)
                variableChecker.AddReporter(
                    new GlobalVariableConstraintCheckReporter(mSafetyProjectNode.ErrorListHandler, "globalVariablesVerification", variableContainerFileNode));
                #endregion

                #region Build var usage resolvers (local)
                // resolve usages (local)
                variableChecker.AddResolver(new LocalVarAliasDeviceIoUsageObjectResolver())
                    .AddResolver(new LocalVarFbPortUsageObjectResolver())
                    .AddResolver(new LocalVarGroupPortUsageObjectResolver());
                #endregion

                #region Build var usage resolvers (global)
                // resolve usages (global)
                variableChecker.AddResolver(new GlobalVarAliasDeviceIoUsageObjectResolver())
                    .AddResolver(new GlobalVarFbPortUsageObjectResolver())
                    .AddResolver(new GlobalVarGroupPortUsageObjectResolver());
                #endregion

                #region Build var usage constraints (single var)
                // resolution/availability/direction constraints
                variableChecker.AddConstraint(new AliasDeviceIoCanBeResolvedCheck())
                    .AddConstraint(new FbPortCanBeResolvedCheck())
                    .AddConstraint(new GroupPortCanBeResolvedCheck())
                    .AddConstraint(new AliasDeviceIoDirectionCheck())
                    .AddConstraint(new FbPortDirectionCheck())
                    .AddConstraint(new GroupPortDirectionCheck());

                // I/O type constraints
                variableChecker.AddConstraint(new AliasDeviceIoDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
                    .AddConstraint(new FbPortDataTypeMatchesFbPortDataTypeCheck(false))
                    .AddConstraint(new FbPortDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
                    .AddConstraint(new GroupPortDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
                    .AddConstraint(new GroupPortDataTypeMatchesFbPortDataTypeCheck(true))
                    .AddConstraint(new GroupPortDataTypeMatchesGroupPortDataTypeCheck(true));

                // SafeTimer constraints
                variableChecker.AddConstraint(new SafeTimerOutputIsAssignedCheck());

                // run input constraint
                variableChecker.AddConstraint(new GroupPortSupportedCheck(TwinSAFEGroupAliasPortType.RunInput, inpPortOptional: false));
                #endregion

                #region Build var usage constraints (multiple vars)
                // other constraints (global)
                variableChecker.AddConstraint(new GlobalVariableCCompliantNameCheck())    // C naming convention
                    .AddConstraint(new GlobalVariableReferenceExistsAtFbPortCheck())      // usage of vars in FBs (must always be used)
                    .AddConstraint(new GlobalVariableReferenceExistsAtGroupPortCheck())   // usage of vars in groups/devices
                    .AddConstraint(new GlobalVarNumberOfAssignmentAndUsagesCheck());      // assignment and usages (@var in edit window and in safety editor internal database)

                // execution order
                variableChecker.AddConstraint(new GlobalVariableOrderOfExecutionCheck());

                // wiring constraints

                // safe inputs: special inputs -> FB inputs 
                variableChecker.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.CycleTimeExpectedInput))
                    .AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Input))
                    .AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Input))
                    .AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Input));

                // safe outputs: control outputs -> FB outputs 
                variableChecker.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Output))
                    .AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Output))
                    .AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Output));

                // FbPort (Standard In) -> Groups
                variableChecker.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.Standard_In));

                // FbPort (Standard Out) -> Groups
                variableChecker.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.Standard_Out));

                // GroupPort (ExternalSafe 1bit) -> GroupPort (ExternalSafe 1bit)
                variableChecker.AddConstraint(new GroupPortConnectedToGroupPortCheck());

                // GroupPort (module fault input) -> Alias device IO (external standard)
                variableChecker.AddConstraint(new GroupPortConnectedToStandardIoCheck(TwinSAFEGroupAliasPortType.ModuleFaultInput));

                // GroupPort -> GroupPort of other groups
                variableChecker.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.ModuleFaultInput, allowedToConnectToTwinSafePlc: false))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.CycleTimeExpectedInput, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.Standard_Out, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.Standard_In, allowedToConnectToTwinSafePlc: true));

                // GroupPort -> GroupPort of same group
                variableChecker.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.ModuleFaultInput, allowedToConnectToTwinSafePlc: false))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.CycleTimeExpectedInput, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Input, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_2_or_4_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_2_or_4_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.AnalogSafe_1_of_2_Output, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.Standard_Out, allowedToConnectToTwinSafePlc: true))
                    .AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.Standard_In, allowedToConnectToTwinSafePlc: true));

                // GroupPort (module fault input) -> Alias device IO (local input)
                variableChecker.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.ModuleFaultInput));

                // FbPort (Standard Out) -> GroupPort (Standard In)
                variableChecker.AddConstraint(new StandardAliasDeviceOutputNotAssignedByAliasDeviceInputCheck());

                // if are not dynamically checkable, we are constrained to not register a group port connection
                if (!mTscEL6910.IsSupportedGroupInputModuleFault)
                {
                    // Only devices that cannot check the module fault input dynamically get this
                    // extra constraint, with the port marked as not optional. The RunInput port
                    // gets the same kind of check for every device, earlier in this method.
                    variableChecker.AddConstraint(new GroupPortSupportedCheck(TwinSAFEGroupAliasPortType.ModuleFaultInput, inpPortOptional: false));
                }
                #endregion

                // The checker holds two reporters, three local and three global resolvers and the
                // common constraints. It was built with this verifier's AddUsage as its callback.
                // CreateVariableConstraintsChecker adds one direct-mapping set on top of it.
                return variableChecker;
            }

            /// <summary>
            /// Adds direct mapping forbidden checks to passed variable constraints checker.
            /// </summary>
            /// <param name="variableChecker">Variable constraints checker.</param>
            /// <returns>Direct mapping forbidden variable constraints checker.</returns>
            protected IVariableConstraintsChecker AddDirectMappingForbiddenChecks(IVariableConstraintsChecker variableChecker)
            {
                // A null checker throws. Otherwise the constraints are added to the passed checker
                // itself, and the same instance is returned.
                if (variableChecker == null)
                {
                    throw new ArgumentNullException("variableChecker");
                }

                // Used when the device lists no supported local I/O alias device configurations.
                // Standard inputs must not drive safe outputs directly (flags false, false), and
                // the external safe and logic-internal wiring rules are added alongside.
                variableChecker.AddConstraint(new SafeOutputNotAssignedByStandardInputCheck(false, false)) // direct mapping of standard input is NOT allowed and must be detected
                    .AddConstraint(new ExternalSafeIoConnectedToSameGroupsExternalSafeIoCheck())    // ExternalSafeIo inputs must be PLC internally connected to ExternalSafeIo outputs
                    .AddConstraint(new ExternalSafeIoConnectedToOtherGroupsExternalSafeIoCheck())   // ExternalSafeIo inputs must be PLC externally connected to ExternalSafeIo outputs
                    .AddConstraint(new LogicInternalIoNotAssignedByLogicInternalIoCheck())          // no connection from LogicInternalIn to LogicInternalOut
                    .AddConstraint(new LogicInternalStandardIoConnectedToExternalSafeIoCheck())     // Logic internal Std I/O must be PLC internally connected to ExternalSafeIo outputs
                    .AddConstraint(new LogicInternalInputConnectedToStandardOutputCheck());         // Logic internal input must be PLC internally connected to Standard_Out output

                // The same instance that was passed in, now carrying the six extra constraints.
                return variableChecker;
            }

            /// <summary>
            /// Adds direct mapping allowing checks to passed variable constraints checker.
            /// </summary>
            /// <param name="variableChecker">Variable constraints checker.</param>
            /// <returns>Direct mapping allowing variable constraints checker.</returns>
            protected IVariableConstraintsChecker AddDirectMappingAllowingChecks(IVariableConstraintsChecker variableChecker)
            {
                // A null checker throws. The constraint is added to the passed checker in place,
                // and that instance is returned.
                if (variableChecker == null)
                {
                    throw new ArgumentNullException("variableChecker");
                }

                // Only this one constraint is added, with both flags true where the forbidden set
                // uses false, false. None of the five wiring constraints from the forbidden set
                // are added in this variant.
                variableChecker.AddConstraint(new SafeOutputNotAssignedByStandardInputCheck(true, true)); // direct mapping of standard input is allowed and must not be detected

                return variableChecker;
            }

            /// <summary>
            /// Creates the variable constraints checker for the EL6910.
            /// </summary>
            /// <param name="variableContainer">Variable container.</param>
            /// <param name="variableContainerFileNode">Variable container file node.</param>
            /// <param name="variableContainerName">Variable container name.</param>
            /// <param name="reportAliasDeviceIoUsageAction">Alias device I/O reporting action.</param>
            /// <returns>Variable constraints checker.</returns>
            protected override IVariableConstraintsChecker CreateVariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName, Action<int, int, bool, int, object> reportAliasDeviceIoUsageAction)
            {
                // init checker
                var variableChecker = CreateEL6910BasedCommonVariableConstraintsChecker(variableContainer, variableContainerFileNode, variableContainerName, reportAliasDeviceIoUsageAction);

                // build constraints based on allowed configurations
                if (mTscEL6910.SupportedLocalIOAliasDeviceConfigurations.IsEmpty)
                {
                    // The return value is ignored, because the constraints are already added to
                    // variableChecker in place.
                    AddDirectMappingForbiddenChecks(variableChecker);
                }
                else
                {
                    // A non-empty list of supported local I/O configurations selects the allowing
                    // set instead of the forbidden one.
                    AddDirectMappingAllowingChecks(variableChecker);
                }

                // Common constraints plus exactly one of the two direct-mapping sets.
                return variableChecker;
            }

            /// <summary>
            /// Verifies a single TwinSAFE group.
            /// </summary>
            /// <param name="sApp">Safety application.</param>
            /// <returns>Verification result.<br/>
            /// Valid   = Safety application valid.<br/>
            /// Invalid = Safety application invalid.</returns>
            protected override VerificationResult VerifySingleTwinSAFEGroup(SafetyApplication sApp)
            {
                // The base class verifies the group first. The EL6910 rules below then add their
                // own errors and set Invalid when one of them fails.
                VerificationResult res = base.VerifySingleTwinSAFEGroup(sApp);

                // The group's file node and its parent folder are looked up once. They are reused
                // for every error entry and for the alias device count. Either may be null; a null
                // folder or caption gives an empty caption string.
                SafetyFileNode hierarchyNode = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(sApp);
                SafetyFolderNode safetyFileFolder = hierarchyNode != null ? hierarchyNode.Parent as SafetyFolderNode : null;
                string safetyFileFolderCaption = safetyFileFolder != null && safetyFileFolder.Caption != null ? safetyFileFolder.Caption : string.Empty;

                string errStr = string.Empty;
                // The accepted range is 10000 to 60000 inclusive. The division check below runs
                // only for values inside that range.
                if (sApp.TimeoutPassificationAllowed < 10000 || sApp.TimeoutPassificationAllowed > 60000)
                {
                    // error: Timeout passification allowed must be in range 10000..60000 in EL6910
                    errStr = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_TimeoutPassificationAllowed;
                    // Each group error is attached to the group's file node and to the safety
                    // application model itself.
                    this.AddSafetyApplicationError(errStr, hierarchyNode, sApp);
                    res = VerificationResult.Invalid;
                }
                else
                {
                    // Dividing by ten and parsing the text as a ushort tests that the value is a
                    // multiple of ten. For example, 12340 gives "1234" and passes, while 12345
                    // gives "1234.5" and fails. Inside the accepted range the quotient is at most
                    // 6000, so size alone never makes it fail.
                    double resultOfShift = (sApp.TimeoutPassificationAllowed / 10d);
                    // the divided value must be a whole number fitting into a ushort
                    ushort testResult = 0;
                    if (!ushort.TryParse(resultOfShift.ToString(), out testResult))
                    {
                        errStr = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_DivisionResult;
                        this.AddSafetyApplicationError(errStr, hierarchyNode, sApp);
                        res = VerificationResult.Invalid;
                    }
                }

                // When passification is allowed, the group's folder must contain exactly one alias
                // device; zero or several both fail. The check is independent of the timeout check
                // above.
                if (sApp.PassificationAllowed && mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFileFolder).Count != 1)
                {
                    // error: Must have 1 alias device in folder
                    errStr = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_PassificationAllowed;
                    this.AddSafetyApplicationError(errStr, hierarchyNode, sApp);
                    res = VerificationResult.Invalid;
                }

                // Applies only when the device supports groups without function blocks and this
                // group is one of the models that have none.
                if (mTscEL6910.IsSupportedGroupWithoutFbs && mTscEL6910.ApplicationLanguage.GetAllModelsWithoutAnyFb().Contains(sApp))
                {
                    // groups without function blocks must not have any of these properties set
                    foreach (DomainPropertyInfo propInfo in new DomainPropertyInfo[] {
                        sApp.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.PassificationAllowedDomainPropertyId), 
                        sApp.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.PermamentDeactivationAllowedDomainPropertyId),
                        sApp.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.TemporaryDeactivationAllowedDomainPropertyId)})
                    {
                        // The type test guards the cast, so a property that is not boolean is
                        // skipped. Each property that is set adds its own error, naming the folder
                        // caption and the property's display name.
                        if (typeof(bool) == propInfo.PropertyType && (bool)propInfo.GetValue(sApp))
                        {
                            string tmpDescription = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_NoFunctionBlocksAndGroupCustomization
                                , safetyFileFolderCaption, propInfo.DisplayName);
                            this.AddSafetyApplicationError(tmpDescription, hierarchyNode, sApp);
                            res = VerificationResult.Invalid;
                        }
                    }
                }

                // Verifying analog function block inputs at start is rejected when the device
                // reports zero cyclic FRAM data length for this group.
                if (sApp.VerifyAnalogFBInputsIfStart && mTscEL6910.FramCyclicDataLengthOfGroup(sApp) == 0)
                {
                    // error: This is not allowed in this device
                    errStr = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_VerifyAnalogFBInputsIfStart;
                    this.AddSafetyApplicationError(errStr, hierarchyNode, sApp);
                    res = VerificationResult.Invalid;
                }

                // verify group run input 
                res &= VerifyGroupRunInput(sApp, hierarchyNode);

                // The run input result was folded in last, after every EL6910 rule above had
                // written its errors.
                return res;
            }

            /// <summary>
            /// Determines whether group run input should be verified
            /// </summary>
            /// <returns>true if has to be verified</returns>
            protected Boolean ShouldVerifyGroupRunInput()
            {
                // Verification is the default. It is skipped only when a TwinSAFE logic device or
                // module is known and reports that the group run input is optional. If no device
                // or module is set, the method returns true.
                bool verifyNow = true;
                if (mTscEL6910.mDeviceOrModuleTwinSAFELogic != null && mTscEL6910.mDeviceOrModuleTwinSAFELogic.IsSupportedGroupRunInportOptional)
                {
                    verifyNow = false;
                }
                return verifyNow;
            }
        }

        #endregion
    }
}
