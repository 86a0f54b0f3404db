/*
 * Three static classes hold string constants for function block shapes: a state key, image field
 * names that mostly come in activated and deactivated pairs per block option, and resource keys
 * for the default texts of those options. All values are public constants. A referencing assembly
 * copies them in at build time, so changing a value takes effect there only after that assembly is
 * rebuilt.
 */
using System;
using System.Windows;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants
{
	public static class FunctionBlockBaseShapeConstants
	{
		public const string State = "state";
	}

	public static class FunctionBlockImageFieldName
	{
		/// <summary>
		/// The muting sequential-input pair and the load-sensing pair share the values "activate"
		/// and "deactivate", so a lookup by these strings alone cannot tell the two block kinds
		/// apart.
		/// </summary>
		public const string FBMutingSequentialInputAct = "activate";
		public const string FBMutingSequentialInputDeact = "deactivate";
		public const string FBMutingBackwardsAct = "BackwardsAct";
		public const string FBMutingBackwardsDeact = "BackwardsDeact";
		public const string FBMutingOSSDCheckOptionalAct = "OSSDCheckOptionalAct";
		public const string FBMutingOSSDCheckOptionalDeact = "OSSDCheckOptionalDeact";

		/// <summary>
		/// The scaling rounding names below have exactly the same values as the division rounding
		/// names, so both shape kinds use identical image field names for floor, ceil and round.
		/// </summary>
		public const string FBScalingFloorAct ="Floor_Activated";
		public const string FBScalingFloorDeact = "Floor_Deactivated";
		public const string FBScalingCeilAct="Ceil_Activated";
		public const string FBScalingCeilDeact="Ceil_Deactivated";
		public const string FBScalingRoundAct="Round_Activated";
		public const string FBScalingRoundDeact="Round_Deactivated";

		public const string FBDivFloorAct ="Floor_Activated";
		public const string FBDivFloorDeact ="Floor_Deactivated";
		public const string FBDivCeilAct="Ceil_Activated";
		public const string FBDivCeilDeact="Ceil_Deactivated";
		public const string FBDivRoundAct="Round_Activated";
		public const string FBDivRoundDeact="Round_Deactivated";

		public const string FBCompare1oo2Act = "FBCompareMode_1oo2_Activated";
		public const string FBCompare1oo2Deact = "FBCompareMode_1oo2_Deactivated";
		public const string FBCompare2oo3Act = "FBCompareMode_2oo3_Activated";
		public const string FBCompare2oo3Deact = "FBCompareMode_2oo3_Deactivated";
		public const string FBCompare3oo5Act = "FBCompareMode_3oo5_Activated";
		public const string FBCompare3oo5Deact = "FBCompareMode_3oo5_Deactivated";

		public const string FBCamExcentricModeAct = "ExcentricModeAct";
		public const string FBCamExcentricModeDeact = "ExcentricModeDeact";
		public const string FBCamPendulumModeAct = "PendulumModeAct";
		public const string FBCamPendulumModeDeact = "PendulumModeDeact";

		public const string FBLoadSensingAct = "activate";
		public const string FBLoadSensingDeact = "deactivate";
		/// <summary>
		/// Load sensing has a third image field with no activated or deactivated counterpart.
		/// </summary>
		public const string FBLoadSensingTable = "TableIcon";		
	}

	public static class FunctionBlockImageResorceText
	{
		/// <summary>
		/// These are resource key names, not display text; the muting and cam keys end directly in
		/// DefaultText, while the rounding and compare keys put _Text before it.
		/// </summary>
		public const String FBMutingSequentialInputsText = "FBMutingShapeSequentialInputsDefaultText";
		public const String FBMutingBackwardsModeText = "FBMutingShapeBackwardsModeDefaultText";
		public const String FBMutingOSSDCheckOptionalText = "FBMutingShapeOSSDCheckOptionalDefaultText";

		public const String FBScalingFloorText = "FBScalingShapeFloor_TextDefaultText";
		public const String FBScalingCeilText = "FBScalingShapeCeil_TextDefaultText";
		public const String FBScalingRoundText = "FBScalingShapeRound_TextDefaultText";

		public const String FBDivFloorText = "FBDivShapeFloor_TextDefaultText";
		public const String FBDivCeilText = "FBDivShapeCeil_TextDefaultText";
		public const String FBDivRoundText = "FBDivShapeRound_TextDefaultText";

		public const String FBCompare1oo2Text = "FBCompareShapeFBCompareMode_1oo2_TextDefaultText";
		public const String FBCompare2oo3Text = "FBCompareShapeFBCompareMode_2oo3_TextDefaultText";
		public const String FBCompare3oo5Text = "FBCompareShapeFBCompareMode_3oo5_TextDefaultText";

		public const String FBCamExcentricModeText = "FBCamMonitorShapeExcentricModeDefaultText";
		public const String FBCamPendulumModeText = "FBCamMonitorShapePendulumModeDefaultText";

		/// <summary>
		/// Load sensing has a single text key, unlike the paired options above.
		/// </summary>
		public const String FBLoadSensingOutsideText = "FBLoadSensingShapeOutsideDefaultText";
	}
}
