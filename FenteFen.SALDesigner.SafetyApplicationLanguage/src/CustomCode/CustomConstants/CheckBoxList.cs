/*
 * Fixed option labels for the check box lists of several function block shapes, one readonly
 * string array per shape.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants {
    public static class CheckBoxList {
        public static readonly string[] FBMutingShape = { "Sequential Inputs", "Backwards Mode", "OSSD Check Optional" };
        /// <summary>
        /// Scaling and division offer the same three rounding labels, kept in separate arrays.
        /// </summary>
        public static readonly string[] FBScalingShape = { "Floor", "Ceil", "Round" };
        public static readonly string[] FBDivShape = { "Floor", "Ceil", "Round" };
        public static readonly string[] FBCompareShape = { "1oo2", "2oo3", "3oo5" };
        public static readonly string[] FBCamMonitorShape = { "Excentric Mode", "Pendulum Mode" };
        public static readonly string[] FBLoadSensingShape = { "Outside [y1; y2]", "Table" };
    }
}
