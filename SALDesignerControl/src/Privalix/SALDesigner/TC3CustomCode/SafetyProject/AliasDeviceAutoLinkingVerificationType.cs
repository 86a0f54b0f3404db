/*
 * Chooses whether a mismatch in an alias device's auto-linking mapping is reported as an error or
 * a warning; stored as uint.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	/// <summary>
	/// The attached converter supplies the string form; the Description texts give the display
	/// wording.
	/// </summary>
	[TypeConverter(typeof(AliasDeviceAutoLinkingVerificationTypeToStringConverter))]
	public enum AliasDeviceAutoLinkingVerificationType : uint
	{
		[Description("Mapping mismatch as error (recommended)")]
		MismatchAsError = 0,
		[Description("Mapping mismatch as warning")]
		MismatchAsWarning = 1
	}
}
