using Privalix;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Project;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	/// <summary>
	/// This check makes sure that the error acknowledge output of a safety alias device is not directly assigned by an input of a standard alias device
	/// </summary>
	internal sealed class ExternalSafetyAliasDeviceModuleErrAckOutputNotAssignedByStandardAliasDeviceInputCheck : IVariableUsagesConstraintCheck
	{
		#region IVariableUsagesConstraintCheck-Implementation

		/// <summary>
		/// Gets whether the check can be used with swapped source and target, i.e. the order of connection does not matter.
		/// </summary>
		public bool CanBeUsedWithSwappedSourceAndTarget { get { return false; } }

		/// <summary>
		/// Gets the type of variable usage the check verifies as source requirement.
		/// </summary>
		public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

		/// <summary>
		/// Gets the type of variable usage the check verifies as target requirement.
		/// </summary>
		public Type VerifiesTargetVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

		/// <summary>
		/// Verifies whether the specified source and target variable usages fulfill the target system rules.
		/// If both usages are valid, <see cref="VerificationResult.Valid"/> is returned.
		/// If either of both usages is invalid, <see cref="VerificationResult.Invalid"/> is returned.
		/// </summary>
		/// <param name="sourceUsage">The one end of a variable connection.</param>
		/// <param name="targetUsage">The other end of a variable connection.</param>
		/// <param name="context">The context of this check which provides additional information retrieval and error reporting functionality.</param>
		/// <returns>
		/// If both <paramref name="sourceUsage"/> and <paramref name="targetUsage"/> are valid, then <see cref="VerificationResult.Valid"/> is returned.
		/// If either <paramref name="sourceUsage"/> or <paramref name="targetUsage"/> is invalid, then <see cref="VerificationResult.Invalid"/> is returned.
		/// </returns>
		/// <exception cref="T:ArgumentNullException"><paramref name="sourceUsage"/> is <see langword="null" />.</exception>
		/// <exception cref="T:ArgumentNullException"><paramref name="targetUsage"/> is <see langword="null" />.</exception>
		/// <exception cref="T:ArgumentNullException"><paramref name="context"/> is <see langword="null" />.</exception>
		/// <exception cref="T:ArgumentException"><paramref name="sourceUsage"/> is not of type <see cref="System.Type"/> specified by <see cref="VerifiesSourceVariableUsageType"/>.</exception>
		/// <exception cref="T:ArgumentException"><paramref name="targetUsage"/> is not of type <see cref="System.Type"/> specified by <see cref="VerifiesTargetVariableUsageType"/>.</exception>
		public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
		{
			// Arguments are validated in order: the null checks come first, then the type checks.
			if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
			if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
			if (context == null) { throw new ArgumentNullException("context"); }

			// CASTS
			IAliasDeviceIoUsage sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
			// Usage order matters here: the source is the standard device side and the target is
			// the safety device's error acknowledge I/O.
			IAliasDeviceIoUsage targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
			// A failed cast signals a caller that paired this rule with usages of the wrong type.
			if (sourceAliasDeviceIoUsage == null) { throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name)); }
			if (targetAliasDeviceIoUsage == null) { throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name)); }

			// INITIALIZE RESULT
			VerificationResult result = VerificationResult.Valid;
			// These are out parameters filled by the context lookup; the nodes are resolved but
			// never read here.
			IAliasDeviceIO resolvedSourceAliasDeviceIO;
			IAliasDeviceIO resolvedTargetAliasDeviceIO;
			ISafetyHierarchyNode resolvedSourceNode;
			ISafetyHierarchyNode resolvedTargetNode;


			// TRY GET RESOLVED OBJECTS
			if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceAliasDeviceIO, out resolvedSourceNode, out resolvedTargetAliasDeviceIO, out resolvedTargetNode)
				&& resolvedSourceAliasDeviceIO.AliasDevice != null
				&& resolvedTargetAliasDeviceIO.AliasDevice != null
				&& !(resolvedSourceAliasDeviceIO.AliasDevice is SafetyAliasDevice)
				&& resolvedTargetAliasDeviceIO.AliasDevice is SafetyAliasDevice
				&& resolvedTargetAliasDeviceIO.IsChannelsErrorAck
				&& resolvedTargetAliasDeviceIO.AliasDevice.IOs != null
				&& resolvedTargetAliasDeviceIO.AliasDevice.IOs.Contains(resolvedTargetAliasDeviceIO))
			{
				// INVALID CONFIGURATION
				string err = string.Format("The output '{3}' of alias device '{4}.{5}' is directly connected to the input '{6}' of alias device '{7}.{8}' by variable '{0}' of {1} '{2}'."
					, context.VariableName
					, context.VariableContainerTypeName
					, context.VariableContainerName
					, resolvedTargetAliasDeviceIO.Name
					, resolvedTargetAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedTargetAliasDeviceIO.AliasDevice.Name
					, resolvedSourceAliasDeviceIO.Name
					, resolvedSourceAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedSourceAliasDeviceIO.AliasDevice.Name);
				// Both ends of the connection are handed to ReportError, so the message can point
				// at either device.
				context.ReportError(err, sourceAliasDeviceIoUsage, resolvedSourceAliasDeviceIO.AliasDevice, resolvedSourceAliasDeviceIO, targetAliasDeviceIoUsage, resolvedTargetAliasDeviceIO.AliasDevice, resolvedTargetAliasDeviceIO);
				// Invalid stays set once combined in with &=.
				result &= VerificationResult.Invalid;
			}
			// Only a target I/O flagged IsChannelsErrorAck that is listed in its safety device's
			// IOs triggers the error; everything else stays Valid.
			return result;
		}
		#endregion
	}
}
