/*
 * Checks a two-hand-control function block by walking its input ports in pairs, then checking its
 * discrepancy timing parameter. Each input port that is not excluded is paired with the port
 * returned by GetSlave. ArePortsValidOfTwoChannelConfig then reports counts for the pair, and
 * these counts decide which errors are raised. The result starts as Valid and is either combined
 * with each check or set to Invalid directly.
 */
using System;
using System.Data;
using System.Linq;

using EnvDTE;
using EnvDTE80;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
	{
		public abstract partial class VerifierHSafetyPLC : TargetSystemConfig.VerifierSafetyPLC
		{
			#region Plausibility checks

			/// <summary>
			/// Verifies the Two-Hand-Control FB.
			/// </summary>
			/// <param name="verificationLevel">Level of verification to perform.</param>
			/// <param name="fbw">Function Block that should be verified.</param>
			/// <param name="safetyFileNode">The safety file node.</param>
			/// <returns>The verification result.</returns>
			protected virtual VerificationResult VerifyFbTwoHand(VerificationLevel verificationLevel,
				FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
			{
				VerificationResult retVal = VerificationResult.Valid;
				FunctionBlock fb = fbw.FunctionBlock;
				string errorString = string.Empty;
				// Advances only for ports that reach the end of the loop, so the index in the
				// MetaConnect message skips excluded and unpaired ports. With In1, Restart and In2
				// all paired, In2 is reported as 2.
				int portLoop = 1;
				foreach (InPort slavePort in fb.InPorts)
				{
					string slavePortName = slavePort.Name;
					if ((slavePortName == "Restart") || (slavePortName == "EDM1") || (slavePortName == "EDM2"))
					{
						continue;
					}

					InPort masterPort = slavePort.GetSlave();

					// Ports without a partner are not checked and do not advance portLoop.
					if (masterPort == null)
					{
						continue;
					}

					int notSetSlave = 0, notSetMaster = 0, setted = 0;

					// check if both ports are signals or onboard signals
					retVal &= ArePortsValidOfTwoChannelConfig(
						verificationLevel, slavePort, masterPort, fbw, safetyFileNode, out notSetSlave, out notSetMaster, out setted);

					// A zero count raises the Connect error, which names both ports and the block
					// instance.
					if (notSetSlave == 0)
					{
						errorString = string.Format(TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_Connect,
							slavePort.Name, masterPort.Name, fb.InstanceName);

						AddFunctionBlockError(errorString, safetyFileNode, fbw, slavePort);

						retVal = VerificationResult.Invalid;
					}

					// Applies only inside a user function block, and only when the helper counted
					// at least one set port and nothing unset on the master side.
					if ((fbw.UserFunctionBlock != null) && (notSetMaster == 0) && (setted > 0))
					{
						if (IsInPortFirstChannelOfGroupActive(slavePort) && IsPortConnected(slavePort))
						{
							// An active, connected channel counts as unset when none of its usages
							// has a variable lacking source usages, or when it has no usage list.
							if ((slavePort.FbPortUsages == null) ||
								(slavePort.FbPortUsages.Where(i => (i.Variable != null) &&
									((i.Variable.SourceUsages == null) || (i.Variable.SourceUsages.Usages.Count == 0))).Count() == 0))
							{
								notSetMaster++;
							}
						}

						if (IsInPortSecondChannelOfGroupActive(slavePort) && IsPortConnected(masterPort))
						{
							if ((masterPort.FbPortUsages == null) ||
								(masterPort.FbPortUsages.Where(i => (i.Variable != null) &&
									((i.Variable.SourceUsages == null) || (i.Variable.SourceUsages.Usages.Count == 0))).Count() == 0))
							{
								notSetMaster++;
							}
						}

						// The error is attached to the user block in the safety application's file
						// node, not in the current one.
						if (notSetMaster == 0)
						{
							SafetyFileNode safetyFileNodeAPP = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel
								(fbw.Network.SafetyApplication);

							errorString = string.Format(TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_MetaConnect,
								fbw.UserFunctionBlock.InstanceName, portLoop, fb.InstanceName);

							AddFunctionBlockError(errorString, safetyFileNodeAPP, fbw, fbw.UserFunctionBlock);

							retVal = VerificationResult.Invalid;
						}
					}

					portLoop++;
				}

				// First throws if no parameter port has this exact name.
				ParameterPort timingPort = fb.ParameterPorts.First(p => p.PortName == "Discrepancy between groups (ms)");

				// The timing value and the fixed arguments 100, 2500 and -10 go to the shared
				// validator.
				retVal &= IsGivenValueValid(
					true,
					timingPort.Timing,
					true,
					false,
					100,
					2500,
					timingPort,
					-10,
					timingPort.PortName,
					fbw);

				return retVal;
			}

			#endregion Plausibility checks

		}
	}
}
