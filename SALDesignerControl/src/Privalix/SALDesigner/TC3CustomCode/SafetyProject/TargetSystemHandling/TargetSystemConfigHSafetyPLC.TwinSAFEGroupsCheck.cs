/*
 * Checks the safety project's groups: it reports an error if the application language flags an ID
 * uniqueness violation, stops with Invalid if two applications share a group order, and otherwise
 * runs the CRC, model and per-group checks on each application and combines their results.
 */
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	public abstract partial class TargetSystemConfigHSafetyPLC : Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfig
	{	
		public abstract partial class VerifierHSafetyPLC : Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfig.VerifierSafetyPLC
		{
			#region Members
			/// <summary>
			/// This method only ever sets groupOrderUnique to false, so the caller must initialise
			/// it.
			/// </summary>
			public virtual VerificationResult VerifyTwinSAFEGroups(ref bool groupOrderUnique)
			{
				VerificationResult result = VerificationResult.Valid;

				if (true == mTscHSafetyPLC.ApplicationLanguage.IsIdUniquenessViolated)
				{
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
						string.Format("{0} (0x{1:X})",
						Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_SafetyProjectInvalid,
						unchecked((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.ErrorCodes)0x80000001)), "ProjectVerification",
						mSafetyProjectNode.ProjectFile, 0, 0, "error", "singleTSGroupVerification");
					result = VerificationResult.Invalid;
				}

				// Check for unique group-order
				var allApplications = mTscHSafetyPLC.ApplicationLanguage.GetAllModels();
				// Fewer distinct orders than applications means a duplicate; for example, orders
				// 1, 2, 2 give 2 distinct values against 3 applications.
				if (allApplications.Select(app => app.GroupOrderId).Distinct().Count() != allApplications.Count)
				{
					mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
						Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigHSafetyPLC_VerifyTwinSAFEGroups,
						"ProjectVerification", mSafetyProjectNode.ProjectFile, 0, 0, "error", "singleTSGroupVerification");
					groupOrderUnique = false;
					// Returning here skips the per-application checks.
					return VerificationResult.Invalid;
				}

				foreach (var app in allApplications)
				{
					// The non-short-circuit &= runs every check for every application, even after
					// a failure.
					result &= VerifyCRCsModelAndDiagram(app);
					result &= VerifyModels(app);
					result &= VerifySingleTwinSAFEGroup(app);
				}

				return result;
			}
			#endregion // Members
		}
	}
}
