namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants
{
    /// <summary>
    /// Sizes are doubles in px, so a collapsed branch is 20 px wide and 1 px high, drawn as a thin
    /// line.
    /// </summary>
    public static class NetworkSwimLaneConstants
    {
        /// <summary>
        /// Width of the Network Swim Lane Collapsed Branch in px.
        /// </summary>
        public const double CollapesWidth = 20;
        /// <summary>
        /// Height of the Network Swim Lanec Collapsed Branch in px.
        /// </summary>
        public const double CollapesHeight = 1;
    }
}
