/*
 * Computes the two-byte CRC values for an EL6900 safety project and checks a project against what
 * the EL6900 target accepts. The calculator lays the stored two-byte CRCs of the target
 * configuration end to end and passes the buffer to GetCrcCheckSumForProjectCrc. GetCrcCheckSum
 * computes a CCITT CRC built with the target's FSoE address and returns its two bytes swapped. The
 * verifier runs each base verification first and then adds EL6900 limits, warnings and a per-block
 * dispatch. Both nested classes read the CRC lists and settings through the
 * TargetSystemConfigEL6900 instance as they stand at call time.
 */
using System;
using System.Linq;

using EnvDTE;
using EnvDTE80;


using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
	{
		protected partial class CalculatorProjectCrcEL6900 : CalculatorProjectCrcHSafetyPLC
		{
			/// <summary>
			/// Copies the first two bytes of each stored connection data set CRC into one buffer,
			/// in list order, and returns the project-CRC checksum of it. With three entries the
			/// buffer is six bytes: entry 0 at offsets 0–1, entry 1 at 2–3, entry 2 at 4–5. An
			/// empty list gives a zero-length buffer. An entry shorter than two bytes makes
			/// Array.Copy throw; bytes beyond the second are ignored.
			/// </summary>
			public byte[] GetTwinSAFEConnectionDataSetsCRC()
			{
				Byte[] concatCrcsDataSets = new Byte[mTscEL6900.mCRCsTsConnDataSets.Count()*2];

				Int32 cnt = 0;

				foreach (Byte[] crcCalc in mTscEL6900.mCRCsTsConnDataSets)
				{
					// cnt moves on by two so each CRC follows the one before it; a different list
					// order gives a different buffer and so a different checksum.
					Array.Copy(crcCalc, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				return GetCrcCheckSumForProjectCrc(concatCrcsDataSets, concatCrcsDataSets.Count());
			}

			/// <summary>
			/// Same packing as the connection variant, applied to the function block data set CRCs;
			/// two FB CRCs give a four-byte buffer.
			/// </summary>
			public byte[] GetFBsDataSetsCRC()
			{
				Byte[] concatCrcsDataSets = new Byte[mTscEL6900.mCRCsFBDataSets.Count() * 2];

				Int32 cnt = 0;

				foreach (Byte[] crcCalc in mTscEL6900.mCRCsFBDataSets)
				{
					Array.Copy(crcCalc, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				return GetCrcCheckSumForProjectCrc(concatCrcsDataSets, concatCrcsDataSets.Count());
			}

			/// <summary>
			/// Checksums the first numberOfBytesToCalc bytes of input and returns the CRC with its
			/// two bytes in reversed order.
			/// </summary>
			public override byte[] GetCrcCheckSum(byte[] input, int numberOfBytesToCalc)
			{
				byte[] newBytes = new byte[numberOfBytesToCalc];

				// Works on a copy of exactly numberOfBytesToCalc bytes. If input is shorter,
				// Array.Copy throws; a count of zero gives the CRC of an empty array.
				Array.Copy(input, newBytes, numberOfBytesToCalc);

				// The FSoE address, cast to UInt16, is passed to the CRC constructor, so the same
				// bytes can give different CRCs on targets with different addresses.
				CrcUInt16 crcCcitt = new Crc16Ccitt((UInt16)mTscEL6900.FsoeAddress);
				// The result is reversed before it is returned: if this yields {0x12, 0x34}, the
				// caller gets {0x34, 0x12}.
				var bytes = crcCcitt.ComputeChecksumBytes(newBytes);

				// Swap result before returning
				return new byte[] { bytes[1], bytes[0] };
			}

			/// <summary>
			/// Builds the whole project buffer from four CRC lists, two bytes per entry, in a fixed
			/// order: groups, function blocks, connections, output mappings. With 1 group, 2 FBs, 1
			/// connection and no output mappings the buffer is 8 bytes: group at 0–1, FBs at 2–5,
			/// connection at 6–7. Changing the order of the loops below changes the project CRC.
			/// </summary>
			public override byte[] GetProjectCrcByte()
			{
				Byte[] concatCrcsDataSets = new Byte[2*(mTscEL6900.mCRCsGroupDataSets.Count +
														mTscEL6900.mCRCsFBDataSets.Count +
														mTscEL6900.mCRCsTsConnDataSets.Count +
														mTscEL6900.mCRCsOutputMappings.Count)];

				Int32 cnt = 0;

				// Group CRCs come first, starting at offset 0.
				foreach (Byte[] crcGroup in mTscEL6900.mCRCsGroupDataSets)
				{
					Array.Copy(crcGroup, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				foreach (Byte[] crcFB in mTscEL6900.mCRCsFBDataSets)
				{
					Array.Copy(crcFB, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				foreach (Byte[] crcTsCon in mTscEL6900.mCRCsTsConnDataSets)
				{
					Array.Copy(crcTsCon, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				// Output mapping CRCs come last; after this loop cnt equals the buffer length.
				foreach (Byte[] crcPDOut in mTscEL6900.mCRCsOutputMappings)
				{
					Array.Copy(crcPDOut, 0, concatCrcsDataSets, cnt, 2);
					cnt += 2;
				}

				// The whole buffer is checksummed; when all four lists are empty it has zero
				// length.
				return GetCrcCheckSumForProjectCrc(concatCrcsDataSets, concatCrcsDataSets.Count());
			}
		}


		protected partial class VerifierEL6900 : VerifierHSafetyPLC
		{
			/// <summary>
			/// The EL6900 configuration, kept in a typed field so that EL6900-only members such as
			/// TargetSystemObjectName are reachable.
			/// </summary>
			protected TargetSystemConfigEL6900 mTscEL6900;

			/// <summary>
			/// The same configuration object goes to the base constructor and into mTscEL6900, so
			/// base and derived checks read the same target.
			/// </summary>
			public VerifierEL6900(SafetyProjectNode spn, TargetSystemConfigEL6900 tscEL6900) : base(spn, tscEL6900)
			{
				mTscEL6900 = tscEL6900;
			}

			/// <summary>
			/// Runs the base process image check, then four EL6900 checks. Each failed check adds
			/// its own error and sets the result to Invalid, and no check stops the others, so a
			/// single run reports every violation. If all four pass, the base result is returned
			/// unchanged.
			/// </summary>
			public override VerificationResult VerifyProcessImage(VerificationLevel verLevel)
			{
				var returnValue = base.VerifyProcessImage(verLevel);
				// Variables from every safety application model are scanned, not only those of one
				// group.
				var allSApps = mTscHSafetyPLC.ApplicationLanguage.GetAllModels();

				var safeOutputFound = false;

				// The project needs at least one variable that is written by the logic (a function
				// block or group output, not an alias device input) and drives an output of a safety
				// alias device: an output mapping. Scanning stops at the first match.
				foreach (var modelVariable in allSApps.SelectMany((sapp) => sapp.Variables))
				{
					// A variable counts only if at least one source usage is something other than
					// an alias device IO, and both usage lists must be present.
					if (null != modelVariable.SourceUsages && null != modelVariable.SourceUsages.Usages && modelVariable.SourceUsages.Usages.Any((usage) => !(usage is AliasDeviceIoUsage)))
					{
						if (null != modelVariable.TargetUsages && null != modelVariable.TargetUsages.Usages) // has input mapped to a F-output?
						{
							foreach (var vu in modelVariable.TargetUsages.Usages.OfType<AliasDeviceIoUsage>())
							{
								// A usage that cannot be resolved, or whose alias device is
								// missing or not a SafetyAliasDevice, sets the flag back to false
								// and the scan goes on with the next usage.
								var ioAD = mIoUsageResolver.Resolve<IAliasDeviceIO>(vu);

								safeOutputFound = null != ioAD && null != ioAD.AliasDevice && ioAD.AliasDevice is SafetyAliasDevice;

								if (safeOutputFound)
									break;
							}
						}
					}
					// Stops the outer scan as well; the inner break only leaves the loop over
					// usages.
					if(safeOutputFound)
					{
						break;
					}
				}

				// Fails when no variable in any model meets the rule, including when there are no
				// models or variables at all.
				if(!safeOutputFound)
				{
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfig_MinSafeOutputMappingsInProject, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");
					
					returnValue = VerificationResult.Invalid;
				}

				var maxConnPossible = 16;

				// Only alias devices of which the EL6900 is the FSoE slave count against the limit of 16;
				// exactly 16 is still accepted.
				if(mTsc.SafetyAliasDevices.Count(safConn => safConn.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave) > maxConnPossible)
				{
					// The message is formatted with the target's object name and the limit of 16.
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage(String.Format(ErrorLists.TargetSystemConfigEL6900_VerifyProcessImage_ExceededMaxTwinSAFEConnectionsAsSlaves, mTscEL6900.TargetSystemObjectName, maxConnPossible), "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");

                    returnValue = VerificationResult.Invalid;
				}

				// Standard alias devices come from the project's alias device directory, not from
				// the target configuration.
				var standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;

				// Sums BitSize over all IOs of each standard alias device that HasIo accepts for
				// IoDirection.In, so a matching device adds its whole IO list. The sum goes
				// through long so the outer total does not overflow int. Example: devices of 100,
				// 100 and 56 bits give 256, which fails; 255 is still accepted.
				if (standardAliasDevices.Where((ad) => HasIo(ad, IoDirection.In)).Sum((ad) => (long)ad.IOs.Sum(io => io.BitSize)) > 255)
				{
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage("Too many Standard-SPS inputs applied for the " + mTscEL6900.TargetSystemObjectName + " (maximum bit size of " + 255.ToString() + " allowed).", "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");

                    returnValue = VerificationResult.Invalid;
				}

				// Same check for the output direction, with the same 255-bit limit; the input and
				// output totals are tested separately.
				if (standardAliasDevices.Where((ad) => HasIo(ad, IoDirection.Out)).Sum((ad) => (long)ad.IOs.Sum(io => io.BitSize)) > 255)
				{
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage("Too many Standard-SPS outputs applied for the " + mTscEL6900.TargetSystemObjectName + " (maximum bit size of " + 255.ToString() + " allowed).", "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "verifyProcessImage");

                    returnValue = VerificationResult.Invalid;
				}

				// Invalid if any of the checks above failed, otherwise the base result.
				return returnValue;
			}

			/// <summary>
			/// Builds the variable constraints checker for one variable container. The reporters,
			/// resolvers and constraints registered here make up the EL6900 rule set: adding or
			/// removing a line changes which variable errors a project can raise.
			/// </summary>
			protected override IVariableConstraintsChecker CreateVariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName, Action<Int32, Int32, bool, Int32, object> reportAliasDeviceIoUsageAction)
			{
				// The three arguments checked here must not be null;
				// reportAliasDeviceIoUsageAction is not checked and goes to the checker as given.
				if (null == variableContainer)
				{
					throw new ArgumentNullException("variableContainer");
				}

				if (null == variableContainerFileNode)
				{
					throw new ArgumentNullException("variableContainerFileNode");
				}

				if (null == variableContainerName)
				{
					throw new ArgumentNullException("variableContainerName");
				}

				// The report action goes to the checker and is not used here.
				var varConstraintsChecker = new VariableConstraintsChecker(variableContainer, variableContainerFileNode, variableContainerName, reportAliasDeviceIoUsageAction);

				// Two reporters send local and global variable findings to the project's error
				// list, each with its own source tag. The resolvers cover alias device IO, FB port
				// and group port usages for local and global variables, and the constraints that
				// use them follow.
				varConstraintsChecker
					.AddReporter(new LocalVariableConstraintCheckReporter(mSafetyProjectNode.ErrorListHandler, "singleTSGroupVerification",
						variableContainerFileNode))
					.AddReporter(new GlobalVariableConstraintCheckReporter(mSafetyProjectNode.ErrorListHandler, "globalVariablesVerification",
						variableContainerFileNode))
					.AddResolver(new LocalVarAliasDeviceIoUsageObjectResolver())
					.AddResolver(new LocalVarFbPortUsageObjectResolver())
					.AddResolver(new LocalVarGroupPortUsageObjectResolver())
					.AddResolver(new GlobalVarAliasDeviceIoUsageObjectResolver())
					.AddResolver(new GlobalVarFbPortUsageObjectResolver())
					.AddResolver(new GlobalVarGroupPortUsageObjectResolver())
					.AddConstraint(new AliasDeviceIoCanBeResolvedCheck())
					.AddConstraint(new FbPortCanBeResolvedCheck())
					.AddConstraint(new GroupPortCanBeResolvedCheck())
					.AddConstraint(new AliasDeviceIoDirectionCheck())
					.AddConstraint(new FbPortDirectionCheck())
					.AddConstraint(new GroupPortDirectionCheck())
					.AddConstraint(new AliasDeviceIoDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
					.AddConstraint(new FbPortDataTypeMatchesFbPortDataTypeCheck(false))
					.AddConstraint(new FbPortDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
					.AddConstraint(new GroupPortDataTypeMatchesAliasDeviceIoDataTypeCheck(true))
					.AddConstraint(new GroupPortDataTypeMatchesFbPortDataTypeCheck(true))
					.AddConstraint(new GroupPortDataTypeMatchesGroupPortDataTypeCheck(true))
					.AddConstraint(new SafeOutputNotAssignedByStandardInputCheck(false))
					.AddConstraint(new SafeTimerOutputIsAssignedCheck())
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeFbOutputData, false))
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeComStatusMasterSlave, false))
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeCyclicData, false))
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypePollingData, false))
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypePlcData, false))
					.AddConstraint(new GroupPortSupportedCheck( TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeParallelFunct, false))
					.AddConstraint(new GlobalVariableCCompliantNameCheck())
					.AddConstraint(new GlobalVariableReferenceExistsAtFbPortCheck())
					.AddConstraint(new GlobalVariableReferenceExistsAtGroupPortCheck())
					.AddConstraint(new GlobalVarNumberOfAssignmentAndUsagesCheck())
					.AddConstraint(new GlobalVariableOrderOfExecutionCheck())
					.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyInputs))
					.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyOutputs))
					.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeDiagnostics))
					.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeInputStatus))
					.AddConstraint(new GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeOutputSwitch))
					.AddConstraint(new GroupPortConnectedToGroupPortCheck())
					.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyInputs, false))
					.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyOutputs, false))
					.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeDiagnostics, false))
					.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeInputStatus, false))
					.AddConstraint(new GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeOutputSwitch, false))
					.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyInputs, true))
					.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyOutputs, false))
					.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeDiagnostics, true))
					.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeInputStatus, true))
					.AddConstraint(new GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeOutputSwitch, false))
					.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyInputs))
					.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeSafetyOutputs))
					.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeDiagnostics))
					.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeInputStatus))
					.AddConstraint(new GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType.TsGroupAliasPortTypeOutputSwitch))
					.AddConstraint(new FbPortConnectedToOtherGroupsExternalSafeIoCheck())
					.AddConstraint(new FbPortConnectedToLogicInternalIoCheck())
					.AddConstraint(new ExternalSafeIoConnectedToSameGroupsExternalSafeIoCheck())
					.AddConstraint(new ExternalSafeIoConnectedToOtherGroupsExternalSafeIoCheck())
					.AddConstraint(new ExternalSafeIoConnectedToLogicInternalIoCheck())
					.AddConstraint(new LogicInternalIoNotAssignedByLogicInternalIoCheck())
					.AddConstraint(new ExternalSafeIoConnectedToStandardIoCheck())
					.AddConstraint(new LogicInternalInputConnectedToStandardOutputCheck())
					.AddConstraint(new StandardAliasDeviceIoConnectedToStandardAliasDeviceIoCheck());
													
				// The checker is returned fully configured; nothing is run here.
				return varConstraintsChecker;
			}

			/// <summary>
			/// Adds one warning for each group setting the EL6900 does not support. Warnings never
			/// change the result, which stays whatever the base group verification returned.
			/// </summary>
			protected override VerificationResult VerifySingleTwinSAFEGroup(SafetyApplication sApp)
			{
				// The base group checks run first, so their errors come before these warnings in
				// the error list.
				var returnValue = base.VerifySingleTwinSAFEGroup(sApp);

				var parentSafetyFileNode = mTscEL6900.ApplicationLanguage.GetSafetyFileNodeByModel(sApp);
				// The caption of the group's file node is used as the group name in every message.
				// A model with no file node makes this line throw.
				var groupName = parentSafetyFileNode.Caption;

				var warningMsg = string.Empty;

				// Each of the five settings is tested on its own, so a group with three
				// unsupported settings gets three separate warnings.
				if (sApp.PassificationAllowed)
				{
					warningMsg = @"The ""Passivation Allowed"" parameter" +
								@" of the TwinSAFE Group """ + groupName +
								@""" is not supported by the selected target system.";

					AddSafetyApplicationWarning(warningMsg, parentSafetyFileNode, sApp);
				}

				if (sApp.TemporaryDeactivationAllowed)
				{
					warningMsg = @"The ""Temporary Deactivation Allowed"" parameter " +
								 @"of the TwinSAFE Group """ + groupName +
								 @""" is not supported by the selected target system.";
					AddSafetyApplicationWarning(warningMsg, parentSafetyFileNode, sApp);
				}

				if (sApp.PermamentDeactivationAllowed)
				{
					warningMsg = @"The ""Permament Deactication Allowed"" parameter " +
								 @"of the TwinSAFE Group """ + groupName +
								 @""" is not supported by the selected target system.";
					AddSafetyApplicationWarning(warningMsg, parentSafetyFileNode, sApp);
				}

				// The analog replacement values warn only when set to Custom; every other value of
				// the enum passes.
				if (sApp.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom)
				{
					warningMsg = @"The ""Analog FB Output FailSafe Values"" parameter " +
								 @"of the TwinSAFE Group """ + groupName +
								 @""" is not supported by the selected target system.";
					AddSafetyApplicationWarning(warningMsg, parentSafetyFileNode, sApp);
				}

				if (sApp.VerifyAnalogFBInputsIfStart)
				{
					warningMsg = @"The ""Verify Analog FB Inputs at Group Startup"" parameter " +
								 @"of the TwinSAFE Group """ + groupName +
								 @""" is not supported by the selected target system.";
					AddSafetyApplicationWarning(warningMsg, parentSafetyFileNode, sApp);
				}

				// Returns the base result; the warnings above do not affect it.
				return returnValue;
			}

			/// <summary>
			/// The EL6900 checks its EDM blocks in VerifyFbEdm; there is no reset time limit of its own.
			/// </summary>
			protected override VerificationResult VerifyEdmInPortsResetTime(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
			{
				// Returning Valid means the base reset-time rule can never fail a project on this
				// target.
				return VerificationResult.Valid;
			}

			/// <summary>
			/// Chooses a block-specific check by the exact domain class id of the function block.
			/// Fourteen block types are supported; any other type, including a valid block made for
			/// another target, gets an error and makes the result Invalid.
			/// </summary>
			protected override VerificationResult VerifyFbSpecific(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
			{
				var retVal = VerificationResult.Valid;

				var fb = fbw.FunctionBlock;
				// The check compares ids with ==, not type tests, so each supported block type
				// needs its own branch here.
				var guid = fb.GetDomainClass().Id;

				if (guid == FBEstopBase.DomainClassId)
				{
					// retVal starts as Valid and only one branch runs, so the result is that one
					// verifier's outcome combined with Valid.
					retVal &= VerifyFbEstop(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBMonBase.DomainClassId)
				{
					retVal &= VerifyFbMon(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBAndBase.DomainClassId)
				{
					retVal &= VerifyFbAnd(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBOrBase.DomainClassId)
				{
					retVal &= VerifyFbOr(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBDecoupleBase.DomainClassId)
				{
					retVal &= VerifyFbDecouple(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBOpmodeBase.DomainClassId)
				{
					retVal &= VerifyFbOpMode(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBTwohandBase.DomainClassId)
				{
					retVal &= VerifyFbTwoHand(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBEdmBase.DomainClassId)
				{
					retVal &= VerifyFbEdm(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBMutingBase.DomainClassId)
				{
					retVal &= VerifyFbMuting(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBRsBase.DomainClassId)
				{
					retVal &= VerifyFbRs(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBSrBase.DomainClassId)
				{
					retVal &= VerifyFbSr(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBTofBase.DomainClassId)
				{
					retVal &= VerifyFbTof(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBTonBase.DomainClassId)
				{
					retVal &= VerifyFbTon(verificationLevel, fbw, safetyFileNode);
				}
				else if (guid == FBConnShutdownBase.DomainClassId)
				{
					retVal &= VerifyFbConnShutdown(verificationLevel, fbw, safetyFileNode);
				}
				else
				{
					// The message names the block instance so that the user can find it in the
					// group.
					var errMsg = @"The function block (" + fb.InstanceName +
									@") is not supported by the selected target system.";
					AddFunctionBlockError(errMsg, safetyFileNode, fbw, fb);


					// Unsupported blocks always give Invalid, whatever the verification level.
					retVal = VerificationResult.Invalid;
				}
				// Valid only when the block type is supported and its specific check passed.
				return retVal;
			}
		}
	}
}
