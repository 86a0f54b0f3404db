/*
 * Key names for safety project settings, ordered alphabetically by member name. Most keys equal
 * their member names. InternalProjectName is stored as "IntProjName" and SafetyProjectVersion as
 * "SPlcProjVersion", so search by the value when tracing a stored setting.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	public static class SafetyProjectFileConstants
	{
		public const string AliasDeviceAutoLinkingVerification = "AliasDeviceAutoLinkingVerification";
		public const string FbInPortActivationVerification = "FbInPortActivationVerification";
		public const string InternalProjectName = "IntProjName";
		public const string IsNewCreated = "IsNewCreated";
		public const string NextSdsId = "NextSdsId";
		public const string ProgrammingLanguage = "ProgrammingLanguage";
		public const string SafeAddressVerification = "SafeAddressVerification";
		public const string SafetyProjectVersion = "SPlcProjVersion";
		public const string SortMode = "SortMode";
		public const string TargetSystem = "TargetSystem";
		public const string UserFbLibraryReference = "UserFbLibraryReference";
		public const string Worker = "Worker";
	}
}
