using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// This class provides the colors of the background depening on the given parameters.
    /// </summary>
    public static class LinkToColorBrushes
    {
        /// <summary>
        /// Background color for entries with valid links except original items.
        /// </summary>
        public static readonly Color LinkSafeValidBackgroundColor = Color.FromArgb(255, 250, 255, 110);

        /// <summary>
        /// Background color for entries with invalid or missing links.
        /// </summary>
        public static readonly Color LinkBrokenBackgroundColor = Color.FromArgb(255, 255, 160, 122);

        /// <summary>
        /// Background color for entries which are no references.
        /// </summary>
        public static readonly Color StrdIoBackgroundColor = Colors.White;

        /// <summary>
        /// Solid color brush for entries with valid links except original items.
        /// </summary>
        public static Brush LinkSafeValidBrush = new SolidColorBrush(LinkSafeValidBackgroundColor);

        /// <summary>
        /// Solid color brush for entries with invalid or missing links.
        /// </summary>
        public static Brush LinkBrokenBrush = new SolidColorBrush(LinkBrokenBackgroundColor);

        /// <summary>
        /// Solid color brush for entries which are no references.
        /// </summary>
        public static Brush LinkStandardValidBrush = new SolidColorBrush(StrdIoBackgroundColor);
    }
}
