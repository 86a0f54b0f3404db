/*
 * Holds string keys for the images drawn on function block shapes. Most keys come in pairs, one
 * for the activated and one for the deactivated look of a block mode. Because these are const
 * values, other assemblies compile the text in and must be rebuilt when a string changes.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants
{
    /// <summary>
    /// Provides function blocks shape images 
    /// </summary>
    public static class FunctionBlockImageResourceObject
    {
        /// <summary>
        /// images resources used in function blocks
        /// </summary>
        #region Images
        public const string FBMutingSequentialInputAct = "FBMutingShapeactivateDefaultImage";
        /// <summary>
        /// The string spells "deactivate" in lowercase, while the backwards and OSSD keys below use
        /// "Deact". Editing a string changes which image it names; the constant name stays the
        /// same.
        /// </summary>
        public const string FBMutingSequentialInputDeact = "FBMutingShapedeactivateDefaultImage";
        public const string FBMutingBackwardsAct = "FBMutingShapeBackwardsActDefaultImage";
        public const string FBMutingBackwardsDeact = "FBMutingShapeBackwardsDeactDefaultImage";
        public const string FBMutingOSSDCheckOptionalAct = "FBMutingShapeOSSDCheckOptionalActDefaultImage";
        public const string FBMutingOSSDCheckOptionalDeact = "FBMutingShapeOSSDCheckOptionalDeactDefaultImage";
        /// <summary>
        /// The scaling keys put an underscore before "Activated" or "Deactivated", unlike the
        /// muting keys, so no single pattern builds every key from its parts.
        /// </summary>
        public const string FBScalingFloorAct = "FBScalingShapeFloor_ActivatedDefaultImage";
        public const string FBScalingFloorDeact = "FBScalingShapeFloor_DeactivatedDefaultImage";
        public const string FBScalingCeilAct = "FBScalingShapeCeil_ActivatedDefaultImage";
        public const string FBScalingCeilDeact = "FBScalingShapeCeil_DeactivatedDefaultImage";
        public const string FBScalingRoundAct = "FBScalingShapeRound_ActivatedDefaultImage";
        public const string FBScalingRoundDeact = "FBScalingShapeRound_DeactivatedDefaultImage";
        /// <summary>
        /// The division keys follow the scaling layout, with one pair for each rounding mode:
        /// floor, ceil and round.
        /// </summary>
        public const string FBDivFloorAct = "FBDivShapeFloor_ActivatedDefaultImage";
        public const string FBDivFloorDeact = "FBDivShapeFloor_DeactivatedDefaultImage";
        public const string FBDivCeilAct = "FBDivShapeCeil_ActivatedDefaultImage";
        public const string FBDivCeilDeact = "FBDivShapeCeil_DeactivatedDefaultImage";
        public const string FBDivRoundAct = "FBDivShapeRound_ActivatedDefaultImage";
        public const string FBDivRoundDeact = "FBDivShapeRound_DeactivatedDefaultImage";
        /// <summary>
        /// The string repeats the block name. For example, FBCompare1oo2Act holds
        /// "FBCompareShapeFBCompareMode_1oo2_ActivatedDefaultImage".
        /// </summary>
        public const string FBCompare1oo2Act = "FBCompareShapeFBCompareMode_1oo2_ActivatedDefaultImage";
        public const string FBCompare1oo2Deact = "FBCompareShapeFBCompareMode_1oo2_DeactivatedDefaultImage";
        public const string FBCompare2oo3Act = "FBCompareShapeFBCompareMode_2oo3_ActivatedDefaultImage";
        public const string FBCompare2oo3Deact = "FBCompareShapeFBCompareMode_2oo3_DeactivatedDefaultImage";
        public const string FBCompare3oo5Act = "FBCompareShapeFBCompareMode_3oo5_ActivatedDefaultImage";
        public const string FBCompare3oo5Deact = "FBCompareShapeFBCompareMode_3oo5_DeactivatedDefaultImage";
        /// <summary>
        /// The cam strings say "CamMonitor" even though the constant names only say "Cam".
        /// </summary>
        public const string FBCamExcentricModeAct = "FBCamMonitorShapeExcentricModeActDefaultImage";
        public const string FBCamExcentricModeDeact = "FBCamMonitorShapeExcentricModeDeactDefaultImage";
        public const string FBCamPendulumModeAct = "FBCamMonitorShapePendulumModeActDefaultImage";
        public const string FBCamPendulumModeDeact = "FBCamMonitorShapePendulumModeDeactDefaultImage";
        /// <summary>
        /// The load sensing keys go back to the lowercase "activate" and "deactivate" form.
        /// </summary>
        public const string FBLoadSensingAct = "FBLoadSensingShapeactivateDefaultImage";
        public const string FBLoadSensingDeact = "FBLoadSensingShapedeactivateDefaultImage";
        /// <summary>
        /// This is the only key here without an activated or deactivated partner.
        /// </summary>
        public const string FBLoadSensingTable = "FBLoadSensingShapeTableIconDefaultImage";
        #endregion
    }
}
