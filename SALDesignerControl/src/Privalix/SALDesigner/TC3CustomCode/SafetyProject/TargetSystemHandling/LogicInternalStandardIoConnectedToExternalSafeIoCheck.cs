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
	/// This check makes sure that in Safety Alias Device a standard I/O is not connected with a safe I/O
	/// </summary>
	internal sealed class LogicInternalStandardIoConnectedToExternalSafeIoCheck : IVariableUsagesConstraintCheck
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
			// Each argument is checked before any cast or lookup, so a null input fails fast with
			// its own parameter name instead of surfacing later as a NullReferenceException.
			if (sourceUsage == null) { throw new ArgumentNullException("sourceUsage"); }
			if (targetUsage == null) { throw new ArgumentNullException("targetUsage"); }
			if (context == null) { throw new ArgumentNullException("context"); }

			// CASTS
			IAliasDeviceIoUsage sourceAliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage;
			// An "as" cast yields null for the wrong usage type, and the two checks below turn
			// that null into an ArgumentException that names the expected type.
			IAliasDeviceIoUsage targetAliasDeviceIoUsage = targetUsage as IAliasDeviceIoUsage;
			if (sourceAliasDeviceIoUsage == null) { throw new ArgumentException("sourceUsage", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name)); }
			if (targetAliasDeviceIoUsage == null) { throw new ArgumentException("targetUsage", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name)); }

			// INITIALIZE RESULT
			VerificationResult result = VerificationResult.Valid;
			// These are out parameters that TryGetResolvedObjectsAndNodes fills in; they are only
			// read after it has returned true.
			IAliasDeviceIO resolvedSourceAliasDeviceIO;
			IAliasDeviceIO resolvedTargetAliasDeviceIO;
			// The resolved nodes are required by the call signature but are not used by this rule.
			ISafetyHierarchyNode resolvedSourceNode;
			ISafetyHierarchyNode resolvedTargetNode;


			// TRY GET RESOLVED OBJECTS
			if (context.TryGetResolvedObjectsAndNodes(sourceAliasDeviceIoUsage, targetAliasDeviceIoUsage, out resolvedSourceAliasDeviceIO, out resolvedSourceNode, out resolvedTargetAliasDeviceIO, out resolvedTargetNode)
				&& resolvedSourceAliasDeviceIO.AliasDevice != null
				&& resolvedTargetAliasDeviceIO.AliasDevice != null
				&& resolvedSourceAliasDeviceIO.AliasDevice is SafetyAliasDevice
				&& resolvedTargetAliasDeviceIO.AliasDevice is SafetyAliasDevice
				&& (resolvedTargetAliasDeviceIO.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown
				&& resolvedTargetAliasDeviceIO.AliasDevice.CanHaveInternalIOs
				&& resolvedTargetAliasDeviceIO.AliasDevice.InternalIOs != null
				&& resolvedTargetAliasDeviceIO.AliasDevice.InternalIOs.Contains(resolvedTargetAliasDeviceIO)
				&& resolvedSourceAliasDeviceIO.AliasDevice.IOs.Contains(resolvedSourceAliasDeviceIO))
			{
				// INVALID CONFIGURATION
				string err = string.Format("The standard I/O '{3}' of alias device '{4}.{5}' is directly connected to safe I/O '{6}' of alias device '{7}.{8}' by variable '{0}' of {1} '{2}'."
					, context.VariableName
					, context.VariableContainerTypeName
					, context.VariableContainerName
					, resolvedTargetAliasDeviceIO.Name
					, resolvedTargetAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedTargetAliasDeviceIO.AliasDevice.Name
					, resolvedSourceAliasDeviceIO.Name
					, resolvedSourceAliasDeviceIO.AliasDevice.GroupNode.Caption
					, resolvedSourceAliasDeviceIO.AliasDevice.Name);
				// Both ends of the connection are passed to ReportError, so the error can be shown
				// on either end.
				context.ReportError(err, sourceAliasDeviceIoUsage, resolvedSourceAliasDeviceIO.AliasDevice, resolvedSourceAliasDeviceIO, targetAliasDeviceIoUsage, resolvedTargetAliasDeviceIO.AliasDevice, resolvedTargetAliasDeviceIO);
				// Valid is combined with Invalid by &=, so once Invalid is set it stays set even
				// if more conditions are added later.
				result &= VerificationResult.Invalid;
			}
			// Valid is returned unless every condition matched; an unresolved usage, a non-safety
			// device or an I/O missing from its device lists all pass silently.
			return result;
		}
		#endregion
	}
}
