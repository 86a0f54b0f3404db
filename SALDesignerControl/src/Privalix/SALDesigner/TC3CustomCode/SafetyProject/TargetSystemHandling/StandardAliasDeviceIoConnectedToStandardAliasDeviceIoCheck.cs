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
	/// This check makes sure that an I/O of a standard alias device is not directly connected with an I/O of another standard alias device
	/// </summary>
	internal sealed class StandardAliasDeviceIoConnectedToStandardAliasDeviceIoCheck : IVariableUsagesConstraintCheck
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
			// The same guard order as the other usage checks applies here: null arguments are
			// rejected first, then the wrong types.
			if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
			if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
			if (context == null) { throw new ArgumentNullException("context"); }

			// CASTS
			IAliasDeviceIoUsage sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
			// Source and target must both be alias device I/O usages; this check is never run with
			// the ends swapped, so the order matters.
			IAliasDeviceIoUsage targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
			// An ArgumentException here means the checker matched this rule to a usage pair of the
			// wrong type.
			if (sourceAliasDeviceIoUsage == null) { throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name)); }
			if (targetAliasDeviceIoUsage == null) { throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name)); }

			// INITIALIZE RESULT
			VerificationResult result = VerificationResult.Valid;
			// These are out parameters filled by the context lookup; the two node values are not
			// read by this rule.
			IAliasDeviceIO resolvedSourceAliasDeviceIO;
			IAliasDeviceIO resolvedTargetAliasDeviceIO;
			ISafetyHierarchyNode resolvedSourceNode;
			ISafetyHierarchyNode resolvedTargetNode;


			// TRY GET RESOLVED OBJECTS
			if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceAliasDeviceIO, out resolvedSourceNode, out resolvedTargetAliasDeviceIO, out resolvedTargetNode)
				&& resolvedSourceAliasDeviceIO.AliasDevice != null
				&& resolvedTargetAliasDeviceIO.AliasDevice != null
				&& !(resolvedSourceAliasDeviceIO.AliasDevice is SafetyAliasDevice)
				&& !(resolvedTargetAliasDeviceIO.AliasDevice is SafetyAliasDevice)
				&& resolvedSourceAliasDeviceIO.AliasDevice.IOs.Contains(resolvedSourceAliasDeviceIO)
				&& resolvedTargetAliasDeviceIO.AliasDevice.IOs.Contains(resolvedTargetAliasDeviceIO))
			{
				// INVALID CONFIGURATION
				string err = string.Format("The output '{3}' of standard alias device '{4}.{5}' is directly connected to the input '{6}' of standard alias device '{7}.{8}' by variable '{0}' of {1} '{2}'."
					, context.VariableName
					, context.VariableContainerTypeName
					, context.VariableContainerName
					, resolvedTargetAliasDeviceIO.Name
					, resolvedTargetAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedTargetAliasDeviceIO.AliasDevice.Name
					, resolvedSourceAliasDeviceIO.Name
					, resolvedSourceAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedSourceAliasDeviceIO.AliasDevice.Name);
				// The error is reported against both devices and both I/Os so either end of the
				// connection can be found from the message.
				context.ReportError(err, sourceAliasDeviceIoUsage, resolvedSourceAliasDeviceIO.AliasDevice, resolvedSourceAliasDeviceIO, targetAliasDeviceIoUsage, resolvedTargetAliasDeviceIO.AliasDevice, resolvedTargetAliasDeviceIO);
				// &= keeps Invalid sticky, so the result can only move from Valid to Invalid.
				result &= VerificationResult.Invalid;
			}
			// Only a pair where both devices are non-safety and each I/O belongs to its device's
			// IOs list is flagged; any other pair returns Valid.
			return result;
		}
		#endregion
	}
}
