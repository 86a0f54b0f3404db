/*
 * Checks the activation, wiring and numeric settings of function block in-ports for the safety PLC
 * target and reports each problem as an error or warning on the matching safety file node.
 * ArePortsValidOfTwoChannelConfig walks both channels of a two-channel group, plus any meta
 * in-ports a user function block wrapper maps them to, and compares each port's active state with
 * whether it is connected. For two-channel groups it then checks the discrepancy time through the
 * string overload of IsGivenValueValid. That overload parses, scales and range-checks a text
 * setting. The smaller Verify* helpers apply the same active-versus-connected rule to single
 * ports, and some of them add to a caller-owned counter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
	using FenteFen.SALDesigner.SafetyApplicationLanguage;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Shell.Interop;



	public abstract partial class TargetSystemConfigHSafetyPLC
	{

		public abstract partial class VerifierHSafetyPLC : TargetSystemConfig.VerifierSafetyPLC
		{
			/// <summary>
			/// Out counters: numberOfActConnPorts counts active and connected ports on a plain
			/// FunctionBlock, numberOfActConnMetaPorts counts those on a UserFunctionBlock, and
			/// numberOfMetaPorts counts meta ports among all checked entries. The result is Invalid
			/// when any mismatch is raised as an error, or when a later check returns Invalid.
			/// </summary>
			protected VerificationResult ArePortsValidOfTwoChannelConfig(VerificationLevel verificationLevel, InPort firstChannel, InPort secondChannel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode,
				out int numberOfActConnPorts, out int numberOfActConnMetaPorts, out int numberOfMetaPorts)
			{
				VerificationResult result = VerificationResult.Valid;
				numberOfActConnPorts = 0;
				numberOfActConnMetaPorts = 0;
				numberOfMetaPorts = 0;
				FunctionBlockBase fbBase = firstChannel.FunctionBlock;
				string errorMessage = string.Empty;


				// Each entry pairs a tuple with the file node that receives its messages. The
				// tuple holds the port to check, the channel index (0 for first, 1 for second) and
				// the group's first channel, whose settings decide activation for both channels.
				List<KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>> safetyFileNodeOfInPorts = new List<KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>>();
				safetyFileNodeOfInPorts.Add(new KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>(Tuple.Create(firstChannel, 0, firstChannel), safetyFileNode));
				safetyFileNodeOfInPorts.Add(new KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>(Tuple.Create(secondChannel, 1, firstChannel), safetyFileNode));

				if (fbw.UserFunctionBlock != null)
				{
					// Defaults to the file of the wrapper's own network. tmpSafetyFileNode is
					// shared by both meta-port blocks, so a replacement made for the first channel
					// stays in place for the second when the second's own condition is false.
					SafetyFileNode tmpSafetyFileNode = mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
					if (fbw.InPort(firstChannel) as MetaInPort != null)
					{
						MetaInPort mInPort = fbw.InPort(firstChannel) as MetaInPort;
						// With more than one user function block, and when the meta port's
						// application is not a SAL callback file, messages go to the user block's
						// file found by its UserFbId.
						if (fbw.UserFunctionBlocks.Count > 1 && !mInPort.SafetyApplication.IsFileExtensionSalCallback())
						{
							tmpSafetyFileNode = this.mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(mInPort.SafetyApplication.UserFbId);
						}
						safetyFileNodeOfInPorts.Add(new KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>(Tuple.Create((InPort)mInPort, 0, firstChannel), tmpSafetyFileNode));
					}

					if (fbw.InPort(secondChannel) as MetaInPort != null)
					{
						MetaInPort mInPort = fbw.InPort(secondChannel) as MetaInPort;
						if (fbw.UserFunctionBlocks.Count > 1 && !mInPort.SafetyApplication.IsFileExtensionSalCallback())
						{
							tmpSafetyFileNode = this.mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(mInPort.SafetyApplication.UserFbId);
						}
						safetyFileNodeOfInPorts.Add(new KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode>(Tuple.Create((InPort)mInPort, 1, firstChannel), tmpSafetyFileNode));
					}
				}

				// Counted before the loop, so the total covers both channels and every meta
				// in-port that was added.
				numberOfMetaPorts = safetyFileNodeOfInPorts.Count(i => i.Key.Item1.IsMetaPort);
				foreach (KeyValuePair<Tuple<InPort, int, InPort>, SafetyFileNode> pair in safetyFileNodeOfInPorts)
				{
					InPort inPort = pair.Key.Item1;
					SafetyFileNode safetyFileNode2 = pair.Value;
					bool inPortIsMetaPort = false;
					bool inPortChannelIsActive = false;
					bool inPortIsConnected = this.IsPortConnected(inPort);
					// Activation is always read from the group's first channel, so a meta port
					// mapped from the second channel is judged against the second-channel setting
					// of that same group.
					if (pair.Key.Item2 == 0)
					{
						inPortChannelIsActive = this.IsInPortFirstChannelOfGroupActive(pair.Key.Item3);
					}
					else
					{
						inPortChannelIsActive = this.IsInPortSecondChannelOfGroupActive(pair.Key.Item3);
					}
					// True for every entry whenever the group's first channel uses the two-channel
					// status interface, whatever the port itself is.
					inPortIsMetaPort = (pair.Key.Item3.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel);

					// Only a matching pair (active and connected) adds to a counter; entries that
					// are neither active nor connected pass silently.
					if (inPortChannelIsActive && inPortIsConnected)
					{
						if (inPort.FbBase is FunctionBlock)
						{
							numberOfActConnPorts++;
						}
						else if (inPort.FbBase is UserFunctionBlock)
						{
							numberOfActConnMetaPorts++;
						}
					}
					// active and not connected
					else if (inPortChannelIsActive && inPortIsConnected == false)
					{
						if (inPort.IsMetaPort)
						{
							errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, inPort.PortName, inPort.FbBase.InstanceName);
						}
						else
						{
							errorMessage =
								string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_ActiveNotConnect, inPort.PortName, inPort.FbBase.InstanceName);
						}
					}
					// not active and connected
					else if (inPortChannelIsActive == false && inPortIsConnected)
					{
						if (inPort.IsMetaPort)
						{
							errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnectMetaPort, inPort.PortName, inPort.FbBase.InstanceName);
						}
						else
						{
							errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnect, inPort.PortName, inPort.FbBase.InstanceName);
						}
					}

					// True exactly when one of the two branches above ran in this pass, so
					// errorMessage always holds this entry's text here.
					if (inPortChannelIsActive != inPortIsConnected)
					{
						// special case for two channel conifig of OutputFunctionBlock
						if (inPortIsMetaPort)
						{
							this.AddFunctionBlockError(errorMessage, safetyFileNode2, fbw, new ModelElement[] { inPort });
							result = VerificationResult.Invalid;
						}
						else
						{
							// Any setting other than the two handled modes throws, which aborts
							// the whole verification.
							switch (this.mFbInPortActivationVerification)
							{
								case FbInPortActivationVerificationType.Strict:
									this.AddFunctionBlockError(errorMessage, safetyFileNode2, fbw, new ModelElement[] { inPort });
									result = VerificationResult.Invalid;
									break;
								case FbInPortActivationVerificationType.ActivatedOrConnectedAllowed:
									this.AddFunctionBlockWarning(errorMessage, safetyFileNode2, fbw, new ModelElement[] { inPort });
									// In the lenient mode the mismatch is only a warning; AND-ing
									// with Valid leaves result as earlier entries set it.
									result &= VerificationResult.Valid;
									break;
								default:
									throw new Exception("'" + this.mFbInPortActivationVerification + "' not implemented.");
							}
						}
					}

					// Runs for every entry, including ones that already failed the activation
					// check.
					result &= this.VerifyPortHasOnlySafeIoMappings(verificationLevel, inPort, fbw, safetyFileNode2);
				}

				if (firstChannel.ChannelInterface == Resources.SA_FB_Port_Status_Two_Channel)
				{
					// Discrepancy time is 100 to 2500 and must be a multiple of 10. Example: "250"
					// scales to 25 against bounds 10 to 250 and passes; "105" fails the
					// multiple-of-10 check.
					result &= this.IsGivenValueValid(true, firstChannel.DiscrepancyTime, true, false, 100, 2500, firstChannel, -10, "Discrepancy time", fbw);
				}

				return result;
			}


			/// <summary>
			/// Returns Invalid at the first failing rule, after recording exactly one message. The
			/// order is: comma, decimal point, parse, zero, 64-bit overflow, scaling, then exact
			/// integer and range. A zero factor applies no scaling, so the value must be a whole
			/// number inside min and max as given.
			/// </summary>
			protected virtual VerificationResult IsGivenValueValid(bool isTime, string value, bool zeroAllowed, bool onlyIntegerValuesAllowed, double min, double max, FunctionBlockPort port, int scalingFactor, string portName, FunctionBlockWrapper fbw)
			{
				FunctionBlockBase fbBase = port.FbBase;
				// A parameter port that is not itself a meta port is replaced by whatever the
				// wrapper maps it to. If that is a meta port, its name, Timing text and function
				// block are validated instead of the passed-in value.
				if (port as ParameterPort != null && !port.IsMetaPort)
				{
					port = fbw.ParameterPort(port as ParameterPort);
					if (port.IsMetaPort)
					{
						portName = port.PortName;
						value = (port as ParameterPort).Timing;
						fbBase = port.FbBase;
					}
				}

				string instanceName = fbBase.InstanceName;
				SafetyFileNode safetyFileNode = null;
				// The file node follows the owning function block: a SAL callback file is found
				// through the wrapper's network, and any other file through the application's
				// UserFbId.
				if (fbBase.Network.SafetyApplication.IsFileExtensionSalCallback())
				{
					safetyFileNode = this.mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.Network.SafetyApplication);
				}
				else
				{
					safetyFileNode = this.mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(fbBase.Network.SafetyApplication.UserFbId);
				}
				string err = string.Empty;

				// Commas are refused before parsing. The invariant-culture parse below would
				// otherwise read "1,5" with different meaning or fail it with a less specific
				// message.
				if (value.Contains(","))
				{
					if (isTime)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_IsTime, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					else
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					return VerificationResult.Invalid;
				}


				if (onlyIntegerValuesAllowed && value.Contains("."))
				{
					err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_OnlyIntegerValuesAllowed, portName, instanceName);
					this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					return VerificationResult.Invalid;
				}

				double valueD = 0;
				if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueD) == false)
				{
					if (isTime)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTime, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					else
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValue, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					return VerificationResult.Invalid;
				}


				// A zero that is allowed returns Valid at once, skipping the scaling and the
				// min/max bounds.
				if (valueD == 0 && !zeroAllowed)
				{
					if (isTime)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTime, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					else
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValue, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					return VerificationResult.Invalid;
				}
				else if (valueD == 0 && zeroAllowed)
				{
					return VerificationResult.Valid;
				}


				long fac = 0;
				try
				{
					// Convert.ToInt64 rounds to the nearest integer and throws OverflowException
					// for doubles outside the long range; that case is reported as a range error.
					fac = Convert.ToInt64(valueD);
				}
				catch
				{
					// value is to high or to low
					if (isTime == true)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTimeRange, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					else
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValueRange, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					return VerificationResult.Invalid;
				}

				double scaledValue = valueD;
				if (scalingFactor < 0)
				{
					// A negative factor divides. fac is floored and scaledValue keeps the exact
					// quotient, so any fractional result fails the equality test below. Example:
					// 45 / 10 gives fac 4 and scaledValue 4.5, so it is rejected. The explicit multiple
					// check only reports a better message for times.
					fac = Convert.ToInt64(Math.Floor(valueD / (0 - scalingFactor)));
					// scaledValue keeps the exact quotient while fac is the floored one, so the
					// equality test below rejects any fraction that slipped past the time-only
					// check.
					scaledValue = valueD / (0 - scalingFactor);
					if (isTime && (valueD % -scalingFactor) != 0)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_ScalingFactor, portName, instanceName, 0 - scalingFactor);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
						return VerificationResult.Invalid;
					}
				}
				else if (scalingFactor > 0)
				{
					// A positive factor multiplies. Example: 4.6 * 10 gives fac 46 and scaledValue 46.0
					// (give or take floating-point rounding).
					fac = Convert.ToInt64(valueD * scalingFactor);
					// Rounded to six decimals so float noise from the multiplication, as in 4.6 *
					// 10 giving 45.99999…, does not fail the exact equality check against fac.
					scaledValue = Math.Round(valueD * scalingFactor, 6);
				}

				// adjust min, max value if scalingFactor is not 1 (e.g Cycle time latch output 1 gets 10 multi in D function)
				if (scalingFactor < 0)
				{
					// Bounds are scaled the same way as the value, so the comparison below is done
					// in scaled units: with factor -10, 100 and 2500 become 10 and 250.
					min /= 0 - scalingFactor;
					max /= 0 - scalingFactor;
				}
				else if (scalingFactor > 0)
				{
					min *= scalingFactor;
					max *= scalingFactor;
				}

				// String back to double doesnt work correctly (in all cases) because of floating point error
				// e.g: non-saved valueDouble  = 45.7999999999999
				// e.g: saved valueDouble      = 45.7999999999999 -> [Load] -> 45.7999999999981
				if ((fac > scaledValue) || (fac < scaledValue) || (fac < min) || (fac > max))
				{
					// value is to high or to low
					if (isTime == true)
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTimeRange, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					else
					{
						err = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValueRange, portName, instanceName);
						this.AddFunctionBlockMultiSettingError(err, safetyFileNode, fbw, new ModelElement[] { port });
					}
					return VerificationResult.Invalid;
				}

				return VerificationResult.Valid;
			}

			/// <summary>
			/// Zero is accepted before any bound is checked when zeroAllowed is set, and each null
			/// bound is skipped. Example: 250 with min 100, max 2500 and divisibleBy 10 is true,
			/// and 0 with zeroAllowed is true even below min. A divisibleBy of 0 makes the modulo
			/// throw.
			/// </summary>
			protected virtual bool IsGivenValueValid(uint value, bool zeroAllowed, uint? min, uint? max, uint? divisibleBy)
			{
				if (zeroAllowed && value == 0)
				{
					return true;
				}
				if (min != null && value < min)
				{
					return false;
				}
				if (max != null && value > max)
				{
					return false;
				}
				if (divisibleBy != null && value % divisibleBy != 0)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Item1 is the port tested for a connection and Item2 the port whose standalone
			/// activation is read. Unlike the two-channel check, a mismatch here is always an
			/// error, whatever the activation verification mode.
			/// </summary>
			protected VerificationResult VerifyInPorts(Tuple<InPort, InPort> t, FunctionBlockWrapper fbw, SafetyFileNode sfn, ref int numberOfActivePorts)
			{
				VerificationResult result = VerificationResult.Valid;
				String errorMessage = string.Empty;
				bool inPortIsActive = this.IsInPortStandaloneActive(t.Item2);
				bool inPortIsConnected = IsPortConnected(t.Item1);
				// An active, connected port on a user function block is accepted but not counted.
				if (inPortIsActive && inPortIsConnected && t.Item1.FbBase is FunctionBlock)
				{
					numberOfActivePorts++;
				}
				else if (inPortIsActive && inPortIsConnected == false)
				{
					if (t.Item1.IsMetaPort)
					{
						errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					}
					else
					{
						errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_ActiveNotConnect, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					}
					this.AddFunctionBlockError(errorMessage, sfn, fbw, new ModelElement[] { t.Item1 });
					result = VerificationResult.Invalid;
				}
				else if (inPortIsActive == false && inPortIsConnected)
				{
					if (t.Item1.IsMetaPort)
					{
						errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnectMetaPort, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					}
					else
					{
						errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnect, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					}
					this.AddFunctionBlockError(errorMessage, sfn, fbw, new ModelElement[] { t.Item1 });
					result = VerificationResult.Invalid;
				}
				return result;
			}

			/// <summary>
			/// Only the activation of Item2 is required. The connection state is not looked at, and
			/// any message is reported on Item1.
			/// </summary>
			protected VerificationResult VerifyInPortsActivated(Tuple<InPort, InPort> t, FunctionBlockWrapper fbw, SafetyFileNode sfn)
			{
				VerificationResult result = VerificationResult.Valid;
				String errorMessage = string.Empty;
				if (this.IsInPortStandaloneActive(t.Item2) == false)
				{
					errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotActive, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					this.AddFunctionBlockError(errorMessage, sfn, fbw, new ModelElement[] { t.Item1 });
					result = VerificationResult.Invalid;
				}
				return result;
			}

			/// <summary>
			/// Activation is ignored here. An unconnected port is always an error, and connected
			/// ports are counted only on a plain FunctionBlock.
			/// </summary>
			protected VerificationResult VerifyInPortsConnected(Tuple<InPort, InPort> t, FunctionBlockWrapper fbw, SafetyFileNode sfn, ref int numberOfActivePorts)
			{
				VerificationResult result = VerificationResult.Valid;
				String errorMessage = string.Empty;

				bool inPortIsConnected = IsPortConnected(t.Item1);
				if (inPortIsConnected && t.Item1.FbBase is FunctionBlock)
				{
					numberOfActivePorts++;
				}
				else if (inPortIsConnected == false)
				{
					errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, t.Item1.PortName, t.Item1.FbBase.InstanceName);
					this.AddFunctionBlockError(errorMessage, sfn, fbw, new ModelElement[] { t.Item1 });
					result = VerificationResult.Invalid;
				}
				return result;
			}

			protected VerificationResult VerifyMetaInportsConnected(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
			{
				VerificationResult result = VerificationResult.Valid;
				// Every meta in-port is checked rather than stopping at the first failure, and
				// each message goes to the file node paired with that port.
				foreach (KeyValuePair<InPort, SafetyFileNode> metaInPortWithSfn in this.GetMetaInPorts(fbw))
				{
					InPort inPort = metaInPortWithSfn.Key;
					SafetyFileNode safetyFileNode2 = metaInPortWithSfn.Value;
					if (IsPortConnected(inPort) == false)
					{
						string errorMessage = string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_NotConnected, inPort.PortName, inPort.FbBase.InstanceName);
						this.AddFunctionBlockError(errorMessage, safetyFileNode2, fbw, new ModelElement[] { inPort });
						result = VerificationResult.Invalid;
					}
				}
				return result;
			}
		}
	}
}
