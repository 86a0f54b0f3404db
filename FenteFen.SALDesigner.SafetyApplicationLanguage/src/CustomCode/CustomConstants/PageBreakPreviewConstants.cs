namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants
{
    /// <summary>
    /// Sizes are in inches, so converting to pixels must use the display's DPI; at 96 DPI the page
    /// is 1776 by 1008 px.
    /// </summary>
    public static class PageBreakPreviewConstants
    {
        /// <summary>
        /// Default Width of the Page in inches.
        /// </summary>
        public const double Width = 18.5 ;
        /// <summary>
        /// Default Height of the Page in inches.
        /// </summary>
        public const double Height = 10.5;
    }
}
